// Stand-in for DOTween (DG.Tweening): the DOTween manager and DOVirtual. The active tweens are driven by a hidden
// GameObject whose behaviour advances them by Time.deltaTime on each Update of the Unity stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit { IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity); }

    public class DOTween : IDOTweenInit
    {
        public static bool useSafeMode = true;
        public static bool defaultRecyclable;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultAutoKill = true;

        internal static readonly List<Tween> s_active = new List<Tween>();
        static DOTweenComponent s_driver;
        static DOTween s_instance;

        /// <summary>
        /// In this stub the capacities are ignored and nothing is preallocated, unlike DOTween,
        /// which sets its tweener and sequence capacities.
        /// </summary>
        public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (recycleAllByDefault.HasValue) defaultRecyclable = recycleAllByDefault.Value;
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
            EnsureDriver();
            if (s_instance == null) s_instance = new DOTween();
            return s_instance;
        }

        static void EnsureDriver()
        {
            if (s_driver != null) return;
            s_active.Clear();   // a fresh player: the tweens of the old one are gone with their objects
            var go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_driver = go.AddComponent<DOTweenComponent>();
        }

        internal static T Add<T>(T t) where T : Tween
        {
            EnsureDriver();
            t.easeType = t is Sequence ? Ease.Linear : defaultEaseType;
            t.autoKill = defaultAutoKill;
            s_active.Add(t);
            return t;
        }

        /// <summary>A tween put in a sequence is driven by the sequence, not by the manager.</summary>
        internal static void Nest(Tween t) { t.isNested = true; s_active.Remove(t); }

        internal static void Update(float dt)
        {
            foreach (var t in s_active.ToArray())
            {
                if (!t.active) { s_active.Remove(t); continue; }
                bool completed;
                try { completed = t.Advance(dt); }
                catch (Exception e)
                {
                    // safe mode: a tween whose target is gone is killed instead of breaking the loop
                    if (!useSafeMode) throw;
                    Debug.LogWarning("DOTween: tween killed, its target is gone: " + e.Message);
                    KillTween(t, false);
                    continue;
                }
                if (completed) Finish(t);
            }
        }

        static void Finish(Tween t)
        {
            if (t.onComplete != null) t.onComplete();
            if (t.autoKill) KillTween(t, false);
        }

        internal static void KillTween(Tween t, bool complete)
        {
            if (!t.active) return;
            if (complete && !t.isComplete) { t.GotoEnd(); if (t.onComplete != null) t.onComplete(); }
            t.active = false;
            var seq = t as Sequence; if (seq != null) seq.KillChildren();
            s_active.Remove(t);
        }

        internal static void CompleteTween(Tween t)
        {
            if (!t.active || t.isComplete) return;
            t.GotoEnd();
            Finish(t);
        }

        static bool Matches(Tween t, object idOrTarget)
        {
            return Equals(t.id, idOrTarget) || (t.target != null && ReferenceEquals(t.target, idOrTarget));
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in s_active.ToArray()) if (Matches(t, targetOrId)) { KillTween(t, complete); n++; }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            var all = s_active.ToArray();
            foreach (var t in all) KillTween(t, complete);
            return all.Length;
        }

        public static bool IsTweening(object targetOrId)
        {
            // In this stub a paused tween does not count as tweening. In DOTween, IsTweening also
            // counts paused tweens unless alsoCheckIfIsPlaying is true.
            foreach (var t in s_active) if (t.active && t.isPlaying && !t.isComplete && Matches(t, targetOrId)) return true;
            return false;
        }

        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (var t in s_active) if (Matches(t, targetOrId) && t.isPlaying) { t.isPlaying = false; n++; }
            return n;
        }

        /// <summary>A generic tween of a value through a getter and a setter.</summary>
        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b, (a, b) => a - b));
        }
        public static TweenerCore<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2>(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b, (a, b) => a - b));
        }
        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b, (a, b) => a - b));
        }
        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color>(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b, (a, b) => a - b));
        }
    }

    /// <summary>The hidden behaviour that runs the tweens each frame.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime); }
    }

    public static class DOVirtual
    {
        /// <summary>Calls the callback after the delay.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            // In this stub ignoreTimeScale is ignored. The call is always driven by the scaled
            // Time.deltaTime, unlike DOTween, which by default runs a delayed call on unscaled
            // time, unaffected by Time.timeScale.
            return DOTween.Sequence().AppendInterval(delay).OnComplete(callback);
        }
    }
}
