using Cyvavio.DriveEngine.ExternalInterface;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>
    /// The store area. Its screens wait on OverdriveImage/OverdriveButton (ui), ProfileService and
    /// StoreService (start), ProfileData (home) and Cyvavio.Models (messages); until they build, the
    /// cart's counting rules, which the cart badge and the checkout summary show, are tested here.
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
    }
}
