/*
 * Supplies the rows of a slot's vehicle picker. Each row is one vehicle type from the list for the
 * current Mode, together with a state computed for this slot. OnEnable must run LoadVehicleTypes
 * first, which builds three type lists and an empty UUID list for each type. After that, SetLobby
 * fills each UUID list from the match's available vehicles. ObjectAtIndexPath then removes UUIDs
 * held by other slots and derives the row state from what this slot holds.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvavio.Models;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;

public class SlotVehicleCellDataSource : DataSource
{
  public struct VehicleAssignment
  {
    public uint VehicleTypeId;
    public List<ulong> VehicleIds;
    public VehicleState State;
  }

  /// <summary>
  /// The order matches the order of the lists in LoadVehicleTypes, because Mode is used directly as
  /// an index. ModeCount is not a valid index.
  /// </summary>
  public enum SourceMode
  {
    Drive = 0,
    OverDrive,
    Trucks,

    ModeCount
  }

  public enum VehicleState
  {
    Unavailable,
    Available,
    Reserved,
    Requesting,
    Assigned,
    Connecting,
    Connected
  }

  public SourceMode Mode = SourceMode.OverDrive;

  private Cyvavio.MatchService.Match _Match;
  private byte _SlotId;
  private VehiclePool _VehiclePool;

  private List<List<uint>> _VehicleTypeIds = new List<List<uint>>();
  /// <summary>
  /// Maps each type ID to the available vehicle UUIDs of that type. The lists are created once and
  /// then cleared and refilled in place by SetLobby.
  /// </summary>
  private Dictionary<uint, List<ulong>> _VehicleMap = new Dictionary<uint, List<ulong>>();

  public override uint NumberOfItems(uint section)
  {
    // The section argument is ignored, so every section reports the count of the current mode's
    // list.
    return (uint)_VehicleTypeIds[(int)Mode].Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    VehicleAssignment assignment = new VehicleAssignment();

    uint assignmentTypeId = _VehicleTypeIds[(int)Mode][(int)indexPath.Item];

    assignment.VehicleTypeId = assignmentTypeId;
    assignment.State = VehicleState.Unavailable;

    // This lookup throws for a type ID that LoadVehicleTypes did not register.
    List<ulong> assignmentUUIDs = _VehicleMap[assignmentTypeId];
    // With no vehicles of this type, the state stays Unavailable.
    if (assignmentUUIDs.Count == 0)
    {
      assignment.VehicleIds = assignmentUUIDs;
    }
    else
    {
      // For example, with UUIDs [A, B] where another slot holds A, only [B] is kept.
      List<ulong> validUUIDs = new List<ulong>();
      for (int i = 0; i < assignmentUUIDs.Count; i++)
      {
        bool slotoccupied = false;
        foreach (Cyvavio.MatchService.Slot slot in _Match.Slots)
        {
          if (slot.SlotID != _SlotId
            && slot.VehicleUUID == assignmentUUIDs[i])
          {
            slotoccupied = true;
          }
        }

        if (!slotoccupied)
        {
          validUUIDs.Add(assignmentUUIDs[i]);
        }
      }
      assignment.VehicleIds = validUUIDs;

      bool currentSlot = false;
      Cyvavio.MatchService.Vehicle vehicle = null;
      foreach (Cyvavio.MatchService.Slot slot in _Match.Slots)
      {
        // Only the first matching slot that holds a vehicle is used.
        if (slot.SlotID == _SlotId
          && slot.VehicleUUID != 0ul)
        {
          vehicle = slot.Vehicle;
          currentSlot = slot.VehicleTypeID == assignmentTypeId;
          break;
        }
      }

      if (currentSlot)
      {
        // Any other connection state leaves the row Unavailable.
        switch (vehicle.ConnectionState)
        {
          case Cyvavio.ConnectionState.Connecting:
            assignment.State = VehicleState.Connecting;
            break;

          case Cyvavio.ConnectionState.Connected:
            assignment.State = VehicleState.Connected;
            break;

          case Cyvavio.ConnectionState.Disconnected:
            assignment.State = VehicleState.Assigned;
            break;
        }
      }
      else if (validUUIDs.Count == 0)
      {
        assignment.State = VehicleState.Reserved;
      }
      else
      {
        assignment.State = VehicleState.Available;
      }
    }

    return assignment;
  }

  public void SetLobby(Cyvavio.MatchService.Match match, VehiclePool vehiclePool)
  {
    // Reuses the slot ID from an earlier call, which is zero if none has set it.
    SetLobby(match, _SlotId, vehiclePool);
  }

  public void SetLobby(Cyvavio.MatchService.Match match, byte slotId, VehiclePool vehiclePool)
  {
    _Match = match;
    _SlotId = slotId;
    _VehiclePool = vehiclePool;

    DAS.Debug(
      "SlotVehicleCellDataSource",
      string.Format("SetLobby, VehicleTypeIds.Count: {0}, Vehicles.Count: {1}",
      _VehicleTypeIds.Count,
      Cyvavio.ApplicationServices.GameService.CurrentLobbyData.GetVehicleIds().Count)
    );
    // If LoadVehicleTypes has not run yet, this loop does nothing and all rows stay empty.
    for (int modeIndex = 0; modeIndex < _VehicleTypeIds.Count; ++modeIndex)
    {
      List<uint> typeIds = _VehicleTypeIds[modeIndex];
      foreach (uint typeId in typeIds)
      {
        List<ulong> vehicleIds = _VehicleMap[typeId];
        vehicleIds.Clear();
        foreach (Cyvavio.MatchService.Vehicle vehicle in _Match.GetAvailableVehicles(_VehiclePool))
        {
          if (vehicle.TypeId == typeId)
          {
            vehicleIds.Add(vehicle.UUID);
          }
        }
        DAS.Debug("SlotVehicleCellDataSource", string.Format("{0} [{1}]", typeId, string.Join(", ", vehicleIds.Select(e => string.Format("{0}", e)).ToArray())));
      }
    }
    // DataDidUpdate is called only after every type's list has been rebuilt.
    DataDidUpdate();
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    LoadVehicleTypes();
  }

  protected override void RegisterCallbacks()
  {
    base.RegisterCallbacks();
  }

  protected override void UnregisterCallbacks()
  {
    base.UnregisterCallbacks();
  }

  /// <summary>
  /// Appends the lists in the order Drive, OverDrive, Trucks, to match the SourceMode indices.
  /// </summary>
  private void LoadVehicleTypes()
  {
    _VehicleTypeIds.Add(new List<uint>() {
      VehiclePool.MODEL_ID_KOURAI,
      VehiclePool.MODEL_ID_BOSON,
      VehiclePool.MODEL_ID_RHO,
      VehiclePool.MODEL_ID_KATAL,
      VehiclePool.MODEL_ID_CORAX,
      VehiclePool.MODEL_ID_HADION,
      VehiclePool.MODEL_ID_SPEKTRIX
    });
    _VehicleTypeIds.Add(new List<uint>() {
      VehiclePool.MODEL_ID_GROUNDSHOCK,
      VehiclePool.MODEL_ID_SKULL,
      VehiclePool.MODEL_ID_THERMO,
      VehiclePool.MODEL_ID_NUKE,
      VehiclePool.MODEL_ID_GUARDIAN,
      VehiclePool.MODEL_ID_BIGBANG
    });
    _VehicleTypeIds.Add(new List<uint>() { VehiclePool.MODEL_ID_FREEWHEEL, VehiclePool.MODEL_ID_X52, VehiclePool.MODEL_ID_X52ICE });

    foreach (List<uint> typeIds in _VehicleTypeIds)
    {
      foreach (uint typeId in typeIds)
      {
        _VehicleMap[typeId] = new List<ulong>();
      }
    }
  }
}
