/*
 * Builds CharacterData objects from rows of Core.I.App.CharacterDb and looks one up by its id
 * column; each lookup rebuilds the whole list first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Cymemex.Framework;

public class CharacterData  {

    /// <summary>ID</summary>
    public int id { get; private set; }
    public string name { get; private set; }
    public string filename { get; private set; }
    public string thumbnail_name { get; private set; }
    public string profile_name { get; private set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CharacterData(int id)
    {
        // The argument is a row index, while id is read from column 0.
        this.id = Core.I.App.CharacterDb.getInt(id, 0);
        this.name = Core.I.App.CharacterDb.getStr(id, 1);
		this.filename =Core.I.App.CharacterDb.getStr(id, 2);
		this.thumbnail_name = Core.I.App.CharacterDb.getStr(id, 3);
		this.profile_name = Core.I.App.CharacterDb.getStr (id, 4);

	}
	
    /// <summary>
    /// JSONの読み込み
    /// </summary>
    public static List<CharacterData> GetAllCharacterData(){
		List<CharacterData> tmpLis = new List<CharacterData> ();
		for (int i = 0; i < Core.I.App.CharacterDb.count; i++) {
			tmpLis.Add (new CharacterData (i));
		}
		return tmpLis;
	}

    static public CharacterData GetCharacterData(int id)
    {
		// Negative ids return null without reading the table. Any other id with no matching row
		// makes First throw InvalidOperationException.
		if ( id < 0){
			return null;
		}
        return GetAllCharacterData().First(x => x.id == id);
    }
}
