/*
 * Reads short per-character messages from Core.I.App.WordMessageDb and filters them by character
 * and by AppDefine.Date. Every query rebuilds the full list from the table before filtering, so
 * nothing is cached between calls.
 */
using System.Collections.Generic;
using Cymemex.Framework;

public class WordMessageData 
{
	//ID;時間;キャラID;メッセージ

	public int id { get; private set; }

	public int chara_id { get; private set; }

	public AppDefine.Date time_type { get; private set; }

	public string message { get; private set; }



	public WordMessageData( int id )
	{
		// Column 1 holds the time and column 2 the character, matching the header comment's order.
		this.id = Core.I.App.WordMessageDb.getInt( id, 0 );

        this.chara_id = Core.I.App.WordMessageDb.getInt( id, 2 );

        this.time_type = (AppDefine.Date)Core.I.App.WordMessageDb.getInt( id, 1 );

        this.message = Core.I.App.WordMessageDb.getStr( id, 3 );
	}

	//////////////////////////////////////////////////
	// 取得処理

	// 全データ
	public static List<WordMessageData> GetAllWordMessageData()
	{
		List<WordMessageData> wordMessageDataList = new List<WordMessageData>();

		for (int i = 0; i < Core.I.App.WordMessageDb.count; ++i)
		{
			wordMessageDataList.Add(new WordMessageData(i));
		}

		return wordMessageDataList;
	}

	// 選択したキャラのメッセージリストを取得
	public static List<WordMessageData> GetSelectCharaMessageList( int chara_id )
	{
		return GetAllWordMessageData().FindAll( x => x.chara_id == chara_id);
	}

    // 選択したキャラのメッセージリストを取得時間指定
    public static List<WordMessageData> GetSelectCharaMessageList( AppDefine.Date date , int chara_id )
    {
        // Filters to the character first, then keeps only entries whose time_type equals date.
        return GetSelectCharaMessageList(chara_id).FindAll( x=>x.time_type == date );
    }

	// 選択したキャラから獲得可能なメッセージリストから１つランダムに取得
	public static WordMessageData GetSelectCharaRandamMessage( AppDefine.Date date , int chara_id )
	{
        List<WordMessageData> workList = GetSelectCharaMessageList(chara_id).FindAll( x=>x.time_type == date );

		// No matching message yields null, so callers must check before use.
		if ( workList.Count == 0 ) {
			return null;
		}

		// Random.Range with int arguments excludes the upper bound, so the index stays within 0 to
		// Count - 1.
		WordMessageData wordMessageData = workList[UnityEngine.Random.Range( 0 , workList.Count )];

        return  wordMessageData;
	}
}
