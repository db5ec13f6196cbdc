using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;

/// <summary>
/// Pages of the store's tab view: one page per store category, each page the list of that
/// category's store items (StoreTab_CellBinding hands it to the page's own list). The tab bar's
/// titles come from TabBarItems.
/// </summary>
public class StoreTab_DataSource : TabViewDataSource
{
  public List<List<StoreItem>> StoreItems = new List<List<StoreItem>>();

  public override uint NumberOfItems(uint section)
  {
    return (uint)StoreItems.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    return StoreItems[(int)indexPath.Item];
  }
}
