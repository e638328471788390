/*
 * Builds EventData objects from rows of Core.I.App.EventDb and selects an event for a character.
 * GetEventData rebuilds the full list and keeps rows that belong to the character, have an id
 * above 0, match the area and time (ALL acts as a wildcard), and have a conditions band containing
 * the given value. It then returns one of the remaining rows at random. RandParam holds the min
 * and max columns for favorability gain and reward.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Cymemex.Framework;

public class EventData  {

    /// <summary>ID</summary>
    public int id { get; private set; }
    public int chara_id  { get; private set; }
    public AppDefine.AreaPos area  { get; private set; }
    public AppDefine.Date date  { get; private set; }
    public int conditions  { get; private set; }//条件①
    public int wait  { get; private set; }//終了時間
    public RandParam reward  { get; private set; }//結果報酬
    public RandParam up_rate  { get; private set; }//好感度上昇量
    public string script_file { get; private set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public EventData(int id)
    {
        this.id = Core.I.App.EventDb.getInt(id, 0);
        this.chara_id = Core.I.App.EventDb.getInt(id, 1);
        // Columns 2 and 3 are cast to the AppDefine enums, so -1 becomes None and 6 in column 2
        // becomes AreaPos.ALL.
        this.area = (AppDefine.AreaPos)Core.I.App.EventDb.getInt(id, 2);

        this.date = (AppDefine.Date)Core.I.App.EventDb.getInt(id, 3);
        this.conditions = Core.I.App.EventDb.getInt(id, 4);
        this.wait = Core.I.App.EventDb.getInt(id, 5);

        // Columns 6 and 7 give the up_rate range and columns 8 and 9 the reward range; the min and
        // max locals are reused for both reads.
        int min = Core.I.App.EventDb.getInt(id, 6);
        int max = Core.I.App.EventDb.getInt(id, 7);
        this.up_rate = new RandParam(min,max);
        min = Core.I.App.EventDb.getInt(id, 8);
        max = Core.I.App.EventDb.getInt(id, 9);
        this.reward = new RandParam(min,max);
        script_file = Core.I.App.EventDb.getStr(id, 10);
    }

    /// <summary>
    /// Debug用ログ出力
    /// </summary>
    public void PrintDebug(object msg = null) {
        Debug.logger.LogFormat(LogType.Log, msg +
            "\n[id : {0}]" +
            "\n[chara_id : {1}]" +
            "\n[pos : {2}]" +
            "\n[date : {3}]" +
            "\n[conditions : {4}]" +
            "\n[wait : {5}]" +
            "\n[reward : {6}]" +
            "\n[script_file : {7}]", id, chara_id, area, date, conditions, wait, reward,script_file);
    }


    /// <summary>
    /// JSONの読み込み
    /// </summary>
    public static List<EventData> GetAllEventData(){
		List<EventData> tmpLis = new List<EventData> ();
		for (int i = 0; i < Core.I.App.EventDb.count; i++) {
			tmpLis.Add (new EventData (i));
		}
		return tmpLis;
	}


    /// <summary>
    /// 指定したキャラのイベントを配列で返す
    /// </summary>
    public static List<EventData> GetSelectCharaEventList(int chara_id)
    {
        // ID が 0 のデータがあるので、
        return GetAllEventData().FindAll(x => x.chara_id.Equals(chara_id) && x.id > 0 );
    }


    /// <summary>
    /// 指定発生するイベントをランダムで返す
    /// </summary>
    public static EventData GetEventData(int chara_id, AppDefine.AreaPos area, AppDefine.Date date , int conditions)
    {
        Debug.logger.Log("chara id : " + chara_id);
        List<EventData> tmpLis = GetAllEventData();

        tmpLis = tmpLis.FindAll(x => x.chara_id.Equals(chara_id) && x.id > 0); //ID が 0 のデータがあるので、
        tmpLis = tmpLis.FindAll(x => x.area.Equals(area) || x.area == AppDefine.AreaPos.ALL);
        tmpLis = tmpLis.FindAll(x => x.date.Equals(date) || x.date == AppDefine.Date.ALL);
        // ConditionCheck passes only when the given value lies inside the band named by the
        // event's conditions column.
        tmpLis = tmpLis.FindAll(x => ConditionCheck (x.conditions, conditions));

		if (tmpLis.Count > 1) {
			// Random.Range with int arguments excludes the upper bound, so any index from 0 to
			// Count-1 can be picked.
			return tmpLis [UnityEngine.Random.Range (0, tmpLis.Count)];
		} else {
			return tmpLis [0];
		}
    }


	/// <summary>
	/// Maps target 0 to 4 to a band of num. For example, num 450 passes only for target 2, and any
	/// target outside 0 to 4 fails for every num.
	/// </summary>
	private static bool ConditionCheck(int target, int num){
		switch (target) {
		case 0:	//0~199
			return num >= 0 && !(199 < num); 
		case 1:	//200~399
			return num >= 200 && !(399 < num); 
		case 2:	//400~599
			return num >= 400 && !(599 < num); 
		case 3:	//600~799
			return num >= 600 && !( 799 < num); 
		case 4:	//800~1000
			return num >= 800 && !( 1000 < num);
		}
		return false;
	}

	public enum RewardType{
		FreePoint,
		PayPoint
	}

	/// <summary>
	/// Holds a pair of bounds read from two table columns; nothing here draws a value from it.
	/// </summary>
	public class RandParam{
		public RandParam(int min , int max){
			this.min = min;
			this.max = max;
		}
		public int min { get; private set; }
		public int max { get; private set; }
	}
}
