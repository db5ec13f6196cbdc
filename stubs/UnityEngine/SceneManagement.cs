// Stand-in for Unity's engine: scene loading. There are no scene files: the host (the player, or a test) sets
// SceneManager.sceneBuilder, which builds a scene's root objects from its name, as the scene would hold them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string m_name;
        internal Scene(string name) { m_name = name; }
        public string name { get { return m_name; } }
        /// <summary>
        /// The path here is the bare scene name; Unity gives the asset path of the scene file, with
        /// its folders and .unity extension.
        /// </summary>
        public string path { get { return m_name; } }
        public bool IsValid() { return m_name != null; }
        public bool isLoaded { get { return m_name != null && SceneManager.s_loaded.Contains(m_name); } }
        /// <summary>
        /// Always -1 here, which Unity gives only for a scene that is not in the build settings, so
        /// code that branches on the index treats every scene as outside the build.
        /// </summary>
        public int buildIndex { get { return -1; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects() { var n = m_name; return GameObject.s_all.Where(g => g.transform.parent == null && !g.m_isAsset && g.m_scene == n).ToArray(); }
        public override bool Equals(object o) { return o is Scene && ((Scene)o).m_name == m_name; }
        public override int GetHashCode() { return m_name == null ? 0 : m_name.GetHashCode(); }
        public static bool operator ==(Scene a, Scene b) { return a.m_name == b.m_name; }
        public static bool operator !=(Scene a, Scene b) { return a.m_name != b.m_name; }
    }

    public static class SceneManager
    {
        internal static string s_activeScene = "Boot";
        internal static readonly List<string> s_loaded = new List<string> { "Boot" };

        /// <summary>Builds the root objects of the named scene (set by the host that plays Unity's part).</summary>
        public static Action<string> sceneBuilder;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return s_loaded.Count; } }
        public static Scene GetActiveScene() { return new Scene(s_activeScene); }
        public static Scene GetSceneAt(int index) { return new Scene(s_loaded[index]); }
        public static Scene GetSceneByName(string name) { return s_loaded.Contains(name) ? new Scene(name) : new Scene(); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = GetActiveScene();
            s_activeScene = scene.name;
            if (activeSceneChanged != null) activeSceneChanged(old, scene);
            return true;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Load(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            FrameLoop.RunNextFrame(() => { Load(sceneName, mode); op.Complete(); });
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            FrameLoop.RunNextFrame(() => { Unload(sceneName); op.Complete(); });
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }

        static void Unload(string sceneName)
        {
            foreach (var go in new Scene(sceneName).GetRootGameObjects())
                if (!go.m_dontDestroy) Object.DestroyImmediate(go);
            s_loaded.Remove(sceneName);
            if (sceneUnloaded != null) sceneUnloaded(new Scene(sceneName));
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var s in s_loaded.ToArray()) Unload(s);
                s_loaded.Clear();
            }
            s_loaded.Add(sceneName);
            var prev = s_activeScene;
            if (mode == LoadSceneMode.Single) s_activeScene = sceneName;
            var buildIn = s_activeScene;
            s_activeScene = sceneName;
            try { if (sceneBuilder != null) sceneBuilder(sceneName); }
            finally { s_activeScene = mode == LoadSceneMode.Single ? sceneName : buildIn == sceneName ? prev : buildIn; }
            if (sceneLoaded != null) sceneLoaded(new Scene(sceneName), mode);
        }

        /// <summary>By build index: 0 is the boot scene, the first of the build (the only one the code loads by index).</summary>
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex == 0 ? "Boot" : sceneBuildIndex.ToString()); }
    }
}
