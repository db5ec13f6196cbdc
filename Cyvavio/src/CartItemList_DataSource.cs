/*
 * Supplies the cart items to the list view as one list, reloading once at start.
 */
using System;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI;

public class CartItemList_DataSource : DataSource
{
  public List<CartItem> CartItems = new List<CartItem>();
  public CartSummary_ItemCell CurrentExpandedCell;

  public void Start()
  {
    DataDidUpdate();
  }

  public override uint NumberOfItems(uint section)
  {
    // The section number is ignored, so every section reports all items.
    return (uint)CartItems.Count;
  }

  public override System.Object ObjectAtIndexPath(IndexPath indexPath)
  {
    return CartItems[(int)indexPath.Item];
  }
}
