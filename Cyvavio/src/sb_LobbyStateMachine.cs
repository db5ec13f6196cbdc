/*
 * Keeps the lobby in step with navigation. Initialize caches the scene's lobby and a request
 * session. On every transition start, going home tears the game down, and entering the host screen
 * creates a host game unless one is already running. Any other screen stops guest scanning and
 * marks the host game ready. After each transition the session is ended and replaced.
 */
using Cyvavio.Core.UI.Navigation;
using static Cyvavio.RequestService.Request;

public static class sb_LobbyStateMachine
{
	private static Lobby lobby;
	public static RequestSession Session;

	public static void Initialize( NavigationController controller )
	{
		lobby = SceneDirector.Instance.Context.Lobby;
		Session = new RequestSession( null );
		controller.OnTransitionStarted += HandleTransition;
	}

	static void HandleTransition( ViewController src, ViewController dest, NavigationDirection dir )
	{
		if( dest.GetType() == typeof( sb_Home_ViewController ) )
		{
			lobby.DestroyGame();

			if( Cyvavio.ApplicationServices.PlayerService.isLocalPlayerHost() )
			{
				Cyvavio.ApplicationServices.PlayerService.SendStopScaningForGuests();
			}
		}
		else if( dest.GetType() == typeof( sb_Host_ViewController ) )
		{
			// Reentering the host screen while already in host mode keeps the existing game.
			if( lobby.Mode != Lobby.LobbyMode.Host )
			{
				lobby.DestroyGame();
				lobby.CreateHostGame();
				lobby.SetPrototypeVehicleLineupEnabled( true );
			}
		}
		else
		{
			if( Cyvavio.ApplicationServices.PlayerService.isLocalPlayerHost() )
			{
				Cyvavio.ApplicationServices.PlayerService.SendStopScaningForGuests();
				Cyvavio.ApplicationServices.GameService.SetHostState( Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.GameReady );
			}
		}

		if( Session != null )
		{
			Session.EndSession();
			Session = new RequestSession( null );
		}
	}
}
