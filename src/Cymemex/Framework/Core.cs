/*
 * A persistent singleton that creates and holds the objects shared across the app: AppMain, the
 * audio managers, the asset bundle manager, the transition, the loading UI, the touch guard and
 * the purchaser. Init runs before the first scene loads and instantiates the "Core" and "System"
 * prefabs. Awake then wires up the children, and Start runs App.OnSceneStart(null) to load the
 * data. ChangeScene and BackScene save the user and run ChangeSceneCoroutine only when no other
 * change is running. That coroutine closes the transition, records history, loads the scene
 * asynchronously, calls the App hooks and reopens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Cymemex.Utility;

namespace Cymemex.Framework
{
    public class Core : SingletonMonoBehaviour<Core>
    {
        /// <summary>
        /// Incremented each Update and wrapped to 0 when it reaches int.MaxValue.
        /// </summary>
        [SerializeField]
        int frame;

        [SerializeField]
        AppMain appPrefab;
        public AppMain App { get; set; }

        public TransitionBase Transition { get; private set; }

        public GUISkin GUISkinDebug { get; private set; }

        public File file { get; private set; }

        public AssetBundleManager assetBundleManager { get; private set; }

        [SerializeField]
        public GameObject audioPrefab;
        public GameObject Audio { get; private set; }
        public BgmManager Bgm { get; private set; }
        public SeManager Se { get; private set; }
        public LoopSeManager LoopSe { get; private set; }
        [SerializeField]
        public InAppPurchaseManager purchaserPrefab;
        public InAppPurchaseManager PurchaserManager { get; private set; }
        [SerializeField]
        public LoadingManager loadingPrefab;
        public LoadingManager loadingManager { get; private set; }
        [SerializeField]
        public TouchGurad touchGuradPrefab;
        public TouchGurad touchGurad { get; private set; }

        public string CurrentSceneName { get; private set; }
        public bool CanChangeScene { get { return coChangeScene == null; } }

        public bool isChangeScene { get; private set; }

        /// <summary>
        /// アプリ起動時に最初に読み込まれて、以降ずっと生き続けるGameObject（キャンバス含め）を生成する
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void Init()
        {
            var prefab = Resources.Load<GameObject>("Core");
            var gameObject = Instantiate(prefab);
            gameObject.name = "Core";

            var prefabSystem = Resources.Load<GameObject>("System");
            var gameObjectSystem = Instantiate(prefabSystem);
            gameObjectSystem.name = "System";
            DontDestroyOnLoad(gameObjectSystem);
        }

        void Awake()
        {
            Debug.logger.Log("Core", "Awake");

            // When checkInstance returns false, none of the setup below runs.
            if (!checkInstance())
            {
                return;
            }

            DontDestroyOnLoad(gameObject);

            CurrentSceneName = SceneManager.GetActiveScene().name;
            isBackScene = false;

            if (file == null)
            {
                file = new File();
            }

            if (PurchaserManager == null && purchaserPrefab != null)
            {
                PurchaserManager = gameObject.InstantiateAsChild(purchaserPrefab);
            }

            if (loadingManager == null && loadingPrefab != null)
            {
                loadingManager = gameObject.InstantiateAsChild(loadingPrefab);
                loadingManager.SetActive(false);
            }

            if (touchGurad == null && touchGuradPrefab != null)
            {
                touchGurad = gameObject.InstantiateAsChild(touchGuradPrefab);
                touchGurad.SetActive(false);
            }

            if (Transition == null)
            {
                if (GetComponent<TransitionBase>() == null)
                {
                    gameObject.AddComponent<TransitionBase>();
                }
                Transition = GetComponent<TransitionBase>();
            }

            // AssetBundleManager をコアにくっつける、コアにくっついている AssetBundleManager を扱う
            if (assetBundleManager == null)
            {
                assetBundleManager = gameObject.AddComponent<AssetBundleManager>();
            }

            if (GetComponent<DebugScreen>() == null)
            {
                gameObject.AddComponent<DebugScreen>();
            }

            // Without appPrefab, a plain AppMain on a child named "AppMainDummy" is used in its
            // place.
            if (App == null && appPrefab != null)
            {
                App = gameObject.InstantiateAsChild(appPrefab);
            }
            else if (App == null && appPrefab == null)
            {
                App = gameObject.AddNewGameObject("AppMainDummy").AddComponent<AppMain>();
            }

            if (Audio == null)
            {
                Audio = gameObject.InstantiateAsChild(audioPrefab);
                Bgm = Audio.transform.GetComponentInChildren<BgmManager>();
                Se = Audio.transform.GetComponentInChildren<SeManager>();
                LoopSe = Audio.transform.GetComponentInChildren<LoopSeManager>();
            }

            // vSyncCount must be 0 for targetFrameRate to take effect.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 30;

            coChangeScene = null;
        }

        void Start()
        {
            frame = 0;
            // The null scene name marks startup, so AppMain loads its tables and user here.
            StartCoroutine(App.OnSceneStart(null));
        }

        void Update()
        {
            frame++;
            if (frame == int.MaxValue)
            {
                frame = 0;
            }
        }

        Coroutine coChangeScene;
        public List<string> SceneHistoryList = new List<string>();
        public string PreSceneName = "SceneSplash";

        /// <summary>
        /// The user is saved even when the change is refused because another change is running.
        /// </summary>
        public void ChangeScene(string name, bool isSelfOpen = false)
        {
            // ユーザーも保存しておく
            App.user.Save();

            if (CanChangeScene)
            {
                coChangeScene = StartCoroutine(ChangeSceneCoroutine(name, 0.3f, isSelfOpen));
            }
        }

        private bool isBackScene;

        public void BackScene(bool isSelfOpen = false)
        {
            App.user.Save();
            if (CanChangeScene)
            {

                // Pops the most recent history entry as the target, or goes to SceneGameMain when
                // the history is empty. Example: history [SceneGameMain, SceneA] goes back to
                // SceneA and leaves [SceneGameMain]; a further back pops SceneGameMain, and the
                // emptied list is reset to [SceneGameMain].
                string Scene = "SceneGameMain";
                if (SceneHistoryList.Count > 0)
                {
                    Scene = SceneHistoryList[SceneHistoryList.Count - 1];
                    SceneHistoryList.RemoveAt(SceneHistoryList.Count - 1);
                }
                if ("SceneGameMain".Equals(Scene) || SceneHistoryList.Count == 0)
                {
                    SceneHistoryList.Clear();
                    SceneHistoryList.Add("SceneGameMain");
                }

                // Tells ChangeSceneCoroutine not to push the scene being left onto the history.
                isBackScene = true;

                coChangeScene = StartCoroutine(ChangeSceneCoroutine(Scene, 0.3f, isSelfOpen)); //前回シーン

            }
        }

        /// <summary>
        /// With isSelfOpen, ChangeSceneCoroutine leaves the loading UI on screen; this closes the
        /// transition over it, hides it and opens onto the new scene.
        /// </summary>
        public IEnumerator TransitionOpen(float interval = 0.3f)
        {
            yield return StartCoroutine(Transition.transitionClose(interval));
            loadingManager.SetActive(false);
            yield return StartCoroutine(Transition.transitionOpen(interval));
        }

        /// <summary>
        /// Stopping partway can leave the transition closed and the loading UI shown. Only the
        /// touch guard, the change flags and the coroutine handle are reset.
        /// </summary>
        public void StopChangeScene()
        {
            if (coChangeScene != null)
            {
                StopCoroutine(coChangeScene);
                touchGurad.SetActive(false);
                isChangeScene = false;
                isBackScene = false;
            }
            coChangeScene = null;
        }

        IEnumerator ChangeSceneCoroutine(string sceneName, float interval, bool isSelfOpen)
        {
            Debug.Log("Core.ChangeSceneCoroutine:" + sceneName);

            isChangeScene = true;
            // The touch guard blocks input until the coroutine finishes or StopChangeScene clears
            // it.
            touchGurad.SetActive(true);

            // 画面退場アクション
            App.OnBeforeSceneEnd(sceneName);

            yield return StartCoroutine(Transition.transitionClose(interval));

            // ロード中UIも退場アクション
            if (isSelfOpen)
            {
                loadingManager.SetActive(true);
                loadingManager.ResetSceneLoadStep();
                yield return StartCoroutine(Transition.transitionOpen(interval));
            }

            PreSceneName = CurrentSceneName;
            LoadSceneMode mode = LoadSceneMode.Single;
            // Going forward pushes the scene being left, after clearing the history when the
            // target is SceneGameMain or the history is empty. Example: [SceneGameMain] in SceneA,
            // then ChangeScene("SceneB") gives [SceneGameMain, SceneA].
            if (!isBackScene)
            {
                if ("SceneGameMain".Equals(sceneName) || SceneHistoryList.Count == 0)
                {
                    SceneHistoryList.Clear();
                }
                SceneHistoryList.Add(CurrentSceneName);
            }
            isBackScene = false;
            

            // With more than one scene loaded, only the current one is unloaded and the new one is
            // loaded additively, so the other scenes stay.
            if (SceneManager.sceneCount > 1)
            {
                SceneManager.UnloadScene(CurrentSceneName);
                mode = LoadSceneMode.Additive;
            }
            System.GC.Collect();

            // 読み込み前
            yield return StartCoroutine(App.OnPreSceneStart(sceneName));

            // シーン名でロード
            var async = SceneManager.LoadSceneAsync(sceneName, mode);

            // While activation is held back, progress stops at 0.9, so the loop waits for that
            // point, feeding progress to the loading UI, and only then lets the scene activate.
            async.allowSceneActivation = false;

            // シーンのロードが完了するまで待っているところですね。

            do
            {
                if (isSelfOpen)
                {
                    loadingManager.SetSceneLoadProgress(async.progress);
                }
                yield return new WaitForEndOfFrame();
            } while (async.progress < 0.9f);
            async.allowSceneActivation = true;
            yield return async;

            // Runs after the old scene is gone, so its assets can be freed.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            CurrentSceneName = sceneName;

            // Runs before the transition opens, so the header state is set before the scene
            // becomes visible.
            yield return StartCoroutine(App.OnSceneStart(sceneName));

            // 画面開場アクション
            if (!isSelfOpen && !Transition.IsOpen)
            {
                // Skipped for self-open changes, which reopen through TransitionOpen, and when the
                // transition is already open.
                yield return StartCoroutine(Transition.transitionOpen(interval));
            }

            // Cleared last, so CanChangeScene turns true only after the whole change is done.
            coChangeScene = null;

            touchGurad.SetActive(false);
            isChangeScene = false;
        }
    }
}
