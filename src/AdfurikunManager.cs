using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cymemex.Framework;
using System;

/// <summary>
/// アドフリくんのマネージャー
/// </summary>
public class AdfurikunManager : SingletonMonoBehaviour<AdfurikunManager> {
    //アドフリ君情報初期化されたかどうか
    bool initialized;

    // シーン遷移状態
    private enum SCENE_STATE {
        /// <summary>
        /// QUIT_WAIT and QUIT each last one frame, so Application.Quit runs two frames after the
        /// close handler sets QUIT_WAIT.
        /// </summary>
        MAIN,
        QUIT_WAIT,
        QUIT,
        END
    };

    // 現在のシーン遷移状態
    SCENE_STATE sceneState;

    //アドフリ君を表示したい広告ビューのゲームオブジェクト
    [SerializeField]
    AdfurikunUtility AdfurikunUtility;

    //アドフリ君の動画広告表示のゲームオブジェクト
    [SerializeField]
    AdfurikunMovieRewardUtility AdfurikunMoveUtility;

    /// <summary>
    /// Throttles interstitials. Each call adds a random step, and the ad fires once the total
    /// reaches ActiveCount, after which the total starts over from zero.
    /// </summary>
    [Serializable]
    public class RandCtrl {
        int count;
        [SerializeField]
        int ActiveCount = 5;
        [SerializeField]
        int RandMin = 1;
        [SerializeField]
        int RandMax = 3;

        public bool IsActive() {
            // The int overload of Random.Range excludes the max, so the defaults add 1 or 2. With
            // ActiveCount 5 an ad fires every third to fifth call; for example, steps of 2+2+1
            // fire on the third call.
            count += UnityEngine.Random.Range(RandMin, RandMax);
            if (count >= ActiveCount) {
                // Any overshoot is dropped: a total of 6 resets to 0, not 1.
                count = 0;
                return true;
            }
            return false;
        }
    }

    [SerializeField]
    RandCtrl randCtrl;

    /// <summary>
    /// Holds one action per status; SetMoveCallBack replaces an earlier one.
    /// </summary>
    Dictionary<AdfurikunMovieRewardUtility.ADF_MovieStatus, Action> moveCallBackDic = new Dictionary<AdfurikunMovieRewardUtility.ADF_MovieStatus, Action>();

    public AdfurikunUtility ADF_Utility
    {
        get
        {
            return AdfurikunUtility;
        }
    }

    public AdfurikunMovieRewardUtility ADF_UtilityMove
    {
        get
        {
            return AdfurikunMoveUtility;
        }
    }

    void Awake() {
        if (this.checkInstance()) {
            DontDestroyOnLoad(this.gameObject);
	    }
        //アプリが自動で回転するときにポートレートだけを許可する
        Screen.autorotateToPortrait = true;
        // These only limit auto-rotation. After movie ads, MovieRewardCallback sets Portrait
        // explicitly.
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }

    //毎フレーム実行する
    void Update() {
        // Registers this object with the movie reward utility once, on the first frame.
        if (!initialized) {
            initialized = true;
            AdfurikunMoveUtility.setMovieRewardSrcObject(gameObject);
            Debug.logger.Log("読込開始");
        }

        // 遷移状態により動作を変える
        switch (sceneState) {
            // 通常時
            case SCENE_STATE.MAIN:
                break;
            // アプリを終了する前
            case SCENE_STATE.QUIT_WAIT:
                // Update keeps running while timeScale is 0, so this sequence still advances after
                // the close handler pauses the game.
                sceneState = SCENE_STATE.QUIT;
                break;
            // アプリ終了
            case SCENE_STATE.QUIT:
                // END is set before Quit so that later frames never call Quit again.
                sceneState = SCENE_STATE.END;
                //アプリケーションを終了する
                Application.Quit();
                break;
            // 終了後
            case SCENE_STATE.END:
                break;
        }
    }

    /// <summary>
    /// 広告表示メソッド
    /// </summary>
    public void ShowAdfurikunIntersAd(int index, bool debug = false) {
        // IsActive is evaluated first, so the counter also advances on debug calls.
        if (this.randCtrl.IsActive() || debug) {
            this.AdfurikunUtility.showIntersAd(base.gameObject, index);
        }
    }

    public void PlayMove() {
        this.AdfurikunMoveUtility.playMovieReward();
    }

    /// <summary>
    /// A null action is stored as given and would throw when its status arrives.
    /// </summary>
    public void SetMoveCallBack(AdfurikunMovieRewardUtility.ADF_MovieStatus status, Action action) {
        if (this.moveCallBackDic.ContainsKey(status)) {
            this.moveCallBackDic[status] = action;
        } else {
            this.moveCallBackDic.Add(status, action);
        }
    }

    /// <summary>
    /// 広告表示完了に呼ばれるメソッド
    /// </summary>
    /// <param name="index">広告の順番</param>
    private void AdfurikunIntersAdCustomClose(int index) {
        // Only the ad at index 0 starts the quit sequence; other indices change nothing.
        if (index == 0) {
            sceneState = SCENE_STATE.QUIT_WAIT;

            // ゲームを停止する
            Time.timeScale = 0f;
        }
    }

    /// <summary>
    /// 広告を閉じた時に実行されるコールバック
    /// </summary>
    /// <param name="index">広告の順番</param>
    private void  AdfurikunIntersAdClose (int index ) {
        Debug.logger.LogWarning("Adfurikun", "AdfurikunIntersAdClose " );
    }

    /// <summary>
    /// 広告が表示されなかった or 失敗した時に実行されるコールバック
    /// </summary>
    /// <param name="index">広告の順番</param>
    private void AdfurikunIntersAdNotDisplayed(int index) {
    }

    /// <summary>
    /// 動画リワード情報
    /// </summary>
    /// <param name="vars">情報</param>
    private void MovieRewardCallback(System.Collections.ArrayList vars) {
        // vars must hold an int and two strings at indices 0 to 2, or these casts throw.
        int statusIndex = (int)vars[0];
        string resultString = (string)vars[1];
        string resultMessage = (string)vars[2];
        AdfurikunMovieRewardUtility.ADF_MovieStatus status = (AdfurikunMovieRewardUtility.ADF_MovieStatus)statusIndex;
        switch (status) {
            // no_ready_movie_reward
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.NOTPREPARED:
                Debug.logger.Log("" + resultString + ":準備が未完了");
                break;

            // has_ready_movie_reward
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.PREPARED:
                Debug.logger.Log("" + resultString + ":準備完了");
                break;

            // on_showad_movie_reward
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.STARTPLAYING:
                Debug.logger.Log("" + resultString + ":再生開始(" + resultMessage + ")");
                break;

            // on_finishad_movie_reward
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FINISHEDPLAYING:
                Debug.logger.Log("" + resultString + ":再生完了");
                // 再生後に動画で画面向き変わっちゃうので無理やり縦にする
                Screen.orientation = ScreenOrientation.Portrait;
                break;

            // failed_showad_movie_reward
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FAILEDPLAYING:
                Debug.logger.Log("" + resultString + ":再生失敗");
                // 再生後に動画で画面向き変わっちゃうので無理やり縦にする
                Screen.orientation = ScreenOrientation.Portrait;
                break;

            // closed_showad_movie_reward
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.CLOSED:
                Debug.logger.Log("" + resultString + ":動画を閉じた");
                // 再生後に動画で画面向き変わっちゃうので無理やり縦にする
                Screen.orientation = ScreenOrientation.Portrait;
                break;

            // Unknown statuses return here, so no registered action runs for them.
            default:
                return;
        }

        // Actions run after the log and after the orientation request for finished, failed or
        // closed movies.
        if (this.moveCallBackDic.ContainsKey(status)) {
            this.moveCallBackDic[status].Invoke();
        }
    }
}
