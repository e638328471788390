/*
 * Holds game-wide constants: volume limits, resource folder paths, caps on points and
 * favorability, and the enums that area and event table values are cast to.
 */
using UnityEngine;
using Cymemex.Framework;

/// <summary>
/// ゲーム上の定数郡クラス
/// </summary>
public class AppDefine {
    /// <summary>
    /// ミュート時の音量値
    /// </summary>
    public const float MUTE_VOLUME = -80f;
    public const float MIN_VOLUME_VALUE = -45f;
    public const float MIN_VOLUME_LEVEL = 1f;
    public const float MAX_VOLUME_LEVEL = 5f;

    // ファイルパス
    public const string BG_FILE_PATH		= "Image/MainBg/";
	public const string ADV_BG_FILE_PATH	= "Image/AdventureBg/";
	public const string CHARA_FILE_PATH		= "Image/Chara/";
	public const string MINI_CHARA_FILE_PATH= "Image/MiniChara/";
    public const int MAX_POINT = 999999999;
    public const int MAX_FAVORABILITY = 1000;

    public enum GameMode {
        None,
        Installation,   // 設置シーン
    }
    
    public enum AreaPos {
		/// <summary>
		/// Starts at -1, so Classroom is 0 and ALL is 6; AreaData compares its idx column against
		/// these integer values.
		/// </summary>
		None	        = -1,
        Classroom       ,
        Courtyard       ,
        HerbGarden     ,
        OldSchoolBuildingRoof  ,
		Library         ,
		StudentCouncilRoom  ,
        ALL,
    }

    public enum Date
    {
        /// <summary>
        /// Morning is 0, Evening 1, Night 2 and ALL 3; EventData.GetEventData treats ALL on an
        /// event as matching any time of day.
        /// </summary>
        None                = -1,
        Morning             ,
        Evening             ,
        Night               ,
        ALL             ,
    }
    
}
