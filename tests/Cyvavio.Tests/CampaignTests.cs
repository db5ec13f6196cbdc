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
            var presenter = (ViewController)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/View 1_Design")).GetComponent<ViewController>();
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

            row.CellButton.onClick.Invoke();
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
            save.onClick.Invoke();
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.saveScenario);

            name.text = "my-scenario+2";
            save.onClick.Invoke();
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

        // The game types come from the engine, as the app asks for them.
        void EngineGameTypes()
        {
            GameType.RefreshGameTypes();
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestGameTypeUpdateAll);
            _engine.Deliver(new FromEngineMessage { updateGameTypes = new EngineMetaGame.UpdateGameTypes(new[] {
                new EngineMetaGame.GameDefinition(6, 2, "Race", "laps", new string[0], new int[0]),
                new EngineMetaGame.GameDefinition(1, 2, "Battle", "points", new string[0], new int[0]) }) });
        }

        [Fact]
        public void CampaignDataLoadsMissionsWithTheEngineGameTypesTheirUnlocksBranchesAndChapters()
        {
            EngineGameTypes();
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
                GameType.GetGameTypes().Clear(); // the table as a fresh run has it, for the tests after
                CampaignData.CurrentCampaign = null;
            }
        }

        [Fact]
        public void AMissionStaysLockedUntilTheMissionItNeedsHasStarsFromTheEngine()
        {
            var context = new GameObject("DriveEngineContext").AddComponent<MainThreadBehaviour>();
            var request = new LoadDataAsyncRequest();
            ApplicationServices.Initialize(context, request);
            Assert.True(FrameLoop.RunUntil(() => request.State == LoadDataAsyncRequest.States.Success, 100));
            EngineGameTypes();
            // The engine stand-in gives every commander name the id 0; the engine's commander 0.
            CommanderType.SetCommanderType(new CommanderType(new EngineMetaGame.Commander()));
            try
            {
                CampaignData.CurrentCampaign = CampaignData.ParseJson(
                    new JSONObject("[" + Mission("m1", "race", 3, "") + "," + Mission("m2", "battle", 10, "\"m1\"") + "]"), new JSONObject("[]"));
                var missions = new MissionUserData(CampaignData.CurrentCampaign.GetAllMissions());
                Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestMissions);

                _engine.Deliver(new FromEngineMessage { localPlayerCommanderStars = new LocalPlayerCommanderStars(0, (byte)ECommanderStarType.eCST_Invalid, 0) });
                Assert.Equal(MissionState.Unlocked, missions.GetMissionState("m1"));
                Assert.Equal(MissionState.Locked, missions.GetMissionState("m2"));
                Assert.Equal("m1", missions.NextMissionId);

                _engine.Deliver(new FromEngineMessage { localPlayerCommanderStars = new LocalPlayerCommanderStars(0, (byte)ECommanderStarType.eCST_2, 1) });
                Assert.Equal(MissionState.Completed, missions.GetMissionState("m1"));
                Assert.NotEqual(MissionState.Locked, missions.GetMissionState("m2"));
                Assert.Equal(2u, ApplicationServices.ProfileService.GetLocalProfile().GetStarsEarned(0));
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
        public void TheShippedCampaignFilesLoadIntoTheLocalProfile()
        {
            var context = new GameObject("DriveEngineContext").AddComponent<MainThreadBehaviour>();
            var request = new LoadDataAsyncRequest();
            ApplicationServices.Initialize(context, request);
            Assert.True(FrameLoop.RunUntil(() => request.State == LoadDataAsyncRequest.States.Success, 100));
            EngineGameTypes();
            try
            {
                LoadCampaignData.LoadData(); // basestation/config/campaign/*.json as the app ships them
                var mission = Assert.Single(CampaignData.CurrentCampaign.GetAllMissions());
                Assert.Equal("Race", mission.GameType.Name);
                var profile = ApplicationServices.ProfileService.GetLocalProfile();
                Assert.Same(mission, Assert.Single(Assert.Single(profile.Chapters).Missions));
                Assert.Equal(0, profile.MissionData.NextMissionIndex);
                Assert.Empty(CutsceneData_Prototype.Cutscenes);
            }
            finally
            {
                GameType.GetGameTypes().Clear();
                CampaignData.CurrentCampaign = null;
            }
        }
        [Fact]
        public void HomeReachedFromTheStartHasLoadedTheShippedCampaignIntoTheProfile()
        {
            EngineGameTypes();
            try
            {
                Cyvavio.DriveEngine.DriveEngine.Destroy();
                ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.None);
                Assert.NotNull(UnityPlayer.Player.Boot());
                Assert.True(FrameLoop.RunUntil(() => { UnityPlayer.Player.ReportEngineState(); return UnityPlayer.Player.HomeReached(); }, 3600));

                var profile = ApplicationServices.ProfileService.GetLocalProfile();
                Assert.Equal("mission_1", profile.MissionData.NextMissionId);
                Assert.Same(CampaignData.CurrentCampaign.GetMissionWithIndex(0), Assert.Single(Assert.Single(profile.Chapters).Missions));
            }
            finally
            {
                GameType.GetGameTypes().Clear();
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
