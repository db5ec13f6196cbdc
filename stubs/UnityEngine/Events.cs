// Stand-in for Unity's engine: UnityEvent and UnityAction. A prefab's persistent listeners (a target and its method,
// no argument) are called first and kept by RemoveAllListeners; a clone's are remapped to its own objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    [Serializable]
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> m_calls = new List<Delegate>();
        readonly List<KeyValuePair<Object, string>> m_persistent = new List<KeyValuePair<Object, string>>();
        public int GetPersistentEventCount() { return m_persistent.Count; }
        public string GetPersistentMethodName(int index) { return m_persistent[index].Value; }
        public Object GetPersistentTarget(int index) { return m_persistent[index].Key; }
        /// <summary>
        /// Does nothing in this stub, so every persistent listener keeps being called; in Unity,
        /// setting a listener's state to Off stops it from running.
        /// </summary>
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }
        internal void AddPersistentListener(Object target, string method) { m_persistent.Add(new KeyValuePair<Object, string>(target, method)); }
        internal void CopyPersistentListeners(UnityEventBase from, Dictionary<object, object> map)
        {
            object mapped;
            foreach (var p in from.m_persistent) AddPersistentListener(map.TryGetValue(p.Key, out mapped) ? (Object)mapped : p.Key, p.Value);
        }
        protected void InvokePersistent()
        {
            foreach (var p in m_persistent.ToArray())
                p.Key.GetType().GetMethod(p.Value, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(p.Key, null);
        }
        public void RemoveAllListeners() { m_calls.Clear(); }
        protected void Add(Delegate d) { if (d != null) m_calls.Add(d); }
        protected void Remove(Delegate d) { var i = m_calls.LastIndexOf(d); if (i >= 0) m_calls.RemoveAt(i); }
        protected Delegate[] Calls() { return m_calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokePersistent(); foreach (UnityAction c in Calls()) c(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        /// <summary>
        /// Persistent listeners are not called here, only the ones added with AddListener, while
        /// Unity's UnityEvent&lt;T0&gt; calls its persistent listeners too; the two- and
        /// three-argument events below behave the same way.
        /// </summary>
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls()) c(arg0); }
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> c in Calls()) c(arg0, arg1); }
    }
    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> c in Calls()) c(arg0, arg1, arg2); }
    }
}
