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
    public class StartTests : PlayerTest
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
}
