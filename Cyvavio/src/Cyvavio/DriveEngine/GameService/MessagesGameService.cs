/*
 * Byte-backed enums for client and host lobby progress, lobby failure and lobby type, game-service
 * events, lobby sync gates and vehicle-select commands. Every one of them starts at zero, so a
 * default value is its first member.
 */
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.DriveEngine.ExternalInterface.PlayerService;

namespace Cyvavio.DriveEngine.GameService
{
	/// <summary>
	/// Several states share names with HostPreGameLobbyState but not numbers: InLobby is 2 here and
	/// 3 there, and Results is 9 here and 10 there, so the two types cannot be converted by value.
	/// </summary>
	public enum ClientLobbyState : byte
	{
		Initial = 0,
		PreLobby,
		InLobby,
		LobbyReady,
		PreGame,
		GameReady,
		InGame,
		GamePrematch,
		GameRunning,
		Results
	}

	public enum GameLobbyFailedReason : byte
	{
		NoReason = 0,
		GameFailed,
		HostDisconnected,
		VehicleDisconnected
	}

	public enum GameLobbyState : byte
	{
		Initial = 0,
		CollectingData,
		Failed,
		Initializing,
		Running,
		Results,
		ReadyForDone,
		Done
	}

	public enum GameLobbyType : byte
	{
		OpenPlay = 0,
		Tournament
	}

	public enum GameServiceEventType : byte
	{
		NoEvent = 0,
		LobbyCreated,
		LobbyDestroyed,
		LobbyJoined,
		ReceivedHostReadyForGameStart,
		ReceivedHostBackToLobby,
	}

	public enum HostPreGameLobbyState : byte
	{
		Initial = 0,
		PlayerSelection,
		GameSelection,
		InLobby,
		WaitReady,
		LobbyReady,
		GameReady,
		InGame,
		GamePrematch,
		GameRunning,
		Results
	}
		
	public enum LobbySyncType : byte
    {
        /// <summary>
        /// Zero, so it is also the default of the type.
        /// </summary>
        WaitForGamepadBeforeCountdown = 0,
        // A ready gate any screen holds until every player is through it (ReadyGate_Component).
        GenericReadyGate = 1,
    }
		
	public enum VehicleSelectCommand : byte
	{
		Assign = 0,
		Connect,
		Disconnect,
		Clear,
	}
}
