/*
 * Binds each cart item to a cell, showing its name, price and quantity. The add and remove buttons
 * change the store's pending cart update for that item, refresh the cell's quantity and button
 * states, and log the change. Quantity comes from the pending update if there is one, and from the
 * cart item otherwise. Unbinding removes the button listeners, so a reused cell does not keep the
 * listeners of an earlier item.
 */
using System;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio;

public class CartSummary_CellBinding : ListViewCellBinding
{
  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    CartSummary_ItemCell cartCell = (CartSummary_ItemCell)listCell;

    var cartItem = (Cyvavio.DriveEngine.ExternalInterface.CartItem)_DataSource.ObjectAtIndexPath(indexPath);
    uint itemId = cartItem.itemId;
    cartCell.NameText.text = cartItem.name;
    cartCell.PriceText.text = cartItem.formattedRowPrice;

    var storeService = ApplicationServices.StoreService;

    cartCell.AddButton.onClick.AddListener(() =>
    {
        storeService.AddPendingUpdate(itemId);
        UpdateRangeUI(cartCell, cartItem.itemId);
      uint newQuantity = GetItemQuantity(cartItem.itemId);
      // The logged change is derived from the new quantity; for example, after an add to 3 it logs
      // from 2 to 3.
      DAS.EventWithFunnelIdAsGroup ("app.store.review.change_qty", cartItem.name, new System.Collections.Generic.Dictionary<string, string>() { { "$data", String.Format("from {0} to {1}", newQuantity - 1, newQuantity) } });
    });

    cartCell.RemoveButton.onClick.AddListener(() =>
    {
        storeService.SubtractPendingUpdate(itemId);
        UpdateRangeUI(cartCell, cartItem.itemId);
      uint newQuantity = GetItemQuantity(cartItem.itemId);
      DAS.EventWithFunnelIdAsGroup ("app.store.review.change_qty", cartItem.name, new System.Collections.Generic.Dictionary<string, string>() { { "$data", String.Format("from {0} to {1}", newQuantity + 1, newQuantity) } });
    });

    UpdateRangeUI(cartCell, cartItem.itemId);

  }

  public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    CartSummary_ItemCell cartCell = listCell as CartSummary_ItemCell;
    cartCell.AddButton.onClick.RemoveAllListeners();
    cartCell.RemoveButton.onClick.RemoveAllListeners();
  }

  private void UpdateRangeUI(CartSummary_ItemCell cartCell, uint itemId)
  {
    var storeService = ApplicationServices.StoreService;

    uint quantity = GetItemQuantity(itemId);
    cartCell.QuantityText.text = quantity.ToString();
    // Remove is disabled at zero and Add at the store's maximum for the item.
    cartCell.RemoveButton.interactable = quantity != 0;
    cartCell.AddButton.interactable = quantity < storeService.GetMaxQuantityAllowedForItem(itemId);

  }

  private uint GetItemQuantity(uint itemId)
  {
    var storeService = ApplicationServices.StoreService;

    CartData cart = storeService.GetCurrentCart();
    uint quantity = 0;
    // A pending update takes precedence over the cart's stored quantity; an item found in neither
    // logs an error and reads as 0.
    if(cart.PendingCartUpdates.ContainsKey(itemId))
    {
      quantity = cart.PendingCartUpdates[itemId].quantity;
    }
    else
    {
      CartItem cartItem = storeService.FindCartItem(itemId);
      if(cartItem == null)
      {
        DAS.Error("CartSummary_CellBinding::UpdateRangeUI", "Trying to update quantity of item that doesn't exist");
         return 0;
      }
      quantity = cartItem.quantity;
    }
    
    return quantity;
  }
}
