/*
 * Runs the reward dialog shown after a story event, together with an optional rewarded video ad.
 * SetMessage builds the point and affection text and also applies the reward to the user data when
 * it is called. It can queue a photo-unlock dialog for when the affection value reaches its 1000
 * cap. PlayMove starts the ad through the ad manager singleton and registers OnFinishedPlaying or
 * OnMoveError as the outcome callbacks. Those callbacks open child dialogs whose close handlers
 * disable the ad button, so each dialog grants at most one ad bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;

public class AdvRewardDialog : DialogBase
{
    [SerializeField]
    private Button moveButton;
    [SerializeField]
    private DialogBase rewardDialog;
    [SerializeField]
    private DialogBase errorDialog;
    [SerializeField]
    private DialogBase openPhotoDialog;
    [SerializeField]
    private Text up_message;

    public System.Action moveBtnAction { get; private set; }

    /// <summary>
    /// The three child dialogs start hidden; each is made visible only by the handler that fills in
    /// its text.
    /// </summary>
    private void Awake()
    {
        openPhotoDialog.SetActive(false);
        rewardDialog.SetActive(false);
        errorDialog.SetActive(false);
    }

    public void SetActiveMoveBtn(bool isActive)
    {
        moveButton.gameObject.SetActive(isActive);
    }

    public void SetEnableMoveBtn(bool isEnable)
    {
        moveButton.interactable = isEnable;
    }

    /// <summary>
    /// Falls straight to the error dialog if no ad is ready or the device has no network. Otherwise
    /// BGM is muted for the ad, and both outcome handlers unmute it again.
    /// </summary>
    public void PlayMove()
    {
        if (!AdfurikunManager.I.ADF_UtilityMove.isPreparedMovieReward() ||
                Application.internetReachability == NetworkReachability.NotReachable)
        {
            OnMoveError();
        }
        else
        {
            SoundManager.I.MuteBgm(true);
            // Callbacks are registered before PlayMove so that a failure raised during the play
            // call still reaches OnMoveError.
            AdfurikunManager.I.SetMoveCallBack(AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying, OnFinishedPlaying);
            AdfurikunManager.I.SetMoveCallBack(AdfurikunMovieRewardUtility.ADF_MovieStatus.NotPrepared, OnMoveError);
            AdfurikunManager.I.SetMoveCallBack(AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying, OnMoveError);
            AdfurikunManager.I.PlayMove();
        }
    }

    /// <summary>
    /// Both formats the text and commits the reward, so calling it twice grants points and
    /// affection twice. Example: affection 950 with up_rate 80 shows "950 → 1000", queues the photo
    /// dialog on close, and stores 1030, because the stored value is increased by the full up_rate.
    /// </summary>
    public void SetMessage(AdventurManager.AdvData advData)
    {
        string reward = string.Empty;
        reward += advData.reward + "ポイント獲得!";

        string upRate = "好感度\n";
        int befRate = Core.I.App.user.GetCharaData(advData.chara_id).favorability;
        int afterRate = Core.I.App.user.GetCharaData(advData.chara_id).favorability + advData.up_rate;
        // At 1000 or more the line only states that affection cannot rise further, and no photo
        // dialog is queued.
        if (befRate >= 1000)
        {
            upRate += string.Format("好感度はこれ以上上がりません");
        }
        else
        {
            if (afterRate >= 1000)
            {
                upRate += string.Format("{0} → <color=yellow>{1}</color>", befRate, 1000);
                // The photo-unlock dialog is queued only on the call that takes affection from
                // below 1000 to 1000 or above.
                SetClosedAction(() =>
                {
                    OnOpenPhoto(advData);
                });
            }
            else
            {
                upRate += string.Format("{0} → <color=yellow>{1}</color>", befRate, afterRate);
            }
        }

        SetMessageText(reward);
        up_message.text = upRate;
        // These updates run here, not when the dialog closes. The header refresh makes the new
        // point total visible straight away.
        Core.I.App.user.AddPoint(User.PointType.Free, advData.reward);
        Core.I.App.user.GetCharaData(advData.chara_id).favorability += advData.up_rate;
        Core.I.App.user.GetCharaData(advData.chara_id).talk++;
        CommonHeader.I.UpdatePoint();
        // 広告読み込み終了してたらボタンを有効にする
        SetEnableMoveBtn(Application.internetReachability != NetworkReachability.NotReachable && AdfurikunManager.I.ADF_UtilityMove.isPreparedMovieReward());
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the bonus is 1 to 5 stones. The
    /// bonus is saved at once, unlike the event reward granted in SetMessage.
    /// </summary>
    public void OnFinishedPlaying()
    {
        int rand = Random.Range(1, 6);
        rewardDialog.gameObject.SetActive(true);
        rewardDialog.SetTitleText("動画報酬");
        rewardDialog.SetMessageText("魔法石" + rand + "個獲得！");
        Core.I.App.user.AddPoint(User.PointType.FreePay, rand);
        Core.I.App.user.Save();
        rewardDialog.SetClosedAction(() =>
        { 
            rewardDialog.gameObject.SetActive(false);
        });
        CommonHeader.I.UpdatePoint();
        SoundManager.I.MuteBgm(false);
        rewardDialog.Enter();
    }
    /// <summary>
    /// Disabling the ad button after the bonus dialog closes stops the ad from being played a
    /// second time in the same dialog.
    /// </summary>
    public void OnCloseMoveReward()
    {
        SoundManager.I.PlaySe(MST_SOUND.ROW.SE_001);
        SetEnableMoveBtn(false);
        rewardDialog.Exit();
    }

    public void OnMoveError()
    {
        errorDialog.gameObject.SetActive(true);
        errorDialog.SetTitleText("取得失敗");
        errorDialog.SetMessageText("広告の取得に失敗しました。");
        errorDialog.SetClosedAction(() =>
        {
            errorDialog.gameObject.SetActive(false);
        });
        SoundManager.I.MuteBgm(false);
        errorDialog.Enter();
    }
    /// <summary>
    /// The button is also disabled after an error, so a failed ad cannot be retried from this
    /// dialog.
    /// </summary>
    public void OnCloseMoveError()
    {
        SoundManager.I.PlaySe(MST_SOUND.ROW.SE_001);
        SetEnableMoveBtn(false);
        errorDialog.Exit();
    }

    /// <summary>
    /// Looks up the character by the event's chara_id to put the character's name into the unlock
    /// message.
    /// </summary>
    public void OnOpenPhoto(AdventurManager.AdvData advData)
    {
        openPhotoDialog.Enter();
        openPhotoDialog.SetActive(true);
        SoundManager.I.PlaySe(MST_SOUND.ROW.SE_004);
        CharacterData charaData = CharacterData.GetCharacterData(advData.chara_id);

        openPhotoDialog.SetTitleText("記念撮影開放");
        openPhotoDialog.SetMessageText(string.Format("「{0}」と\n記念撮影できるようになった！", charaData.name));
    }
    /// <summary>
    /// Returning to the previous scene is skipped while a scene change is already in progress.
    /// </summary>
    public void OnCloseOpenPhoto()
    {
        SoundManager.I.PlaySe(MST_SOUND.ROW.SE_001);
        if (Core.I.CanChangeScene)
        {
            Core.I.BackScene(false);
        }
    }
}
