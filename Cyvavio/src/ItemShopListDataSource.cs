/*
 * Serves the public Items list to a list view. It reports the list's count for any section and
 * indexes the list by the index path's item number, so every section sees the same list.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using static Cyvavio.ApplicationServices;

public class ItemShopListDataSource : DataSource {

  public List<ItemShopItem> Items = new List<ItemShopItem>();

  public override uint NumberOfItems(uint section) {
    return (uint)Items.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath) {
    // An item index past the end of the list throws ArgumentOutOfRangeException.
    return Items[(int)indexPath.Item];
  }

}
