using System;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;

namespace Cyvavio.Dev
{
  /// <summary>
  /// Binds one state row. The row number is the state's index in the group's list.
  /// </summary>
  public class Soundboard_GameSyncStateSelect_CellBinding : ListViewCellBinding
  {
    // Delegate action for if a cell is pressed.
    public Action<int> DidPressCellAction;

    public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
      string message = (string)_DataSource.ObjectAtIndexPath(indexPath);
      ListViewDefaultCell defaultCell = (ListViewDefaultCell)cell;
      defaultCell.Title = message;
      defaultCell.BackgroundColor = Color.white;
      defaultCell.SelectedBackgroundColor = Color.gray;

      // Setup a button handler for this cell, which calls the delegate in this binding.
      IndexPath idxPath = indexPath;
      // Cells are rebound when reused, so old handlers are cleared first to keep one press from
      // firing several times.
      defaultCell.CellButton.onClick.RemoveAllListeners();
      defaultCell.CellButton.onClick.AddListener(() => {
        if (DidPressCellAction != null) {
          DidPressCellAction((int)idxPath.Item);
        }
      });
    }

    public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
      ListViewDefaultCell defaultCell = (ListViewDefaultCell)cell;

      // Remove the button handler for this cell.
      defaultCell.CellButton.onClick.RemoveAllListeners();
    }
  }
}
