using System.Linq;
using System.Reflection;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>
    /// The garage's side of the store: loot drops, equipping and buying add-ons, through the app's
    /// services and the screens their prefabs make, with the engine's replies handed in.
    /// </summary>
    public class StoreGarageTests : EngineTest
    {
        public StoreGarageTests()
        {
            // The boot scene's resource cache and the theme its start loads.
            new GameObject("ResourceCache").AddComponent<ResourceCache>();
            Cyvavio.Core.UI.Components.ThemeSystem.Create();
            StoreCatalogTests.LoadServices();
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
    }
}
