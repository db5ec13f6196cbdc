/*
 * Drives the app's screens as a player would and checks both what they show and what they send.
 * Engine messages go in with _engine.Deliver, taps through UserTap and frames through FrameLoop,
 * so most steps are a tap then a run of frames before the next screen is read; outgoing messages
 * are read from _engine.Sent, which tests clear, or counted in _engine.AllSent. Part looks up
 * named children, and the boot, BarsBack and storyboard helpers chain taps into the player's
 * paths. Tests that change process-wide state such as the data path, culture, feature gates or
 * prefs restore it in finally.
 */
using System.Linq;
using Cyvavio.Audio;
using Cyvavio.DriveEngine.AssetService;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>
    /// Each test starts from LoadServices or one of the boot helpers, then feeds the engine
    /// messages a screen depends on before or after instantiating it.
    /// </summary>
    public class HomeTests : EngineTest
    {
        /// <summary>
        /// Builds a medal with a reward and an enabled flag; its caption is "medal" plus the id and
        /// its image "img" plus the id, which the results and detail tests read back.
        /// </summary>
        static Medal NewMedal(ushort id, ushort sortOrder, uint reward, bool enabled)
        {
            return new Medal(id, sortOrder, 0, reward, false, enabled, "medal" + id, "img" + id, "");
        }

        // What the engine reports of the chapter 3 pack.
        static FromEngineMessage PackStatus(RamsProjectState state, RamsProjectUpdateStatus update, byte percent)
        {
            // Only the pack's state, update status and trailing percent vary between calls; the
            // percent of 45 is what the row later shows as a fill of 0.45.
            var status = new RamsProjectStatus("od-chapter-3", "Chapter 3", "", 1, 1, state, update, 0, false, 1000, 0, 0, percent);
            return new FromEngineMessage { ramsProjectStatus = status };
        }

        // The boot scene's theme and cache, the services loaded as far as lastNeeded, and the engine's medals.
        void MedalsFromTheEngine(System.Func<object> lastNeeded, params Medal[] medals)
        {
            // Created before the services load, since the screens these tests instantiate later
            // find them in the scene.
            Cyvavio.Core.UI.Components.ThemeSystem.Create();
            new GameObject("ResourceCache").AddComponent<ResourceCache>();
            LoadServices(lastNeeded);
            // Clears the medal types before the engine's list arrives, so only the medals passed
            // here are known afterwards.
            MedalType.RefreshMedalTypes();
            _engine.Deliver(new FromEngineMessage { updateMedals = new UpdateMedals(medals) });
        }

        /// <summary>
        /// Transform.Find takes a direct child's name or a slash path such as
        /// "VirtualRewardsPopup/..."; a missing child gives null and GetComponent on it throws, so
        /// a renamed field fails the test at once.
        /// </summary>
        static T Part<T>(Component screen, string field) where T : Component
        {
            return screen.transform.Find(field).GetComponent<T>();
        }

        [Fact]
        public void MedalsFromTheEngineAreSortedWithoutDisabledOnesAndResultsKeepOnlyKnownMedals()
        {
            // After a refresh the medal data counts as requested but not yet answered.
            MedalType.RefreshMedalTypes();
            Assert.False(MedalType.IsDataRequestCompleted);

            // Sort orders 3, 1 and 2, with 503 disabled: the expected list is 502 then 501, and
            // 503 vanishes.
            var medals = new[] { NewMedal(501, 3, 30, true), NewMedal(502, 1, 10, true), NewMedal(503, 2, 20, false) };
            _engine.Deliver(new FromEngineMessage { updateMedals = new UpdateMedals(medals) });

            Assert.True(MedalType.IsDataRequestCompleted);
            // Filtered to these ids so medals known from the start data do not affect the check.
            var mine = MedalType.GetSortedMedalList().Where(m => m.MedalId >= 501 && m.MedalId <= 503).Select(m => m.MedalId);
            Assert.Equal(new uint[] { 502, 501 }, mine);
            // A disabled medal is not just hidden from the list; looking it up by id returns null.
            Assert.Null(MedalType.GetMedalType(503));

            // A result names medals by id with their counts; a disabled or unknown id is left out.
            var list = MedalType.GetListFromArrays(new uint[] { 501, 503, 999, 502 }, new uint[] { 2, 1, 1, 4 }, 4);
            // Ids 501, 503, 999 and 502 with counts 2, 1, 1 and 4: the disabled 503 and unknown
            // 999 drop out with their counts, leaving 501 ×2 and 502 ×4.
            Assert.Equal(new uint[] { 501, 502 }, list.Select(d => d.Type.MedalId));
            Assert.Equal(new uint[] { 2, 4 }, list.Select(d => d.Count));
        }

        [Fact]
        public void AContentPackRowShowsItsDownloadProgressUntilThePackIsCommitted()
        {
            // Services only as far as the asset service, which the row needs for the pack's
            // status.
            LoadServices(() => ApplicationServices.AssetService);
            // The status arrives before the row exists, so Initialize has to read the current
            // status rather than wait for the next update.
            _engine.Deliver(PackStatus(RamsProjectState.Registered, RamsProjectUpdateStatus.FetchingAssets, 45));
            var row = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/DynamicDownload_ElementView")).GetComponent<DynamicDownload_ElementView>();
            row.Initialize("od-chapter-3");
            var downloaded = Part<OverdriveImage>(row, "_DownloadedImage").gameObject;
            var downloading = Part<OverdriveImage>(row, "_DownloadingImage").gameObject;
            Assert.Equal("Chapter 3", Part<Cyvavio.UI.OverdriveText>(row, "_TitleText").text);
            // Compared to three decimals, as the fill is a float built from the percent.
            Assert.Equal(0.45f, Part<OverdriveImage>(row, "_DownloadingFillImage").fillAmount, 3);
            Assert.True(downloading.activeSelf);
            Assert.False(downloaded.activeSelf);

            // A committed pack that fetches assets again still counts as downloading.
            _engine.Deliver(PackStatus(RamsProjectState.Committed, RamsProjectUpdateStatus.FetchingAssets, 80));
            // The row updates on later frames, so the test runs up to 100 frames; 0.79 rather than
            // 0.8 leaves room for float error.
            Assert.True(FrameLoop.RunUntil(() => Part<OverdriveImage>(row, "_DownloadingFillImage").fillAmount > 0.79f, 100));
            Assert.True(downloading.activeSelf);

            // A committed manifest at 100 percent is what switches the row from the downloading
            // image to the downloaded one.
            _engine.Deliver(PackStatus(RamsProjectState.Committed, RamsProjectUpdateStatus.CommittedManifest, 100));
            Assert.True(FrameLoop.RunUntil(() => downloaded.activeSelf, 100));
            Assert.False(downloading.activeSelf);
        }
    

        [Fact]
        public void ContentPacksListTheDownloadedPackListWithTheEnginesStatusesAndTheirProgress()
        {
            // The pack list as the engine downloads it into RAMS.
            var appData = Application.persistentDataPath;
            // Pointed at the test's temp folder before the bundle path is built, and put back in
            // finally.
            Application.persistentDataPath = System.IO.Path.GetDirectoryName(TempFile("x"));
            var bundle = System.IO.Path.Combine(ApplicationServices.RAMSAssetRoot, ApplicationServices.Sku, "asset-bundles", "dynamicdownloadmanifest");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(bundle));
            // One tab-separated line: a name, the scriptable object's type and its JSON, listing
            // the two packs in the order they are shown.
            System.IO.File.WriteAllText(bundle, "DynamicDownloadManifest\tDynamicDownloadManifestScriptableObject\t"
                + "{\"ProjectsToDisplayAndOrder\":[{\"ProjectName\":\"od-chapter-2\",\"AssociatedChapterIndex\":1},{\"ProjectName\":\"od-chapter-3\",\"AssociatedChapterIndex\":2}]}\n");
            // Cleared so a manifest loaded by an earlier test is not reused; cleared again in
            // finally so this one does not leak into later tests.
            FreshStatics(typeof(DynamicDownloadManifestScriptableObject));
            try
            {
                new GameObject("ResourceCache").AddComponent<ResourceCache>(); // the boot scene's cache
                LoadServices(() => ApplicationServices.ProfileService);
                var screen = PrefabLoader.Instance.InstantiatePrefab(ViewName.AppSettings).GetComponent<AppSettings_ViewController>();
                screen.TransitionIn();
                FrameLoop.Step();
                // The count is delivered before the content packs button is tapped, so the list
                // knows how many statuses to expect.
                _engine.Deliver(new FromEngineMessage { ramsProjectCount = new RamsProjectCount(2) }); // the projects the engine keeps
                UserTap(Part<Button>(screen, "_ContentPacksButton"));
                // The first pack is committed at 100 percent; the second, below, is still fetching
                // at 40 percent.
                _engine.Deliver(new FromEngineMessage { ramsProjectStatus = new RamsProjectStatus("od-chapter-2", "Chapter 2", "", 1, 1,
                    RamsProjectState.Committed, RamsProjectUpdateStatus.CommittedManifest, 0, false, 1000, 0, 0, 100) });
                _engine.Deliver(new FromEngineMessage { ramsProjectStatus = new RamsProjectStatus("od-chapter-3", "Chapter 3", "", 1, 1,
                    RamsProjectState.Registered, RamsProjectUpdateStatus.FetchingAssets, 0, true, 1000, 0, 600, 40) });
                // A few frames for the list and progress bar to take in both statuses.
                FrameLoop.Run(5);

                var rows = screen.GetComponentsInChildren<DynamicDownload_ElementView>();
                // Rows follow the manifest's order and take their titles from the engine's
                // statuses.
                Assert.Equal(new[] { "Chapter 2", "Chapter 3" }, rows.Select(r => Part<Cyvavio.UI.OverdriveText>(r, "_TitleText").text));
                var bar = Part<DynamicDownload_ProgressBar>(screen, "DynamicDownload_ProgressBar");
                // The bar stays visible while any pack is still downloading.
                Assert.True(bar.IsVisible); // one pack still downloading
                // Two packs of 1000 each: the first's full 1000 plus 400 of the second's make 1400
                // of 2000, a fill of 0.7.
                Assert.Equal(1400f / 2000f, Part<OverdriveImage>(bar, "_FillImage").fillAmount, 3);
                Assert.Equal(Cyvavio.Core.Utilities.Localization.Get("settingsScreen.downloading"), Part<Cyvavio.UI.OverdriveText>(bar, "_InfoText").text);
            }
            finally
            {
                // Resets the manifest's statics before the data path is restored.
                FreshStatics(typeof(DynamicDownloadManifestScriptableObject));
                Application.persistentDataPath = appData;
            }
        }

        [Fact]
        public void SettingsShowTheStoredValuesAndSaveWhatThePlayerChanges()
        {
            LoadServices(() => ApplicationServices.ProfileService);
            // Set before the screen opens, so the slider must read the stored 40 as 0.4.
            GameAudioClient.VolumeMusic = 40;
            var screen = PrefabLoader.Instance.InstantiatePrefab(ViewName.AppSettings).GetComponent<AppSettings_ViewController>();
            screen.TransitionIn();
            FrameLoop.Step();
            var music = Part<Slider>(screen, "_musicSlider");
            var fireAssist = Part<Toggle>(screen, "_fireAssistToggle");
            Assert.Equal(0.4f, music.value, 3);
            Assert.False(fireAssist.isOn);

            // Cleared so the Single below sees only what the toggle change sends.
            _engine.Sent.Clear();
            // Setting isOn in code raises the toggle's onValueChanged, so the settings are saved
            // and sent at once.
            fireAssist.isOn = true;
            // Exactly one settings message, carrying the new fire assist value.
            var saved = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.sendPlayerSettings);
            Assert.True(saved.sendPlayerSettings.settings.fireAssistEnabled);
            // The local profile holds the same value, so the engine and the profile agree.
            Assert.True(ApplicationServices.ProfileService.GetLocalProfile().PlayerSettings.fireAssistEnabled);

            // The slider holds 0..1 while the audio client and prefs hold an int.
            music.value = 0.755f; // the slider's 0..1 is kept as a whole percent
            // 0.755 ends up as 75, and the same value is written to the prefs below.
            Assert.Equal(75, GameAudioClient.VolumeMusic);
            Assert.Equal(75, CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.AudioVolumeMusic, 0));
        }

        [Fact]
        public void SettingsOpenedFromHomeShowTheStoredValuesAndSendNothingUntilThePlayerTaps()
        {
            var home = BootToHome(onThisEngine: true);
            var nav = home.NavigationController;
            // Counted over AllSent rather than Sent, so nothing a step clears can hide a message.
            System.Func<int> settingsSent = () => _engine.AllSent.Count(m => m.GetTag() == ToEngineMessage.Tag.sendPlayerSettings);
            // The tiny select sound posted to the engine serves as the mark of a toggle tap.
            System.Func<int> toggleSounds = () => _engine.AllSent.Count(m => m.GetTag() == ToEngineMessage.Tag.audioMessageUnion
                && m.audioMessageUnion.GetTag() == AudioMessageUnion.Tag.postAudioEvent && m.audioMessageUnion.postAudioEvent.audioEvent == Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
            // Baseline taken after boot, so sounds from the start itself do not count.
            int sounds = toggleSounds();
            UserTap(Part<Button>(home, "_SettingsButton"));
            FrameLoop.Run(60);
            var settings = Assert.IsType<AppSettings_ViewController>(nav.VisibleViewController());
            // Opening the screen sets each toggle from the stored values.
            Assert.True(Part<Toggle>(settings, "_vibrationToggle").isOn); // a new player's vibration is on
            // Setting the stored values onto the toggles plays no tap sound and sends no settings.
            Assert.Equal(sounds, toggleSounds()); // no toggle was tapped
            Assert.Equal(0, settingsSent());

            // OnPointerClick is the path a real tap takes, unlike setting isOn in code.
            Part<Toggle>(settings, "_fireAssistToggle").OnPointerClick(null); // the player's tap
            // One tap sends exactly one settings message.
            Assert.Equal(1, settingsSent());
            UserTap(nav.NavigationBar.BackButton);
            FrameLoop.Run(60);
            home = Assert.IsType<Home_ViewController>(nav.VisibleViewController());
            UserTap(Part<Button>(home, "_SettingsButton"));
            FrameLoop.Run(60);
            // Leaving and coming back builds the settings screen anew, so its toggle must come
            // from the saved value.
            settings = Assert.IsType<AppSettings_ViewController>(nav.VisibleViewController()); // made anew
            // The second opening shows fire assist on and sends nothing, so the count stays at
            // one.
            Assert.True(Part<Toggle>(settings, "_fireAssistToggle").isOn);
            Assert.Equal(1, settingsSent());
        }

        // The app's boot scene, as the player starts it; on this test's engine side, or on the engine stand-in.
        static void Boot(bool onThisEngine = false)
        {
            // Unless onThisEngine is set, a new ExternalInterfaceMessageDispatcher becomes the
            // static Dispatcher before BootPlayer runs.
            if (!onThisEngine)
                ExternalInterfaceMessageDispatcher.Dispatcher = new ExternalInterfaceMessageDispatcher();
            BootPlayer();
        }

        // The second navigation system's first screen, once the start has reached it.
        static T FirstScreenOnTheSecondSystem<T>() where T : Behaviour
        {
            T screen = null;
            // Each frame reports the engine state and looks for an active screen of type T, for up
            // to 3600 frames; if none shows, the assertion fails rather than returning null.
            Assert.True(FrameLoop.RunUntil(() => {
                UnityPlayer.Player.ReportEngineState();
                screen = Object.FindObjectsOfType<T>().FirstOrDefault(vc => vc.isActiveAndEnabled);
                return screen != null; }, 3600));
            // Thirty more frames after it is found, so the screen's opening has finished before
            // the test taps it.
            FrameLoop.Run(30);
            return screen;
        }

        // The app from its boot scene to Home, as the player starts it.
        static Home_ViewController BootToHome(bool onThisEngine = false)
        {
            // The same dispatcher choice as Boot, ending on Home rather than at the start.
            if (!onThisEngine)
                ExternalInterfaceMessageDispatcher.Dispatcher = new ExternalInterfaceMessageDispatcher();
            return BootPlayerToHome();
        }

        [Fact]
        public void HomeButtonsLeadToTheScreensOfTheRootStoryboard()
        {
            var home = BootToHome();
            // Directed play is off (the start's toggles): none of its widget's buttons shows.
            Assert.Empty(home.GetComponentInChildren<DirectedPlay_Widget>(true).GetComponentsInChildren<Button>());
            var nav = home.NavigationController;
            // Each pair is a Home button and the screen type it must lead to.
            var expected = new (string button, System.Type screen)[] {
                ("_SettingsButton", typeof(AppSettings_ViewController)), ("_GuideButton", typeof(Guide_ViewController)),
                };
            // Each round trip taps the button, checks the screen, then goes back through the
            // navigation bar.
            foreach (var e in expected)
            {
                UserTap(Part<Button>(home, e.button));
                FrameLoop.Run(60);
                Assert.IsType(e.screen, nav.VisibleViewController());
                UserTap(nav.NavigationBar.BackButton);
                FrameLoop.Run(60);
                // Going back builds a new Home, so the old reference is replaced before the next
                // button is looked up.
                home = Assert.IsType<Home_ViewController>(nav.VisibleViewController()); // made anew
            }

            // The prize button shows the loot stash over Home, which holds back notices while it is up.
            UserTap(Part<Button>(home, "_PrizeButton"));
            FrameLoop.Run(60);
            // The loot stash is presented over Home rather than pushed onto the navigation stack.
            Assert.IsType<LootStash_ViewController>(home.PresentedViewController);
            // Home's flag for the stash being up, which holds notices back.
            Assert.True(home.LootStashDisplayed);
        }

        [Fact]
        public void TheSettingsAcknowledgementsButtonPagesThroughTheShippedAcknowledgementsAndBackReturnsToTheSettings()
        {
            var home = BootToHome();
            var nav = home.NavigationController;
            UserTap(Part<Button>(home, "_SettingsButton"));
            FrameLoop.Run(60);
            var settings = Assert.IsType<AppSettings_ViewController>(nav.VisibleViewController());
            UserTap(Part<Button>(settings, "_acknowledgementsButton"));
            FrameLoop.Run(60);
            var acknowledgements = Assert.IsType<Acknowledgements_ViewController>(nav.VisibleViewController());
            var text = Part<Text>(acknowledgements, "AcknowledgementsText");
            // The text starts on the first library's section.
            Assert.StartsWith("DOTween", text.text);
            // On the first section there is nothing before it, so Previous is disabled.
            Assert.False(Part<Button>(acknowledgements, "_previousButton").interactable); // the first section

            // A section for each outside library: Next shows the last, Previous the first again.
            UserTap(Part<Button>(acknowledgements, "_nextButton"));
            // One Next reaches the last section, so there are only two sections.
            Assert.StartsWith("JSONObject", text.text);
            // On the last section Next is disabled.
            Assert.False(Part<Button>(acknowledgements, "_nextButton").interactable);
            UserTap(Part<Button>(acknowledgements, "_previousButton"));
            Assert.StartsWith("DOTween", text.text);

            UserTap(nav.NavigationBar.BackButton);
            FrameLoop.Run(60);
            // Back from the acknowledgements returns to settings, not to Home.
            Assert.IsType<AppSettings_ViewController>(nav.VisibleViewController());
        }

        [Fact]
        public void TheGuideFromHomeCoversHomeAndOpensAndClosesTheTappedSection()
        {
            var home = BootToHome();
            UserTap(Part<Button>(home, "_GuideButton"));
            FrameLoop.Run(60);
            var guide = Assert.IsType<Guide_ViewController>(home.NavigationController.VisibleViewController());
            // Home is inactive once the push has ended, so the guide covers it rather than sitting
            // on top of it.
            Assert.False(home.gameObject.activeInHierarchy); // the push has ended

            // The eight section panels, each opened by its own toggle.
            var panels = new[] { "_AboutPanel", "_HowToPanel", "_TracksPanel", "_LootPanel", "_GaragePanel", "_ModesPanel", "_TipsPanel", "_TrucksPanel" };
            Assert.All(panels, p => Assert.False(Part<Transform>(guide, p).gameObject.activeSelf)); // every section starts closed

            var trucks = Part<Toggle>(guide, "_TrucksToggle");
            // OnPointerClick goes the way a user's tap goes, so the toggle's own handling opens
            // the panel.
            trucks.OnPointerClick(null); // a user's tap
            // One frame is enough for the panel to open.
            FrameLoop.Step();
            Assert.True(Part<Transform>(guide, "_TrucksPanel").gameObject.activeSelf);
            // The open section's toggle turns white.
            Assert.Equal(Color.white, Part<OverdriveImage>(guide, "_TrucksToggle").color);
            trucks.OnPointerClick(null); // tapped again: the section closes
            FrameLoop.Step();
            Assert.False(Part<Transform>(guide, "_TrucksPanel").gameObject.activeSelf);
        }

        [Fact]
        public void NotificationPromptKeepsWhatThePlayerChoseAndReturnsHome()
        {
            // Both keys cleared, so the prompt runs as if never shown or acknowledged.
            PlayerPrefs.DeleteKey(NotificationPrompt_ViewController.LAST_PROMPT_INCREMENT);
            PlayerPrefs.DeleteKey(NotificationPrompt_ViewController.ACKNOWLEDGED_PROMPT);
            var home = BootToHome();
            var nav = home.NavigationController;

            // "Not now" the first time: asked again in a day.
            home.PerformSegueWithIdentifier("NotificationPrompt_Push");
            FrameLoop.Run(60);
            // The segue is run directly from Home, so the prompt's own rules for when to show do
            // not decide this test.
            var prompt = Assert.IsType<NotificationPrompt_ViewController>(nav.VisibleViewController());
            UserTap(Part<Button>(prompt, "_LaterButton"));
            FrameLoop.Run(60);
            home = Assert.IsType<Home_ViewController>(nav.VisibleViewController());
            // The first "later" counts as one prompt.
            Assert.Equal(1, PlayerPrefs.GetInt(NotificationPrompt_ViewController.LAST_PROMPT_INCREMENT));
            // The next prompt time is kept as a string holding DateTime.ToBinary, so it is parsed
            // and turned back into a date.
            var next = System.DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(NotificationPrompt_ViewController.NEXT_PROMPT)));
            // Only the dates are compared, so the next prompt is due tomorrow whatever the hour.
            Assert.Equal(System.DateTime.Now.AddDays(1).Date, next.Date);
            // "Later" does not acknowledge the prompt.
            Assert.Equal(0, PlayerPrefs.GetInt(NotificationPrompt_ViewController.ACKNOWLEDGED_PROMPT));

            // "Continue" the next time: acknowledged.
            home.PerformSegueWithIdentifier("NotificationPrompt_Push");
            FrameLoop.Run(60);
            UserTap(Part<Button>(nav.VisibleViewController(), "_ContinueButton"));
            FrameLoop.Run(60);
            Assert.IsType<Home_ViewController>(nav.VisibleViewController());
            // Continue sets the acknowledged flag to one and returns to Home.
            Assert.Equal(1, PlayerPrefs.GetInt(NotificationPrompt_ViewController.ACKNOWLEDGED_PROMPT));
        }

        [Fact]
        public void ProfileButtonOpensTheProfileWithTheDriversNameCoinsAndMedals()
        {
            var home = BootToHome();
            var profile = ApplicationServices.ProfileService.GetLocalProfile();
            // Set on the local profile after boot and before the profile opens, so the screen
            // reads it when it is built.
            profile.SetName("Rosa");
            profile.Coins = 1250;
            profile.MedalsDictionary[501] = 2;
            profile.MedalsDictionary[502] = 1;
            // The profile is reached through the overlay's button, not a Home field.
            UserTap(home.GetComponentInChildren<ProgressionOverlayView>().ProfileButton);
            FrameLoop.Run(60);

            var storyboard = Assert.IsType<Profile_Storyboard>(home.NavigationController.VisibleViewController());
            var screen = Assert.IsType<ProfileHome_ViewController>(storyboard.VisibleViewController());
            // The name is shown in upper case.
            Assert.Equal("ROSA", Part<Text>(screen, "_PlayerNameText").text);
            Assert.Equal("1250", Part<Text>(screen, "_PointsText").text);
            // Medal 501 counted 2 and 502 counted 1: the text ends with 2, the number of medal ids
            // held, not the total of 3.
            Assert.EndsWith(": 2", Part<Text>(screen, "_MedalsText").text);
        }

        [Fact]
        public void TheMedalsScreenAfterARaceShowsTheLocalPlayersMedals()
        {
            // Services as far as the game service, with two enabled medals known.
            MedalsFromTheEngine(() => ApplicationServices.GameService, NewMedal(601, 1, 50, true), NewMedal(602, 2, 20, true));
            // Vehicle types cleared before the engine's list, so only vehicle type 9 is known.
            Cyvavio.Models.Vehicle.RefreshVehicleTypes();
            _engine.Deliver(new FromEngineMessage { updateVehicleTypes = new UpdateVehicleTypes(new[] {
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(9, "skull", "Skull", "vehicle_9", "", default(MG.VehicleClass)) }) });
            // The local player, id 0, as the game's host.
            _engine.Deliver(new FromEngineMessage { newPlayerData = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData(
                0, Cyvavio.DriveEngine.GamePlayerType.Host, 0, "host", "", 0, 0, "", 0, new AvatarPaperDoll()) });
            // A local lobby with one vehicle whose id puts 9 above the low 32 bits, the vehicle
            // type delivered above; every array has the one slot.
            _engine.Deliver(new FromEngineMessage { gameLobbyUpdate = new GameLobbyUpdate {
                numObjects = 1, gameId = 7, gameLobbyState = Cyvavio.DriveEngine.GameService.GameLobbyState.CollectingData,
                hostState = Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.InLobby, gameDefinitionId = 6, valueToReach = 5, isLocal = true,
                vehicleIds = new[] { 9UL << 32 | 1 }, assignmentStates = new Cyvavio.DriveEngine.VehicleAssignmentState[1],
                connectionStates = new Cyvavio.DriveEngine.VehicleConnectionState[1], batteryStates = new Cyvavio.DriveEngine.VehicleBatteryState[1],
                firmwareStates = new byte[1], vehicleLevels = new byte[1], gamePlayerIds = new byte[] { 0 }, slotIds = new byte[] { 0 },
                clientLobbyStates = new[] { (uint)Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby },
                connectionTypes = new Cyvavio.DriveEngine.NetworkService.ConnectionType[1], teamIds = new sbyte[1],
                activeMutators = new MG.MutatorData[0], roadMapFileName = "" } });
            // The race's result names medals 601 and 602 with counts 3 and 1.
            _engine.Deliver(new FromEngineMessage { gameCompleted = new GameCompleted(0, 0, 0, 0, 0, 0, 0, 0, 60, 3, 0,
                new uint[] { 601, 602 }, new uint[] { 3, 1 }, new ushort[0], new uint[0], new uint[0], new uint[0], new uint[0], new uint[0], 0, 0) });
            // The profile's data for vehicle 9 and the pre-results values are set before the
            // results open, since the storyboard reads both.
            ApplicationServices.ProfileService.GetLocalProfile().VehicleDataDict[9] = new VehicleDataUpdated();
            SceneDirector.Instance.Context.prevProfData = new PreResultsProfileValues();

            // The results storyboard entered at its medals node.
            var results = PrefabLoader.Instance.InstantiatePrefab("GameResults_Storyboard_OD").GetComponent<GameResults_Storyboard>();
            // Enters the results at the medals node instead of their first screen.
            results.SetAlternativeInitalNode("MedalNodeKey");
            FrameLoop.Run(30);
            // Thirty frames are enough for the medals screen to show.
            var screen = Assert.IsType<Medals_ViewController>(results.VisibleViewController());
            // Only active views count, as the screen may hold inactive ones.
            var shown = screen.GetComponentsInChildren<MedalView>().Where(v => v.gameObject.activeInHierarchy).ToList();
            // The captions come from NewMedal's "medal" plus id, in the medals' sort order.
            Assert.Equal(new[] { "medal601", "medal602" }, shown.Select(v => v.CaptionText.text));
            // Each medal's XP is its reward times its count: 50 × 3 = 150 and 20 × 1 = 20.
            Assert.Equal(new[] { "+150", "+20" }, shown.Select(v => v.XPText.text));
        }

        [Fact]
        public void TheProfilesMedalsButtonListsEveryMedalAndATapShowsItsDetail()
        {
            // Services as far as the profile service, with two medals known.
            MedalsFromTheEngine(() => ApplicationServices.ProfileService, NewMedal(701, 1, 50, true), NewMedal(702, 2, 20, true));
            // Only medal 702 is earned, three times.
            ApplicationServices.ProfileService.GetLocalProfile().MedalsDictionary[702] = 3;

            var storyboard = PrefabLoader.Instance.InstantiatePrefab("Profile_Storyboard_OD").GetComponent<Profile_Storyboard>();
            FrameLoop.Run(30);
            var profile = Assert.IsType<ProfileHome_ViewController>(storyboard.VisibleViewController());
            UserTap(Part<Button>(profile, "_MedalsButton"));
            FrameLoop.Run(30);
            var medals = Assert.IsType<ProfileMedals_ViewController>(storyboard.VisibleViewController());
            // The medal panels are the buttons with an IconImage child; the other buttons on the
            // screen have none.
            var panels = medals.GetComponentsInChildren<Cyvavio.UI.OverdriveButton>().Where(b => b.transform.Find("IconImage") != null).ToList();
            // One panel for every known medal, earned or not.
            Assert.Equal(MedalType.GetSortedMedalList().Count, panels.Count);
            // Panels follow the sorted medal list, so the list index finds 702's panel.
            var earned = panels[MedalType.GetSortedMedalList().FindIndex(m => m.MedalId == 702)];
            // An earned medal's caption shows its count.
            Assert.Equal("x3", Part<Text>(earned, "CaptionText").text);

            UserTap(earned);
            FrameLoop.Run(30);
            // The detail is presented over the medals screen, not pushed.
            var detail = Assert.IsType<ProfileMedalDetailView>(medals.PresentedViewController);
            // The title is the caption "medal702" in upper case.
            Assert.Equal("MEDAL702", Part<Text>(detail, "_MedalTitle").text);
            // The detail shows the medal's reward of 20, not multiplied by the count of 3.
            Assert.Equal("XP: 20", Part<Text>(detail, "_MedalXPCount").text);
        }

        [Fact]
        public void HomesAvatarLinkOpensTheAvatarWhoseColourTheBarsBackKeepsOneStepBackAndTheDetailsBackSavesAndSends()
        {
            // Booted on the start data, so the avatar is a new player's.
            var home = BootPlayerToHome(); // on the start data: a new player's avatar, the engine's avatar characters and parts
            var nav = home.NavigationController;
            var profile = AvatarDetailFromHomesLink(home);
            // The detail is the first screen the link opens in Profile's storyboard.
            UserTap(Part<Button>(Assert.IsType<ProfileAvatarDetail_ViewController>(profile.VisibleViewController()), "_ColorsButton"));
            FrameLoop.Run(60);
            var colours = Assert.IsType<ProfileAvatarColor_ViewController>(profile.VisibleViewController());
            // The fourth colour cell, index 3, whose value the saved avatar must carry.
            UserTap(colours.GetComponentsInChildren<AvatarColorListCell>()[3].cellButton);
            // The bar's back from the colours goes only one step, to the detail, and sends nothing
            // yet.
            UserTap(profile.NavigationBar.BackButton); // one step, to the detail
            FrameLoop.Run(60);
            Assert.IsType<ProfileAvatarDetail_ViewController>(profile.VisibleViewController());

            _engine.Sent.Clear();
            // Sent cleared above, so the Single sees only what this back sends.
            UserTap(profile.NavigationBar.BackButton); // the detail's back saves the avatar to the engine
            // The saved avatar's color1 is 3, the index of the tapped cell.
            Assert.Equal(3, Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.setAvatarPaperDoll).setAvatarPaperDoll.avatarPaperDoll.color1);
            FrameLoop.Run(60);
            // After the save, the detail's back ends on Home.
            Assert.IsType<Home_ViewController>(nav.VisibleViewController());
        }

        // The avatar detail in Profile's storyboard, from Home's promo link: the engine's quest rules give the cell
        // (Profile's home hides its avatar button).
        Profile_Storyboard AvatarDetailFromHomesLink(Home_ViewController home)
        {
            // One quest rule whose last value names the avatar detail as its destination, shown on
            // Home as a carousel cell.
            _engine.Deliver(new FromEngineMessage { questRulesUpdated = new QuestRulesUpdated(new[] {
                new QuestRule("promo-avatar", false, "home.promo.avatar.title", "", "", "HomeNoticeTitleCaptionView", "avatardetail") }) });
            // The one cell for the rule is tapped, so the link opens Profile's storyboard.
            UserTap(home.GetComponentsInChildren<HomeCarouselViewCell>().Single(c => c.RuleId == "promo-avatar").CellButton);
            FrameLoop.Run(60);
            // The storyboard is the visible screen on Home's navigation controller.
            return Assert.IsType<Profile_Storyboard>(home.NavigationController.VisibleViewController());
        }

        [Fact]
        public void TheAvatarDetailsChangeCharacterOpensTheAvatarSelectWhosePickShowsOnTheDetail()
        {
            var profile = AvatarDetailFromHomesLink(BootPlayerToHome());
            // Reads the armour image's private resource cache key through reflection, as the key
            // names the character's chest image.
            System.Func<string> chest = () => (string)typeof(OverdriveImage).GetField("_CurrentResourceCacheKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(Part<OverdriveImage>(Assert.IsType<ProfileAvatarDetail_ViewController>(profile.VisibleViewController()), "_ArmorImg"));
            // A new profile's avatar uses the female chest image.
            Assert.Equal("AvatarImages/chest_1_female", chest()); // a new profile's avatar: the female character
            UserTap(Part<Button>(profile.VisibleViewController(), "_ChangeCharacterButton"));
            FrameLoop.Run(60);
            // Picking the male character in the avatar select closes it.
            UserTap(Part<Button>(Assert.IsType<ProfileAvatarSelect_ViewController>(profile.VisibleViewController()), "_maleButton"));
            FrameLoop.Run(60);
            // The detail shown after the pick now uses the male chest image.
            Assert.Equal("AvatarImages/chest_1_male", chest()); // the detail the pick opens wears the male's
        }

        [Fact]
        public void ANewPlayerOnTheSecondNavigationSystemGoesThroughTheFirstRunsStoryboardToThePlayModes()
        {
            // The first run is not finished, so boot starts it.
            CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.HasPassedFTUE); // a player who never finished the first run
            // The second navigation system on, switched off again in finally.
            ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Navigation_System, true); // as Home's dev button leaves it
            try
            {
                // The engine's game and commander types come first, as the first run ends on a
                // play mode that needs them.
                CampaignHomeTest.RaceSkullAndCrashbotFromTheEngine(_engine, new int[0]); // the shipped mission's commander, for the play mode at the end
                // The profile service is taken before boot and passed to the engine helper after
                // it.
                var profiles = ApplicationServices.ProfileService;
                Boot(onThisEngine: true);
                EngineNoStarsYet(profiles);
                // Boot runs until the first run's start screen is active on the second system.
                var start = FirstScreenOnTheSecondSystem<sb_FTUE_StartViewController>();
                var nav = start.NavigationController;

                UserTap(Part<Button>(start, "_PrimaryButton"));
                FrameLoop.Run(30);
                var soundCheck = Assert.IsType<sb_FTUE_SoundCheckViewController>(nav.NavigationView.ViewController);
                UserTap(Part<Button>(soundCheck, "_InitialPlayButton"));
                // Waits up to 600 frames for the sound to finish and its completion prompt to
                // show.
                Assert.True(FrameLoop.RunUntil(() => Part<Transform>(soundCheck, "_SoundCompletePrompt").gameObject.activeSelf, 600)); // the sound's 3.4 s
                UserTap(Part<Button>(soundCheck, "_ContinueButton"));
                FrameLoop.Run(30);
                var welcome = Assert.IsType<sb_FTUE_WelcomeViewController>(nav.NavigationView.ViewController);
                // Learn More: the guide, whose bar's back leads back to the welcome.
                UserTap(Part<Button>(welcome, "_LearnMoreButton"));
                // Learn More opens the guide, whose bar's back returns to the welcome.
                FrameLoop.Run(30);
                Assert.IsType<sb_Guide_ViewController>(nav.NavigationView.ViewController);
                // BarsBack taps the bar's back and returns the welcome screen now shown.
                welcome = BarsBack<sb_FTUE_WelcomeViewController>(nav);
                UserTap(Part<Button>(welcome, "_GetStartedButton"));
                // Matches the caster's onboarding prompt that Get Started asks the engine to play.
                System.Func<ToEngineMessage, bool> prompted = m => m.GetTag() == ToEngineMessage.Tag.casterEmotion
                    && m.casterEmotion.emotionEvent == Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingDiscoverHardwareStart01;
                // The prompt is sent within 60 frames of the tap.
                Assert.True(FrameLoop.RunUntil(() => _engine.Sent.Any(prompted), 60));
                var cars = Assert.IsType<sb_FTUE_CarsOnChargerViewController>(nav.NavigationView.ViewController);
                // The header holds the charger prompt's key with its leading "#".
                Assert.Equal("#ftue.promptCharge.putCarsOnCharger", Part<Text>(cars, "_HeaderText").text);

                // The caster's prompt played (the engine reports it done): no cars on the charger, so the setup is skipped.
                var prompt = _engine.Sent.Single(prompted).casterEmotion;
                // The engine's completion names the prompt's callbackId and a successful play.
                _engine.Deliver(new FromEngineMessage { emotionServiceCompleteResponse = new Cyvavio.DriveEngine.EmotionService.EmotionServiceCompleteResponse(
                    prompt.callbackId, Cyvavio.DriveEngine.EmotionService.CallbackStatusType.SuccessfulPlay) });
                // With no cars on the charger, Skip Setup goes straight on to the profile choice.
                UserTap(Part<Button>(cars, "_SkipSetupButton"));
                FrameLoop.Run(30);
                var choice = Assert.IsType<sb_FTUE_ProfileChoiceViewController>(nav.NavigationView.ViewController);

                // A driver's login, which the engine refuses: the nav bar's back button, hidden while it logs in, leads back.
                UserTap(choice.LoginButton);
                FrameLoop.Run(30);
                // The login screen, where a driver's name and password are typed.
                var login = Assert.IsType<sb_FTUE_LoginViewController>(nav.NavigationView.ViewController);
                login.DriverNameInputField.text = "ace";
                login.PasswordInputField.text = "wr0ngpw";
                UserTap(login.LoginButton);
                // The driver's name goes to the engine in upper case.
                Assert.Equal("ACE", _engine.Sent.Single(m => m.GetTag() == ToEngineMessage.Tag.loginWithUsernamePassword).loginWithUsernamePassword.driverName);
                // The bar's back is hidden while the login is pending.
                Assert.True(login.Navbar.BackButtonHidden);
                // The engine's answer, with success false, refuses the login.
                _engine.Deliver(new FromEngineMessage { accountLoginCallback = new AccountLoginCallback("u-2", false, 2) });
                FrameLoop.Run(30);
                // ToList copies the alerts first, so tapping OK does not change the collection
                // being looped over.
                foreach (var alert in nav.ForegroundView.GetSubviews().OfType<Cyvavio.Core.UI.Navigation.AlertView>().ToList())
                {
                    var ok = alert.GetComponentsInChildren<Button>().Single(b => b.name == "_OKButton");
                    // The OK label is the default alert's own, not one set by the login screen.
                    Assert.Equal("OK", ok.GetComponentInChildren<Text>().text); // the default alert's own label
                    UserTap(ok); // its alert
                }
                FrameLoop.Run(30); // the alerts fade out
                // With the login refused, the bar's back button shows again and leads to the
                // profile choice.
                UserTap(login.Navbar.GetComponentInChildren<Button>()); // its back button
                FrameLoop.Run(30);
                choice = Assert.IsType<sb_FTUE_ProfileChoiceViewController>(nav.NavigationView.ViewController);
                UserTap(choice.NewDriverbutton);
                FrameLoop.Run(30);

                // A new driver: the name typed, Done asks for the birthday first; with it picked, Done welcomes the commander.
                var create = Assert.IsType<sb_FTUE_CreateViewController>(nav.NavigationView.ViewController);
                // The name is typed but no birthday picked yet.
                create.DriverNameInputField.text = "ace";
                UserTap(Part<Button>(create, "_DoneButton"));
                // Done without a birthday puts up a single alert.
                Assert.IsType<Cyvavio.Core.UI.Navigation.AlertView>(nav.ForegroundView.GetSubviews().Single());
                // With a birthday picked, Done can go on.
                create.DatePickerField.date = new System.DateTime(2005, 6, 1);
                FrameLoop.Run(30); // the alert fades in
                // The second Done, with the birthday set, leads to the commander's welcome.
                UserTap(Part<Button>(create, "_DoneButton"));
                FrameLoop.Run(30);
                var welcomeCommander = Assert.IsType<sb_FTUE_WelcomeCommanderViewController>(nav.NavigationView.ViewController);
                // Creating the driver marks the first run as passed.
                Assert.True(SceneDirector.Instance.HasPassedFTUE);
                UserTap(Part<Button>(welcomeCommander, "_StartButton"));
                FrameLoop.Run(30);
                // The start button ends the first run on the play modes.
                Assert.IsType<sb_PlayMode_ViewController>(nav.NavigationView.ViewController);
            }
            finally
            {
                // Turns the second system off for the tests that follow.
                ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Navigation_System, false);
                // Clears the game and commander types the engine helper added, so later tests
                // start without them.
                GameType.GetGameTypes().Clear();
                CommanderType.GetCommanderTypes().Clear();
            }
        }

        [Fact]
        public void TheStoryboardHomesGlobalNavSwitchesTabsAndShowsTheStoreBadge()
        {
            // The resource cache's manifest (downloaded by the engine into RAMS) names the store badge's prefab.
            var appData = Application.persistentDataPath;
            // Pointed at the test's temp folder for the resource cache's manifest, and put back in
            // finally.
            Application.persistentDataPath = System.IO.Path.GetDirectoryName(TempFile("x"));
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // A culture where the store is offered; the old one is kept and restored.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US"); // a store country
            // Saved so finally can restore the store gate as it was.
            bool storeOn = ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Store);
            // A returning player who has passed the first run and never opened the store, so the
            // badge shows "new".
            CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasPassedFTUE, 1); // a returning player
            CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.HasEnteredStore); // who never opened the store
            try
            {
                // Set before boot, as the dev row tapped later is part of Home's dev features.
                StandInSetDevFeaturesEnabled(1);
                BootToHome(onThisEngine: true);
                // Turned on after boot, as the engine's toggles would set it.
                ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Store, true); // as the engine's toggles set it
                // The dev row's load leads to the second system's Home.
                var sbHome = HomesDevRowLoadNewStoryboardSystem();
                var nav = sbHome.NavigationController;
                // The global nav is a foreground subview named "global_nav_view".
                var globalNav = Assert.IsType<GlobalNavView>(nav.ForegroundView.GetSubview("global_nav_view"));
                // The engine's answer to Home's request for the tasks: one, to drive a power-up around, which the guide raises.
                var task = new DirectedTaskContainer(78, new DirectedTaskEvent(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.DrivePowerUpAround, 2), new DirectedTaskEventModifier[0]),
                    DirectedTaskStatus.Active, 0, 50, "task.guide.title", "task.guide.body");
                // And one to visit the coin shop, which the shop raises.
                var shopTask = new DirectedTaskContainer(79, new DirectedTaskEvent(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.Navigation__ItemShop, 0), new DirectedTaskEventModifier[0]),
                    DirectedTaskStatus.Active, 0, 20, "task.shop.title", "task.shop.body");
                // The engine answers Home's request with both tasks.
                SecondSystemCampaignTests.TasksFromTheEngine(_engine, task, shopTask);

                // The store tab's badge says "new" (nothing in the cart, no sale).
                var storeBadge = globalNav.GetComponentInChildren<GlobalNavStoreBadge>();
                // With nothing in the cart and no sale, only the new badge shows.
                Assert.Equal(new[] { false, false, true }, new[] { "_CountBadge", "_SaleBadge", "_NewBadge" }.Select(b => Part<Transform>(storeBadge, b).gameObject.activeSelf));

                // Looked up with inactive objects included, so the menu button is found even while
                // hidden.
                UserTap(globalNav.GetComponentsInChildren<Button>(true).Single(b => b.name == "_MenuButton"));
                FrameLoop.Run(30);
                var tabs = globalNav.GetComponentsInChildren<GlobalNavCell>();
                // The tabs in order: garage, inbox, guide and store.
                Assert.Equal(new[] { "Garage", "Inbox", "Guide", "Store" }, tabs.Select(t => t.CellLabel.text));
                UserTap(tabs[0].CellButton); // the garage, whose bar's back goes Home
                FrameLoop.Run(60);
                Assert.IsType<sb_GarageHome_ViewController>(nav.NavigationView.ViewController);
                // The garage's bar back returns to the second system's Home.
                BarsBack<sb_Home_ViewController>(nav);
                // Fetched again after coming back, in case Home's return rebuilt the global nav.
                globalNav = Assert.IsType<GlobalNavView>(nav.ForegroundView.GetSubview("global_nav_view"));
                UserTap(globalNav.GetComponentsInChildren<Button>(true).Single(b => b.name == "_MenuButton"));
                FrameLoop.Run(30);
                // The tabs are fetched again from the current menu.
                tabs = globalNav.GetComponentsInChildren<GlobalNavCell>();

                // The guide opens the web guide, the menu closing over Home.
                string opened = null;
                // Opening the guide logs "OpenURL: " and the address; Substring(9) drops those
                // nine characters, leaving the address.
                System.Action<string, LogType> logged = (message, type) => { if (message.StartsWith("OpenURL: ")) opened = message.Substring(9); };
                // Hooked only around the one tap, so no other log line is read.
                Debug.onLog += logged;
                UserTap(tabs[2].CellButton);
                Debug.onLog -= logged;
                // The address opened is the global nav's guide URL.
                Assert.Equal(GlobalNavView.GUIDE_URL, opened);
                FrameLoop.Run(30);
                // The menu has closed, so its button shows again over Home.
                Assert.True(globalNav.GetComponentsInChildren<Button>(true).Single(b => b.name == "_MenuButton").gameObject.activeSelf);
                // Two more taps of the guide tab through the waffle menu.
                WaffleMenuCellTapped(nav, "Guide"); // twice more
                WaffleMenuCellTapped(nav, "Guide");
                // Its task raised, which the engine reports done: one celebration over Home, claimed, closes.
                Assert.Equal(DirectedTaskPrimaryType.DrivePowerUpAround, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.raiseDirectedTaskEvent).raiseDirectedTaskEvent.eventData.primaryEvent.primaryType);
                // The last raised task event is the guide's, the drive around power-up; the
                // celebration and its claim follow.
                SecondSystemCampaignTests.TheCelebrationsClaimShowsTheCoinCardAndClaimsTheTaskOnce(_engine, nav, task);

                UserTap(globalNav.GetComponentsInChildren<Button>(true).Single(b => b.name == "_MenuButton"));
                FrameLoop.Run(30);
                // The Inbox tab shows the loot stash over Home.
                UserTap(tabs[1].CellButton); // the loot stash, over Home
                FrameLoop.Run(30);
                // The stash is shown modally over Home.
                Assert.IsType<sb_LootStash_Modal>(nav.ModalView.ViewController);
                // The store tab is tapped with the stash still up.
                UserTap(tabs[3].CellButton); // the store
                FrameLoop.Run(60);
                var store = Assert.IsType<sb_StoreHome_ViewController>(nav.NavigationView.ViewController);
                // Opening the store records the visit.
                Assert.True(ApplicationServices.StoreService.HasVisitedStore());

                // Its back, then Home's coin shop: its task, which the engine reports done, shows one celebration, whose Dismiss closes it.
                UserTap(store.StoreTabView.BackButton);
                FrameLoop.Run(60);
                // Home's coin shop button, after the store's own back.
                UserTap(Part<Button>(Assert.IsType<sb_Home_ViewController>(nav.NavigationView.ViewController), "_CoinShopButton"));
                FrameLoop.Run(60);
                Assert.IsType<sb_CoinShop_ViewController>(nav.NavigationView.ViewController);
                // Opening the coin shop raises the shop's task.
                Assert.Equal(DirectedTaskPrimaryType.Navigation__ItemShop, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.raiseDirectedTaskEvent).raiseDirectedTaskEvent.eventData.primaryEvent.primaryType);
                // The engine reports the shop task done by its event id.
                _engine.Deliver(new FromEngineMessage { onDirectedTaskComplete = new OnDirectedTaskComplete(shopTask.eventId) });
                FrameLoop.Run(30);
                // Exactly one celebration shows.
                var celebration = Assert.Single(Object.FindObjectsOfType<CelebrationDirectedTaskView>());
                UserTap(celebration.GetComponentsInChildren<Button>().Single(b => b.name == "_DismissButton"));
                FrameLoop.Run(30);
                // Dismiss closes the celebration, leaving no modal.
                Assert.Null(nav.ModalView);
                // No unlock celebration shows with it.
                Assert.Empty(Object.FindObjectsOfType<CelebrationUnlockModal>());
            }
            finally
            {
                // Turns the second system off for the tests that follow.
                ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Navigation_System, false);
                ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Store, storeOn);
                CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.HasPassedFTUE);
                // The culture and data path go back last.
                System.Globalization.CultureInfo.CurrentCulture = culture;
                Application.persistentDataPath = appData;
            }
        }

        /// <summary>The second system's bar's back button tapped: the screen it leads to.</summary>
        static T BarsBack<T>(Cyvavio.Core.UI.Navigation.NavigationController nav)
        {
            // The bar is the foreground subview named "navbar", and its first Button is the back.
            UserTap(Assert.IsType<sb_NavBar>(nav.ForegroundView.GetSubview("navbar")).GetComponentInChildren<Button>());
            FrameLoop.Run(60);
            // Fails unless the screen now shown is of type T.
            return Assert.IsType<T>(nav.NavigationView.ViewController);
        }

        [Fact]
        public void TheSecondSystemsGarageOpensACarsAndATrucksDetailAndGoesBackToHome()
        {
            var sbHome = SecondSystemsHomeOnACleanMachine();
            var nav = sbHome.NavigationController;
            // The x52 truck (16) carries item 21, level 2, in its front bay.
            StoreGarageTests.EveryPoolVehicleFromTheEngine(_engine, Cyvavio.Models.VehiclePool.MODEL_ID_X52);
            // Item 21 at level 2, fitting only vehicle type 16, the x52.
            _engine.Deliver(new FromEngineMessage { updateGameItems = new UpdateGameItems(new[] { new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameItem(
                new GameVehicleAddOn(21, 300, 150, 2, 1, 0, "Rocket", "rocket", InteractionStyle.singleshot, "", "", "", "", "", new byte[] { 16 }), 1, 0f, true, "", "", 0.5f) }) });
            // The x52 carries item 21.
            _engine.Deliver(new FromEngineMessage { vehicleItemsUpdated = new VehicleItemsUpdated(16, new[] { new Item(21, 1) }) });

            // Garage: the garage home, on the cars tab (none driven yet), under the bar.
            UserTap(Part<Button>(sbHome, "_GarageButton"));
            FrameLoop.Run(60);
            var garage = Assert.IsType<sb_GarageHome_ViewController>(nav.NavigationView.ViewController);
            // The first cell is on the cars tab.
            var car = garage.GetComponentsInChildren<GarageHome_ListViewCell>().First();
            // The cell's model is a car, not a truck.
            Assert.False(Cyvavio.MatchService.Vehicle.GetIsTruck(car.ModelId));

            // A car's detail, with its upgrades and items, and back.
            UserTap(car.SelectButton);
            FrameLoop.Run(60);
            var carDetail = Assert.IsType<sb_GarageVehicleDetailsCar_ViewController>(nav.NavigationView.ViewController);
            // The detail's name is the vehicle's display name in upper case.
            Assert.Equal(Cyvavio.Models.Vehicle.GetVehicleDisplayName(car.ModelId).ToUpper(), Part<Text>(carDetail, "_VehicleName").text);
            // The items view shows eight bays.
            Assert.Equal(8, carDetail.GetComponentsInChildren<EquippedItem_Slot>().Length); // the items view's bays

            // The trucks tab: the x52's detail shows its item, whose power-up opens over it and closes.
            garage = BarsBack<sb_GarageHome_ViewController>(nav);
            // The tab with Index 2 holds the trucks.
            UserTap(garage.GetComponentsInChildren<OverdriveTab>().Single(t => t.Index == 2).GetComponentInChildren<Button>()); // the trucks
            // The x52's cell, found by model id 16.
            UserTap(garage.GetComponentsInChildren<GarageHome_ListViewCell>().Single(c => c.ModelId == 16).SelectButton);
            FrameLoop.Run(60);
            var truck = Assert.IsType<sb_GarageVehicleDetailsTruck_ViewController>(nav.NavigationView.ViewController);
            var element = Assert.Single(truck.GetComponentsInChildren<sb_GarageVehicleDetail_TruckItemElement>());
            // Level 2 of three: the first two progress images show and the third does not.
            Assert.Equal(new[] { true, true, false }, element.ProgressImages.Select(p => p.gameObject.activeSelf));
            UserTap(element.GetComponent<Button>());
            FrameLoop.Run(30);
            var upgrade = Assert.IsType<sb_GarageTruckUpgrade_ViewController>(nav.ModalView.ViewController);
            // The title shows the item's name key, "rocket", not its display name.
            Assert.Equal("rocket", upgrade.WeaponTitleText.text); // its name key
            UserTap(upgrade.CloseButton);
            FrameLoop.Run(30);
            // Close leaves no modal over the truck's detail.
            Assert.Null(nav.ModalView);

            // The bar's back: the garage, then Home.
            BarsBack<sb_GarageHome_ViewController>(nav);
            // Two bar backs: the truck's detail to the garage, then the garage to Home.
            BarsBack<sb_Home_ViewController>(nav);
        }

        [Fact]
        public void TheSecondSystemsCoinShopCardOpensItsDetailWhichBuysAndTheBarGoesBackToHome()
        {
            var sbHome = SecondSystemsHomeOnACleanMachine();
            var nav = sbHome.NavigationController;
            // 150 coins, enough for the 100 coin slot below.
            _engine.Deliver(StoreCacheTests.Coins(150));
            UserTap(Part<Button>(sbHome, "_CoinShopButton"));
            FrameLoop.Run(60);
            var shop = Assert.IsType<sb_CoinShop_ViewController>(nav.NavigationView.ViewController);
            // Opening the coin shop asks the engine for its current items.
            Assert.Contains(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.requestCurrentShopItems);
            // One consumable, item 3, for 100 coins.
            var slot = new ItemShopSlot("slot1", new ItemShopItem(3, "nitro", ItemShopType.Consumable, 100), false);
            // The engine's answer carries the one slot.
            _engine.Deliver(new FromEngineMessage { currentShopItemsCallback = new CurrentShopItemsCallback(new[] { slot }, false, new CommanderPickItem(), 3725000, 0) });

            // The slot's card opens its detail over the shop; the coins cover it, and Buy goes to the engine.
            var card = Assert.Single(shop.GetComponentsInChildren<ItemCard_View>());
            // The slot's only card opens its detail as a modal.
            UserTap(Part<Button>(card, "CardButton"));
            FrameLoop.Run(30);
            var detail = Assert.IsType<sb_CardDetail_Modal>(nav.ModalView.ViewController);
            UserTap(Part<Button>(detail, "_BuyButton"));
            // Buy goes to the engine at once, naming the slot.
            Assert.Equal("slot1", _engine.Sent.Last().buyItem.slot.slotId);
            FrameLoop.Run(30);
            // The detail closes before the engine answers.
            Assert.Null(nav.ModalView);
            _engine.Deliver(new FromEngineMessage { buyItemCallback = new BuyItemCallback(true, "slot1") });
            // The engine's successful answer makes the card no longer tappable.
            Assert.False(Part<Button>(card, "CardButton").interactable); // bought

            // The bar's back goes Home.
            BarsBack<sb_Home_ViewController>(nav);
        }

        [Fact]
        public void TheSecondSystemsJoinOpensTheGuestsWaitingScreenAndTheBarGoesBackToHome()
        {
            var sbHome = SecondSystemsHomeOnACleanMachine();
            var nav = sbHome.NavigationController;
            UserTap(Part<Button>(sbHome, "_JoinButton"));
            FrameLoop.Run(60);
            var joinOrHost = Assert.IsType<sb_JoinHost_ViewController>(nav.NavigationView.ViewController);
            // Join leads to the guest's waiting screen.
            UserTap(Part<Button>(joinOrHost, "_JoinButton"));
            // 120 frames give the join time to reach the waiting screen.
            FrameLoop.Run(120);
            Assert.IsType<sb_Client_ViewController>(nav.NavigationView.ViewController);
            // The guest's game is created at the engine, with no lobby yet.
            Assert.Contains(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.createClientGame); // a guest's game, no lobby yet

            // Two bar backs: the waiting screen to join or host, then to Home.
            BarsBack<sb_JoinHost_ViewController>(nav);
            BarsBack<sb_Home_ViewController>(nav);
        }

        [Fact]
        public void TheSecondSystemsDirectedPlayWidgetOpensDirectedPlayWhoseCloseGoesBackToHome()
        {
            var sbHome = SecondSystemsHomeOnACleanMachine();
            var nav = sbHome.NavigationController;
            // The engine's answer to Home's request for the directed tasks: one, to host a game (it has an icon), not seen yet.
            var task = new DirectedTaskContainer(501, new DirectedTaskEvent(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.HostGame, 0), new DirectedTaskEventModifier[0]),
                DirectedTaskStatus.NotCompletedNotClaimed, 0, 50, "task.win.title", "task.win.body");
            // The tasks the engine's answer carries; reassigned later to add a completed task.
            var tasks = new[] { task };
            // Counts the answers given, so each answer needs one more request from the app than
            // the last.
            int answered = 0; // each answer only once the app has asked again
            // Answering is allowed only when the app has sent more requests than answers so far:
            // one request for the first answer, two for the second, and so on.
            System.Action tasksFromTheEngine = () => { Assert.True(_engine.AllSent.Count(m => m.GetTag() == ToEngineMessage.Tag.requestDirectedTaskDataSync) > answered++);
                _engine.Deliver(new FromEngineMessage { directedTaskDataSync = new DirectedTaskDataSync(tasks, 60000) }); };
            tasksFromTheEngine();
            var widget = sbHome.GetComponentInChildren<sb_DirectedPlay_Widget>();
            // The widget shows one new task, next to the text's key.
            Assert.Equal("1 directedPlay.homeWidget.new", Part<Text>(widget, "_TextNew").text);

            // The new button opens directed play.
            UserTap(Part<Button>(widget, "_ButtonNew"));
            FrameLoop.Run(60);
            var directedPlay = Assert.IsType<sb_DirectedPlay_ViewController>(nav.NavigationView.ViewController);
            // Directed play asked again on opening, and the answer shows the task as one row.
            tasksFromTheEngine();
            Assert.Single(directedPlay.GetComponentsInChildren<DirectedTaskController>());

            // Back at Home, the start's task (a race won against commander 1) is done: Claim, to the list, whose row for it claims it.
            UserTap(Part<Button>(directedPlay, "_CloseButton"));
            // Close returns to Home.
            FrameLoop.Run(60);
            sbHome = Assert.IsType<sb_Home_ViewController>(nav.NavigationView.ViewController);
            // The start's crashbot win task, taken from the player's start message.
            var start = UnityPlayer.Player.StartMessage("onGetDirectedTaskMeta").onGetDirectedTaskMeta.taskMetas.Single(m => m.name == "crashbot_win");
            // The same task as done but not claimed.
            var done = new DirectedTaskContainer(start.eventId, start.eventData, DirectedTaskStatus.CompletedNotClaimed, 1, 50, start.titleKey, start.bodyKey);
            // The done task comes first, so it is the first row below.
            tasks = new[] { done, task };
            tasksFromTheEngine();
            // The widget's claim button opens directed play.
            UserTap(Part<Button>(sbHome.GetComponentInChildren<sb_DirectedPlay_Widget>(), "_ButtonClaim"));
            FrameLoop.Run(60);
            directedPlay = Assert.IsType<sb_DirectedPlay_ViewController>(nav.NavigationView.ViewController);
            tasksFromTheEngine();
            // Two rows, the done task and the host task.
            var rows = directedPlay.GetComponentsInChildren<DirectedTaskController>();
            Assert.Equal(2, rows.Length);
            // The done task's claim button opens the claim modal.
            UserTap(Part<Button>(rows[0], "_FooterClaimButton"));
            FrameLoop.Run(30);
            // Tapping the modal's overlay sends the claim.
            UserTap(Assert.IsType<sb_DirectedPlayClaim_Modal>(nav.ModalView.ViewController).ClaimOverlayButton);
            // The claim names the start task's event id.
            Assert.Equal(start.eventId, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.claimDirectedTask).claimDirectedTask.eventId);
            FrameLoop.Run(30);
            // Marked claimed and answered again, as the engine would after the claim.
            done.status = DirectedTaskStatus.Claimed;
            tasksFromTheEngine();

            // Its close goes Home, whose widget now shows the tasks as seen, none left to claim.
            UserTap(Part<Button>(directedPlay, "_CloseButton"));
            // Close returns to Home.
            FrameLoop.Run(60);
            sbHome = Assert.IsType<sb_Home_ViewController>(nav.NavigationView.ViewController);
            tasksFromTheEngine();
            // With the tasks seen and none left to claim, the widget shows its standard button.
            Assert.True(Part<Button>(sbHome.GetComponentInChildren<sb_DirectedPlay_Widget>(), "_ButtonStandard").gameObject.activeSelf);
        }

        [Fact]
        public void TheSecondSystemsPlayModesAndTournamentShowTheBarWhoseBackLeadsHome()
        {
            var sbHome = SecondSystemsHomeOnACleanMachine();
            var nav = sbHome.NavigationController;
            // Host opens the play modes.
            UserTap(Part<Button>(sbHome, "_HostButton"));
            FrameLoop.Run(60);
            var playModes = Assert.IsType<imf_PlayMode_ViewController>(nav.NavigationView.ViewController);

            // The tournament's cell: once the engine's tournament lobby is up, the campaign.
            UserTap(Part<Button>(playModes.GetComponentsInChildren<imf_PlayModeListViewCell>()[0], "_Button"));
            // The first cell is the tournament; the local player joins it as host.
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            _engine.Deliver(PlayTests.NewPlayer(me, Cyvavio.DriveEngine.GamePlayerType.Host, 200));
            _engine.Deliver(PlayTests.Connected(me));
            // The engine's tournament lobby, with the local player ready, opens the campaign.
            _engine.Deliver(CampaignHomeTest.TournamentLobby(5, 7, (0, me, Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady)));
            FrameLoop.Run(60);
            // The campaign is shown once the lobby is up.
            Assert.IsType<sb_Campaign_ViewController>(nav.NavigationView.ViewController);

            // Two bar backs: the campaign to play modes, then Home.
            BarsBack<imf_PlayMode_ViewController>(nav);
            BarsBack<sb_Home_ViewController>(nav);
        }

        [Fact]
        public void APurchasesVirtualRewardsPopUpOverHomeListsEachBoxAndItsCloseHidesItWithItsButtons()
        {
            var home = BootPlayerToHome();
            var nav = home.NavigationController;
            // The engine turns its virtual rewards on; its loot drop table, which the start asked for, holds two boxes.
            _engine.Deliver(new FromEngineMessage { featureToggles = new FeatureToggles(new[] { new FeatureToggle("Virtual_Rewards", true) }) });
            // The start asked for the loot drop table.
            Assert.Contains(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.requestGameLootDropsUpdateAll);
            // Boxes 4 and 5 by name.
            _engine.Deliver(new FromEngineMessage { updateLootDrops = new UpdateLootDrops(new[] {
                new LootDropBox(4, "silver box", "Loot_Silver", new LootDropReward[0]), new LootDropBox(5, "gold box", "Loot_Gold", new LootDropReward[0]) }) });
            System.Func<bool> popUpButtonsShown = () => new[] { "VirtualRewardsCloseButton", "VirtualRewardsLootStashButton" }
                .Any(b => Part<Button>(home, "VirtualRewardsPopup/" + b).gameObject.activeInHierarchy);
            // The pop-up's buttons are hidden until rewards arrive.
            Assert.False(popUpButtonsShown());

            // Back on Home from its settings, Home asks whether a purchase was made: one was, and its rewards are the two boxes.
            UserTap(Part<Button>(home, "_SettingsButton"));
            // Leaving for the settings and coming back makes Home ask about purchases.
            FrameLoop.Run(60);
            UserTap(nav.NavigationBar.BackButton);
            FrameLoop.Run(60);
            home = Assert.IsType<Home_ViewController>(nav.VisibleViewController());
            // The return asked the engine whether a purchase was made.
            Assert.Contains(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.wasPurchaseMade);
            // On a purchase, Home polls for the rewards at once.
            _engine.Deliver(new FromEngineMessage { didUserMakePurchaseCallback = new DidUserMakePurchaseCallback(true) });
            Assert.Equal(ToEngineMessage.Tag.requestPollVRS, _engine.Sent.Last().GetTag());
            // The rewards name boxes 4 and 5.
            _engine.Deliver(new FromEngineMessage { virtualRewardsReceivedCallback = new VirtualRewardsReceivedCallback(new ushort[] { 4, 5 }) });
            // The pop-up lists each box by its title in the order received.
            Assert.Equal(new[] { "silver box", "gold box" }, home.transform.Find("VirtualRewardsPopup").GetComponentsInChildren<LootStash_LootCell>().Select(c => c.TitleText.text));

            // Close hides the pop-up with its buttons.
            UserTap(Part<Button>(home, "VirtualRewardsPopup/VirtualRewardsCloseButton"));
            Assert.False(popUpButtonsShown());
        }

        [Fact]
        public void ADeepLinksRedeemedRewardsAlertAndAPurchasesVirtualRewardsShowOverTheSecondSystemsHomeWhoseLootStashButtonOpensTheStash()
        {
            var sbHome = SecondSystemsHomeOnACleanMachine();
            var nav = sbHome.NavigationController;
            // Turned on directly, as the engine's toggles would set it.
            ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Virtual_Rewards, true); // as the engine's toggles set it

            // A deep link the engine hands in: Home polls for its rewards, already redeemed, says the engine: the alert,
            // drawn over the waffle menu, whose Continue closes it.
            _engine.Deliver(new FromEngineMessage { testDeepLinkReceived = new TestDeepLinkReceived("link-1") });
            // The deep link makes Home poll for its rewards by the link's guid.
            Assert.Equal("link-1", _engine.Sent.Last().requestPollVRS.guid);
            // The engine answers that the rewards are already redeemed, which puts up an alert.
            _engine.Deliver(new FromEngineMessage { virtualRewardsAlreadyRedeemedCallback = new CLAD.Void() });
            FrameLoop.Run(30);
            // Exactly one alert shows.
            var alert = Assert.Single(nav.ForegroundView.GetSubviews().OfType<Cyvavio.Core.UI.Navigation.AlertView>());
            // The alert comes after the global nav among the foreground's children.
            Assert.True(alert.transform.GetSiblingIndex() > nav.ForegroundView.GetSubview("global_nav_view").transform.GetSiblingIndex(), "the alert is drawn beneath the waffle menu");
            UserTap(alert.GetComponentsInChildren<Button>().Single(b => b.name == "_OKButton"));
            FrameLoop.Run(30);
            // OK removes the alert.
            Assert.Empty(nav.ForegroundView.GetSubviews().OfType<Cyvavio.Core.UI.Navigation.AlertView>());

            // Clears the loot drops before the engine's table arrives.
            LootDrop.RefreshLootDrops();
            _engine.Deliver(new FromEngineMessage { updateLootDrops = new UpdateLootDrops(new[] {
                new LootDropBox(4, "silver box", "Loot_Silver", new[] { new LootDropReward(0, 50, 1f, ELootDropRewardType.Coins) }) }) });

            // Home asked the engine whether a purchase was made: one was, and the rewards it polls for are two boxes.
            Assert.Contains(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.wasPurchaseMade);
            _engine.Deliver(new FromEngineMessage { didUserMakePurchaseCallback = new DidUserMakePurchaseCallback(true) });
            // The purchase's poll asks for no specific guid, unlike the deep link's.
            Assert.False(_engine.Sent.Last().requestPollVRS.specificGuid);
            // Box 4 twice: each copy becomes its own row.
            _engine.Deliver(new FromEngineMessage { virtualRewardsReceivedCallback = new VirtualRewardsReceivedCallback(new ushort[] { 4, 4 }) });
            FrameLoop.Run(30);
            var rewards = Assert.IsType<sb_VirtualRewardsModal>(nav.ModalView.ViewController);
            // The rewards are shown as a modal listing both boxes.
            Assert.Equal(new[] { "silver box", "silver box" }, rewards.GetComponentsInChildren<LootStash_LootCell>().Select(c => c.TitleText.text));

            // The loot stash button swaps the rewards for the stash.
            UserTap(Part<Button>(rewards, "_VirtualRewardsLootStashButton"));
            FrameLoop.Run(30);
            Assert.IsType<sb_LootStash_Modal>(nav.ModalView.ViewController);
        }

        [Fact]
        public void APurchasesLootBoxesAreListedInTheSecondSystemsInbox()
        {
            var nav = SecondSystemsHomeOnACleanMachine().NavigationController;
            // The engine turns its virtual rewards on; its loot drop table, which the start asked for, holds a silver box.
            _engine.Deliver(new FromEngineMessage { featureToggles = new FeatureToggles(new[] { new FeatureToggle("Virtual_Rewards", true) }) });
            // The start asked for the loot drop table.
            Assert.Contains(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.requestGameLootDropsUpdateAll);
            // Box 4 holds a coin reward.
            _engine.Deliver(new FromEngineMessage { updateLootDrops = new UpdateLootDrops(new[] {
                new LootDropBox(4, "silver box", "Loot_Silver", new[] { new LootDropReward(0, 50, 1f, ELootDropRewardType.Coins) }) }) });

            // Home asked whether a purchase was made: one was, and the rewards it polls for, two boxes, go to the player's loot.
            Assert.Contains(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.wasPurchaseMade);
            // On a purchase, Home polls for its rewards at once.
            _engine.Deliver(new FromEngineMessage { didUserMakePurchaseCallback = new DidUserMakePurchaseCallback(true) });
            Assert.Equal(ToEngineMessage.Tag.requestPollVRS, _engine.Sent.Last().GetTag());
            _engine.Deliver(new FromEngineMessage { virtualRewardsReceivedCallback = new VirtualRewardsReceivedCallback(new ushort[] { 4, 4 }) });
            // The engine adds both boxes to the player's loose loot.
            _engine.Deliver(new FromEngineMessage { looseLootUpdatedCallback = new LooseLootUpdatedCallback(new uint[] { 4, 4 }) });
            FrameLoop.Run(30);
            // The rewards modal is closed before the inbox is opened.
            UserTap(Part<Button>(Assert.IsType<sb_VirtualRewardsModal>(nav.ModalView.ViewController), "_VirtualRewardsCloseButton"));
            FrameLoop.Run(30);

            // The waffle menu's Inbox: the loot stash lists both.
            WaffleMenuCellTapped(nav, "Inbox");
            // The inbox shows the loot stash as a modal.
            var stash = Assert.IsType<sb_LootStash_Modal>(nav.ModalView.ViewController);
            // Both boxes are listed, one row each.
            Assert.Equal(new[] { "silver box", "silver box" }, stash.GetComponentsInChildren<LootStash_LootCell>().Select(c => c.TitleText.text));
        }

        // The second system's garage, from its Home, on a car's detail, its items tab shown: the engine's weapon for
        // that car (item 21) in the player's inventory.
        sb_GarageVehicleItems_View SecondSystemsCarItemsWithAWeaponInTheInventory(out Cyvavio.Core.UI.Navigation.NavigationController nav)
        {
            // Every pool vehicle is known before the garage opens, so the cars tab has cells to
            // pick from.
            var sbHome = SecondSystemsHomeOnACleanMachine();
            nav = sbHome.NavigationController;
            StoreGarageTests.EveryPoolVehicleFromTheEngine(_engine);
            UserTap(Part<Button>(sbHome, "_GarageButton"));
            FrameLoop.Run(60);
            var garage = Assert.IsType<sb_GarageHome_ViewController>(nav.NavigationView.ViewController);
            // The tab with Index 1 holds the cars.
            UserTap(garage.GetComponentsInChildren<OverdriveTab>().Single(t => t.Index == 1).GetComponentInChildren<Button>()); // the cars
            FrameLoop.Run(30);
            // The first car cell; the weapon below is made to fit its model.
            var car = garage.GetComponentsInChildren<GarageHome_ListViewCell>().First();
            // Item 21 at level 1, fitting only this car's model.
            _engine.Deliver(new FromEngineMessage { updateGameItems = new UpdateGameItems(new[] { new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameItem(
                new GameVehicleAddOn(21, 300, 150, 1, 1, 0, "Rocket", "rocket", InteractionStyle.singleshot, "", "", "", "", "", new[] { car.ModelId }), 1, 0f, true, "", "", 0.5f) }) });
            // The weapon sits in the player's inventory, not in the car's bays.
            _engine.Deliver(new FromEngineMessage { itemsInventoryUpdated = new ItemsInventoryUpdated(new[] { new Item(21, 1) }) });
            UserTap(car.SelectButton);
            FrameLoop.Run(60);
            var carDetail = Assert.IsType<sb_GarageVehicleDetailsCar_ViewController>(nav.NavigationView.ViewController);
            // The tab with Index 1 in the car's detail shows its items.
            UserTap(carDetail.GetComponentsInChildren<OverdriveTab>().Single(t => t.Index == 1).GetComponentInChildren<Button>()); // the items
            FrameLoop.Run(30);
            // The items view inside the car's detail.
            return carDetail.GetComponentInChildren<sb_GarageVehicleItems_View>();
        }

        [Fact]
        public void TheSecondSystemsGarageItemCardsEquipSendsItsEquipToTheEngine()
        {
            Cyvavio.Core.UI.Navigation.NavigationController nav;
            // The car's items view, with the inventory weapon as its only card.
            var items = SecondSystemsCarItemsWithAWeaponInTheInventory(out nav);
            var card = Assert.Single(items.ItemListView.GetComponentsInChildren<ItemCard_View>());
            UserTap(Part<Button>(card, "CardButton"));
            FrameLoop.Run(30);
            var detail = Assert.IsType<sb_CardDetail_Modal>(nav.ModalView.ViewController);
            UserTap(Part<Button>(detail, "_EquipButton"));
            // Equip goes to the engine at once, as the last message sent.
            var sent = _engine.Sent.Last().equipItemsToVehicleInventory;
            // The equip names the garage's current vehicle.
            Assert.Equal(GameManager.CurrentGarageVehicle.ModelId, sent.vehicleTypeId);
            // The equipped item is 21, the weapon in the inventory.
            Assert.Equal(21u, sent.items.Single().id);
            FrameLoop.Run(30);
            // The detail closes after the equip.
            Assert.Null(nav.ModalView);
        }

        [Fact]
        public void TheSecondSystemsGaragesLockedBayShowsTheUpgradeNeededPopUpWhoseOkClosesIt()
        {
            Cyvavio.Core.UI.Navigation.NavigationController nav;
            var items = SecondSystemsCarItemsWithAWeaponInTheInventory(out nav);
            // The first bay of type 1 that shows its lock image.
            var lockedBay = items.GetComponentsInChildren<EquippedItem_Slot>().First(s => s.bayType == 1u && s.LockImage.activeSelf); // past the car's bays open
            // The bay's info button puts up the pop-up at once.
            UserTap(lockedBay.infoButton);
            // Exactly one pop-up, found among all objects.
            var popUp = Assert.Single(Object.FindObjectsOfType<GarageUpgradeNeeded_PopUp>());
            Assert.True(popUp.gameObject.activeInHierarchy);
            UserTap(popUp.GetComponentsInChildren<Cyvavio.UI.OverdriveButton>().First(b => b.name == "_OkButton"));
            // Two frames for the closed pop-up to be destroyed.
            FrameLoop.Run(2);
            // OK removes the pop-up, not just hides it.
            Assert.Empty(Object.FindObjectsOfType<GarageUpgradeNeeded_PopUp>());
        }
    }
}
