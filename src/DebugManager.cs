/*
 * Root of the debug scene. It switches between a main menu, a script-check panel and a lottery
 * panel, and it holds static override settings for time of day, wait time and appear time that
 * other debug controls edit. The static mode keeps its value across scene loads, so Start reopens
 * the script-check panel when the scene is entered again after an event or album check. The other
 * buttons run ad tests, delete save data or go back: back first closes any open panel, and from
 * the menu it leaves for the main game scene.
 */
using Cymemex.Framework;
using System;
using UnityEngine;

public class DebugManager : MonoBehaviour
{

    private static Mode mode = Mode.None;

    public enum Mode
    {
        None

        , Lot

        , Event

        , Album
    }

    /// 時間帯強制変更クラス
    public class DebugDateData
    {
        public bool IsDebugDate = false;
        public AppDefine.Date DebugDate = AppDefine.Date.Evening;
    }

    /// 待機時間帯強制変更クラス
    public class DebugTimeData
    {
        public bool IsDebugTime = false;
        public float DebugTime = 300f;
    }

    [SerializeField] private GameObject menuPanel;
    [SerializeField] private DebugScriptCheck scriptCheck;
    [SerializeField] private DebugLotCtrl lotCheck;

    public static DebugDateData _DebugDate = null;
    public static DebugTimeData _DebugWaitTime = null;
    public static DebugTimeData _DebugAppearTime = null;

    /// <summary>
    /// Created on first read so that all callers share one instance. The public backing field can
    /// also be read directly, and it is null until then.
    /// </summary>
    public static DebugDateData DebugDate
    {
        get
        {
            if (_DebugDate == null) _DebugDate = new DebugDateData();
            return _DebugDate;
        }
    }

    public static DebugTimeData DebugWaitTime
    {
        get
        {
            if (_DebugWaitTime == null) _DebugWaitTime = new DebugTimeData();
            return _DebugWaitTime;
        }
    }

    public static DebugTimeData DebugAppearTime
    {
        get
        {
            if (_DebugAppearTime == null) _DebugAppearTime = new DebugTimeData();
            return _DebugAppearTime;
        }
    }

    // Use this for initialization
    private void Start()
    {
        SingletonMonoBehaviour<SoundManager>.I.PlayBgm(MST_SOUND.ROW.BGM_000);

        if (mode == Mode.Album || mode == Mode.Event)
        {
            menuPanel.SetActive(false);
            lotCheck.SetActive(false);
            scriptCheck.Initialize();
            scriptCheck.SetActive(true);
        }
        else
        {
            menuPanel.SetActive(true);
            lotCheck.SetActive(false);
            scriptCheck.SetActive(false);
        }
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void OnEventCheck()
    {
        menuPanel.SetActive(false);
        // type and chara_id are static, so they must be set before Initialize reads them. chara_id
        // 0 starts the list at the first character.
        DebugScriptCheck.type = DebugScriptCheck.Type.Event;
        DebugScriptCheck.chara_id = 0;
        mode = Mode.Event;
        scriptCheck.Initialize();
        scriptCheck.SetActive(true);
    }

    public void OnAlbumCheck()
    {
        menuPanel.SetActive(false);
        DebugScriptCheck.type = DebugScriptCheck.Type.Album;
        DebugScriptCheck.chara_id = 0;
        mode = Mode.Album;
        scriptCheck.Initialize();
        scriptCheck.SetActive(true);
    }

    public void OnLotCheck()
    {
        menuPanel.SetActive(false);
        mode = Mode.Lot;
        lotCheck.Initialize();
        lotCheck.SetActive(true);
    }

    public void OnMoveCheck()
    {
        SingletonMonoBehaviour<AdfurikunManager>.I.SetMoveCallBack(AdfurikunMovieRewardUtility.ADF_MovieStatus.MOVIE_STATUS_AD_STANBY, null);
        SingletonMonoBehaviour<AdfurikunManager>.I.PlayMove();
    }

    public void OnAdCheck()
    {
        SingletonMonoBehaviour<AdfurikunManager>.I.ShowAdfurikunIntersAd(0, true);
    }

    public void OnSaveDelete()
    {
        // Deletes the saved user, creates a new one in its place, and then loads the splash scene.
        Core.I.App.user.Delete();
        Core.I.App.InitUser();
        Core.I.ChangeScene("SceneSplash", false);
    }

    public void OnBack()
    {
        switch (mode)
        {
            case Mode.Lot:
                menuPanel.SetActive(true);
                lotCheck.SetActive(false);
                mode = Mode.None;
                break;
            case Mode.Event:
            case Mode.Album:
                menuPanel.SetActive(true);
                scriptCheck.SetActive(false);
                lotCheck.SetActive(false);
                mode = Mode.None;
                break;
            // Back leaves the scene only from the menu; from a panel it returns to the menu.
            case Mode.None:
                if (!Core.I.isChangeScene)
                {
                    Core.I.ChangeScene("SceneGameMain", false);
                }
                break;
        }
    }
}
