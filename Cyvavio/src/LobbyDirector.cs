/*
 * Creates, rebuilds and tears down the scene context's Lobby in step with view navigation.
 * Initialize subscribes HandleTransitionStarted to the navigation controller. On each transition a
 * pending OverrideAction takes priority and is used up once. Otherwise the destination's
 * LobbyComponent enter action for the direction runs, and the source's leave action runs only when
 * no enter action was run. ExecuteLobbyAction turns each action into calls on the Lobby, and every
 * create action first destroys the current game.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using static Cyvavio.ApplicationServices;
using Cyvavio.Audio;
using Cyvavio.DriveEngine;
using Cyvavio.MatchService;
using Cyvavio.UI;
using Cyvavio.DriveEngine.EmotionService;

public class LobbyDirector : IGameDirector
{
	/// <summary>
	/// Any value other than None runs in place of the component-driven actions on the next
	/// transition and is then reset to None.
	/// </summary>
	public LobbyComponent.LobbyAction OverrideAction = LobbyComponent.LobbyAction.None;

	public LobbyDirector()
	{
	}
	
	/*
	 * IGameDirector Methods
	 */
	public void Initialize()
	{
		GameManager.NavigationController.OnTransitionStarted += HandleTransitionStarted;
	}
	
	public void HandleTransitionStarted(ViewController src, ViewController dest, NavigationDirection dir)
	{
		if( OverrideAction != LobbyComponent.LobbyAction.None )
		{
			ExecuteLobbyAction( OverrideAction );
			OverrideAction = LobbyComponent.LobbyAction.None;
			return;
		}

		// LOBBY ACTIONS WHEN ENTERING/EXITING LOBBY CONTEXT VIEWCONTROLLERS
		bool lobbyActionCalled = false;
		// dest is used without a null check, so every transition must supply a destination.
		LobbyComponent lobbyComponentDest = dest.GetComponent<LobbyComponent>();
		if( lobbyComponentDest ) 
		{
			LobbyComponent.LobbyAction lobbyActionDest = GetLobbyEnterForDirection(lobbyComponentDest, dir);
			if( lobbyActionDest != LobbyComponent.LobbyAction.None )
			{
				lobbyActionCalled = true;
				ExecuteLobbyAction( lobbyActionDest );
			}
		}

		// Don't actuate destroy if we also have to create during this transition
		if( !lobbyActionCalled && src ) 
		{
			LobbyComponent lobbyComponentSrc = src.GetComponent<LobbyComponent>();
			if( lobbyComponentSrc ) 
			{
				LobbyComponent.LobbyAction lobbyActionSrc = GetLobbyLeaveForDirection(lobbyComponentSrc, dir);
				// Unlike the enter path, the leave action runs even when it is None, which
				// ExecuteLobbyAction treats as a no-op.
				ExecuteLobbyAction( lobbyActionSrc );
			}
		}
	}
	
	void ExecuteLobbyAction(LobbyComponent.LobbyAction action)
	{
		Lobby lobby = SceneDirector.Instance.Context.Lobby;
		// A new Match is built on every call, but only the Rematch case reads it, for IsHost and
		// IsTournament.
		global::Cyvavio.MatchService.Match matchService = new global::Cyvavio.MatchService.Match();
		switch( action )
		{
		case LobbyComponent.LobbyAction.CreateLobby:
			DAS.Debug("SceneDirector", "GameModeSelect_VC_OD create host game");
			// Each create case calls DestroyGame first, so the new host, tournament or client game
			// replaces whatever game the Lobby held.
			lobby.DestroyGame();
			lobby.CreateHostGame();
			lobby.SetPrototypeVehicleLineupEnabled(true);
			break;
		case LobbyComponent.LobbyAction.CreateTournamentLobby:
			DAS.Debug("SceneDirector", "MissionSelect_VC_OD create host game");
			lobby.DestroyGame();
			lobby.CreateTournamentGame();
			lobby.SetPrototypeVehicleLineupEnabled(true);
			break;
		case LobbyComponent.LobbyAction.CreateClientLobby:
			lobby.DestroyGame();
			lobby.CreateClientGame();
			// Only the client path sets the game service's client state, to PreLobby.
			Cyvavio.ApplicationServices.GameService.SetClientState(Cyvavio.DriveEngine.GameService.ClientLobbyState.PreLobby);
			break;
		case LobbyComponent.LobbyAction.DestroyLobby:
			{
				lobby.DestroyGame();
			}
			break;
		case LobbyComponent.LobbyAction.Rematch:
			{
				lobby.Rematch();
				// After a rematch, AI entries are removed only when this side is host of a
				// tournament match.
				if(matchService.IsHost && matchService.IsTournament)
				{
					lobby.RemoveAllAI();
				}
			}
			break;
		case LobbyComponent.LobbyAction.None:
			break;
		}
	}
	
	private LobbyComponent.LobbyAction GetLobbyEnterForDirection( LobbyComponent component, NavigationDirection dir )
	{
		// Every direction other than Forward reads the Backward fields; for example, a backward
		// move onto a view returns its BackwardEnter.
		return dir == NavigationDirection.Forward ? component.ForwardEnter : component.BackwardEnter;
	}
	
	private LobbyComponent.LobbyAction GetLobbyLeaveForDirection( LobbyComponent component, NavigationDirection dir )
	{
		return dir == NavigationDirection.Forward ? component.ForwardLeave : component.BackwardLeave;
	}
}
