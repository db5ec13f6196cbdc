/*
 * Fills an avatar selection cell from the data source. The character at the index path is posed on
 * the cell's paper doll with all gear hidden, and the cell is marked selected when its Id equals
 * profileAvatar's character. The cell also gets a click listener that raises DidSelectItemCell.
 * Unbinding removes the cell button's listeners, so on a reused cell each bind must be followed by
 * an unbind or clicks would raise the event once per stacked listener.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.Core.UI;


public class AvatarSelectCellBinding : ListViewCellBinding {
  /// <summary>
  /// Receives the untyped item and its index path when a cell is clicked; it may have no
  /// subscribers, which is why the listener checks for null before raising it.
  /// </summary>
  public event System.Action<System.Object, IndexPath> DidSelectItemCell;
  public AvatarPaperDoll profileAvatar;
  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath) {
    System.Object selectedCharacter = _DataSource.ObjectAtIndexPath(indexPath);
    // A null item is logged, and the cell is left unconfigured and without a click listener.
    if (selectedCharacter == null){
      DAS.Error("AvatarSelectCellBinding.OnBindListViewCell", "Failed to get character at index.  Item is null.");
      return;
    }
    AvatarCharacter character = ( AvatarCharacter)selectedCharacter;
    AvatarSelectCell cell = listCell as AvatarSelectCell;
    cell.paperDoll.ConfigureCharacter(character);
    cell.paperDoll.HideAllGear();

    // A cell is marked as selected only when its character matches the profile avatar, and
    // cleared otherwise.
    cell.SetIsSelected( character.Id == profileAvatar.character );

    IndexPath indexPathRef = indexPath;
    cell.cellButton.onClick.AddListener(() =>
    {
      if (DidSelectItemCell != null)
      {
        DidSelectItemCell(selectedCharacter, indexPathRef);
      }
    });
  }

  public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath){
    AvatarSelectCell cell = listCell as AvatarSelectCell;
    cell.cellButton.onClick.RemoveAllListeners();
  }
}
