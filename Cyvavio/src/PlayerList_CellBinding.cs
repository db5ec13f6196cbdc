/*
 * Binds player list cells to GamePlayerData from the data source. When a cell's button is clicked,
 * raises DidSelectJoinedPlayerCell with that player and index path.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.AudioMetaData;

public class PlayerList_CellBinding : ListViewCellBinding {

  public event Action<GamePlayerData, IndexPath> DidSelectJoinedPlayerCell;

  public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath) {
    GamePlayerData playerData = (GamePlayerData)_DataSource.ObjectAtIndexPath(indexPath);

    PlayerList_ListViewCell playerListViewCell = (PlayerList_ListViewCell)cell;
    playerListViewCell.SetPlayerData(playerData);

    IndexPath indexPathRef = indexPath; // to avoid having an ref to this function when callback us called.
    playerListViewCell.CellButton.onClick.AddListener(() => {
      if (DidSelectJoinedPlayerCell != null) {
        DidSelectJoinedPlayerCell(playerData, indexPathRef);
      }
    });
  }

  public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath) {
    PlayerList_ListViewCell playerCell = cell as PlayerList_ListViewCell;
    // Cells are reused and binding adds a listener each time, so removing listeners here keeps a
    // rebound cell from also firing its previous player's handler.
    playerCell.CellButton.onClick.RemoveAllListeners();
  }
}
