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
    }
}
