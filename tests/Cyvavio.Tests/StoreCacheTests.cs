using System.IO;
using System.Reflection;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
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
            // What the engine's RAMS download leaves on disk: the manifest bundle (stand-in form), whose one entry
            // puts the consumable card in the app's Resources.
            Application.persistentDataPath = Path.GetDirectoryName(TempFile("x"));
            var bundle = Path.Combine(Application.persistentDataPath, "rams", "asset-bundles", "resourcecachemanifest");
            Directory.CreateDirectory(Path.GetDirectoryName(bundle));
            File.WriteAllText(bundle, "ResourceCacheManifest\tResourceCacheManifestScriptableObject\t" +
                "{\"Assets\":[{\"Key\":\"itemcardprefabs/consumablecard\",\"Type\":" + (int)ResourceRequestHandler.RequestType.ResourcesLoad +
                ",\"FileLocation\":\"ItemCardPrefabs/ConsumableCard\",\"PrefabCount\":1}]}\n");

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
    }
}
