/*
 * Serves a flat list of store items to a list view, giving the same count for every section and
 * the item at the index path's Item, and announcing the data on Start.
 */
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System.Collections.Generic;

public class StoreItemList_DataSource : DataSource
{
  public List<StoreItem> StoreItems = new List<StoreItem>();

  private void Start()
  {
    DataDidUpdate();
  }

  public override uint NumberOfItems(uint section)
  {
    return (uint)StoreItems.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    return StoreItems[(int)indexPath.Item];
  }
}
