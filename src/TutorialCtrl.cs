/*
 * Runs the tutorial as a step counter over the rows of the tutorial table. PlayAction reads the
 * action in column 1 of the current row and performs it, and PlayNext advances the step and runs
 * the next action. Waits, dialog close events, the menu opened event and the gauge coroutine
 * continue the chain by calling PlayNext, and the mask step moves on at once. Mask click events
 * run row-specific actions on scene objects found by name. When checkInstance passes, Awake keeps
 * the object across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Cymemex.Framework;

public class TutorialCtrl : SingletonMonoBehaviour<TutorialCtrl>
{
    [SerializeField]
    private TutorialMsgDialog msgDialog;
    [SerializeField]
    private MaskButton maskObj;
    [SerializeField]
    private GameObject maskBack;
    [SerializeField]
    private GameObject touchGuard;

    /// <summary>
    /// This is the row index into the tutorial table. It moves forward only through NextStep, goes
    /// back to 0 only through ResetStep, and is cast to TUTORIAL_DATA.ROW to pick row-specific
    /// events.
    /// </summary>
    private int step;

    public TutorialMsgDialog msg{ get{ return msgDialog;} }

    public enum Action
    {
        /// <summary>
        /// END is -1, so the other actions number from 0 in the order listed; the integers read
        /// from column 1 are cast straight to these values.
        /// </summary>
        END = -1,
        WAIT,
        MSG_DIALOG_ENTER,
        OPEN_MENU_DIALOG,
        BACK_MASK,
    }

    void Awake()
    {
        if ( checkInstance() )
        {
            DontDestroyOnLoad( gameObject );
        }
    }
    
    // Use this for initialization
    void Start ()
    {
    }
	
    public void PlayAction()
    {
        //アクションを取得
        Action act = (Action)Core.I.App.TutorialDb.getInt(step, 1);

        Debug.Log("step = " + step + ": act = " + act);

        switch (act)
        {
            case Action.END:
                touchGuard.SetActive( false );
                CloseMask();
                break;
            case Action.WAIT:
                // Column 5 holds the wait in seconds, parsed with the invariant culture so a
                // decimal point is read the same in every locale. An empty or negative value calls
                // no PlayNext, so the chain stops.
                string time = Core.I.App.TutorialDb.getStr(step, 5);
                if (!string.IsNullOrEmpty(time))
                {
                    float sec = System.Convert.ToSingle(time, System.Globalization.CultureInfo.InvariantCulture);
                    if (sec >= 0f)
                    {
                        StartCoroutine( Wait(sec) );
                    }
                }
                break;
            case Action.MSG_DIALOG_ENTER:
                // Columns 2 and 3 hold the dialog title and message.
                var title = Core.I.App.TutorialDb.getStr(step, 2);
                var msg   = Core.I.App.TutorialDb.getStr(step, 3);
                msgDialog.SetTitleText( title );
                msgDialog.SetMessageText( msg );
                msgDialog.Enter();
                msgDialog.SetClosedAction( GetDialogEvent( (TUTORIAL_DATA.ROW)step ) );
                msgDialog.SetActive( true );
                touchGuard.SetActive( true );
                break;
            case Action.OPEN_MENU_DIALOG:
                CommonHeader.I.OnMenuBtn();
                // The next step runs once the menu reports that it has opened.
                CommonHeader.I.menu.SetOpenedAction( PlayNext );
                touchGuard.SetActive( true );
                break;
            case Action.BACK_MASK:

                // Columns 6 and 7 hold the mask position and size as strings, which StringToVecto3
                // turns into vectors.
                var p = Core.I.App.TutorialDb.getStr(step, 6);
                var s = Core.I.App.TutorialDb.getStr(step, 7);

                maskObj.SetPos( AppMain.StringToVecto3( p ) );
                maskObj.SetSize( AppMain.StringToVecto3( s ) );
                maskObj.SetActive( true );
                maskObj.SetClickAction( GetMaskBtnEvent( (TUTORIAL_DATA.ROW)step ) );
                maskBack.SetActive( true );
                touchGuard.SetActive( true );
                // The step advances right away, so the next row's action runs while the mask waits
                // for its click.
                PlayNext();
                break;
        }
    }
    private IEnumerator Wait( float time )
    {
        yield return new WaitForSeconds( time );
        PlayNext();
    }

    /// <summary>
    /// シーンに合ったダイアログのイベントを渡す
    /// </summary>
    public System.Action GetDialogEvent(TUTORIAL_DATA.ROW row )
    {
        Debug.Log( row );
        switch (row)
        {
            case TUTORIAL_DATA.ROW.HOME_001_003:
                return () =>
                {
                    CloseMask();
                    // Sets the first installation in the current area to character 0 with no wait
                    // before appearing, then makes the first installation on the object named
                    // Manager show the character.
                    User.InstallationData inst = Core.I.App.user.GetNowAreaInstList()[0];
                    inst.chara.charaId = 0;
                    inst.chara.appearWaitingTime = 0;
                    GameMainManager gmm = GameObject.Find( "Manager" ).GetComponent<GameMainManager>();
                    gmm.inst[0].AppearChara();
                    PlayNext();
                };
            case TUTORIAL_DATA.ROW.HOME_001_005:
                return () =>
                {
                    // isGaugeMove stops a second gauge coroutine from starting if this close
                    // action runs again while the gauge is filling.
                    if ( isGaugeMove ) return;

                    CloseMask();
                    GameMainManager gmm = GameObject.Find( "Manager" ).GetComponent<GameMainManager>();
                    StartCoroutine( Gauge( gmm.inst[0] ) );
                };
            default:
                return () =>
                {
                    CloseMask();
                    PlayNext();
                };
        }
    }

    /// <summary>
    /// マスクのボタンを押したときのイベント
    /// </summary>
    public System.Action GetMaskBtnEvent( TUTORIAL_DATA.ROW row )
    {
        Debug.Log( row );
        switch (row)
        {
            case TUTORIAL_DATA.ROW.HOME_000_003:
                return () =>
                {
                    CloseMask();
                    CommonHeader.I.menu.OnPushShop();
                };
            case TUTORIAL_DATA.ROW.SHOP_000_001:
                return () =>
                {
                    CloseMask();
                    ShopManager sm = GameObject.Find( "Manager" ).GetComponent<ShopManager>();
                    sm.OnClickItem( 0 );
                    sm.ByItem();
                    ShopDialog sd = GameObject.Find( "ShopDialog" ).GetComponent<ShopDialog>();
                    sd.SetOpenedAction( PlayNext );
                };
            case TUTORIAL_DATA.ROW.SHOP_000_003:
                return () =>
                {
                    CloseMask();
                    ShopDialog sd = GameObject.Find( "ShopDialog" ).GetComponent<ShopDialog>();
                    sd.OnYesBtn();
                };
            case TUTORIAL_DATA.ROW.HOME_001_001:
                return () =>
                {
                    CloseMask();
                    GameMainManager gmm = GameObject.Find( "Manager" ).GetComponent<GameMainManager>();
                    gmm.OnSetItem( 0 );
                };
            case TUTORIAL_DATA.ROW.HOME_001_008:
                return () =>
                {
                    CloseMask();
                    GameMainManager gmm = GameObject.Find("Manager").GetComponent<GameMainManager>();
                    gmm.inst[0].OnCharaTap();
                };
            default:
                // Rows with no case give no click action, so MaskButton ignores the click.
                return null;
        }
    }

    public void CloseMask()
    {
        maskObj.SetActive( false );
        maskBack.SetActive( false );
    }

    public void SetTouchGuradActive( bool isActive )
    {
        // Once the tutorial is completed, the guard is always turned off whatever isActive is.
        touchGuard.SetActive( !Core.I.App.user.IsTutorialComp ? isActive : false );
    }

    public void NextStep()
    {
        step += 1;
    }
    /// <summary>
    /// セーブ削除後、最初の行からやり直す
    /// </summary>
    public void ResetStep()
    {
        step = 0;
    }
    public void PlayNext()
    {
        NextStep();
        PlayAction();
    }

    public bool CheckStep( TUTORIAL_DATA.ROW row )
    {
        return row == (TUTORIAL_DATA.ROW)step;
    }


    private bool isGaugeMove;
    private IEnumerator Gauge(InstallationCtrl inst)
    {
        isGaugeMove = true;

        float value = 0;
        // The value grows by 1/60 every 0.05 seconds, which is 1 every 3 seconds, until
        // UpdateGauge returns true.
        while (!inst.UpdateGauge(value))
        {
            yield return new WaitForSeconds(0.05f);
            value += 1f / 60f;
        }

        isGaugeMove = false;

        PlayNext();

        yield break;
    }
}
