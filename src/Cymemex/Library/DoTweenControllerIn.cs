/*
 * Feeds DoTweenController straight from inspector fields. Awake passes the tween list, base
 * target, loop count, autoplay flag and loop type to Initialize, and forwards completion to the
 * onComplete event when one is assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace Cymemex.Library
{
    public class DoTweenControllerIn : DoTweenController
    {
        //Tween再生リスト
        public List<DoTweenParams> tweenList = new List<DoTweenParams>();


        // ループタイプ、終了コールバック
        [Tooltip("ループカウント(0:無限 / 1～:ループ回数)")]
        public int loopCount = 1;
        [Tooltip("Tweenさせるゲームオブジェクト")]
        public GameObject baseTarget;
        [Tooltip("起動時アニメーション開始するか？")]
        public bool playOnAwake;
        [Tooltip("ループタイプ")]
        public LoopType loopType;
        [Tooltip("Tween終了イベント")]
        public UnityEngine.Events.UnityEvent onComplete;

        //起動時処理
        private void Awake()
        {
            Initialize(tweenList, baseTarget, loopCount, playOnAwake, () => { if (null != onComplete) onComplete.Invoke(); }, loopType);
        }
    }
}
