/*
 * Binds a cell by taking the player at the index path and passing it, along with the current lobby
 * data and the data source's game type, to ResultsPlayerSlotCell.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class ResultsPlayerSlotCellBinding : ListViewCellBinding {
  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath) {
    var gameType = ((ResultsPlayerSlotDataSource)_DataSource).GameType;
    
    var data = (GamePlayerData)_DataSource.ObjectAtIndexPath(indexPath);
    var castedCell = (ResultsPlayerSlotCell)listCell;
    castedCell.SetGamePlayerData(Context.Lobby.LobbyData, data, gameType);
  }
}
