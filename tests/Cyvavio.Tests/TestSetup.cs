using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine;
using Xunit;
using Meta = Cyvavio.DriveEngine.ExternalInterface.MetaGame;

// The Unity stand-in is one player with global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cyvavio.Tests
{
    /// <summary>Each test starts on a fresh player: no objects, the clock at zero, every feature off.</summary>
    public abstract class PlayerTest
    {
        // The test run's own player files (prefs, downloads), as on a new machine; each test starts on them (a test
        // that puts back the path it found may have read it, in its field initializers, before this constructor ran).
        static readonly string s_runData = Path.Combine(Path.GetTempPath(), "cyvavio-tests", System.Guid.NewGuid().ToString("N"));

        [System.Runtime.InteropServices.DllImport("DriveEngine")] static extern void DriveEnginePluginDestroy();
        [System.Runtime.InteropServices.DllImport("DriveEngine")] protected static extern void StandInSetDevFeaturesEnabled(int enabled);

        protected PlayerTest()
        {
            Application.persistentDataPath = s_runData;
            PlayerPrefs.DeleteAll(); // a new player's prefs: nothing an earlier test saved (a mode's goal, the first run passed)
            if (GameManager.RequestDirector != null && GameManager.RequestDirector.Session != null)
                GameManager.RequestDirector.Session.EndSession(); // an earlier test's second-system requests end as a transition ends them
            FrameLoop.Reset();
            Resources.ClearCache();
            DriveEnginePluginDestroy(); // the engine plug-in as a fresh run has it: no messages on their way, no commanders named
            StandInSetDevFeaturesEnabled(0); // a release build's engine
            foreach (Cyvavio.DriveEngine.FeatureType feature in System.Enum.GetValues(typeof(Cyvavio.DriveEngine.FeatureType)))
                ApplicationServices.FeatureGate.SetFeatureEnabled(feature, false); // no engine toggles yet
        }

        /// <summary>A fresh run of the app for these static classes: collections empty, every other static field unset.</summary>
        protected static void FreshStatics(params System.Type[] types)
        {
            foreach (var t in types)
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    var ft = f.FieldType;
                    bool collection = ft.IsGenericType && typeof(System.Collections.IEnumerable).IsAssignableFrom(ft) && !ft.IsInterface;
                    f.SetValue(null, ft.IsValueType || collection ? System.Activator.CreateInstance(ft) : null);
                }
        }

        /// <summary>The services as the start makes them, one a frame, listening on this test's engine side:
        /// loaded as far as the last one the test uses.</summary>
        protected static void LoadServices(System.Func<object> lastNeeded)
        {
            var before = lastNeeded();
            DriveEngineContext.Initialize();
            DriveEngineContext.sInstance.LoadServices();
            Assert.True(FrameLoop.RunUntil(() => lastNeeded() != null && lastNeeded() != before, 100));
        }

        /// <summary>The services made as the app's start makes them, on a drive engine context, all loaded.</summary>
        protected static void InitializeServices()
        {
            var context = new GameObject("DriveEngineContext").AddComponent<MainThreadBehaviour>();
            var request = new LoadDataAsyncRequest();
            ApplicationServices.Initialize(context, request);
            Assert.True(FrameLoop.RunUntil(() => request.State == LoadDataAsyncRequest.States.Success, 100));
        }

        /// <summary>A store country (en-US) as the current culture, until the returned scope is disposed.</summary>
        protected static System.IDisposable StoreCountry()
        {
            var scope = new CultureScope { Culture = System.Globalization.CultureInfo.CurrentCulture };
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            return scope;
        }

        sealed class CultureScope : System.IDisposable
        {
            public System.Globalization.CultureInfo Culture;
            public void Dispose() { System.Globalization.CultureInfo.CurrentCulture = Culture; }
        }

        /// <summary>The player's boot scene, on a fresh engine.</summary>
        protected static void BootPlayer()
        {
            Cyvavio.DriveEngine.DriveEngine.Destroy();
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.None);
            Assert.NotNull(UnityPlayer.Player.Boot());
        }

        [System.Runtime.InteropServices.DllImport("DriveEngine")] static extern void StandInSendEngineMessages(byte[] bytes, uint len);

        /// <summary>The player from its boot scene to Home, reporting the engine's state and answering as the engine would;
        /// an engine set up otherwise sends these feature toggles after the start data's (the second system's screens
        /// read the refactored campaign: Campaign_Refactor on). None where it turns Navigation_System on (the second system's first screen).</summary>
        protected static Home_ViewController BootPlayerToHome(params (string feature, bool on)[] engineToggles)
        {
            BootPlayer();
            bool toggled = engineToggles.Length == 0;
            Assert.True(FrameLoop.RunUntil(() => { UnityPlayer.Player.ReportEngineState(); UnityPlayer.Player.AnswerEngine();
                if (!toggled && ApplicationServices.DriveEngineState == ApplicationServices.RushHourState.LoadInit)
                {
                    var packed = new MemoryStream();
                    new FromEngineMessage { featureToggles = new FeatureToggles(engineToggles.Select(t => new FeatureToggle(t.feature, t.on)).ToArray()) }.Pack(packed);
                    StandInSendEngineMessages(packed.ToArray(), (uint)packed.Length); // on the plug-in's next frame, after the start data's
                    toggled = true;
                }
                return UnityPlayer.Player.HomeReached(); }, 3600));
            return Object.FindObjectsOfType<Home_ViewController>().SingleOrDefault(vc => vc.isActiveAndEnabled);
        }

        /// <summary>From Home, with dev features on, the dev menu's row LoadNewStoryboardSystem tapped: the start again, on
        /// the second navigation system, up to its Home.</summary>
        protected static sb_Home_ViewController HomesDevRowLoadNewStoryboardSystem()
        {
            var dev = SceneDirector.Instance.Context.NewGuyDev;
            FrameLoop.Step();
            UserTap(dev.DevToggleButton);
            UserTap(DevRow(dev, "LoadNewStoryboardSystem"));
            sb_Home_ViewController sbHome = null;
            Assert.True(FrameLoop.RunUntil(() => { UnityPlayer.Player.ReportEngineState(); UnityPlayer.Player.AnswerEngine();
                sbHome = Object.FindObjectsOfType<sb_Home_ViewController>().FirstOrDefault(vc => vc.isActiveAndEnabled); return sbHome != null; }, 3600));
            FrameLoop.Run(30);
            return sbHome;
        }

        /// <summary>A clean machine's player, dev features on, on an engine that turns the refactored campaign on (the
        /// second system's play modes read it), from its boot through Home's dev row to the second system's Home.</summary>
        protected static sb_Home_ViewController SecondSystemsHomeOnACleanMachine()
        {
            Application.persistentDataPath = Path.GetDirectoryName(TempFile("x"));
            StandInSetDevFeaturesEnabled(1);
            BootPlayerToHome(("Campaign_Refactor", true));
            return HomesDevRowLoadNewStoryboardSystem();
        }

        /// <summary>The second system's waffle menu opened from its bar, closed by its blocker, opened again and its cell
        /// with that label tapped, as a user.</summary>
        protected static void WaffleMenuCellTapped(Cyvavio.Core.UI.Navigation.NavigationController nav, string label)
        {
            var globalNav = Assert.IsType<GlobalNavView>(nav.ForegroundView.GetSubview("global_nav_view"));
            var blocker = globalNav.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == "_BlockerButton");
            var menuButton = globalNav.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == "_MenuButton");
            var cells = globalNav.GetComponentsInChildren<GlobalNavCell>();
            System.Func<float[]> cellsHeights = () => cells.Select(c => globalNav.transform.InverseTransformPoint(c.transform.position).y).ToArray();
            var closed = cellsHeights();
            Assert.False(blocker.gameObject.activeInHierarchy); // a closed menu catches no tap meant for the screen
            UserTap(menuButton);
            FrameLoop.Run(30);
            Assert.True(blocker.gameObject.activeInHierarchy); // the open menu's blocker, which closes it
            // The menu's panel slides its cells in from its hidden place, one view height off, and back there on close.
            var height = ((RectTransform)globalNav.transform).rect.height;
            var hidden = cellsHeights().Select(y => y + height).ToArray();
            Assert.Equal(hidden, closed);
            UserTap(blocker);
            FrameLoop.Run(30);
            Assert.Equal(hidden, cellsHeights());
            UserTap(menuButton);
            FrameLoop.Run(30);
            UserTap(globalNav.GetComponentsInChildren<GlobalNavCell>().Single(c => c.CellLabel.text == label).CellButton);
            FrameLoop.Run(60);
        }

        /// <summary>The dev menu's row with that label.</summary>
        protected static UnityEngine.UI.Button DevRow(NewGuyDev dev, string label)
        {
            return dev.GetComponentsInChildren<Transform>(true).First(t => t.name == "_TestButtonList").GetComponentsInChildren<UnityEngine.UI.Button>(true)
                .Single(b => b.GetComponentInChildren<UnityEngine.UI.Text>(true).text == label);
        }

        /// <summary>A user's tap on a button: refused (the test fails) where the button is hidden or can't be used, or the root's
        /// input blocker shows over it (as during a transition).</summary>
        protected static void UserTap(UnityEngine.UI.Button button)
        {
            Assert.True(button.gameObject.activeInHierarchy && button.IsInteractable(), button.name + " is hidden or disabled: a user can't tap it");
            Assert.True(GameObject.Find("Input Blocker") == null, button.name + " is under the input blocker: a user can't tap it");
            button.onClick.Invoke();
        }

        /// <summary>A back tapped, and again 0.1 s later, within its transition: the input blocker refuses the second tap.</summary>
        protected static void BackTappedTwice(UnityEngine.UI.Button back)
        {
            UserTap(back);
            FrameLoop.Run(3);
            Assert.ThrowsAny<Xunit.Sdk.XunitException>(() => UserTap(back));
        }

        /// <summary>A file of its own for a test to hand the code.</summary>
        protected static string TempFile(string name)
        {
            var dir = Path.Combine(Path.GetTempPath(), "cyvavio-tests", System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }
    }

    /// <summary>
    /// The app's dispatcher as the engine sees it: what the app queued for the engine, and the
    /// engine's replies handed in, packed and read back as its ReceiveMessages reads them.
    /// </summary>
    public class EngineSide : ExternalInterfaceMessageDispatcher
    {
        public List<ToEngineMessage> Sent { get { return _messages; } }

        // What the app's frames have handed on to the engine (the dispatcher's Update empties Sent).
        readonly List<ToEngineMessage> _handedOn = new List<ToEngineMessage>();

        /// <summary>All that the app sent during the test, also what its frames have handed on to the engine.</summary>
        public IEnumerable<ToEngineMessage> AllSent { get { return _handedOn.Concat(_messages); } }

        public override void Update()
        {
            _handedOn.AddRange(_messages);
            base.Update();
        }

        public void Deliver(FromEngineMessage message)
        {
            var stream = new MemoryStream();
            message.Pack(stream);
            stream.Position = 0;
            var received = new FromEngineMessage();
            received.Unpack(stream);
            DispatchMessage(received);
        }
    }

    /// <summary>A test whose app dispatcher is the engine's side, put back after the test.</summary>
    public abstract class EngineTest : PlayerTest, System.IDisposable
    {
        readonly ExternalInterfaceMessageDispatcher _appDispatcher = ExternalInterfaceMessageDispatcher.Dispatcher;
        protected readonly EngineSide _engine = new EngineSide();

        protected EngineTest()
        {
            ExternalInterfaceMessageDispatcher.Dispatcher = _engine;
            new GameObject("Engine").AddComponent<StartAnswers>().Engine = _engine;
        }

        /// <summary>
        /// The engine answering the app's start requests (its tables) from the player's start data, a frame later:
        /// the first request of each, as the start sends them; a test that asks again hands in its own answer.
        /// </summary>
        class StartAnswers : MonoBehaviour
        {
            public EngineSide Engine;
            readonly HashSet<ToEngineMessage.Tag> _answered = new HashSet<ToEngineMessage.Tag>();

            void Update()
            {
                foreach (var request in Engine.Sent.ToArray())
                {
                    if (!_answered.Add(request.GetTag())) continue;
                    foreach (var answer in UnityPlayer.Player.AnswerTo(request))
                        Engine.Deliver(answer);
                }
            }
        }

        /// <summary>The engine's missions (its answer to requestMissions, which it also sends as it starts), once the
        /// app's profile service is up (one other than the one the test saw before the start), frames run meanwhile as the
        /// player runs them: the start data's campaign commanders (those with a display order), and the commander 0 that a name the engine wasn't given gets,
        /// not faced yet.</summary>
        protected void EngineNoStarsYet(object profileServiceBeforeTheStart = null)
        {
            Assert.True(FrameLoop.RunUntil(() => { UnityPlayer.Player.ReportEngineState(); return Cyvavio.ApplicationServices.ProfileService != null && Cyvavio.ApplicationServices.ProfileService != profileServiceBeforeTheStart; }, 3600));
            _engine.Deliver(new FromEngineMessage { localPlayerCommanderStars = new LocalPlayerCommanderStars(0, (byte)ECommanderStarType.eCST_Invalid, 0) });
            foreach (var answer in UnityPlayer.Player.AnswerTo(new ToEngineMessage { requestMissions = new CLAD.Void() }))
                _engine.Deliver(answer);
        }

        public void Dispose() { ExternalInterfaceMessageDispatcher.Dispatcher = _appDispatcher; }

        /// <summary>The engine's game types, as it answers the app's request: those given, then the other modes the
        /// app's mode list shows (time trial, king of the hill, takeover) where not given.</summary>
        internal static void GameTypesFromTheEngine(EngineSide engine, params Meta.GameDefinition[] given)
        {
            GameType.RefreshGameTypes();
            var others = new[] { new Meta.GameDefinition(38, 1, "gameMode.timeTrial", "laps", new string[0], new[] { 3, 5 }),
                new Meta.GameDefinition(43, 2, "gameMode.kingOfTheHill", "points", new string[0], new[] { 50, 100 }),
                new Meta.GameDefinition(14, 2, "gameMode.takeover", "points", new string[0], new[] { 10, 20 }) }
                .Where(o => given.All(g => g.gameTypeId != o.gameTypeId));
            engine.Deliver(new FromEngineMessage { updateGameTypes = new Meta.UpdateGameTypes(given.Concat(others).ToArray()) });
        }
    }
}
