/*
 * Builds AlbumData objects from rows of Core.I.App.AlbumDb and picks the next album a character
 * can unlock. Each static lookup rebuilds the list by constructing one object per table row and
 * then filters it. FindCheckAlbum narrows the list to one character and checks it against the
 * user's saved memories.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Cymemex.Framework;

[System.Serializable]
public class AlbumData {

    /// <summary>ID</summary>
    public int id { get; private set; }
    public int chara_id  { get; private set; }
    public string title  { get; private set; }
    public int conditions  { get; private set; }
    public string script_file_name { get; private set; }
    public string thumbnail_name { get; private set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AlbumData(int id)
    {
        // The constructor argument is a row index, while id comes from column 0 of that row, so
        // the two need not match.
        this.id = Core.I.App.AlbumDb.getInt(id, 0);
        this.chara_id = Core.I.App.AlbumDb.getInt(id, 1);

        this.title = Core.I.App.AlbumDb.getStr(id, 2);

        this.conditions = Core.I.App.AlbumDb.getInt(id, 3);
        // The script name is read from column 5 and the thumbnail from column 4, the reverse of
        // the order the properties are declared in.
        this.script_file_name =Core.I.App.AlbumDb.getStr(id, 5);
        this.thumbnail_name = Core.I.App.AlbumDb.getStr(id, 4);
    }

    /// <summary>
    /// Debug用ログ出力
    /// </summary>
    public void PrintDebug(object msg = null)	{
		Debug.logger.LogFormat(LogType.Log, System.Convert.ToString(msg) + 
			"\n[id : {0}]"+
			"\n[chara_id : {1}]"+
			"\n[title : {2}]"+
			"\n[script : {3}]" +
			"\n[conditions : {4}]", id, chara_id, title, script_file_name, conditions);
	}


	/// <summary>
	/// JSONの読み込み
	/// </summary>
	public static List<AlbumData> GetAllAlbumData(){
		List<AlbumData> tmpLis = new List<AlbumData> ();
		for (int i = 0; i < Core.I.App.AlbumDb.count; i++) {
			tmpLis.Add (new AlbumData (i));
		}
		return tmpLis;
	}

	/// <summary>
	/// キャラ毎のアルバムリスト
	/// </summary>
	public static List<AlbumData> SelectCharaAlbumDataList(int chara_id){
        // Keeps table order, which decides which album FindCheckAlbum returns first.
        List<AlbumData> selectList = GetAllAlbumData().FindAll(x => x.chara_id == chara_id);
		return selectList;
	}

    public static AlbumData FindCheckAlbum(int chara_id , int conditions)
    {
        var albumDataList = SelectCharaAlbumDataList(chara_id);
        User.CharaData charaData = Core.I.App.user.GetCharaData(chara_id);
        foreach (var i in albumDataList)
        {
            // Takes the first album in table order that is not in the character's memories and
            // whose threshold is at or below the given value. For example, with thresholds 0, 200
            // and 400, the first already in memories and conditions 300, the second album is
            // returned. Returns null if none qualifies.
            if (!charaData.memories.Contains(i.id) && i.conditions <= conditions)
            {
                i.PrintDebug((i.conditions <= conditions).ToString());
                return i;
            }
        }
        return null;
    }
}
