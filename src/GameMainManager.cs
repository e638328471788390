/*
 * Runs the main garden scene. On start it lays the installation slots out on the background, wires
 * their place-item and gauge-max callbacks back here, and initializes each slot from the saved
 * user data for the current area. The static mode and item id set through SetMode outlast the
 * scene load, so a caller sets them before loading this scene to open it for placing an item.
 * Placing or cancelling resets them to None. Each frame it keeps the app's current date in step,
 * reloads the background after a resume and refreshes the debug panel while it is shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;
using System;

public class GameMainManager : MonoBehaviour
{
    private const int WAIT_STEP = 45;

	//BackGround
	[SerializeField]
	BackGroundCtrl bgCtrl;

    /// <summary>
    /// Slot controllers in index order: slot i sits at background position i and uses installation
    /// data i of the current area, so the background's position list needs at least this many
    /// entries.
    /// </summary>
    [SerializeField]
    List<InstallationCtrl> InstList = new List<InstallationCtrl>();
    [SerializeField]
    GameObject instCancelBtn;

    [SerializeField]
    GameObject belongingsBtn;

    [SerializeField]
    GaugeMaxDialog gaugeMaxDialog;
    [SerializeField]
    GameObject dialogBg;
    public List<InstallationCtrl> inst { get { return InstList; } }

    [SerializeField]
    GameObject DebugButton;

	/// <summary>
	/// Set when the app comes back from pause; Update uses it on the next frame by calling Reload,
	/// which clears it.
	/// </summary>
	bool resume = false;

	/// <summary>
	/// Static so that the mode chosen before loading this scene is still there in Start. None shows
	/// the belongings button; any other mode shows the cancel button instead.
	/// </summary>
	static AppDefine.GameMode mode;
	/// <summary>
	/// Item to put into a free slot when it is tapped; -1 when no item is waiting to be placed.
	/// </summary>
	static int instItemId = -1;

	// Use this for initialization
	void Awake () {
		resume = false;
	}

	/// <summary>モード変更</summary>
	public static void SetMode(AppDefine.GameMode _mode,int _itemId){
		mode = _mode;
		instItemId = _itemId;
	}

	/// <summary>
	/// A coroutine, so that slot initialization can be spread over several frames.
	/// </summary>
	IEnumerator Start () {
		// スプラッシュからのセルフオープン遷移ではロード画面が残っているので閉じて開ける
		if (SingletonMonoBehaviour<Core>.I.loadingManager.gameObject.activeSelf) StartCoroutine(SingletonMonoBehaviour<Core>.I.TransitionOpen());
		SingletonMonoBehaviour<SoundManager>.I.PlayBgm(MST_SOUND.ROW.BGM_000);
        if (mode == AppDefine.GameMode.None) {
            instCancelBtn.SetActive(false);
            belongingsBtn.SetActive(true);
        }else{
            instCancelBtn.SetActive(true);
            belongingsBtn.SetActive(false);
        }
		SingletonMonoBehaviour<Core>.I.App.nowDate = SingletonMonoBehaviour<Core>.I.App.GetNowDate ();
		bgCtrl.Initialize ();
		// Indexed pairs give each slot its matching background position and its callbacks before
		// any slot is initialized below.
		foreach (var inst in InstList.Select((inst, idx) => new {inst,idx})) {
			inst.inst.transform.localPosition = bgCtrl.GetSetPosList () [inst.idx];
			inst.inst.SetAction (OnSetItem);
			inst.inst.SetGaugeMaxAction = OnGaugeMax;
		}

		//今日から過去30日間の期間を回す
		// Whole days between the dates, so a month's end (now 3, last 28) still counts forward; a
		// save dated after today (the clock moved back) counts as today.
		int day_diff = (DateTime.Now.Date - SingletonMonoBehaviour<Core>.I.App.user.LastSaveDate.Date).Days;
		if (day_diff < 30) {
			// Counts down from the day gap to zero, initializing every slot once per pass with a
			// frame yielded between passes. A gap of 2 runs three passes over three frames; a
			// negative gap runs a single pass.
			for (int i = Math.Max(day_diff, 0); i >= 0; i--) {
				DateTime day = SingletonMonoBehaviour<Core>.I.App.user.LastSaveDate.AddDays ((double)i);
				AreaData area = AreaData.GetSelectDateAreaData(SingletonMonoBehaviour<Core>.I.App.GetIntDate(day.AddDays(WAIT_STEP * i))) [(int)SingletonMonoBehaviour<Core>.I.App.user.nowArea];
				foreach (var inst in InstList.Select((inst, idx) => new {inst,idx})) {
					inst.inst.Initialize (inst.idx, (AppDefine.AreaPos)SingletonMonoBehaviour<Core>.I.App.user.nowArea, mode);
				}
				yield return null;
			}
		} else {
			// A gap of 30 days or more skips the per-day passes: one frame is yielded and each
			// slot is initialized once.
			yield return null;

			foreach (var inst in InstList.Select((inst, idx) => new { inst, idx })) {
				inst.inst.Initialize (inst.idx, (AppDefine.AreaPos)SingletonMonoBehaviour<Core>.I.App.user.nowArea, mode);
			}
		}

		// On a first run the tutorial takes over only after the slots are ready, with the touch
		// guard on.
		if (!SingletonMonoBehaviour<Core>.I.App.user.IsTutorialComp) {
			TutorialCtrl.I.SetTouchGuradActive(true);
			TutorialCtrl.I.PlayNext();
		}
	}

	void Update () {
		// A resume reloads the background and clears the flag in the same frame; otherwise the
		// stored date is replaced whenever GetNowDate reports a different value.
		if (resume == true) {
			Reload ();
		} else {
			if (SingletonMonoBehaviour<Core>.I.App.nowDate != SingletonMonoBehaviour<Core>.I.App.GetNowDate ()) {
				SingletonMonoBehaviour<Core>.I.App.nowDate = SingletonMonoBehaviour<Core>.I.App.GetNowDate ();
			}
		}
		// Debug values are refreshed only while the panel is visible.
		if (debugPanel.activeSelf) {
			UpdateDebug ();
		}
	}

	public void Reload(){
		bgCtrl.Reload ();
		resume = false;
	}

	/// <summary>アイテムを設置しない</summary>
	public void OnInstCancelBtn() {
		// While a scene change is blocked the tap is ignored. Resetting the mode first means the
		// next load of this scene opens in normal mode.
		if (SingletonMonoBehaviour<Core>.I.CanChangeScene) {
			SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_001);
			SetMode(AppDefine.GameMode.None, -1);
			SingletonMonoBehaviour<Core>.I.BackScene();
		}
    }

	/// <summary>アイテムを設置</summary>
	/// <param name="area_idx">Area index.</param>
	public void OnSetItem(int area_idx) {
		if (SingletonMonoBehaviour<Core>.I.CanChangeScene) {
			// The order matters: the item goes into the tapped slot, the user data is saved with
			// it, the mode is cleared, and this scene reloads so every slot starts again in normal
			// mode.
			InstList[area_idx].SetItem(instItemId);
			SingletonMonoBehaviour<Core>.I.App.user.Save();
			SetMode(AppDefine.GameMode.None, -1);

			SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_003);
			SingletonMonoBehaviour<Core>.I.ChangeScene("SceneGameMain", false);
		}
    }

    [SerializeField]
    DebugText debugItem;

    [Serializable]
    public class DebugText {
        public Text date;
        public Text area;
    }
    public void OnBelongings() {
		if (SingletonMonoBehaviour<Core>.I.CanChangeScene) {
			SingletonMonoBehaviour<Core>.I.ChangeScene("SceneBelongings", false);
		}
    }
    [SerializeField]
    List<DebugInstData> debugInst;

    [Serializable]
    public class DebugInstData {
        public Text chara_id;
        public Text item_id;
        public Text event_id;
        public Text appear_time;
        public Text wait_time;
    }

    [SerializeField]
    GameObject debugPanel;

    /// <summary>
    /// Opens the gauge-max dialog for the tapped slot over a backdrop. The closed action hides the
    /// backdrop again, so the backdrop stays up only as long as the dialog.
    /// </summary>
    public void OnGaugeMax(int area_idx) {
		if (!SingletonMonoBehaviour<Core>.I.CanChangeScene) {
			return;
		}

		gaugeMaxDialog.SetActive (true);
		gaugeMaxDialog.SetInstData (InstList [area_idx]);
		dialogBg.SetActive (true);
		gaugeMaxDialog.SetClosedAction (() => {
			dialogBg.SetActive (false);
		});
		gaugeMaxDialog.Enter ();
    }

	/// <summary>
	/// Only the resume side acts: the flag makes the next Update reload the background.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus == true) { // Application Pause
		} else { // Application Resume
			resume = true;
		}
	}

	public void OnShowDebug() {
        debugPanel.SetActive(true);
    }
    public void OnHideDebug() {
        debugPanel.SetActive(false);
    }

    /// <summary>デバッグ表示の更新 : 時間帯、エリア、各設置枠の状態</summary>
    void UpdateDebug() {
        // Fills one debug row per entry in debugInst from the slot with the same index, so
        // InstList must hold at least as many slots as debugInst has rows.
        debugItem.date.text = SingletonMonoBehaviour<Core>.I.App.nowDate.ToString();
        debugItem.area.text = SingletonMonoBehaviour<Core>.I.App.user.nowArea.ToString();
        for (int i = 0; i < debugInst.Count; i++) {
            var data = InstList[i].instData;
            debugInst[i].chara_id.text = data.chara.charaId.ToString();
            debugInst[i].item_id.text = data.item.itemId.ToString();
            debugInst[i].event_id.text = data.chara.evenetId.ToString();
            debugInst[i].appear_time.text = data.chara.appearTime.ToString();
            debugInst[i].wait_time.text = data.chara.eventWaitingTime.ToString();
        }
    }

}
