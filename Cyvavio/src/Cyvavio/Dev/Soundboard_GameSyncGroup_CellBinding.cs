using System;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;

namespace Cyvavio.Dev
{
  /// <summary>
  /// Binds one game sync group row. It must be used with a Soundboard_GameSyncGroup_DataSource.
  /// </summary>
  public class Soundboard_GameSyncGroup_CellBinding : ListViewCellBinding
  {
    // Delegate action for if a cell is pressed.
    public Action<string, int> DidPressCellAction;

    public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
      Soundboard_GameSyncGroup_DataSource dataSource = _DataSource as Soundboard_GameSyncGroup_DataSource;
      string message = (string)dataSource.ObjectAtIndexPath(indexPath);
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
          string groupName = dataSource.GetGameGroupNameAtIndexPath(idxPath);
          // The press passes the group's currently chosen state index, not the row number.
          int currState = dataSource.GetStateIdxForGameSyncGroup(groupName);
          DidPressCellAction(groupName, currState);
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
