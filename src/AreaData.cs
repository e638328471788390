/*
 * Builds AreaData objects from rows of Core.I.App.AreaDb. Each row describes one area at one time
 * of day: its names, image files, placement positions and a per-character incidence value. The
 * static lookups rebuild the full list on each call, then filter it by idx (the AreaPos value) and
 * installation_time.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Cymemex.Framework;

public class AreaData  {

    /// <summary>ID</summary>
    public int id { get; private set; }
    /// <summary>並び順用ＩＤ</summary>
    public int idx { get; private set; }
    public string area_name { get; private set; }
    public string filename { get; private set; }
    public string thumbnail_name { get; private set; }

    public int installation_num { get; private set; }
    public AppDefine.Date installation_time { get; private set; }
    public Dictionary<int, int> incidence { get; private set; }
    public List<Vector3> setPosList { get; private set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AreaData(int id)
    {
        // The argument is a row index; id comes from column 0 and idx from column 1.
        this.id = Core.I.App.AreaDb.getInt(id, 0);
        this.idx = Core.I.App.AreaDb.getInt(id, 1);
        this.area_name = Core.I.App.AreaDb.getStr(id, 4);
       this.thumbnail_name = Core.I.App.AreaDb.getStr(id, 3);
        this.filename = Core.I.App.AreaDb.getStr(id, 2);
        this.installation_num = Core.I.App.AreaDb.getInt(id, 5);
        // Column 9 holds the integer form of AppDefine.Date, so for example 1 becomes Evening.
        this.installation_time = (AppDefine.Date)Core.I.App.AreaDb.getInt(id, 9);
        //エリアに来る人
        this.incidence = new Dictionary<int, int>();
        // Each character's column is 10 plus its id, so character 2 reads column 12; if an id
        // repeats, only its first value is kept.
        foreach (int num in CharacterData.GetAllCharacterData().Select(x=>x.id))
        {
            if(this.incidence.ContainsKey(num))
            {
                continue;
            }
            this.incidence.Add(num, Core.I.App.AreaDb.getInt(id, 10 + num));
        }
        this.setPosList = new List<Vector3>();
        // Positions come from consecutive string columns starting at 6, one per slot. For example,
        // installation_num 3 reads columns 6, 7 and 8, each converted by StringToVecto3.
        for (int i = 0; i < this.installation_num; i++)
        {
            this.setPosList.Add(Cymemex.Framework.AppMain.StringToVecto3(Core.I.App.AreaDb.getStr(id, 6 + i )));
        }
    }

        

    /// <summary>
    /// Debug用ログ出力
    /// </summary>
    public void PrintDebug(string msg = "")
    {
        string posS = string.Empty;
        // Builds one line per position so the whole list fits into the single format slot {7}.
        for (int i = 0; i < setPosList.Count; i++) {
            posS += string.Format("[pos{0} : {1}]\n", i, setPosList[i]);
        }
        Debug.logger.LogFormat(LogType.Log, msg +
            "\n[id : {0}]" +
            "\n[idx : {1}]" +
            "\n[area_name : {2}]" +
            "\n[thumbnail_name : {3}]" +
            "\n[filename : {4}]" +
            "\n[installation_num : {5}]" +
            "\n[installation_time : {6}]" +
            "\n[pos : \n{7}]", id, idx,area_name,thumbnail_name, filename, installation_num,installation_time, posS);
    }


    /// <summary>
    /// JSONの読み込み
    /// </summary>
    public static List<AreaData> GetAllAreaData(){
		List<AreaData> tmpLis = new List<AreaData> ();
		for (int i = 0; i < Core.I.App.AreaDb.count; i++) {
			tmpLis.Add (new AreaData (i));
		}
		return tmpLis;
	}

    static public AreaData GetNowAreaData(AppDefine.AreaPos pos, AppDefine.Date date)
    {
        // First throws InvalidOperationException if no row has both this idx and this time.
        return GetAllAreaData().First(x => x.idx == (int)pos && x.installation_time == date);
    }

    static public List<AreaData> GetSelectAreaData(AppDefine.AreaPos pos)
    {
        return GetAllAreaData().FindAll(x => x.idx == (int)pos);
    }

    static public List<AreaData> GetSelectDateAreaData(AppDefine.Date date)
    {
        return GetAllAreaData().FindAll(x => x.installation_time == date);
    }

    static public string GetAreaName(AppDefine.AreaPos pos)
    {
        // Takes the name from the first matching row in table order, whatever its time of day.
        return GetAllAreaData().First(x => x.idx == (int)pos).area_name;
    }
}
