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
            // The boot scene's resource cache and the theme its start loads.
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

            Field<Button>(screen, "_BoxButton").onClick.Invoke();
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

        /// <summary>The engine's vehicle types: a car for every model of the pool.</summary>
        internal static void EveryPoolCarFromTheEngine(EngineSide engine)
        {
            Cyvavio.Models.Vehicle.RefreshVehicleTypes();
            engine.Deliver(new FromEngineMessage { updateVehicleTypes = new UpdateVehicleTypes(
                Cyvavio.Models.VehiclePool.ModelIds.Select(id => new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(id, "car" + id, "Car " + id, "", "", MG.VehicleClass.Car)).ToArray()) });
        }

        /// <summary>The engine's upgrades: boost (id 7, 250 coins, one slot) for car 9.</summary>
        internal static void BoostForCar9FromTheEngine(EngineSide engine)
        {
            GameUpgradeGen2.RefreshGameUpgrades();
            engine.Deliver(new FromEngineMessage { updateGameUpgrades = new UpdateGameUpgrades(new[] {
                new GameUpgrade(new GameVehicleAddOn(7, 250, 125, 1, 1, 0, "boost", "boost", InteractionStyle.singleshot, "", "", "", "", "", new byte[] { 9 }), "boost", "1") }) });
        }

        [Fact]
        public void GarageHomeOpensAVehiclesDetailWithWhatTheEngineSaysIsEquipped()
        {
            EveryPoolCarFromTheEngine(_engine);
            BoostForCar9FromTheEngine(_engine);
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
            EveryPoolCarFromTheEngine(_engine);
            BoostForCar9FromTheEngine(_engine);

            // The home scene's root storyboard opens on Home; its prize button shows the loot stash over it.
            new GameObject("RootUI_Scene").AddComponent<SceneLoader>();
            FrameLoop.Run(30);
            var home = Assert.IsType<Home_ViewController>(SceneDirector.Instance.RootNavigationController.VisibleViewController());
            Field<OverdriveButton>(home, "_PrizeButton").onClick.Invoke();
            FrameLoop.Run(30);
            var stash = Assert.IsType<LootStash_ViewController>(home.PresentedViewController);
            Assert.True(home.LootStashDisplayed);
            Assert.False(Field<GameObject>(stash, "_emptyLootContainer").activeSelf);
            var cell = Assert.Single(stash.GetComponentsInChildren<LootStash_LootCell>());
            Assert.Equal("silver box", cell.TitleText.text);

            // Its box opens on the loot drop screen, through the engine.
            cell.OpenButton.onClick.Invoke();
            FrameLoop.Step();
            var drop = Object.FindObjectOfType<OpenPlayLootDrop_ViewController>();
            Field<Button>(drop, "_BoxButton").onClick.Invoke();
            Assert.Equal(0u, _engine.Sent.Last().requestOpenLooseLootDrop.lootIndex);
            _engine.Deliver(new FromEngineMessage { lootOpenedContentsCallback = new LootOpenedContentsCallback(new[] {
                new LootReceived(7, 1, ELootDropRewardType.Upgrade, 0) }) });
            _engine.Deliver(new FromEngineMessage { looseLootUpdatedCallback = new LooseLootUpdatedCallback(new uint[0]) });
            // The prize is the upgrade: its card shows.
            var upgradeCard = Field<UpgradeCard>(drop, "_LootUpgradeCard");
            Assert.True(upgradeCard.gameObject.activeSelf);
            Assert.Equal("BOOST", Field<Text>(drop, "_LootItemNameText").text);

            // Continue closes the loot drop; the stash, now empty, closes and Home shows its notices again.
            Field<OverdriveButton>(drop, "_ContinueButton").onClick.Invoke();
            FrameLoop.Run(60);
            Assert.True(drop == null);
            Assert.Null(home.PresentedViewController);
            Assert.False(home.LootStashDisplayed);
        }
        [Fact]
        public void GarageHomeListsThePoolsVehiclesAndAPickedOneOpensItsDetail()
        {
            EveryPoolCarFromTheEngine(_engine);
            foreach (var id in Cyvavio.Models.VehiclePool.ModelIds)
                _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(id, 5000, 6, 4000, 6000, 3, 1200, 0, 4) });

            // The garage storyboard opens on its home, whose tab lists the pool's vehicles.
            var garage = PrefabLoader.Instance.InstantiatePrefab("Garage_Storyboard_OD").GetComponent<Garage_Storyboard>();
            FrameLoop.Run(30);
            var home = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController());
            var cells = home.GetComponentsInChildren<GarageHome_ListViewCell>();
            Assert.Equal(Cyvavio.Models.VehiclePool.ModelIds.OrderBy(id => id), cells.Select(c => c.ModelId).OrderBy(id => id));

            // The picked vehicle's detail opens.
            cells.Single(c => c.ModelId == 9).SelectButton.onClick.Invoke();
            FrameLoop.Run(60);
            var detail = Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController());
            Assert.Equal(9, detail.Vehicle.ModelId);
            Assert.Same(detail.Vehicle, home.CurrentVehicle);
        }
    }
}
