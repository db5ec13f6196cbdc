/*
 * Feeds a single-section vehicle picker. For the selected generation (Mode), it lists vehicle type
 * ids, filtered by the game config restriction table when that table is non-empty. Each type id
 * becomes a VehicleAssignment holding that type's disconnected vehicles and a state relative to
 * the slot SlotID. Vehicle data comes from the assigned VehicleFinder, whose update events re-sort
 * the type list and call DataDidUpdate. OnLoad must fill the type-id lists before Mode is set or
 * items are read, because the Mode setter and ObjectAtIndexPath index the dictionary directly.
 */
using System;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Models;
using Cyvavio.DriveEngine;
using System.Linq;
using Cyvavio.MatchService;
using static Cyvavio.ApplicationServices;

public class VehicleDataSource : DataSource {
  /// <summary>
  /// Row value handed to the list: a type id, that type's disconnected vehicle uuids ordered best
  /// first, a state, and whether switching is allowed.
  /// </summary>
  public struct VehicleAssignment {
    public UInt32 VehicleTypeId;
    public List<UInt64> VehicleIds;
    public VehicleState State;
    public bool CanSwitch;
  }

  public enum VehicleState {
    Unavailable,
    Available,
    Reserved,
    Requesting,
    Assigned,
    Connecting,
    Connected
  }

  public class PlayerVehicleComparer : IComparer<ulong> {
    public PlayerVehicleComparer() { }

    /// <summary>
    /// Ascending order by score, so the best-scoring vehicles come first.
    /// </summary>
    public int Compare(ulong a, ulong b) {
      byte uA = GetScoreForUUID(a);
      byte uB = GetScoreForUUID(b);
      return uA.CompareTo(uB);
    }

    /// <summary>
    /// Builds a two-bit score where lower is better. A charged, compatible car scores 0;
    /// incompatible only scores 1; low battery only scores 2; both score 3.
    /// </summary>
    private byte GetScoreForUUID(ulong uuid) {
      Cyvavio.Models.Vehicle v = Cyvavio.Models.Vehicle.VehicleForUuId(uuid);
      // By default we'll assume the car is fully charged and compatible
      byte score = 0;
      if ( ((byte)v.BatteryState & 0x01) == 0x01) {
        score |= 0x02; // if charge level is low, set 1st bit high
      }
      if(!v.IsCompatibleWithCurrentFirmware()) {
        score |= 0x01; // if vehicle is incompatible, set 0th bit high
      } 
      return score;
    }
  }

  public byte SlotID;
  private VehicleFinder _VehicleFinder;
  public VehicleFinder VehicleFinder { 
    get { return _VehicleFinder; }
    set { 
      // register/unregister
      if (_VehicleFinder != value) {
        if(_VehicleFinder != null) { 
          _VehicleFinder.OnDataUpdated -= UpdateVehicleList;
          _VehicleFinder.OnVehicleUpdated -= HandleVehicleChangedEvent;
        }
        _VehicleFinder = value;
        if (_VehicleFinder != null) {
          _VehicleFinder.OnDataUpdated += UpdateVehicleList;
          _VehicleFinder.OnVehicleUpdated += HandleVehicleChangedEvent;
        }
      }
    }
  }
  /// <summary>
  /// Maps each generation to its type ids. The list order is the display order, and it is re-sorted
  /// in place by VehicleSorter on mode changes and finder updates.
  /// </summary>
  Dictionary<VehicleGeneration, List<byte>> VehicleTypeIdDict = new Dictionary<VehicleGeneration, List<byte>>();
  private VehicleGeneration _Mode = VehicleGeneration.OverDrive;
  public VehicleGeneration Mode { 
    get { return _Mode; } 
    set { 
      _Mode = value; 
      // Re-sorts the newly selected mode's list, which throws KeyNotFoundException if OnLoad has
      // not yet filled that generation.
      VehicleTypeIdDict[Mode].Sort(new BaseKitService.VehicleSorter(_VehicleFinder, Mode));
    }
  }

  protected override void OnLoad() {
    VehicleTypeIdDict[VehicleGeneration.Drive] = Cyvavio.MatchService.Vehicle.DriveTypeIds.ToList();
    VehicleTypeIdDict[VehicleGeneration.OverDrive] = Cyvavio.MatchService.Vehicle.OverDriveTypeIds.ToList();
    VehicleTypeIdDict[VehicleGeneration.Trucks] = Cyvavio.MatchService.Vehicle.TruckTypeIds.ToList();
  }

  public override uint NumberOfSections() {
    return 1;
  }


  private Dictionary<byte,GameConfig.RestrictionTypes> RestrictedList { get { return Cyvavio.ApplicationServices.GameConfig.RestrictedVehicles; } }
  public override uint NumberOfItems(uint section) {
    if(VehicleTypeIdDict.ContainsKey(Mode)) {
      // check for any restrictions
      if(RestrictedList.Count > 0) {
        // Only type ids that are present in the restriction table and not marked Hide are counted.
        // For example, types [1,2,3] with table {2:Hide, 3:other} intersect to [2,3], and
        // filtering leaves [3], giving a count of 1.
        return (uint)VehicleTypeIdDict[Mode]
          .Intersect(RestrictedList.Keys)
          .Where(key=>RestrictedList[key] != GameConfig.RestrictionTypes.Hide)
          .Count();
      }else {
        return (uint)VehicleTypeIdDict[Mode].Count;
      }
      
    } else {
      return 0;
    }
  }

  public override System.Object ObjectAtIndexPath(IndexPath indexPath) {
    byte modelId;
    if(RestrictedList.Count == 0) {
      modelId = VehicleTypeIdDict[Mode][(int)indexPath.Item];
    } else {
      // Uses the same filter as NumberOfItems so that item indexes line up, and Intersect keeps
      // the sorted order of the type list.
      modelId = VehicleTypeIdDict[Mode]
        .Intersect(RestrictedList.Keys)
        .Where(key => RestrictedList[key] != GameConfig.RestrictionTypes.Hide)
        .ElementAt((int)indexPath.Item);
    }

    Match match = new Match();
    VehicleAssignment assignment = new VehicleAssignment();
    assignment.VehicleTypeId = modelId;
    // Relies on the finder holding a list for this type; VehicleFinder.UpdateVehicleList creates
    // one for every id in the same type-id arrays.
    List<Cyvavio.Models.Vehicle> vehicleList = this.VehicleFinder.VehiclesDict[Mode][modelId];
    // Only disconnected vehicles count as connectable, and they are also the ones listed, sorted
    // best first by PlayerVehicleComparer.
    bool anyConnectable = vehicleList.Any(v => v.ConnectionState == Cyvavio.ConnectionState.Disconnected);
    assignment.VehicleIds = vehicleList.Where(v => v.ConnectionState == Cyvavio.ConnectionState.Disconnected).Select(v => v.UuId).ToList();
    assignment.VehicleIds.Sort(new PlayerVehicleComparer());
    // Slot state is read through a newly constructed Match. When the slot is null, State keeps its
    // default, Unavailable.
    Slot slot = match.GetSlot(SlotID);

    if (slot != null) {
      // if this is the connected car for this slot
      if (slot.VehicleTypeID == modelId && slot.Vehicle.ConnectionState == Cyvavio.ConnectionState.Connected) {
        assignment.State = VehicleState.Connected;
      } else if (anyConnectable) {
        // Connectable vehicle
        assignment.State = VehicleState.Available;
      } else if (match.Slots.Any(s => s.VehicleTypeID == modelId && s.Vehicle.ConnectionState == Cyvavio.ConnectionState.Connected)) {
        // There are no vehicles of this type that are connectable / available
        assignment.State = VehicleState.Reserved;
      } else {
        // There are no vehicles.
        assignment.State = VehicleState.Unavailable;
      }
    }
    
    // check to see if we can switch to the selected car in the current slot, but only if it's valid
    assignment.CanSwitch = (assignment.State == VehicleState.Connected) ? anyConnectable : false;
    return assignment;
  }

  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();
    this.VehicleFinder.OnDataUpdated -= this.UpdateVehicleList;
    this.VehicleFinder.OnVehicleUpdated -= this.HandleVehicleChangedEvent;
  }

  /// <summary>
  /// Handler for the finder's OnDataUpdated: it re-sorts the current mode's types and then tells
  /// the list to reload.
  /// </summary>
  public void UpdateVehicleList() {
    VehicleTypeIdDict[Mode].Sort(new BaseKitService.VehicleSorter(_VehicleFinder, Mode));
    DataDidUpdate();
  }
  
  private void HandleVehicleChangedEvent(Cyvavio.Models.Vehicle vehicle) {
    // Re-sorts before the generation check below, so the current mode's order is refreshed even
    // when the changed vehicle belongs to another generation.
    VehicleTypeIdDict[Mode].Sort(new BaseKitService.VehicleSorter(_VehicleFinder, Mode));
    
    var model = new Cyvavio.MatchService.Vehicle(vehicle.UuId);
    if(model.TypeId == VehiclePool.MODEL_ID_X52ICE) {
      // immediately disable flagging to the Red X ice has been seen
      if(!CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.HasSeenx52Ice) || CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasSeenx52Ice, 0) == 0) {
        CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasSeenx52Ice, 1);
      }
    }
    // Changes for vehicles of another generation stop here without notifying the list.
    if ((model.IsDrive && Mode != VehicleGeneration.Drive) || 
    (model.IsOverDrive && Mode != VehicleGeneration.OverDrive) ||
    (model.IsTruck && Mode != VehicleGeneration.Trucks)) {
      return;
    } 
    var idx = VehicleTypeIdDict[Mode].IndexOf(model.TypeId);

    // The list reloads only when the vehicle's type appears in the current mode's list, and
    // DataDidUpdate reloads every row.
    if (idx >= 0) {
      IndexPath tidx = new IndexPath(0, (uint)idx);
      List<IndexPath> idxpaths = new List<IndexPath>();
      idxpaths.Add(tidx);
      DataDidUpdate();
    }
  }
}
