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
    /// The store once the engine has downloaded the resource cache's manifest bundle into the RAMS folder:
    /// the cache opens it, and the item detail modal shows the item's card and offers buying only when
    /// the profile's coins cover the cost.
    /// </summary>
    public class StoreCacheTests : EngineTest, System.IDisposable
    {
        readonly string _appData = Application.persistentDataPath;

        public StoreCacheTests()
        {
            // What the engine's RAMS download leaves on disk: the manifest bundle (stand-in form), whose entries
            // put the consumable and upgrade cards in the app's Resources.
            Application.persistentDataPath = Path.GetDirectoryName(TempFile("x"));
            var bundle = Path.Combine(Application.persistentDataPath, "rams", "asset-bundles", "resourcecachemanifest");
            Directory.CreateDirectory(Path.GetDirectoryName(bundle));
            File.WriteAllText(bundle, "ResourceCacheManifest\tResourceCacheManifestScriptableObject\t" +
                "{\"Assets\":[{\"Key\":\"itemcardprefabs/consumablecard\",\"Type\":" + (int)ResourceRequestHandler.RequestType.ResourcesLoad +
                ",\"FileLocation\":\"ItemCardPrefabs/ConsumableCard\",\"PrefabCount\":1}," +
                "{\"Key\":\"itemcardprefabs/upgradecard\",\"Type\":" + (int)ResourceRequestHandler.RequestType.ResourcesLoad +
                ",\"FileLocation\":\"ItemCardPrefabs/UpgradeCard\",\"PrefabCount\":1}," +
                "{\"Key\":\"itemcardprefabs/weaponcard\",\"Type\":" + (int)ResourceRequestHandler.RequestType.ResourcesLoad +
                ",\"FileLocation\":\"ItemCardPrefabs/WeaponCard\",\"PrefabCount\":1}," +
                "{\"Key\":\"itemcardprefabs/coincard\",\"Type\":" + (int)ResourceRequestHandler.RequestType.ResourcesLoad +
                ",\"FileLocation\":\"ItemCardPrefabs/CoinCard\",\"PrefabCount\":1}]}\n");

            // The boot scene's resource cache and the theme its start loads.
            new GameObject("ResourceCache").AddComponent<ResourceCache>();
            Cyvavio.Core.UI.Components.ThemeSystem.Create();
            DriveEngineContext.Initialize();
            var services = DriveEngineContext.sInstance.LoadServices();
            Assert.True(FrameLoop.RunUntil(() => services.State == LoadDataAsyncRequest.States.Success, 200));
        }

        public new void Dispose()
        {
            Application.persistentDataPath = _appData;
            VehicleSkinData.CurrentData = null;
            ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Directed_Play, false);
            ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Store, false);
            CampaignData.CurrentCampaign = null;
            GameType.GetGameTypes().Clear();
            CommanderType.GetCommanderTypes().Clear();
            base.Dispose();
        }

        static T Field<T>(object screen, string name)
        {
            return (T)screen.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        /// <summary>The engine's profile: player 1 with these coins.</summary>
        internal static FromEngineMessage Coins(uint coins)
        {
            return new FromEngineMessage { profileUpdatedCallback = new ProfileUpdatedCallback(1, "p-1", "Ace", 0, coins,
                new ulong[0], new ushort[0], new ushort[0], new ushort[0], 0, new PlayerSettings(), 1, new uint[0]) };
        }

        /// <summary>The shop is asked for the commander of the next mission: the engine's game types and commanders, the shipped campaign.</summary>
        void TheNextMissionsCommanderFromTheEngine()
        {
            GameType.RefreshGameTypes();
            _engine.Deliver(new FromEngineMessage { updateGameTypes = new UpdateGameTypes(new[] { new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameDefinition(6, 2, "Race", "laps", new string[0], new int[0]) }) });
            CommanderType.RefreshCommanderTypes();
            _engine.Deliver(new FromEngineMessage { updateCommanderInfoCallback = new UpdateCommanderInfo(new[] {
                new Commander(0, 0, 0, 0, 0, 0, 0, true, "crashbot", "", "", "", "", new[] { "", "", "", "" }, "",
                    new[] { new CommanderStar(0, ""), new CommanderStar(0, ""), new CommanderStar(0, "") }, new string[0], new[] { DrivingLicenseCategory.CAR }, 0, 1) }) });
            LoadCampaignData.LoadData();
            EngineNoStarsYet();
        }

        [Fact]
        public void ItemDetailBuyIsOfferedOnlyWhenTheCoinsCoverTheCost()
        {
            Assert.True(ResourceCache.sInstance.IsInitialized);
            var item = new ItemShopItem(3, "nitro", ItemShopType.Consumable, 100);

            // The item shop presents its detail modal prefab and initializes it for buying.
            _engine.Deliver(Coins(40));
            var modal = Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/ItemDetailModal_VC")).GetComponent<ItemDetailModal_VC>();
            modal.Initialize(item, ItemAction.Buy, 0);
            Assert.NotNull(Field<Transform>(modal, "_CardContainerTransform").GetComponentInChildren<ItemCard_View>());
            Assert.False(Field<OverdriveButton>(modal, "_BuyButton").interactable);

            _engine.Deliver(Coins(100));
            modal.Initialize(item, ItemAction.Buy, 0);
            Assert.True(Field<OverdriveButton>(modal, "_BuyButton").interactable);
        }

        [Fact]
        public void GarageEquipsAnUpgradeThenUnequipsItThroughTheEngine()
        {
            // Upgrade 7 (one slot) for car 9, which has three upgrade slots and none equipped yet.
            StoreGarageTests.UpgradesForCar9FromTheEngine(_engine, "boost");
            _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(9, 5000, 6, 4000, 6000, 3, 1200, 0, 4) });
            _engine.Deliver(new FromEngineMessage { vehicleUpgradesUpdated = new VehicleUpgradesUpdated(9, new Upgrade[0]) });
            var item = new ItemShopItem(7, "boost", ItemShopType.Upgrade, 250);
            var modal = Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/ItemDetailModal_VC")).GetComponent<ItemDetailModal_VC>();
            var equip = Field<OverdriveButton>(modal, "_EquipButton");

            modal.Initialize(item, ItemAction.Equip, 9);
            Assert.True(equip.interactable);
            UserTap(equip);
            var sent = _engine.Sent.Last().equipUpgradesToVehicleInventory;
            Assert.Equal(9, sent.vehicleTypeId);
            Assert.Equal(7u, sent.upgrades.Single().id);

            // The engine's reply puts the upgrade on the car in the profile; the modal then offers unequipping.
            _engine.Deliver(new FromEngineMessage { vehicleUpgradesUpdated = new VehicleUpgradesUpdated(9, new[] { new Upgrade(7, 1) }) });
            Assert.NotNull(ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(9).Find(7));
            modal.Initialize(item, ItemAction.Equip, 9);
            UserTap(equip);
            var removed = _engine.Sent.Last().unequipUpgradesFromVehicleInventory;
            Assert.Equal(9, removed.vehicleTypeId);
            Assert.Equal(7u, removed.upgrades.Single().id);

            _engine.Deliver(new FromEngineMessage { vehicleUpgradesUpdated = new VehicleUpgradesUpdated(9, new Upgrade[0]) });
            Assert.Null(ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(9).Find(7));
        }
        [Fact]
        public void GarageItemsEquipAWeaponFromItsCardAndUnequipItFromItsBay()
        {
            // Car 9 owns weapons 21 and 22 (top bay); an upgrade gives its top bay a second slot, where 22 is already:
            // a bay's only weapon can't be unequipped. The skins come from the app's data.
            StoreGarageTests.EveryPoolVehicleFromTheEngine(_engine);
            GameItem.RefreshGameItems();
            GameUpgradeGen2.RefreshGameUpgrades();
            System.Func<ushort, byte, Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameItem> weapon = (id, style) => new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameItem(
                new GameVehicleAddOn(id, 300, 150, 1, 1, style, "Rocket", "rocket", InteractionStyle.singleshot, "", "", "", "", "", new byte[] { 9 }), 1, 0f, true, "", "", 0.5f);
            _engine.Deliver(new FromEngineMessage { updateGameItems = new UpdateGameItems(new[] { weapon(21, 0), weapon(22, 1) }) });
            _engine.Deliver(new FromEngineMessage { updateGameUpgrades = new UpdateGameUpgrades(new[] {
                new GameUpgrade(new GameVehicleAddOn(8, 250, 125, 1, 1, 0, "bay", "bay", InteractionStyle.singleshot, "", "", "", "", "", new byte[] { 9 }), "top_item_bay_slot", "1") }) });
            _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(9, 5000, 6, 4000, 6000, 3, 1200, 0, 4) });
            _engine.Deliver(new FromEngineMessage { vehicleUpgradesUpdated = new VehicleUpgradesUpdated(9, new[] { new Upgrade(8, 1) }) });
            _engine.Deliver(new FromEngineMessage { itemsInventoryUpdated = new ItemsInventoryUpdated(new[] { new Item(21, 1), new Item(22, 1) }) });
            _engine.Deliver(new FromEngineMessage { vehicleItemsUpdated = new VehicleItemsUpdated(9, new[] { new Item(22, 1) }) });

            // The garage storyboard: its home, the car's detail, then the car's items.
            var garage = PrefabLoader.Instance.InstantiatePrefab("Garage_Storyboard_OD").GetComponent<Garage_Storyboard>();
            FrameLoop.Run(30);
            var home = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController());
            home.CurrentVehicle = Cyvavio.Models.VehiclePool.PlaceholderVehicles[9];
            home.PerformSegueWithIdentifier("VehicleDetail_Push");
            FrameLoop.Run(60);
            garage.VisibleViewController().PerformSegueWithIdentifier("Items_Push");
            FrameLoop.Run(60);
            var items = Assert.IsType<GarageItems_ViewController>(garage.VisibleViewController());

            // The weapon's card in the list opens its detail, which equips it on the car.
            var card = Assert.Single(items.ItemListView.GetComponentsInChildren<ItemCard_View>());
            UserTap(Field<OverdriveButton>(card, "_CardButton"));
            var modal = Assert.IsType<ItemDetailModal_VC>(items.PresentedViewController);
            FrameLoop.Run(30); // its fade in holds the input blocker
            UserTap(Field<OverdriveButton>(modal, "_EquipButton"));
            var sent = _engine.Sent.Last().equipItemsToVehicleInventory;
            Assert.Equal(9, sent.vehicleTypeId);
            Assert.Equal(21u, sent.items.Single().id);

            // The engine puts it on the car: the second weapon bay shows it, and its detail there unequips it.
            _engine.Deliver(new FromEngineMessage { vehicleItemsUpdated = new VehicleItemsUpdated(9, new[] { new Item(22, 1), new Item(21, 1) }) });
            FrameLoop.Run(30);
            var bay = items._EquippedWeaponsSlots[1];
            Assert.True(bay.itemImage.enabled);
            Assert.Empty(items.ItemListView.GetComponentsInChildren<ItemCard_View>());
            UserTap(bay.infoButton);
            modal = Assert.IsType<ItemDetailModal_VC>(items.PresentedViewController);
            FrameLoop.Run(30);
            UserTap(Field<OverdriveButton>(modal, "_EquipButton"));
            var removed = _engine.Sent.Last().unequipItemsFromVehicleInventory;
            Assert.Equal(9, removed.vehicleTypeId);
            Assert.Equal(21u, removed.items.Single().id);
        }
        [Fact]
        public void CoinShopFromHomeSellsTheEnginesSlotsAndABuyTheEngineRefusesKeepsTheCoinsAndABoughtCardIsNoLongerForSale()
        {
            _engine.Deliver(Coins(150));
            TheNextMissionsCommanderFromTheEngine();

            // The home scene's root puts up the root storyboard, which opens on Home; its coin shop button pushes the
            // coin shop, which asks the engine for today's slots.
            new GameObject("RootUI_Scene").AddComponent<SceneLoader>();
            FrameLoop.Run(30);
            var root = SceneDirector.Instance.RootNavigationController;
            var home = Assert.IsType<Home_ViewController>(root.VisibleViewController());
            UserTap(Field<OverdriveButton>(home, "_CoinShopButton"));
            FrameLoop.Run(60);
            var shop = Assert.IsType<ItemShop_ViewController>(root.VisibleViewController());
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestCurrentShopItems);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.seenCoinShop);

            var slot = new ItemShopSlot("slot1", new ItemShopItem(3, "nitro", ItemShopType.Consumable, 100), false);
            _engine.Deliver(new FromEngineMessage { currentShopItemsCallback = new CurrentShopItemsCallback(new[] { slot }, false, new CommanderPickItem(), 3725000, 0) });
            Assert.Equal("01:02:05", Field<Cyvavio.UI.OverdriveText>(shop, "_Time").text);
            Assert.True(Field<GameObject>(shop, "_SlotItems").activeSelf);

            // The slot's card opens its detail; the coins cover the cost, and buying goes to the engine, which holds the coins.
            var list = Field<Cyvavio.Core.UI.ListView>(shop, "_ItemListView");
            var card = Assert.Single(list.GetComponentsInChildren<ItemCard_View>());
            UserTap(Field<OverdriveButton>(card, "_CardButton"));
            var modal = Assert.IsType<ItemDetailModal_VC>(shop.PresentedViewController);
            FrameLoop.Run(30); // its fade in holds the input blocker
            var buy = Field<OverdriveButton>(modal, "_BuyButton");
            Assert.True(buy.interactable);
            UserTap(buy);
            var sent = _engine.Sent.Last().buyItem;
            Assert.Equal("slot1", sent.slot.slotId);
            Assert.Equal(3u, sent.slot.item.itemId);

            // Unpaid: the engine refuses the purchase; the coins stay and the card stays for sale.
            _engine.Deliver(new FromEngineMessage { buyItemCallback = new BuyItemCallback(false, "slot1") });
            FrameLoop.Run(30);
            Assert.Equal(150u, ApplicationServices.ProfileService.GetLocalProfile().Coins);
            Assert.Single(list.GetComponentsInChildren<ItemCard_View>());

            // Bought again, and the engine takes the coins: the card is no longer for sale.
            UserTap(Field<OverdriveButton>(card, "_CardButton"));
            FrameLoop.Run(30); // its fade in holds the input blocker
            UserTap(Field<OverdriveButton>(Assert.IsType<ItemDetailModal_VC>(shop.PresentedViewController), "_BuyButton"));
            _engine.Deliver(new FromEngineMessage { buyItemCallback = new BuyItemCallback(true, "slot1") });
            Assert.False(Field<OverdriveButton>(card, "_CardButton").interactable);
        }
        [Fact]
        public void AnUpgradeBoughtInHomesCoinShopIsListedOnTheGaragesUpgradesWhereItEquips()
        {
            _engine.Deliver(Coins(40));
            TheNextMissionsCommanderFromTheEngine();
            StoreGarageTests.EveryPoolVehicleFromTheEngine(_engine);
            foreach (var id in Cyvavio.Models.VehiclePool.ModelIds)
                _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(id, 5000, 6, 4000, 6000, 3, 1200, 0, 4) });
            StoreGarageTests.UpgradesForCar9FromTheEngine(_engine, "boost");
            _engine.Deliver(new FromEngineMessage { vehicleUpgradesUpdated = new VehicleUpgradesUpdated(9, new Upgrade[0]) });

            // Home's coin shop sells the boost; 40 coins fall short of its 250.
            new GameObject("RootUI_Scene").AddComponent<SceneLoader>();
            FrameLoop.Run(30);
            var root = SceneDirector.Instance.RootNavigationController;
            var home = Assert.IsType<Home_ViewController>(root.VisibleViewController());
            UserTap(Field<OverdriveButton>(home, "_CoinShopButton"));
            FrameLoop.Run(60);
            var shop = Assert.IsType<ItemShop_ViewController>(root.VisibleViewController());
            var slot = new ItemShopSlot("slot1", new ItemShopItem(7, "boost", ItemShopType.Upgrade, 250), false);
            _engine.Deliver(new FromEngineMessage { currentShopItemsCallback = new CurrentShopItemsCallback(new[] { slot }, false, new CommanderPickItem(), 3725000, 0) });
            var card = Assert.Single(Field<Cyvavio.Core.UI.ListView>(shop, "_ItemListView").GetComponentsInChildren<ItemCard_View>());
            UserTap(Field<OverdriveButton>(card, "_CardButton"));
            var modal = Assert.IsType<ItemDetailModal_VC>(shop.PresentedViewController);
            FrameLoop.Run(30); // its fade in holds the input blocker
            Assert.False(Field<OverdriveButton>(modal, "_BuyButton").interactable);
            UserTap(Field<OverdriveButton>(modal, "_CloseButton"));
            FrameLoop.Run(30);

            // With 300 it buys through the engine, which takes the coins and puts the boost in the inventory.
            _engine.Deliver(Coins(300));
            UserTap(Field<OverdriveButton>(card, "_CardButton"));
            modal = Assert.IsType<ItemDetailModal_VC>(shop.PresentedViewController);
            FrameLoop.Run(30); // its fade in holds the input blocker
            var buy = Field<OverdriveButton>(modal, "_BuyButton");
            Assert.True(buy.interactable);
            UserTap(buy);
            Assert.Equal(7u, _engine.Sent.Last().buyItem.slot.item.itemId);
            _engine.Deliver(new FromEngineMessage { buyItemCallback = new BuyItemCallback(true, "slot1") });
            _engine.Deliver(new FromEngineMessage { upgradesInventoryUpdated = new UpgradesInventoryUpdated(new[] { new Upgrade(7, 1) }) });
            _engine.Deliver(Coins(50));

            // Back on Home, its garage button; the car's detail opens its upgrades, which list the boost.
            FrameLoop.Run(30); // the bought boost's detail closes: its fade out holds the input blocker
            UserTap(root.NavigationBar.BackButton);
            FrameLoop.Run(60);
            home = Assert.IsType<Home_ViewController>(root.VisibleViewController()); // made anew
            UserTap(Field<ProgressionOverlayView>(home, "_ProgressionView").GarageButton);
            FrameLoop.Run(60);
            var garage = Assert.IsType<Garage_Storyboard>(root.VisibleViewController());
            var garageHome = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController());
            UserTap(garageHome.GetComponentsInChildren<GarageHome_ListViewCell>().Single(c => c.ModelId == 9).SelectButton);
            FrameLoop.Run(60);
            var detail = Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController());
            UserTap(Field<GarageVehicleDetailView_Cars>(detail, "_CarView").UpgradesButton);
            FrameLoop.Run(60);
            var upgrades = Assert.IsType<GarageUpgrades_ViewController>(garage.VisibleViewController());
            var listed = Assert.Single(upgrades.UpgradeListView.GetComponentsInChildren<ItemCard_View>());
            Assert.Empty(upgrades.EquippedUpgradeListView.GetComponentsInChildren<ItemCard_View>());

            // Its card equips it on the car through the engine; the equipped list then holds it.
            UserTap(Field<OverdriveButton>(listed, "_CardButton"));
            modal = Assert.IsType<ItemDetailModal_VC>(upgrades.PresentedViewController);
            FrameLoop.Run(30); // its fade in holds the input blocker
            UserTap(Field<OverdriveButton>(modal, "_EquipButton"));
            var sent = _engine.Sent.Last().equipUpgradesToVehicleInventory;
            Assert.Equal(9, sent.vehicleTypeId);
            Assert.Equal(7u, sent.upgrades.Single().id);
            _engine.Deliver(new FromEngineMessage { vehicleUpgradesUpdated = new VehicleUpgradesUpdated(9, new[] { new Upgrade(7, 1) }) });
            FrameLoop.Run(30);
            Assert.Single(upgrades.EquippedUpgradeListView.GetComponentsInChildren<ItemCard_View>());
            Assert.Empty(upgrades.UpgradeListView.GetComponentsInChildren<ItemCard_View>());
        }

        [Fact]
        public void TheStoreKeepsTheCartsAdditionsThroughAOneClickApplePay()
        {
            using (StoreCountry())
            {
                ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Store, true);
                ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Apple_Pay, true);
                _engine.Deliver(new FromEngineMessage { paymentCapabilitiesCallback = new PaymentCapabilitiesCallback(true) }); // the device pays with Apple Pay
                var boost = new StoreItem("boost", "Boost", "", "", "", "$4.99", "$4.99", true, StoreCategory.StoreCategoryExpansionCars, "cars", "", 3, false, new ushort[0]);
                _engine.Deliver(new FromEngineMessage { storeUpdated = new StoreUpdated(true, "", new[] { boost }) });
                new GameObject("RootUI_Scene").AddComponent<SceneLoader>();
                FrameLoop.Run(30);
                var root = SceneDirector.Instance.RootNavigationController;
                UserTap(Field<OverdriveButton>(Assert.IsType<Home_ViewController>(root.VisibleViewController()), "_StoreButton"));
                FrameLoop.Run(60);
                var storeHome = Assert.IsType<StoreHome_ViewController>(Assert.IsType<Store_Storyboard>(root.VisibleViewController()).VisibleViewController());

                // The boost added to the cart, then bought at once with Apple Pay; the confirmation's Continue.
                var cell = Assert.Single(storeHome.StoreTabView.GetComponentsInChildren<StoreItem_Cell>());
                StoreCatalogTests.AddedThenBoughtAtOnceWithApplePay(_engine, cell);
                FrameLoop.Run(30);
                UserTap(Assert.Single(Object.FindObjectOfType<Cyvavio.Core.UI.Navigation.AlertView>().GetComponentsInChildren<UnityEngine.UI.Button>()));
                FrameLoop.Run(30);

                // The cart still holds the added boost, which Review cart sends.
                UserTap(storeHome.ReviewCartButton);
                var sent = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.addMultipleCartItems).addMultipleCartItems;
                Assert.Equal("boost", Assert.Single(sent.cartItemUpdates).sku);
            }
        }

        [Fact]
        public void HomesStoreButtonOpensTheStoreWhoseCartGoesToTheSummaryAndCheckoutStaysUnpaidUntilAPageIsReturned()
        {
            using (StoreCountry())
            {
                ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Store, true);
                var boost = new StoreItem("boost", "Boost", "https://store.example/boost.png", "", "", "$4.99", "$4.99", true, StoreCategory.StoreCategoryExpansionCars, "cars", "", 3, false, new ushort[0]);
                var shield = new StoreItem("shield", "Shield", "", "", "", "$2.99", "$2.99", true, StoreCategory.StoreCategoryExpansionCars, "cars", "", 3, false, new ushort[0]);
                _engine.Deliver(new FromEngineMessage { storeUpdated = new StoreUpdated(true, "", new[] { boost, shield }) });

                // Home's store button pushes the store storyboard, which opens on the store home.
                new GameObject("RootUI_Scene").AddComponent<SceneLoader>();
                FrameLoop.Run(30);
                var root = SceneDirector.Instance.RootNavigationController;
                var home = Assert.IsType<Home_ViewController>(root.VisibleViewController());
                var storeButton = Field<OverdriveButton>(home, "_StoreButton");
                Assert.True(storeButton.gameObject.activeSelf);
                UserTap(storeButton);
                FrameLoop.Run(60);
                var store = Assert.IsType<Store_Storyboard>(root.VisibleViewController());
                var storeHome = Assert.IsType<StoreHome_ViewController>(store.VisibleViewController());

                // Both items' add-to-cart buttons (the shield has no image: the store's missing image shows);
                // reviewing the cart sends the additions, and the engine's cart opens the summary.
                var cells = storeHome.StoreTabView.GetComponentsInChildren<StoreItem_Cell>();
                Assert.Equal(new[] { "Boost", "Shield" }, cells.Select(c => c.ItemNameText.text));
                foreach (var cell in cells)
                    UserTap(cell.AddToCartButton);
                Assert.Equal("2", storeHome.ReviewCartButtonQuantityText.text);
                UserTap(storeHome.ReviewCartButton);
                Assert.Equal(new[] { "boost", "shield" }, _engine.Sent.Last().addMultipleCartItems.cartItemUpdates.Select(u => u.sku).OrderBy(x => x));
                var boostRow = new CartItem(7, "boost", 1, "Boost", "$4.99", "USD", "4.99", "$4.99", "USD", "4.99");
                var shieldRow = new CartItem(8, "shield", 1, "Shield", "$2.99", "USD", "2.99", "$2.99", "USD", "2.99");
                _engine.Deliver(new FromEngineMessage { cartUpdated = new CartUpdated(true, 0, "", new[] { boostRow, shieldRow }, "7.98") });
                FrameLoop.Run(60);
                var summary = Assert.IsType<StoreCheckoutSummary_ViewController>(store.VisibleViewController());
                var rows = summary.CartItemsListView.GetComponentsInChildren<CartSummary_ItemCell>();
                Assert.Equal(new[] { "Boost", "Shield" }, rows.Select(r => r.NameText.text));
                Assert.False(summary.ApplePayButton.gameObject.activeSelf); // the engine reported no Apple Pay

                // A second boost; checkout first sends the quantity, and the engine's cart goes on to ask for the cart's page.
                UserTap(rows[0].AddButton);
                Assert.Equal("2", rows[0].QuantityText.text);
                UserTap(summary.WebCheckoutButton);
                Assert.Equal(new ushort[] { 2 }, _engine.Sent.Last().setCartItemQuantity.cartItemUpdates.Select(u => u.quantity));
                boostRow = new CartItem(7, "boost", 2, "Boost", "$4.99", "USD", "4.99", "$9.98", "USD", "9.98");
                _engine.Deliver(new FromEngineMessage { cartUpdated = new CartUpdated(true, 0, "", new[] { boostRow, shieldRow }, "12.97") });
                FrameLoop.Run(90);
                Assert.Same(summary, store.VisibleViewController());
                Assert.Equal(ToEngineMessage.Tag.fetchCartUrl, _engine.Sent.Last().GetTag());
                Assert.True(summary.Spinner.activeSelf);

                // The billing side refuses: no confirmation.
                _engine.Deliver(new FromEngineMessage { fetchCartUrlCallback = new FetchCartUrlCallback(false, "unpaid", "") });
                Assert.False(summary.Spinner.activeSelf);
                Assert.NotNull(Object.FindObjectOfType<Cyvavio.Core.UI.Navigation.AlertView>());
                Assert.Same(summary, store.VisibleViewController());
                Assert.Equal(3, ApplicationServices.StoreService.GetCurrentCart().GetNumberItemsInCart());

                // Checkout again, and the engine returns the cart's page: it opens, and the confirmation shows.
                UserTap(summary.WebCheckoutButton);
                Assert.Equal(ToEngineMessage.Tag.fetchCartUrl, _engine.Sent.Last().GetTag());
                _engine.Deliver(new FromEngineMessage { fetchCartUrlCallback = new FetchCartUrlCallback(true, "", "https://store.example/cart/1") });
                FrameLoop.Run(60);
                Assert.IsType<StoreOnlineCheckoutConfirmation_ViewController>(store.VisibleViewController());
            }
        }
    }
}
