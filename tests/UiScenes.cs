// Scene builders for the UI library and its sample screens (J29-J31): each builds a scene's objects
// from blanks, setting only what the code needs beyond them; the helpers build tween settings and
// dialog prefabs as the inspector would have them.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Library;
using DG.Tweening;

public static class UiScenes
{
    /// <summary>A tween step as the inspector holds it.</summary>
    public static DoTweenController.DoTweenParams Step(DoTweenController.TweenType type, float duration, float delay = 0, bool join = false, Vector3 v = default(Vector3),
        float value = 0, Color color = default(Color), GameObject target = null, Ease ease = Ease.Linear)
    {
        return new DoTweenController.DoTweenParams { tweenType = type, duration = duration, delay = delay, isJoin = join, finishVector3 = v, finishValue = value, finishColor = color, target = target, easeType = ease };
    }

    public static DoTweenControllerSetting Setting(int loops, LoopType loopType, bool playOnAwake, params DoTweenController.DoTweenParams[] steps)
    {
        var s = ScriptableObject.CreateInstance<DoTweenControllerSetting>();
        s.loopCount = loops; s.loopType = loopType; s.playOnAwake = playOnAwake;
        s.tweenList.AddRange(steps);
        return s;
    }

    /// <summary>Sets a [SerializeField] private field, as the inspector does.</summary>
    public static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
    }
}
