// Replacement for DOTween's Tween, Tweener and Sequence, written for this stand-in. A tween's time runs from 0
// over its delay and then its loops; Goto moves it to a time and applies the value there. The runner in
// DOTween.cs moves the tweens that stand alone; a sequence moves the tweens put into it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal const float Epsilon = 1e-4f;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, playing = true, killed, started, complete;
        internal float position;       // the time Goto last moved to, delay included
        internal float at;             // the start within the sequence holding it
        internal int increment;        // whole loops added by Incremental looping
        internal Sequence parent;
        TweenCallback onComplete;

        internal Tween() { DOTween.tweens.Add(this); }

        /// <summary>The whole time: delay, then every loop (infinite for -1 loops).</summary>
        internal float Span { get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; } }
        /// <summary>Loops added by Incremental looping here and in the sequences above.</summary>
        internal int Offset { get { return increment + (parent != null ? parent.Offset : 0); } }

        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween SetAutoKill(bool autoKill) { this.autoKill = autoKill; return this; }
        /// <summary>Nothing here looks tweens up by id, so the id is not kept.</summary>
        public Tween SetId(object id) { return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        public void Play() { if (!killed) playing = true; }
        public void PlayForward() { Play(); }
        public void Pause() { playing = false; }
        public bool IsComplete() { return complete; }
        /// <summary>Puts the tween back to its start values and plays it from there (after its delay too when includeDelay).</summary>
        public void Restart(bool includeDelay = true)
        {
            if (killed) return;
            if (started) Rewind();
            complete = false;
            position = includeDelay ? 0 : delay;
            playing = true;
        }

        internal void Kill() { killed = true; playing = false; DOTween.tweens.Remove(this); }

        /// <summary>Moves to a time (0 to Span): nothing happens in the delay before the first start; the start values are read then.</summary>
        internal void Goto(float time)
        {
            if (time == position && (started || time < delay)) return;
            position = time;
            float t = time - delay;
            if (t < 0)
            {
                if (!started) return;
                t = 0;
            }
            bool end = loops >= 0 && t >= duration * loops - Epsilon;
            int loop;
            float local;
            if (end) { loop = Math.Max(loops, 1) - 1; local = duration; }
            else if (duration <= 0) { loop = 0; local = 0; }
            else { loop = (int)(t / duration); local = t - loop * duration; }
            if (!started) { started = true; Startup(); }
            Apply(loop, local);
            if (!end) complete = false;
            else if (!complete)
            {
                complete = true;
                if (onComplete != null) onComplete();
            }
        }

        /// <summary>The eased progress through a loop; a Yoyo loop of odd number runs backwards.</summary>
        internal float Progress(int loop, float local)
        {
            float p = duration > 0 ? local / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            increment = loopType == LoopType.Incremental ? loop : 0;
            return Easing.Evaluate(ease, p);
        }

        internal abstract void Startup();
        internal abstract void Apply(int loop, float local);
        internal abstract void Rewind();
        internal abstract bool TargetLost();
    }

    /// <summary>Moves one value from where it is at the start to an end value, through getter and setter.</summary>
    internal sealed class Tweener<T> : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T end;
        T start;

        internal Tweener(UnityEngine.Object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.end = end; this.duration = duration; this.lerp = lerp;
        }

        internal override void Startup() { start = getter(); }
        internal override void Apply(int loop, float local) { float e = Progress(loop, local); setter(lerp(start, end, e + Offset)); }
        internal override void Rewind() { Apply(0, 0); }
        /// <summary>Its target (when it has one) was destroyed.</summary>
        internal override bool TargetLost() { return !ReferenceEquals(target, null) && target == null; }
    }

    /// <summary>
    /// Tweens on one timeline. Append puts a tween after everything so far; Join puts it where the one put in last
    /// really starts, its place plus its delay (at 0 for the first). A tween's own delay counts within its place.
    /// </summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        float lastAt, seqTime;
        int lastLoop;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Add(t, duration); }
        public Sequence Join(Tween t) { return Add(t, lastAt); }

        /// <summary>A null tween (the caller had nothing to tween) is left out.</summary>
        Sequence Add(Tween t, float at)
        {
            if (t == null) return this;
            DOTween.tweens.Remove(t);
            t.parent = this;
            t.at = at;
            lastAt = at + t.delay;
            children.Add(t);
            duration = Math.Max(duration, at + t.Span);
            return this;
        }

        internal override void Startup() { }

        internal override void Apply(int loop, float local)
        {
            if (loop != lastLoop)
            {
                // finish the loop that was playing, then (Restart, Incremental) go back to the start for the new one
                MoveTo(loopType == LoopType.Yoyo && lastLoop % 2 == 1 ? 0 : duration);
                lastLoop = loop;
                if (loopType != LoopType.Yoyo) { increment = loopType == LoopType.Incremental ? loop : 0; MoveTo(0); }
            }
            MoveTo(duration * Progress(loop, local));
        }

        internal override void Rewind() { lastLoop = 0; increment = 0; MoveTo(0); }

        internal override bool TargetLost() { return children.Exists(c => c.TargetLost()); }

        /// <summary>
        /// Moves the timeline to a time. Forwards, the tweens whose place has come are moved in order (a later one
        /// reads its start values only when reached); backwards, the started ones are moved in reverse order.
        /// </summary>
        void MoveTo(float to)
        {
            bool forward = to >= seqTime;
            seqTime = to;
            if (forward)
            {
                foreach (var c in children) if (to >= c.at - Epsilon) c.Goto(Mathf.Clamp(to - c.at, 0, c.Span));
            }
            else
            {
                for (int i = children.Count - 1; i >= 0; i--) if (children[i].started) children[i].Goto(Mathf.Clamp(to - children[i].at, 0, children[i].Span));
            }
        }
    }
}
