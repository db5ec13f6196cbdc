/*
 * Binds playback file names to list rows and raises static events when a row is selected or
 * deleted. Each bind adds click listeners carrying that row's index path, and each unbind removes
 * them. Bind and unbind must pair up, or a single click fires an event more than once.
 */
using System;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class PlaybackListCellBinding : ListViewCellBinding {

  /// <summary>
  /// Static, so every subscriber hears clicks from all cells of every list using this binding.
  /// </summary>
  public static event Action<IndexPath> OnRowSelected;
  public static event Action<IndexPath> OnRowDeleted;

  public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath) {
    DAS.Debug("PlaybackListCellBinding", "OnBindListViewCell");

    // The data source must hold strings and the cell must be a PlaybackListViewCell, or these
    // casts throw.
    string data = (string)_DataSource.ObjectAtIndexPath(indexPath);

    PlaybackListViewCell playbackCell = (PlaybackListViewCell)cell;

    playbackCell.PlaybackText.text = data;

    // Captured by both listeners so each click reports the row this cell was bound to.
    var localIndexPath = indexPath;

    playbackCell.CellButton.onClick.AddListener(() => {
      DAS.Debug("PlaybackListCellBinding", "CellButton.onClick");
      if (OnRowSelected != null) {
        OnRowSelected(localIndexPath);
      }
      else {
        DAS.Debug("ListView", "OnRowSelected NULL");
      }
    });

    playbackCell.DeleteButton.onClick.AddListener(() => {
      DAS.Debug("PlaybackListCellBinding", "DeleteButton.onClick");
      if (OnRowDeleted != null) {
        OnRowDeleted(localIndexPath);
      }
    });

  }

  public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath) {
    PlaybackListViewCell playbackCell = cell as PlaybackListViewCell;
    // Removes every listener on both buttons, including any added elsewhere.
    playbackCell.CellButton.onClick.RemoveAllListeners();
    playbackCell.DeleteButton.onClick.RemoveAllListeners();
  }

}
