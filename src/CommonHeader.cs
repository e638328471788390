/*
 * Runs the persistent top header, which shows free and paid point totals and opens the menu and
 * paid-item dialogs. Each dialog opens over a black fade, and its close handler hides the dialog
 * and the fade together. Other scripts call UpdatePoint after changing points. Start and resuming
 * from pause both run the paid-item dialog's initialization coroutine.
 */
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class CommonHeader : SingletonMonoBehaviour<CommonHeader>
{
    [SerializeField]
    private MenuDialog menuDialog;
    [SerializeField]
    private PayItemDialog payItemDialog;
    [SerializeField]
    private Text freePoint;
    [SerializeField]
    private Text payPoint;
    [SerializeField]
    private GameObject blackFade;
    private Canvas canvas;

    /// <summary>
    /// Fetches the Canvas on first access and caches it for later calls.
    /// </summary>
    private Canvas myCanvas
    {
        get
        {
            if (canvas == null)
            {
                canvas = GetComponent<Canvas>();
            }
            return canvas;
        }
    }

    public MenuDialog menu
    {
        get
        {
            if(menuDialog != null)
            {
                return menuDialog;
            }
            return null;
        }
    }


    private void Awake()
    {
        // The header survives scene loads only when the instance check passes.
        if (checkInstance())
            DontDestroyOnLoad(this);
    }
    void Start()
    {
        UpdatePoint();
        menuDialog.SetActive(false);
        payItemDialog.SetActive(false);
        blackFade.SetActive(false);
        Initialize();
    }   
    void Update()
    {

    }

    public void Initialize()
    {
        StartCoroutine(payItemDialog.Initialize());
    }

    /// <summary>
    /// Toggles the canvas, not the GameObject, so the header's scripts keep running while it is
    /// hidden. Writing only on change avoids redundant canvas updates.
    /// </summary>
    public void SetActive(bool isActive)
    {
        if (myCanvas.enabled != isActive)
        {
            myCanvas.enabled = isActive;
        }
    }

    public void UpdatePoint()
    {
        // The "#,0" format adds group separators, for example 12345 becomes "12,345". The paid
        // display uses the summed paid total.
        freePoint.text = string.Format("{0:#,0}", Core.I.App.user.PointData.freePoint);
        payPoint.text = string.Format("{0:#,0}", Core.I.App.user.PointData.SumPayPoint);
    }

    public void OnMenuBtn()
    {
        menuDialog.SetActive(true);
        menuDialog.Initialize();
        menuDialog.Enter();
        // The close handler is set after Enter and hides both the dialog and the fade.
        menuDialog.SetEvent(null, () =>
        {
            menuDialog.SetActive(false);
            blackFade.SetActive(false);
        });
        blackFade.SetActive(true);

        SoundManager.I.PlaySe(MST_SOUND.ROW.SE_000);
    }

    public void OnPayBtn()
    {
        payItemDialog.SetActive(true);
        payItemDialog.Enter();
        payItemDialog.SetEvent(null, () =>
        {
            payItemDialog.SetActive(false);
            blackFade.SetActive(false);
        });
        blackFade.SetActive(true);

        SoundManager.I.PlaySe(MST_SOUND.ROW.SE_000);
    }

    /// <summary>
    /// The button is ignored while a scene change is running. ChageScene also skips the change if
    /// the area select scene is already current.
    /// </summary>
    public void OnMoveBtn()
    {
        if (Core.I.CanChangeScene)
        {
            ChageScene("SceneAreaSelect");
            SoundManager.I.PlaySe(MST_SOUND.ROW.SE_000);
        }
    }

    private void ChageScene(string sceneName)
    {

        if (Core.I.CurrentSceneName != sceneName)
        {
            Core.I.ChangeScene(sceneName, false);
        }
    }

    /// <summary>
    /// On resume (pauseStatus false) outside the splash scene, the paid-item dialog is initialized
    /// again.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (Core.I.CurrentSceneName != "SceneSplash")
        {
            if (pauseStatus == false)
            {
                if (Core.I.CurrentSceneName != "SceneSplash")
                {
                    Initialize();
                }
            }
        }
    }
}
