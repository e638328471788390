// Replacement for DOTween (Demigiant's tween engine), written for this stand-in: the DOTween entry points,
// the enums and callback type the game names, the ease curves, and the runner that advances every
// playing tween once a frame on the stand-in's clock (Time.deltaTime).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>Unset plays as the default OutQuad. After Linear come the In/Out/InOut triples of each curve family.</summary>
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public static class DOTween
    {
        /// <summary>The tweens the runner moves: every live tween that is not inside a sequence.</summary>
        internal static List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            World.BeforeFrame += Update;
            Host.Resetting += () => tweens.Clear();
        }

        public static Sequence Sequence() { return new global::DG.Tweening.Sequence(); }

        /// <summary>Tweens only the alpha of the colour the getter reads; the other channels are read afresh each step.</summary>
        public static Tween ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            return new Tweener<float>(null, () => getter().a, a => { var c = getter(); c.a = a; setter(c); }, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                try
                {
                    if (t.TargetLost()) { t.Kill(); continue; }
                    if (!t.playing) continue;
                    t.Goto(Math.Min(t.position + Time.deltaTime, t.Span));
                    if (t.complete)
                    {
                        t.playing = false;
                        if (t.autoKill) t.Kill();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.Kill();
                }
            }
        }
    }

    /// <summary>The ease curves: each family is written as its In curve; Out and InOut are made from it.</summary>
    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float p)
        {
            if (ease == Ease.Linear) return p;
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            int family = (ease - Ease.InSine) / 3, kind = (ease - Ease.InSine) % 3;
            if (kind == 0) return In(family, p, false);
            if (kind == 1) return 1 - In(family, 1 - p, false);
            return p < .5f ? In(family, 2 * p, true) / 2 : 1 - In(family, 2 - 2 * p, true) / 2;
        }

        static float In(int family, float p, bool inOut)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(p * Math.PI / 2);
                case 1: case 2: case 3: case 4: return (float)Math.Pow(p, family + 1);
                case 5: return p <= 0 ? 0 : (float)Math.Pow(2, 10 * (p - 1));
                case 6: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - p * p));
                case 7:
                    float period = inOut ? .45f : .3f;
                    if (p <= 0 || p >= 1) return p;
                    return -(float)(Math.Pow(2, 10 * (p - 1)) * Math.Sin((p - 1 - period / 4) * 2 * Math.PI / period));
                case 8:
                    float s = inOut ? 1.70158f * 1.525f : 1.70158f;
                    return p * p * ((s + 1) * p - s);
                default: return 1 - OutBounce(1 - p);
            }
        }

        static float OutBounce(float p)
        {
            const float n = 7.5625f, d = 2.75f;
            if (p < 1 / d) return n * p * p;
            if (p < 2 / d) { p -= 1.5f / d; return n * p * p + .75f; }
            if (p < 2.5f / d) { p -= 2.25f / d; return n * p * p + .9375f; }
            p -= 2.625f / d;
            return n * p * p + .984375f;
        }
    }
}
