/*
 * Fills a scoreboard row from a score entry. It looks up the entry's player in the data source's
 * lobby data, takes the score or lap count, finds a rank from the gamepad holding that player, and
 * hands these to the cell. The data source must be a ScoreboardDataSource_Dev whose GameLobbyData
 * is set.
 */
using UnityEngine;

using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class ScoreboardPlayerCellBinding_Dev : ListViewCellBinding {

  private uint GetScore(ScoreData scoreData) {
    if (scoreData is TimeTrialScoreData) {
      // Time trial entries show completed laps instead of a score.
      return ((TimeTrialScoreData)scoreData).numLaps;
    }
    return scoreData.score;
  }

  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath) {
    GameLobbyData gameLobby = ((ScoreboardDataSource_Dev)_DataSource).GameLobbyData;
    
    GameType gameType = GameType.GetGameType(gameLobby.GameDefinitionId);
    ScoreData scoreData = (ScoreData)_DataSource.ObjectAtIndexPath(indexPath);

    ScoreboardPlayerCell_Dev playerCell = (ScoreboardPlayerCell_Dev)listCell;
    // The data source's Scores setter drops entries without a lobby player, so this lookup finds
    // one.
    GamePlayerData player = gameLobby.FindPlayerByGameId(scoreData.playerId);

    int currentRank = 0;
    foreach (var item in Cyvavio.ApplicationServices.GameService.Gamepads) {
      Cyvavio.DriveEngine.Gamepad gamepad = item.Value;
      if (gamepad.Player.GamePlayerId == player.GamePlayerId) {
        // Gamepad ranks start at 0, so rank 0 shows as 1; with no matching gamepad the rank stays
        // 0.
        currentRank = (int)gamepad.Rank+1;
      }
    }

    playerCell.SetGamePlayerData(((ScoreboardDataSource_Dev)_DataSource).ScoreName, GetScore(scoreData), currentRank, player, gameType);
  }
}
