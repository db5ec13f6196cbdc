// Stand-in for Unity's engine: Resources. Loads from the app's Resources folder copied beside the program
// (Resources/ under AppContext.BaseDirectory, or the folder that UNITY_RESOURCES names):
// - prefabs through its manifest prefabs.tsv: "path<TAB>root component class[es]" and, for a field that the
//   code instantiates from, "field=prefab path"; "field=>prefab path" makes that prefab a child part of this
//   one (a list inside a screen; "field=>!prefab path", a part stored inactive), and repeated on a List or array field, its parts in order; "field=^other" is the part that field other holds ("field=^" on a List or array, the prefab's own component);
//   "part.field=^other" wires a field of the part that field part holds to the part that field other holds; "part.field.event=@Method",
//   a persistent listener of the event reached through those fields (a button's onClick) that calls this prefab's Method (no argument; "/A.event=@Method", the event of its own child A). "field=/A/B" is the
//   prefab's own child A/B (named objects the code finds by name), made empty where the line names no part; "/A=>path" is its own child A built from that line, a part no field holds (a button a script finds as its parent's child). The prefab is built with those components; each serialized
//   reference field still null gets a blank placeholder of its type, as a prefab wires them (but a Toggle's group: none), and a serialized string still null is "".
//   "field:JSON", in a tab column of its own (kept whole), is the serialized value a prefab stores in that field (a number, a list of
//   structs, ...), read as JsonUtility reads it; "m_IsActive:false" stores the prefab inactive; "m_TagString:Tag" is its tag;
//   "m_AnchoredPosition:{"x":0,"y":100}" is where its RectTransform is stored.
// - ScriptableObject assets from "path.json", read into their serialized fields.
// - text from "path.txt/.json/.bytes/.xml/.csv".
// - art (Sprite, Texture2D, AudioClip, Font, Material, ...) as a blank placeholder.
// Everything else, and a prefab or text that is not there, loads as null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset { get { return m_asset; } }
    }

    public static class Resources
    {
        static Dictionary<string, string[]> s_manifest;
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly string[] s_textExt = { ".txt", ".json", ".bytes", ".xml", ".csv", ".tsv", ".html" };

        public static string Root
        {
            get { return Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        static Dictionary<string, string[]> Manifest
        {
            get
            {
                if (s_manifest != null) return s_manifest;
                s_manifest = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                var file = Path.Combine(Root, "prefabs.tsv");
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        if (line.Length == 0 || line.StartsWith("#")) continue;
                        var cols = line.Split('\t');
                        s_manifest[cols[0].Trim()] = cols.Skip(1).SelectMany(c => IsValue(c) ? new[] { c.Trim() } : c.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
                    }
                return s_manifest;
            }
        }

        internal static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(name, false);
                if (t != null) return t;
            }
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                var t = types.FirstOrDefault(x => x.Name == name || x.FullName == name);
                if (t != null) return t;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            // A component of a prefab is that component of the one prefab asset at the path, as Unity's.
            if (typeof(Component).IsAssignableFrom(systemTypeInstance) && Manifest.ContainsKey(path))
            {
                var prefab = Load(path, typeof(GameObject)) as GameObject;
                return prefab == null ? null : prefab.GetComponent(systemTypeInstance);
            }
            var key = systemTypeInstance.FullName + ":" + path;
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && cached != null) return cached;
            var o = LoadUncached(path, systemTypeInstance);
            if (o != null) s_cache[key] = o;
            return o;
        }

        static Object LoadUncached(string path, Type type)
        {
            string[] components;
            bool wantsPrefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsPrefab && Manifest.TryGetValue(path, out components))
            {
                var go = BuildPrefab(path, components);
                if (type == typeof(Object) || type == typeof(GameObject)) return go;
                return go.GetComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
            {
                var file = Path.Combine(Root, path + ".asset.json");
                if (!File.Exists(file)) file = Path.Combine(Root, path + ".json");
                if (File.Exists(file) && type != typeof(Object))
                {
                    var so = ScriptableObject.CreateInstance(type);
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                    so.name = Path.GetFileName(path);
                    return so;
                }
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (var ext in s_textExt)
                {
                    var file = Path.Combine(Root, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
                return null;
            }
            return Placeholder(type, Path.GetFileName(path));
        }

        /// <summary>A blank placeholder for missing art, or null for what has none.</summary>
        internal static Object Placeholder(Type type, string name)
        {
            Object o = null;
            if (type == typeof(Sprite)) o = Sprite.Blank(name);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(1, 1);
            else if (type == typeof(Material)) o = new Material(Shader.Find("UI/Default"));
            else if (type == typeof(Font) || type == typeof(AudioClip) || type == typeof(AnimationClip) || type == typeof(Shader)
                     || type == typeof(RuntimeAnimatorController) || type == typeof(AnimatorOverrideController))
                o = (Object)Activator.CreateInstance(type, true);
            if (o != null) o.name = name;
            return o;
        }

        static GameObject BuildPrefab(string path, string[] entries)
        {
            var go = new GameObject(Path.GetFileName(path), true);
            go.m_isAsset = true;
            GameObject.s_all.Remove(go);
            var links = new List<string[]>();
            var values = entries.Where(IsValue).ToArray();
            foreach (var e in entries.Where(e => !values.Contains(e)))
            {
                var eq = e.IndexOf('=');
                if (eq > 0) { links.Add(new[] { e.Substring(0, eq), e.Substring(eq + 1) }); continue; }
                var t = FindType(e);
                if (t == null) throw new InvalidOperationException("prefabs.tsv: no component class " + e + " for " + path);
                go.AddComponent(t);
            }
            foreach (var l in links.Where(l => l[0].StartsWith("/") && l[1].StartsWith(">")))
            {
                // "/A=>path": a part of this prefab that no field holds, the child named A.
                string[] partEntries;
                if (!Manifest.TryGetValue(l[1].Substring(1), out partEntries)) continue;
                var part = BuildPrefab(l[1].Substring(1), partEntries);
                part.m_isAsset = false;
                part.name = l[0].Substring(1);
                part.transform.SetParent(go.transform, false);
            }
            foreach (var v in values)
            {
                // "field:JSON": the value the prefab stores in that serialized field.
                var name = v.Substring(0, v.IndexOf(':')).Trim();
                // "m_IsActive:false": the object is stored inactive, as a prefab keeps a hidden child.
                if (name == "m_IsActive") { go.m_activeSelf = bool.Parse(v.Substring(v.IndexOf(':') + 1).Trim()); continue; }
                // "m_TagString:Tag": the prefab's tag (GameObject.FindWithTag finds its instances by it).
                if (name == "m_TagString") { go.tag = v.Substring(v.IndexOf(':') + 1).Trim(); continue; }
                // "m_AnchoredPosition:{...}": the place its RectTransform is stored at (a panel a script slides in from there).
                if (name == "m_AnchoredPosition") { ((RectTransform)go.transform).anchoredPosition = JsonUtility.FromJson<Vector2>(v.Substring(v.IndexOf(':') + 1)); continue; }
                var c = go.m_components.FirstOrDefault(x => x.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
                if (c == null) throw new InvalidOperationException("prefabs.tsv: no field " + name + " for " + path);
                var f = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                f.SetValue(c, JsonUtility.FromJson(v.Substring(v.IndexOf(':') + 1), f.FieldType));
            }
            foreach (var c in go.m_components.ToArray())
                // A "field=/A/B" field once the line's parts are built, as Unity wires a prefab's references after its hierarchy;
                // a "field=^other" field last, once the field other holds its part (whichever is declared first).
                foreach (var f in CloneUtil.AllFields(c.GetType(), typeof(Component)).OrderBy(f => links.Any(l => l[0] == f.Name && l[1].StartsWith("^"))).ThenBy(f => links.Any(l => l[0] == f.Name && l[1].StartsWith("/"))))
                {
                    if (IsSerialized(f) && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                        && links.Any(l => l[0] == f.Name && (l[1].StartsWith(">") || l[1].StartsWith("^"))))
                    {
                        // "field=>path" repeated on a list or array field: it holds those parts (children), in the line's order;
                        // "field=^other", the part that field other holds.
                        var et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                        var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                        foreach (var l in links.Where(l => l[0] == f.Name))
                        {
                            if (l[1].StartsWith("^")) { var held = l[1] == "^" ? c : c.GetType().GetField(l[1].Substring(1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c) as Component; list.Add(held == null ? null : held.GetComponent(et)); continue; }
                            string[] partEntries;
                            var part = Manifest.TryGetValue(l[1].Substring(1), out partEntries) ? BuildPrefab(l[1].Substring(1), partEntries) : null;
                            if (part != null) { part.m_isAsset = false; part.transform.SetParent(go.transform, false); }
                            list.Add(part == null || et == typeof(GameObject) ? (object)part : part.GetComponent(et));
                        }
                        if (f.FieldType.IsArray) { var array = Array.CreateInstance(et, list.Count); list.CopyTo(array, 0); f.SetValue(c, array); }
                        else f.SetValue(c, list);
                        continue;
                    }
                    if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                    var link = links.FirstOrDefault(l => l[0] == f.Name);
                    if (link != null && link[1].StartsWith("^"))
                    {
                        // "field=^other": the same part that field other holds, as a prefab wires two fields to one child.
                        var other = c.GetType().GetField(link[1].Substring(1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c) as Component;
                        f.SetValue(c, other == null ? null : other.GetComponent(f.FieldType));
                        continue;
                    }
                    if (link != null && link[1].StartsWith("/"))
                    {
                        var at = ChildAt(go, link[1].Substring(1));
                        f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)at : f.FieldType == typeof(Transform) ? at.transform : at.GetComponent(f.FieldType) ?? at.AddComponent(f.FieldType));
                        continue;
                    }
                    if (link != null && link[1].StartsWith(">"))
                    {
                        // "field=>path": a part of this prefab (a child), built from that manifest line; "field=>!path", a part
                        // the prefab stores inactive.
                        string[] partEntries;
                        var partPath = link[1].TrimStart('>', '!');
                        var part = Manifest.TryGetValue(partPath, out partEntries) ? BuildPrefab(partPath, partEntries) : null;
                        if (part != null) { part.m_isAsset = false; part.transform.SetParent(go.transform, false); if (link[1].StartsWith(">!")) part.m_activeSelf = false; }
                        f.SetValue(c, part == null || f.FieldType == typeof(GameObject) ? (object)part : part.GetComponent(f.FieldType));
                        continue;
                    }
                    if (link != null)
                    {
                        var linked = Load(link[1], typeof(GameObject)) as GameObject;
                        f.SetValue(c, f.FieldType == typeof(GameObject) || linked == null ? (object)linked : linked.GetComponent(f.FieldType));
                        continue;
                    }
                    if (c is UI.Toggle && f.Name == "m_Group") continue; // a toggle the prefab puts in no group has none, as in Unity
                    var blank = Blank(f.FieldType, f.Name, go);
                    if (blank != null) f.SetValue(c, blank);
                }
            foreach (var link in links.Where(l => l[0].Contains('.') && l[1].StartsWith("^")))
            {
                // "part.field=^other": a field of the part that field part holds, wired to the part that field other holds (two siblings).
                var names = link[0].Split('.');
                var holder = go.m_components.Select(x => new { x, f = x.GetType().GetField(names[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) }).First(h => h.f != null);
                var part = holder.f.GetValue(holder.x) as Component;
                var other = holder.x.GetType().GetField(link[1].Substring(1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(holder.x) as Component;
                var pf = part.GetType().GetField(names[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                pf.SetValue(part, other.GetComponent(pf.FieldType));
            }
            foreach (var link in links.Where(l => l[0].Contains('.') && l[1].StartsWith("@")))
            {
                // "part.field.event=@Method": the event that path of fields reaches calls this prefab's Method, as a prefab's button is wired
                // ("/A.event=@Method": the event of its own child A's component); Unity finds a private Method too.
                var names = link[0].Split('.');
                int first = names[0].StartsWith("/") ? 1 : 0;
                var holders = first == 1 ? ChildAt(go, names[0].Substring(1)).m_components : go.m_components;
                var at = holders.Select(x => Member(x, names[first])).First(v => v != null);
                foreach (var name in names.Skip(first + 1)) at = Member(at, name);
                var target = go.m_components.First(x => x.GetType().GetMethod(link[1].Substring(1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null);
                ((Events.UnityEventBase)at).AddPersistentListener(target, link[1].Substring(1));
            }
            return go;
        }

        /// <summary>The value of a field or property of o (declared on its class or a base class), or null.</summary>
        static object Member(object o, string name)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var f = t.GetField(name, flags);
                if (f != null) return f.GetValue(o);
                var p = t.GetProperty(name, flags);
                if (p != null) return p.GetValue(o);
            }
            return null;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static object Blank(Type t, string name, GameObject owner)
        {
            // A serialized array or list that the prefab leaves unfilled is empty, as Unity deserializes it.
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t == typeof(string)) return ""; // a serialized string the prefab leaves unset is empty
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var child = new GameObject(name, true);
                GameObject.s_all.Remove(child);
                child.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject)) return child;
                return t == typeof(Transform) ? child.transform : child.AddComponent(t);
            }
            if (typeof(Object).IsAssignableFrom(t)) return Placeholder(t, name);
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            var prefix = path.Length == 0 ? "" : path + "/";
            var names = new HashSet<string>(Manifest.Keys.Where(k => k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)));
            var dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    var rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                    if (rel == "prefabs.tsv") continue;
                    if (rel.EndsWith(".asset.json")) rel = rel.Substring(0, rel.Length - 11);
                    else rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                    names.Add(rel);
                }
            return names.OrderBy(n => n).Select(n => Load(n, systemTypeInstance)).Where(o => o != null).ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest();
            FrameLoop.RunNextFrame(() => { r.m_asset = Load(path, type); r.Complete(); });
            return r;
        }
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }

        /// <summary>Forgets the loaded prefabs and the manifest (a fresh player).</summary>
        public static void ClearCache() { s_cache.Clear(); s_manifest = null; }

        /// <summary>The prefab's child at a path of names ("Grid/Top"), each missing one made empty.</summary>
        static GameObject ChildAt(GameObject root, string path)
        {
            var at = root;
            foreach (var name in path.Split('/'))
            {
                var next = at.transform.Find(name);
                if (next == null)
                {
                    var child = new GameObject(name, true);
                    GameObject.s_all.Remove(child);
                    child.transform.SetParent(at.transform, false);
                    next = child.transform;
                }
                at = next.gameObject;
            }
            return at;
        }

        /// <summary>A "field:JSON" entry: a serialized value, not a component or a link.</summary>
        static bool IsValue(string entry)
        {
            var colon = entry.IndexOf(':');
            var eq = entry.IndexOf('=');
            return colon > 0 && (eq < 0 || colon < eq);
        }
    }
}
