/*
 * The binding casts the data-source object at the cell's index path to a list of store items. It
 * gives that list to the cell's own data source, then reloads the list view and scrolls to its
 * first item.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.ExternalInterface;

public class StoreTab_Cell : TabViewCell
{
  public ListView StoreItemListView;

  public StoreItemList_DataSource StoreListDataSource;
}

public class StoreTab_CellBinding : TabViewCellBinding
{
  public override void OnBindTabViewCell(TabViewCell cell, IndexPath indexPath)
  {
    StoreTab_Cell storeTabCell = (StoreTab_Cell)cell;

    List<StoreItem> storeItems = (List<StoreItem>)_DataSource.ObjectAtIndexPath(indexPath);

    storeTabCell.StoreListDataSource.StoreItems = storeItems;
    storeTabCell.StoreItemListView.ReloadData();
    storeTabCell.StoreItemListView.ScrollToIndex(0);
  }
}
