/*
 * Fills each reused default list cell with a game item's name, level, trimmed schematic name and
 * medium thumbnail. It wires the cell's button so a press reports the item and index path captured
 * at bind time. Unbinding clears the button listeners, so a cell never carries handlers from an
 * earlier binding.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Cyvavio.Dev
{
  public class ItemList_CellBinding : ListViewCellBinding
  {
    public Action<GameItem, IndexPath> DidPressCellAction;

    public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
      // The data source must return a GameItem here; any other object makes the as-cast yield null
      // and the next property read throw.
      GameItem aGameItem = _DataSource.ObjectAtIndexPath(indexPath) as GameItem;
      ListViewDefaultCell viewDefaultCell = (ListViewDefaultCell)(object)cell;
      string schematicName = aGameItem.SchematicName;
      // Drops the first eight characters only when the name is longer than eight: a 12-character
      // name keeps its last 4, while names of 8 or fewer show whole.
      if (schematicName.Length > 8)
        schematicName = schematicName.Substring(8);
      viewDefaultCell.Title = aGameItem.ItemName + " - L " + aGameItem.Level + "\n" + schematicName;
      string itemImageResourceKey = ImageLoaderHelper.GetItemImageResourceKey(aGameItem, ItemImageSize.Medium);
      viewDefaultCell.SetThumbnailSprite(itemImageResourceKey, "filenotfound");
      viewDefaultCell.BackgroundColor = Color.white;
      viewDefaultCell.SelectedBackgroundColor = Color.gray;
      IndexPath idxPath = indexPath;
      // Clears earlier handlers before adding one, because UnityEvent listeners accumulate and a
      // rebound cell would otherwise report several items per press.
      viewDefaultCell.CellButton.onClick.RemoveAllListeners();
      viewDefaultCell.CellButton.onClick.AddListener(() =>
      {
        // Reads the field at press time, so a handler assigned after binding still receives
        // presses.
        if (DidPressCellAction == null)
          return;
        DidPressCellAction(aGameItem, idxPath);
      });
    }

    public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
      ListViewDefaultCell viewDefaultCell = (ListViewDefaultCell)(object)cell;
      viewDefaultCell.CellButton.onClick.RemoveAllListeners();
    }
  }
}
