using Cyvavio.DriveEngine.GameService;

namespace Cyvavio
{
  /// <summary>
  /// Sits between the Lobby and the UI listeners: GameService hands it every lobby update
  /// broadcast by the engine (see TournamentLobbyListener, OpenPlayLobbyListener).
  /// </summary>
  public abstract class LobbyListener
  {
    public abstract void OnLobbyUpdated(GameLobbyData lobby);
  }
}
