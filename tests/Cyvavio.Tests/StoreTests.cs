using System.Linq;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.UI;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>
    /// The store cart's counting rules, which the cart badge and the checkout summary show.
    /// </summary>
    public class StoreTests : PlayerTest
    {
        static CartItem Item(uint id, string sku, byte quantity)
        {
            return new CartItem(id, sku, quantity, sku, "$1", "USD", "1", "$1", "USD", "1");
        }

        [Fact]
        public void CartCountsAddPendingAdditionsAndReplaceWithPendingUpdates()
        {
            var cart = new CartData();
            Assert.True(cart.IsEmpty());
            cart.CartItems.Add(Item(1, "boost", 2));
            cart.CartItems.Add(Item(2, "shield", 1));
            cart.PendingCartAdditions["rocket"] = new CartItemUpdate(0, 1, "rocket");
            cart.PendingCartUpdates[1] = new CartItemUpdate(1, 5, "boost");
            cart.PendingCartUpdates[9] = new CartItemUpdate(9, 4, "not in cart");

            Assert.Equal(3, cart.GetNumberItemsInCart());
            Assert.Equal(4, cart.GetNumberItemsInCartWithPendingAdditions());
            Assert.Equal(6, cart.GetNumberItemsInCartWithPendingUpdates());
        }

        [Fact]
        public void CartWithOnlyZeroQuantityRowsIsEmpty()
        {
            var cart = new CartData();
            cart.CartItems.Add(Item(1, "boost", 0));
            Assert.True(cart.IsEmpty());
        }

        static StoreItem Product(string sku, StoreCategory category, bool onSale)
        {
            return new StoreItem(sku, sku, "", "", "", "$9.99", "$7.99", true, category, category.ToString(), "", 1, onSale, new ushort[0]);
        }

        [Fact]
        public void StoreTabsKeepTheirFiveSlotsAndBundlesShareThePromotionsTab()
        {
            var store = new StoreData();
            store.StoreItems.Add(Product("car", StoreCategory.StoreCategoryExpansionCars, false));
            store.StoreItems.Add(Product("bundle", StoreCategory.StoreCategoryBundles, true));
            store.StoreItems.Add(Product("promo", StoreCategory.StoreCategoryPromotions, false));
            store.StoreItems.Add(Product("kit", StoreCategory.StoreCategoryStarterKit, true));

            var tabs = store.GetStoreItemsByCategory();
            Assert.Equal(5, tabs.Count);
            Assert.Equal(new[] { "car" }, tabs[0].Select(i => i.sku));
            Assert.Empty(tabs[1]); // no tracks: the tab stays, empty
            Assert.Equal(new[] { "bundle", "promo" }, tabs[2].Select(i => i.sku));
            Assert.DoesNotContain(tabs, t => t.Any(i => i.sku == "kit")); // starter kits have no tab
            Assert.Equal(new[] { false, false, true, false, false }, store.GetShouldShowBannerForTabList());
            Assert.Equal(2u, store.GetCategoryIndex(StoreCategory.StoreCategoryBundles));
            Assert.Equal(2u, store.GetCategoryIndex(StoreCategory.StoreCategoryStarterKit));
        }
    }

    /// <summary>The store's data and screens as the engine's side sees them, through the app's dispatcher.</summary>
    public class StoreCatalogTests : EngineTest
    {
        static GameUpgrade Upgrade(ushort id, string effect, uint price)
        {
            var addOn = new GameVehicleAddOn(id, price, price / 2, 1, 1, 0, effect, effect, InteractionStyle.singleshot, "", "", "", "", "", new byte[] { 9 });
            return new GameUpgrade(addOn, effect, "1");
        }

        /// <summary>The catalogue's item of a second category: its tab is the store's second; its bonus, the gold box.</summary>
        internal static StoreItem TrackPack()
        {
            return new StoreItem("pack", "Track pack", "", "", "", "$9.99", "$9.99", true, StoreCategory.StoreCategoryTracks, "tracks", "", 3, false, new ushort[] { 5 });
        }

        /// <summary>The engine's loot table, which the start asked for: the boxes of the store's bonuses.</summary>
        internal static FromEngineMessage LootTable()
        {
            return new FromEngineMessage { updateLootDrops = new UpdateLootDrops(new[] {
                new LootDropBox(4, "silver box", "Loot_Silver", new LootDropReward[0]), new LootDropBox(5, "gold box", "Loot_Gold", new LootDropReward[0]) }) };
        }

        /// <summary>The store's tab bar lists the categories of a catalogue of a kit on sale (cars) and the track pack, the
        /// sale banner on the cars tab alone; that tab, tapped, shows the item, whose bonus lists its box on the store's
        /// rewards pop-up, once, which the pop-up's close hides; the tab's items are returned.</summary>
        internal static StoreItem_Cell[] TabsBonusListsItsBox(Component storeHome, int tab, string item, string box)
        {
            var tabView = storeHome.GetComponentInChildren<TabView>();
            var tabs = tabView.TabBarListView.GetComponentsInChildren<TabBar_ItemCell>();
            Assert.Equal(new[] { "cars", "tracks", "", "", "" }, tabs.Select(t => t.TabText.text));
            Assert.Equal(new[] { true, false, false, false, false }, tabs.Select(t => t.BannerImage.gameObject.activeInHierarchy));
            UserTap(tabs[tab].TabButton);
            var cells = tabView.GetComponentsInChildren<StoreItem_Cell>();
            UserTap(cells.Single(c => c.ItemNameText.text == item).VirtualRewardsButton);
            var popup = storeHome.transform.Find("VirtualRewardsPopup");
            Assert.Equal(box, Assert.Single(popup.GetComponentsInChildren<LootStash_LootCell>()).TitleText.text);
            UserTap(popup.GetComponentsInChildren<UnityEngine.UI.Button>().Single(b => b.name == "VirtualRewardsCloseButton"));
            return cells;
        }

        /// <summary>The store's tracks tab, tapped on its bar, shows the track pack alone, whose bonus lists its box; then the
        /// bar's back is tapped twice within its transition.</summary>
        internal static void TracksTabShowsTheTrackPackThenBack(Component storeHome)
        {
            Assert.Equal("Track pack", Assert.Single(TabsBonusListsItsBox(storeHome, 1, "Track pack", "gold box")).ItemNameText.text);
            BackTappedTwice(storeHome.GetComponentInChildren<TabView>().BackButton);
            FrameLoop.Run(60);
        }

        [Fact]
        public void ItemShopUpgradesComeFromTheEngineAndADuplicateIdKeepsTheFirst()
        {
            GameUpgradeGen2.RefreshGameUpgrades();
            Assert.False(GameUpgradeGen2.IsDataRequestCompleted);
            Assert.Equal(ToEngineMessage.Tag.requestGameUpgradeUpdateAll, _engine.Sent.Last().GetTag());

            _engine.Deliver(new FromEngineMessage { updateGameUpgrades = new UpdateGameUpgrades(new[] { Upgrade(7, "boost", 250), Upgrade(7, "shield", 99), Upgrade(8, "armor", 400) }) });

            Assert.True(GameUpgradeGen2.IsDataRequestCompleted);
            Assert.Equal(2, GameUpgradeGen2.GetAllUpgrades().Count);
            var boost = GameUpgradeGen2.GetUpgrade(7);
            Assert.Equal("boost", boost.EffectName);
            Assert.Equal(250u, boost.Price);
            Assert.True(boost.IsEligibleForVehicle(9));
            Assert.Equal("upgradeImages/ui_icon_boost", boost.GetUpgradeResourceKey(ItemImageSize.Medium));
        }

        [Fact]
        public void TheSecondSystemsStoreReviewsItsCartOnTheSummaryWhoseUnpaidCheckoutIsRefusedAndGoesBackToHome()
        {
            using (StoreCountry())
            {
                Application.persistentDataPath = System.IO.Path.GetDirectoryName(TempFile("x")); // a clean machine
                StandInSetDevFeaturesEnabled(1);
                BootPlayerToHome(("Virtual_Rewards", true));
                var nav = HomesDevRowLoadNewStoryboardSystem().NavigationController;
                Assert.Contains(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.requestStore);
                _engine.Deliver(LootTable());
                var boost = new StoreItem("boost", "Boost", "", "", "", "$4.99", "$4.99", true, StoreCategory.StoreCategoryExpansionCars, "cars", "", 3, true, new ushort[] { 4 });
                _engine.Deliver(new FromEngineMessage { storeUpdated = new StoreUpdated(true, "", new[] { boost, TrackPack() }) });

                // The waffle menu's store: its item added, Review cart sends it, and the engine's cart opens the summary.
                WaffleMenuCellTapped(nav, "Store");
                var storeHome = Assert.IsType<sb_StoreHome_ViewController>(nav.NavigationView.ViewController);
                Assert.False(storeHome.ReviewCartButton.interactable);
                Assert.False(storeHome.Spinner.activeInHierarchy); // the catalogue is drawn
                UserTap(Assert.Single(storeHome.StoreTabView.GetComponentsInChildren<StoreItem_Cell>()).AddToCartButton);
                UserTap(storeHome.ReviewCartButton);
                Assert.Equal("boost", Assert.Single(_engine.Sent.Last().addMultipleCartItems.cartItemUpdates).sku);
                _engine.Deliver(new FromEngineMessage { cartUpdated = new CartUpdated(true, 0, "", new[] { new CartItem(7, "boost", 1, "Boost", "$4.99", "USD", "4.99", "$4.99", "USD", "4.99") }, "4.99") });
                FrameLoop.Run(60);
                var summary = Assert.IsType<sb_StoreCheckoutSummary_ViewController>(nav.NavigationView.ViewController);
                Assert.Equal("Boost", Assert.Single(summary.CartItemsListView.GetComponentsInChildren<CartSummary_ItemCell>()).NameText.text);

                // Checkout asks the engine for the cart's page; billing answers unpaid: refused, no confirmation.
                UserTap(summary.WebCheckoutButton);
                Assert.Equal(ToEngineMessage.Tag.fetchCartUrl, _engine.Sent.Last().GetTag());
                _engine.Deliver(new FromEngineMessage { fetchCartUrlCallback = new FetchCartUrlCallback(false, "unpaid", "") });
                FrameLoop.Run(30);
                Assert.Same(summary, nav.NavigationView.ViewController);
                var alert = Assert.Single(nav.ForegroundView.GetSubviews().OfType<Cyvavio.Core.UI.Navigation.AlertView>());

                // The alert's OK goes back to the store, whose tab bar's tracks tab shows the track pack, and whose back goes to Home.
                UserTap(alert.GetComponentsInChildren<UnityEngine.UI.Button>().Single(b => b.name == "_OKButton"));
                FrameLoop.Run(60);
                TracksTabShowsTheTrackPackThenBack(Assert.IsType<sb_StoreHome_ViewController>(nav.NavigationView.ViewController));
                var home = Assert.IsType<sb_Home_ViewController>(nav.NavigationView.ViewController);

                // Home's store-tracks promo opens the store on its tracks tab, whose bar's cars tab shows the kit, whose bonus lists its box.
                _engine.Deliver(new FromEngineMessage { questRulesUpdated = new QuestRulesUpdated(new[] {
                    new QuestRule("promo-store", false, "home.promo.store.title", "", "", "HomeNoticeTitleCaptionView", "store-tracks") }) });
                UserTap(home.GetComponentsInChildren<HomeCarouselViewCell>().Single(c => c.RuleId == "promo-store").CellButton);
                FrameLoop.Run(60);
                storeHome = Assert.IsType<sb_StoreHome_ViewController>(nav.NavigationView.ViewController);
                Assert.Equal(1u, storeHome.StoreTabView.CurrentTab);
                TabsBonusListsItsBox(storeHome, 0, "Boost", "silver box");
            }
        }

        // The cell's item added to the cart, then bought at once with Apple Pay: the engine completes it, and the store
        // session it restores brings an empty cart.
        internal static void AddedThenBoughtAtOnceWithApplePay(EngineSide engine, StoreItem_Cell cell)
        {
            UserTap(cell.AddToCartButton);
            UserTap(cell.ApplePayButton);
            Assert.Equal("boost", engine.Sent.Last().oneClickApplePayCheckout.sku);
            engine.Deliver(new FromEngineMessage { applePayCompletedCallback = new ApplePayCompletedCallback(true, 0, "") });
            Assert.Equal(ToEngineMessage.Tag.restoreStoreSession, engine.Sent.Last().GetTag());
            engine.Deliver(new FromEngineMessage { cartUpdated = new CartUpdated(true, 0, "", new CartItem[0], "0") });
        }

        [Fact]
        public void TheSecondSystemsStoreKeepsTheCartsAdditionsThroughAOneClickApplePay()
        {
            using (StoreCountry())
            {
                Application.persistentDataPath = System.IO.Path.GetDirectoryName(TempFile("x")); // a clean machine
                StandInSetDevFeaturesEnabled(1);
                BootPlayerToHome(("Apple_Pay", true));
                var nav = HomesDevRowLoadNewStoryboardSystem().NavigationController;
                _engine.Deliver(new FromEngineMessage { paymentCapabilitiesCallback = new PaymentCapabilitiesCallback(true) }); // the device pays with Apple Pay
                var boost = new StoreItem("boost", "Boost", "", "", "", "$4.99", "$4.99", true, StoreCategory.StoreCategoryExpansionCars, "cars", "", 3, true, new ushort[] { 4 });
                _engine.Deliver(new FromEngineMessage { storeUpdated = new StoreUpdated(true, "", new[] { boost, TrackPack() }) });

                // The boost added to the cart, then bought at once with Apple Pay.
                WaffleMenuCellTapped(nav, "Store");
                var storeHome = Assert.IsType<sb_StoreHome_ViewController>(nav.NavigationView.ViewController);
                var cell = Assert.Single(storeHome.StoreTabView.GetComponentsInChildren<StoreItem_Cell>());
                StoreCatalogTests.AddedThenBoughtAtOnceWithApplePay(_engine, cell);
                FrameLoop.Run(30);
                UserTap(Assert.Single(nav.ForegroundView.GetSubviews().OfType<Cyvavio.Core.UI.Navigation.AlertView>()).GetComponentsInChildren<UnityEngine.UI.Button>().Single(b => b.name == "_OKButton"));
                FrameLoop.Run(30);

                // The cart still holds the added boost, which Review cart sends.
                Assert.Equal("1", storeHome.ReviewCartButtonQuantityText.text);
                UserTap(storeHome.ReviewCartButton);
                var sent = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.addMultipleCartItems).addMultipleCartItems;
                Assert.Equal("boost", Assert.Single(sent.cartItemUpdates).sku);
            }
        }

        [Fact]
        public void LeavingTheSecondSystemsStoreBeforeItsCatalogLeavesHomeWithNoAlert()
        {
            using (StoreCountry())
            {
                var nav = SecondSystemsHomeOnACleanMachine().NavigationController;
                WaffleMenuCellTapped(nav, "Store");

                // The tab bar's back before the engine answers the catalog: the request ends with the store, whose
                // no-internet alert the transition dismisses.
                UserTap(Assert.IsType<sb_StoreHome_ViewController>(nav.NavigationView.ViewController).StoreTabView.BackButton);
                FrameLoop.Run(60);
                Assert.IsType<sb_Home_ViewController>(nav.NavigationView.ViewController);
                Assert.Empty(Object.FindObjectsOfType<Cyvavio.Core.UI.Navigation.AlertView>());
            }
        }
    }
}
