/*
 * Plays one story scenario scene. Its input is the static advData, which the static setters fill
 * before the scene loads. Start builds the script, waits for any scene change to finish, then
 * LoadScenarios streams backgrounds, BGM, the character prefab and message lines into the
 * TextController. When the last line ends, OnEndMessageAction picks the exit: the main game on
 * first launch, the debug scene, the event reward dialog, or a return to the previous scene.
 * OnDialogClose then finishes the tutorial step or goes back.
 */
using Cymemex.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdventurManager : MonoBehaviour
{
    [SerializeField]
    private RawImage bg_image;
    [SerializeField]
    private TextController textCtrl;
    [SerializeField]
    private AdvRewardDialog advRewarddialog;
    [SerializeField]
    private GameObject dialogBg; 
    [SerializeField]
    private GameObject charaParent;

    /// <summary>
    /// Shared across scenes. It is written by the setters below before the scene change and read in
    /// Start. If it is null there, it falls back to album entry 1.
    /// </summary>
    public static AdvData advData = null;

    public CharaImageCtrl charaImage { get; private set; }

    public enum EventType
    {
        None = 0,
        Event ,
        Album ,
    }

    /// <summary>
    /// Event data rolls its reward and affection gain once, at construction. Album data keeps -1
    /// for both, and the generic constructor uses 0 when a range is missing.
    /// </summary>
    public class AdvData
    {
        public EventType type;
        public int chara_id = -1;
        public string filename = string.Empty;
        public int reward = -1;
        public int up_rate = -1;
        public bool isDebug;

        public AdvData(EventData evData)
        {
            type = EventType.Event;
            chara_id = evData.chara_id;
            filename = evData.script_file;
            // The int overload of Random.Range excludes its maximum, hence the +1. A range of 10
            // to 20 yields 10 to 20 inclusive.
            reward = UnityEngine.Random.Range(evData.reward.min, evData.reward.max + 1);
            up_rate = UnityEngine.Random.Range(evData.up_rate.min, evData.up_rate.max + 1);
            isDebug = false;
        }

        public AdvData(AlbumData albumData)
        {
            type = EventType.Album;
            chara_id = albumData.chara_id;
            filename = albumData.script_file_name;
            reward = -1;
            up_rate = -1;
            isDebug = false;
        }

        /// <summary>
        /// The reward type argument is accepted but not stored in any field.
        /// </summary>
        public AdvData(EventType _type, int _chara_id, string _filename, EventData.RewardType _rewardType, EventData.RandParam _reward = null, EventData.RandParam _up_rate = null, bool debug = false)
        {
            type = _type;
            chara_id = _chara_id;
            filename = _filename;
            reward = _reward != null ? UnityEngine.Random.Range(_reward.min, _reward.max + 1) : 0;
            up_rate = _up_rate != null ? UnityEngine.Random.Range(_up_rate.min, _up_rate.max + 1) : 0;
            isDebug = debug;
        }
    }

    public static void SetAdvData(AdvData adv)
    {
        advData = null;
        advData = adv;
    }

    public static void SetEventData(EventData evData)
    {
        advData = null;
        advData = new AdvData(evData);
    }

    public static void SetAlbumData(AlbumData albumData)
    {
        advData = null;
        advData = new AdvData(albumData);
    }

    /// <summary>
    /// Only the reward range is forwarded, so up_rate always ends up 0 for data built here.
    /// </summary>
    public static void SetEventRid(EventType _type, int _chara_id, string _filename,EventData.RewardType _rewardType = default(EventData.RewardType),  EventData.RandParam _reward = null)
    {
        advData = null;
        advData = new AdvData(_type, _chara_id,_filename,_rewardType,_reward);
    }

    /// <summary>
    /// Debug data has no rewards and sets isDebug, which sends the scenario's end to the debug
    /// scene.
    /// </summary>
    public static void SetDebugRid(EventType _type, int _chara_id, string _filename)
    {
        advData = null;
        advData = new AdvData(_type, _chara_id, _filename, EventData.RewardType.FreePoint, null,null, true);
    }

    int GetRandomInt(EventData.RandParam rand)
    {
        return UnityEngine.Random.Range(rand.min, rand.max + 1);
    }
    int GetRandomInt(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }
    private void Awake()
    {
        dialogBg.SetActive(false);
    }

    /// <summary>
    /// Sets the loading bar's maximum to the number of script entries. Each loaded entry then adds
    /// one step, and after loading the bar is forced to its maximum.
    /// </summary>
    private IEnumerator Start()
    {
        FunctionMeasure mesure = new FunctionMeasure(string.Empty);
        if (advData == null)
        {
            advData = new AdvData(new AlbumData(1));
        }
        ScriptData data = new ScriptData(advData.type, advData.filename);
        Core.I.loadingManager.SetLoadStepMax(data.scriptDataList.Count);
        // Loading waits until the incoming scene change has finished.
        while (Core.I.isChangeScene)
        {
            yield return null;
        }

        yield return StartCoroutine(LoadScenarios(data));
        textCtrl.OnEndMessageAction = OnEndMessageAction;

        InitRewardDialog();
        Core.I.loadingManager.SetLoadStep(Core.I.loadingManager.maxStep);
        yield return StartCoroutine(Core.I.TransitionOpen(0.3f));
        // Text playback begins only after the fade-in, because TextController polls this flag in
        // its Start.
        textCtrl.isPlayStart = true;
        TutorialCtrl.I.SetTouchGuradActive(false);
        mesure.Result();

    }

    /// <summary>
    /// Because SetMessage applies the reward, event points and affection are granted here while the
    /// scene loads, before the story plays. The dialog is then hidden until OnEndMessageAction
    /// shows it.
    /// </summary>
    public void InitRewardDialog()
    {
        if (advData.type == EventType.Event)
        {
            advRewarddialog.SetTitleText("報酬獲得");
            advRewarddialog.SetEvent(null, OnDialogClose);
            advRewarddialog.SetMessage(advData);
            if (Core.I.App.user.IsTutorialComp)
            {              
                //movie広告取得ボタンを出す
                advRewarddialog.SetActiveMoveBtn(GetRandomInt(0, 5) < 3);
            }
            else
            {
                //取得ボタンを消す
                advRewarddialog.SetActiveMoveBtn(false);
            }
        }

        advRewarddialog.gameObject.SetActive(false);
    }
    void Update()
    {

    }
    /// <summary>
    /// Processes script entries in order and keeps looping until the list has been walked and an
    /// END entry has run. Every entry except END adds one loading step.
    /// </summary>
    private IEnumerator LoadScenarios(ScriptData data)
    {
        int current = 0;
        bool end = false;
        // Each async Resources load yields frame by frame until done, which keeps the loading
        // screen animating.
        while(data.scriptDataList.Count > current || !end)
        {
            ScriptData.Data script = data.scriptDataList[current];
            switch (script.type)
            {
                case ScriptData.ActionType.LOAD_BG:
                    {
                        ResourceRequest req = Resources.LoadAsync<Texture>("Image/AdventureBg/" + script.filename);
                        while (!req.isDone)
                        {
                            yield return null;
                        }
                        bg_image.texture = req.asset as Texture;
                    }
                    Core.I.loadingManager.AddLoadStep();
                    break;
                case ScriptData.ActionType.LOAD_BGM:
                    {
                        // The file name must exactly match a sound row name for the parse to
                        // succeed.
                        MST_SOUND.ROW row = (MST_SOUND.ROW)Enum.Parse(typeof(MST_SOUND.ROW), script.filename);
                        SoundManager.I.PlayBgm(row);
                    }
                    Core.I.loadingManager.AddLoadStep();
                    break;
                case ScriptData.ActionType.LOAD_CHARA:
                    {
                        Debug.Log("chara : " + script.filename);
                        ResourceRequest req = Resources.LoadAsync<GameObject>("Image/Chara/" + script.filename);
                        while (!req.isDone)
                        {
                            yield return null;
                        }

                        // The character prefab is parented under charaParent and handed to the
                        // text controller, which drives its pose changes.
                        GameObject obj = Instantiate(req.asset as GameObject, charaParent.transform, false);
                        charaImage = obj.GetComponent<CharaImageCtrl>();
                        charaImage.Initialize();
                        textCtrl.SetCharaImage(charaImage);
                    }
                    Core.I.loadingManager.AddLoadStep();
                    break;
                case ScriptData.ActionType.LOAD_STILL:
                    {
                        // Stills are grouped by character id padded to three digits; id 7 gives
                        // "Image/Still/still_chara_007/".
                        string path = string.Format("Image/Still/still_chara_{0:000}/", advData.chara_id);
                        ResourceRequest req = Resources.LoadAsync<Texture>(path + script.filename);
                        while (!req.isDone)
                        {
                            yield return null;
                        }
                        bg_image.texture = req.asset as Texture;
                    }
                    Core.I.loadingManager.AddLoadStep();
                    break;
                case ScriptData.ActionType.MSG:
                    textCtrl.scenarios.Add(new TextController.Scenarios(script));
                    Core.I.loadingManager.AddLoadStep();
                    break;
                // The text controller's Initialize reads the first scenario line, so at least one
                // MSG entry must come before END.
                case ScriptData.ActionType.END:
                    textCtrl.Initialize();
                    end = true;
                    break;
                default:
                    Debug.Log("ErrorType = " + script.type);
                    Core.I.loadingManager.AddLoadStep();
                    break;
            }
            current++;
        }
        yield return null;
    }

    private static Action co;

    /// <summary>
    /// Checks run in priority order. Coming from the splash scene marks first launch as done and
    /// goes to the main game. After that, debug data goes to the debug scene, and only then does
    /// the event type matter.
    /// </summary>
    public void OnEndMessageAction()
    {
        if (Core.I.PreSceneName == "SceneSplash")
        {
            Core.I.App.user.FirstActive = true;
            Core.I.App.user.Save();
            Core.I.ChangeScene("SceneGameMain", false);
            return;
        }

        if (advData.isDebug)
        {
            Core.I.ChangeScene("SceneDebug", false);
            return;
        }
        switch (advData.type)
        {
            // Any type other than Event, including None and unknown values, simply returns to the
            // previous scene.
            default:
            case EventType.None:
            case EventType.Album:
                Core.I.BackScene(false);
                break;
            case EventType.Event:
                advRewarddialog.SetActive(true);
                advRewarddialog.Enter();
                dialogBg.SetActive(true);
                SoundManager.I.PlayJingle(MST_SOUND.ROW.GINGLE_000);
                break;
        }
    }

    /// <summary>
    /// At the tutorial step the touch guard is raised and the next message plays. When that message
    /// closes, the tutorial is marked complete and saved before the scene goes back.
    /// </summary>
    public void OnDialogClose()
    {
        dialogBg.SetActive(false);
        
        if(TutorialCtrl.I.CheckStep(TUTORIAL_DATA.ROW.HOME_001_999))
        {          
            TutorialCtrl.I.SetTouchGuradActive(true);
            TutorialCtrl.I.PlayNext();
            TutorialCtrl.I.msg.SetClosedAction(() =>
            {               
                TutorialCtrl.I.PlayNext();
                Core.I.App.user.IsTutorialComp = true;
                Core.I.App.user.Save();
                if (Core.I.CanChangeScene)
                {
                    Core.I.BackScene(false);
                }
            });
        }
        else if (Core.I.CanChangeScene)
        {
            Core.I.BackScene(false);
        }
    }
}
