/*
 * Serves the public Items list to a list view as one flat sequence; the section argument is
 * ignored and indexPath.Item indexes the list directly.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;

public class CardItemDataSource : Cyvavio.Core.UI.DataSource {
  public List<ItemShopItem> Items = new List<ItemShopItem>();

  public override uint NumberOfItems(uint section) {
    return (uint)Items.Count;
  }

  public override System.Object ObjectAtIndexPath(Cyvavio.UI.IndexPath indexPath) {
    return Items[(int)indexPath.Item];
  }
}
