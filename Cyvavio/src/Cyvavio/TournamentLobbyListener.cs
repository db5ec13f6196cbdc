/*
 * On each lobby update, puts non-commander players on team 0 and commander players on team 1,
 * requesting a change only for players on the other team.
 */
using Cyvavio.DriveEngine.GameService;

namespace Cyvavio
{
  public class TournamentLobbyListener : LobbyListener
  {
    public TournamentLobbyListener()
    {
    }
     
    public override void OnLobbyUpdated(GameLobbyData lobby)
    {
      foreach (GamePlayerData player in lobby.SlotPlayers.Values)
      {
        // A player already on the right team falls through both branches, so an update sends no
        // request for them.
        if (!player.IsCommander() && player.PlayerTeam.TeamId != 0)
        {
          DAS.Info("TournamentLobbyListener.OnLobbyUpdated", "Setting human player " + player.GamePlayerId + " to team 0");
          ApplicationServices.GameService.ChangePlayerTeamAssignment(player.GamePlayerId, 0);
        }
        else if (player.IsCommander() && player.PlayerTeam.TeamId != 1)
        {
          DAS.Info("TournamentLobbyListener.OnLobbyUpdated", "Setting AI player " + player.GamePlayerId + " to team 1");
          ApplicationServices.GameService.ChangePlayerTeamAssignment(player.GamePlayerId, 1);
        }
      }
      
    }
  }
}
