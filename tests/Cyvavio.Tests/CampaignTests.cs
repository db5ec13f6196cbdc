using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.ExternalInterface;
using EngineMetaGame = Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    public class CampaignTests : EngineTest
    {
        public CampaignTests()
        {
            // A fresh run of ScenarioService: its reply handler subscribes to this dispatcher.
            ScenarioService.ScenarioListUpdated = null;
            typeof(ScenarioService).TypeInitializer.Invoke(null, null);
        }

        ScenarioView OpenScenarioView()
        {
            var presenter = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/View 1_Design")).GetComponent<ViewController>();
            var view = (ScenarioView)presenter.PresentModalViewController(Resources.Load<GameObject>("UIPrefabs/Dev/ScenarioView"));
            FrameLoop.Run(30);
            return view;
        }

        [Fact]
        public void ScenarioListComesFromTheEngineAndAPickedRowIsLoaded()
        {
            var view = OpenScenarioView();
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestScenarioList);

            _engine.Deliver(new FromEngineMessage { updateGameScenarioListCallback = new ScenarioList(new[] { "oval-3cars", "figure8" }) });
            var list = view.GetComponentInChildren<ListView>();
            Assert.Equal(2, list.Count);
            var row = (ScenarioListViewCell)list.Get(1);
            Assert.Equal("figure8", row.ScenarioText.text);

            UserTap(row.CellButton);
            var load = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.loadScenario);
            Assert.Equal("figure8", load.loadScenario.filename);
            FrameLoop.Run(60);
            Assert.True(view == null); // dismissed
        }

        [Fact]
        public void ScenarioNameWithASpaceIsNotSavedAndAPlainOneIs()
        {
            var view = OpenScenarioView();
            var name = view.GetComponentsInChildren<UnityEngine.UI.InputField>(true).Single();
            var buttons = view.GetComponentsInChildren<UnityEngine.UI.Button>(true);
            var save = buttons.Single(b => b.name == "SaveButton");

            name.text = "my scenario";
            UserTap(save);
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.saveScenario);

            name.text = "my-scenario+2";
            UserTap(save);
            Assert.Equal("my-scenario+2", _engine.Sent.Single(m => m.GetTag() == ToEngineMessage.Tag.saveScenario).saveScenario.filename);
        }

        [Fact]
        public void CutscenesParseTheirLinesInOrderWithTheSpeakingSide()
        {
            CutsceneData_Prototype.ParseJson(new JSONObject(
                "[{\"id\":\"intro\",\"lines\":[" +
                "{\"display_order\":1,\"left_speaker\":\"kyle\",\"right_speaker\":\"ace\",\"text_localized\":\"cutscene.intro.1\",\"vo_event\":\"vo_1\",\"speaker_source\":\"left\"}," +
                "{\"display_order\":2,\"left_speaker\":\"kyle\",\"right_speaker\":\"ace\",\"text_localized\":\"cutscene.intro.2\",\"vo_event\":\"vo_2\",\"speaker_source\":\"right\"}]}]"));

            var intro = CutsceneData_Prototype.CutsceneWithId("intro");
            Assert.Equal(new[] { "cutscene.intro.1", "cutscene.intro.2" }, intro.lines.Select(l => l.text));
            Assert.Equal(CutsceneLine.SpeakerSourceDirection.RIGHT, intro.lines[1].speakerSource);
            Assert.Null(CutsceneData_Prototype.CutsceneWithId("outro"));
        }
    }

    /// <summary>The campaign data the app loads; apart from CampaignTests, whose constructor restarts the scenario service.</summary>
    public class CampaignDataTests : EngineTest
    {
        static string Mission(string id, string gameType, int limit, string unlockedBy)
        {
            return "{\"id\":\"" + id + "\",\"opponent\":\"crashbot\",\"game_type\":\"" + gameType + "\",\"cutscene\":\"\",\"mission_select_scroll_pos\":0.5," +
                "\"game_limit\":" + limit + ",\"require_for_unlock\":[" + unlockedBy + "]}";
        }

        // The game types come from the engine, as the app asks for them; the engine's commander 0, the id the
        // engine stand-in gives a commander name it was not given.
        void EngineGameTypesAndCommander()
        {
            CommanderType.SetCommanderType(new CommanderType(new EngineMetaGame.Commander()));
            GameType.RefreshGameTypes();
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestGameTypeUpdateAll);
            _engine.Deliver(new FromEngineMessage { updateGameTypes = new EngineMetaGame.UpdateGameTypes(new[] {
                new EngineMetaGame.GameDefinition(6, 2, "Race", "laps", new string[0], new int[0]),
                new EngineMetaGame.GameDefinition(1, 2, "Battle", "points", new string[0], new int[0]),
                new EngineMetaGame.GameDefinition(16, 2, "CrashCourse", "laps", new string[0], new int[0]) }) });
        }

        [Fact]
        public void CampaignDataLoadsMissionsWithTheEngineGameTypesTheirUnlocksBranchesAndChapters()
        {
            EngineGameTypesAndCommander();
            try
            {
                // m4 needs m2 and m3, so those two are a branch.
                var campaign = CampaignData.ParseJson(
                    new JSONObject("[" + Mission("m1", "race", 3, "") + "," + Mission("m2", "battle", 10, "\"m1\"") + "," +
                        Mission("m3", "race", 3, "\"m1\"") + "," + Mission("m4", "battle", 20, "\"m2\",\"m3\"") + "]"),
                    new JSONObject("[{\"id\":\"act one\",\"image_key\":\"a1\",\"tint\":\"#FF0000\",\"missions\":[\"m1\",\"m2\"]}," +
                        "{\"id\":\"act two\",\"image_key\":\"a2\",\"tint\":\"#00FF00\",\"missions\":[\"m3\",\"m4\"]}]"));
                CampaignData.CurrentCampaign = campaign;
                var missions = campaign.GetAllMissions();
                Assert.Equal(new[] { "m1", "m2", "m3", "m4" }, missions.Select(m => m.MissionId));
                Assert.Equal("Battle", missions[1].GameType.Name);
                Assert.Equal(10u, missions[1].GamePoints);
                Assert.Same(missions[0], Assert.Single(missions[1].UnlockedByMission));
                Assert.Equal(new[] { false, true, false, false }, missions.Select(m => m.IsInBranchWithNext));
                Assert.Equal(new[] { false, false, true, false }, missions.Select(m => m.IsInBranchWithPrev));
                Assert.Equal(new[] { "ACT ONE", "ACT TWO" }, campaign.GetAllChapters().Select(c => c.Name));
                Assert.Equal(1, missions[2].Chapter);
                Assert.True(missions[2].IsFirstInChapter && missions[3].IsLastInChapter && !missions[2].IsLastInChapter);
                Assert.Null(campaign.GetMissionWithIndex(4));
            }
            finally
            {
                GameType.GetGameTypes().Clear(); // the tables as a fresh run has them, for the tests after
                CommanderType.GetCommanderTypes().Clear();
                CampaignData.CurrentCampaign = null;
            }
        }

        [Fact]
        public void AMissionStaysLockedUntilTheMissionItNeedsHasStarsFromTheEngine()
        {
            InitializeServices();
            EngineGameTypesAndCommander();
            try
            {
                CampaignData.CurrentCampaign = CampaignData.ParseJson(
                    new JSONObject("[" + Mission("m1", "race", 3, "") + "," + Mission("m2", "battle", 10, "\"m1\"") + "]"), new JSONObject("[]"));
                var missions = new MissionUserData(CampaignData.CurrentCampaign.GetAllMissions());
                Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestMissions);

                EngineNoStarsYet();
                Assert.Equal(MissionState.Unlocked, missions.GetMissionState("m1"));
                Assert.Equal(MissionState.Locked, missions.GetMissionState("m2"));
                Assert.Equal("m1", missions.NextMissionId);

                var crashbot = (ushort)CampaignData.CurrentCampaign.GetMissionWithIndex(0).Commander.CommanderId; // as the engine names it
                _engine.Deliver(new FromEngineMessage { localPlayerCommanderStars = new LocalPlayerCommanderStars(crashbot, (byte)ECommanderStarType.eCST_2, 1) });
                Assert.Equal(MissionState.Completed, missions.GetMissionState("m1"));
                Assert.NotEqual(MissionState.Locked, missions.GetMissionState("m2"));
                Assert.Equal(2u, ApplicationServices.ProfileService.GetLocalProfile().GetStarsEarned(crashbot));
                Assert.Equal(MissionState.Unknown, missions.GetMissionState("m9"));
            }
            finally
            {
                GameType.GetGameTypes().Clear();
                CommanderType.GetCommanderTypes().Clear();
                CampaignData.CurrentCampaign = null;
            }
        }
        [Fact]
        public void TheShippedCampaignFilesLoadIntoTheLocalProfileAndTheTrainingModulesCrashCourseTakesTheCampaignsPlace()
        {
            InitializeServices();
            EngineGameTypesAndCommander();
            try
            {
                LoadCampaignData.LoadData(); // basestation/config/campaign/*.json as the app ships them
                EngineNoStarsYet();
                var missions = CampaignData.CurrentCampaign.GetAllMissions();
                Assert.Equal(new[] { "Race", "Race" }, missions.Select(m => m.GameType.Name));
                var profile = ApplicationServices.ProfileService.GetLocalProfile();
                Assert.Equal(missions, profile.Chapters.Select(c => Assert.Single(c.Missions))); // a chapter each
                Assert.Same(missions[0], Assert.Single(missions[1].UnlockedByMission));
                Assert.Equal(MissionState.Locked, profile.MissionData.GetMissionState(missions[1].MissionId));
                Assert.Equal(0, profile.MissionData.NextMissionIndex);
                Assert.Empty(CutsceneData_Prototype.Cutscenes);
                Assert.All(missions, m => Assert.NotNull(Overlay_Data.GetScene(m.cutsceneId))); // each mission's cutscene is shipped

                // The engine's feature toggles turn the training module on: its crash course campaign and overlays.
                ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Training_Module, true);
                LoadCampaignData.LoadData();
                var crashCourse = CampaignData.CurrentCampaign.GetMissionWithIndex(0);
                Assert.Equal("CrashCourse", crashCourse.GameType.Name);
                Assert.NotNull(Overlay_Data.GetScene(crashCourse.cutsceneId));
                Assert.Equal(2, profile.Chapters.Count);
            }
            finally
            {
                ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Training_Module, false);
                GameType.GetGameTypes().Clear();
                CommanderType.GetCommanderTypes().Clear();
                CampaignData.CurrentCampaign = null;
            }
        }
    }

    /// <summary>The campaign save in the profile; apart from CampaignTests, whose constructor restarts the scenario service.</summary>
    public class CampaignSaveTests : PlayerTest
    {
        [Fact]
        public void StarsSetOnAMissionGoIntoTheProfileCampaignSaveAndComeBackFromItsBytes()
        {
            // The profile's campaign save as the engine keeps it: mission 14 of chapter "ch1" has one task done.
            var saved = new CampaignProfileData { campaignSaveData = new[] { new CampaignSaveData { campaignId = "main", chapters = new[] {
                new CampaignChapterData { chapterId = "ch1", missions = new[] { new CampaignMissionData { missionId = "14", completedTasks = new[] { "win" } } } } } } } };

            // As the campaign screen's star cheat does: the save as a tree, two stars for mission 15, back to the saved form.
            var tree = CampaignProfileData.GetMutable(saved);
            var chapter = tree.CampaignSaveData["main"].CampaignChapters["ch1"];
            chapter.CampaignMissions["14"].CompletedTasks.Add("no_damage");
            var mission = new MutableCampaignMission();
            mission.CompletedTasks.AddRange(new[] { "win", "first_place" });
            chapter.CampaignMissions["15"] = mission;
            var bytes = new MemoryStream();
            CampaignProfileData.GetClad(tree).Pack(bytes);
            bytes.Position = 0;

            var back = CampaignProfileData.GetMutable(new CampaignProfileData(bytes)).CampaignSaveData["main"].CampaignChapters["ch1"];
            Assert.Equal(new[] { "win", "no_damage" }, back.CampaignMissions["14"].CompletedTasks);
            Assert.Equal(new[] { "win", "first_place" }, back.CampaignMissions["15"].CompletedTasks);
            Assert.Equal(new[] { "win" }, saved.campaignSaveData[0].chapters[0].missions[0].completedTasks); // the tree held copies
        }
    }
}

namespace Cyvavio.Tests
{
    /// <summary>The campaign's screens, on a campaign of two chapters loaded into the profile.</summary>
    public class CampaignScreenTests : EngineTest, System.IDisposable
    {
        static string Mission(string id, string unlockedBy)
        {
            return "{\"id\":\"" + id + "\",\"opponent\":\"crashbot\",\"game_type\":\"race\",\"cutscene\":\"" + id + "_story\",\"mission_select_scroll_pos\":0.5," +
                "\"game_limit\":3,\"require_for_unlock\":[" + unlockedBy + "]}";
        }

        // The services as the start makes them; the engine's game types and its commander (0, the id the engine
        // stand-in gives a name it was not given), no stars yet; then the campaign into the profile as LoadCampaignData does it.
        protected void CampaignLoaded()
        {
            Cyvavio.Core.UI.Components.ThemeSystem.Create(); // images are picked through the theme's cache
            new GameObject("ResourceCache").AddComponent<ResourceCache>(); // the boot scene's cache
            DriveEngineContext.Initialize();
            var request = DriveEngineContext.sInstance.LoadServices();
            Assert.True(FrameLoop.RunUntil(() => request.State == LoadDataAsyncRequest.States.Success, 100));
            CampaignHomeTest.RaceSkullAndCrashbotFromTheEngine(_engine, new int[0]);
            EngineNoStarsYet();

            LoadCampaignData.LoadData(); // the shipped cutscenes and overlays
            CampaignData.CurrentCampaign = CampaignData.ParseJson(new JSONObject("[" + Mission("mission_1", "") + "," + Mission("mission_2", "\"mission_1\"") + "]"), // their shipped cutscenes
                new JSONObject("[{\"id\":\"act one\",\"image_key\":\"a1\",\"tint\":\"#FF0000\",\"missions\":[\"mission_1\"]},{\"id\":\"act two\",\"image_key\":\"a2\",\"tint\":\"#00FF00\",\"missions\":[\"mission_2\"]}]"));
            var profile = ApplicationServices.ProfileService.GetLocalProfile();
            profile.MissionData = new MissionUserData(CampaignData.CurrentCampaign.GetAllMissions());
            profile.Chapters = CampaignData.CurrentCampaign.GetAllChapters();
        }

        // The chapter select storyboard, as the tournament storyboard pushes it; its screens send their requests through
        // GameManager's request director, started on the navigation as the scene's SceneDirector does.
        protected static ChapterSelect_Storyboard OpenChapterSelect()
        {
            var storyboard = PrefabLoader.Instance.InstantiatePrefab("ChapterSelect_Storyboard_OD").GetComponent<ChapterSelect_Storyboard>();
            GameManager.NavigationController = storyboard;
            GameManager.RequestDirector = new RequestDirector();
            GameManager.RequestDirector.Initialize();
            FrameLoop.Run(30);
            return storyboard;
        }

        // On the first visit the chapters wait for the next mission's cutscene, which opens a second in: its Next ends it.
        protected static void CutsceneWatched()
        {
            var overlays = SceneDirector.Instance.OverlayDirector;
            Assert.True(FrameLoop.RunUntil(() => overlays.CurrentOverlay != null, 60));
            UserTap(overlays.CurrentOverlay.NextButton);
            FrameLoop.Step();
        }

        public new void Dispose()
        {
            GameManager.NavigationController = null;
            GameManager.RequestDirector = null;
            GameType.GetGameTypes().Clear();
            CommanderType.GetCommanderTypes().Clear();
            CampaignData.CurrentCampaign = null;
            CampaignData.CutscenesDisplayed.Clear();
            base.Dispose();
        }

        [Fact]
        public void ChapterSelectOpensTheReachedChapterKeepsTheNextOneLockedAndAPickedChapterListsItsMissions()
        {
            CampaignLoaded();
            var storyboard = OpenChapterSelect();
            var chapters = Assert.IsType<ChapterSelectVC>(storyboard.VisibleViewController());
            var cells = chapters.GetComponentsInChildren<ChapterSelectCell>();
            Assert.Equal(new[] { "MISSIONSELECT.CHAPTER ACT ONE", "MISSIONSELECT.CHAPTER ACT TWO" }, cells.Select(c => c.ChapterSelectLabel.text));
            Assert.Equal(new[] { "0/3", "0/3" }, cells.Select(c => c.StarsCount.text));
            Assert.False(cells[1].CellButton.interactable); // mission_2 needs mission_1 won first
            Assert.False(cells[0].CellButton.interactable); // until the cutscene is watched

            CutsceneWatched();
            UserTap(cells[0].CellButton);
            FrameLoop.Run(60);
            var missions = Assert.IsType<ChapterMissionSelectVC>(storyboard.VisibleViewController());
            var cell = Assert.Single(missions.GetComponentsInChildren<MissionSelectCommanderCell>());
            Assert.Equal("mission_1", cell.Mission.MissionId);
            Assert.Same(cell.Mission, missions.SelectedMission);
        }

        [Fact]
        public void AMissionsGameEndOpensTheTournamentResults()
        {
            CampaignLoaded();
            _engine.Deliver(PlayTests.NewPlayer(0, Cyvavio.DriveEngine.GamePlayerType.Host, 0));
            _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(9, 5000, 6, 4000, 6000, 3, 1200, 0, 4) });
            var update = PlayTests.LobbyUpdate(6, (0, 0, Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady));
            update.gameLobbyUpdate.vehicleIds = new[] { 9UL << 32 | 1 };
            _engine.Deliver(update);
            // The tournament opens on its chapter select; the picked chapter's mission, its lobby configured, pushes its game,
            // opened on its gamepad.
            var tournament = PrefabLoader.Instance.InstantiatePrefab("Tournament_Storyboard_OD").GetComponent<Tournament_Storyboard>();
            GameManager.NavigationController = tournament;
            GameManager.RequestDirector = new RequestDirector();
            GameManager.RequestDirector.Initialize();
            FrameLoop.Run(30);
            var storyboard = Assert.IsType<ChapterSelect_Storyboard>(tournament.VisibleViewController());
            CutsceneWatched();
            UserTap(storyboard.GetComponentInChildren<ChapterSelectCell>().CellButton);
            FrameLoop.Run(60);
            var missions = Assert.IsType<ChapterMissionSelectVC>(storyboard.VisibleViewController());
            ApplicationServices.GameConfig = GameConfig.GetGameConfigForMission(missions.SelectedMission);
            storyboard.OnNavigationSegue += segue => (segue.DestinationViewController as GameV2_Storyboard)?.SetAlternativeInitalNode("GamePad");
            missions.PerformSegueWithIdentifier("ChallengeV2_Push");
            FrameLoop.Run(30);
            var game = Assert.IsType<GameV2_Storyboard>(storyboard.VisibleViewController());
            Assert.NotNull(game.VisibleViewController().GetComponentInChildren<sb_BaseGamepad_View>());

            // The engine ends the game: the player's result, then the normal end.
            _engine.Deliver(new FromEngineMessage { gameCompleted = PlayTests.Finished(0, 0, 25) });
            _engine.Deliver(new FromEngineMessage { gameEndStateUpdated = new GameEndStateUpdated(GameEndState.GameEndStateNormal) });
            FrameLoop.Run(60);
            var results = Assert.IsType<GameResults_Storyboard>(tournament.VisibleViewController());

            // Past the versus and the medals, the results' share shows the coming-soon screen.
            UserTap(Assert.IsType<ResultVersus_ViewController>(results.VisibleViewController()).GetComponentInChildren<UnityEngine.UI.Button>()); // Continue
            Assert.True(FrameLoop.RunUntil(() => results.VisibleViewController() is Results_ViewController, 900));
            FrameLoop.Run(30);
            UserTap((UnityEngine.UI.Button)typeof(Results_ViewController).GetField("ShareButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(results.VisibleViewController()));
            FrameLoop.Run(60);
            Assert.IsType<ComingSoon_VC_OD>(results.VisibleViewController());
        }

        [Fact]
        public void StarsTheEngineReportsShowOnTheChapterAndOnTheMissionsStarsWhosePickedStarTellsItsObjective()
        {
            CampaignLoaded();
            _engine.Deliver(new FromEngineMessage { localPlayerCommanderStars = new LocalPlayerCommanderStars(0, (byte)ECommanderStarType.eCST_2, 1) });
            var storyboard = OpenChapterSelect();
            var chapters = storyboard.VisibleViewController().GetComponentsInChildren<ChapterSelectCell>();
            Assert.Equal("2/3", chapters[0].StarsCount.text);
            Assert.True(chapters[1].CellButton.interactable); // mission_1 won: mission_2's chapter opens

            UserTap(chapters[0].CellButton);
            FrameLoop.Run(60);
            var missions = Assert.IsType<ChapterMissionSelectVC>(storyboard.VisibleViewController());
            var stars = missions.GetComponentInChildren<StarsEarnedComponent>();
            var images = stars.GetComponentsInChildren<OverdriveImage>();
            Assert.Equal(new[] { "Earned", "Earned", "Unearned" }, images.Select(i => i.sprite.name));
            Assert.Equal(2, stars.SelectedIndex); // the next star to earn
            var objective = missions.transform.Find("_StarObjectiveText").GetComponent<UnityEngine.UI.Text>();
            Assert.Equal("star_desc_lapped", objective.text);

            UserTap(images[0].GetComponent<UnityEngine.UI.Button>());
            Assert.Equal(0, stars.SelectedIndex);
            Assert.Equal("star_desc_wingame", objective.text);
        }

        [Fact]
        public void TheMissionsInfoButtonShowsItsCommandersDetailAndTellsTheEngineTheObjectivesInfoWasOpened()
        {
            CampaignLoaded();
            var storyboard = OpenChapterSelect();
            CutsceneWatched();
            UserTap(storyboard.VisibleViewController().GetComponentsInChildren<ChapterSelectCell>()[0].CellButton);
            FrameLoop.Run(60);
            var missions = Assert.IsType<ChapterMissionSelectVC>(storyboard.VisibleViewController());

            UserTap(missions.transform.Find("_InfoButton").GetComponent<Cyvavio.UI.OverdriveButton>());
            FrameLoop.Run(30);
            var detail = missions.GetComponentInChildren<MissionDetailModal_VC>();
            Assert.Same(missions, detail.PresentingViewController);
            Assert.Equal("Crashbot", detail.transform.Find("_Title").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("commander.crashbot.description", detail.transform.Find("_DescriptionText").GetComponent<UnityEngine.UI.Text>().text);
            var raised = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.raiseDirectedTaskEvent).raiseDirectedTaskEvent.eventData;
            Assert.Equal(DirectedTaskPrimaryType.UIInteractionCompleted, raised.primaryEvent.primaryType);
            Assert.Equal((ushort)DirectedTaskUIInteractionType.ObjectivesInfoModal, raised.primaryEvent.primaryData);

            UserTap(detail.transform.Find("_BackButton").GetComponent<Cyvavio.UI.OverdriveButton>());
            FrameLoop.Run(30);
            Assert.True(detail == null);
            Assert.Same(missions, storyboard.VisibleViewController());
        }

        [Fact]
        public void ACompletedDirectedTaskIsCelebratedOverTheMissionsUntilItsDismissIsTapped()
        {
            CampaignLoaded();
            var storyboard = OpenChapterSelect();
            // The engine's directed tasks: one active, then reported done.
            var task = new DirectedTaskContainer(501, new DirectedTaskEvent(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.TestPrimaryEvent, 0), new DirectedTaskEventModifier[0]),
                DirectedTaskStatus.Active, 0, 50, "task.win.title", "task.win.body");
            _engine.Deliver(new FromEngineMessage { directedTaskDataSync = new DirectedTaskDataSync(new[] { task }, 0) });

            // As a screen showing tasks does on the engine's completion: the celebration on its navigation.
            var service = ApplicationServices.DirectedTaskService;
            service.ShowCelebrationModal(storyboard, 502); // no such task: nothing
            Assert.Null(storyboard.ModalView);
            service.ShowCelebrationModal(storyboard, 501);
            Assert.Equal("unlock_celebration_modal", storyboard.Modal);
            FrameLoop.Run(30);
            var celebration = storyboard.ModalView.GetComponentInChildren<CelebrationDirectedTaskView>();
            var card = celebration.GetComponentInChildren<DirectedTaskController>();
            Assert.Equal(DirectedTaskStatus.CompletedNotClaimed, Assert.Single(service.DirectedTasks).status);
            Assert.Equal("task.win.title", card.transform.Find("_TitleText").GetComponent<UnityEngine.UI.Text>().text);

            FrameLoop.Run(300); // a task's celebration stays until tapped
            Assert.Equal("unlock_celebration_modal", storyboard.Modal);
            UserTap(celebration.GetComponentsInChildren<Cyvavio.UI.OverdriveButton>(true).Single(b => b.name == "_DismissButton"));
            FrameLoop.Run(30);
            Assert.Null(storyboard.ModalView);
            Assert.Equal("", storyboard.Modal);
            Assert.True(celebration == null); // faded out and gone
        }
    }
}

namespace Cyvavio.Tests
{
    /// <summary>The app started by the player to Home with the engine's campaign data.</summary>
    public abstract class CampaignHomeTest : EngineTest, System.IDisposable
    {
        readonly string _appData = Application.persistentDataPath;

        // The engine's game types, the commander's car and its commander 0; then the app from its boot scene to Home, which loads the shipped campaign.
        protected Home_ViewController BootToHome() { return BootToHome<Home_ViewController>(); }

        // The engine's game types (race with these goals, battle), the commander's preferred car and the commander 0.
        internal static void RaceSkullAndCrashbotFromTheEngine(EngineSide engine, int[] raceGoals)
        {
            GameTypesFromTheEngine(engine, new EngineMetaGame.GameDefinition(6, 2, "Race", "laps", new string[0], raceGoals),
                new EngineMetaGame.GameDefinition(1, 2, "Battle", "points", new string[0], new int[0]));
            Cyvavio.Models.Vehicle.RefreshVehicleTypes();
            engine.Deliver(new FromEngineMessage { updateVehicleTypes = new EngineMetaGame.UpdateVehicleTypes(new[] {
                new EngineMetaGame.VehicleType(9, "skull", "Skull", "vehicle_9", "", MG.VehicleClass.Car) }) });
            CommanderType.RefreshCommanderTypes();
            var stars = new[] { new EngineMetaGame.CommanderStar(10, "star_desc_wingame"), new EngineMetaGame.CommanderStar(10, "star_desc_no_deaths"), new EngineMetaGame.CommanderStar(10, "star_desc_lapped") };
            engine.Deliver(new FromEngineMessage { updateCommanderInfoCallback = new EngineMetaGame.UpdateCommanderInfo(new[] {
                new EngineMetaGame.Commander(0, 1, 1, 9, 6, 3, 0, true, "Crashbot", "Crashbot", "", "commander.crashbot.description", "", new[] { "", "", "", "" }, "",
                    stars, new string[0], new EngineMetaGame.DrivingLicenseCategory[0], 0, 1) }) });
        }

        // The same start to the Home whose view controller is T (sb_Home_ViewController where the engine's feature
        // toggles turn the second navigation system on).
        protected T BootToHome<T>() where T : Behaviour
        {
            RaceSkullAndCrashbotFromTheEngine(_engine, new[] { 3, 5, 10 });

            // Once the engine has loaded, its feature toggles turn the refactored campaign on: the campaign service loads it.
            var before = ApplicationServices.CampaignService;
            BootPlayer();
            bool toggled = false;
            Assert.True(FrameLoop.RunUntil(() => { UnityPlayer.Player.ReportEngineState();
                if (!toggled && ApplicationServices.DriveEngineState == ApplicationServices.RushHourState.LoadInit)
                    _engine.Deliver(RefactoredCampaignOn(toggled = true));
                return ApplicationServices.CampaignService != before; }, 3600));
            // The engine answers the campaign service's request for the profile's campaign save: a new profile's, empty.
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestCampaignProfileDataMessage);
            _engine.Deliver(new FromEngineMessage { requestCampaignProfileDataCallback = new CampaignProfileDataMessage(new CampaignProfileData(new CampaignSaveData[0])) });
            EngineNoStarsYet();
            foreach (var vehicle in UnityPlayer.Player.StartMessages("vehicleDataUpdated"))
                _engine.Deliver(vehicle); // the new profile's data of each vehicle model, as the engine sends it (the waffle menu's garage badge reads the trucks')
            T home = null;
            Assert.True(FrameLoop.RunUntil(() => { UnityPlayer.Player.ReportEngineState(); home = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(vc => vc.isActiveAndEnabled); return home != null; }, 3600));
            return home;
        }

        /// <summary>The engine's feature toggles with the refactored campaign on (or off).</summary>
        internal static FromEngineMessage RefactoredCampaignOn(bool on)
        {
            return new FromEngineMessage { featureToggles = new FeatureToggles(new[] { new FeatureToggle("Campaign_Refactor", on) }) };
        }

        /// <summary>The engine's tournament lobby: its goal, the players in their slots, each with a connected Skull.</summary>
        internal static FromEngineMessage TournamentLobby(uint goal, ulong gameId, params (byte, byte, Cyvavio.DriveEngine.GameService.ClientLobbyState)[] players)
        {
            var update = PlayTests.LobbyUpdate(6, players);
            update.gameLobbyUpdate.valueToReach = goal;
            update.gameLobbyUpdate.gameId = gameId;
            update.gameLobbyUpdate.lobbyType = Cyvavio.DriveEngine.GameService.GameLobbyType.Tournament;
            update.gameLobbyUpdate.vehicleIds = players.Select((p, i) => 9UL << 32 | (uint)(i + 1)).ToArray(); // Skulls
            update.gameLobbyUpdate.connectionStates = players.Select(p => Cyvavio.DriveEngine.VehicleConnectionState.Connected).ToArray();
            return update;
        }

        protected static void Press(Component screen, string button)
        {
            UserTap(screen.transform.Find(button).GetComponent<UnityEngine.UI.Button>());
            FrameLoop.Run(60);
        }

        public new void Dispose()
        {
            ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Campaign_Refactor, false);
            ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Navigation_System, false);
            CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.HasPassedFTUE);
            CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.HasSeenTakeoverNux);
            Application.persistentDataPath = _appData;
            GameType.GetGameTypes().Clear();
            CommanderType.GetCommanderTypes().Clear();
            CampaignData.CurrentCampaign = null;
            CampaignData.CutscenesDisplayed.Clear();
            base.Dispose();
        }
    }

    /// <summary>The campaign reached from Home, as the player starts the app.</summary>
    public class CampaignFromHomeTests : CampaignHomeTest
    {
        // From Home as the player goes: open play, the tournament (whose first visit tells the next mission's shipped
        // cutscene first), the first chapter's mission.
        ChapterMissionSelectVC FirstMissionFromHome()
        {
            var home = BootPlayerToHome();
            Press(home, "_OpenPlayButton");
            Press(home.NavigationController.VisibleViewController(), "_TournamentButton");
            var chapters = Assert.IsType<ChapterSelectVC>(SceneDirector.Instance.CurrentVisibleView);
            var cells = chapters.GetComponentsInChildren<ChapterSelectCell>();
            var overlays = SceneDirector.Instance.OverlayDirector;
            Assert.True(FrameLoop.RunUntil(() => overlays.CurrentOverlay != null, 120));
            Assert.Equal("cutscene.mission_1.1", overlays.CurrentOverlay.OverlayText); // the shipped overlay file's line
            Assert.False(cells[0].CellButton.interactable); // until the story has been told

            FrameLoop.Run(90);
            UserTap(overlays.CurrentOverlay.NextButton);
            FrameLoop.Step();
            Assert.Null(overlays.CurrentScene);
            Assert.True(cells[0].CellButton.interactable);
            Assert.False(cells[1].CellButton.interactable); // the second chapter's mission needs the first won
            UserTap(cells[0].CellButton);
            FrameLoop.Run(60);
            var missions = Assert.IsType<ChapterMissionSelectVC>(SceneDirector.Instance.CurrentVisibleView);
            Assert.Equal("mission_1", missions.SelectedMission.MissionId);
            return missions;
        }

        // The app's own request on the way into the chapters, a tournament lobby, answered as the engine would: the lobby
        // holds the player and its Skull.
        void TournamentLobbyAsked()
        {
            Assert.Contains(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.createLocalGame);
            Assert.Equal(Cyvavio.DriveEngine.GameService.GameLobbyType.Tournament, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.setGameLobbyType).setGameLobbyType.lobbyType);
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            _engine.Deliver(PlayTests.NewPlayer(me, Cyvavio.DriveEngine.GamePlayerType.Host, 0));
            _engine.Deliver(PlayTests.Connected(me));
            _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(9, 5000, 6, 4000, 6000, 3, 1200, 0, 4) });
            _engine.Deliver(TournamentLobby(5, 7, (0, me, Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady)));
        }

        // The first mission's Challenge and match setup's Create: the mission's game, on its gamepad.
        sb_Gamepad_ViewController MissionGameFromHome()
        {
            var missions = FirstMissionFromHome();
            // The engine's tournament lobby, which the app asked for on the way in; the mission's Challenge has the engine
            // set its goal and seat its commander (the start data's crashbot) in slot 1: match setup.
            TournamentLobbyAsked();
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            var crashbot = missions.SelectedMission.Commander.CommanderId;
            var ready = Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady;
            UserTap(missions.transform.Find("_ChallengeButton").GetComponent<UnityEngine.UI.Button>());
            Assert.Equal(3, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType.valueToReach);
            _engine.Deliver(TournamentLobby(3, 7, (0, me, ready)));
            Assert.Equal(crashbot, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI.commanderId);
            _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, crashbot));
            _engine.Deliver(PlayTests.Connected(1));
            _engine.Deliver(TournamentLobby(3, 7, (0, me, ready), (1, 1, ready)));
            FrameLoop.Run(60);
            var setup = Assert.IsType<MatchSetup_ViewController>(SceneDirector.Instance.CurrentVisibleView);

            // The race started; the engine moves the track scan on to the countdown.
            Press(setup, "_CreateGameButton");
            _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(60);
            return Assert.IsType<sb_Gamepad_ViewController>(SceneDirector.Instance.CurrentVisibleView);
        }

        // The engine ends the mission's game against the commander in slot 1: the ranks, for a win the commander's two
        // stars for the player, its rewards, the normal end. The results follow the versus screen.
        void GameEnded(uint commander, bool win)
        {
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            _engine.Deliver(new FromEngineMessage { gameCompleted = PlayTests.Finished(me, (byte)(win ? 0 : 1), 25) });
            _engine.Deliver(new FromEngineMessage { gameCompleted = PlayTests.Finished(1, (byte)(win ? 1 : 0), 0) });
            if (win)
                _engine.Deliver(new FromEngineMessage { localPlayerCommanderStars = new LocalPlayerCommanderStars((ushort)commander, (byte)ECommanderStarType.eCST_2, 1) });
            _engine.Deliver(new FromEngineMessage { commanderRewardsUpdatedCallback = new CommanderRewardsUpdatedCallback((ushort)commander, new EngineMetaGame.LootReceived[0]) });
            _engine.Deliver(new FromEngineMessage { gameEndStateUpdated = new GameEndStateUpdated(GameEndState.GameEndStateNormal) });
            FrameLoop.Run(60);
            var versus = Assert.IsType<ResultVersus_ViewController>(SceneDirector.Instance.CurrentVisibleView);
            UserTap(versus.GetComponentInChildren<UnityEngine.UI.Button>()); // its one button, Continue
            Assert.True(FrameLoop.RunUntil(() => SceneDirector.Instance.CurrentVisibleView is Results_ViewController, 900)); // after the medals
            FrameLoop.Run(30); // its transition ends
        }

        [Fact]
        public void AMissionsChallengeLeftWithTheBarsBackBeforeTheEngineAnswersSendsNothingAndTheChapterTappedAgainOpensOneMissionScreen()
        {
            var missions = FirstMissionFromHome();
            var nav = missions.NavigationController;
            UnityEngine.UI.Button Challenge(ChapterMissionSelectVC mission) { return mission.transform.Find("_ChallengeButton").GetComponent<UnityEngine.UI.Button>(); }
            // The mission's Challenge, then the bar's back before the engine answers: the chapter select, no commander sent as
            // the mission is left (only its detail's deselected emotion); its chapter tapped again opens one mission screen.
            ChapterMissionSelectVC ChallengeThenBack(ChapterMissionSelectVC mission)
            {
                UserTap(Challenge(mission));
                int sent = _engine.AllSent.Count();
                UserTap(nav.NavigationBar.BackButton);
                FrameLoop.Run(60);
                Assert.DoesNotContain(_engine.AllSent.Skip(sent), m => m.GetTag() == ToEngineMessage.Tag.setSlotAI);
                UserTap(Assert.IsType<ChapterSelectVC>(SceneDirector.Instance.CurrentVisibleView).GetComponentsInChildren<ChapterSelectCell>()[0].CellButton);
                FrameLoop.Run(60);
                Assert.Single(Enumerable.Range(0, nav.ViewControllerCount()), i => nav.ViewControllerAtIndex(i) is ChapterMissionSelectVC);
                return Assert.IsType<ChapterMissionSelectVC>(SceneDirector.Instance.CurrentVisibleView);
            }
            missions = ChallengeThenBack(missions); // before the engine has made the lobby
            TournamentLobbyAsked();
            missions = ChallengeThenBack(missions);

            // The Challenge answered: the engine seats the mission's commander, match setup; its back goes to the mission,
            // where the commander is still seated when the Challenge is left again.
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            var ready = Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady;
            var crashbot = missions.SelectedMission.Commander.CommanderId;
            UserTap(Challenge(missions));
            _engine.Deliver(TournamentLobby(3, 7, (0, me, ready)));
            Assert.Equal(crashbot, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI.commanderId);
            _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, crashbot));
            _engine.Deliver(PlayTests.Connected(1));
            _engine.Deliver(TournamentLobby(3, 7, (0, me, ready), (1, 1, ready)));
            FrameLoop.Run(60);
            Assert.IsType<MatchSetup_ViewController>(SceneDirector.Instance.CurrentVisibleView);
            UserTap(Assert.Single(UnityEngine.Object.FindObjectsOfType<Cyvavio.UI.NavigationBar>(), b => !b.BackButtonHidden).BackButton);
            FrameLoop.Run(60);
            ChallengeThenBack(Assert.IsType<ChapterMissionSelectVC>(SceneDirector.Instance.CurrentVisibleView));
        }

        [Fact]
        public void TheBarsBackGoesOneStepFromTheChapterSelectAndFromTheTrainingListToThePlayModes()
        {
            var home = BootPlayerToHome();
            Press(home, "_OpenPlayButton");
            Press(Assert.IsType<PlayModeSelectVC>(SceneDirector.Instance.CurrentVisibleView), "_TournamentButton");
            var chapters = Assert.IsType<ChapterSelectVC>(SceneDirector.Instance.CurrentVisibleView);
            UserTap(chapters.NavigationController.NavigationBar.BackButton); // the chapter select's way out, Exit_PlayMode_Pop
            FrameLoop.Run(60);
            Press(Assert.IsType<PlayModeSelectVC>(SceneDirector.Instance.CurrentVisibleView), "_TrainingButton");
            var training = Assert.IsType<TrainingModule_VC>(SceneDirector.Instance.CurrentVisibleView);
            UserTap(training.NavigationController.NavigationBar.BackButton);
            FrameLoop.Run(60);
            Assert.IsType<PlayModeSelectVC>(SceneDirector.Instance.CurrentVisibleView);
        }

        [Fact]
        public void TheTournamentsChapterSelectOnTheFirstVisitShowsTheNextMissionsShippedCutsceneThenEntersItsChapterTheNextLockedUntilItsMissionIsWonOnARematchAndTheLastMissionsWinShowsTheChampion()
        {
            var missions = FirstMissionFromHome();
            var overlays = SceneDirector.Instance.OverlayDirector;

            // The engine's tournament lobby, which the app asked for on the way in; the mission's Challenge has the engine
            // set its goal and seat its commander (the start data's crashbot) in slot 1: match setup.
            TournamentLobbyAsked();
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            var ready = Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady;
            // The mission's Challenge: the engine seats its commander in slot 1, and match setup opens.
            void Challenge(ChapterMissionSelectVC mission, ulong gameId)
            {
                var commander = mission.SelectedMission.Commander.CommanderId;
                UserTap(mission.transform.Find("_ChallengeButton").GetComponent<UnityEngine.UI.Button>());
                if (gameId == 7) // the engine's first lobby has another goal
                    Assert.Equal(3, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType.valueToReach);
                _engine.Deliver(TournamentLobby(3, gameId, (0, me, ready)));
                Assert.Equal(commander, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI.commanderId);
                _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, commander));
                _engine.Deliver(PlayTests.Connected(1));
                _engine.Deliver(TournamentLobby(3, gameId, (0, me, ready), (1, 1, ready)));
                FrameLoop.Run(60);
            }
            // From match setup the race started; the engine moves the track scan on to the countdown, then ends the game.
            void Race(uint commander, bool win)
            {
                Press(Assert.IsType<MatchSetup_ViewController>(SceneDirector.Instance.CurrentVisibleView), "_CreateGameButton");
                _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
                FrameLoop.Run(60);
                Assert.IsType<sb_Gamepad_ViewController>(SceneDirector.Instance.CurrentVisibleView);
                GameEnded(commander, win);
            }
            // The winner's Continue: the engine's rematch lobby, and the chapter select. The results show the stars from before
            // the game.
            string resultsStars = null;
            void PlayToAWin(ChapterMissionSelectVC mission, ulong gameId)
            {
                Challenge(mission, gameId);
                Race(mission.SelectedMission.Commander.CommanderId, true);
                resultsStars = ((UnityEngine.UI.Text)typeof(ProgressionOverlayView).GetField("_StarsText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(SceneDirector.Instance.CurrentVisibleView.GetComponentInChildren<ProgressionOverlayView>())).text;
                Press(SceneDirector.Instance.CurrentVisibleView, "_ButtonsContainer/_ContinueButton");
                _engine.Deliver(TournamentLobby(3, gameId + 1, (0, me, ready)));
                FrameLoop.Run(60);
            }

            // The first race lost: Rematch, and the engine's rematch lobby opens match setup again, whose race's end is handled.
            var crashbot = missions.SelectedMission.Commander.CommanderId;
            Challenge(missions, 7);
            Race(crashbot, false);
            UserTap(SceneDirector.Instance.CurrentVisibleView.transform.Find("_ButtonsContainer/_RematchButton").GetComponent<UnityEngine.UI.Button>());
            _engine.Deliver(TournamentLobby(3, 8, (0, me, ready), (1, 1, ready)));
            FrameLoop.Run(60);
            Race(crashbot, true);
            Press(SceneDirector.Instance.CurrentVisibleView, "_ButtonsContainer/_ContinueButton");
            _engine.Deliver(TournamentLobby(3, 9, (0, me, ready)));
            FrameLoop.Run(60);

            // The chapter select shows the stars, the second chapter open.
            var cells = Assert.IsType<ChapterSelectVC>(SceneDirector.Instance.CurrentVisibleView).GetComponentsInChildren<ChapterSelectCell>();
            Assert.Equal("2/3", cells[0].StarsCount.text);
            Assert.True(cells[1].CellButton.interactable);

            // The second chapter's mission, the last, played to its stars: the chapter select shows them, and the champion's cell.
            UserTap(cells[1].CellButton);
            FrameLoop.Run(60);
            missions = Assert.IsType<ChapterMissionSelectVC>(SceneDirector.Instance.CurrentVisibleView);
            Assert.Equal("mission_2", missions.SelectedMission.MissionId);
            Assert.True(FrameLoop.RunUntil(() => overlays.CurrentOverlay != null, 120));
            FrameLoop.Run(90);
            UserTap(overlays.CurrentOverlay.NextButton);
            FrameLoop.Step();
            PlayToAWin(missions, 10);
            var chapters2 = Assert.IsType<ChapterSelectVC>(SceneDirector.Instance.CurrentVisibleView);
            Assert.Equal(new[] { "2/3", "2/3" }, chapters2.GetComponentsInChildren<ChapterSelectCell>().Select(c => c.StarsCount.text));
            // The results and the champion count the tournament's stars as its chapters do: 2 of 6 before that game, 4 after.
            Assert.Equal("2 / 6", resultsStars);
            var champion = Assert.Single(chapters2.GetComponentsInChildren<ChampionSlotCell>());
            Assert.Equal("4/6", ((UnityEngine.UI.Text)typeof(ChampionSlotCell).GetField("_StarLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(champion)).text);
        }

        [Fact]
        public void TheTournamentsChapterSelectOnTheFirstVisitShowsTheNextMissionsShippedCutsceneThenEntersItsChapterTheNextLockedUntilItsMissionIsPlayedToItsStarsAndPromptsForAnAccount()
        {
            MissionGameFromHome();
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            var crashbot = CampaignData.CurrentCampaign.GetAllMissions()[0].Commander.CommanderId;
            var ready = Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady;
            // The engine's lobby: the player's car fully charged (the engine's own Full).
            var charged = TournamentLobby(3, 7, (0, me, ready), (1, 1, ready));
            charged.gameLobbyUpdate.batteryStates[0] = Cyvavio.DriveEngine.VehicleBatteryState.Full;
            _engine.Deliver(charged);

            GameEnded(crashbot, true);

            // The winner's Continue sends one rematch: until the engine's rematch lobby answers it, Continue tapped again and Home
            // are refused (UserTap fails on them), and the answer lifts that lock. The chapter select shows the stars, the second
            // chapter open.
            var results = SceneDirector.Instance.CurrentVisibleView;
            UnityEngine.UI.Button Button(string name) { return results.transform.Find("_ButtonsContainer/" + name).GetComponent<UnityEngine.UI.Button>(); }
            int sent = _engine.AllSent.Count();
            Press(results, "_ButtonsContainer/_ContinueButton");
            Assert.ThrowsAny<Xunit.Sdk.XunitException>(() => UserTap(Button("_ContinueButton")));
            Assert.ThrowsAny<Xunit.Sdk.XunitException>(() => UserTap(Button("_HomeButton")));
            FrameLoop.Run(60);
            Assert.Single(_engine.AllSent.Skip(sent), m => m.GetTag() == ToEngineMessage.Tag.rematch);
            _engine.Deliver(TournamentLobby(3, 8, (0, me, ready)));
            Assert.True(Button("_HomeButton").IsInteractable());
            FrameLoop.Run(60);
            var cells = Assert.IsType<ChapterSelectVC>(SceneDirector.Instance.CurrentVisibleView).GetComponentsInChildren<ChapterSelectCell>();
            Assert.Equal("2/3", cells[0].StarsCount.text);
            Assert.True(cells[1].CellButton.interactable);

            // After this first game with a charged car, the chapter select prompts for an account: Create Account opens its creation.
            var prompt = Assert.IsType<AccountCreationOverlay_ViewController>(SceneDirector.Instance.OverlayDirector.CurrentOverlay);
            UserTap(prompt.NextButton);
            FrameLoop.Run(60);
            var creation = Assert.IsType<OnboardingAccountCreation_Storyboard>(SceneDirector.Instance.CurrentVisibleView.Storyboard);
            // One back shows, the creation's own; on its first screen it goes one step, to the mission select.
            var bar = Assert.Single(UnityEngine.Object.FindObjectsOfType<Cyvavio.UI.NavigationBar>(), b => !b.BackButtonHidden);
            Assert.Equal(creation.NavigationBar, bar);
            UserTap(bar.BackButton);
            FrameLoop.Run(60);
            Assert.IsType<ChapterMissionSelectVC>(SceneDirector.Instance.CurrentVisibleView);
        }

        [Fact]
        public void QuittingAMissionsGameFromThePauseGoesBackHome()
        {
            var gamepad = MissionGameFromHome();
            var layout = gamepad.GetComponentInChildren<sb_BaseGamepad_View>();
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            // Everyone ready: the announcer's call plays (the engine reports it done) and the countdown runs out.
            _engine.Deliver(new FromEngineMessage { lobbySyncAllPlayersReady = new LobbySyncAllPlayersReady(Cyvavio.DriveEngine.GameService.LobbySyncType.WaitForGamepadBeforeCountdown) });
            var call = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.publicAddressEmotion).publicAddressEmotion;
            _engine.Deliver(new FromEngineMessage { emotionServiceCompleteResponse = new Cyvavio.DriveEngine.EmotionService.EmotionServiceCompleteResponse(
                call.callbackId, Cyvavio.DriveEngine.EmotionService.CallbackStatusType.SuccessfulPlay) });
            FrameLoop.Run(600);
            // Pause, which the engine makes, then Quit: the engine hears the player leave, and says the player has left.
            UserTap(gamepad.GetComponentInChildren<sb_Vehicle_View>().PauseButton);
            _engine.Deliver(new FromEngineMessage { gamePaused = new GamePaused(me, me, me, true, GamePauseState.GamePauseStateUserRequested) });
            UserTap(layout.PauseView.QuitButton);
            Assert.Equal(me, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.exitGame).exitGame.playerId);
            _engine.Deliver(new FromEngineMessage { gameExited = new GameExited(me) });
            FrameLoop.Run(60);
            Assert.IsType<Home_ViewController>(SceneDirector.Instance.CurrentVisibleView);
        }

        [Fact]
        public void AMissionsRaceCountsInThreeTwoOneAndTheHostSendsATickALight()
        {
            MissionGameFromHome();
            var countdown = UnityEngine.Object.FindObjectsOfType<sb_Countdown_ViewController>().Single();
            var text = (UnityEngine.UI.Text)typeof(sb_Countdown_ViewController).GetField("CountDownText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(countdown);
            _engine.Deliver(new FromEngineMessage { lobbySyncAllPlayersReady = new LobbySyncAllPlayersReady(Cyvavio.DriveEngine.GameService.LobbySyncType.WaitForGamepadBeforeCountdown) });
            var call = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.publicAddressEmotion).publicAddressEmotion;
            _engine.Deliver(new FromEngineMessage { emotionServiceCompleteResponse = new Cyvavio.DriveEngine.EmotionService.EmotionServiceCompleteResponse(
                call.callbackId, Cyvavio.DriveEngine.EmotionService.CallbackStatusType.SuccessfulPlay) });
            var shown = new List<string>();
            Assert.True(FrameLoop.RunUntil(() => { if (countdown == null) return true; if (shown.LastOrDefault() != text.text) shown.Add(text.text); return false; }, 600));
            Assert.Equal(new[] { "3", "2", "1", "countdownScreen.go" }, shown);
            // The host's ticks, one a light (of the gamepad's four), then the last as the countdown ends.
            var ticks = _engine.AllSent.Where(m => m.GetTag() == ToEngineMessage.Tag.bsMessage && m.bsMessage.msg.GetTag() == BaseStation.BsMessageContents.Tag.countdownTick)
                .Select(m => m.bsMessage.msg.countdownTick).ToList();
            Assert.Equal(new[] { "0/4", "1/4", "2/4", "3/4", "4/4" }, ticks.Select(t => t.latestTickNum + "/" + t.expectedTotalTicks));
        }

        [Fact]
        public void AMissionsGameTheEngineEndsOnACrashShowsItsAlertWhoseQuitGoesHome()
        {
            var gamepad = MissionGameFromHome();
            _engine.Deliver(new FromEngineMessage { gameEndStateUpdated = new GameEndStateUpdated(GameEndState.GameEndStateCrashed) });
            FrameLoop.Run(30);
            var alert = Assert.Single(gamepad.NavigationController.ForegroundView.GetComponentsInChildren<AlertView>());
            Assert.Equal(Cyvavio.Core.Utilities.Localization.Get("gamepad.alertTitle.genericError"), alert.Title);
            UserTap(Assert.Single(alert.GetComponentsInChildren<UnityEngine.UI.Button>(), b => b.GetComponentInChildren<UnityEngine.UI.Text>().text == Cyvavio.Core.Utilities.Localization.Get("cyvavioButton.quit")));
            FrameLoop.Run(60);
            Assert.IsType<Home_ViewController>(SceneDirector.Instance.CurrentVisibleView);
        }

        [Fact]
        public void AWonMissionsResultsListTheOtherPlayersRankAndShowItsEarnedStarAndTheModeItUnlocksIsCelebratedOverTheNewCampaignThatHomesHostButtonAndThePlayModesCampaignCellReach()
        {
            Application.persistentDataPath = Path.GetDirectoryName(TempFile("x")); // a clean machine: the start downloads the content packs' manifest
            CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasPassedFTUE, 1); // a returning player
            ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Navigation_System, true); // as the engine's toggles set it
            var sbHome = BootToHome<sb_Home_ViewController>(); // the engine's directed tasks from the start data: the shipped mission's three, 1-3
            var nav = sbHome.NavigationController;
            FrameLoop.Run(30); // the root's transition to Home ends: its input blocker goes

            UserTap(sbHome.transform.Find("_HostButton").GetComponent<UnityEngine.UI.Button>());
            FrameLoop.Run(60);
            var playMode = Assert.IsType<imf_PlayMode_ViewController>(nav.NavigationView.ViewController);
            UserTap(playMode.GetComponentsInChildren<imf_PlayModeListViewCell>()[0].transform.Find("_Button").GetComponent<UnityEngine.UI.Button>()); // the campaign's cell
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            // The engine's tournament lobby holds the player and its Skull; the mission's set-up has it set the goal and
            // seat the mission's commander.
            var ready = Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady;
            _engine.Deliver(PlayTests.NewPlayer(me, Cyvavio.DriveEngine.GamePlayerType.Host, 200)); // no commander of this test's engine
            _engine.Deliver(PlayTests.Connected(me));
            _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(9, 5000, 6, 4000, 6000, 3, 1200, 0, 4) });
            _engine.Deliver(TournamentLobby(5, 7, (0, me, ready)));
            FrameLoop.Run(60);
            _engine.Deliver(TournamentLobby(3, 7, (0, me, ready)));
            var commander = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI.commanderId;
            _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, commander));
            _engine.Deliver(PlayTests.Connected(1));
            var lobby = TournamentLobby(3, 7, (0, me, ready), (1, 1, ready));
            _engine.Deliver(lobby);
            FrameLoop.Run(60);

            // The shipped campaign's mission started and won: its first task done (id 1), which beats crashbot and unlocks battle.
            Press(Assert.IsType<sb_Campaign_ViewController>(nav.NavigationView.ViewController), "_GoButton");
            Press(Assert.IsType<sb_MatchSetup_ViewController>(nav.NavigationView.ViewController), "_CreateGameButton");
            Assert.IsType<sb_TrackScan_ViewController>(nav.NavigationView.ViewController);
            _engine.Deliver(new FromEngineMessage { promptUserStartGameTriggered = new PromptUserStartGameTriggered(me) });
            _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(60);
            Assert.IsType<sb_Gamepad_ViewController>(nav.NavigationView.ViewController);
            _engine.Deliver(new FromEngineMessage { onDirectedTaskComplete = new OnDirectedTaskComplete(1) });
            _engine.Deliver(new FromEngineMessage { onDirectedTaskGameEventsComplete = new CLAD.Void() });
            _engine.Deliver(new FromEngineMessage { gameCompleted = PlayTests.Finished(me, 0, 25) });
            _engine.Deliver(new FromEngineMessage { gameCompleted = PlayTests.Finished(1, 1, 0) });
            _engine.Deliver(new FromEngineMessage { gameEndStateUpdated = new GameEndStateUpdated(GameEndState.GameEndStateNormal) });
            FrameLoop.Run(60);
            var results = Assert.IsType<ResultsVC>(nav.NavigationView.ViewController);
            var fields = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // The results list the other player's rank (and two empty cards), and show the mission's star its first task earned.
            var ranks = results.GetComponentsInChildren<ResultsPlayerListCell>();
            System.Func<string, string> rowText = name => ((UnityEngine.UI.Text)typeof(ResultsPlayerListCell).GetField(name, fields).GetValue(ranks[0])).text;
            Assert.Equal(3, ranks.Length);
            Assert.Equal(new[] { "Crashbot", "2nd" }, new[] { rowText("_NameText"), rowText("_PlaceText") });
            var stars = results.GetComponentInChildren<sb_ResultsCampaignStarView>();
            Assert.Equal(new[] { "Icons/ui_icon_star_earned_small", "Icons/ui_icon_star_unearned_small", "Icons/ui_icon_star_unearned_small" }, new[] { "_StarIcon1", "_StarIcon2", "_StarIcon3" }
                .Select(n => (string)typeof(OverdriveImage).GetField("_CurrentResourceCacheKey", fields).GetValue(typeof(sb_ResultsCampaignStarView).GetField(n, fields).GetValue(stars))));
            Press(results.GetComponentInChildren<ResultsButtonsView>(), "_SecondaryButton"); // Continue
            lobby.gameLobbyUpdate.gameId = 8; // the engine's rematch lobby
            _engine.Deliver(lobby);
            FrameLoop.Run(60);
            var campaign = Assert.IsType<sb_Campaign_ViewController>(nav.NavigationView.ViewController);
            // One of the campaign's six stars won. Its two missions' rows, each star panel on its first star not won (crashbot's
            // second, cam's first): the list opens on cam's, which the win unlocked.
            Assert.Equal("1/6", ((UnityEngine.UI.Text)typeof(sb_Campaign_ViewController).GetField("_TotalStarsText", fields).GetValue(campaign)).text);
            var rows = campaign.GetComponentsInChildren<sb_CampaignListViewCell>().Where(c => c.Index > 0).ToArray(); // past the leading spacer
            Assert.Equal(new[] { "campaign.crashbot_win_under_180_seconds", "campaign.cam_win" },
                rows.Select(r => ((UnityEngine.UI.Text)typeof(sb_CampaignStaticObjectivePanel).GetField("_DescriptionText", fields).GetValue(r._StarObjectivesView)).text));
            System.Action<sb_CampaignListViewCell> panelShownAlone = row => {
                Assert.Equal(rows.Select(r => r == row), rows.Select(r => r.IsPanelShown));
                Assert.Same(row._StarObjectivesView, Assert.Single(campaign.GetComponentsInChildren<sb_CampaignStaticObjectivePanel>()));
            };
            panelShownAlone(rows[1]);
            Assert.IsType<CelebrationUnlockModal>(nav.ModalView.ViewController);
            CelebrationUnlockView unlock = null;
            Assert.True(FrameLoop.RunUntil(() => (unlock = nav.ModalView.GetComponentInChildren<CelebrationUnlockView>()) != null, 30));
            Assert.Equal("Battle", unlock.UnlockLabel.text); // the engine's game type
            FrameLoop.Run(120); // shown for its seconds, then gone
            Assert.Equal("", nav.Modal);

            // Each mission's row picked moves the star panel to it, hiding the other row's.
            Press(rows[0], "_SelectButton");
            panelShownAlone(rows[0]);
            Press(rows[1], "_SelectButton");
            panelShownAlone(rows[1]);
        }

        [Fact]
        public void PlayModesTrainingListsTheShippedModulesWithTheEnginesCompletedBadgeAndAPickedPracticeStartsItsGame()
        {
            var home = BootToHome();
            // The engine's profile: the basics module (game type 19) done.
            _engine.Deliver(new FromEngineMessage { profileUpdatedCallback = new ProfileUpdatedCallback(9, "p-9", "ACE", 0, 250,
                new ulong[0], new ushort[0], new ushort[0], new ushort[0], 0, new PlayerSettings(), 0, new uint[] { 19 }) });

            Press(home, "_OpenPlayButton");
            Press(home.NavigationController.VisibleViewController(), "_TrainingButton");
            var training = Assert.IsType<TrainingModule_VC>(SceneDirector.Instance.CurrentVisibleView);
            FrameLoop.Step();
            var modules = training.GetComponentsInChildren<TrainingModuleCell>();
            Assert.Equal(new[] { "training.basics.title", "training.practice.title", "training.weapons.title" }, modules.Select(m => m.Title.text));
            Assert.Equal(new[] { true, false, false }, modules.Select(m => m.Badge.activeSelf)); // the endless practice has no badge

            UserTap(modules[1].Button);
            Assert.IsType<PracticeModuleConfig>(ApplicationServices.GameConfig);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.createHostGame);
            // The lobby takes what the campaign has unlocked: no mode is locked by the shipped unlocks, and the
            // shipped campaign has no power-zone mission to beat, so support items and power zones are on.
            Assert.True(_engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSupportItemsEnabled).setSupportItemsEnabled.enabled);
            Assert.True(_engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setPowerZonesActive).setPowerZonesActive.active);
        }

        [Theory]
        [InlineData(0, 19u, "Basics", typeof(sb_RaceGamepadView))] // the basics module: a race
        [InlineData(2, 4u, "Weapons", typeof(sb_BattleGamepadView))]
        public void ATrainingGameEndedMarksItsModuleCompletedAndTheTrainingListShowsItsResultsUntilContinue(int module, uint gameType, string name, System.Type gamepad)
        {
            var home = BootPlayerToHome(); // on the start data: a new player (no module done), the modules' game types, the car's data
            Press(home, "_OpenPlayButton");
            Press(home.NavigationController.VisibleViewController(), "_TrainingButton");
            var training = Assert.IsType<TrainingModule_VC>(SceneDirector.Instance.CurrentVisibleView);
            FrameLoop.Step();

            // The module picked and the engine's lobby up: its game storyboard opens (on its gamepad, as the
            // track scan's Push enters it).
            training.Storyboard.OnNavigationSegue += segue => ((GameV2_Storyboard)segue.DestinationViewController).SetAlternativeInitalNode("GamePad");
            var exceptions = new List<string>(); // the game screen's title bar names the module's mode from the shipped display data
            System.Action<string, LogType> logged = (message, type) => { if (type == LogType.Exception) exceptions.Add(message); };
            Debug.onLog += logged;
            UserTap(training.GetComponentsInChildren<TrainingModuleCell>()[module].Button);
            var me = ApplicationServices.PlayerService.MyPlayerId;
            FromEngineMessage Lobby(params (byte, byte, Cyvavio.DriveEngine.GameService.ClientLobbyState)[] players)
            {
                var update = PlayTests.LobbyUpdate(gameType, players);
                update.gameLobbyUpdate.vehicleIds = players.Select((p, i) => (9UL - (ulong)i) << 32 | (uint)(i + 1)).ToArray(); // a Skull, a Groundshock
                return update;
            }
            var inLobby = Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby;
            _engine.Deliver(Lobby((0, me, inLobby)));
            _engine.Deliver(Lobby((0, me, inLobby))); // the module's game type selected
            // The engine seats the module's opponent.
            var opponent = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI.commanderId;
            _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, opponent));
            _engine.Deliver(Lobby((0, me, inLobby), (1, 1, inLobby)));
            FrameLoop.Run(30);
            Debug.onLog -= logged;
            Assert.Empty(exceptions);
            var game = Assert.IsType<GameV2_Storyboard>(training.Storyboard.VisibleViewController());
            Assert.IsType(gamepad, game.VisibleViewController().GetComponentInChildren<sb_BaseGamepad_View>());

            // The engine ends the game: the player's result, then the normal end.
            _engine.Deliver(new FromEngineMessage { gameCompleted = new GameCompleted(me, 0, 0, 0, 0, 0, 0, 0, 60, 3, 0, new uint[0], new uint[0], new ushort[0],
                new uint[0], new uint[0], new uint[0], new uint[0], new uint[0], 0, 0) });
            _engine.Deliver(new FromEngineMessage { gameCompleted = PlayTests.Finished(1, 1, 0) }); // the opponent's
            _engine.Deliver(new FromEngineMessage { gameEndStateUpdated = new GameEndStateUpdated(GameEndState.GameEndStateNormal) });
            Assert.Equal(gameType, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.addTrainingModuleAsCompleted).addTrainingModuleAsCompleted.trainingModuleID);
            FrameLoop.Run(60);
            training = Assert.IsType<TrainingModule_VC>(SceneDirector.Instance.CurrentVisibleView); // made anew
            Assert.True(game == null); // popped and gone

            var parts = training.GetComponentsInChildren<Transform>(true);
            System.Func<string, GameObject> part = name => parts.Single(t => t.name == name).gameObject;
            Assert.Equal(new[] { name }, new[] { "Basics", "Weapons", "Specials" }.Where(n => part("_" + n + "ResultsGameObj").activeSelf));
            Assert.True(training.GetComponentsInChildren<TrainingModuleCell>()[module].Badge.activeSelf);
            UserTap(part("_" + name + "ResultsContinueButton").GetComponent<Cyvavio.UI.OverdriveButton>());
            Assert.False(part("_" + name + "ResultsGameObj").activeSelf);
            Assert.Null(TrainingModule_VC._sTrainingModulesCompletedCache);
        }

        /// <summary>The engine's lobby of the player (slot 0) and player 1, both in the state given, on a connected Skull and Groundshock.</summary>
        static FromEngineMessage SkullAndGroundshockConnected(uint gameType, byte me, Cyvavio.DriveEngine.GameService.ClientLobbyState state)
        {
            var lobby = PlayTests.LobbyUpdate(gameType, (0, me, state), (1, 1, state));
            lobby.gameLobbyUpdate.vehicleIds = new[] { 9UL << 32 | 1, 8UL << 32 | 2 };
            lobby.gameLobbyUpdate.connectionStates = new[] { Cyvavio.DriveEngine.VehicleConnectionState.Connected, Cyvavio.DriveEngine.VehicleConnectionState.Connected };
            return lobby;
        }

        [Fact]
        public void ATrainingGameTheEngineEndsOnACrashDuringTheTrackScanShowsItsAlertWhoseOkGoesHome()
        {
            var home = BootPlayerToHome();
            Press(home, "_OpenPlayButton");
            Press(home.NavigationController.VisibleViewController(), "_TrainingButton");
            var training = Assert.IsType<TrainingModule_VC>(SceneDirector.Instance.CurrentVisibleView);
            FrameLoop.Step();
            UserTap(training.GetComponentsInChildren<TrainingModuleCell>()[0].Button);
            // The engine's lobby for the basics module, then its opponent seated, each with a connected car.
            var me = ApplicationServices.PlayerService.MyPlayerId;
            var inLobby = Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby;
            _engine.Deliver(PlayTests.LobbyUpdate(19, (0, me, inLobby)));
            _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI.commanderId));
            _engine.Deliver(PlayTests.Connected(me));
            _engine.Deliver(PlayTests.Connected(1));
            _engine.Deliver(SkullAndGroundshockConnected(19, me, inLobby));
            FrameLoop.Run(60);
            var game = Assert.IsType<GameV2_Storyboard>(training.Storyboard.VisibleViewController());
            Press(Assert.IsType<MatchSetup_ViewController>(game.VisibleViewController()), "_CreateGameButton");
            var scan = Assert.IsType<TrackScan_VC>(game.VisibleViewController());

            _engine.Deliver(new FromEngineMessage { gameEndStateUpdated = new GameEndStateUpdated(GameEndState.GameEndStateCrashed) });
            var alert = Assert.Single(scan.GetComponentsInChildren<Cyvavio.Core.UI.Navigation.AlertView>());
            UserTap(Assert.Single(alert.GetComponentsInChildren<UnityEngine.UI.Button>()));
            FrameLoop.Run(60);
            Assert.IsType<Home_ViewController>(SceneDirector.Instance.CurrentVisibleView);
        }

        [Fact]
        public void FromHomeTheHostPicksARaceAndItsGoalThenACommanderAndItsCarInMatchSetupsSlotPickersAndCreatesTheGameOnceConnected()
        {
            var home = BootPlayerToHome(); // on the start data: the engine's modes and cars, a new player's profile and its cars' data
            // The host: an id no commander of the test's holds.
            _engine.Deliver(PlayTests.NewPlayer(0, Cyvavio.DriveEngine.GamePlayerType.Host, 200));
            Press(home, "_OpenPlayButton");
            Press(home.NavigationController.VisibleViewController(), "_OpenPlayButton");
            FrameLoop.Run(60);
            var openPlay = Assert.IsType<OpenPlayV2_Storyboard>(home.NavigationController.VisibleViewController());

            // Race, its goal set to 5 laps: the lobby takes both; the engine's lobby holds the host with its Skull.
            var modes = Assert.IsType<GameModeSelectVC>(openPlay.VisibleViewController());
            UserTap(modes.GetComponentsInChildren<GameModeSelectCell>().Single(c => c.Label.text == "RACE").GetComponent<Cyvavio.UI.OverdriveButton>());
            var lobby = PlayTests.LobbyUpdate(6, (0, 0, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby));
            lobby.gameLobbyUpdate.vehicleIds = new[] { 9UL << 32 | 1 };
            _engine.Deliver(lobby);
            FrameLoop.Run(60);
            var detail = Assert.IsType<GameModeDetailVC>(openPlay.VisibleViewController());
            var buttons = detail.GetComponentsInChildren<Cyvavio.UI.OverdriveButton>(true);
            Assert.False(buttons.Single(b => b.name == "_DecreaseScoreButton").interactable); // a new player's race opens on its lowest goal: a step up
            UserTap(buttons.Single(b => b.name == "_IncreaseScoreButton"));
            var select = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType;
            Assert.Equal(new[] { 6, 5 }, new[] { (int)select.gameTypeId, select.valueToReach });
            UserTap(buttons.Single(b => b.name == "_SelectButton"));
            FrameLoop.Run(60);
            var game = Assert.IsType<GameV2_Storyboard>(openPlay.VisibleViewController());
            var setup = Assert.IsType<MatchSetup_ViewController>(game.VisibleViewController());

            // One player is too few: match setup says so.
            FrameLoop.Run(30);
            var status = (UnityEngine.UI.Text)typeof(MatchSetup_ViewController).GetField("_StatusText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(setup);
            Assert.Equal("#matchSetup.feedbackPlayer", status.text);

            // The start's commanders: the host's empty cell opens the player picker, which offers the campaign's (not takeover's
            // drone or crash course's) and seats its first open one.
            var fields = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var empty = setup.GetComponentsInChildren<MatchSetupSlotView>().Single(v => v.SlotId == Cyvavio.MatchService.Slot.InvalidID);
            UserTap((Cyvavio.UI.OverdriveButton)typeof(MatchSetupSlotView).GetField("_PlayerButton", fields).GetValue(empty));
            FrameLoop.Run(30);
            var players = Assert.IsType<SlotPlayerSelect_ViewController>(setup.PresentedViewController);
            var cells = ((Cyvavio.Core.UI.ListView)typeof(SlotPlayerSelect_ViewController).GetField("_CommandersList", fields).GetValue(players)).GetComponentsInChildren<SlotPlayerCell>();
            Assert.Equal(new[] { "crashbot", "cam" }, cells.Select(c => c.PlayerNameText.text)); // the last one shown locked
            UserTap(cells.Last().SelectButton); // the locked one: its pop-up on the UI root, which its OK closes
            var locked = Assert.Single(GameObject.FindGameObjectWithTag("RootCanvas").GetComponentsInChildren<OpenPlayLockedCharacter_PopUp>());
            UserTap((Cyvavio.UI.OverdriveButton)typeof(OpenPlayLockedCharacter_PopUp).GetField("_OkButton", fields).GetValue(locked));
            FrameLoop.Step();
            Assert.True(locked == null);
            UserTap(cells.First().SelectButton);
            var seat = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI;
            Assert.Equal(1u, seat.commanderId);
            // The engine seats it in slot 1: the picker closes, and its slot's vehicle button opens the vehicle picker.
            _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, 1));
            lobby = PlayTests.LobbyUpdate(6, (0, 0, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby), (1, 1, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby));
            lobby.gameLobbyUpdate.vehicleIds = new[] { 9UL << 32 | 1, 0UL };
            lobby.gameLobbyUpdate.connectionStates[0] = Cyvavio.DriveEngine.VehicleConnectionState.Disconnected;
            _engine.Deliver(lobby);
            FrameLoop.Run(30);
            Assert.Null(setup.PresentedViewController);
            // The vehicle picker lists the engine's cars: the first, the Skull the pool holds, is connected for the commander's slot.
            var crashbot = setup.GetComponentsInChildren<MatchSetupSlotView>().Single(v => v.SlotId == 1);
            UserTap((Cyvavio.UI.OverdriveButton)typeof(MatchSetupSlotView).GetField("_VehicleButton", fields).GetValue(crashbot));
            FrameLoop.Run(30);
            var cars = Assert.IsType<SlotVehicleSelect_ViewController>(setup.PresentedViewController);
            var carCells = cars.GetComponentsInChildren<SlotVehicleCell>();
            UserTap(carCells[0].SelectButton);
            var car = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.vehicleSelectRequest).vehicleSelectRequest;
            Assert.Equal(1, car.slotId);
            Assert.Equal(Cyvavio.DriveEngine.GameService.VehicleSelectCommand.Connect, car.command);
            Assert.Equal(new[] { 9UL << 32 | 1 }, car.vehicleIds);
            // The engine connects the Skull in the commander's slot; the vehicle plug-in hears a Groundshock.
            lobby = PlayTests.LobbyUpdate(6, (0, 0, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby), (1, 1, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby));
            lobby.gameLobbyUpdate.vehicleIds = new[] { 0UL, 9UL << 32 | 1 };
            lobby.gameLobbyUpdate.connectionStates[1] = Cyvavio.DriveEngine.VehicleConnectionState.Connected;
            _engine.Deliver(lobby);
            AccountTests.Heard(8UL << 32 | 2, 3387, Cyvavio.BatteryState.Charging, -40);
            FrameLoop.Run(30);
            // Truck training not done: on the host's vehicle picker's Trucks tab the plug-in hears an X52 Ice (a host's list shows
            // it once heard there, GameConfig.cs:84); picked, it shows the truck unlock modal, whose Close closes it, no car requested.
            const ulong ice = 17UL << 32 | 0x7604;
            System.Func<MatchSetup_ViewController, object> pickTheIce = at =>
            {
                UserTap((Cyvavio.UI.OverdriveButton)typeof(MatchSetupSlotView).GetField("_VehicleButton", fields).GetValue(at.GetComponentsInChildren<MatchSetupSlotView>().Single(v => v.SlotId == 0)));
                FrameLoop.Run(30);
                var picker = Assert.IsType<SlotVehicleSelect_ViewController>(at.PresentedViewController);
                UserTap((Cyvavio.UI.OverdriveButton)typeof(SlotVehicleSelect_ViewController).GetField("_TrucksButton", fields).GetValue(picker));
                AccountTests.Heard(ice, 3387, Cyvavio.BatteryState.Charging, -40);
                FrameLoop.Run(30);
                UserTap(picker.GetComponentsInChildren<SlotVehicleCell>().Single(c => c.SelectButton.gameObject.activeInHierarchy).SelectButton); // the one truck heard
                FrameLoop.Run(30);
                return at.PresentedViewController;
            };
            System.Func<Component, string, string> label = (owner, part) => owner.transform.Find(part).GetComponentInChildren<Cyvavio.UI.OverdriveText>().DisplayText;
            var unlock = Assert.IsType<TruckUnlockModal>(pickTheIce(setup));
            Assert.Equal(new[] { "cyvavioButton.cancel", "cyvavioButton.ok" }, new[] { label(unlock, "_CloseButton"), label(unlock, "_UnlockButton") });
            Press(unlock, "_CloseButton");
            Assert.Null(setup.PresentedViewController);
            Assert.DoesNotContain(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.vehicleSelectRequest && m.vehicleSelectRequest.vehicleIds.Contains(ice));
            // The host's vehicle picker connects the Groundshock for the host.
            var host = setup.GetComponentsInChildren<MatchSetupSlotView>().Single(v => v.SlotId == 0);
            UserTap((Cyvavio.UI.OverdriveButton)typeof(MatchSetupSlotView).GetField("_VehicleButton", fields).GetValue(host));
            FrameLoop.Run(30);
            cars = Assert.IsType<SlotVehicleSelect_ViewController>(setup.PresentedViewController);
            UserTap(cars.GetComponentsInChildren<SlotVehicleCell>()[0].SelectButton); // the first, the Groundshock
            car = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.vehicleSelectRequest).vehicleSelectRequest;
            Assert.Equal(0, car.slotId);
            Assert.Equal(Cyvavio.DriveEngine.GameService.VehicleSelectCommand.Connect, car.command);
            Assert.Equal(new[] { 8UL << 32 | 2 }, car.vehicleIds);

            // The engine connects both players and their cars: the host can create the game.
            _engine.Deliver(PlayTests.Connected(0));
            _engine.Deliver(PlayTests.Connected(1));
            lobby.gameLobbyUpdate.vehicleIds = new[] { 8UL << 32 | 2, 9UL << 32 | 1 };
            lobby.gameLobbyUpdate.connectionStates[0] = Cyvavio.DriveEngine.VehicleConnectionState.Connected;
            _engine.Deliver(lobby);
            FrameLoop.Run(30);
            Assert.True(((Cyvavio.UI.OverdriveButton)typeof(MatchSetup_ViewController).GetField("_CreateGameButton", fields).GetValue(setup)).gameObject.activeInHierarchy);

            // The X52 Ice swapped in for the Groundshock: the modal again, whose Unlock goes back to game mode select.
            Press(Assert.IsType<TruckUnlockModal>(pickTheIce(setup)), "_UnlockButton");
            modes = Assert.IsType<GameModeSelectVC>(openPlay.VisibleViewController());

            // The engine's profile: truck practice done. Race again, the host alone: the X52 Ice picked shows its pop-up on the
            // UI root with its title and copy, whose OK closes it, and the car is requested; picked again, no pop-up.
            _engine.Deliver(new FromEngineMessage { profileUpdatedCallback = new ProfileUpdatedCallback(9, "p-9", "ACE", 0, 250,
                new ulong[0], new ushort[0], new ushort[0], new ushort[0], 0, new PlayerSettings(), 0, new uint[] { 15 }) });
            UserTap(modes.GetComponentsInChildren<GameModeSelectCell>().Single(c => c.Label.text == "RACE").GetComponent<Cyvavio.UI.OverdriveButton>());
            _engine.Deliver(PlayTests.LobbyUpdate(6, (0, 0, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby)));
            FrameLoop.Run(60);
            UserTap(Assert.IsType<GameModeDetailVC>(openPlay.VisibleViewController()).GetComponentsInChildren<Cyvavio.UI.OverdriveButton>(true).Single(b => b.name == "_SelectButton"));
            FrameLoop.Run(60);
            setup = Assert.IsType<MatchSetup_ViewController>(Assert.IsType<GameV2_Storyboard>(openPlay.VisibleViewController()).VisibleViewController());
            Assert.Null(pickTheIce(setup));
            var popUp = Assert.Single(GameObject.FindGameObjectWithTag("RootCanvas").GetComponentsInChildren<X52IceConnected_PopUp>());
            Assert.Equal(new[] { "truckUnlock.ice.title", "truckUnlock.ice.copy", "cyvavioButton.ok" }, new[] { "_TitleText", "_DisplayText", "_OkButton" }.Select(part => label(popUp, part)));
            Press(popUp, "_OkButton");
            Assert.True(popUp == null);
            System.Func<ulong[]> requested = () => _engine.AllSent.Where(m => m.GetTag() == ToEngineMessage.Tag.vehicleSelectRequest).Select(m => m.vehicleSelectRequest.vehicleIds.Single()).ToArray();
            Assert.Equal(ice, requested().Last());
            pickTheIce(setup);
            Assert.Empty(GameObject.FindGameObjectWithTag("RootCanvas").GetComponentsInChildren<X52IceConnected_PopUp>());
            Assert.Equal(2, requested().Count(id => id == ice));
        }

        // The engine's lobby of the picked mode (lobby: its update for these players) with the host: the app has the engine
        // seat the mode's commander (this id, as this player type, player 1) in the slot it names; the mode's detail shows.
        GameModeDetailVC ModesCommanderSeated(System.Func<(byte, byte, Cyvavio.DriveEngine.GameService.ClientLobbyState)[], FromEngineMessage> lobby,
            uint commanderId, Cyvavio.DriveEngine.GamePlayerType type, OpenPlayV2_Storyboard openPlay, out byte slot)
        {
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            var inLobby = Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby;
            _engine.Deliver(lobby(new[] { ((byte)0, me, inLobby) }));
            var seat = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI;
            Assert.Equal(commanderId, seat.commanderId);
            _engine.Deliver(PlayTests.NewPlayer(1, type, commanderId));
            _engine.Deliver(PlayTests.Connected(1));
            _engine.Deliver(lobby(new[] { ((byte)0, me, inLobby), (seat.slotId, (byte)1, inLobby) }));
            FrameLoop.Run(60);
            slot = seat.slotId;
            return Assert.IsType<GameModeDetailVC>(openPlay.VisibleViewController());
        }

        [Fact]
        public void TakeoverFromHomeAfterTruckPracticeSeatsTheEnginesAutopilotDroneWithATruckAndReachesItsGamepad()
        {
            var home = BootPlayerToHome(); // on the start data: the modes, the trucks and cars, the autopilot drone 45
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            // The engine's profile: truck practice (game type 15) done; the host, connected.
            _engine.Deliver(new FromEngineMessage { profileUpdatedCallback = new ProfileUpdatedCallback(9, "p-9", "ACE", 0, 250,
                new ulong[0], new ushort[0], new ushort[0], new ushort[0], 0, new PlayerSettings(), 0, new uint[] { 15 }) });
            _engine.Deliver(PlayTests.NewPlayer(me, Cyvavio.DriveEngine.GamePlayerType.Host, 0));
            _engine.Deliver(PlayTests.Connected(me));
            var inLobby = Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby;
            FromEngineMessage Lobby(params (byte, byte, Cyvavio.DriveEngine.GameService.ClientLobbyState)[] players)
            {
                var update = PlayTests.LobbyUpdate(14, players);
                update.gameLobbyUpdate.vehicleIds = new[] { 9UL << 32 | 1, 15UL << 32 | 3, 8UL << 32 | 2 }.Take(players.Length).ToArray(); // Skull, Freewheel, Groundshock
                update.gameLobbyUpdate.connectionStates = players.Select(p => Cyvavio.DriveEngine.VehicleConnectionState.Connected).ToArray();
                return update;
            }
            Press(home, "_OpenPlayButton");
            Press(home.NavigationController.VisibleViewController(), "_OpenPlayButton");
            var openPlay = Assert.IsType<OpenPlayV2_Storyboard>(home.NavigationController.VisibleViewController());
            var modes = Assert.IsType<GameModeSelectVC>(openPlay.VisibleViewController());

            // Takeover: its slides on this first visit, then its detail once the engine's lobby holds the mode.
            UserTap(modes.GetComponentsInChildren<GameModeSelectCell>().Single(c => c.Label.text.ToUpper().EndsWith("TAKEOVER")).GetComponent<UnityEngine.UI.Button>());
            FrameLoop.Run(30);
            var slides = Assert.IsType<NextPrevViewController>(modes.PresentedViewController);
            UserTap(slides.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == "_NextButton"));
            FrameLoop.Run(60);
            UserTap(slides.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == "_ContinueButton"));
            FrameLoop.Run(30);
            // The lobby set up for takeover: the engine's new game takes its mode and seats the autopilot drone where the app asks.
            _engine.Deliver(PlayTests.LobbyUpdate(6, (0, me, inLobby))); // the host's new game
            Assert.Equal(14u, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType.gameTypeId);
            byte droneSlot;
            var detail = ModesCommanderSeated(Lobby, 45, Cyvavio.DriveEngine.GamePlayerType.Drone, openPlay, out droneSlot);

            // Its detail's About: the slides again, which close.
            UserTap(detail.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == "_AboutButton"));
            FrameLoop.Run(30);
            slides = Assert.IsType<NextPrevViewController>(detail.PresentedViewController);
            UserTap(slides.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == "_NextButton"));
            FrameLoop.Run(60);
            UserTap(slides.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == "_ContinueButton"));
            FrameLoop.Run(30);
            Assert.Null(detail.PresentedViewController);
            Assert.DoesNotContain(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name.EndsWith("(Clone)")); // none left behind

            // A guest joins with a car; Select opens match setup.
            _engine.Deliver(PlayTests.NewPlayer(2, Cyvavio.DriveEngine.GamePlayerType.Remote, 0));
            _engine.Deliver(PlayTests.Connected(2));
            _engine.Deliver(Lobby((0, me, inLobby), (droneSlot, 1, inLobby), (2, 2, Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady)));
            UserTap(detail.GetComponentsInChildren<Cyvavio.UI.OverdriveButton>(true).Single(b => b.name == "_SelectButton"));
            FrameLoop.Run(60);
            var game = Assert.IsType<GameV2_Storyboard>(openPlay.VisibleViewController());
            var setup = Assert.IsType<MatchSetup_ViewController>(game.VisibleViewController());

            // Create, and the engine moves the track scan on to the countdown: takeover's gamepad.
            Press(setup, "_CreateGameButton");
            _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(60);
            Assert.IsType<sb_TakeoverGamepadView>(game.VisibleViewController().GetComponentInChildren<sb_BaseGamepad_View>());
        }

        [Fact]
        public void ATruckHeardOnItsChargerLetsTakeoversPracticeStartTruckPracticeAgainstItsCommanderAndFinishingItOpensTakeoversSlides()
        {
            var home = BootPlayerToHome(); // a new player: truck practice not done
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            Press(home, "_OpenPlayButton");
            Press(home.NavigationController.VisibleViewController(), "_OpenPlayButton");
            var openPlay = Assert.IsType<OpenPlayV2_Storyboard>(home.NavigationController.VisibleViewController());
            var modes = Assert.IsType<GameModeSelectVC>(openPlay.VisibleViewController());
            System.Func<UnityEngine.UI.Button> takeover = () => modes.GetComponentsInChildren<GameModeSelectCell>().Single(c => c.Label.text.ToUpper().EndsWith("TAKEOVER")).GetComponent<UnityEngine.UI.Button>();

            // Takeover's first visit: the truck detect; Continue, and the phone hears a Freewheel on its charger: Practice.
            UserTap(takeover());
            FrameLoop.Run(30);
            var detect = Assert.IsType<TruckDetect_ViewController>(modes.PresentedViewController);
            System.Func<Component, string, UnityEngine.UI.Button> part = (screen, name) => screen.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == name);
            UserTap(part(detect, "_ContinueButton"));
            const ulong freewheel = 15UL << 32 | 0x1551; // a truck no other lobby has held (the app keeps a vehicle's record for its run)
            AccountTests.Heard(freewheel, 3387, Cyvavio.BatteryState.Charging, -40);
            UserTap(part(detect, "_PracticeButton"));
            FrameLoop.Run(30);

            // The lobby set up for truck practice: the host's new game, its mode, and the engine seats the practice commander (51).
            var inLobby = Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby;
            _engine.Deliver(PlayTests.NewPlayer(me, Cyvavio.DriveEngine.GamePlayerType.Host, 0));
            _engine.Deliver(PlayTests.Connected(me));
            _engine.Deliver(PlayTests.LobbyUpdate(6, (0, me, inLobby)));
            Assert.Equal(15u, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType.gameTypeId);
            FromEngineMessage Lobby(params (byte, byte, Cyvavio.DriveEngine.GameService.ClientLobbyState)[] players)
            {
                var update = PlayTests.LobbyUpdate(15, players);
                update.gameLobbyUpdate.vehicleIds = new[] { freewheel, 9UL << 32 | 1 }.Take(players.Length).ToArray(); // the Freewheel, a Skull
                update.gameLobbyUpdate.connectionStates = players.Select(p => Cyvavio.DriveEngine.VehicleConnectionState.Connected).ToArray();
                return update;
            }
            byte slot;
            var detail = ModesCommanderSeated(Lobby, 51, Cyvavio.DriveEngine.GamePlayerType.Ai, openPlay, out slot);
            UserTap(detail.GetComponentsInChildren<Cyvavio.UI.OverdriveButton>(true).Single(b => b.name == "_SelectButton"));
            FrameLoop.Run(60);
            var game = Assert.IsType<GameV2_Storyboard>(openPlay.VisibleViewController());
            Press(Assert.IsType<MatchSetup_ViewController>(game.VisibleViewController()), "_CreateGameButton");
            _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(60);
            var practice = Assert.IsType<sb_TruckPracticeGamepadView>(game.VisibleViewController().GetComponentInChildren<sb_BaseGamepad_View>());
            // Everyone ready, the announcer's call played: the countdown runs out.
            _engine.Deliver(new FromEngineMessage { lobbySyncAllPlayersReady = new LobbySyncAllPlayersReady(Cyvavio.DriveEngine.GameService.LobbySyncType.WaitForGamepadBeforeCountdown) });
            var call = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.publicAddressEmotion).publicAddressEmotion;
            _engine.Deliver(new FromEngineMessage { emotionServiceCompleteResponse = new Cyvavio.DriveEngine.EmotionService.EmotionServiceCompleteResponse(
                call.callbackId, Cyvavio.DriveEngine.EmotionService.CallbackStatusType.SuccessfulPlay) });
            FrameLoop.Run(300);

            // Its three steps, each a pop-up whose Practice goes on: the first after half a minute, the second 20 s
            // later, the third once the engine's rage meter is full; the rage item used up, training is complete.
            // Each in the game storyboard's Modal Container, over its screen. Practice tapped in the frame its step
            // shows, within its fade-in, is refused under the input blocker; tapped after the fade, it goes on. The
            // engine pausing the game within the first's fade-in (its car dropped) closes it; its resume shows one.
            // The second is closed instead by its slides' own Continue (their one slide has no Next): the game resumes as
            // on Practice.
            var nav = practice.NavigationController;
            var container = game.transform.Find("Modal Container");
            void Step(string modal, int seconds, bool dropped = false, bool bySlides = false)
            {
                for (int frame = 0; frame < 60 * seconds && nav.Modal != modal; frame++) FrameLoop.Run(1);
                if (dropped) {
                    _engine.Deliver(new FromEngineMessage { gamePaused = new GamePaused(me, me, me, false, GamePauseState.GamePauseStateVehicleDisconnected) });
                    FrameLoop.Run(30);
                    Assert.Equal(0, container.childCount);
                    _engine.Deliver(new FromEngineMessage { gameResumed = new GameResumed(me) });
                    Assert.Equal(1, container.childCount);
                }
                Assert.Equal(modal, nav.Modal);
                Assert.True(nav.ModalView.transform.IsChildOf(container));
                Assert.Contains("input blocker", Assert.ThrowsAny<Xunit.Sdk.XunitException>(() => UserTap(part(nav.ModalView, "_PracticeButton"))).Message);
                FrameLoop.Run(30);
                System.Func<int> resumes = () => _engine.AllSent.Count(m => m.GetTag() == ToEngineMessage.Tag.resumeGame);
                int resumed = resumes();
                var slides = nav.ModalView.GetComponentInChildren<sb_SlideController>(); // the set shown for the car
                UserTap(bySlides ? part(slides, "_ContinueButton") : part(nav.ModalView, "_PracticeButton"));
                FrameLoop.Run(30);
                Assert.Equal(0, container.childCount);
                Assert.Equal(resumed + 1, resumes());
                if (dropped) { // the engine's resume that Practice asked for, and a drop later in play and its resume, show no step again
                    _engine.Deliver(new FromEngineMessage { gameResumed = new GameResumed(me) });
                    FrameLoop.Run(30);
                    _engine.Deliver(new FromEngineMessage { gamePaused = new GamePaused(me, me, me, false, GamePauseState.GamePauseStateVehicleDisconnected) });
                    _engine.Deliver(new FromEngineMessage { gameResumed = new GameResumed(me) });
                    Assert.Equal(0, container.childCount);
                }
            }
            Step("truckpractice1_modal", 30, dropped: true);
            Step("truckpractice2_modal", 20, bySlides: true);
            _engine.Deliver(new FromEngineMessage { rageModeMeterUpdated = new RageModeMeterUpdated(me, true, 0.1f, 1f) });
            Step("truckpractice3_modal", 1);
            _engine.Deliver(new FromEngineMessage { rageModeItemControlUpdated = new RageModeItemControlUpdated(me, true, 0.2f, 1f) });
            _engine.Deliver(new FromEngineMessage { rageModeItemControlUpdated = new RageModeItemControlUpdated(me, false, 0.2f, 0f) });
            FrameLoop.Run(90);
            Assert.Equal("truckpractice_complete", nav.Modal);
            Assert.Equal(1, container.childCount); // no step left over the gamepad
            Assert.Equal(15u, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.addTrainingModuleAsCompleted).addTrainingModuleAsCompleted.trainingModuleID);
            // The engine pausing the game under it (its car dropped) closes it; its resume shows it again.
            _engine.Deliver(new FromEngineMessage { gamePaused = new GamePaused(me, me, me, false, GamePauseState.GamePauseStateVehicleDisconnected) });
            FrameLoop.Run(30);
            Assert.Equal(0, container.childCount);
            _engine.Deliver(new FromEngineMessage { gameResumed = new GameResumed(me) });
            FrameLoop.Run(30);
            Assert.Equal("truckpractice_complete", nav.Modal);

            // Quit: the engine hears the player leave and says the player has left; Home.
            UserTap(part(nav.ModalView, "_QuitPracticeButton"));
            Assert.Equal(me, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.exitGame).exitGame.playerId);
            _engine.Deliver(new FromEngineMessage { gameExited = new GameExited(me) });
            FrameLoop.Run(60);
            home = Assert.IsType<Home_ViewController>(SceneDirector.Instance.CurrentVisibleView);

            // Takeover again, with no profile from the engine: its first visit's slides.
            Press(home, "_OpenPlayButton");
            Press(home.NavigationController.VisibleViewController(), "_OpenPlayButton");
            openPlay = Assert.IsType<OpenPlayV2_Storyboard>(home.NavigationController.VisibleViewController());
            modes = Assert.IsType<GameModeSelectVC>(openPlay.VisibleViewController());
            UserTap(takeover());
            FrameLoop.Run(30);
            Assert.IsType<NextPrevViewController>(modes.PresentedViewController);
        }

        [Fact]
        public void AWonRacesLootDropFollowsTheMedalsItsPrizeCardOpensItsDetailAndItsCoinsAreTheMatchsRewardOnTheWayToTheResultsWhoseContinuePlaysASecondGameWhoseFailedLobbyShowsOneAlert()
        {
            var home = BootPlayerToHome();
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            // The engine's tables gain a silver box (coins or the boost upgrade).
            _engine.Deliver(new FromEngineMessage { updateLootDrops = new EngineMetaGame.UpdateLootDrops(new[] {
                new EngineMetaGame.LootDropBox(4, "silver box", "Loot_Silver", new[] { new EngineMetaGame.LootDropReward(0, 50, 1f, EngineMetaGame.ELootDropRewardType.Coins),
                    new EngineMetaGame.LootDropReward(7, 1, 1f, EngineMetaGame.ELootDropRewardType.Upgrade) }) }) });
            StoreGarageTests.UpgradesForCar9FromTheEngine(_engine, "boost");

            // Race from the mode screen; the engine's lobby holds the host's Skull and a guest's Groundshock, both ready.
            Press(home, "_OpenPlayButton");
            Press(home.NavigationController.VisibleViewController(), "_OpenPlayButton");
            var openPlay = Assert.IsType<OpenPlayV2_Storyboard>(home.NavigationController.VisibleViewController());
            UserTap(Assert.IsType<GameModeSelectVC>(openPlay.VisibleViewController()).GetComponentsInChildren<GameModeSelectCell>().Single(c => c.Label.text == "RACE").GetComponent<Cyvavio.UI.OverdriveButton>());
            var ready = Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady;
            _engine.Deliver(PlayTests.NewPlayer(me, Cyvavio.DriveEngine.GamePlayerType.Host, 0));
            _engine.Deliver(PlayTests.Connected(me));
            _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Remote, 0));
            _engine.Deliver(PlayTests.Connected(1));
            var lobby = SkullAndGroundshockConnected(6, me, ready);
            _engine.Deliver(lobby);
            FrameLoop.Run(60);
            UserTap(Assert.IsType<GameModeDetailVC>(openPlay.VisibleViewController()).GetComponentsInChildren<Cyvavio.UI.OverdriveButton>(true).Single(b => b.name == "_SelectButton"));
            FrameLoop.Run(60);
            var game = Assert.IsType<GameV2_Storyboard>(openPlay.VisibleViewController());
            Press(Assert.IsType<MatchSetup_ViewController>(game.VisibleViewController()), "_CreateGameButton");
            _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(60);
            Assert.NotNull(game.VisibleViewController().GetComponentInChildren<sb_BaseGamepad_View>());

            // The host wins and the engine awards it a loose loot drop; the results open on the versus screen.
            var won = PlayTests.Finished(me, 0, 40);
            won.looseLootDropsAwarded = 1;
            _engine.Deliver(new FromEngineMessage { gameCompleted = won });
            _engine.Deliver(new FromEngineMessage { gameCompleted = PlayTests.Finished(1, 1, 25) });
            _engine.Deliver(new FromEngineMessage { looseLootUpdatedCallback = new LooseLootUpdatedCallback(new uint[] { 4 }) });
            _engine.Deliver(new FromEngineMessage { gameEndStateUpdated = new GameEndStateUpdated(GameEndState.GameEndStateNormal) });
            FrameLoop.Run(60);
            var results = Assert.IsType<OpenPlay_GameResults_Storyboard>(openPlay.VisibleViewController());
            UserTap(Assert.IsType<ResultVersus_ViewController>(results.VisibleViewController()).GetComponentInChildren<UnityEngine.UI.Button>()); // Continue
            FrameLoop.Run(30);
            Assert.IsType<Medals_ViewController>(results.VisibleViewController());

            // When the medals have played, the loot drop, which loads with its prize cards not yet listed: its box opens
            // through the engine, on a card for each prize.
            OpenPlayLootDrop_ViewController loot = null;
            var exceptions = new List<string>();
            System.Action<string, LogType> logged = (message, type) => { if (type == LogType.Exception) exceptions.Add(message); };
            Debug.onLog += logged;
            Assert.True(FrameLoop.RunUntil(() => (loot = results.VisibleViewController() as OpenPlayLootDrop_ViewController) != null, 300));
            FrameLoop.Run(30);
            Debug.onLog -= logged;
            Assert.Empty(exceptions);
            var fields = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            System.Func<string, object> field = name => typeof(OpenPlayLootDrop_ViewController).GetField(name, fields).GetValue(loot);
            UserTap((UnityEngine.UI.Button)field("_BoxButton"));
            FrameLoop.Step();
            Assert.Equal(0u, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.requestOpenLooseLootDrop).requestOpenLooseLootDrop.lootIndex);
            _engine.Deliver(new FromEngineMessage { lootOpenedContentsCallback = new LootOpenedContentsCallback(new[] {
                new EngineMetaGame.LootReceived(0, 50, EngineMetaGame.ELootDropRewardType.Coins, 0), new EngineMetaGame.LootReceived(7, 1, EngineMetaGame.ELootDropRewardType.Upgrade, 0) }) });
            FrameLoop.Step();
            var cards = ((Cyvavio.Core.UI.ListView)field("_CardListView")).GetComponentsInChildren<ItemCard_View>();
            Assert.Equal(2, cards.Length);

            // The upgrade's card opens its detail, whose close dismisses it.
            UserTap((Cyvavio.UI.OverdriveButton)typeof(ItemCard_View).GetField("_CardButton", fields).GetValue(cards[1]));
            FrameLoop.Run(30);
            var detail = Assert.IsType<ItemDetailModal_VC>(loot.PresentedViewController);
            UserTap((Cyvavio.UI.OverdriveButton)typeof(ItemDetailModal_VC).GetField("_CloseButton", fields).GetValue(detail));
            FrameLoop.Run(30);
            Assert.Null(loot.PresentedViewController);

            // Continue keeps the first prize, its coins, as the match's reward and goes on to the results.
            UserTap((Cyvavio.UI.OverdriveButton)field("_ContinueButton"));
            Assert.Equal(50u, ApplicationServices.GameConfig.Match.RewardData.PointsAwarded);
            FrameLoop.Run(30);
            var resultsScreen = Assert.IsType<Results_ViewController>(results.VisibleViewController());

            // The game's gamepad heard once that it was left (its outro music). Continue: the rematch, which the engine's rematch
            // lobby answers with match setup, whose race is a second game; the lobby failing in it is heard by its live gamepad
            // alone: one alert, whose Quit goes Home, where the second gamepad has let go of the lobby's failure too.
            var outros = new[] { Cyvavio.AudioMetaData.GameState.Musicstate.Racewin, Cyvavio.AudioMetaData.GameState.Musicstate.Racelose };
            Assert.Single(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.audioMessageUnion && m.audioMessageUnion.GetTag() == AudioMessageUnion.Tag.postAudioMusicState
                && outros.Contains((Cyvavio.AudioMetaData.GameState.Musicstate)(uint)m.audioMessageUnion.postAudioMusicState.gameState));
            Press(resultsScreen, "_ButtonsContainer/_ContinueButton");
            lobby.gameLobbyUpdate.gameId = 8; // the engine's rematch lobby
            _engine.Deliver(lobby);
            FrameLoop.Run(60);
            game = Assert.IsType<GameV2_Storyboard>(openPlay.VisibleViewController());
            Press(Assert.IsType<MatchSetup_ViewController>(game.VisibleViewController()), "_CreateGameButton");
            _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(60);
            Assert.Same(game.VisibleViewController().GetComponentInChildren<sb_BaseGamepad_View>(), Assert.Single(PlayTests.LobbyFailedHandlers()).Target);
            // The count-in's countdown hangs in the game storyboard's Modal Container; the alert goes on its Foreground View, and
            // the gamepad is drawn beneath them and its bar, as the game storyboard is in open play's. Quit: the countdown goes.
            var countdown = Assert.Single(UnityEngine.Object.FindObjectsOfType<sb_Countdown_ViewController>());
            Assert.True(countdown.transform.IsChildOf(game.transform.Find("Modal Container")));
            lobby.gameLobbyUpdate.gameLobbyState = Cyvavio.DriveEngine.GameService.GameLobbyState.Failed;
            _engine.Deliver(lobby);
            FrameLoop.Run(30);
            PlayTests.ScreenBeneathBarAlertsAndModals(game);
            PlayTests.ScreenBeneathBarAlertsAndModals(openPlay);
            PlayTests.QuitTheOneAlert();
            Assert.IsType<Home_ViewController>(SceneDirector.Instance.CurrentVisibleView);
            Assert.Empty(PlayTests.LobbyFailedHandlers());
            Assert.True(countdown == null);
        }

        [Fact]
        public void AFirstVisitToOpenPlayFromHomeShowsTheOpenPlayOnboardingOverTheModeScreen()
        {
            var home = BootToHome();
            CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.OpenPlayVisitCount); // a new install: open play never visited

            Press(home, "_OpenPlayButton");
            Press(home.NavigationController.VisibleViewController(), "_OpenPlayButton");
            Assert.NotNull(SceneDirector.Instance.OverlayViewLayer.GetComponent<OpenPlayOnboarding>());
            Assert.Equal(1, CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount, 0));
            FrameLoop.Run(60);
            Assert.IsType<OpenPlayV2_Storyboard>(home.NavigationController.VisibleViewController());
        }

        [Fact]
        public void TheSecondSystemsCampaignGoesOnTheStartsDirectedTasksToMatchSetupWhosePlayerPickerSeatsAGuestThenThroughTheScansPowerZoneToTheGame()
        {
            var sbHome = SecondSystemsHomeOnACleanMachine();
            var nav = sbHome.NavigationController;
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            var ready = Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady;
            ulong groundshock = 8UL << 32 | 1, skull = 9UL << 32 | 2, boson = 2UL << 32 | 3;
            // The engine's tournament lobby: the seated players and their cars (0: none).
            FromEngineMessage Lobby(params (byte slot, byte player, Cyvavio.DriveEngine.GameService.ClientLobbyState state, ulong car)[] seats)
            {
                var update = TournamentLobby(3, 7, seats.Select(p => (p.slot, p.player, p.state)).ToArray());
                update.gameLobbyUpdate.vehicleIds = seats.Select(p => p.car).ToArray();
                update.gameLobbyUpdate.connectionStates = seats.Select(p => p.car != 0 ? Cyvavio.DriveEngine.VehicleConnectionState.Connected : Cyvavio.DriveEngine.VehicleConnectionState.Disconnected).ToArray();
                return update;
            }

            // The play modes' campaign: the engine's new lobby holds the host and its car; the mission has it seat its
            // commander. Go is enabled on the directed tasks the engine gave at the start.
            Press(sbHome, "_HostButton");
            var playMode = Assert.IsType<imf_PlayMode_ViewController>(nav.NavigationView.ViewController);
            UserTap(playMode.GetComponentsInChildren<imf_PlayModeListViewCell>()[0].transform.Find("_Button").GetComponent<UnityEngine.UI.Button>());
            _engine.Deliver(PlayTests.NewPlayer(me, Cyvavio.DriveEngine.GamePlayerType.Host, 200));
            _engine.Deliver(PlayTests.Connected(me));
            _engine.Deliver(TournamentLobby(5, 7, (0, me, ready)));
            FrameLoop.Run(60);
            _engine.Deliver(Lobby((0, me, ready, groundshock)));
            var campaign = Assert.IsType<sb_Campaign_ViewController>(nav.NavigationView.ViewController);
            var commander = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI.commanderId;
            _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, commander));
            _engine.Deliver(PlayTests.Connected(1));
            _engine.Deliver(Lobby((0, me, ready, groundshock), (1, 1, ready, 0)));
            FrameLoop.Run(60);
            Press(campaign, "_GoButton");
            var setup = Assert.IsType<sb_MatchSetup_ViewController>(nav.NavigationView.ViewController);
            var fields = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            System.Func<byte, string, Cyvavio.UI.OverdriveButton> slotButton = (slot, name) => (Cyvavio.UI.OverdriveButton)typeof(MatchSetupSlotView)
                .GetField(name, fields).GetValue(setup.GetComponentsInChildren<MatchSetupSlotView>().Single(v => v.SlotId == slot));

            // The empty slot's player button: a mission's picker lists the players nearby (the engine's guest 2), not
            // commanders; the picked one is asked to connect, and once the engine seats it the picker closes.
            UserTap(slotButton(Cyvavio.MatchService.Slot.InvalidID, "_PlayerButton"));
            FrameLoop.Run(30);
            var players = Assert.IsType<sb_PlayerSelect_View>(nav.ForegroundView.GetSubview("playerselect"));
            _engine.Deliver(PlayTests.NewPlayer(2, Cyvavio.DriveEngine.GamePlayerType.Remote, 0));
            _engine.Deliver(new FromEngineMessage { playerConnectionStateChanged = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionStateUpdate(
                2, Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionState.Available, default(Cyvavio.DriveEngine.ExternalInterface.PlayerService.ConnectionFlags)) });
            FrameLoop.Run(30);
            UserTap(Assert.Single(players.GetComponentsInChildren<SlotPlayerCell>()).SelectButton);
            Assert.Equal(2, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.requestConnectToPlayer).requestConnectToPlayer.playerId);
            _engine.Deliver(PlayTests.Connected(2));
            _engine.Deliver(Lobby((0, me, ready, groundshock), (1, 1, ready, 0), (2, 2, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby, 0)));
            FrameLoop.Run(30);
            Assert.Null(nav.ForegroundView.GetSubview("playerselect"));

            // The guest readies its own car; the car the phone hears then goes to the commander by itself, and the engine
            // connects it: the host creates the game, which starts.
            _engine.Deliver(Lobby((0, me, ready, groundshock), (1, 1, ready, 0), (2, 2, ready, boson)));
            FrameLoop.Run(30);
            AccountTests.Heard(skull, 3387, Cyvavio.BatteryState.Charging, -40);
            FrameLoop.Run(30);
            var car = _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.vehicleSelectRequest).vehicleSelectRequest;
            Assert.Equal(new[] { 1UL, skull }, new[] { car.slotId, car.vehicleIds.Single() });
            _engine.Deliver(Lobby((0, me, ready, groundshock), (1, 1, ready, skull), (2, 2, ready, boson)));
            FrameLoop.Run(30);
            Press(setup, "_CreateGameButton");
            var scan = Assert.IsType<sb_TrackScan_ViewController>(nav.NavigationView.ViewController);
            // The engine scans a track with a power zone and is ready: the scan's power zone button opens its details.
            _engine.Deliver(new FromEngineMessage { preGameStateUpdated = new PreGameStateUpdated(BaseStation.PreGameState.ScanningTrack) });
            _engine.Deliver(new FromEngineMessage { trackDetectionComplete = new TrackDetectionComplete(new int[0], BaseStation.Gen1TrackCode.Invalid, false, "SRZRSRR") });
            _engine.Deliver(new FromEngineMessage { preGameStateUpdated = new PreGameStateUpdated(BaseStation.PreGameState.ReadyForGame) });
            UserTap((Cyvavio.UI.OverdriveButton)typeof(sb_TrackScan_ViewController).GetField("_FXZButtonReal", fields).GetValue(scan));
            FrameLoop.Run(30); // the modal fades in
            UserTap(Assert.IsType<ZFXDetails_ViewController>(nav.ModalView.ViewController)._CloseButton);
            Assert.Equal("", nav.Modal);
            _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(60);
            Assert.IsType<sb_Gamepad_ViewController>(nav.NavigationView.ViewController);
        }
    }
}

namespace Cyvavio.Tests
{
    /// <summary>The campaign service (the engine's feature toggles on) playing the shipped campaign's mission.</summary>
    public class CampaignServiceTests : EngineTest, System.IDisposable
    {
        public new void Dispose()
        {
            ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Campaign_Refactor, false);
            GameType.GetGameTypes().Clear();
            CommanderType.GetCommanderTypes().Clear();
            ApplicationServices.ContentUnlockService?.RemoveGameModeBadge(1); // the "new mode" badge is kept in the prefs file
            base.Dispose();
        }

        [Fact]
        public void AMissionsDirectedTasksAreActivatedAtTheGameStartCountTheirProgressAndAfterTheGameEarnStarsCoinsAndTheUnlocks()
        {
            GameTypesFromTheEngine(_engine, new EngineMetaGame.GameDefinition(6, 2, "Race", "laps", new string[0], new int[0]),
                new EngineMetaGame.GameDefinition(1, 2, "Battle", "points", new string[0], new int[0]));
            CommanderType.RefreshCommanderTypes();
            var stars = new[] { new EngineMetaGame.CommanderStar(10, ""), new EngineMetaGame.CommanderStar(10, ""), new EngineMetaGame.CommanderStar(10, "") };
            _engine.Deliver(new FromEngineMessage { updateCommanderInfoCallback = new EngineMetaGame.UpdateCommanderInfo(new[] {
                new EngineMetaGame.Commander(0, 1, 1, 9, 6, 3, 0, true, "Crashbot", "Crashbot", "", "", "", new[] { "", "", "", "" }, "",
                    stars, new string[0], new EngineMetaGame.DrivingLicenseCategory[0], 0, 1) }) });
            // The engine started as the app's start starts it (a fresh run's), whose toggles turn the refactored campaign on.
            Cyvavio.DriveEngine.DriveEngine.Destroy();
            DriveEngineContext.Initialize();
            DriveEngineContext.sInstance.InitializeDriveEngine();
            _engine.Deliver(CampaignHomeTest.RefactoredCampaignOn(true));
            var services = DriveEngineContext.sInstance.LoadServices();
            Assert.True(FrameLoop.RunUntil(() => services.State == LoadDataAsyncRequest.States.Success, 100));
            // The engine's answers: the profile's campaign save (new, empty) and its directed tasks (the start's, its win worth 50 coins here).
            _engine.Deliver(new FromEngineMessage { requestCampaignProfileDataCallback = new CampaignProfileDataMessage(new CampaignProfileData(new CampaignSaveData[0])) });
            var win = new DirectedTaskMeta(501, new DirectedTaskEvent(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.TestPrimaryEvent, 0), new DirectedTaskEventModifier[0]), 50, "", "", "crashbot_win");
            var metas = UnityPlayer.Player.StartMessage("onGetDirectedTaskMeta").onGetDirectedTaskMeta.taskMetas.Select(m => m.name == win.name ? win : m).ToArray();
            _engine.Deliver(new FromEngineMessage { onGetDirectedTaskMeta = new OnGetDirectedTaskMeta(metas) });

            // The shipped campaign's game, and a lobby with the local player's pad.
            var campaign = ApplicationServices.CampaignService;
            campaign.SetCampaignGame(campaign.CurrentCampaign.Identifier);
            var mission = campaign.CurrentCampaign.CurrentMission;
            Assert.Equal(new[] { "crashbot_win", "crashbot_win_under_180_seconds", "crashbot_win_under_120_seconds" }, mission.DirectedTaskNames);
            // The shipped unlocks: beating crashbot unlocks battle (1), locked until then.
            var unlocks = ApplicationServices.ContentUnlockService;
            Assert.True(unlocks.IsGameModeLocked(1));
            Assert.False(unlocks.IsGameModeLocked(6)); // no commander unlocks it
            Assert.Same(mission, unlocks.GetCampaignToUnlockGameMode(1));
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            _engine.Deliver(new FromEngineMessage { gameLobbyUpdate = new GameLobbyUpdate(1, 77, Cyvavio.DriveEngine.GameService.GameLobbyState.CollectingData,
                default(Cyvavio.DriveEngine.GameService.HostPreGameLobbyState), default(Cyvavio.DriveEngine.GameService.GameLobbyFailedReason),
                default(Cyvavio.DriveEngine.GameService.GameLobbyType), 6, 3, true, false,
                new ulong[1], new Cyvavio.DriveEngine.VehicleAssignmentState[1], new Cyvavio.DriveEngine.VehicleConnectionState[1], new Cyvavio.DriveEngine.VehicleBatteryState[1],
                new byte[1], new byte[1], new[] { me }, new byte[] { 0 }, new uint[1], new Cyvavio.DriveEngine.NetworkService.ConnectionType[1], new sbyte[1], new MG.MutatorData[0], "") });
            campaign.RegisterForGamepadEvents();

            // The game starts: the mission's three tasks are activated.
            _engine.Deliver(new FromEngineMessage { promptUserStartGameTriggered = new PromptUserStartGameTriggered(me) });
            Assert.Equal(new ulong[] { 501, 2, 3 }, _engine.Sent.Where(m => m.GetTag() == ToEngineMessage.Tag.activateDirectedTask).Select(m => m.activateDirectedTask.eventId));
            Assert.Equal(0u, campaign.StarsEarnedThisGame);

            // The engine reports the task done: a star this game; an id no active task has counts for nothing.
            _engine.Deliver(new FromEngineMessage { onDirectedTaskComplete = new OnDirectedTaskComplete(999) });
            _engine.Deliver(new FromEngineMessage { onDirectedTaskComplete = new OnDirectedTaskComplete(501) });
            Assert.Equal(1u, campaign.StarsEarnedThisGame);
            Assert.Equal(0u, mission.StarsEarned);

            // After the game: the tasks are deactivated, the star saved, its coins paid, and the unlock of the mission after it celebrated.
            _engine.Deliver(new FromEngineMessage { onDirectedTaskGameEventsComplete = new CLAD.Void() });
            Assert.Equal(new ulong[] { 501, 2, 3 }, _engine.Sent.Where(m => m.GetTag() == ToEngineMessage.Tag.deactivateDirectedTask).Select(m => m.deactivateDirectedTask.eventId));
            Assert.Equal(1u, campaign.NewStarsEarnedThisGame);
            Assert.Equal(50u, campaign.CoinsAwarded);
            Assert.Equal(1u, mission.StarsEarned);
            Assert.Same(mission.Next, campaign.UnlockedCampaignMission);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.saveCampaignProfileDataMessage);
            // Crashbot beaten: battle unlocked, and badged as new.
            Assert.False(unlocks.IsGameModeLocked(1));
            Assert.Equal(new[] { 1u }, campaign.GameModesUnlocked);
            Assert.True(unlocks.IsGameModeBadged(1));
        }
    }

    /// <summary>The second navigation system's tournament, training and campaign from the player's boot.</summary>
    public class SecondSystemCampaignTests : SecondSystemTest
    {
        [Fact]
        public void WithCampaignRefactorOffSbPlayModesTournamentOpensTheChaptersAMissionsDetailWhoseBackClosesItAndStartsItsGame()
        {
            Tap(Part(SbPlayMode(("Campaign_Refactor", false)), "_TournamentButton"));
            HostedLobby(ToEngineMessage.Tag.createHostGame, 6);
            var chapters = Shown<sb_ChapterSelect_ViewController>().GetComponentsInChildren<ChapterSelectCell>();
            Assert.Equal(new[] { true, false }, chapters.Select(c => c.CellButton.interactable)); // the second chapter's mission needs the first won
            Tap(chapters[0].CellButton);
            var missions = Shown<sb_ChapterMissionSelect_ViewController>();
            Tap(Part(missions, "_InfoButton"));
            Assert.Equal("missiondetail", _nav.Modal);
            var detail = _nav.ModalView.GetComponentInChildren<sb_MissionDetail_View>();
            Assert.Equal("crashbot", Field<UnityEngine.UI.Text>(detail, "_Title").text);
            Tap(Part(detail, "_BackButton"));
            Assert.Equal("", _nav.Modal);

            // Challenge: the engine sets the mission's goal and seats its commander; match setup's Create, the track scan, the game.
            UserTap(Part(missions, "_ChallengeButton"));
            Assert.Equal(3, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType.valueToReach);
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            var ready = Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady;
            _engine.Deliver(TournamentLobby(3, 7, (0, me, ready)));
            var crashbot = missions.SelectedMission.Commander.CommanderId;
            Assert.Equal(crashbot, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI.commanderId);
            _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, crashbot));
            _engine.Deliver(PlayTests.Connected(me));
            _engine.Deliver(PlayTests.Connected(1));
            _engine.Deliver(TournamentLobby(3, 7, (0, me, ready), (1, 1, ready)));
            FrameLoop.Run(60);
            Tap(Part(Shown<sb_MatchSetup_ViewController>(), "_CreateGameButton"));
            Shown<sb_TrackScan_ViewController>();
            _engine.Deliver(new FromEngineMessage { promptUserStartGameTriggered = new PromptUserStartGameTriggered(me) });
            _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(60);
            Shown<sb_Gamepad_ViewController>();
        }

        [Fact]
        public void SbPlayModesTrainingStartsAModuleWhoseGameEndsOnTheTrainingListWithItsCompletedViewUntilContinueThenTheBarsBackGoesBack()
        {
            Tap(Part(SbPlayMode(), "_TrainingButton"));
            var modules = Shown<sb_Training_ViewController>().GetComponentsInChildren<TrainingModuleCell>();
            Assert.Equal(new[] { "training.basics.title", "training.practice.title", "training.weapons.title" }, modules.Select(m => m.Title.text));

            // The basics module: its lobby, its game type and opponent; then match setup, the track scan and its game.
            UserTap(modules[0].Button);
            HostedLobby(ToEngineMessage.Tag.createHostGame, 19);
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            var opponent = _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI.commanderId;
            _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, opponent));
            _engine.Deliver(PlayTests.Connected(me));
            _engine.Deliver(PlayTests.Connected(1));
            var ready = Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady;
            var lobby = PlayTests.LobbyUpdate(19, (0, me, ready), (1, 1, ready));
            lobby.gameLobbyUpdate.vehicleIds = new[] { 9UL << 32 | 1, 8UL << 32 | 2 }; // a Skull, a Groundshock
            lobby.gameLobbyUpdate.connectionStates = new[] { Cyvavio.DriveEngine.VehicleConnectionState.Connected, Cyvavio.DriveEngine.VehicleConnectionState.Connected };
            _engine.Deliver(lobby);
            FrameLoop.Run(60);
            Assert.True(ApplicationServices.GameConfig.Match.IsTraining);
            Assert.Equal(19u, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType.gameTypeId);
            Tap(Part(Shown<sb_MatchSetup_ViewController>(), "_CreateGameButton"));
            _engine.Deliver(new FromEngineMessage { promptUserStartGameTriggered = new PromptUserStartGameTriggered(me) });
            _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(60);
            Shown<sb_Gamepad_ViewController>();

            // The engine ends it: the module done, back on the training list with its completed view until Continue.
            _engine.Deliver(new FromEngineMessage { gameCompleted = PlayTests.Finished(me, 0, 25) });
            _engine.Deliver(new FromEngineMessage { gameCompleted = PlayTests.Finished(1, 1, 0) });
            _engine.Deliver(new FromEngineMessage { gameEndStateUpdated = new GameEndStateUpdated(GameEndState.GameEndStateNormal) });
            FrameLoop.Run(60);
            Assert.Equal(19u, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.addTrainingModuleAsCompleted).addTrainingModuleAsCompleted.trainingModuleID);
            Shown<sb_Training_ViewController>();
            Tap(Part(Assert.IsType<sb_TrainingComplete_View>(_nav.ForegroundView.GetSubview("training_basics_complete_view")), "_ContinueButton"));
            Assert.Null(_nav.ForegroundView.GetSubview("training_basics_complete_view"));
            Back();
            Shown<sb_PlayMode_ViewController>();
        }

        [Fact]
        public void TheCampaignShowsTheSelectedMissionsStarPanelAloneWhoseThreeStarsShowTheirObjectivesAndWhoseAboutOpensTheMissionsDetailUntilItsBack()
        {
            var home = SecondSystemHome(); // on the start's directed tasks
            // The engine's answer to Home's request for the tasks: one, to view a mission's detail.
            var task = new DirectedTaskContainer(77, new DirectedTaskEvent(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.ViewMissionDetail, 3), new DirectedTaskEventModifier[0]),
                DirectedTaskStatus.Active, 0, 50, "task.detail.title", "task.detail.body");
            TasksFromTheEngine(_engine, task);
            Tap(Part(home, "_HostButton"));
            Tap(Part(Shown<imf_PlayMode_ViewController>().GetComponentsInChildren<imf_PlayModeListViewCell>()[0], "_Button")); // the campaign
            HostedLobby(ToEngineMessage.Tag.createLocalGame, 6);
            var campaign = Shown<sb_Campaign_ViewController>();
            // The selected mission's row alone shows a star panel (the list's leading spacer none); the campaign counts its two missions' six stars.
            var mission = campaign.GetComponentsInChildren<sb_CampaignListViewCell>().Single(c => c.IsPanelShown);
            Assert.Same(mission._StarObjectivesView, Assert.Single(campaign.GetComponentsInChildren<sb_CampaignStaticObjectivePanel>()));
            Assert.Equal("0/6", Field<UnityEngine.UI.Text>(campaign, "_TotalStarsText").text);
            // Each star shows its objective, highlighted.
            var objectives = new[] { 1, 2, 3 }.Select(star => {
                Tap(Part(mission._StarObjectivesView, "_StarObjectiveButton" + star));
                var shown = new[] { 1, 2, 3 }.Where(i => Field<GameObject>(mission._StarObjectivesView, "_StarObjectiveBG" + i).activeSelf);
                return Assert.Single(shown) + " " + Field<UnityEngine.UI.Text>(mission._StarObjectivesView, "_DescriptionText").text;
            }).ToArray();
            Assert.Equal(new[] { "1 campaign.crashbot_win", "2 campaign.crashbot_win_under_180_seconds", "3 campaign.crashbot_win_under_120_seconds" }, objectives);
            Tap(Part(mission._StarObjectivesView, "_AboutButton"));
            var detail = Assert.IsType<sb_MissionDetail_View>(_nav.ForegroundView.GetSubview("missiondetail"));
            Assert.Equal("crashbot", Field<UnityEngine.UI.Text>(detail, "_Title").text);
            // The detail raises its task, which the engine reports done: the celebration, claimed, closes over the detail.
            Assert.Equal(DirectedTaskPrimaryType.ViewMissionDetail, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.raiseDirectedTaskEvent).raiseDirectedTaskEvent.eventData.primaryEvent.primaryType);
            TheCelebrationsClaimShowsTheCoinCardAndClaimsTheTaskOnce(_engine, _nav, task);
            Tap(Part(detail, "_BackButton"));
            Assert.Null(_nav.ForegroundView.GetSubview("missiondetail"));
        }

        // The engine's answer to the app's request for the directed tasks.
        internal static void TasksFromTheEngine(EngineSide engine, params DirectedTaskContainer[] tasks)
        {
            Assert.Contains(engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.requestDirectedTaskDataSync);
            engine.Deliver(new FromEngineMessage { directedTaskDataSync = new DirectedTaskDataSync(tasks, 60000) });
        }

        // The engine reports the task done: its celebration over that navigation, whose Claim shows the task's coins on a coin
        // card, whose tap claims the task once and closes the celebration.
        internal static void TheCelebrationsClaimShowsTheCoinCardAndClaimsTheTaskOnce(EngineSide engine, NavigationController nav, DirectedTaskContainer task)
        {
            engine.Deliver(new FromEngineMessage { onDirectedTaskComplete = new OnDirectedTaskComplete(task.eventId) });
            Assert.Equal("unlock_celebration_modal", nav.Modal);
            FrameLoop.Run(30);
            var celebration = nav.ModalView.GetComponentInChildren<CelebrationDirectedTaskView>();
            Assert.Single(UnityEngine.Object.FindObjectsOfType<CelebrationUnlockModal>()); // one celebration
            Tap(Part(celebration, "_FooterClaimButton"));
            var claim = Assert.IsType<CoinClaimView>(celebration.GetSubview("coin_claim_view"));
            Assert.Equal("\u00a2" + task.coinReward, Field<UnityEngine.UI.Text>(claim.CoinCardContainer.GetComponentInChildren<ItemCard_View>(), "ItemName").text);
            Tap(claim.ClaimOverlayButton);
            Assert.Equal(task.eventId, Assert.Single(engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.claimDirectedTask).claimDirectedTask.eventId);
            Assert.Null(nav.ModalView);
            Assert.True(celebration == null);
        }
    }
}
