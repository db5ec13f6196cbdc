/*
 * Collapses teams on each update of a non-tournament lobby that has team selection: players on
 * team 2 move to team 0, and players on team 3 or above move to team 1.
 */
using Cyvavio.DriveEngine.GameService;

namespace Cyvavio
{
  public class OpenPlayLobbyListener : LobbyListener
  {
    public OpenPlayLobbyListener()
    {
    }

    public override void OnLobbyUpdated(GameLobbyData lobby)
    {
      if(lobby.IsTeamSelectionEnabled && lobby.LobbyType != DriveEngine.GameService.GameLobbyType.Tournament)
      {
        foreach (GamePlayerData player in lobby.SlotPlayers.Values)
        {
          // Players already on team 0 or 1 get no call, so repeat updates after the move change
          // nothing.
          if(player.PlayerTeam.TeamId == 2)
          {
            DAS.Info("OpenPlayLobbyListener.OnLobbyUpdated", "Setting player " + player.GamePlayerId + " to team 0");
            ApplicationServices.GameService.ChangePlayerTeamAssignment(player.GamePlayerId, 0);
          }
          else if (player.PlayerTeam.TeamId >= 3)
          {
            DAS.Info("OpenPlayLobbyListener.OnLobbyUpdated", "Setting player " + player.GamePlayerId + " to team 1");
            ApplicationServices.GameService.ChangePlayerTeamAssignment(player.GamePlayerId, 1);
          }
        }
      }
    }
  }
}
