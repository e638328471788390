/*
 * Runs a DoTweenController from a DoTweenControllerSetting. Awake uses the inspector setting, and
 * Initialize can be called again with another one. A null setting is stored but nothing is built,
 * so Play, Restart and Pause need a non-null setting first.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Cymemex.Library
{
    public class DoTweenControllerEx : DoTweenController
    {
        //DoTween設定
        [Tooltip("DoTween設定")]
        public DoTweenControllerSetting setting;

        //DoTweenさせるオブジェクト
        [Tooltip("DoTweenさせるオブジェクト。未指定時は自分自身。")]
        public GameObject baseTarget;

        [Tooltip("Tween終了イベント")]
        public UnityEvent onComplete;

        //起動時処理
        private void Awake()
        {
            Initialize(setting);
        }

        public void Initialize(DoTweenControllerSetting setting)
        {
            this.setting = setting;
            if (null == this.setting)
            {
                return;
            }

            // The lambda forwards completion to onComplete only when that event is assigned.
            Initialize(setting.tweenList, baseTarget, setting.loopCount, setting.playOnAwake, () => { if (null != onComplete) onComplete.Invoke(); }, setting.loopType); 
        }
    }
}
