/*
 * Shows one scoreboard row: rank, player name, score label, score and team.
 */
using UnityEngine;
using UnityEngine.UI;

using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class ScoreboardPlayerCell_Dev : ListViewCell {

  [SerializeField]
  private Text PlayerRankText;
  [SerializeField]
  private Text PlayerNameText;
  [SerializeField]
  private Text ScoreNameText;
  [SerializeField]
  private Text PlayerScoreText;
  [SerializeField]
  private Text PlayerTeamText;
  
  public void SetGamePlayerData(string scoreName, uint score, int rank, GamePlayerData player, GameType gameType) {
    // The name comes from PlayerService by player id, not from the lobby data.
    PlayerNameText.text = Cyvavio.ApplicationServices.PlayerService.GetPlayerName(player.GamePlayerId);
    // Cast to int first, so a score of 4294967295 prints as -1.
    PlayerScoreText.text = ((int)score).ToString();
    PlayerRankText.text = rank.ToString();
    ScoreNameText.text = scoreName;
    // The team is always shown as "N/A".
    PlayerTeamText.text = "N/A";
  }
}
