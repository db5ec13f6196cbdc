using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameParameter;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// Snapshot of a finished match for the results screens.
/// </summary>
public class ResultData {

  public static ResultData LastGameResults;
  public uint GameDefinitionId;

  public List<ResultPlayerData> ResultPlayers = new List<ResultPlayerData>();
  public ResultPlayerData LocalResultPlayer;

  /// <summary>
  /// Returns false and leaves LastGameResults untouched when the lobby has no lobby data.
  /// </summary>
  public static bool SetResultData(Lobby lobby) {
    // if there is a lobby that exists, and it's lobby data was set, populate the game data
    ResultData results = new ResultData();
    if (lobby.LobbyData != null) {
      // moved off lobby data so results screen always gets rank points and score.
      List<GamePlayerData> playerData = ApplicationServices.GameService.CurrentLobbyData.GetRankedPlayerData().Where(data => !data.IsDrone()).ToList();

      results.GameDefinitionId = ApplicationServices.GameService.CurrentLobbyData.GameDefinitionId;
      for (int i = 0; i < playerData.Count; i++) {
        ResultPlayerData currentResData = new ResultPlayerData();
        currentResData.GamePlayerId = playerData [i].GamePlayerId;
        currentResData.Name = ApplicationServices.PlayerService.GetPlayerName(playerData [i].GamePlayerId);
        currentResData.TeamId = playerData [i].PlayerTeam.TeamId;
        // Player and profile data are cloned so later lobby changes do not alter the stored
        // results.
        currentResData.GamePlayer = (GamePlayerData)playerData [i].Clone();
        currentResData.Rank = ScoreHelper.GetResultRank(lobby.LobbyData, playerData [i]);
        currentResData.DummySlot = false;
        currentResData.PlayerData = (PlayerData)ApplicationServices.PlayerService.GetPlayer(playerData [i].GamePlayerId).Clone();

        results.ResultPlayers.Add(currentResData);
        // LocalResultPlayer stays null if the local player is not among the listed players.
        if (currentResData.GamePlayerId == lobby.LocalPlayer.GamePlayerId) {
          results.LocalResultPlayer = currentResData;
        }
      }

      // Store our game results for reference when clicking along the results page
      LastGameResults = results;

      // Say everything's proper
      return true;
    }
    return false;
  }

  /// <summary>
  /// Placeholder row with no player data, marked by DummySlot.
  /// </summary>
  public ResultPlayerData GenerateDummySlot() {
    ResultPlayerData tmp = new ResultPlayerData();
    tmp.DummySlot = true;
    return tmp;
  }
}
