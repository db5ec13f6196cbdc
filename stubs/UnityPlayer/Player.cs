// The start: does Unity's part for the app and no more. It builds the boot scene's objects as the boot scene
// holds them (the loading screen: a canvas with AppLoadingView, its progress bar, background and logo; the
// ResourceCache, theme system, NativeLibMessageReceiver and EventSystem objects), runs
// the frame loop, and when the app loads a scene by name it creates that scene's root object. Unity finds a
// scene's scripts by class name, and so does the player.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityPlayer
{
    public static class Player
    {
        public const string BootScene = "Boot";

        /// <summary>The scenes whose root holds the app's SceneLoader (the UI root that SceneDirector fills).</summary>
        static readonly string[] s_uiScenes = { "RootUI_Scene" };

        /// <summary>
        /// The scene the start loads with the navigation system feature on: its root is the "Navigation Canvas"
        /// (WorldVizMain finds it by that name) holding the root navigation controller (an OverdriveNavigationController,
        /// as VehicleViewThemeManager casts it) and the scene entry point GameManagerComponent that starts it.
        /// </summary>
        public const string StoryboardScene = "CyvavioStoryboardScene";

        /// <summary>The scene loaded last, by name (null while in the boot scene).</summary>
        public static string LoadedScene { get; private set; }

        /// <summary>Sets up scene loading and builds the boot scene; the first frame starts it.</summary>
        public static GameObject Boot()
        {
            LoadedScene = null;
            SceneManager.sceneBuilder = BuildScene;
            AssetServer.Download(); // what the engine has downloaded from the asset server
            return BuildBootScene();
        }

        /// <summary>The boot scene: the loading view on a canvas, with the images it reads.</summary>
        public static GameObject BuildBootScene()
        {
            var viewType = FindType("Cyvavio.AppLoadingView");
            if (viewType == null)
            {
                Debug.LogError("UnityPlayer: the boot scene's script Cyvavio.AppLoadingView is not in the build");
                return null;
            }
            var canvas = new GameObject("AppLoadingCanvas");
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();
            var background = AddImage(canvas, "Background");
            var logo = AddImage(canvas, "CyvavioLogo");
            var progress = AddImage(canvas, "ProgressSlider");
            progress.type = Image.Type.Filled;
            var view = canvas.AddComponent(viewType);
            SetField(view, "_Background", background);
            SetField(view, "_CyvavioLogo", logo);
            SetField(view, "_ProgressSliderImage", progress);
            // The asset cache lives from the boot scene on (it keeps itself across scene loads).
            var cacheType = FindType("ResourceCache");
            if (cacheType == null) Debug.LogError("UnityPlayer: the boot scene's script ResourceCache is not in the build");
            else new GameObject("ResourceCache").AddComponent(cacheType);
            // So does the theme system (it keeps itself too): nothing in the code makes it, the scene holds it.
            var themeType = FindType("OverdriveThemeSystem");
            if (themeType == null) Debug.LogError("UnityPlayer: the boot scene's script OverdriveThemeSystem is not in the build");
            else new GameObject("ThemeSystem").AddComponent(themeType);
            // The receiver of the native plug-ins' messages (it keeps itself too) and the UI's event system, with the
            // app's drag helper that the event system's object carries (wired before it wakes).
            var receiverType = FindType("Cyvavio.Core.Utils.NativeLibMessageReceiver");
            var dragType = FindType("EventSystemDragHelper");
            if (receiverType == null || dragType == null) Debug.LogError("UnityPlayer: the boot scene's scripts NativeLibMessageReceiver/EventSystemDragHelper are not in the build");
            else
            {
                new GameObject("NativeLibMessageReceiver").AddComponent(receiverType);
                var events = new GameObject("EventSystem");
                events.SetActive(false);
                SetField(events.AddComponent(dragType), "_EventSystem", events.AddComponent<UnityEngine.EventSystems.EventSystem>());
                events.SetActive(true);
            }
            return canvas;
        }

        /// <summary>Creates the root object of the named scene, as that scene holds it.</summary>
        public static void BuildScene(string sceneName)
        {
            LoadedScene = sceneName == BootScene ? null : sceneName;
            Debug.Log("UnityPlayer: loading scene " + sceneName);
            if (sceneName == BootScene) { BuildBootScene(); return; } // the start again (SceneManager.LoadScene(0))
            if (sceneName == StoryboardScene) { BuildStoryboardScene(); return; }
            var root = new GameObject(sceneName);
            root.AddComponent<RectTransform>();
            root.AddComponent<Canvas>();
            if (s_uiScenes.Contains(sceneName))
            {
                var loader = FindType("SceneLoader");
                if (loader == null) Debug.LogError("UnityPlayer: the scene's script SceneLoader is not in the build");
                else root.AddComponent(loader);
            }
            else
            {
                Debug.LogWarning("UnityPlayer: no root is known for scene " + sceneName + "; it stays empty");
            }
        }

        /// <summary>
        /// The storyboard scene's root, its objects wired before they wake as a scene's are: the navigation
        /// controller's serialized values are the root storyboard the code's paths start from ("[root]:home/...")
        /// and the storyboard graph's file (data/storyboard, StoryboardScriptableObj's).
        /// </summary>
        static void BuildStoryboardScene()
        {
            var navType = FindType("OverdriveNavigationController");
            var entryType = FindType("GameManagerComponent");
            if (navType == null || entryType == null)
            {
                Debug.LogError("UnityPlayer: the storyboard scene's scripts OverdriveNavigationController/GameManagerComponent are not in the build");
                return;
            }
            var canvas = new GameObject("Navigation Canvas");
            canvas.SetActive(false);
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();
            var animations = canvas.AddComponent(FindType("Cyvavio.Core.UI.Navigation.AnimationController"));
            var nav = canvas.AddComponent(navType);
            JsonUtility.FromJsonOverwrite("{\"_Initial\":\"root\",\"_JsonPath\":\"storyboard\"}", nav);
            SetField(nav, "_AnimationController", animations);
            SetField(nav, "_Canvas", canvas.transform);
            SetField(canvas.AddComponent(entryType), "_NavigationController", nav);
            canvas.SetActive(true);
        }

        /// <summary>
        /// What the native engine does once the app has started it: it reports its state to the app as it
        /// loads its data, Loading, then LoadInit on the next frame (the plug-in stand-in sends nothing of its
        /// own). Called after each frame.
        /// </summary>
        public static void ReportEngineState()
        {
            var engine = FindType("Cyvavio.DriveEngine.DriveEngine");
            var services = FindType("Cyvavio.ApplicationServices");
            if (engine == null || services == null) return;
            if (!(bool)engine.GetMethod("IsInitialized").Invoke(null, null)) return;
            var state = services.GetProperty("DriveEngineState").GetValue(null).ToString();
            string next = state == "None" ? "Loading" : state == "Loading" ? "LoadInit" : null;
            // Loaded: the loads asked for so far are done; one asked for later (the start again) loads once more.
            int asked = state == "None" ? 0 : StandInTakeLoadDataRequests();
            if (next == null && asked > 0) next = "Loading";
            if (next == null) return;
            var stateType = services.GetNestedType("RushHourState");
            services.GetMethod("SetDriveEngineState").Invoke(null, new[] { Enum.Parse(stateType, next) });
        }

        [System.Runtime.InteropServices.DllImport("DriveEngine")] static extern int StandInTakeLoadDataRequests();

        /// <summary>True once the Home screen's view controller is up and active.</summary>
        public static bool HomeReached()
        {
            var home = FindType("Home_ViewController");
            if (home == null) return false;
            return UnityEngine.Object.FindObjectsOfType(home).OfType<Behaviour>().Any(b => b.isActiveAndEnabled);
        }

        static Image AddImage(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<Image>();
        }

        static void SetField(object target, string name, object value)
        {
            FieldInfo f = null;
            for (var t = target.GetType(); f == null && t != null; t = t.BaseType) // a base class's private field too
                f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f == null) throw new MissingFieldException(target.GetType().Name, name);
            f.SetValue(target, value);
        }

        /// <summary>A script of the app by its full name.</summary>
        public static Type FindType(string fullName)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "Cyvavio"))
            {
                var t = asm.GetType(fullName);
                if (t != null) return t;
            }
            return Assembly.Load("Cyvavio").GetType(fullName);
        }
    }

    public static class Program
    {
        /// <summary>Frames at 30 a second: 2 minutes of play at most.</summary>
        const int MaxFrames = 3600;

        public static int Main(string[] args)
        {
            int maxFrames = args.Length > 0 ? int.Parse(args[0]) : MaxFrames;
            Debug.Log("UnityPlayer: boot scene");
            if (Player.Boot() == null) return 1;
            string scene = null;
            bool home = FrameLoop.RunUntil(() =>
            {
                Player.ReportEngineState();
                if (Player.LoadedScene != scene) { scene = Player.LoadedScene; Debug.Log("UnityPlayer: frame " + FrameLoop.FrameCount + ", scene " + scene); }
                return Player.HomeReached();
            }, maxFrames);
            if (home)
            {
                Debug.Log("UnityPlayer: Home reached at frame " + FrameLoop.FrameCount + " (" + Time.time.ToString("0.0") + " s)");
                return 0;
            }
            Debug.Log("UnityPlayer: Home not reached after " + FrameLoop.FrameCount + " frames (" + Time.time.ToString("0.0") + " s); scene: " + (Player.LoadedScene ?? Player.BootScene));
            return 2;
        }
    }
}
