using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.AssetService;
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>The developer tools: the console var menu's engine vars and the saved-preferences screen.</summary>
    public class DevTests : PlayerTest
    {
        [Fact]
        public void ConsoleVarEditedInTheMenuIsSetToggledAndResetInTheEngine()
        {
            // A row of the menu for one of the engine's vars, as UpdateConsoleVarData makes it.
            var speed = new ConsoleVarMenu.ConsoleVarEntry("DevTest.MaxSpeed", "DevTest", 0, 1000, false, true, true);
            speed._valueString = "420";
            speed.UpdateFromTextField();
            Assert.Equal(420, ConsoleVarMenu.GetVarAsInt64("DevTest.MaxSpeed"));
            Assert.Equal("420", speed._valueString);
            Assert.Equal(420f, speed._sliderValue);
            Assert.False(speed._isDefaultValue);

            var lights = new ConsoleVarMenu.ConsoleVarEntry("DevTest.Lights", "DevTest", 0, 1, true, true, true);
            lights.Toggle();
            Assert.True(ConsoleVarMenu.GetVarAsBool("DevTest.Lights"));

            speed.ResetToDefault();
            Assert.Equal(0, ConsoleVarMenu.GetVarAsInt64("DevTest.MaxSpeed"));
            Assert.True(speed._isDefaultValue);
        }

        [Fact]
        public void ConsoleVarsSavedFromTheMenuAreLoadedBackThroughTheEngine()
        {
            // The menu's button with the blocking panel beside it, as the dev canvas holds them.
            var canvas = new GameObject("DevCanvas");
            new GameObject("BlockingPanel").AddComponent<OverdriveImage>().transform.SetParent(canvas.transform);
            var button = new GameObject("ConsoleVarsButton").AddComponent<Button>();
            button.transform.SetParent(canvas.transform);
            var menu = button.gameObject.AddComponent<ConsoleVarMenu>();
            FrameLoop.Step();
            button.onClick.Invoke();

            ConsoleVarMenu.SetVarWithString("DevTest.Laps", "7");
            GUI.Tap("Save All");
            menu.OnGUI();
            ConsoleVarMenu.SetVarWithString("DevTest.Laps", "9");
            GUI.Tap("Load All");
            menu.OnGUI();
            Assert.Equal(7, ConsoleVarMenu.GetVarAsInt64("DevTest.Laps"));
        }

        static Text Field(Component row, string name)
        {
            return row.GetComponentsInChildren<Text>(true).Single(t => t.name == name);
        }

        [DllImport("DriveEngine")] static extern void StandInSetDevFeaturesEnabled(int enabled);

        static string[] Rows(Component page)
        {
            return page.GetComponentsInChildren<Text>(true).Select(t => t.text).Where(s => s != null && s.EndsWith(": ")).ToArray();
        }

        [Fact]
        public void DevPanelOpensWhereDevFeaturesAreOnListsItsPagesAndRowsAndShowsThePickedPage()
        {
            StandInSetDevFeaturesEnabled(1);
            try
            {
                // The boot scene's objects; the cache holds no CommonUI/NewGuyDev here, so the scene director
                // made with dev features on gets the cache's not-found placeholder for it.
                DriveEngineContext.Initialize();
                Cyvavio.Core.UI.Components.ThemeSystem.Create();
                new GameObject("ResourceCache").AddComponent<ResourceCache>();
                var dev = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/Dev/ODDev")).GetComponent<ODDev>();
                // The pages the prefab lists.
                dev.titles.AddRange(new[] { "System", "Game" });
                dev.canvases.Add(Resources.Load<GameObject>("UIPrefabs/Dev/ODDSysInfo"));
                dev.canvases.Add(Resources.Load<GameObject>("UIPrefabs/Dev/ODDGameInfo"));
                dev.devPanel.SetActive(false);
                FrameLoop.Run(2);

                dev.devButton.onClick.Invoke();
                FrameLoop.Step();
                Assert.True(dev.devPanel.activeSelf);
                Assert.False(dev.devButton.gameObject.activeSelf);
                var tabs = dev.DebugTabView.TabBarListView;
                Assert.Equal(new[] { "System", "Game" }, Enumerable.Range(0, tabs.Count).Select(i => tabs.Get(i).GetComponentInChildren<Text>(true).text));
                var pages = dev.DebugTabView;
                Assert.Equal(new[] { "SYSTEM MEMORY: ", "SCREEN RESOLUTION: ", "SCREEN DPI: ", "CPU: ", "GPU: " }, Rows(pages.Get(0)));
                Assert.Equal(new[] { "GAME ID: " }, Rows(pages.Get(1)));
                Assert.True(pages.Get(0).gameObject.activeSelf);
                Assert.False(pages.Get(1).gameObject.activeSelf);

                tabs.Get(1).GetComponentInChildren<Button>(true).onClick.Invoke();
                Assert.False(pages.Get(0).gameObject.activeSelf);
                Assert.True(pages.Get(1).gameObject.activeSelf);
            }
            finally
            {
                StandInSetDevFeaturesEnabled(0);
            }
        }

        [Fact]
        public void SavedPreferencesAreListedAndOneIsDeletedFromItsRow()
        {
            CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount, 4);
            CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.HasEnteredStore);
            var screen = PrefabLoader.Instance.InstantiatePrefab("DevPrefsView_Prefab");
            FrameLoop.Step();

            var list = screen.GetComponent<ListView>();
            Assert.Equal(Enum.GetValues(typeof(CyvavioPrefs.Prefs)).Length, list.Count);
            var visits = (DevPrefsView_ListCell)list.Get((int)CyvavioPrefs.Prefs.OpenPlayVisitCount);
            Assert.Equal("OpenPlayVisitCount", Field(visits, "_PrefNameText").text);
            Assert.Equal("4", Field(visits, "_PrefValueText").text);
            Assert.Equal("no value", Field(list.Get((int)CyvavioPrefs.Prefs.HasEnteredStore), "_PrefValueText").text);

            visits.GetComponentsInChildren<Button>(true).Single(b => b.name == "_DeleteButton").onClick.Invoke();
            Assert.False(CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.OpenPlayVisitCount));
            Assert.Equal("no value", Field(list.Get((int)CyvavioPrefs.Prefs.OpenPlayVisitCount), "_PrefValueText").text);
        }
    }

    /// <summary>The SDK panels of the developer pad: commands to the vehicles the engine lists.</summary>
    public class DevSdkTests : EngineTest
    {
        static BaseStation.WorldVehicleData Car(byte id, string type)
        {
            return new BaseStation.WorldVehicleData(type, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, id, false);
        }

        [Fact]
        public void ControlPanelListsTheEnginesVehiclesAndSendsSpeedAndLaneToThePickedOne()
        {
            // The game service made as the app's start makes it.
            var before = ApplicationServices.GameService;
            ApplicationServices.Initialize(new GameObject("DriveEngineContext").AddComponent<MainThreadBehaviour>(), new LoadDataAsyncRequest());
            Assert.True(FrameLoop.RunUntil(() => ApplicationServices.GameService != null && ApplicationServices.GameService != before, 100));
            _engine.Sent.Clear();

            var panel = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/Dev/SdkControlPanel")).GetComponent<SdkControlPanel>();
            var request = Assert.Single(_engine.Sent).bsMessage.msg.worldMessage.messageContents.dataRequest;
            Assert.Equal(BaseStation.EWorldDataRequestType.VehicleParameterRequest, request.requestType);

            var contents = new BaseStation.WorldMessageContents { worldVehicleParams = new BaseStation.WorldVehicleParameters(new[] { Car(0, "Skull"), Car(1, "Freewheel") }) };
            _engine.Deliver(new Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage { bsMessage = new BaseStation.Clad.BsMessage(0, 0,
                new BaseStation.BsMessageContents { worldMessage = new BaseStation.WorldMessage(contents) }) });
            var vehicles = panel.GetComponentInChildren<Dropdown>();
            Assert.Equal(new[] { "Skull", "Freewheel" }, vehicles.options.Select(o => o.text));

            vehicles.value = 1;
            Assert.Equal(new[] { "500", "8" }, new[] { Field(panel, "_ThrottleField").text, Field(panel, "_LaneField").text });
            _engine.Sent.Clear();
            panel.GetComponentsInChildren<Button>(true).Single(b => b.name == "_IncrementSpeedButton").onClick.Invoke();
            panel.GetComponentsInChildren<Button>(true).Single(b => b.name == "_DecrementLaneButton").onClick.Invoke();

            var sdk = _engine.Sent.Select(m => m.bsMessage.msg.sdkMessage.messageContents).ToList();
            Assert.Equal(2, sdk.Count);
            Assert.Equal(new[] { 1, 600, 1000 }, new[] { (int)sdk[0].changeSpeed.vehicleId, sdk[0].changeSpeed.speed_mm_per_sec, sdk[0].changeSpeed.accel_mm_per_sec2 });
            Assert.Equal(new[] { 1, 7 }, new[] { (int)sdk[1].changeLane.vehicleId, (int)sdk[1].changeLane.laneCommand });
            Assert.Equal(new[] { "600", "7" }, new[] { Field(panel, "_ThrottleField").text, Field(panel, "_LaneField").text });
        }

        void StartGameService()
        {
            var before = ApplicationServices.GameService;
            ApplicationServices.Initialize(new GameObject("DriveEngineContext").AddComponent<MainThreadBehaviour>(), new LoadDataAsyncRequest());
            Assert.True(FrameLoop.RunUntil(() => ApplicationServices.GameService != null && ApplicationServices.GameService != before, 100));
        }

        T Panel<T>(string name) where T : Component
        {
            StartGameService();
            var panel = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/Dev/" + name)).GetComponent<T>();
            var contents = new BaseStation.WorldMessageContents { worldVehicleParams = new BaseStation.WorldVehicleParameters(new[] { Car(0, "Skull"), Car(1, "Freewheel") }) };
            _engine.Deliver(new Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage { bsMessage = new BaseStation.Clad.BsMessage(0, 0,
                new BaseStation.BsMessageContents { worldMessage = new BaseStation.WorldMessage(contents) }) });
            return panel;
        }

        void DeliverSdk(BaseStation.SdkMessageContents contents)
        {
            _engine.Deliver(new Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage { bsMessage = new BaseStation.Clad.BsMessage(0, 0,
                new BaseStation.BsMessageContents { sdkMessage = new BaseStation.SdkMessage(contents) }) });
        }

        List<BaseStation.SdkMessageContents> SentSdk()
        {
            return _engine.Sent.Select(m => m.bsMessage.msg.sdkMessage.messageContents).ToList();
        }

        static T Part<T>(Component panel, string name) where T : Component
        {
            return panel.GetComponentsInChildren<T>(true).Single(c => c.name == name);
        }

        [Fact]
        public void LightsPanelSendsThePickedLightAndStateToThePickedVehicle()
        {
            var panel = Panel<SdkSetLightPanel>("SdkSetLightPanel");
            // The lights and states the panel's dropdowns list, as its prefab holds them.
            Part<Dropdown>(panel, "_LightIdDropDown").AddOptions(System.Enum.GetNames(typeof(BaseStation.ESdkLightId)).ToList());
            Part<Dropdown>(panel, "_LightStateDropDown").AddOptions(new List<string> { "On", "Off" });

            panel.GetComponentInChildren<SdkVehicleSelectionDropdown>().Dropdown.value = 1;
            Part<Dropdown>(panel, "_LightIdDropDown").value = (int)BaseStation.ESdkLightId.MachineGuns;
            Part<Dropdown>(panel, "_LightStateDropDown").value = 1;
            _engine.Sent.Clear();
            Part<Button>(panel, "_SendMessageButton").onClick.Invoke();

            var lights = Assert.Single(SentSdk()).setLights;
            Assert.Equal(1, lights.vehicleId);
            Assert.Equal(BaseStation.ESdkLightId.MachineGuns, lights.lightId);
            Assert.False(lights.lightOn);
        }

        [Fact]
        public void ScriptPanelCreatesAScriptForThePickedVehiclesAndRunsItByItsToken()
        {
            var panel = Panel<SdkVehicleScriptPanel>("SdkVehicleScriptPanel");
            var scripts = Part<Dropdown>(panel, "_ScriptListDropdown");
            Assert.Equal(new[] { "Select A Vehicle Script", "stopAtPosition" }, scripts.options.Select(o => o.text));

            scripts.value = 1;
            var cars = panel.GetComponentsInChildren<SdkVehicleSelectionElement>();
            Assert.Equal(new[] { "Skull", "Freewheel" }, cars.Select(c => c.TypeString));
            cars[1].IsSelected = true;
            panel.GetComponentsInChildren<SdkScriptConfigGenericElement>().Single(e => Part<Text>(e, "_LabelText").text == "targetLane")
                .GetComponentInChildren<InputField>().text = "3";
            _engine.Sent.Clear();
            Part<Button>(panel, "_CreateScriptButton").onClick.Invoke();
            var created = Assert.Single(SentSdk()).createScript;
            Assert.Equal(1, created.scriptToken);
            Assert.Equal(new byte[] { 1 }, created.scriptConfig.stopAtPosition.controlledVehicles.vehicles);
            Assert.Equal(3, created.scriptConfig.stopAtPosition.targetLane);

            FrameLoop.Step();
            panel.GetComponentInChildren<SdkActiveScriptElement>().Toggle.isOn = true;
            _engine.Sent.Clear();
            Part<Button>(panel, "_RunScriptButton").onClick.Invoke();
            Assert.Equal(1, Assert.Single(SentSdk()).runScript.scriptToken);
        }

        [Fact]
        public void PlaybackPanelListsTheEnginesSequencesAndSendsThePickedOneToThePickedVehicle()
        {
            var panel = Panel<SdkPlaybackSequencePanel>("SdkPlaybackSequencePanel");
            DeliverSdk(new BaseStation.SdkMessageContents { sequenceName = new BaseStation.SdkPlaybackSeqName("Donut") });
            DeliverSdk(new BaseStation.SdkMessageContents { sequenceName = new BaseStation.SdkPlaybackSeqName("Figure8") });
            var sequences = Part<Dropdown>(panel, "_PlaybackSeqDropdown");
            Assert.Equal(new[] { "Donut", "Figure8" }, sequences.options.Select(o => o.text));

            panel.GetComponentInChildren<SdkVehicleSelectionDropdown>().Dropdown.value = 1;
            sequences.value = 1;
            _engine.Sent.Clear();
            Part<Button>(panel, "_LoadLoopingPlaybackSeqButton").onClick.Invoke();
            Part<Button>(panel, "_RunPlaybackSeqOnceButton").onClick.Invoke();

            var sent = SentSdk();
            Assert.Equal(2, sent.Count);
            Assert.Equal(new object[] { (byte)1, "Figure8", (ushort)100 },
                new object[] { sent[0].loadLoopingPlaybackSeq.vehicleId, sent[0].loadLoopingPlaybackSeq.sequenceName, sent[0].loadLoopingPlaybackSeq.iterations });
            Assert.Equal(new object[] { (byte)1, "Figure8" }, new object[] { sent[1].runPlaybackSeqOnce.vehicleId, sent[1].runPlaybackSeqOnce.sequenceName });
        }

        static Text Field(Component panel, string name)
        {
            return panel.GetComponentsInChildren<Text>(true).Single(t => t.name == name);
        }
    }
    /// <summary>
    /// The app booted to Home with its dev features on: the scene director makes the NewGuyDev menu from the
    /// prefab that the resource cache's manifest names (the asset server's stand-in supplies it at the boot).
    /// </summary>
    public class DevMenuTests : EngineTest, System.IDisposable
    {
        readonly string _appData = Application.persistentDataPath;

        [DllImport("DriveEngine")] static extern void StandInSetDevFeaturesEnabled(int enabled);

        public new void Dispose()
        {
            StandInSetDevFeaturesEnabled(0);
            Application.persistentDataPath = _appData;
            base.Dispose();
        }

        static T Part<T>(Component owner, string field) where T : Component
        {
            return owner.GetComponentsInChildren<Transform>(true).First(t => t.name == field).GetComponent<T>();
        }

        Home_ViewController BootToHomeWithDevFeatures()
        {
            Application.persistentDataPath = System.IO.Path.GetDirectoryName(TempFile("x")); // a clean machine
            StandInSetDevFeaturesEnabled(1);
            return BootPlayerToHome();
        }

        [Fact]
        public void DevMenuOpensAndListsTheDevRowsOfTheScreenOnShowAndARowRunsItsMethod()
        {
            var home = BootToHomeWithDevFeatures();
            var dev = SceneDirector.Instance.Context.NewGuyDev;
            Assert.NotNull(dev);
            FrameLoop.Step();

            dev.DevToggleButton.onClick.Invoke();
            FrameLoop.Run(30);
            Assert.Equal(660f, Part<RectTransform>(dev, "Panel").sizeDelta.y, 1);

            // The screen on show registers with the menu, as the dev director registers each screen it enters.
            dev.Register(home);
            var rows = Part<Transform>(dev, "_TestButtonList").GetComponentsInChildren<Button>(true);
            Assert.Equal(new[] { "FakeBuySku", "LoadDebugSoundbanks", "LoadNewStoryboardSystem", "RefreshExperimentStatus", "ToggleTaunt",
                "ToggleThrottleRev", "ToggleTrainingModule", "UnloadDebugSoundbanks" },
                rows.Select(r => r.GetComponentInChildren<Text>(true).text).OrderBy(n => n, System.StringComparer.Ordinal));

            ConsoleVarMenu.SetVarWithString("EnableTaunt", "false");
            rows.Single(r => r.GetComponentInChildren<Text>(true).text == "ToggleTaunt").onClick.Invoke();
            Assert.True(ConsoleVarMenu.GetVarAsBool("EnableTaunt"));
            Assert.Contains("ToggleTaunt() => True", Part<Text>(dev, "_DevConsole").text);
        }

        [Fact]
        public void FixturePageOpensTheAssetScreenWhichListsTheEnginesProjectsAndDownloadsOne()
        {
            var home = BootToHomeWithDevFeatures();
            var dev = SceneDirector.Instance.Context.NewGuyDev;
            FrameLoop.Step();
            dev.DevToggleButton.onClick.Invoke();
            Part<Button>(dev, "_TestFixtureButton").onClick.Invoke();
            FrameLoop.Step();
            var fixtures = Part<Transform>(dev, "_AlternateBody").GetComponentInChildren<TestFixtureController>(true);
            var rams = Part<Transform>(fixtures, "_ButtonContainer").GetComponentsInChildren<Button>(true)
                .Single(b => b.GetComponentInChildren<Text>(true).text == "RamsDevUI");

            // What the engine reports of its content projects.
            _engine.Deliver(new FromEngineMessage { ramsProjectCount = new RamsProjectCount(2) });
            _engine.Deliver(new FromEngineMessage { ramsProjectStatus = new RamsProjectStatus("od-base", "Base", "", 3, 1,
                RamsProjectState.Committed, RamsProjectUpdateStatus.CommittedManifest, 0, false, 2500, 0, 0, 100) });
            _engine.Deliver(new FromEngineMessage { ramsProjectStatus = new RamsProjectStatus("od-chapter-3", "Chapter 3", "", 1, 1,
                RamsProjectState.Registered, RamsProjectUpdateStatus.FetchingAssets, 0, false, 1000, 0, 0, 45) });

            rams.onClick.Invoke();
            FrameLoop.Run(60);
            var screen = Assert.IsType<RamsDevUI_ViewController>(home.NavigationController.VisibleViewController());
            var projects = screen.GetComponentsInChildren<RamsDevUI_ProjectView>().OrderBy(p => p.ProjectNameText.text).ToList();
            Assert.Equal(new[] { "od-base", "od-chapter-3" }, projects.Select(p => p.ProjectNameText.text));
            Assert.Equal(new[] { "100%", "45%" }, projects.Select(p => p.DownloadProgressText.text));
            Assert.Equal("Total Cached Size: 2.5KB", Part<Text>(screen, "_TotalSizeText").text);
            Assert.False(projects[0].DownloadAssetsButton.interactable);

            _engine.Sent.Clear();
            projects[1].DownloadAssetsButton.onClick.Invoke();
            var request = Assert.Single(_engine.Sent).requestAssetUpdate;
            Assert.Equal(new object[] { "od-chapter-3", UpdateMode.FetchAssets }, new object[] { request.projectName, request.updateMode });
        }

        [Fact]
        public void AppDevSettingsOpenFromTheSettingsScreenSaveTheOnboardingSwitchAndResetThePrefs()
        {
            var home = BootToHomeWithDevFeatures();
            var nav = home.NavigationController;
            Part<Button>(home, "_SettingsButton").onClick.Invoke();
            FrameLoop.Run(60);
            Part<Button>((Component)nav.VisibleViewController(), "_devButton").onClick.Invoke();
            FrameLoop.Run(60);
            var screen = Assert.IsType<AppSettingsDev_ViewController>(nav.VisibleViewController());

            bool wasEnabled = OnboardingDirector.IsOnboardingEnabled();
            var onboarding = (Button)typeof(AppSettingsDev_ViewController).GetField("ToggleOnboardingButton",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(screen);
            onboarding.onClick.Invoke();
            Assert.Equal(wasEnabled ? 0 : 1, CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.OnboardingEnabled, -1));
            Assert.Equal(wasEnabled ? "Disabled" : "Enabled", onboarding.GetComponentInChildren<Text>().text);
            Assert.Equal(!wasEnabled, Part<Button>(screen, "FTUEButton").interactable);

            CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount, 4);
            Part<Button>(screen, "ResetPrefsButton").onClick.Invoke();
            Assert.False(CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.OpenPlayVisitCount));
            Assert.False(CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.OnboardingEnabled));
        }
    }
    /// <summary>The notifications dev screen's list of the scheduled notifications.</summary>
    public class DevNotificationTests : PlayerTest
    {
        public DevNotificationTests()
        {
            FreshStatics(typeof(Cyvavio.Core.Notifications.CyvavioNotificationsController));
            Cyvavio.Core.Notifications.CyvavioNotificationsController.NotificationActivityEvent += (id, type, isLocal) => { };
        }

        [Fact]
        public void ScheduledListShowsEachNotificationItsPickedInfoAndCancelsOne()
        {
            // The app's notifications: two in its spec, scheduled once the player accepted them.
            string spec = TempFile("notifications_spec.json");
            string scheduled = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(spec), "scheduled_notifications.json");
            System.IO.File.WriteAllText(spec, "{\"Notifications\":[" +
                "{\"Id\":9,\"SecondsInTheFutureToFire\":3600,\"Title\":\"t9\",\"Content\":\"c9\"}," +
                "{\"Id\":12,\"SecondsInTheFutureToFire\":60,\"Title\":\"t12\",\"Content\":\"c12\"}]}");
            System.IO.File.WriteAllText(scheduled, "{\"HasUserAcceptedPrePrompt\":true}");
            Cyvavio.Core.Notifications.CyvavioNotificationsController.Initialize(spec, scheduled, key => key);
            Cyvavio.Core.Notifications.CyvavioNotificationsController.ScheduleLocalNotificationsFromJson();

            var list = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/Dev/NotificationDevUI_ScheduledNotifs"));
            Func<string[]> buttons = () => list.GetComponentsInChildren<NotificationDevUI_ScheduledNotifButton>(true)
                .Select(b => b.GetComponentsInChildren<Text>(true).Single(t => t.name == "_MyText").text).ToArray();
            Func<NotificationDevUI_ScheduledNotifInfo[]> infos = () => list.GetComponentsInChildren<NotificationDevUI_ScheduledNotifInfo>(true);
            Assert.Equal(new[] { "id: 9", "id: 12" }, buttons());
            Assert.Equal(new[] { true, false }, infos().Select(i => i.gameObject.activeSelf));

            list.GetComponentsInChildren<NotificationDevUI_ScheduledNotifButton>()[1].GetComponentInChildren<Button>().onClick.Invoke();
            var twelve = infos().Single(i => i.gameObject.activeSelf);
            Assert.Equal(12, twelve.MyId);
            Assert.StartsWith("when: 60 seconds after date: ", twelve.GetComponentsInChildren<Text>(true).Single(t => t.name == "_WhenText").text);

            twelve.GetComponentsInChildren<Button>(true).Single(b => b.name == "_CancelNotifButton").onClick.Invoke();
            FrameLoop.Step();
            Assert.False(Cyvavio.Core.Notifications.CyvavioNotificationsController.HasLocalNotificationBeenScheduled(12));
            Assert.True(Cyvavio.Core.Notifications.CyvavioNotificationsController.HasLocalNotificationBeenScheduled(9));
            Assert.Equal(new[] { "id: 9" }, buttons());
        }
    }
}
