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
                ",\"FileLocation\":\"ItemCardPrefabs/UpgradeCard\",\"PrefabCount\":1}]}\n");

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
            base.Dispose();
        }

        static T Field<T>(object screen, string name)
        {
            return (T)screen.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        [Fact]
        public void ItemDetailBuyIsOfferedOnlyWhenTheCoinsCoverTheCost()
        {
            Assert.True(ResourceCache.sInstance.IsInitialized);
            var item = new ItemShopItem(3, "nitro", ItemShopType.Consumable, 100);

            // The item shop presents its detail modal prefab and initializes it for buying.
            _engine.Deliver(new FromEngineMessage { profileUpdatedCallback = new ProfileUpdatedCallback(1, "p-1", "Ace", 0, 40,
                new ulong[0], new ushort[0], new ushort[0], new ushort[0], 0, new PlayerSettings(), 1, new uint[0]) });
            var modal = ((GameObject)Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/ItemDetailModal_VC"))).GetComponent<ItemDetailModal_VC>();
            modal.Initialize(item, ItemAction.Buy, 0);
            Assert.NotNull(Field<Transform>(modal, "_CardContainerTransform").GetComponentInChildren<ItemCard_View>());
            Assert.False(Field<OverdriveButton>(modal, "_BuyButton").interactable);

            _engine.Deliver(new FromEngineMessage { profileUpdatedCallback = new ProfileUpdatedCallback(1, "p-1", "Ace", 0, 100,
                new ulong[0], new ushort[0], new ushort[0], new ushort[0], 0, new PlayerSettings(), 1, new uint[0]) });
            modal.Initialize(item, ItemAction.Buy, 0);
            Assert.True(Field<OverdriveButton>(modal, "_BuyButton").interactable);
        }

        [Fact]
        public void GarageEquipsAnUpgradeThenUnequipsItThroughTheEngine()
        {
            // Upgrade 7 (one slot) for car 9, which has three upgrade slots and none equipped yet. Nothing in the app
            // loads the skin colours the upgrade card reads, so they are put in place as its loader would.
            VehicleSkinData.CurrentData = new VehicleSkinData();
            VehicleSkinData.CurrentData.VehicleSkinDataDict = new System.Collections.Generic.Dictionary<byte, VehicleSkin> { { 9, new VehicleSkin() } };
            GameUpgradeGen2.RefreshGameUpgrades();
            _engine.Deliver(new FromEngineMessage { updateGameUpgrades = new UpdateGameUpgrades(new[] {
                new GameUpgrade(new GameVehicleAddOn(7, 250, 125, 1, 1, 0, "boost", "boost", InteractionStyle.singleshot, "", "", "", "", "", new byte[] { 9 }), "boost", "1") }) });
            _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(9, 5000, 6, 4000, 6000, 3, 1200, 0, 4) });
            _engine.Deliver(new FromEngineMessage { vehicleUpgradesUpdated = new VehicleUpgradesUpdated(9, new Upgrade[0]) });
            var item = new ItemShopItem(7, "boost", ItemShopType.Upgrade, 250);
            var modal = ((GameObject)Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/ItemDetailModal_VC"))).GetComponent<ItemDetailModal_VC>();
            var equip = Field<OverdriveButton>(modal, "_EquipButton");

            modal.Initialize(item, ItemAction.Equip, 9);
            Assert.True(equip.interactable);
            equip.onClick.Invoke();
            var sent = _engine.Sent.Last().equipUpgradesToVehicleInventory;
            Assert.Equal(9, sent.vehicleTypeId);
            Assert.Equal(7u, sent.upgrades.Single().id);

            // The engine's reply puts the upgrade on the car in the profile; the modal then offers unequipping.
            _engine.Deliver(new FromEngineMessage { vehicleUpgradesUpdated = new VehicleUpgradesUpdated(9, new[] { new Upgrade(7, 1) }) });
            Assert.NotNull(ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(9).Find(7));
            modal.Initialize(item, ItemAction.Equip, 9);
            equip.onClick.Invoke();
            var removed = _engine.Sent.Last().unequipUpgradesFromVehicleInventory;
            Assert.Equal(9, removed.vehicleTypeId);
            Assert.Equal(7u, removed.upgrades.Single().id);

            _engine.Deliver(new FromEngineMessage { vehicleUpgradesUpdated = new VehicleUpgradesUpdated(9, new Upgrade[0]) });
            Assert.Null(ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(9).Find(7));
        }
    }
}
