using System.IO;
using System.Linq;
using System.Reflection;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.UI;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>
    /// A clean machine: no downloaded content until the start, where the asset server's stand-in supplies it
    /// (the resource cache's manifest and the configs the app reads from RAMS).
    /// </summary>
    public class DownloadedContentTests : EngineTest, System.IDisposable
    {
        readonly string _appData = Application.persistentDataPath;

        public new void Dispose()
        {
            Application.persistentDataPath = _appData;
            ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Directed_Play, false);
            ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Store, false);
            GameType.GetGameTypes().Clear();
            base.Dispose();
        }

        static T Field<T>(object screen, string name)
        {
            return (T)screen.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        Home_ViewController BootToHomeOnACleanMachine(params (string feature, bool on)[] engineToggles)
        {
            Application.persistentDataPath = Path.GetDirectoryName(TempFile("x"));
            return BootPlayerToHome(engineToggles);
        }

        [Theory]
        [InlineData("en-US")]
        [InlineData("en-GB")]
        [InlineData("de-DE")]
        public void HomesPromoCarouselShowsACellOfEachKindTheServerHoldsAndATappedCellOpensItsLink(string device)
        {
            var culture = System.Globalization.CultureInfo.CurrentUICulture;
            System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo(device); // a country the promos name
            try
            {
                var home = BootToHomeOnACleanMachine();
                // The carousel takes the server's promos once the engine's quest rules come in (none of their own here).
                _engine.Deliver(new FromEngineMessage { questRulesUpdated = new QuestRulesUpdated(new QuestRule[0]) });
                var cells = home.GetComponentsInChildren<HomeCarouselViewCell>().Where(c => c.RuleId != "logo").ToList();
                Assert.Equal(new[] { "promo-garage", "promo-tracks", "promo-openplay" }, cells.Select(c => c.RuleId));
                Assert.Equal(new[] { "HomeNoticeTitleCaptionIconView", "HomeNoticeTitleCaptionView", "HomeNoticeIconView" }, cells.Select(c => c.name.Replace("(Clone)", "")));
                Assert.Equal(new[] { "home.promo.garage.title", "home.promo.tracks.title", "" }, cells.Select(c => c.TitleText.text));
                Assert.All(cells, c => Assert.NotNull(c.IconImage.sprite)); // its image from the server
                CarouselListsTheLogoAndCellsOnceAndScrollsPastItsFirstInterval(home, _engine, "promo-garage", "promo-tracks", "promo-openplay");

                UserTap(home.GetComponentsInChildren<HomeCarouselViewCell>().Single(c => c.RuleId == "promo-tracks").CellButton);
                FrameLoop.Run(60);
                Assert.IsType<Tracks_Storyboard>(home.NavigationController.VisibleViewController());
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentUICulture = culture;
            }
        }

        // The carousel as filled: the logo, the cells, the logo its scroll ends on; the user stays on Home past one scroll
        // interval (the start's config: 5 s), and the carousel turns to its next cell with no exception. At its third place
        // the engine changes its rules (again none of its own): the carousel, filled anew, turns from its first place.
        internal static void CarouselListsTheLogoAndCellsOnceAndScrollsPastItsFirstInterval(Component home, EngineSide engine, params string[] cells)
        {
            var shown = home.GetComponentsInChildren<HomeCarouselViewCell>();
            Assert.Equal(new[] { "logo" }.Concat(cells).Concat(new[] { "logo" }), shown.Select(c => c.RuleId));
            var container = shown[0].transform.parent;
            var places = new System.Collections.Generic.List<float>();
            var exceptions = new System.Collections.Generic.List<string>();
            System.Action<string, LogType> logged = (message, type) => { if (type == LogType.Exception) exceptions.Add(message); };
            Debug.onLog += logged;
            try
            {
                FrameLoop.Run(6 * 30);
                places.Add(container.localPosition.x);
                FrameLoop.Run(5 * 30);
                places.Add(container.localPosition.x);
                Assert.Contains(engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.requestQuestRules);
                engine.Deliver(new FromEngineMessage { questRulesUpdated = new QuestRulesUpdated(new QuestRule[0]) });
                places.Add(container.localPosition.x);
                FrameLoop.Run(6 * 30);
                places.Add(container.localPosition.x);
            }
            finally { Debug.onLog -= logged; }
            Assert.Empty(exceptions);
            // One cell (100 wide) along, two, back at the logo on the rules change, then one along again.
            Assert.Equal(new[] { -1, -2, 0, -1 }, places.Select(x => (int)System.Math.Round(x / 100)));
        }

        [Fact]
        public void HomesPromoCarouselAsksForTheEnginesQuestRulesAgainAfterSettingsBackAndShowsItsCellsAgain()
        {
            var culture = System.Globalization.CultureInfo.CurrentUICulture;
            System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("en-US"); // a country the promos name
            try
            {
                var home = BootToHomeOnACleanMachine();
                var nav = home.NavigationController;
                System.Func<int> asked = () => _engine.AllSent.Count(m => m.GetTag() == ToEngineMessage.Tag.requestQuestRules);
                UserTap(Field<OverdriveButton>(home, "_SettingsButton"));
                FrameLoop.Run(60);
                Assert.IsType<AppSettings_ViewController>(nav.VisibleViewController());
                int before = asked();
                UserTap(nav.NavigationBar.BackButton);
                FrameLoop.Run(60);
                var again = Assert.IsType<Home_ViewController>(nav.VisibleViewController());
                Assert.True(asked() > before); // Home's carousel asks for the rules again
                _engine.Deliver(new FromEngineMessage { questRulesUpdated = new QuestRulesUpdated(new QuestRule[0]) });
                Assert.Equal(3, again.GetComponentsInChildren<HomeCarouselViewCell>().Count(c => c.RuleId != "logo"));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void HomesStoreButtonOnAFirstVisitAsksForTheCatalogueDrawsTheEnginesItemsAndACellsCartEmptiedOnItsSummaryLeavesNoBadge()
        {
            using (StoreCountry())
            {
                ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Store, true);
                var home = BootToHomeOnACleanMachine();
                var boost = new StoreItem("boost", "Boost", "", "", "", "$4.99", "$4.99", true, StoreCategory.StoreCategoryExpansionCars, "cars", "", 3, true, new ushort[] { 4 });
                var shield = new StoreItem("shield", "Shield", "", "", "", "$2.99", "$2.99", true, StoreCategory.StoreCategoryExpansionCars, "cars", "", 3, false, new ushort[0]);
                Assert.Single(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.requestStore);
                // The engine's virtual rewards on, and its loot table (which the start asked for) with the bonus boxes.
                _engine.Deliver(new FromEngineMessage { featureToggles = new FeatureToggles(new[] { new FeatureToggle("Virtual_Rewards", true) }) });
                _engine.Deliver(StoreCatalogTests.LootTable());

                // Home's catalogue preload unanswered: the store's first visit asks again, and draws the engine's answer.
                UserTap(Field<OverdriveButton>(home, "_StoreButton"));
                FrameLoop.Run(60);
                var store = Assert.IsType<Store_Storyboard>(home.NavigationController.VisibleViewController());
                var storeHome = Assert.IsType<StoreHome_ViewController>(store.VisibleViewController());
                Assert.Equal(2, _engine.AllSent.Count(m => m.GetTag() == ToEngineMessage.Tag.requestStore));
                _engine.Deliver(new FromEngineMessage { storeUpdated = new StoreUpdated(true, "", new[] { boost, shield, StoreCatalogTests.TrackPack() }) });
                FrameLoop.Run(30);
                Assert.False(storeHome.Spinner.activeInHierarchy); // the catalogue is drawn
                var cells = storeHome.StoreTabView.GetComponentsInChildren<StoreItem_Cell>();
                Assert.Equal(new[] { "Boost", "Shield" }, cells.Select(c => c.ItemNameText.text));
                Assert.Empty(Object.FindObjectsOfType<Cyvavio.Core.UI.Navigation.AlertView>());
                var cell = cells[0];
                Assert.Equal("store.addToCart", cell.AddToCartButton.GetComponentInChildren<OverdriveText>().DisplayText);

                // The cell's bonus lists its box on the rewards pop-up, which its close hides.
                UserTap(cell.VirtualRewardsButton);
                Assert.Equal("silver box", Assert.Single(storeHome.VirtualRewardsPopup.GetComponentsInChildren<LootStash_LootCell>()).TitleText.text);
                UserTap(storeHome.VirtualRewardsCloseButton);
                Assert.False(storeHome.VirtualRewardsCloseButton.gameObject.activeInHierarchy);
                UserTap(cell.AddToCartButton);
                Assert.True(storeHome.NotificationBadge.activeSelf);
                UserTap(storeHome.ReviewCartButton);
                _engine.Deliver(new FromEngineMessage { cartUpdated = new CartUpdated(true, 0, "", new[] { new CartItem(7, "boost", 1, "Boost", "$4.99", "USD", "4.99", "$4.99", "USD", "4.99") }, "4.99") });
                FrameLoop.Run(60);

                // The summary's minus empties the cart; back to the store sends it, and the engine's empty cart goes back.
                var summary = Assert.IsType<StoreCheckoutSummary_ViewController>(store.VisibleViewController());
                UserTap(Assert.Single(summary.CartItemsListView.GetComponentsInChildren<CartSummary_ItemCell>()).RemoveButton);
                UserTap(summary.StoreButton);
                Assert.Equal(ToEngineMessage.Tag.setCartItemQuantity, _engine.Sent.Last().GetTag());
                _engine.Deliver(new FromEngineMessage { cartUpdated = new CartUpdated(true, 0, "", new CartItem[0], "0.00") });
                FrameLoop.Run(60);
                storeHome = Assert.IsType<StoreHome_ViewController>(store.VisibleViewController());
                Assert.False(storeHome.NotificationBadge.activeSelf);
                Assert.Equal("0", storeHome.ReviewCartButtonQuantityText.text);

                // The tab bar's tracks tab shows the track pack, and its back goes to Home.
                StoreCatalogTests.TracksTabShowsTheTrackPackThenBack(storeHome);
                home = Assert.IsType<Home_ViewController>(home.NavigationController.VisibleViewController());

                // Home's store-tracks promo opens the store on its tracks tab, whose bar's cars tab shows the kit, whose bonus lists its box.
                _engine.Deliver(new FromEngineMessage { questRulesUpdated = new QuestRulesUpdated(new[] {
                    new QuestRule("promo-store", false, "home.promo.store.title", "", "", "HomeNoticeTitleCaptionView", "store-tracks") }) });
                UserTap(home.GetComponentsInChildren<HomeCarouselViewCell>().Single(c => c.RuleId == "promo-store").CellButton);
                FrameLoop.Run(60);
                storeHome = Assert.IsType<StoreHome_ViewController>(Assert.IsType<Store_Storyboard>(home.NavigationController.VisibleViewController()).VisibleViewController());
                Assert.Equal(1u, storeHome.StoreTabView.CurrentTab);
                StoreCatalogTests.TabsBonusListsItsBox(storeHome, 0, "Boost", "silver box");
            }
        }

        [Fact]
        public void AnEnginePromoCellForACarsDetailOpensTheGarageOnThatCarsDetailWhoseStoreOpensOnItsKit()
        {
            using (StoreCountry())
            {
                var root = BootToHomeOnACleanMachine(("Store", true)).NavigationController;
                // Car 10's detail seen in the garage, whose bar's back goes Home.
                UserTap(root.VisibleViewController().GetComponentInChildren<ProgressionOverlayView>().GarageButton);
                FrameLoop.Run(60);
                var tabs = Assert.IsType<GarageHome_ViewController>(((Garage_Storyboard)root.VisibleViewController()).VisibleViewController())._TabController;
                UserTap(tabs.Tabs[1].Button);
                UserTap(tabs.TabContents[1].GetComponentsInChildren<GarageHome_ListViewCell>().Single(c => c.ModelId == 10).SelectButton);
                FrameLoop.Run(60);
                for (int i = 0; i < 2; i++)
                {
                    UserTap(((Garage_Storyboard)root.VisibleViewController()).NavigationBar.BackButton);
                    FrameLoop.Run(60);
                }
                var home = Assert.IsType<Home_ViewController>(root.VisibleViewController());
                // The engine's quest rules: a promo cell for the Skull's detail.
                _engine.Deliver(new FromEngineMessage { questRulesUpdated = new QuestRulesUpdated(new[] {
                    new QuestRule("promo-skull", false, "home.promo.garage.title", "", "", "HomeNoticeTitleCaptionView", "garagedetail-9") }) });
                UserTap(home.GetComponentsInChildren<HomeCarouselViewCell>().Single(c => c.RuleId == "promo-skull").CellButton);
                FrameLoop.Run(60);
                var garage = Assert.IsType<Garage_Storyboard>(home.NavigationController.VisibleViewController());
                var detail = Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController());
                Assert.Equal(Cyvavio.Models.VehiclePool.MODEL_ID_SKULL, detail.Vehicle.ModelId);
                Assert.True(Field<GarageVehicleDetailView_Cars>(detail, "_CarView").gameObject.activeSelf);
                // Its Items opens one screen.
                UserTap(Field<GarageVehicleDetailView_Cars>(detail, "_CarView").ItemsButton);
                FrameLoop.Run(60);
                Assert.Equal(2, garage.ViewControllerCount());
                for (int i = 0; i < 3; i++) // Items', the detail's (to the garage's home), the garage's
                {
                    UserTap(garage.NavigationBar.BackButton);
                    FrameLoop.Run(60);
                }

                // The engine's catalogue, which Home asked for, with each store car's kit; car 10's promo detail: its Store opens
                // the store on that car's kit, and the store's back returns to the detail.
                Assert.Contains(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.requestStore);
                _engine.Deliver(new FromEngineMessage { storeUpdated = new StoreUpdated(true, "", Enumerable.Range(10, 5).Reverse().Select(id => new StoreItem(
                    "kit" + id, "Kit " + id, "", "", "", "$99.99", "$99.99", true, StoreCategory.StoreCategoryExpansionCars, "cars", id.ToString(), 1, false, new ushort[0])).ToArray()) });
                _engine.Deliver(new FromEngineMessage { questRulesUpdated = new QuestRulesUpdated(new[] {
                    new QuestRule("promo-10", false, "home.promo.garage.title", "", "", "HomeNoticeTitleCaptionView", "garagedetail-10") }) });
                UserTap(Assert.IsType<Home_ViewController>(root.VisibleViewController()).GetComponentsInChildren<HomeCarouselViewCell>().Single(c => c.RuleId == "promo-10").CellButton);
                FrameLoop.Run(60);
                garage = Assert.IsType<Garage_Storyboard>(root.VisibleViewController());
                UserTap(Field<GarageVehicleDetailView_Cars>(garage.VisibleViewController(), "_CarView").StoreButton);
                FrameLoop.Run(60);
                Assert.Equal(2, garage.ViewControllerCount()); // one store pushed
                var storeHome = Assert.IsType<StoreHome_ViewController>(Assert.IsType<Store_Storyboard>(garage.VisibleViewController()).VisibleViewController());
                Assert.Equal(0u, storeHome.StoreTabView.CurrentTab);
                Assert.Equal("Kit 10", storeHome.StoreTabView.GetComponentsInChildren<StoreItem_Cell>()[0].ItemNameText.text);
                UserTap(storeHome.StoreTabView.BackButton);
                FrameLoop.Run(60);
                Assert.Equal(10, Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController()).Vehicle.ModelId);
            }
        }

        [Fact]
        public void HomesDirectedPlayListClaimsATaskAndClosesBackToHome()
        {
            var home = BootToHomeOnACleanMachine(("Directed_Play", true));
            // Before the engine's tasks, the widget shows one button: the standard one.
            var widget = Field<DirectedPlay_Widget>(home, "_DirectedPlayWidgetController");
            Assert.Same(Field<OverdriveButton>(widget, "_ButtonStandard"), Assert.Single(widget.GetComponentsInChildren<OverdriveButton>()));
            GameType.RefreshGameTypes(); // the engine's game types, which the list's game modes name
            _engine.Deliver(new FromEngineMessage { updateGameTypes = new UpdateGameTypes(new[] {
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameDefinition(6, 2, "Race", "laps", new string[0], new int[0]),
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameDefinition(1, 2, "Battle", "points", new string[0], new int[0]) }) });
            // The start's task (a race won against commander 1), done, and one to host a game: each has icons.
            var start = UnityPlayer.Player.StartMessage("onGetDirectedTaskMeta").onGetDirectedTaskMeta.taskMetas.Single(m => m.name == "crashbot_win");
            var done = new DirectedTaskContainer(start.eventId, start.eventData, DirectedTaskStatus.CompletedNotClaimed, 0, 250, start.titleKey, start.bodyKey);
            var host = new DirectedTaskContainer(78, new DirectedTaskEvent(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.HostGame, 0),
                new DirectedTaskEventModifier[0]), DirectedTaskStatus.NotCompletedNotClaimed, 1, 100, "", "");
            FrameLoop.Step(); // the engine answers Home's request for its tasks a frame later at the soonest
            _engine.Deliver(new FromEngineMessage { directedTaskDataSync = new DirectedTaskDataSync(new[] { done, host }, 3600) });
            UserTap(Field<OverdriveButton>(widget, "_ButtonClaim"));
            FrameLoop.Run(60);
            var tasks = Assert.IsType<DirectedPlay_VC>(home.NavigationController.VisibleViewController());
            _engine.Deliver(new FromEngineMessage { directedTaskDataSync = new DirectedTaskDataSync(new[] { done, host }, 3600) });
            var rows = tasks.GetComponentsInChildren<DirectedTaskController>();
            Assert.Equal(2, rows.Length);
            Assert.Equal(new[] { 2, 1 }, rows.Select(r => r.GetComponentsInChildren<DirectedTaskIconView>().Length)); // mode and commander; host

            UserTap(Field<OverdriveButton>(rows[0], "_FooterClaimButton"));
            var overlay = Assert.IsType<DirectedPlayClaimOverlay_VC>(tasks.PresentedViewController);
            FrameLoop.Run(30); // its fade in holds the input blocker
            _engine.Sent.Clear();
            UserTap(overlay.ClaimOverlayButton);
            Assert.Equal(start.eventId, _engine.Sent[0].claimDirectedTask.eventId);
            FrameLoop.Run(30);

            var nav = home.NavigationController;
            UserTap(Field<OverdriveButton>(tasks, "_CloseButton"));
            FrameLoop.Run(60);
            Assert.IsType<Home_ViewController>(nav.VisibleViewController());
        }
    }
}
