using System.Linq;
using System.Reflection;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>
    /// The garage's side of the store: a loot drop and a vehicle's detail, through the app's services
    /// and the screens their prefabs and storyboard make, with the engine's replies handed in.
    /// </summary>
    public class StoreGarageTests : EngineTest
    {
        public StoreGarageTests()
        {
            // What the engine's download at the boot leaves on disk (the cache's manifest, naming the item cards), the boot
            // scene's resource cache and the theme its start loads.
            UnityPlayer.AssetServer.Download();
            new GameObject("ResourceCache").AddComponent<ResourceCache>();
            Cyvavio.Core.UI.Components.ThemeSystem.Create();
            DriveEngineContext.Initialize();
            var services = DriveEngineContext.sInstance.LoadServices();
            Assert.True(FrameLoop.RunUntil(() => services.State == LoadDataAsyncRequest.States.Success, 200));
        }

        /// <summary>A screen's serialized field, as the prefab wires it.</summary>
        static T Field<T>(object screen, string name)
        {
            return (T)screen.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        [Fact]
        public void LootDropOpensThroughTheEngineAndShowsThePrizeThenContinue()
        {
            LootDrop.RefreshLootDrops();
            _engine.Deliver(new FromEngineMessage { updateLootDrops = new UpdateLootDrops(new[] {
                new LootDropBox(4, "silver box", "Loot_Silver", new[] { new LootDropReward(0, 50, 1f, ELootDropRewardType.Coins) }) }) });
            _engine.Deliver(new FromEngineMessage { looseLootUpdatedCallback = new LooseLootUpdatedCallback(new uint[] { 4 }) });

            // Results pushes the loot drop screen by this prefab name; it shows the profile's newest loose drop.
            var screen = PrefabLoader.Instance.InstantiatePrefab("OpenPlayLootDrop_VC_OD").GetComponent<OpenPlayLootDrop_ViewController>();
            FrameLoop.Step();
            Assert.False(Field<OverdriveButton>(screen, "_ContinueButton").gameObject.activeSelf);

            UserTap(Field<Button>(screen, "_BoxButton"));
            var open = _engine.Sent.Last().requestOpenLooseLootDrop;
            Assert.NotNull(open);
            Assert.Equal(0u, open.lootIndex);

            _engine.Deliver(new FromEngineMessage { lootOpenedContentsCallback = new LootOpenedContentsCallback(new[] {
                new LootReceived(0, 50, ELootDropRewardType.Coins, 0) }) });
            Assert.True(Field<GameObject>(screen, "_LootView").activeSelf);
            Assert.Equal("50 COINS", Field<Text>(screen, "_LootItemNameText").text);
            Assert.True(Field<GameObject>(screen, "_CoinConversionText").activeSelf);
            Assert.True(Field<OverdriveButton>(screen, "_ContinueButton").gameObject.activeSelf);
        }

        /// <summary>The engine's vehicle types: for every model of the pool a car, or a truck where named.</summary>
        internal static void EveryPoolVehicleFromTheEngine(EngineSide engine, params byte[] trucks)
        {
            Cyvavio.Models.Vehicle.RefreshVehicleTypes();
            engine.Deliver(new FromEngineMessage { updateVehicleTypes = new UpdateVehicleTypes(
                Cyvavio.Models.VehiclePool.ModelIds.Select(id => new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(id, "car" + id, "Car " + id, "", "",
                    trucks.Contains(id) ? MG.VehicleClass.Truck : MG.VehicleClass.Car)).ToArray()) });
            // The pool's placeholder vehicles are made from these types, as in a fresh run.
            typeof(Cyvavio.Models.VehiclePool).GetField("_PlaceholderVehicles", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>The engine's upgrades for car 9, by name, from id 7 on (250 coins, one slot each): boost, the first.</summary>
        internal static void UpgradesForCar9FromTheEngine(EngineSide engine, params string[] names)
        {
            GameUpgradeGen2.RefreshGameUpgrades();
            engine.Deliver(new FromEngineMessage { updateGameUpgrades = new UpdateGameUpgrades(names.Select((name, i) =>
                new GameUpgrade(new GameVehicleAddOn((ushort)(7 + i), 250, 125, 1, 1, 0, name, name, InteractionStyle.singleshot, "", "", "", "", "", new byte[] { 9 }), name, "1")).ToArray()) });
        }

        [Fact]
        public void GarageHomeOpensAVehiclesDetailWithWhatTheEngineSaysIsEquipped()
        {
            EveryPoolVehicleFromTheEngine(_engine);
            UpgradesForCar9FromTheEngine(_engine, "boost");
            // A player past the onboarding (level 6: rank 5) with one upgrade on car 9.
            _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(9, 5000, 6, 4000, 6000, 3, 1200, 0, 4) });
            _engine.Deliver(new FromEngineMessage { vehicleUpgradesUpdated = new VehicleUpgradesUpdated(9, new[] { new Upgrade(7, 1) }) });

            // The garage storyboard, by the name the app pushes it with; it opens on the garage home.
            var garage = PrefabLoader.Instance.InstantiatePrefab("Garage_Storyboard_OD").GetComponent<Garage_Storyboard>();
            FrameLoop.Run(30);
            var home = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController());

            // A vehicle picked on the home's list goes to its detail.
            home.CurrentVehicle = Cyvavio.Models.VehiclePool.PlaceholderVehicles[9];
            home.PerformSegueWithIdentifier("VehicleDetail_Push");
            FrameLoop.Run(60);
            var detail = Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController());
            var car = Field<GarageVehicleDetailView_Cars>(detail, "_CarView");
            Assert.True(car.gameObject.activeSelf);
            Assert.Equal(home.CurrentVehicle.Name, car.NickName.text);
            Assert.StartsWith("1 ", car.EquippedUpgradesText.text);
            Assert.StartsWith("0 ", car.EquippedItemsText.text);
            Assert.True(car.PrimaryUpgradeImage.gameObject.activeSelf);
        }
        [Fact]
        public void HomesPrizeButtonShowsTheLootStashWhoseBoxOpensThroughTheEngineOnAnUpgradePrizeThenTheEmptyStashCloses()
        {
            LootDrop.RefreshLootDrops();
            _engine.Deliver(new FromEngineMessage { updateLootDrops = new UpdateLootDrops(new[] {
                new LootDropBox(4, "silver box", "Loot_Silver", new[] { new LootDropReward(7, 1, 1f, ELootDropRewardType.Upgrade) }) }) });
            _engine.Deliver(new FromEngineMessage { looseLootUpdatedCallback = new LooseLootUpdatedCallback(new uint[] { 4 }) });
            EveryPoolVehicleFromTheEngine(_engine);
            UpgradesForCar9FromTheEngine(_engine, "boost");

            // The home scene's root storyboard opens on Home; its prize button shows the loot stash over it.
            new GameObject("RootUI_Scene").AddComponent<SceneLoader>();
            FrameLoop.Run(30);
            var home = Assert.IsType<Home_ViewController>(SceneDirector.Instance.RootNavigationController.VisibleViewController());
            UserTap(Field<OverdriveButton>(home, "_PrizeButton"));
            FrameLoop.Run(30);
            var stash = Assert.IsType<LootStash_ViewController>(home.PresentedViewController);
            Assert.True(home.LootStashDisplayed);
            Assert.False(Field<GameObject>(stash, "_emptyLootContainer").activeSelf);
            var cell = Assert.Single(stash.GetComponentsInChildren<LootStash_LootCell>());
            Assert.Equal("silver box", cell.TitleText.text);

            // Its box opens on the loot drop screen, through the engine.
            UserTap(cell.OpenButton);
            FrameLoop.Step();
            var drop = Object.FindObjectOfType<OpenPlayLootDrop_ViewController>();
            UserTap(Field<Button>(drop, "_BoxButton"));
            Assert.Equal(0u, _engine.Sent.Last().requestOpenLooseLootDrop.lootIndex);
            _engine.Deliver(new FromEngineMessage { lootOpenedContentsCallback = new LootOpenedContentsCallback(new[] {
                new LootReceived(7, 1, ELootDropRewardType.Upgrade, 0) }) });
            _engine.Deliver(new FromEngineMessage { looseLootUpdatedCallback = new LooseLootUpdatedCallback(new uint[0]) });
            // The prize is the upgrade: its card shows.
            var upgradeCard = Field<UpgradeCard>(drop, "_LootUpgradeCard");
            Assert.True(upgradeCard.gameObject.activeSelf);
            Assert.Equal("BOOST", Field<Text>(drop, "_LootItemNameText").text);

            // Continue closes the loot drop; the stash, now empty, closes and Home shows its notices again.
            UserTap(Field<OverdriveButton>(drop, "_ContinueButton"));
            FrameLoop.Run(60);
            Assert.True(drop == null);
            Assert.Null(home.PresentedViewController);
            Assert.False(home.LootStashDisplayed);
        }
        [Fact]
        public void HomesGarageButtonOpensTheGarageWhoseTabsFilterThePoolAndATruckShowsItsEquippedItems()
        {
            // Truck 16 carries item 21 (top bay, level 2); of the cars only 10 has been driven.
            EveryPoolVehicleFromTheEngine(_engine, Cyvavio.Models.VehiclePool.MODEL_ID_X52);
            foreach (var id in Cyvavio.Models.VehiclePool.ModelIds)
                _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(id, 5000, 6, 4000, 6000, 3, id == 10 ? 1200u : 0, 0, 0) });
            GameItem.RefreshGameItems();
            _engine.Deliver(new FromEngineMessage { updateGameItems = new UpdateGameItems(new[] { new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameItem(
                new GameVehicleAddOn(21, 300, 150, 2, 1, 0, "Rocket", "rocket", InteractionStyle.singleshot, "", "", "", "", "", new byte[] { 16 }), 1, 0f, true, "", "", 0.5f) }) });
            _engine.Deliver(new FromEngineMessage { vehicleItemsUpdated = new VehicleItemsUpdated(16, new[] { new Item(21, 1) }) });

            // Home's garage button opens the garage storyboard on its home, on the driven before tab.
            new GameObject("RootUI_Scene").AddComponent<SceneLoader>();
            FrameLoop.Run(30);
            var root = SceneDirector.Instance.RootNavigationController;
            var home = Assert.IsType<Home_ViewController>(root.VisibleViewController());
            UserTap(Field<ProgressionOverlayView>(home, "_ProgressionView").GarageButton);
            FrameLoop.Run(60);
            var garage = Assert.IsType<Garage_Storyboard>(root.VisibleViewController());
            var garageHome = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController());
            var tabs = garageHome._TabController;
            System.Func<int, byte[]> listed = i => tabs.TabContents[i].GetComponentsInChildren<GarageHome_ListViewCell>(true).Select(c => c.ModelId).ToArray();
            Assert.True(tabs.TabContents[0].gameObject.activeSelf);
            Assert.Contains((byte)10, listed(0));
            Assert.DoesNotContain((byte)16, listed(0));

            // The cars tab lists the pool's cars and not the truck; the trucks tab, the truck alone.
            UserTap(tabs.Tabs[1].Button);
            Assert.True(tabs.TabContents[1].gameObject.activeSelf);
            Assert.False(tabs.TabContents[0].gameObject.activeSelf);
            Assert.Contains((byte)9, listed(1));
            Assert.DoesNotContain((byte)16, listed(1));
            UserTap(tabs.Tabs[2].Button);
            Assert.Equal(new byte[] { 16 }, listed(2));

            // The truck's detail shows its item in the top bay, two level pips lit.
            UserTap(tabs.TabContents[2].GetComponentInChildren<GarageHome_ListViewCell>().SelectButton);
            FrameLoop.Run(60);
            var detail = Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController());
            var truck = Field<GarageVehicleDetailView_Trucks>(detail, "_TruckView");
            Assert.True(truck.gameObject.activeSelf);
            var element = Assert.Single(truck.TopBayRootGameObj.GetComponentsInChildren<GarageVehicleDetail_TruckItemElement>());
            Assert.Equal(new[] { true, true, false }, element.ProgressImages.Select(p => p.gameObject.activeSelf));

            // Back on the garage home (the bar's back) again and again, its tabs switched each time: one tap on a car opens one detail.
            for (int i = 0; i < 3; i++)
            {
                UserTap(garage.NavigationBar.BackButton);
                FrameLoop.Run(60);
                tabs = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController())._TabController; // made anew
                UserTap(tabs.Tabs[1].Button);
                UserTap(tabs.Tabs[2].Button);
                UserTap(tabs.Tabs[1].Button);
                UserTap(tabs.TabContents[1].GetComponentsInChildren<GarageHome_ListViewCell>().Single(c => c.ModelId == 9).SelectButton);
                FrameLoop.Run(60);
            }
            Assert.Equal(2, garage.ViewControllerCount());
            Assert.Equal(9, Assert.Single(Object.FindObjectsOfType<GarageVehicleDetail_ViewController>()).Vehicle.ModelId);
        }
    }
}
