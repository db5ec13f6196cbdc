// Stand-in for DOTween (DG.Tweening): Tween, Tweener, Sequence and their settings. Tweens move their values over
// time on the Unity stand-in's frame loop (see DOTween.cs for the driver); called members only.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool isRelative;
        internal bool autoKill = true;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool isNested;
        internal float elapsed;          // time since the tween started, delay included
        internal TweenCallback onComplete;

        /// <summary>Whole time of all loops after the delay; infinite for loops == -1.</summary>
        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        /// <summary>Called once, when the tween first gets time after its delay.</summary>
        internal virtual void Startup() { }

        /// <summary>Puts the values at the given time inside the loops (0 .. FullDuration).</summary>
        internal abstract void ApplyAt(float time);

        /// <summary>Advances by dt; true when the tween has just completed.</summary>
        internal bool Advance(float dt)
        {
            if (!active || !isPlaying || isComplete) return false;
            elapsed += dt;
            if (elapsed < delay) return false;
            float t = elapsed - delay;
            if (!started) { started = true; Startup(); }
            if (t >= FullDuration) t = FullDuration;
            ApplyAt(t);
            if (t >= FullDuration) { isComplete = true; return true; }
            return false;
        }
        internal bool started;

        /// <summary>Goes to the end at once (infinite loops: the end of the current loop).</summary>
        internal void GotoEnd()
        {
            if (!started) { started = true; Startup(); }
            float now = Math.Max(0f, elapsed - delay);
            float end = loops < 0 ? (Mathf.Floor(now / Math.Max(duration, 1e-6f)) + 1) * duration : FullDuration;
            elapsed = delay + end;
            ApplyAt(end);
            isComplete = true;
        }

        /// <summary>Position inside one loop (0..1) and whether this loop runs backwards, at a time.</summary>
        internal float LoopPosition(float time, out int loopIndex, out bool backwards)
        {
            if (duration <= 0f) { loopIndex = Math.Max(0, loops - 1); backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1; return 1f; }
            loopIndex = (int)Math.Floor(time / duration);
            float inLoop = time - loopIndex * duration;
            if (loops >= 0 && loopIndex >= loops) { loopIndex = loops - 1; inLoop = duration; }
            else if (loopIndex > 0 && inLoop == 0f && time >= FullDuration) { loopIndex--; inLoop = duration; }
            float pos = inLoop / duration;
            backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            return backwards ? 1f - pos : pos;
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool isFrom;
    }

    /// <summary>A tween of one value from its getter to an end value through a setter.</summary>
    public sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        readonly Func<T, T, T> sub;
        T startValue, endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> sub)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration;
            this.lerp = lerp; this.add = add; this.sub = sub;
        }

        /// <summary>From(): the value jumps to the end value now, and the tween goes back to where it was.</summary>
        internal void SetFrom(bool relative)
        {
            isFrom = true;
            var current = getter();
            var from = relative ? add(current, endValue) : endValue;
            endValue = current;
            startValue = from;
            started = true;
            setter(from);
        }

        internal override void Startup()
        {
            startValue = getter();
            if (isRelative) endValue = add(startValue, endValue);
        }

        internal override void ApplyAt(float time)
        {
            int loopIndex; bool backwards;
            float pos = LoopPosition(time, out loopIndex, out backwards);
            var s = startValue; var e = endValue;
            if (loopType == LoopType.Incremental && loopIndex > 0)
            {
                var change = sub(endValue, startValue);
                for (int i = 0; i < loopIndex; i++) { s = add(s, change); e = add(e, change); }
            }
            setter(lerp(s, e, Easing.Evaluate(easeType, pos)));
        }
    }

    public sealed class Sequence : Tween
    {
        struct Item { public float at; public Tween tween; public TweenCallback callback; }
        readonly List<Item> items = new List<Item>();
        float lastAppendAt;

        internal Sequence() { easeType = Ease.Linear; }

        void Add(float at, Tween t)
        {
            if (t != null)
            {
                if (t.loops < 0) t.loops = 1;   // nested tweens can't loop forever
                DOTween.Nest(t);
                items.Add(new Item { at = at, tween = t });
                duration = Math.Max(duration, at + t.delay + t.FullDuration);
            }
        }

        public Sequence Append(Tween t)
        {
            lastAppendAt = duration;
            Add(duration, t);
            return this;
        }
        public Sequence Join(Tween t) { Add(lastAppendAt, t); return this; }
        public Sequence Insert(float atPosition, Tween t) { Add(atPosition, t); return this; }
        public Sequence AppendInterval(float interval) { lastAppendAt = duration; duration += interval; return this; }
        public Sequence PrependInterval(float interval)
        {
            for (int i = 0; i < items.Count; i++) { var it = items[i]; it.at += interval; items[i] = it; }
            lastAppendAt += interval;
            duration += interval;
            return this;
        }
        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { at = duration, callback = callback });
            return this;
        }

        int lastLoop = -1;
        float lastLocal = -1f;

        internal override void ApplyAt(float time)
        {
            int loopIndex; bool backwards;
            // The sequence's own easeType is never applied here, so SetEase on a Sequence has no
            // effect in this stub. In DOTween, an ease set on a Sequence eases its whole timeline.
            float local = LoopPosition(time, out loopIndex, out backwards) * duration;
            if (loopIndex != lastLoop)
            {
                if (lastLoop >= 0 && !backwards)
                    for (int i = items.Count - 1; i >= 0; i--)
                        if (items[i].tween != null && items[i].tween.started) { items[i].tween.isComplete = false; items[i].tween.ApplyAt(0f); }
                lastLoop = loopIndex;
                lastLocal = backwards ? duration + 1f : -1f;
            }
            var snapshot = items.ToArray();
            if (!backwards)
            {
                foreach (var it in snapshot)
                {
                    if (it.callback != null) { if (lastLocal < it.at && it.at <= local) it.callback(); continue; }
                    var t = it.tween;
                    if (!t.active || t.isComplete) continue;
                    float childTime = local - it.at - t.delay;
                    if (childTime < 0f) continue;
                    if (!t.started) { t.started = true; t.Startup(); }
                    float full = t.FullDuration;
                    t.ApplyAt(Math.Min(childTime, full));
                    if (childTime >= full) { t.isComplete = true; if (t.onComplete != null) t.onComplete(); }
                }
            }
            else
            {
                for (int i = snapshot.Length - 1; i >= 0; i--)
                {
                    var it = snapshot[i];
                    if (it.callback != null) { if (local <= it.at && it.at < lastLocal) it.callback(); continue; }
                    var t = it.tween;
                    if (!t.active || !t.started) continue;
                    t.isComplete = false;
                    t.ApplyAt(Mathf.Clamp(local - it.at - t.delay, 0f, t.FullDuration));
                }
            }
            lastLocal = local;
        }

        internal void KillChildren() { foreach (var it in items) if (it.tween != null) it.tween.active = false; }
    }

}
