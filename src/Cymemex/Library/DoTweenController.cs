/*
 * Builds one paused DOTween Sequence from a list of tween descriptions and lets derived components
 * play, restart or pause it. Initialize turns each DoTweenParams into a tween on its own target or
 * on the base target. It either appends the tween after the previous steps or joins it to run
 * alongside, then applies the loop settings and the completion callback. The sequence is kept
 * alive after it ends so it can be replayed. Play, Restart and Pause need Initialize to have built
 * the sequence first.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

namespace Cymemex.Library
{
    public class DoTweenController : MonoBehaviour
    {
        /// <summary>
        /// One step of the sequence as edited in the inspector. tweenType decides which end value
        /// is read: finishVector3 for Move, Position, Rotate and Scale, finishValue for Alpha, and
        /// finishColor for ImageColor and TextColor.
        /// </summary>
        [System.Serializable]
        public class DoTweenParams
        {
            //true：ひとつ前のTweenパラメータと同じタイミングでAnimation、false：前のTweenパラメータの動きが終わってからのAnimation
            public bool isJoin = false;

            //Tweenの種類
            public TweenType tweenType;

            //Tweenの種類
            public Ease easeType;

            //TweenのTargetのGameObject
            public GameObject target;

            //TweenのTargetのTargetPosition（Move、Position、Scale、Rotate）
            public Vector3 finishVector3;

            //TweenのTargetのTargetTextureColor（Alpha）
            public float finishValue = 0.0f;

            //TweenのFinishTextureColor（ImageColor、FontColor）
            public Color finishColor = new Color();

            //Tweenの再生速度
            public float duration;

            //Tweenの再生開始時間
            public float delay;
        }

        //Tweenの種類一覧
        public enum TweenType
        {
            /// <summary>
            /// Unity serializes enum fields by their numeric value, so changing these numbers would
            /// change which type existing serialized params select.
            /// </summary>
            Move       = 0x1000,
            Position   = 0x1500,
            Scale      = 0x2000,
            Rotate     = 0x3000,
            Alpha      = 0x4000,
            ImageColor = 0x5000,
            TextColor  = 0x6000
        }

        //Tweenのシーケンス（シーケンスに動作内容を登録していってTween内の再生処理を管理する）
        private Sequence seqence;

        //初期化メソッド（tweenList：動作登録リスト、baseTarget：基本Target、loopCount：ループ回数、playOnAwake：再生開始、OnComplete：終了コールバック、loopType：ループタイプ）
        protected void Initialize(List<DoTweenParams> tweenList, GameObject baseTarget, int loopCount, bool playOnAwake, TweenCallback OnComplete, LoopType loopType)
        {
            //TweenのSequenceを作る
            this.seqence = DOTween.Sequence();

            //基本Targetが指定されていなかったら自分自身をセットする
            if (null == baseTarget)
            {
                baseTarget = this.gameObject;
            }

            // Negative loop counts are treated as 0, which below means endless looping.
            if (loopCount < 0)
            {
                loopCount = 0;
            }

            //Tweenのパラメータリストの登録分実行
            foreach (DoTweenParams tweenParams in tweenList)
            {
                Tween t = null;
                // An entry without its own target falls back to the base target, which is this
                // GameObject when none was given.
                GameObject tweenTarget = (tweenParams.target == null) ? baseTarget : tweenParams.target;

                //TweenのRectTransformを取得する
                RectTransform rectTransform = tweenTarget.GetComponent<RectTransform>();

                //Tweenのtype毎に処理を分ける
                switch (tweenParams.tweenType)
                {
                    //ローカル座標の移動
                    case TweenType.Move:
                        if (rectTransform != null)
                        {
                            // Move is relative: the offset is added to the anchored or local
                            // position read now, during Initialize. A UI element starting at (100,
                            // 0) with finishVector3 (50, 20, 0) goes to (150, 20). For a
                            // RectTransform the z component is dropped.
                            t = tweenTarget.GetComponent<RectTransform>().DOAnchorPos(rectTransform.anchoredPosition + (Vector2)(tweenParams.finishVector3), tweenParams.duration).SetDelay(tweenParams.delay).SetEase(tweenParams.easeType);
                        }
                        else
                        {
                            t = tweenTarget.transform.DOLocalMove(tweenTarget.transform.localPosition + tweenParams.finishVector3, tweenParams.duration).SetDelay(tweenParams.delay).SetEase(tweenParams.easeType);
                        }
                        break;

                    //ローカル座標の指定位置への移動
                    case TweenType.Position:
                        if (rectTransform != null)
                        {
                            // Position is absolute. A UI element takes the x and y of
                            // finishVector3 as its anchored position, and any other object moves
                            // its local position there.
                            t = tweenTarget.GetComponent<RectTransform>().DOAnchorPos(tweenParams.finishVector3, tweenParams.duration).SetDelay(tweenParams.delay).SetEase(tweenParams.easeType);
                        }
                        else
                        {
                            t = tweenTarget.transform.DOLocalMove(tweenParams.finishVector3, tweenParams.duration).SetDelay(tweenParams.delay).SetEase(tweenParams.easeType);
                        }
                        break;

                    //ローカル座標の回転
                    case TweenType.Rotate:
                        t = tweenTarget.transform.DORotate(tweenParams.finishVector3, tweenParams.duration).SetDelay(tweenParams.delay).SetEase(tweenParams.easeType);
                        break;

                    //ローカル座標のスケール
                    case TweenType.Scale:
                        t = tweenTarget.transform.DOScale(tweenParams.finishVector3, tweenParams.duration).SetDelay(tweenParams.delay).SetEase(tweenParams.easeType);
                        break;

                    //透明度変更
                    case TweenType.Alpha:
                        CanvasGroup canvasGroup = tweenTarget.GetComponent<CanvasGroup>();
                        if (null == canvasGroup)
                        {
                            // Alpha fades a CanvasGroup, so one is added when the target lacks it.
                            // The fade then applies to the target and all its children.
                            canvasGroup = tweenTarget.AddComponent<CanvasGroup>();
                        }
                        t = tweenTarget.GetComponent<CanvasGroup>().DOFade(tweenParams.finishValue, tweenParams.duration).SetDelay(tweenParams.delay).SetEase(tweenParams.easeType);
                        break;

                    //Imageの色変更
                    case TweenType.ImageColor:
                        UnityEngine.UI.Image image = tweenTarget.GetComponent<UnityEngine.UI.Image>();
                        // The color steps build a tween only if the target has the matching UI
                        // component; otherwise none is built for this entry.
                        if (null != image)
                        {
                            t = image.DOColor(tweenParams.finishColor, tweenParams.duration).SetDelay(tweenParams.delay).SetEase(tweenParams.easeType);
                        }
                        break;

                    //文字の色変更
                    case TweenType.TextColor:
                        UnityEngine.UI.Text text = tweenTarget.GetComponent<UnityEngine.UI.Text>();
                        if (null != text)
                        {
                            t = text.DOColor(tweenParams.finishColor, tweenParams.duration).SetDelay(tweenParams.delay).SetEase(tweenParams.easeType);
                        }
                        break;
                }

                //isJoinがtrueならひとつ前のTweenパラメータと同じタイミングでAnimation、falseなら前のTweenパラメータの動きが終わってからのAnimation
                if (tweenParams.isJoin == true)
                {
                    // Join makes this step start together with the previous one. Append makes it
                    // start after everything added so far has finished.
                    this.seqence.Join(t);
                }
                else
                {
                    this.seqence.Append(t);
                }
            }

            //ループ回数が0の場合は無限にループする
            //ループ回数が1の場合はループするタイプに関係なくループしない
            if ((loopCount == 0) || (loopCount > 1))
            {
                // loopCount 3 with LoopType.Yoyo plays forward, back, forward. A count of 0
                // becomes -1, which DOTween treats as endless looping. A count of 1 skips
                // SetLoops, so the sequence plays once.
                this.seqence.SetLoops(loopCount == 0 ? -1 : loopCount, loopType);
            }

            //ループ終了時に呼び出すメソッドを設定する
            if (null != OnComplete)
            {
                this.seqence.OnComplete(OnComplete);
            }

            //このInstanceのIDを取得して、このInstanceのIdをTweenのIdに設定する為、シーン毎でのTweenが一意のものとして区別できる
            this.seqence.SetId(GetInstanceID());

            //自分で解放するまでShutdownしない
            this.seqence.SetAutoKill(false);

            //Play関数が呼ばれるまで再生しない
            this.seqence.Pause();

            //起動時アニメーション再生ならPlay関数を呼ぶ
            if (playOnAwake)
            {
                Play();
            }
        }

        //Tweenアニメーションを再生する
        public void Play()
        {
            //Tweenアニメーションが最終位置にいるならRestart関数を呼ぶ
            if (this.seqence.IsComplete())
            {
                // With auto-kill off, a finished sequence stays at its end, so Play alone would
                // not move it. Restart(true) rewinds it, delays included, before it plays.
                this.seqence.Restart(true);
            }

            this.seqence.Play();
        }

        //Tweenアニメーションを最初から再生する
        public void Restart()
        {
            // Rewinds and plays from the start whatever the current state, counting the delays
            // again.
            this.seqence.Restart(true);
        }

        //Tweenアニメーションを一時停止する
        public void Pause()
        {
            this.seqence.Pause();
        }
    }

}
