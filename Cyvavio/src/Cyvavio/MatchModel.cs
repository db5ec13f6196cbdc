using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Cyvavio {
  namespace MatchService {
    /// <summary>
    /// Class with within a model of an Open Play match. WIP
    /// </summary>
    public class SlotComparer : IComparer<Slot>  {
      public int Compare (Slot a, Slot b)
      {
        // Drones sort after all other slots because false sorts before true. Two drones compare
        // equal.
        if (a.IsDrone || b.IsDrone) {
          return a.IsDrone.CompareTo (b.IsDrone);
        }

        // Coerce Order of Rendering so that teams render together, and teams
        // are rendered in the desired left-to-right or top-to-bottom order.
        if (a.TeamID == b.TeamID) {
          // Slot ID is the only remaining value we can use for ordering
          return a.SlotID.CompareTo (b.SlotID);
        }
          
        // Non-drones are grouped by ascending team id, then by slot id within a team.
        return a.TeamID.CompareTo (b.TeamID);
      }
    }

    public class Slot {
      /// <summary>
      /// 255 marks an invalid slot id.
      /// </summary>
      public static byte InvalidID = 255;

      public Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll Avatar {
        get {
          // A slot whose player is unknown to PlayerService has no avatar.
          PlayerData player = ApplicationServices.PlayerService.GetPlayer (GamePlayerData.GamePlayerId);
          if (player == null) {
            return null;
          }
          return player.avatarPaperDoll;
        }
      }

      byte _SlotId;

      public GamePlayerData GamePlayerData {
        get {
          // Slot stores only its id and looks up lobby data on every access. First throws
          // InvalidOperationException when no slot player has this id.
          return ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.First (
            (s => s.Value.SlotId == _SlotId)).Value;
        }
      }

      public Slot (byte slotId) {
        _SlotId = slotId;
      }

      public byte SlotID {
        get {
          return _SlotId;
        }
      }

      public Cyvavio.DriveEngine.Core.PlayerType PlayerType {
        get {
          PlayerData slotPlayer = ApplicationServices.PlayerService.GetPlayer (GamePlayerData.GamePlayerId);
          if (slotPlayer == null) {
            return Cyvavio.DriveEngine.Core.PlayerType.AI;
          }
          // Host and remote players both map to RC. Any other type logs a warning and falls back
          // to AI.
          switch (slotPlayer.PlayerType) {
          case Cyvavio.DriveEngine.GamePlayerType.Ai:
            return Cyvavio.DriveEngine.Core.PlayerType.AI;
          case Cyvavio.DriveEngine.GamePlayerType.Drone:
            return Cyvavio.DriveEngine.Core.PlayerType.Drone;
          case Cyvavio.DriveEngine.GamePlayerType.Host:
          case Cyvavio.DriveEngine.GamePlayerType.Remote:
            return Cyvavio.DriveEngine.Core.PlayerType.RC;
          }
          DAS.Warn ("MatchModel.PlayerType", "unknown GamePlayerType");
          return Cyvavio.DriveEngine.Core.PlayerType.AI;
        }
      }

      /// <summary>
      /// Gets the commander ID of the player in this slot.
      /// </summary>
      public uint CommanderID {
        get {
          return GamePlayerData.GetCommander ().CommanderId;
        }
      }

      public byte ClientID {
        get {
          return GamePlayerData.GamePlayerId;
        }
      }

      /// <summary>
      /// Whether the player in this slot is a drone.
      /// </summary>
      public bool IsDrone {
        get {
          PlayerData slotPlayer = ApplicationServices.PlayerService.GetPlayer (GamePlayerData.GamePlayerId);
          // A drone is a commander-kind player that PlayerService flags as a drone, and
          // IsCommander excludes it.
          return GamePlayerData.IsCommander () && slotPlayer != null && slotPlayer.IsDrone ();
        }
      }

      /// <summary>
      /// Whether the player in this slot is a commander.
      /// </summary>
      public bool IsCommander {
        get {
          return GamePlayerData.IsCommander () && !IsDrone;
        }
      }

      /// <summary>
      /// Whether the player in this slot is a human.
      /// </summary>
      public bool IsPlayer {
        get {
          // This is true for any non-commander, including the host.
          return !GamePlayerData.IsCommander ();
        }
      }

      /// <summary>
      /// The player type of the player in this slot. See <see cref="SlotPlayerType"/>.
      /// </summary>
      public SlotPlayerType SlotPlayerType {
        get {
          // The order matters: drones also pass the commander check, so they must be tested before
          // IsCommander.
          if (IsPlayer) {
            return SlotPlayerType.Human;
          } else if (IsDrone) {
            return SlotPlayerType.Drone;
          } else if (IsCommander) {
            if (CommanderType.GetCommanderType (CommanderID).IsTruckCommander) {
              return SlotPlayerType.TruckCommander;
            }
            return SlotPlayerType.Commander;
          }
          return SlotPlayerType.Commander;
        }
      } 

      private void AddVehicleRange(ref HashSet<byte> allowable, IEnumerable<byte> list) {
        foreach(var type in list) {
          allowable.Add(type);
        }
      }

      public HashSet<byte> VehiclesLicensedFor { 
        get {
          var allowed = new HashSet<byte>();

          // Drones get only truck ids, commanders add trucks only when truck commanders, and
          // humans get all three ranges.
          if (IsDrone) {
            AddVehicleRange(ref allowed, Vehicle.TruckTypeIds);
          } else if (IsCommander) {
            AddVehicleRange(ref allowed, Vehicle.DriveTypeIds);
            AddVehicleRange(ref allowed, Vehicle.OverDriveTypeIds);
            if (CommanderType.GetCommanderType(CommanderID).IsTruckCommander) {
              AddVehicleRange(ref allowed, Vehicle.TruckTypeIds);
            }
          } else if (IsPlayer) {
            AddVehicleRange(ref allowed, Vehicle.DriveTypeIds);
            AddVehicleRange(ref allowed, Vehicle.OverDriveTypeIds);
            AddVehicleRange(ref allowed, Vehicle.TruckTypeIds);
          }

          return allowed;
        }
      }

      /// <summary>
      /// Gets the player name of this slot is assigned to.
      /// </summary>
      public string Name {
        get {
          return ApplicationServices.PlayerService.GetPlayerName (GamePlayerData.GamePlayerId);
        }
      }

      /// <summary>
      /// Whether a vehicle is occupying this slot.
      /// </summary>
      public bool HasVehicle {
        get {
          // A slot counts as having a vehicle only with both vehicle data and a non-zero
          // connection UUID.
          return !(GamePlayerData.Vehicle == null || GamePlayerData.VehicleConnectionUUID == 0);
        }
      }

      /// <summary>
      /// The vehicle assigned to this slot.
      /// </summary>
      public Vehicle Vehicle {
        get {
          // A new Vehicle is built on each access from the current UUID.
          return new Vehicle (VehicleUUID);
        }
      }

      /// <summary>
      /// The UUID of the vehicle assigned to this slot.
      /// </summary>
      public ulong VehicleUUID {
        get {
          return GamePlayerData.VehicleConnectionUUID;
        }
      }

      /// <summary>
      /// Updates the firmware of the vechile occupying this slot.
      /// </summary>
      public void UpdateVehicleFirmware () {
        Cyvavio.Models.Vehicle vehicle = Cyvavio.Models.Vehicle.VehicleForUuId (VehicleUUID);
        // An update is requested only when the firmware is incompatible, and NoDisconnect is
        // passed.
        if (!vehicle.IsCompatibleWithCurrentFirmware ()) {
          vehicle.UpdateFirmware (Cyvavio.Models.Vehicle.GetCurrentFirmwareVersion (), FirmwareUpdateOptions.NoDisconnect);
        }
      }

      /// <summary>
      /// Gets the vehicle type id of the vehicle asigned to this slot.
      /// </summary>
      public byte VehicleTypeID {
        get {
          if (GamePlayerData.Vehicle != null) {
            return GamePlayerData.Vehicle.ModelId;
          }
          // 0 means no vehicle data is present.
          return 0;
        }
      }

      /// <summary>
      /// Gets the level of the vehicle occupying this slot.
      /// </summary>
      public ushort VehicleLevel {
        get {
          // This reads Vehicle without a null check, so callers should check HasVehicle first.
          return GamePlayerData.Vehicle.Level;
        }
      }        

      /// <summary>
      /// Gets the team id to which this slot belongs.
      /// </summary>
      public int TeamID {
        get {
          return GamePlayerData.PlayerTeam.TeamId;
        }
      }

      /// <summary>
      /// If this player is host.
      /// </summary>
      public bool IsHost {
        get {
          return GamePlayerData.IsHost ();
        }
      }

      /// <summary>
      /// If this slot is ready.
      /// </summary>
      public bool IsReady {
        get {
          bool isReady = true;
          if (!GamePlayerData.IsReadyToStartGame ()) {
            return false;
          }

          return isReady;
        }
      }

      /// <summary>
      /// Gets the color representing the team to which this slot belongs to.
      /// </summary>
      public Color TeamColor {
        get {
          // The colour follows the team id, so all slots in a team share it.
          return Cyvavio.UI.ColorHelper.PlayerColor (TeamID);
        }
      }
    }
  }
}
