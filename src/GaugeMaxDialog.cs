/*
 * Dialog that spends paid stones to fill one slot's event gauge at once. SetInstData binds the
 * slot and fixes the price before the dialog runs. Update then shows the time left, and it enables
 * OK only while the slot is still waiting and the balance covers the price. OK deducts the stones
 * and zeroes the slot's wait.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;

public class GaugeMaxDialog : DialogBase {
    private const string MSG_00 = "魔法石を{0}個使用して\nゲージを最大にしますか？\n(所持：{1})";
    private const string MSG_01 = "最大まで残り\n{0:hh' : 'mm' : 'ss}";

    [SerializeField]
    Text time_msg;
    [SerializeField]
    Button OkButton;

    /// <summary>
    /// The slot being shown; Update reads it every frame, so SetInstData must run before the
    /// dialog's first active frame.
    /// </summary>
    InstallationCtrl instData;
    int usePayPoint;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (instData.canEvent == false) {
            System.TimeSpan span1 = DateTime.Now.Subtract(instData.instData.chara.appearTime);
            // Time left is the event wait minus the whole seconds since the character appeared. A
            // 3600 s wait with 600 s gone leaves 3000 s, shown as 00 : 50 : 00.
            System.TimeSpan span2 = new TimeSpan(0,0,0,(int)instData.instData.chara.eventWaitingTime - (int)span1.TotalSeconds);
            time_msg.text = string.Format(MSG_01, span2);
            // Re-checked every frame so the button tracks the balance, paid plus free-paid stones
            // as SetInstData and SubPoint count them.
            OkButton.interactable = SingletonMonoBehaviour<Core>.I.App.user.PointData.SumPayPoint >= usePayPoint;
        } else {
            // A plain string argument ignores the time format, so a dash is shown.
            time_msg.text = string.Format(MSG_01, " - ");
            OkButton.interactable = false;
        }
	}

    public void SetInstData(InstallationCtrl data) {
        instData = data;
        SetTitleText("ゲージ最大");
        // The price is fixed at 3 stones.
        usePayPoint = 3;
        SetMessageText(string.Format(MSG_00, usePayPoint, SingletonMonoBehaviour<Core>.I.App.user.PointData.SumPayPoint));
        OkButton.interactable = SingletonMonoBehaviour<Core>.I.App.user.PointData.SumPayPoint >= usePayPoint;
    }

    public void OnYesButton() {
        // Nothing happens if the deduction fails. On success the dialog closes and the wait drops
        // to zero, so the slot reaches its event at its next gauge check; the new balance is then
        // saved and shown in the header.
        if (SingletonMonoBehaviour<Core>.I.App.user.SubPoint(User.PointType.Pay, usePayPoint)) {
			base.Exit ();
			instData.GaugeMax();
			SingletonMonoBehaviour<Core>.I.App.user.Save ();
			SingletonMonoBehaviour<CommonHeader>.I.UpdatePoint ();
			SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_000);
        }
    }

    public void OnNoButton() {
        base.Exit();
        SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_001);
    }
}
