/*
 * Drives the app's start against the engine harness: the engine's data load, service creation and
 * settings, the player's boot to Home, and the screens reachable from Home. StartTests steps
 * DriveEngineContext by hand and follows each request's state as engine states are reported frame
 * by frame. EngineStartTests boots through UnityPlayer and answers the engine every frame, while
 * collecting logged exceptions. StartDataTests boots a clean machine to Home, taps UI through
 * UserTap, delivers engine messages with _engine.Deliver, and checks what was sent back.
 * ApplicationServices is static, so tests destroy the engine and reset its state to None before
 * starting.
 */
using System.Linq;
using Cyvavio.Util.CyvavioLab;
using Cyvavio.DriveEngine.ExternalInterface;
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
            // The plug-in check comes first, as on the loading screen. After it the engine is
            // destroyed and its state reset, so the start does not depend on earlier tests.
            Assert.True(Engine.IsPluginAvailable());
            Engine.Destroy();
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.None);
            // Initialize creates the context instance that sInstance returns, and the engine must
            // be initialized before its data load is requested.
            DriveEngineContext.Initialize();
            var context = DriveEngineContext.sInstance;
            context.InitializeDriveEngine();

            // The request is taken before any engine state is reported; thirty frames then pass to
            // show that frames alone do not advance it.
            var request = context.LoadDriveEngineDataAsync();
            FrameLoop.Run(30);
            // The engine stand-in reports no state of its own, so the load waits.
            Assert.Equal(LoadDataAsyncRequest.States.Pending, request.State);

            // The engine reports its state as it loads its data.
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.Loading);
            // Reporting Loading moves the request to InProgress immediately, without a frame step.
            Assert.Equal(LoadDataAsyncRequest.States.InProgress, request.State);
            // LoadInit still counts as loading, so the request stays InProgress.
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.LoadInit);
            Assert.Equal(LoadDataAsyncRequest.States.InProgress, request.State);
            // Only on the next frame after the engine has left Loading does the request settle to
            // Success.
            FrameLoop.Step();
            Assert.Equal(LoadDataAsyncRequest.States.Success, request.State);
            // The context reports the engine as loaded one frame after the request succeeds.
            FrameLoop.Step();
            Assert.True(context.IsDriveEngineLoaded);

            // The services request is InProgress as soon as it is returned, and RunUntil steps up
            // to 100 frames until its condition holds.
            var services = context.LoadServices();
            Assert.Equal(LoadDataAsyncRequest.States.InProgress, services.State);
            Assert.True(FrameLoop.RunUntil(() => services.State == LoadDataAsyncRequest.States.Success, 100));
            // A finished load reports its progress as exactly 1.0.
            Assert.Equal(1.0f, services.Progress);
            Assert.True(ApplicationServices.HasLoaded);
            Assert.NotNull(ApplicationServices.AccountService);
            Assert.NotNull(ApplicationServices.EmotionService);
            Assert.NotNull(ApplicationServices.QuestService);
            Assert.NotNull(ApplicationServices.StoreService);

            // The settings load leaves the cached native dev-features flag off on this start.
            context.LoadAppSettings();
            Assert.False(DriveEngineContext.CachedAreNativeDevFeaturesEnabled());
        }

        [Fact]
        public void LoadingScreenGoesThroughTheServicesAndTheRootStoryboardToHome()
        {
            Engine.Destroy();
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.None);
            // Boot must return a player before the frame loop starts.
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
            // Home must be the root storyboard's visible controller, not merely present in the
            // scene.
            Assert.Same(home, home.NavigationController.VisibleViewController());
        }

        [Fact]
        public void EngineLeavingLoadingForALowerStateFailsTheLoad()
        {
            Engine.Destroy();
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.None);
            // The engine is initialized directly, without DriveEngineContext, so only the
            // request's own state handling is tested.
            Engine.Initialize();
            var request = Engine.LoadDataAsync();
            // The state goes None, then Loading, then Error, and one frame step settles the
            // request to Fail.
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.Loading);
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.Error);
            FrameLoop.Step();
            Assert.Equal(LoadDataAsyncRequest.States.Fail, request.State);
        }
    }

    /// <summary>The player's start as a new user's: the engine answers it from its start data (the player's own answer code).</summary>
    public class EngineStartTests : PlayerTest, System.IDisposable
    {
        /// <summary>
        /// Collects the messages of exceptions logged while a test runs; the constructor subscribes
        /// the handler and Dispose removes it.
        /// </summary>
        readonly System.Collections.Generic.List<string> _exceptions = new System.Collections.Generic.List<string>();

        public EngineStartTests() { Application.logMessageReceived += Logged; }

        /// <summary>
        /// Only LogType.Exception entries are kept, so logged errors and warnings do not fail these
        /// tests.
        /// </summary>
        void Logged(string message, string stack, LogType type) { if (type == LogType.Exception) _exceptions.Add(message); }

        [Fact]
        public void TheStartAsksForTheEnginesTablesKeepsThemAndHomesCoinShopOpens()
        {
            Engine.Destroy();
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.None);
            Assert.NotNull(UnityPlayer.Player.Boot());
            // Each frame reports the engine's state, answers its pending requests, and then tests
            // for Home, in that order.
            System.Func<bool> frame = () => { UnityPlayer.Player.ReportEngineState(); UnityPlayer.Player.AnswerEngine(); return UnityPlayer.Player.HomeReached(); };
            Assert.True(FrameLoop.RunUntil(frame, 3600));

            // The engine's toggles and the tables the start asked for are kept: the shipped campaign's mission
            // is against the engine's commander, in its race mode.
            Assert.False(ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Campaign_Refactor)); // the first system's tournament
            // Both feature toggles stay off on this start.
            Assert.False(ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Navigation_System));
            // The first mission of the current campaign is read after boot, from the tables the
            // start asked the engine for.
            var mission = CampaignData.CurrentCampaign.GetMissionWithIndex(0);
            Assert.Equal(new[] { "crashbot", "Race" }, new[] { mission.Commander.Name, mission.GameType.Name });
            // The freewheel model is classed as a truck.
            Assert.Equal(MG.VehicleClass.Truck, Cyvavio.Models.Vehicle.GetVehicleType(Cyvavio.Models.VehiclePool.MODEL_ID_FREEWHEEL).vehicleClass);

            // Home's coin shop asks for the next mission's commander's shop.
            var root = SceneDirector.Instance.RootNavigationController;
            // The coin shop button is found by its child name under Home; sixty frames then let
            // the shop open.
            UserTap(root.VisibleViewController().transform.Find("_CoinShopButton").GetComponent<UnityEngine.UI.Button>());
            FrameLoop.Run(60);
            Assert.IsType<ItemShop_ViewController>(root.VisibleViewController());
            // No exception may be logged at any point during the boot or the tap.
            Assert.Empty(_exceptions);
        }

        [Fact]
        public void OnAnEngineThatTurnsTheSecondSystemOnTheStartReachesItsFirstRunOnACleanMachine()
        {
            Application.persistentDataPath = System.IO.Path.GetDirectoryName(TempFile("x")); // a clean machine
            // The boot is given two feature toggles switched on, and its result must be null; the
            // screen reached is the first-run start view, not Home.
            Assert.Null(BootPlayerToHome(("Navigation_System", true), ("Campaign_Refactor", true)));
            Assert.Equal("sb_FTUE_StartViewController", UnityPlayer.Player.ScreenReached());
            Assert.Empty(_exceptions);
        }

        public void Dispose()
        {
            // Unsubscribing keeps later tests' exceptions out of this instance's list.
            Application.logMessageReceived -= Logged;
            Engine.Destroy(); // the engine's commanders go with it
        }
    }

    /// <summary>A new player's start from the player's boot, on the engine's start data alone (EngineStart.json).</summary>
    public class StartDataTests : EngineTest
    {
        /// <summary>
        /// Reads a private instance field by name through reflection. A missing name makes GetField
        /// return null and the call throw, and a field of another type makes the cast throw.
        /// </summary>
        static T Field<T>(object screen, string name)
        {
            return (T)screen.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(screen);
        }

        /// <summary>
        /// Both resets run before the boot, so the boot starts on an empty data folder and a
        /// cleared static vehicle pool.
        /// </summary>
        Home_ViewController BootToHome()
        {
            Application.persistentDataPath = System.IO.Path.GetDirectoryName(TempFile("x")); // a clean machine
            typeof(Cyvavio.Models.VehiclePool).GetField("_PlaceholderVehicles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null); // a fresh run's pool
            // Boots with no toggles set.
            return BootPlayerToHome();
        }

        [Fact]
        public void ANewPlayersProfileShowsTheEnginesNewProfile()
        {
            var home = BootToHome();
            var nav = home.NavigationController;
            UserTap(home.GetComponentInChildren<ProgressionOverlayView>().ProfileButton);
            FrameLoop.Run(60);
            // Profile opens as a storyboard, and its visible controller must be the profile home.
            var profile = Assert.IsType<ProfileHome_ViewController>(Assert.IsType<Profile_Storyboard>(nav.VisibleViewController()).VisibleViewController());
            // A new player's profile shows the name "PLAYER" and "0" points.
            Assert.Equal("PLAYER", Field<UnityEngine.UI.Text>(profile, "_PlayerNameText").text);
            Assert.Equal("0", Field<UnityEngine.UI.Text>(profile, "_PointsText").text);
        }

        [Fact]
        public void TheGarageListsTheCarsAndTheTrucksWhoseDetailOpens()
        {
            var home = BootToHome();
            var nav = home.NavigationController;
            UserTap(home.GetComponentInChildren<ProgressionOverlayView>().GarageButton);
            FrameLoop.Run(60);
            var garage = Assert.IsType<Garage_Storyboard>(nav.VisibleViewController());
            var tabs = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController())._TabController;
            // Collects the model ids of every cell under a tab, including inactive ones, because
            // the true flag is passed.
            System.Func<int, byte[]> listed = i => tabs.TabContents[i].GetComponentsInChildren<GarageHome_ListViewCell>(true).Select(c => c.ModelId).ToArray();
            UserTap(tabs.Tabs[1].Button);
            Assert.Contains(Cyvavio.Models.VehiclePool.MODEL_ID_SKULL, listed(1));
            UserTap(tabs.Tabs[2].Button);
            // Sorting makes the comparison independent of list order; the truck tab lists exactly
            // the freewheel and the x52.
            Assert.Equal(new[] { Cyvavio.Models.VehiclePool.MODEL_ID_FREEWHEEL, Cyvavio.Models.VehiclePool.MODEL_ID_X52 }, listed(2).OrderBy(b => b)); // the ice truck once driven
            // Selects the first truck cell; its detail must show the truck view.
            UserTap(tabs.TabContents[2].GetComponentInChildren<GarageHome_ListViewCell>().SelectButton);
            FrameLoop.Run(60);
            var detail = Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController());
            Assert.True(Field<GarageVehicleDetailView_Trucks>(detail, "_TruckView").gameObject.activeSelf);
        }

        [Fact]
        public void TheCoinShopShowsTheEnginesSlotsAsCards()
        {
            var home = BootToHome();
            UserTap(Field<Cyvavio.UI.OverdriveButton>(home, "_CoinShopButton"));
            FrameLoop.Run(60);
            var shop = Assert.IsType<ItemShop_ViewController>(home.NavigationController.VisibleViewController());
            // The engine's shop: its boost upgrade and a rocket weapon (from its tables).
            StoreGarageTests.UpgradesForCar9FromTheEngine(_engine, "boost");
            // The game items are refreshed before the engine's items arrive, so the delivery is
            // what fills them.
            GameItem.RefreshGameItems();
            _engine.Deliver(new FromEngineMessage { updateGameItems = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameItems(new[] { new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameItem(
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameVehicleAddOn(21, 300, 150, 2, 1, 0, "Rocket", "rocket", Cyvavio.DriveEngine.ExternalInterface.MetaGame.InteractionStyle.singleshot, "", "", "", "", "", new byte[] { 9 }), 1, 0f, true, "", "", 0.5f) }) });
            // Two slots: id 7 "boost" as an upgrade for 250 and id 21 "rocket" as an item for 300.
            // Their ids match the upgrade and game item delivered above.
            _engine.Deliver(new FromEngineMessage { currentShopItemsCallback = new CurrentShopItemsCallback(new[] {
                new ItemShopSlot("slot1", new ItemShopItem(7, "boost", ItemShopType.Upgrade, 250), false),
                new ItemShopSlot("slot2", new ItemShopItem(21, "rocket", ItemShopType.Item, 300), false) }, false, new CommanderPickItem(), 3600000, 0) });
            // One card is built per slot, so two slots give two cards.
            Assert.Equal(2, Field<Cyvavio.Core.UI.ListView>(shop, "_ItemListView").GetComponentsInChildren<ItemCard_View>().Length);
        }

        [Fact]
        public void TheGaragesUpgradesListShowsTheEnginesUpgradeForTheCarAsACardWhoseDetailCountsTheCarsFreeSlots()
        {
            var home = BootToHome();
            // The engine's boost and armor for the car (one slot each), both won; the armor takes the car's one slot.
            StoreGarageTests.UpgradesForCar9FromTheEngine(_engine, "boost", "armor");
            // The inventory holds upgrades 7 and 8, one of each.
            _engine.Deliver(new FromEngineMessage { upgradesInventoryUpdated = new UpgradesInventoryUpdated(new[] { new Upgrade(7, 1), new Upgrade(8, 1) }) });
            // Vehicle 9 has upgrade 8 installed.
            _engine.Deliver(new FromEngineMessage { vehicleUpgradesUpdated = new VehicleUpgradesUpdated(9, new[] { new Upgrade(8, 1) }) });
            UserTap(home.GetComponentInChildren<ProgressionOverlayView>().GarageButton);
            FrameLoop.Run(60);
            var garage = Assert.IsType<Garage_Storyboard>(home.NavigationController.VisibleViewController());
            var tabs = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController())._TabController;
            UserTap(tabs.Tabs[1].Button);
            // The skull's cell is picked by model id on the car tab.
            UserTap(tabs.TabContents[1].GetComponentsInChildren<GarageHome_ListViewCell>().Single(c => c.ModelId == Cyvavio.Models.VehiclePool.MODEL_ID_SKULL).SelectButton);
            FrameLoop.Run(60);
            UserTap(Field<GarageVehicleDetailView_Cars>(Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController()), "_CarView").UpgradesButton);
            FrameLoop.Run(60);
            var upgrades = Assert.IsType<GarageUpgrades_ViewController>(garage.VisibleViewController());
            // Only one card is listed although the inventory holds two upgrades; tapping it
            // presents the item detail modal.
            UserTap(Field<Cyvavio.UI.OverdriveButton>(Assert.Single(upgrades.UpgradeListView.GetComponentsInChildren<ItemCard_View>()), "_CardButton"));
            var detail = Assert.IsType<ItemDetailModal_VC>(upgrades.PresentedViewController);
            // One slot with one upgrade already installed leaves 0 free, and the label ends with
            // that count next to the untranslated key.
            Assert.EndsWith(" (0 garageVehicleDetail.pointsAvailable)", Field<Cyvavio.UI.OverdriveText>(detail, "_InfoLabel").text);
        }

        [Fact]
        public void ATrucksBayItemOpensItsPageAndItsPowerUpPage()
        {
            var home = BootToHome();
            // The engine's rocket for the x52, which carries it in its top bay.
            GameItem.RefreshGameItems();
            _engine.Deliver(new FromEngineMessage { updateGameItems = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameItems(new[] { new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameItem(
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameVehicleAddOn(21, 300, 150, 2, 1, 0, "Rocket", "rocket", Cyvavio.DriveEngine.ExternalInterface.MetaGame.InteractionStyle.singleshot, "", "", "", "", "", new byte[] { 16 }), 1, 0f, true, "", "", 0.5f) }) });
            // The x52's item list holds one of item 21, the game item just delivered.
            _engine.Deliver(new FromEngineMessage { vehicleItemsUpdated = new VehicleItemsUpdated(Cyvavio.Models.VehiclePool.MODEL_ID_X52, new[] { new Item(21, 1) }) });
            UserTap(home.GetComponentInChildren<ProgressionOverlayView>().GarageButton);
            FrameLoop.Run(60);
            var garage = Assert.IsType<Garage_Storyboard>(home.NavigationController.VisibleViewController());
            var tabs = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController())._TabController;
            UserTap(tabs.Tabs[2].Button);
            UserTap(tabs.TabContents[2].GetComponentsInChildren<GarageHome_ListViewCell>().Single(c => c.ModelId == Cyvavio.Models.VehiclePool.MODEL_ID_X52).SelectButton);
            FrameLoop.Run(60);
            var detail = Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController());

            // The bay's rocket opens its page; Power Up turns to the power-up page.
            var truck = Field<GarageVehicleDetailView_Trucks>(detail, "_TruckView");
            // The top bay holds exactly one item element; tapping its button presents the upgrade
            // page after thirty frames.
            UserTap(Assert.Single(truck.TopBayRootGameObj.GetComponentsInChildren<GarageVehicleDetail_TruckItemElement>()).GetComponent<Cyvavio.UI.OverdriveButton>());
            FrameLoop.Run(30);
            var page = Assert.IsType<GarageVehicleUpgradeViewController>(detail.PresentedViewController);
            // The page's title is the item's name string, "rocket".
            Assert.Equal("rocket", page.WeaponTitleText.text);
            Assert.True(page.ItemDescriptionRootGameObj.activeInHierarchy);
            // Power Up swaps the active part of the page at once, showing the power-up part and
            // hiding the description, without a frame step.
            UserTap(page.PowerUpButton);
            Assert.True(page.ItemPowerUpRootGameObj.activeInHierarchy);
            Assert.False(page.ItemDescriptionRootGameObj.activeInHierarchy);
        }

        [Fact]
        public void TheLootStashsBoxOpensThroughTheEngineOnACardForEachPrize()
        {
            var home = BootToHome();
            // The engine's silver box (coins or the boost upgrade), of which the profile holds one.
            LootDrop.RefreshLootDrops();
            _engine.Deliver(new FromEngineMessage { updateLootDrops = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateLootDrops(new[] {
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootDropBox(4, "silver box", "Loot_Silver", new[] {
                    new Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootDropReward(0, 50, 1f, Cyvavio.DriveEngine.ExternalInterface.MetaGame.ELootDropRewardType.Coins),
                    new Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootDropReward(7, 1, 1f, Cyvavio.DriveEngine.ExternalInterface.MetaGame.ELootDropRewardType.Upgrade) }) }) });
            StoreGarageTests.UpgradesForCar9FromTheEngine(_engine, "boost");
            // The player's loose loot is the list [4], one box of id 4.
            _engine.Deliver(new FromEngineMessage { looseLootUpdatedCallback = new LooseLootUpdatedCallback(new uint[] { 4 }) });

            // Home's prize button shows the stash; its box opens on the loot drop screen, whose box the engine opens.
            UserTap(Field<Cyvavio.UI.OverdriveButton>(home, "_PrizeButton"));
            FrameLoop.Run(30);
            var stash = Assert.IsType<LootStash_ViewController>(home.PresentedViewController);
            // The stash has one cell, and its open button moves to the loot drop screen.
            UserTap(Assert.Single(stash.GetComponentsInChildren<LootStash_LootCell>()).OpenButton);
            FrameLoop.Run(30);
            var drop = Assert.Single(Object.FindObjectsOfType<OpenPlayLootDrop_ViewController>());
            UserTap(Field<UnityEngine.UI.Button>(drop, "_BoxButton"));
            // The request carries 0, the box's index in the loose loot list [4], not its id 4.
            Assert.Equal(0u, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.requestOpenLooseLootDrop).requestOpenLooseLootDrop.lootIndex);
            // The engine answers with two received rewards; one frame later one card per reward is
            // shown.
            _engine.Deliver(new FromEngineMessage { lootOpenedContentsCallback = new LootOpenedContentsCallback(new[] {
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived(0, 50, Cyvavio.DriveEngine.ExternalInterface.MetaGame.ELootDropRewardType.Coins, 0),
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived(7, 1, Cyvavio.DriveEngine.ExternalInterface.MetaGame.ELootDropRewardType.Upgrade, 0) }) });
            FrameLoop.Step();
            var cards = Field<Cyvavio.Core.UI.ListView>(drop, "_CardListView").GetComponentsInChildren<ItemCard_View>();
            Assert.Equal(2, cards.Length);
        }

        [Fact]
        public void SettingsContentPacksGetAllOffersTheServersPackWhoseStartDownloadAsksTheEngineForIt()
        {
            var home = BootToHome();
            var exceptions = new System.Collections.Generic.List<string>();
            // This capture covers only the opening of the content packs list and is removed before
            // the asserts.
            System.Action<string, string, LogType> logged = (message, stack, type) => { if (type == LogType.Exception) exceptions.Add(message); };
            Application.logMessageReceived += logged;
            UserTap(Field<Cyvavio.UI.OverdriveButton>(home, "_SettingsButton"));
            FrameLoop.Run(60);
            var settings = Assert.IsType<AppSettings_ViewController>(home.NavigationController.VisibleViewController());
            // The server's pack, as the engine has reported it at the start: not downloaded yet.
            UserTap(Field<Cyvavio.UI.OverdriveButton>(settings, "_ContentPacksButton"));
            FrameLoop.Run(5);
            Application.logMessageReceived -= logged;
            // The list holds a single pack element, titled "Chapter 2".
            Assert.Equal("Chapter 2", Field<Cyvavio.UI.OverdriveText>(Assert.Single(settings.GetComponentsInChildren<DynamicDownload_ElementView>()), "_TitleText").text);
            Assert.Empty(exceptions);

            UserTap(Field<Cyvavio.UI.OverdriveButton>(settings, "_GetAllButton"));
            FrameLoop.Run(5);
            // Get All opens its pop-up under the root canvas rather than on the settings screen.
            var popUp = Assert.Single(GameObject.FindGameObjectWithTag("RootCanvas").GetComponentsInChildren<DynamicDownload_PopUp>());
            // The device is on the network: the engine is asked to fetch the pack.
            UserTap(Field<Cyvavio.UI.OverdriveButton>(popUp, "_StartDownloadButton"));
            FrameLoop.Run(5);
            // The last asset-update request sent must name the pack's project and ask to fetch its
            // assets.
            var request = _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.requestAssetUpdate).requestAssetUpdate;
            Assert.Equal(new object[] { "od-chapter-2", Cyvavio.DriveEngine.AssetService.UpdateMode.FetchAssets }, new object[] { request.projectName, request.updateMode });
            // No OK pop-up appears, so the download was started without an error prompt.
            Assert.Empty(GameObject.FindGameObjectWithTag("RootCanvas").GetComponentsInChildren<GenericOk_PopUp>());
        }

        [Fact]
        public void WithTheEnginesTrainingModuleOnTheStartReachesHomeWithTheCrashCourseFirst()
        {
            // The toggle is set before boot so that the campaign built at start already uses it.
            ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Training_Module, true); // as the engine's toggles set it
            BootToHome();
            var first = CampaignData.CurrentCampaign.GetMissionWithIndex(0);
            // With the toggle on, the first mission is crashbot's "Crash Course"; without it, the
            // same mission is a "Race".
            Assert.Equal(new[] { "crashbot", "Crash Course" }, new[] { first.Commander.Name, first.GameType.Name });
        }
    }
}
