// Stand-in for Unity's engine: GameObject, the node of the scene tree that holds components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_dontDestroy;
        internal string m_scene;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool addTransform)
        {
            this.name = name;
            m_scene = SceneManagement.SceneManager.s_activeScene;
            var t = new Transform();
            t.ResetIdentity(this);
            m_components.Add(t);
            s_all.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)m_components[0]; } }
        /// <summary>
        /// Any string is accepted as a tag here; Unity rejects a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed) return false;
                for (var t = transform; t != null; t = t.parent)
                    if (!t.gameObject.m_activeSelf || t.gameObject.m_isAsset) return false;
                return true;
            }
        }
        public bool isStatic { get; set; }
        internal bool InAsset { get { return transform.root.gameObject.m_isAsset; } }
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene(m_scene); } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            var before = activeInHierarchy;
            m_activeSelf = value;
            var after = activeInHierarchy;
            if (before == after) return;
            if (after) OnHierarchyActivated(); else OnHierarchyDeactivated();
        }

        internal void ActivateNew()
        {
            if (!activeInHierarchy) return;
            OnHierarchyActivated();
        }

        void OnHierarchyActivated()
        {
            // Here every Awake in the subtree runs before any OnEnable, whereas Unity calls Awake
            // and then OnEnable for each behaviour in turn.
            foreach (var go in SelfAndDescendants(true)) go.AwakeComponents();
            foreach (var go in SelfAndDescendants(true))
                foreach (var c in go.m_components.ToArray())
                {
                    var b = c as Behaviour;
                    if (b != null && b.enabled && !b.m_destroyed) b.CallEnable();
                }
        }

        void OnHierarchyDeactivated()
        {
            foreach (var go in SelfAndDescendantsAll())
            {
                if (!go.m_activeSelf && go != this) continue;
                foreach (var c in go.m_components.ToArray())
                {
                    var b = c as Behaviour;
                    if (b != null && b.m_enabledCalled) b.CallDisable();
                }
            }
        }

        internal void AwakeComponents()
        {
            foreach (var c in m_components.ToArray())
            {
                var b = c as Behaviour;
                if (b != null && !b.m_awoken && !b.m_destroyed) b.CallAwake();
            }
        }

        // the active objects under this one, in tree order (only those active in the hierarchy when activeOnly)
        internal IEnumerable<GameObject> SelfAndDescendants(bool activeOnly)
        {
            if (activeOnly && !m_activeSelf) yield break;
            yield return this;
            foreach (var child in transform.m_children.ToArray())
                foreach (var g in child.gameObject.SelfAndDescendants(activeOnly)) yield return g;
        }
        IEnumerable<GameObject> SelfAndDescendantsAll() { return SelfAndDescendants(false); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transform;
            if (componentType == typeof(RectTransform))
            {
                var old = transform;
                if (old is RectTransform) return old;
                var rt = new RectTransform();
                rt.ResetIdentity(this);
                rt.TakeOver(old);
                m_components[0] = rt;
                return rt;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && typeof(Component).IsAssignableFrom(t) && GetComponent(t) == null) AddComponent(t);
            Component c;
            if (typeof(ScriptableObject).IsAssignableFrom(componentType) || componentType.IsAbstract)
                throw new ArgumentException("Cannot add component of type " + componentType.Name);
            c = (Component)Activator.CreateInstance(componentType, true);
            c.ResetIdentity(this);
            m_components.Add(c);
            if (activeInHierarchy)
            {
                var b = c as Behaviour;
                if (b != null)
                {
                    b.CallAwake();
                    if (b.enabled && !b.m_destroyed && activeInHierarchy) b.CallEnable();
                }
            }
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return m_components.FirstOrDefault(c => c.GetType().Name == type); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public Component[] GetComponents(Type type) { return m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray(); }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy && !InAsset) return new Component[0];
            return SelfAndDescendants(!includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }

        public Component GetComponentInParent(Type type) { return GetComponentsInParent(type, false).FirstOrDefault(); }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy || InAsset) list.AddRange(t.gameObject.GetComponents(type));
            return list.ToArray();
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        /// <summary>
        /// The options argument is ignored, so a missing receiver passes silently even with
        /// RequireReceiver, where Unity logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (var c in m_components.ToArray())
            {
                var m = c.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (m == null) continue;
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var g in SelfAndDescendants(true)) g.SendMessage(methodName, parameter, options);
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var root in s_all.Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
                {
                    var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1) return root;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return s_all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// An undefined tag simply finds nothing here and gives null; Unity throws a UnityException
        /// for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return s_all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return s_all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
        /// <summary>
        /// Makes an empty object named after the type, with no mesh, renderer or collider; a Unity
        /// primitive comes with a MeshFilter, a MeshRenderer and a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString()); }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (activeInHierarchy) OnHierarchyDeactivated();
            foreach (var child in transform.m_children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in m_components.ToArray())
            {
                var b = c as Behaviour;
                if (b != null && b.m_awoken) b.CallOnDestroy();
                c.m_destroyed = true;
            }
            transform.SetParent(null, false);
            m_destroyed = true;
            s_all.Remove(this);
        }
    }
}
