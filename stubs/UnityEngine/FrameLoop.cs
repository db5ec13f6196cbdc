// Stand-in for Unity's engine: the player loop. Each Step() is one frame: Start for new behaviours, FixedUpdate for
// each fixed step due (Time.fixedDeltaTime apart), Update, coroutines, LateUpdate, OnGUI (its layout and repaint
// passes), end-of-frame waits, then deferred destroys. Time advances by a fixed frame time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_until;
        public WaitForSecondsRealtime(float time) { m_until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_until; } }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_p;
        public WaitUntil(Func<bool> predicate) { m_p = predicate; }
        public override bool keepWaiting { get { return !m_p(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_p;
        public WaitWhile(Func<bool> predicate) { m_p = predicate; }
        public override bool keepWaiting { get { return m_p(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool m_done;
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Progress is only ever 0 or 1 in this stub, while Unity reports the values in between as
        /// the load goes on.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
        /// <summary>
        /// Stored but never read in this file, so setting it to false does not hold the operation
        /// back; in Unity, false keeps the operation from finishing until it is set to true again.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { m_done = true; if (completed != null) completed(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal readonly IEnumerator m_root;
        internal string m_tag;
        internal object m_wait;
        internal float m_waitUntil;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_root = routine; m_stack.Push(routine); }
        internal void Stop() { m_done = true; }

        bool Waiting()
        {
            var w = m_wait;
            if (w == null) return false;
            if (w is WaitForSeconds) return Time.time < m_waitUntil;
            var c = w as Coroutine; if (c != null) return !c.m_done;
            var a = w as AsyncOperation; if (a != null) return !a.isDone;
            // A routine that yields WaitForFixedUpdate is not held here, so it resumes in the next
            // frame's coroutine pass after Update; Unity resumes it after the next FixedUpdate.
            return false;
        }

        // runs the routine until its next yield; false once it has ended
        internal bool Advance(bool endOfFrame)
        {
            if (m_done) return false;
            if (m_wait is WaitForEndOfFrame && !endOfFrame) return true;
            if (!(m_wait is WaitForEndOfFrame) && endOfFrame) return true;
            if (Waiting()) return true;
            m_wait = null;
            while (m_stack.Count > 0)
            {
                if (m_done) return false;
                var top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_done = true; return false; }
                if (!more) { m_stack.Pop(); continue; }
                var y = top.Current;
                var tag = y as InvokeTag;
                if (tag != null) { m_tag = tag.Name; continue; }
                var nested = y as IEnumerator;
                if (nested != null) { m_stack.Push(nested); continue; }
                m_wait = y;
                var ws = y as WaitForSeconds;
                if (ws != null) m_waitUntil = Time.time + ws.m_Seconds;
                if (y is Coroutine && ((Coroutine)y).m_done) { m_wait = null; continue; }
                if (y is AsyncOperation && ((AsyncOperation)y).isDone) { m_wait = null; continue; }
                return true;
            }
            m_done = true;
            return false;
        }
    }

    public static class FrameLoop
    {
        static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_toDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> s_timedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<Action> s_nextFrame = new List<Action>();

        public static int FrameCount { get { return Time.frameCount; } }
        public static float FrameTime = 1f / 30f;

        internal static void Register(Behaviour b) { if (!s_behaviours.Contains(b)) s_behaviours.Add(b); }

        internal static void StartCoroutine(Coroutine c)
        {
            s_coroutines.Add(c);
            c.Advance(false);
        }
        internal static void StopCoroutines(MonoBehaviour owner, object match)
        {
            foreach (var c in s_coroutines.ToArray())
            {
                if (c.m_owner != owner) continue;
                if (match == null) c.Stop();
                else if (match is IEnumerator && (c.m_root == match || c.m_stack.Contains((IEnumerator)match))) c.Stop();
                else if (match is string)
                {
                    var s = (string)match;
                    if (c.m_tag != null ? (s == "<invoke>" ? c.m_tag.StartsWith(s) : c.m_tag == s) : c.m_root.GetType().Name.Contains("<" + s + ">")) c.Stop();
                }
            }
        }
        internal static bool HasCoroutine(MonoBehaviour owner, string tag) { return s_coroutines.Any(c => c.m_owner == owner && !c.m_done && c.m_tag == tag); }

        internal static void DestroyAtEndOfFrame(Object o) { if (!s_toDestroy.Contains(o)) s_toDestroy.Add(o); }
        internal static void DestroyAt(Object o, float time) { s_timedDestroy.Add(new KeyValuePair<float, Object>(time, o)); }
        public static void RunNextFrame(Action a) { s_nextFrame.Add(a); }

        static bool Live(Behaviour b) { return !b.m_destroyed && b.isActiveAndEnabled; }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            var actions = s_nextFrame.ToArray(); s_nextFrame.Clear();
            foreach (var a in actions) a();
            s_behaviours.RemoveAll(b => b.m_destroyed);
            var snapshot = s_behaviours.ToArray();
            foreach (var b in snapshot)
                if (Live(b) && !b.m_started) { b.m_started = true; Messages.Invoke(b, "Start"); }
            while (Time.FixedStep())
                foreach (var b in snapshot)
                    if (Live(b) && b.m_started) Messages.Invoke(b, "FixedUpdate");
            foreach (var b in snapshot)
                if (Live(b) && b.m_started) Messages.Invoke(b, "Update");
            RunCoroutines(false);
            foreach (var b in snapshot)
                if (Live(b) && b.m_started) Messages.Invoke(b, "LateUpdate");
            foreach (var pass in new[] { EventType.Layout, EventType.Repaint })
            {
                Event.current = new Event { type = pass };
                foreach (var b in snapshot)
                    if (Live(b) && b.m_started) Messages.Invoke(b, "OnGUI");
            }
            RunCoroutines(true);
            foreach (var kv in s_timedDestroy.Where(kv => kv.Key <= Time.time).ToArray()) { s_timedDestroy.Remove(kv); DestroyAtEndOfFrame(kv.Value); }
            var dead = s_toDestroy.ToArray(); s_toDestroy.Clear();
            foreach (var o in dead) Object.DestroyImmediate(o);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in s_coroutines.ToArray())
            {
                if (c.m_done || c.m_owner == null || !c.m_owner.gameObject.activeInHierarchy) { c.m_done = true; s_coroutines.Remove(c); continue; }
                if (!c.Advance(endOfFrame)) s_coroutines.Remove(c);
            }
        }

        /// <summary>The player's app goes to the background (true) or comes back (false): OnApplicationPause to every live behaviour.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var b in s_behaviours.ToArray())
                if (Live(b)) Messages.Invoke(b, "OnApplicationPause", paused);
        }

        /// <summary>Runs n frames.</summary>
        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

        /// <summary>Runs frames until the condition holds, at most maxFrames; true when it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        /// <summary>Destroys every object and clears the loop (a fresh player).</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.s_all.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            GameObject.s_all.Clear();
            s_behaviours.Clear(); s_coroutines.Clear(); s_toDestroy.Clear(); s_timedDestroy.Clear(); s_nextFrame.Clear();
            Time.ResetClock();
        }
    }
}
