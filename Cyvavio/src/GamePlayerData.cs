/*
 * Holds one player's slot record for a game: the linked vehicle, connection and battery state,
 * lobby state, team and result. The role queries look the player up by GamePlayerId in the
 * application's player service, so they depend on that id being registered there, and Gamepad
 * indexes the game service's gamepads by the same id.
 */
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.DriveEngine.NetworkService;
using Cyvavio.Models;


public class GamePlayerData
{
    /// <summary>
    /// Marker id for a slot with no player; GamePlayerIdInvalid is set to the same value.
    /// </summary>
    public static byte NO_PLAYER_ID = 254;
    public static byte GamePlayerIdInvalid = NO_PLAYER_ID;
    
    public Gamepad Gamepad
    {
        get { return Cyvavio.ApplicationServices.GameService.Gamepads[this.GamePlayerId]; }
    }
    
    public bool EmptySlot;
    public ulong VehicleConnectionUUID;
    public Cyvavio.ConnectionState ConnectionState;
    public Cyvavio.BatteryState BatteryState;
    public byte GamePlayerId;
    public byte SlotId;
    public Vehicle Vehicle;
    public GamePlayerResultData Result;
    public ClientLobbyState ClientLobbyState;
    public ConnectionType ConnectionType;
    public Team PlayerTeam;
    public bool IsDisconnected;

    public bool IsVehicleOwner(Vehicle vehicle)
    {
        if (this.Vehicle == null || vehicle == null)
        {
            return false;
        }
        // Either the bound vehicle's UuId or VehicleConnectionUUID may match, but only after a
        // Vehicle is bound, because a null Vehicle returns false above.
        return this.Vehicle.UuId == vehicle.UuId || this.VehicleConnectionUUID == vehicle.UuId;
    }
    
    public bool IsCommander()
    {
        return !(null == this.GetCommander());
    }

    public bool IsDrone()
    {
        PlayerData player = Cyvavio.ApplicationServices.PlayerService.GetPlayer(this.GamePlayerId);
        // A player the service doesn't know counts as not a drone.
        return player != null ? player.IsDrone() : false;
    }

    public bool IsRemote()
    {
        return !Cyvavio.ApplicationServices.PlayerService.isLocalPlayer(this.GamePlayerId);
    }

    public CommanderType GetCommander()
    {
        // Stays null when the player service has no entry for GamePlayerId, and IsCommander reads
        // a null as not a commander.
        CommanderType commanderType = null;
        
        PlayerData player = Cyvavio.ApplicationServices.PlayerService.GetPlayer(this.GamePlayerId);
        if (player != null)
        {
            commanderType = CommanderType.GetCommanderType(player.CommanderId);
        }

        return commanderType;
    }

    public bool IsHost()
    {
        return Cyvavio.ApplicationServices.PlayerService.isHost(this.GamePlayerId);
    }
    
    public bool IsReadyToStartGame()
    {
        // Only LobbyReady, GameReady and InGame count as ready, and any value not listed falls to
        // false.
        switch (ClientLobbyState)
        {
            case ClientLobbyState.Initial:
                return false;
            case ClientLobbyState.PreLobby:
                return false;
            case ClientLobbyState.InLobby:
                return false;
            case ClientLobbyState.LobbyReady:
                return true;
            case ClientLobbyState.GameReady:
                return true;
            case ClientLobbyState.InGame:
                return true;
            default:
                return false;
        }
    }

    /// <summary>A copy of this record (the results keep one, so later lobby updates leave it as it was).</summary>
    public object Clone()
    {
        // A shallow copy, so the Vehicle reference is shared with the copy rather than duplicated.
        return MemberwiseClone();
    }
}
