/*
 * Wraps the live game and player services in small view objects for match screens. Match keeps
 * almost no state of its own. Each property reads ApplicationServices.GameService, PlayerService
 * or the SceneDirector lobby at the moment it is called, so results follow lobby updates, and
 * every Slot, Player or Vehicle it returns is newly built. Vehicle classifies a vehicle by a model
 * byte taken from its UUID, checked against fixed id tables. Player looks up a client's connection
 * state by id. Only the reward data and the training flag are stored on a Match instance.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.Core;
using Cyvavio.DriveEngine.ExternalInterface.PlayerService;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.Models;
using BaseStation;
using UnityEngine;

namespace Cyvavio.MatchService
{
  /// <summary>
  /// Holds only the 64-bit UUID; every other answer is derived from it or read from the lobby on
  /// demand.
  /// </summary>
  public class Vehicle
  {
    private ulong _VehicleID;
    public Vehicle(ulong vehicleId)
    {
      _VehicleID = vehicleId;
    }
    
    public static byte[] DriveTypeIds
    {
      get { return _DriveTypeIds; }
    }

    public static byte[] OverDriveTypeIds
    {
      get { return _OverDriveTypeIds; }
    }

    public static byte[] TruckTypeIds
    {
      get { return _TruckTypeIds; }
    }

    public static byte[] FoxTrotTypeIds
    {
      get { return _FoxtrotTypeIds; }
    }

    /// <summary>
    /// Finds the lobby slot holding this UUID through a fresh Match, then reads the connection
    /// state of the lobby entry with that slot id.
    /// </summary>
    public Cyvavio.ConnectionState ConnectionState
    {
      get
      {
        var match = new Match();
        var slot = match.Slots.FirstOrDefault(sl => sl.VehicleUUID == _VehicleID);
        var data = ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Where(sl => sl.Value.SlotId == slot.SlotID).First().Value;
        return data.Vehicle.ConnectionState;
      }
    }
    
    /// <summary>
    /// The model byte is bits 32 to 39 of the UUID, since the shift binds tighter than the mask;
    /// for UUID 0x0000001200000001 the shift gives 0x12 and the mask keeps 0x12.
    /// </summary>
    public byte TypeId
    {
      get { return (byte)(_VehicleID >> 32 & 0xFF); }
    }

    public bool IsCar
    {
      get { return IsDrive || IsOverDrive; }
    }

    public ulong UUID
    {
      get { return _VehicleID; }
    }

    public bool IsDrive
    {
      get { return GetIsDrive(TypeId); }
    }

    public bool IsOverDrive
    {
      get { return GetIsOverDrive(TypeId); }
    }

    public bool IsTruck
    {
      get { return GetIsTruck(TypeId); }
    }

    public static bool GetIsDrive(byte typeId)
    {
      return _DriveTypeIds.Contains(typeId);
    }

    public static bool GetIsOverDrive(byte typeId)
    {
      return _OverDriveTypeIds.Contains(typeId);
    }

    public static bool GetIsTruck(byte typeId)
    {
      return _TruckTypeIds.Contains(typeId);
    }
    
    public static bool GetIsFoxtTrot(byte typeId)
    {
      return _FoxtrotTypeIds.Contains(typeId);
    }

    /// <summary>
    /// Combines the matching categories with bitwise OR, so one model can carry several: a drive id
    /// yields Drive | Car, an overdrive id OverDrive | Car, a truck id only Truck, and an id in no
    /// table None. Foxtrot membership is not part of the result.
    /// </summary>
    public VehicleType ModelType
    {
      get
      {
        VehicleType driveType = (IsDrive ? VehicleType.Drive : VehicleType.None);
        VehicleType overDriveType = (IsOverDrive ? VehicleType.OverDrive : VehicleType.None);
        VehicleType truckType = (IsTruck ? VehicleType.Truck : VehicleType.None);
        VehicleType isCarType = (IsCar ? VehicleType.Car : VehicleType.None);

        return driveType | overDriveType | truckType | isCarType;
      }
    }

    private static readonly byte[] _DriveTypeIds = new byte[] {
      VehiclePool.MODEL_ID_KOURAI,
      VehiclePool.MODEL_ID_BOSON,
      VehiclePool.MODEL_ID_RHO,
      VehiclePool.MODEL_ID_KATAL,
      VehiclePool.MODEL_ID_CORAX,
      VehiclePool.MODEL_ID_HADION,
      VehiclePool.MODEL_ID_SPEKTRIX
    };
    private static readonly byte[] _OverDriveTypeIds = new byte[] {
      VehiclePool.MODEL_ID_GROUNDSHOCK,
      VehiclePool.MODEL_ID_SKULL,
      VehiclePool.MODEL_ID_THERMO,
      VehiclePool.MODEL_ID_NUKE,
      VehiclePool.MODEL_ID_GUARDIAN,
      VehiclePool.MODEL_ID_BIGBANG,
      VehiclePool.MODEL_ID_MAMMOTH,
      VehiclePool.MODEL_ID_DYNAMO,
      VehiclePool.MODEL_ID_NUKE_PHANTOM
    };
    private static readonly byte[] _TruckTypeIds = new byte[] { VehiclePool.MODEL_ID_FREEWHEEL, VehiclePool.MODEL_ID_X52, VehiclePool.MODEL_ID_X52ICE };
    /// <summary>
    /// Both foxtrot ids also appear in the overdrive table, so a foxtrot model reports IsOverDrive
    /// and IsCar as well.
    /// </summary>
    private static readonly byte[] _FoxtrotTypeIds = new byte[] { VehiclePool.MODEL_ID_MAMMOTH, VehiclePool.MODEL_ID_DYNAMO };
  }

  public class Player
  {
    private byte _ClientID;
    public Player(byte clientId)
    {
      _ClientID = clientId;
    }
    
    /// <summary>
    /// Looks the client up with the dictionary indexer, which throws if the id is absent, then
    /// converts the state to this ConnectionState by enum name, so Enum.Parse throws if a name has
    /// no counterpart.
    /// </summary>
    public ConnectionState State
    {
      get
      {
        var state = ApplicationServices.PlayerService.GetPlayerDataDict()[_ClientID].ConnectionState;
        return (ConnectionState) System.Enum.Parse(typeof(ConnectionState), state.ToString());
      }
    }
  }
  
  public class Match
  {
    
    public Match()
    {
    }

    private ResultsRewardData _RewardData;
    private bool _IsTrainingMatch;

    /// <summary>
    /// Maps the previous Gen1 track code to a resource path; any code other than the three listed
    /// returns null.
    /// </summary>
    public string PreviousGen1TrackImageKey
    {
      get
      {
        Gen1TrackCode trackCode = ApplicationServices.GameService.PreviousGen1TrackCode;
        string path = null;

        switch (trackCode)
        {
          case Gen1TrackCode.Oval:
            path = "Tracks/Gen1_Track01";
            break;
          case Gen1TrackCode.Bottleneck:
            path = "Tracks/Gen1_Track02";
            break;
          case Gen1TrackCode.CrossRoads:
            path = "Tracks/Gen1_Track03";
            break;
        }

        return path;
      }
    }

    public uint GameModeID
    {
      get
      {
        if (ApplicationServices.GameService.CurrentLobbyData != null)
        {
          return ApplicationServices.GameService.CurrentLobbyData.GameDefinitionId;
        }
        return 0;
      }
    }

    public bool CanSkipScan
    {
      get { return ApplicationServices.GameService.PreviousTrackAvailable; }
    }
    
    public bool IsReady
    {
      get
      {
        GameLobbyData lobby = ApplicationServices.GameService.CurrentLobbyData;
        return lobby != null && lobby.IsGameReadyToStart();
      }
    }
    
    /// <summary>
    /// An empty slot list, as with no lobby, counts as ready; otherwise each slot's vehicle must be
    /// found, match current firmware and not be updating.
    /// </summary>
    public bool VehiclesFirmwareReady
    {
      get
      {
        foreach (Slot slot in Slots)
        {
          Cyvavio.Models.Vehicle v = Cyvavio.Models.Vehicle.VehicleForUuId(slot.VehicleUUID);

          if (v == null || !v.IsCompatibleWithCurrentFirmware() || v.FirmwareUpdating)
          {
            return false;
          }
        }
        return true;
      }
    }

    /// <summary>
    /// Returns false as soon as one slot has a vehicle connection UUID of 0, the LowBattery flag
    /// set, or a state other than Connected; an empty slot list returns true.
    /// </summary>
    public bool VehiclesReadyForMatch
    {
      get
      {
        foreach (Slot slot in Slots)
        {
          var data = slot.GamePlayerData;

          bool isLowBattery = ((data.BatteryState & Cyvavio.BatteryState.LowBattery) != 0);
          bool isVehicleConnected = data.VehicleConnectionUUID == 0;
          bool isConnected = data.ConnectionState != Cyvavio.ConnectionState.Connected;

          if (isVehicleConnected || isLowBattery || isConnected)
          {
            return false;
          }
        }
        return true;
      }
    }

    public bool LobbyExists
    {
      get { return SceneDirector.Instance.Context.Lobby.DoesLobbyExist; }
    }

    public List<Player> Players
    {
      get
      {
        return ApplicationServices.PlayerService.GetPlayerDataDict().Values.Select(p => new Player(p.GamePlayerId)).ToList();
      }
    }
    
    /// <summary>
    /// Builds one Slot per lobby entry and orders them with SlotComparer; returns an empty list
    /// when there is no lobby.
    /// </summary>
    public List<Slot> Slots
    {
      get
      {
        if (ApplicationServices.GameService.CurrentLobbyData != null)
        {
          var list = ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Select(g => new Slot(g.Value.SlotId)).ToList();
          list.Sort(new SlotComparer());
          return list;
        }
        return new List<Slot>();
      }
    }

    /// <summary>
    /// Uses First, so it throws when no lobby entry reports IsHost.
    /// </summary>
    public Slot Host
    {
      get
      {
        var slot = ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.First(g => g.Value.IsHost()).Value.SlotId;
        return new Slot(slot);
      }
    }
    
    public bool IsTournament
    {
      get { return SceneDirector.Instance.Context.Lobby.IsTournamentGame; }
    }

    public bool IsOpenPlay
    {
      get { return !SceneDirector.Instance.Context.Lobby.IsTournamentGame; }
    }
    
    public bool IsTraining
    {
      get { return _IsTrainingMatch; }
      set { _IsTrainingMatch = value; }
    }

    public bool IsHost
    {
      get
      {
        GamePlayerData localSlot = SceneDirector.Instance.Context.Lobby.LocalPlayer;
        return localSlot != null && localSlot.IsHost();
      }
    }

    public bool IsTeamsEnabled
    {
      get { return ApplicationServices.GameService.CurrentLobbyData.IsTeamSelectionEnabled; }
    }
    
    /// <summary>
    /// True when any player slot other than the local one exists; LocalSlot is re-read from the
    /// lobby for each slot checked.
    /// </summary>
    public bool HasRemotePlayers
    {
      get { return Slots.Any(s => s.IsPlayer && s.SlotID != LocalSlot.SlotID); }
    }
    
    /// <summary>
    /// Matches the lobby entry by the local player's GamePlayerId; First throws if the local player
    /// has no entry.
    /// </summary>
    public Slot LocalSlot
    {
      get
      {
        var slot = ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.First(s => s.Value.GamePlayerId == ApplicationServices.PlayerService.LocalPlayer.GamePlayerId).Value.SlotId;
        return new Slot(slot);
      }
    }

    /// <summary>
    /// Logs each slot key and whether the lobby's local player is null. It is true only when a
    /// lobby exists and its local player's SlotId differs from Slot.InvalidID.
    /// </summary>
    public bool IsInLobby
    {
      get
      {
        if (ApplicationServices.GameService.CurrentLobbyData != null)
        {
          foreach (var slotId in ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Keys)
          {
            Debug.LogWarning("slot player: " + slotId);
          }
          Debug.LogWarning("Localplayer is null... " + (ApplicationServices.GameService.CurrentLobbyData.LocalPlayer == null));
        }
        return ApplicationServices.GameService.CurrentLobbyData != null && ApplicationServices.GameService.CurrentLobbyData.LocalPlayer.SlotId != Slot.InvalidID;
      }
    }
    
    public ResultsRewardData RewardData
    {
      get
      {
        if (_RewardData != null)
        {
          return _RewardData;
        }
        else
        {
          return null;
        }
      }
      set
      {
        _RewardData = value;
      }
    }

    public Slot GetSlot(byte slotId)
    {
      return Slots.FirstOrDefault(s => s.SlotID == slotId);
    }

    /// <summary>
    /// The host may edit commander and drone slots, and any player may edit their own slot; an
    /// unknown slot id gives false.
    /// </summary>
    public bool CanEditSlot(byte slotId)
    {
      Slot slot = GetSlot(slotId);
      if (slot != null)
      {
        return (IsHost && (slot.IsCommander || slot.IsDrone) || (LocalSlot.SlotID == slotId));
      }
      return false;
    }

    /// <summary>
    /// Lets LobbyVehiclePool filter the given pool against the current lobby, then wraps each
    /// available vehicle's UUID in a Vehicle.
    /// </summary>
    public List<Vehicle> GetAvailableVehicles(VehiclePool _VehiclePool)
    {
      LobbyVehiclePool vhp = new LobbyVehiclePool(_VehiclePool, SceneDirector.Instance.Context.Lobby);

      var vehicles = vhp.AvailableVehicles().Select(v => new Vehicle(v.UuId)).ToList();

      return vehicles;
    }}
}
