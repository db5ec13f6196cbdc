/*
 * Fills one scoreboard cell by reading the score entry for the row, finding its player in the
 * lobby data, and highlighting the row if it belongs to the local player.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class ScoreboardPlayerCellBinding : Cyvavio.Core.UI.ListViewCellBinding
{
  // Handles extracting data from the ScoreData.
  private uint GetScore(ScoreData scoreData)
  {
    if (scoreData is TimeTrialScoreData)
    {
      return ((TimeTrialScoreData)scoreData).numLaps;
    }
    return scoreData.score;
  }

  public override void OnBindListViewCell(Cyvavio.Core.UI.ListViewCell listCell, Cyvavio.UI.IndexPath indexPath)
  {
    // Requires the data source to be a ScoreboardPlayerDataSource with GameLobbyData already set.
    ScoreboardPlayerDataSource dataSource = _DataSource as ScoreboardPlayerDataSource;
    GameLobbyData gameData = dataSource.GameLobbyData;

    // Pull the info needed for the cell
    GameType gameType = GameType.GetGameType(gameData.GameDefinitionId);
    ScoreData scoreData = ((ScoreData)_DataSource.ObjectAtIndexPath(indexPath));
    ScoreboardPlayerCell cell = ((ScoreboardPlayerCell)listCell);
    GamePlayerData gamePlayerData = gameData.FindPlayerByGameId(scoreData.playerId);

    cell.SetGamePlayerData(GetScore(scoreData), gamePlayerData, gameType);

    // Setting the highlight in both branches matters, because a reused cell could otherwise keep
    // the highlight from an earlier row.
    if (gamePlayerData.GamePlayerId == gameData.LocalPlayer.GamePlayerId)
    {
      cell.ShowHighlight(true);
    }
    else
    {
      cell.ShowHighlight(false);
    }
  }
}
