// Stand-in for Unity's engine: UnityEngine.Object, the base of everything the engine owns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_nextId = 1;
        int m_id = s_nextId++;
        internal bool m_destroyed;
        string m_name = "";

        public string name { get { return m_name; } set { m_name = value ?? ""; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return m_id; }
        internal void NewInstanceId() { m_id = s_nextId++; } // a clone is an object of its own
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_destroyed); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0f) { FrameLoop.DestroyAt(obj, Time.time + t); return; }
            FrameLoop.DestroyAtEndOfFrame(obj);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored, so an asset is destroyed like any other object here;
        /// Unity refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }
        internal virtual void DestroyNow() { m_destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            // Only the flag on the root object is set, and the object stays in its scene, so that
            // scene's GetRootGameObjects still lists it; Unity moves it into a scene of its own
            // named DontDestroyOnLoad.
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var o = Instantiate((Object)original, parent, false);
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return (T)o;
        }
        public static Object Instantiate(Object original) { return Instantiate(original, null, false); }
        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject;
            var comp = original as Component;
            if (go == null && comp == null)
            {
                var copy = (Object)CloneUtil.MemberwiseCopy(original);
                CloneUtil.Reserialize(original, copy);
                copy.NewInstanceId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var srcGo = go ?? comp.gameObject;
            var map = new Dictionary<object, object>();
            var clone = CloneUtil.CloneHierarchy(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            clone.transform.SetParent(parent, instantiateInWorldSpace);
            clone.m_isAsset = false;
            CloneUtil.RemapFields(map);
            clone.ActivateNew();
            return go != null ? (Object)clone : (Object)map[comp];
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (var go in GameObject.s_all.ToArray())
            {
                if (go.m_destroyed || go.m_isAsset || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (var c in go.m_components)
                {
                    if (!type.IsInstanceOfType(c)) continue;
                    var b = c as Behaviour;
                    if (b != null && !b.enabled) continue;
                    result.Add(c);
                }
            }
            return result.ToArray();
        }
    }

    static class CloneUtil
    {
        public static object MemberwiseCopy(object o)
        {
            var m = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return m.Invoke(o, null);
        }

        internal static IEnumerable<FieldInfo> AllFields(Type t, Type stopAt)
        {
            for (; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>
        /// As Unity's clone of a script: its serialized fields copied (arrays, lists and serializable classes as
        /// copies of their own), every other field as a new one has it (its initializer). The engine's own
        /// components keep their whole state.
        /// </summary>
        public static void Reserialize(object original, object copy)
        {
            var t = copy.GetType();
            if (t.Assembly == typeof(Object).Assembly) return;
            var fresh = New(t);
            for (; t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, Serialized(f) ? SerializedCopy(f.GetValue(original), 0) : f.GetValue(fresh));
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        static bool Serialized(FieldInfo f)
        {
            if (!Resources.IsSerialized(f)) return false;
            var t = f.FieldType;
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t)
                || t.Assembly == typeof(Object).Assembly && t.IsValueType || SerializableClass(t);
        }

        static bool SerializableClass(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Object).Assembly;
        }

        // A serialized value as Unity copies it: by value, nested classes to Unity's depth limit.
        static object SerializedCopy(object v, int depth)
        {
            if (v == null || v is string || v is Object || v.GetType().IsValueType) return v;
            var arr = v as Array;
            if (arr != null)
            {
                var na = (Array)arr.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(SerializedCopy(na.GetValue(i), depth), i);
                return na;
            }
            var list = v as System.Collections.IList;
            if (list != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) nl.Add(SerializedCopy(e, depth));
                return nl;
            }
            if (!SerializableClass(v.GetType()) || depth >= 7) return v;
            var copy = New(v.GetType());
            foreach (var f in AllFields(v.GetType(), typeof(object)))
                if (Serialized(f)) f.SetValue(copy, SerializedCopy(f.GetValue(v), depth + 1));
            return copy;
        }

        public static GameObject CloneHierarchy(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true);
            go.m_isAsset = map.Count == 0; // the root keeps the clone dormant until it is whole
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            if (src.transform is RectTransform) go.AddComponent(typeof(RectTransform));
            go.transform.CopyLocalFrom(src.transform);
            map[src.transform] = go.transform;
            foreach (var c in src.m_components)
            {
                if (c is Transform) continue;
                var copy = (Component)MemberwiseCopy(c);
                Reserialize(c, copy);
                copy.NewInstanceId();
                copy.ResetIdentity(go);
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.m_children.ToArray())
            {
                var cc = CloneHierarchy(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
                cc.transform.CopyLocalFrom(child);
            }
            return go;
        }

        public static void RemapFields(Dictionary<object, object> map)
        {
            foreach (var kv in map.ToArray())
            {
                var copy = kv.Value as Component;
                if (copy == null || copy is Transform) continue;
                foreach (var f in AllFields(copy.GetType(), typeof(Component)))
                {
                    var v = f.GetValue(copy);
                    if (v == null) continue;
                    object mapped;
                    if (map.TryGetValue(v, out mapped)) { f.SetValue(copy, mapped); continue; }
                    // A clone gets its own event (as Unity's copy does): listeners added at run time stay with the original.
                    if (v is UnityEngine.Events.UnityEventBase)
                    {
                        var own = (UnityEngine.Events.UnityEventBase)Activator.CreateInstance(v.GetType());
                        own.CopyPersistentListeners((UnityEngine.Events.UnityEventBase)v, map); // a prefab's persistent listeners go with it
                        f.SetValue(copy, own);
                        continue;
                    }
                    var arr = v as Array;
                    if (arr != null && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                    {
                        var na = (Array)arr.Clone();
                        for (int i = 0; i < na.Length; i++)
                        {
                            var e = na.GetValue(i);
                            if (e != null && map.TryGetValue(e, out mapped)) na.SetValue(mapped, i);
                        }
                        f.SetValue(copy, na);
                        continue;
                    }
                    var list = v as System.Collections.IList;
                    if (list != null && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                    {
                        var nl = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in list) nl.Add(e != null && map.TryGetValue(e, out mapped) ? mapped : e);
                        f.SetValue(copy, nl);
                    }
                }
            }
        }
    }
}
