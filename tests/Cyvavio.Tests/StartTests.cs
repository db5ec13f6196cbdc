using System.Linq;
using Cyvavio.Util.CyvavioLab;
using UnityEngine;
using Xunit;
using Engine = Cyvavio.DriveEngine.DriveEngine;

namespace Cyvavio.Tests
{
    /// <summary>
    /// The start, as far as it builds: AppLoadingView's steps after the plug-in check — the engine comes up,
    /// its data load settles when the engine leaves Loading, then LoadServices makes the services over
    /// frames. (AppLoadingView itself waits for ProfileService to build.)
    /// </summary>
    public class StartTests : EngineTest
    {
        [Fact]
        public void EngineDataThenServicesThenSettingsLoad()
        {
            Assert.True(Engine.IsPluginAvailable());
            Engine.Destroy();
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.None);
            DriveEngineContext.Initialize();
            var context = DriveEngineContext.sInstance;
            context.InitializeDriveEngine();

            var request = context.LoadDriveEngineDataAsync();
            FrameLoop.Run(30);
            // The engine stand-in reports no state of its own, so the load waits.
            Assert.Equal(LoadDataAsyncRequest.States.Pending, request.State);

            // The engine reports its state as it loads its data.
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.Loading);
            Assert.Equal(LoadDataAsyncRequest.States.InProgress, request.State);
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.LoadInit);
            Assert.Equal(LoadDataAsyncRequest.States.InProgress, request.State);
            FrameLoop.Step();
            Assert.Equal(LoadDataAsyncRequest.States.Success, request.State);
            FrameLoop.Step();
            Assert.True(context.IsDriveEngineLoaded);

            var services = context.LoadServices();
            Assert.Equal(LoadDataAsyncRequest.States.InProgress, services.State);
            Assert.True(FrameLoop.RunUntil(() => services.State == LoadDataAsyncRequest.States.Success, 100));
            Assert.Equal(1.0f, services.Progress);
            Assert.True(ApplicationServices.HasLoaded);
            Assert.NotNull(ApplicationServices.AccountService);
            Assert.NotNull(ApplicationServices.EmotionService);
            Assert.NotNull(ApplicationServices.QuestService);
            Assert.NotNull(ApplicationServices.StoreService);

            context.LoadAppSettings();
            Assert.False(DriveEngineContext.CachedAreNativeDevFeaturesEnabled());
        }

        [Fact]
        public void LoadingScreenGoesThroughTheServicesAndTheRootStoryboardToHome()
        {
            Engine.Destroy();
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.None);
            Assert.NotNull(UnityPlayer.Player.Boot());
            // The engine reports its state as it loads (the player does this for it), each frame.
            Assert.True(FrameLoop.RunUntil(() => { UnityPlayer.Player.ReportEngineState(); return UnityPlayer.Player.HomeReached(); }, 3600));

            Assert.Equal("RootUI_Scene", UnityPlayer.Player.LoadedScene);
            Assert.True(ApplicationServices.HasLoaded);
            // Home was made by the root storyboard from its node, by the player's own code.
            var home = Object.FindObjectsOfType(UnityPlayer.Player.FindType("Home_ViewController"))
                .OfType<Cyvavio.Core.UI.Navigation.ViewController>().Single(vc => vc.isActiveAndEnabled);
            Assert.Equal("Home", home.StoryboardIdentifier);
            Assert.Equal("Root_Storyboard", home.NavigationController.GetType().Name);
            Assert.Same(home, home.NavigationController.VisibleViewController());
        }

        [Fact]
        public void EngineLeavingLoadingForALowerStateFailsTheLoad()
        {
            Engine.Destroy();
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.None);
            Engine.Initialize();
            var request = Engine.LoadDataAsync();
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.Loading);
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.Error);
            FrameLoop.Step();
            Assert.Equal(LoadDataAsyncRequest.States.Fail, request.State);
        }
    }

    /// <summary>The player's start as a new user's: the engine answers it from its start data (the player's own answer code).</summary>
    public class EngineStartTests : PlayerTest, System.IDisposable
    {
        readonly System.Collections.Generic.List<string> _exceptions = new System.Collections.Generic.List<string>();

        public EngineStartTests() { Application.logMessageReceived += Logged; }

        void Logged(string message, string stack, LogType type) { if (type == LogType.Exception) _exceptions.Add(message); }

        [Fact]
        public void TheStartAsksForTheEnginesTablesKeepsThemAndHomesCoinShopOpens()
        {
            Engine.Destroy();
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.None);
            Assert.NotNull(UnityPlayer.Player.Boot());
            System.Func<bool> frame = () => { UnityPlayer.Player.ReportEngineState(); UnityPlayer.Player.AnswerEngine(); return UnityPlayer.Player.HomeReached(); };
            Assert.True(FrameLoop.RunUntil(frame, 3600));

            // The engine's toggles and the tables the start asked for are kept: the shipped campaign's mission
            // is against the engine's commander, in its race mode.
            Assert.True(ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Campaign_Refactor));
            Assert.False(ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Navigation_System));
            var mission = CampaignData.CurrentCampaign.GetMissionWithIndex(0);
            Assert.Equal(new[] { "crashbot", "Race" }, new[] { mission.Commander.Name, mission.GameType.Name });
            Assert.Equal(MG.VehicleClass.Truck, Cyvavio.Models.Vehicle.GetVehicleType(Cyvavio.Models.VehiclePool.MODEL_ID_FREEWHEEL).vehicleClass);

            // Home's coin shop asks for the next mission's commander's shop.
            var root = SceneDirector.Instance.RootNavigationController;
            root.VisibleViewController().transform.Find("_CoinShopButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            FrameLoop.Run(60);
            Assert.IsType<ItemShop_ViewController>(root.VisibleViewController());
            Assert.Empty(_exceptions);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Logged;
            Engine.Destroy(); // the engine's commanders go with it
        }
    }
}
