/*
 * Keeps the lobby's discovered vehicles grouped by generation and type id, and tells listeners
 * when they change. A LobbyVehiclePool built in Awake supplies the vehicles. Bursts of its
 * contents-changed events are coalesced through a short coroutine into one full rebuild in
 * UpdateVehicleList, which raises OnDataUpdated. Per-vehicle changes go through
 * HandleVehicleChangedEvent, which patches one list and raises OnVehicleUpdated. Awake must run
 * before callbacks are registered, because the pool and the generation dictionaries are created
 * there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cyvavio.DriveEngine;
using Cyvavio.Models;
using Cyvavio.UI;
using static Cyvavio.ApplicationServices;
using System.Linq;

public class VehicleFinder : Cyvavio.BaseBehaviour {
  public delegate void VehicleUpdatedDelegate(Vehicle vehicle);
  public delegate void DataUpdatedDelegate();
  public VehicleUpdatedDelegate OnVehicleUpdated;
  public DataUpdatedDelegate OnDataUpdated;
  List<Vehicle> _Vehicles = new List<Vehicle>();
  /// <summary>
  /// Maps generation to type id to vehicles. The three generation entries exist from Awake onward,
  /// and the inner lists are replaced on every rebuild.
  /// </summary>
  Dictionary<VehicleGeneration, Dictionary<byte, List<Vehicle>>> _VehiclesByCategories = new Dictionary<VehicleGeneration, Dictionary<byte, List<Vehicle>>>();
  public Dictionary<VehicleGeneration, Dictionary<byte, List<Vehicle>>> VehiclesDict { get { return _VehiclesByCategories; } }
  public List<Vehicle> Vehicles { get { return _Vehicles; } }
  private LobbyVehiclePool _LobbyPool;
  /// <summary>
  /// True while a coalesced rebuild is pending, so a burst of pool events starts only one
  /// coroutine.
  /// </summary>
  private bool _WaitingForUpdate;
  protected override void Awake() {
    base.Awake();

    VehiclePool pool = VehiclePool.CreateVehiclePool();
    _LobbyPool = new LobbyVehiclePool(pool, SceneDirector.Instance.Context.Lobby);
    _VehiclesByCategories[VehicleGeneration.Drive] = new Dictionary<byte, List<Vehicle>>();
    _VehiclesByCategories[VehicleGeneration.OverDrive] = new Dictionary<byte, List<Vehicle>>();
    _VehiclesByCategories[VehicleGeneration.Trucks] = new Dictionary<byte, List<Vehicle>>();
  }

  protected override void RegisterCallbacks() {
    base.RegisterCallbacks();
    // Builds the lists immediately so that data exists before any pool event arrives.
    UpdateVehicleList();
    _LobbyPool.ContentsChangedEvent += ReceivedVehiclePoolContentsChangedEvent;
    _LobbyPool.VehicleChangedEvent += HandleVehicleChangedEvent;
    GameService.OnGameLobbyDataUpdated += UpdateVehicleList;
  }

  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();

    _LobbyPool.StopDiscoveringVehicles();
    // Clearing the flag lets a later pool event schedule a rebuild again, even if the pending one
    // never completes.
    _WaitingForUpdate = false;

    _LobbyPool.ContentsChangedEvent -= this.ReceivedVehiclePoolContentsChangedEvent;
    _LobbyPool.VehicleChangedEvent -= this.HandleVehicleChangedEvent;
    GameService.OnGameLobbyDataUpdated -= this.UpdateVehicleList;
  }

  private void ReceivedVehiclePoolContentsChangedEvent(Cyvavio.UpdateType changeType, Vehicle vehicle) {
    if (!_WaitingForUpdate) {
      _WaitingForUpdate = true;
      StartCoroutine(CoalescedVehiclePoolContentsChangedEvent());
    }
  }

  private void HandleVehicleChangedEvent(Vehicle vehicle) {
    Cyvavio.MatchService.Vehicle vh = new Cyvavio.MatchService.Vehicle(vehicle.UuId);
    // Generation defaults to Drive, so a vehicle that is neither OverDrive nor a truck is filed
    // there.
    VehicleGeneration generation = VehicleGeneration.Drive;
    if(vh.IsOverDrive) {
      generation = VehicleGeneration.OverDrive;
    }else if(vh.IsTruck) {
      generation = VehicleGeneration.Trucks;
    }
    
    List<Vehicle> listOfVehicles;
    bool listOfVehiclesExists = _VehiclesByCategories[generation].TryGetValue(vh.TypeId, out listOfVehicles);
    // A type with no list gets an empty one only for a vehicle that is not disconnected, and the
    // vehicle itself is not added here.
    if(!listOfVehiclesExists) {
      // if the list doesn't exist:
      // if the vehicle isn't disconnected, make a new list and add it so we can sort this thing properly
      if(vehicle.ConnectionState != Cyvavio.ConnectionState.Disconnected) {
        _VehiclesByCategories[generation][vh.TypeId] = new List<Vehicle>();
      }
    } else if(listOfVehiclesExists && !_LobbyPool.VehicleList().Contains(vehicle)){
      // if the vehicle is not in the lobby pool, remove it
      var vidx = _VehiclesByCategories[generation][vh.TypeId].FindIndex(v => v.UuId == vh.UUID);
      if(vidx >= 0) {
        _VehiclesByCategories[generation][vh.TypeId].RemoveAt(vidx);
      }
    }
    
    // send that event!
    if(this.OnVehicleUpdated != null) {
      this.OnVehicleUpdated(vehicle);
    }
  }

  public void StartDiscovering() {
    _LobbyPool.StartDiscoveringVehicles();
  }

  public void StopDiscovering() {
    _LobbyPool.StopDiscoveringVehicles();
  }

  public void UpdateVehicleList() {
    DAS.Debug("LobbyVehicleDataSource.UpdateVehicleList", string.Empty);

    List<Vehicle> sortVehicleList = _LobbyPool.VehicleList();

    // First, sort list by ModelId and then by connected state, and then by FW version
    sortVehicleList.Sort(delegate (Vehicle a, Vehicle b) {
      // Non-OverDrive model ids are shifted up by 20 before comparing. For example, OverDrive id 5
      // keys as 5 and another id 5 keys as 25, so equal ids from different families land in
      // separate groups.
      var offsetA = (byte)(Vehicle.IsOverDriveModelId(a.ModelId) ? a.ModelId : a.ModelId + 20);
      var offsetB = (byte)(Vehicle.IsOverDriveModelId(b.ModelId) ? b.ModelId : b.ModelId + 20);
      int val = offsetA.CompareTo(offsetB);
      // Ties are broken by connection state and then by firmware version, both descending because
      // b is compared to a.
      if (val == 0) val = b.ConnectionState.CompareTo(a.ConnectionState);
      if (val == 0) val = b.FirmwareVersion.CompareTo(a.FirmwareVersion);
      return val;
    });
    // Unavailable vehicles are dropped, and the rest keep the sorted order, which carries into
    // each per-type list below.
    _Vehicles = sortVehicleList.Where(v => v.ConnectionState != Cyvavio.ConnectionState.Unavailable).ToList();

    // Every known type id gets a fresh empty list, so types with no vehicles still have an entry
    // and vehicles from the previous rebuild are cleared.
    foreach(byte id in Cyvavio.MatchService.Vehicle.DriveTypeIds) {
      
      _VehiclesByCategories[VehicleGeneration.Drive][id] = new List<Vehicle>();
    }
    foreach(byte id in Cyvavio.MatchService.Vehicle.OverDriveTypeIds) {
      _VehiclesByCategories[VehicleGeneration.OverDrive][id] = new List<Vehicle>();
    }
    foreach(byte id in Cyvavio.MatchService.Vehicle.TruckTypeIds) {
      _VehiclesByCategories[VehicleGeneration.Trucks][id] = new List<Vehicle>();
    }
    foreach (Vehicle vehicle in _Vehicles) {
      var model = new Cyvavio.MatchService.Vehicle(vehicle.UuId);
      // Truck is checked first, then Drive, then OverDrive, and a vehicle matching none is left
      // out of the grouped lists.
      if(model.IsTruck) {
        _VehiclesByCategories[VehicleGeneration.Trucks][vehicle.ModelId].Add(vehicle);
      }else if(model.IsDrive) {
        _VehiclesByCategories[VehicleGeneration.Drive][vehicle.ModelId].Add(vehicle);
      }else if(model.IsOverDrive) {
        _VehiclesByCategories[VehicleGeneration.OverDrive][vehicle.ModelId].Add(vehicle);
      }
    }

    if (this.OnDataUpdated != null) {
      this.OnDataUpdated();
    }
  }

  private IEnumerator CoalescedVehiclePoolContentsChangedEvent() {
    // Waits 0.2 s, so all pool events within that window are served by a single rebuild.
    yield return new WaitForSeconds(0.2f);

    DAS.Debug("LobbyVehicleDataSource", "Received Vehicle Pool Contents Changed Event");
    UpdateVehicleList();
    // The flag is cleared only after the rebuild, so events that arrived during the wait are
    // already reflected in it.
    _WaitingForUpdate = false;

    yield return null;
  }
}
