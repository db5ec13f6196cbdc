/*
 * Binding leaves a daily avatar cell untouched; unbinding strips every click listener from the
 * cell's button, so a reused cell keeps no handler from its previous item.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Core.UI;

public class AvatarDailyListCellBinding : ListViewCellBinding {
  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath) {
    
  }

  public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath){
    AvatarDailyListCell cell = listCell as AvatarDailyListCell;
    cell.cellButton.onClick.RemoveAllListeners();
  }
}
