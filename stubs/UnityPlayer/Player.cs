// The start: does Unity's part for the app and no more. It builds the boot scene's objects as the boot scene
// holds them (the loading screen: a canvas with AppLoadingView, its progress bar, background and logo; the
// ResourceCache, theme system, NativeLibMessageReceiver and EventSystem objects), runs
// the frame loop, and when the app loads a scene by name it creates that scene's root object (and its EventSystem). Unity finds a
// scene's scripts by class name, and so does the player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Cyvavio;
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityPlayer
{
    public static class Player
    {
        public const string BootScene = "Boot";

        /// <summary>The boot scene by its name, the loading scene (Home's dev reboot alert loads it).</summary>
        public const string LoadingScene = "LoadingScene";

        /// <summary>The scenes whose root holds the app's SceneLoader (the UI root that SceneDirector fills).</summary>
        static readonly string[] s_uiScenes = { "RootUI_Scene", "RootUI_WorldViz_Scene" };

        /// <summary>
        /// The UI scene with the world view beside it (AppSettingsDev's RoadVizButton loads it): its UI root is the
        /// canvas tagged RootCanvas with the CanvasScaler that the camera switch widens; beside it the main and UI
        /// cameras and the world view's scene and text cameras (WorldVizMain drawing the world and its text, off until
        /// the switch turns them on; the free camera's input on the scene camera); on the canvas the camera switch and
        /// mode buttons and the rewind controls (previous and next frame, the time).
        /// </summary>
        public const string WorldVizScene = "RootUI_WorldViz_Scene";

        /// <summary>
        /// The scene the start loads with the navigation system feature on: its root is the "Navigation Canvas"
        /// (WorldVizMain finds it by that name) holding the root navigation controller (an OverdriveNavigationController,
        /// as VehicleViewThemeManager casts it) and the scene entry point GameManagerComponent that starts it.
        /// </summary>
        public const string StoryboardScene = "CyvavioStoryboardScene";

        /// <summary>
        /// The developers' game setup scene (AppSettingsDev's OverDevHomeButton loads it): its root canvas is the
        /// OverDevBehaviour screen, with the scenario and playback screens it opens (their prefabs), its selection
        /// overlay (OverDevListData, whose list holds the row it copies) and the gamepad it copies for a game hidden, and a
        /// part for each other control.
        /// </summary>
        public const string OverDevScene = "OverDevHome";

        /// <summary>The scene loaded last, by name (null while in the boot scene).</summary>
        public static string LoadedScene { get; private set; }

        /// <summary>Sets up scene loading and builds the boot scene; the first frame starts it.</summary>
        public static GameObject Boot()
        {
            LoadedScene = null;
            s_togglesSent = false;
            s_profileSentTo = null;
            s_projectsSentTo = null;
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
            // The receiver of the native plug-ins' messages (it keeps itself too) and the UI's event system.
            var receiverType = FindType("Cyvavio.Core.Utils.NativeLibMessageReceiver");
            if (receiverType == null) Debug.LogError("UnityPlayer: the boot scene's script NativeLibMessageReceiver is not in the build");
            else new GameObject("NativeLibMessageReceiver").AddComponent(receiverType);
            AddEventSystem();
            return canvas;
        }

        /// <summary>
        /// A scene's UI event system (each scene with UI holds its own, as Unity adds one beside a scene's first
        /// canvas; it goes with its scene), with the app's drag helper that the event system's object carries
        /// (wired before it wakes).
        /// </summary>
        static void AddEventSystem()
        {
            var dragType = FindType("EventSystemDragHelper");
            if (dragType == null) { Debug.LogError("UnityPlayer: the scene's script EventSystemDragHelper is not in the build"); return; }
            var events = new GameObject("EventSystem");
            events.SetActive(false);
            SetField(events.AddComponent(dragType), "_EventSystem", events.AddComponent<UnityEngine.EventSystems.EventSystem>());
            events.SetActive(true);
        }

        /// <summary>Creates the root object of the named scene, as that scene holds it.</summary>
        public static void BuildScene(string sceneName)
        {
            LoadedScene = sceneName == BootScene || sceneName == LoadingScene ? null : sceneName;
            Debug.Log("UnityPlayer: loading scene " + sceneName);
            if (sceneName == BootScene || sceneName == LoadingScene) { BuildBootScene(); return; } // the start again (SceneManager.LoadScene(0))
            if (sceneName == StoryboardScene || sceneName == OverDevScene || s_uiScenes.Contains(sceneName)) AddEventSystem();
            if (sceneName == StoryboardScene) { BuildStoryboardScene(); return; }
            var root = new GameObject(sceneName);
            root.AddComponent<RectTransform>();
            root.AddComponent<Canvas>();
            if (sceneName == OverDevScene) { BuildOverDevHome(root); return; }
            if (s_uiScenes.Contains(sceneName))
            {
                root.tag = "RootCanvas"; // the UI root, as the scene tags it (pop-ups find it by the tag)
                var loader = FindType("SceneLoader");
                if (loader == null) Debug.LogError("UnityPlayer: the scene's script SceneLoader is not in the build");
                else root.AddComponent(loader);
                if (sceneName == WorldVizScene) BuildWorldViz(root);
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
            canvas.tag = "RootCanvas"; // the UI root, as the first system's (pop-ups and the account flow's keyboard find it by the tag)
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            var animations = canvas.AddComponent(FindType("Cyvavio.Core.UI.Navigation.AnimationController"));
            var nav = canvas.AddComponent(navType);
            JsonUtility.FromJsonOverwrite("{\"_Initial\":\"root\",\"_JsonPath\":\"storyboard\"}", nav);
            SetField(nav, "_AnimationController", animations);
            SetField(nav, "_Canvas", canvas.transform);
            SetField(canvas.AddComponent(entryType), "_NavigationController", nav);
            canvas.SetActive(true);
        }

        static void BuildWorldViz(GameObject root)
        {
            root.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            var main = new GameObject("Main Camera").AddComponent<Camera>();
            var ui = new GameObject("UI Camera").AddComponent<Camera>();
            var sceneCamera = AddWorldVizCamera("WorldViz Scene Camera", "WORLDVIZ_EVENT_ID_RENDER_WORLD");
            var textCamera = AddWorldVizCamera("WorldViz Text Camera", "WORLDVIZ_EVENT_ID_RENDER_TEXT");
            SetField(sceneCamera.gameObject.AddComponent(FindType("TouchInputHandler")), "targetCamera", sceneCamera);
            var cameraSwitch = AddPart(root, "WorldViz Button", "WorldVizCameraSwitch", typeof(Button));
            SetField(cameraSwitch, "MainCamera", main);
            SetField(cameraSwitch, "UICamera", ui);
            SetField(cameraSwitch, "WorldVizCameraBSScene", sceneCamera);
            SetField(cameraSwitch, "WorldVizCameraBSText", textCamera);
            SetField(AddPart(root, "Camera Mode Button", "WorldVizCameraMode", typeof(Button)), "WorldVizCameraBSScene", sceneCamera);
            AddPart(root, "Prev", "RewindPrevFrame", typeof(Button));
            AddPart(root, "Next", "RewindNextFrame", typeof(Button));
            AddPart(root, "Time", "RewindTime", typeof(Text));
        }

        static void BuildOverDevHome(GameObject root)
        {
            root.SetActive(false);
            var screen = root.AddComponent(FindType("OverDevBehaviour"));
            root.AddComponent(FindType("Cyvavio.Core.UI.Navigation.View"));
            foreach (var view in new[] { "ScenarioView", "PlaybackView" })
                SetField(screen, view, Resources.Load<GameObject>("UIPrefabs/Dev/" + view).GetComponent(FindType(view)));
            var overlay = AddChild(root, "SelectionOverlay");
            overlay.SetActive(false);
            var list = overlay.AddComponent(FindType("OverDevListData"));
            var container = AddChild(overlay, "ListContainer");
            SetField(list, "ListContainer", container);
            var row = AddChild(container, "ListObject").AddComponent(FindType("OverDevListObjectData"));
            SetField(list, "ListObject", row.gameObject);
            SetField(screen, "SelectionOverlay", overlay);
            var gamepad = AddChild(root, "_GamePadVC");
            gamepad.SetActive(false);
            var gamepadScript = gamepad.AddComponent(FindType("GamepadInputVC_OD_Dev"));
            SetField(screen, "_GamePadVC", gamepadScript);
            foreach (var script in new[] { screen, list, row, gamepadScript }) AddParts(script);
            root.SetActive(true);
        }

        /// <summary>A named child holding a RectTransform.</summary>
        static GameObject AddChild(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// The scene's object for each serialized reference of a script still unset: a child named for the field,
        /// holding that component, its own references given theirs the same way.
        /// </summary>
        static void AddParts(Component script)
        {
            if (script.GetType().Assembly.GetName().Name != "Cyvavio") return;
            for (var t = script.GetType(); t != null && t.Assembly == script.GetType().Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(script) != null) continue;
                    if (f.FieldType != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract)) continue;
                    var part = AddChild(script.gameObject, f.Name);
                    if (f.FieldType == typeof(GameObject)) { f.SetValue(script, part); continue; }
                    var component = part.GetComponent(f.FieldType) ?? part.AddComponent(f.FieldType);
                    f.SetValue(script, component);
                    AddParts(component);
                }
        }

        /// <summary>A world view camera, off, whose WorldVizMain draws the event that WorldVizMain's field names.</summary>
        static Camera AddWorldVizCamera(string name, string drawEvent)
        {
            var camera = new GameObject(name).AddComponent<Camera>();
            camera.enabled = false;
            var worldViz = FindType("WorldVizMain");
            SetField(camera.gameObject.AddComponent(worldViz), "EventID", worldViz.GetField(drawEvent).GetValue(null));
            return camera;
        }

        /// <summary>A child of the canvas with a UI control and the app's script on it.</summary>
        static Component AddPart(GameObject parent, string name, string script, Type control)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent.transform, false);
            go.AddComponent(control);
            return go.AddComponent(FindType(script));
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

        /// <summary>The engine's start data, beside the player: its feature toggles and its tables, each under the name of the engine message that carries it.</summary>
        public const string StartDataFile = "EngineStart.json";

        /// <summary>The table the engine answers each of the app's start requests with (request*UpdateAll -> update*; the profile's campaign progress; the directed tasks).</summary>
        static readonly Dictionary<ToEngineMessage.Tag, string> s_tableAnswers = new Dictionary<ToEngineMessage.Tag, string>
        {
            { ToEngineMessage.Tag.requestGameTypeUpdateAll, "updateGameTypes" },
            { ToEngineMessage.Tag.requestVehicleTypeUpdateAll, "updateVehicleTypes" },
            { ToEngineMessage.Tag.requestCommanderUpdateAll, "updateCommanderInfoCallback" },
            { ToEngineMessage.Tag.requestGameItemUpdateAll, "updateGameItems" },
            { ToEngineMessage.Tag.requestGameUpgradeUpdateAll, "updateGameUpgrades" },
            { ToEngineMessage.Tag.requestGameLootDropsUpdateAll, "updateLootDrops" },
            { ToEngineMessage.Tag.requestMedalUpdateAll, "updateMedals" },
            { ToEngineMessage.Tag.requestAchievementUpdateAll, "updateAchievementsCallback" },
            { ToEngineMessage.Tag.requestGameAvatarMetaDataUpdateAll, "updateAvatarMetaData" },
            { ToEngineMessage.Tag.requestCampaignProfileDataMessage, "requestCampaignProfileDataCallback" },
            { ToEngineMessage.Tag.getDirectedTaskMeta, "onGetDirectedTaskMeta" },
        };

        static bool s_togglesSent;

        /// <summary>The profile service that the engine has sent the local profile to.</summary>
        static object s_profileSentTo;

        /// <summary>The asset service that the engine has reported its content projects to.</summary>
        static object s_projectsSentTo;

        /// <summary>The app's messages to the engine since the last frame.</summary>
        static readonly byte[] s_sent = new byte[1 << 20];

        /// <summary>
        /// The engine message named in the start data (featureToggles, updateGameTypes, ...), read from the file
        /// into the member's class as the engine would fill it.
        /// </summary>
        public static FromEngineMessage StartMessage(string member)
        {
            return StartMessages(member).Single();
        }

        /// <summary>The engine messages named in the start data: one, or one for each entry of a list (vehicleDataUpdated).</summary>
        public static List<FromEngineMessage> StartMessages(string member)
        {
            var json = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, StartDataFile)))[member];
            var property = typeof(FromEngineMessage).GetProperty(member);
            var entries = json is JsonArray list ? list.ToList() : new List<JsonNode> { json };
            return entries.Select(entry =>
            {
                var message = new FromEngineMessage();
                property.SetValue(message, entry.Deserialize(property.PropertyType, s_json));
                return message;
            }).ToList();
        }

        /// <summary>
        /// The engine's answers from the start data to one of the app's start requests: a table, or for the missions
        /// each of their commanders' stars (a new player has faced none; the commanders the engine gives a display order,
        /// not takeover's drone, crash course's or truck practice's); none for any other message.
        /// </summary>
        public static List<FromEngineMessage> AnswerTo(ToEngineMessage request)
        {
            string member;
            if (s_tableAnswers.TryGetValue(request.GetTag(), out member))
                return new List<FromEngineMessage> { StartMessage(member) };
            var answers = new List<FromEngineMessage>();
            if (request.GetTag() == ToEngineMessage.Tag.requestMissions)
                foreach (var commander in StartMessage("updateCommanderInfoCallback").updateCommanderInfoCallback.commanders.Where(c => c.displayOrder != 0))
                    answers.Add(new FromEngineMessage { localPlayerCommanderStars = new LocalPlayerCommanderStars(commander.commanderId, (byte)ECommanderStarType.eCST_Invalid, 0) });
            return answers;
        }

        /// <summary>
        /// The engine's content projects, the asset server's packs (none downloaded yet): how many, and the status of
        /// the one named (of each, where no name is given).
        /// </summary>
        static List<FromEngineMessage> ProjectStatus(string name)
        {
            var projects = AssetServer.Projects;
            var answers = new List<FromEngineMessage> { new FromEngineMessage { ramsProjectCount = new RamsProjectCount((ulong)projects.Count) } };
            foreach (var p in projects.Where(p => string.IsNullOrEmpty(name) || p.name == name))
                answers.Add(new FromEngineMessage { ramsProjectStatus = new RamsProjectStatus(p.name, p.displayName, "", p.revision, p.revision,
                    Cyvavio.DriveEngine.AssetService.RamsProjectState.Registered, Cyvavio.DriveEngine.AssetService.RamsProjectUpdateStatus.CommittedManifest, 0, true, p.size, 0, p.size, 0) });
            return answers;
        }

        static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };

        /// <summary>
        /// What the native engine answers the app at the start (the plug-in stand-in sends nothing of its own): once
        /// it has loaded its data (LoadInit), its feature toggles, the local profile and its vehicles' data, its content projects, and it knows its commanders' string ids; and each
        /// table the app asks for, from the start data, and each content project's status asked for. The answers go to the plug-in stand-in, which hands them to
        /// the app's dispatcher as the engine's messages on its next frame. Called after each frame.
        /// </summary>
        public static void AnswerEngine()
        {
            var answers = new List<FromEngineMessage>();
            if (!s_togglesSent && ApplicationServices.DriveEngineState == ApplicationServices.RushHourState.LoadInit)
            {
                s_togglesSent = true;
                answers.Add(StartMessage("featureToggles"));
                // The engine knows its commanders by their string ids (the campaign's opponents) from its data.
                foreach (var commander in StartMessage("updateCommanderInfoCallback").updateCommanderInfoCallback.commanders)
                    StandInSetCommanderId(commander.name, commander.commanderId);
            }
            // The local profile (a new player's: a name, no coins or medals) and its data of each vehicle model (level 1,
            // nothing equipped), as the engine sends them once loaded; the start makes the profile service that hears
            // them after the engine's load, so they go once that service is up (again for the one a later start makes).
            if (s_togglesSent && ApplicationServices.ProfileService != null && s_profileSentTo != ApplicationServices.ProfileService)
            {
                s_profileSentTo = ApplicationServices.ProfileService;
                foreach (var member in new[] { "profileUpdatedCallback", "vehicleDataUpdated", "vehicleUpgradesUpdated", "vehicleItemsUpdated" })
                    answers.AddRange(StartMessages(member));
            }
            // Its content projects, as it reports them once it has registered them, to the asset service that the start
            // makes after the engine's load (again to the one a later start makes).
            if (s_togglesSent && ApplicationServices.AssetService != null && s_projectsSentTo != ApplicationServices.AssetService)
            {
                s_projectsSentTo = ApplicationServices.AssetService;
                answers.AddRange(ProjectStatus(null));
            }
            var stream = new MemoryStream(s_sent, 0, (int)StandInTakeAppMessages(s_sent, (uint)s_sent.Length));
            while (stream.Position < stream.Length)
            {
                var request = new ToEngineMessage();
                request.Unpack(stream);
                answers.AddRange(AnswerTo(request));
                if (request.GetTag() == ToEngineMessage.Tag.requestRamsProjectStatus)
                    answers.AddRange(ProjectStatus(request.requestRamsProjectStatus.projectName));
            }
            foreach (var answer in answers)
            {
                var packed = new MemoryStream();
                answer.Pack(packed);
                StandInSendEngineMessages(packed.ToArray(), (uint)packed.Length);
            }
        }

        [System.Runtime.InteropServices.DllImport("DriveEngine")] static extern uint StandInTakeAppMessages(byte[] bytes, uint cap);
        [System.Runtime.InteropServices.DllImport("DriveEngine")] static extern void StandInSendEngineMessages(byte[] bytes, uint len);
        [System.Runtime.InteropServices.DllImport("DriveEngine")] static extern void StandInSetCommanderId(string stringId, uint id);

        /// <summary>True once the start's first screen is up and active (ScreenReached).</summary>
        public static bool HomeReached()
        {
            return ScreenReached() != null;
        }

        /// <summary>
        /// The start's first screen once its view controller is up and active: "Home", the Home screen's; in the second
        /// navigation system's scene, the screen its navigation controller shows first, by its class (the first run's on
        /// a clean machine, its Home once the first run is passed); null before.
        /// </summary>
        public static string ScreenReached()
        {
            var home = FindType("Home_ViewController");
            if (home != null && UnityEngine.Object.FindObjectsOfType(home).OfType<Behaviour>().Any(b => b.isActiveAndEnabled)) return "Home";
            var nav = LoadedScene == StoryboardScene ? GameManager.NavigationController : null;
            var screen = nav != null && nav.NavigationView != null ? nav.NavigationView.ViewController : null;
            return screen != null && screen.isActiveAndEnabled ? screen.GetType().Name : null;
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
                Player.AnswerEngine();
                if (Player.LoadedScene != scene) { scene = Player.LoadedScene; Debug.Log("UnityPlayer: frame " + FrameLoop.FrameCount + ", scene " + scene); }
                return Player.HomeReached();
            }, maxFrames);
            if (home)
            {
                Debug.Log("UnityPlayer: " + Player.ScreenReached() + " reached at frame " + FrameLoop.FrameCount + " (" + Time.time.ToString("0.0") + " s)");
                return 0;
            }
            Debug.Log("UnityPlayer: Home not reached after " + FrameLoop.FrameCount + " frames (" + Time.time.ToString("0.0") + " s); scene: " + (Player.LoadedScene ?? Player.BootScene));
            return 2;
        }
    }
}
