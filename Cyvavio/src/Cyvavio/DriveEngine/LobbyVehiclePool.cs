using System;
using System.Collections.Generic;
using System.Linq;
using Cyvavio.Models;

namespace Cyvavio.DriveEngine
{
  // Groups together vehicles of the same model into a single structure.
  // A model is composed of 1 or more unique vehicles on the network.
  public class VehicleModelGroup {

    // Every unique ModelId contains zero or more vehicles.
    public byte ModelId { get; private set; }
    /// <summary>
    /// Ordered by insertion; First() returns the earliest vehicle added.
    /// </summary>
    private List<Vehicle> _Vehicles = new List<Vehicle>();
    public List<Vehicle> Vehicles { get { return _Vehicles; } }

    /// <summary>
    /// Mirrors the uuids in _Vehicles so a repeat add is refused without scanning the list.
    /// </summary>
    private HashSet<ulong> _VehicleIds = new HashSet<ulong>();
    
    public VehicleModelGroup(byte modelId) {
      ModelId = modelId;
    }

    // Only accept vehicles that match our ModelId
    public void AddVehicle(Vehicle vehicle) {
      ulong vehicleId = vehicle.UuId;
      // A vehicle of another model is dropped silently, so a group only ever holds its own
      // ModelId.
      if (ModelId != vehicle.ModelId) {
        return;
      }
      if (_VehicleIds.Contains(vehicleId)) {
        return;
      }
      _VehicleIds.Add(vehicleId);
      Vehicles.Add(vehicle);
    }

    public bool IsEmpty() {
      return _Vehicles.Count == 0;
    }

    public Vehicle First() {
      Vehicle vehicle = null;
      if (_Vehicles.Count > 0) {
        vehicle = _Vehicles[0];
      }
      return vehicle;
    }
  }

  // Provides a unified, robust and sorted list of vehicles
  // which may be immediately joined/switched to in any lobby.
  public class LobbyVehiclePool {

    // rules for a single model

    // 1. include a disconnected vehicle, if one exists
    // 2. include all connecting/connected vehicles
    // 3. include one unavailable vehicle, if a disconnected vehicle does not exist

    enum VisibleVehicleOptions {
      None,
      ConnectedOnly
    }

    private Lobby _Lobby;
    private VehiclePool _VehiclePool;

    /// <summary>
    /// Every tracked vehicle by uuid; entries are added here and never removed.
    /// </summary>
    private Dictionary<ulong, Vehicle> _VehiclesById = new Dictionary<ulong, Vehicle>();
    private Dictionary<byte, VehicleModelGroup> _VehiclesByModel = new Dictionary<byte, VehicleModelGroup>();
    /// <summary>
    /// Vehicles whose events are hooked; it keeps subscribe and unsubscribe paired so no handler is
    /// attached twice.
    /// </summary>
    private Dictionary<ulong, Vehicle> _ObservedVehicles = new Dictionary<ulong, Vehicle>();

    // Local cache so that changes to the lobby can be acted on.
    private Dictionary<byte, ulong> _PlayerVehicleCache = new Dictionary<byte, ulong>();

    private bool _IsDiscoveringVehicles;
    private bool _IsObservingLobby;

    // A set of model Ids. If this property is an empty set,
    // any vehicles which are already associated with players
    // in a lobby should still be included. If this property is
    // not empty, e.g. one or more ModelIds were included in the
    // contents, then ONLY the visible models should be included
    // in the VehicleList() query.
    private HashSet<byte> _VisibleVehicleTypes = new HashSet<byte>();

    private VehiclePool.FilterDelegate _VisibleVehicleTypesFilterDelegate;

    // Event for outside users of LobbyVehiclePool
    public event VehiclePool.UpdateDelegate ContentsChangedEvent;
    // Event for outside users of LobbyVehiclePool
    public event Action<Vehicle> VehicleChangedEvent;

    public LobbyVehiclePool(VehiclePool vehiclePool, Lobby lobby) {
      _Lobby = lobby;
      _VehiclePool = vehiclePool;

      // In the future we may want to filter what vehicles will end up in this->
      // VehicleList(). For now we will not exclude vehicles based on connection
      // state, firmware, published, hidden, etc...
      _VisibleVehicleTypesFilterDelegate = (Vehicle vehicle) => {
        // An empty set lets every model through the shared pool filter; otherwise only listed
        // models pass.
        return (_VisibleVehicleTypes.Count == 0 || _VisibleVehicleTypes.Contains(vehicle.ModelId));
      };
      _VehiclePool.FilterDelegateList.Add(_VisibleVehicleTypesFilterDelegate);

      // The order matters: event sources are set first, lobby vehicles are loaded before pool
      // vehicles, and listeners attach last.
      ResetVehicleEventSources();

      Load();
      StartObservingLobby();
      StartDiscoveringVehicles();
    }

    // Manage this object's resources.
    ~LobbyVehiclePool() {

      // Attempt to remove any listeners. We don't guarantee that this object
      // will not leak, but this is a safeguard against explicit removal of
      // this object using DestroyImmediate.

      StopDiscoveringVehicles();
      StopObservingLobby();
      StopObservingVehicles();
    }

    private void ResetVehicleEventSources() {
      List<ulong> lobbyVehicleIds = _Lobby.GetVehicleIds();
      var lobbyVehicleIdSet = new HashSet<ulong>(lobbyVehicleIds);
      // Vehicles already named by the lobby take their events from VehicleServices.
      Cyvavio.Models.Vehicle.SetEventSource(Cyvavio.Models.Vehicle.EventSource.VehicleServices, lobbyVehicleIdSet);
    }

    private void Load() {
      // this will trigger notifications from the vehicle pool
      HandleLobbyUpdated();

      // For now we force-include all vehicles in the vehicle pool.
      List<Vehicle> vehicles = _VehiclePool.VehicleList();
      for (int j = 0; j < vehicles.Count; ++j) {
        var vehicle = vehicles[j];
        AddVehiclePoolVehicle(vehicle);
      }
    }

    // Without filters
    public List<Vehicle> VehicleList() {

      var vehicles = new List<Vehicle>();

      // ElementAt walks the dictionary on each call, so this loop is quadratic in the vehicle
      // count.
      for (int j = 0; j < _VehiclesById.Count; ++j) {
        var kv = (_VehiclesById.ElementAt(j));
        var vehicle = kv.Value;
        vehicles.Add(vehicle);
      }

      return vehicles;
    }

    // Returns all vehicles actively connected and/or connecting to the lobby.
    public List<Vehicle> LobbyVehicles() {

      var vehicles = new List<Vehicle>();

      for (int j = 0; j < _VehiclesById.Count; ++j) {
        var kv = (_VehiclesById.ElementAt(j));
        var vehicle = kv.Value;

        if (vehicle.ConnectionState == ConnectionState.Connected || vehicle.ConnectionState == ConnectionState.Connecting) {
          vehicles.Add(vehicle);
        }
      }

      return vehicles;
    }

    public List<Vehicle> AvailableVehicles() {
      var vehicles = new List<Vehicle>();

      for (int j = 0; j < _VehiclesById.Count; ++j) {
        var kv = (_VehiclesById.ElementAt(j));
        var vehicle = kv.Value;
        // Only disconnected vehicles of allowed, unblocked models count as joinable.
        if (!ShouldIncludeVehicleModelId(vehicle.ModelId)) {
          continue;
        }
        if (vehicle.ConnectionState == ConnectionState.Disconnected) {
          vehicles.Add(vehicle);
        }
      }

      return vehicles;
    }

    // This algorithm is used for sorting a group of vehicles of the same model.
    // Each group may contain disconnected vehicles, unavailable vehicles,
    // and connecting/connected vehicles. Each category of connection state
    // has a different treatment, described below.
    //
    // Algorithm concepts:
    // 
    // 1. include one disconnected vehicle, if one exists and the options
    //    are not ConnectedOnly.
    //    
    // 2. include one unavailable vehicle, if nothing else was included
    //    and the options are not ConnectedOnly.
    //    
    // 3. always include all actively connecting/connected vehicles of the type,
    //    and all vehicles updating firmware.
    
    private int AddVisibleVehicles(List<Vehicle> srcVehicles, List<Vehicle> dstVehicles, VisibleVehicleOptions options) {
      bool didInclude = false;
      Vehicle firstUnavailable = null;

      int prevCount = dstVehicles.Count;

      for (int j = 0; j < srcVehicles.Count; ++j) {

        var vehicle = srcVehicles[j];

        // A vehicle updating firmware is listed whatever its connection state or the options.
        if (vehicle.FirmwareUpdating) {
          dstVehicles.Add(vehicle);
          continue;
        }

        switch (vehicle.ConnectionState) {
        case ConnectionState.Connecting:
        case ConnectionState.Connected:
          dstVehicles.Add(vehicle);
          break;
        case ConnectionState.Disconnected:

          // add a disconnected vehicle, if one does not exist and a disconnected
          // vehicle is not currently being requested.
          if (!didInclude && options != VisibleVehicleOptions.ConnectedOnly) {
            dstVehicles.Add(vehicle);
            didInclude = true;
          }

          break;
        case ConnectionState.Unavailable:

          // a single unavailable vehicle is only added if no disconnected vehicle
          // is detected for this model.

          if (firstUnavailable == null && options != VisibleVehicleOptions.ConnectedOnly) {
            firstUnavailable = vehicle;
          }

          break;
        default:
          break;
        }
      }

      // Counts only what this call added, since dstVehicles already holds other models' vehicles.
      var diffCount = dstVehicles.Count - prevCount;

      // If nothing is added, then add the first discovered unavailable vehicle.

      if (diffCount == 0 && !didInclude && firstUnavailable != null && options != VisibleVehicleOptions.ConnectedOnly) {
        dstVehicles.Add(firstUnavailable);
        diffCount++;
      }

      return diffCount;
    }

    private bool ShouldIncludeVehicleModelId(byte modelId) {
      bool allowedModelId = (_VisibleVehicleTypes.Count == 0 || _VisibleVehicleTypes.Contains(modelId));
      // In a tournament only OverDrive models may be shown; disabled models are always blocked.
      bool blockedModelId = (_Lobby.IsTournamentGame && !Vehicle.IsOverDriveModelId(modelId)) || Vehicle.IsModelDisabled(modelId);

      return allowedModelId && !blockedModelId;
    }

    public List<Vehicle> VisibleVehicles() {
      var vehicles = new List<Vehicle>();
      var modelIds = VehiclePool.ModelIds;
      // Zero means no connected local vehicle, so every model uses the None option.
      byte localVehicleModelId = 0;

      GamePlayerData localPlayer = _Lobby.LocalPlayer;
      Vehicle localVehicle;
      if (localPlayer != null && TryGetVehicle(localPlayer.VehicleConnectionUUID, out localVehicle) && localVehicle.ConnectionState == ConnectionState.Connected) {
        localVehicleModelId = Vehicle.ModelIdFromVehicleId(localPlayer.VehicleConnectionUUID);
      }

      for (int j = 0; j < modelIds.Length; ++j) {

        var modelId = modelIds[j];
        var numAdded = 0;

        if (!ShouldIncludeVehicleModelId(modelId)) {
          continue;
        }

        // Repeats a test that ShouldIncludeVehicleModelId already makes.
        if (_Lobby.IsTournamentGame && !Vehicle.IsOverDriveModelId(modelId)) {
          continue;
        }

        VehicleModelGroup group;
        if (_VehiclesByModel.TryGetValue(modelId, out group)) {
          var vehiclesForModel = group.Vehicles;
          // For the local player's own model, only connected cars are offered, so it is not
          // offered to itself again.
          var options = (localVehicleModelId != modelId) ? VisibleVehicleOptions.None : VisibleVehicleOptions.ConnectedOnly;
          numAdded = AddVisibleVehicles(vehiclesForModel, vehicles, options);
          DAS.Debug("LobbyVehiclePool.VisibleVehicles", "ModelId: " + modelId + " count: " + numAdded);
        }

        // Ignore non-OverDrive models for placeholders.
        if (numAdded == 0 && Vehicle.IsOverDriveModelId(modelId)) {

          // Add placeholder vehicle if there are zero vehicles of this type
          Vehicle placeholderVehicle;
          if (VehiclePool.PlaceholderVehicles.TryGetValue(modelId, out placeholderVehicle)) {
            vehicles.Add(placeholderVehicle);
          }

          DAS.Debug("LobbyVehiclePool.VisibleVehicles", "ModelId: " + modelId + " PLACEHOLDER");
        }
      }

      return vehicles;
    }

    public List<Vehicle> VehiclesForModelId(byte modelId) {
      var results = new List<Vehicle>();
      VehicleModelGroup group;
      if (_VehiclesByModel.TryGetValue(modelId, out group)) {
        // Returns a copy, so callers can't change the group.
        results.AddRange(group.Vehicles);
      }
      return results;
    }

    public bool TryGetVehicle(UInt64 vehicleId, out Vehicle vehicle) {
      return _VehiclesById.TryGetValue(vehicleId, out vehicle);
    }

    public bool TryGetPlayerForVehicle(UInt64 vehicleId, out GamePlayerData gamePlayer) {
      return _Lobby.TryGetPlayerForVehicle(vehicleId, out gamePlayer);
    }

    public bool TryGetVehicleForPlayer(byte gamePlayerId, out Vehicle vehicle) {
      GamePlayerData gamePlayer;
      if (!_Lobby.TryGetPlayer(gamePlayerId, out gamePlayer)) {
        vehicle = null;
        return false;
      }
      // False when the player has no vehicle tracked here, even if the player exists.
      return _VehiclesById.TryGetValue(gamePlayer.VehicleConnectionUUID, out vehicle);
    }

    // A wholesale reset of the list to the items provided in the collection.
    public HashSet<byte> VisibleVehicleTypes {
      get {
        return _VisibleVehicleTypes;
      }
      set {
        // Replaces the set object; the pool filter reads the field on each call, so it picks up
        // the new set.
        _VisibleVehicleTypes = value;
      }
    }

    public void StartObservingLobby() {
      if (!_IsObservingLobby) {
        DAS.Debug("LobbyVehiclePool.StartObservingLobby", string.Empty);
        _IsObservingLobby = true;
        ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleLobbyUpdated;
      }
    }

    public void StopObservingLobby() {
      if (_IsObservingLobby) {
        DAS.Debug("LobbyVehiclePool.StopObservingLobby", string.Empty);
        ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleLobbyUpdated;
        _IsObservingLobby = false;
      }
    }

    public void StartDiscoveringVehicles() {
      // Discovery needs lobby updates too, so lobby observing starts first.
      StartObservingLobby();
      if (!_IsDiscoveringVehicles) {
        _IsDiscoveringVehicles = true;
        _VehiclePool.ContentsChangedEvent += HandleVehiclePoolContentsChanged;
        _VehiclePool.StartDiscoveringVehicles();
      }
    }

    public void StopDiscoveringVehicles() {
      // Lobby observing stops as well, even if StartObservingLobby was called on its own.
      StopObservingLobby();
      if (_IsDiscoveringVehicles) {
        _VehiclePool.ContentsChangedEvent -= HandleVehiclePoolContentsChanged;
        _VehiclePool.StopDiscoveringVehicles();
        _IsDiscoveringVehicles = false;
      }
    }

    //
    // Vehicle changes
    //

    private void StartObservingVehicle(Vehicle vehicle) {
      if (!_ObservedVehicles.ContainsKey(vehicle.UuId)) {
        _ObservedVehicles[vehicle.UuId] = vehicle;
        vehicle.ConnectionStateEvent += HandleVehicleConnectionStateChanged;
        vehicle.BatteryStateEvent += HandleVehicleChanged;
        vehicle.NameEvent += HandleVehicleChanged;
        vehicle.FirmwareVersionEvent += HandleVehicleChanged;
        vehicle.LevelEvent += HandleVehicleChanged;
      }
    }

    private void StopObservingVehicle(Vehicle vehicle) {
      if (_ObservedVehicles.ContainsKey(vehicle.UuId)) {
        _ObservedVehicles.Remove(vehicle.UuId);
        vehicle.ConnectionStateEvent -= HandleVehicleConnectionStateChanged;
        vehicle.BatteryStateEvent -= HandleVehicleChanged;
        vehicle.NameEvent -= HandleVehicleChanged;
        vehicle.FirmwareVersionEvent -= HandleVehicleChanged;
        vehicle.LevelEvent -= HandleVehicleChanged;
      }
    }

    private void StopObservingVehicles() {
      // Takes a copy, because StopObservingVehicle removes entries from the dictionary.
      var observedVehicles = _ObservedVehicles.Values.ToList();
      for (int j = 0; j < observedVehicles.Count; ++j) {
        var vehicle = observedVehicles[j];
        StopObservingVehicle(vehicle);
      }
    }

    //
    // Vehicle Pool
    //

    // get the specified vehicle; if it is not tracked yet, then look it up
    // and populate the vehicle lookups.
    private Vehicle AddVehicleWithIdentifier(UInt64 vehicleId) {

      Vehicle vehicle;
      if (!TryGetVehicle(vehicleId, out vehicle)) {
        // A new vehicle is added to both lookups and hooked before it is returned, so the maps
        // stay in step.
        var newVehicle = Vehicle.VehicleForUuId(vehicleId);
        vehicle = newVehicle;
        _VehiclesById[vehicleId] = vehicle;

        VehicleModelGroup group;
        if (!_VehiclesByModel.TryGetValue(vehicle.ModelId, out group)) {
          group = new VehicleModelGroup(vehicle.ModelId);
          _VehiclesByModel[vehicle.ModelId] = group;
        }
        group.AddVehicle(vehicle);
        StartObservingVehicle(vehicle);
      }

      return vehicle;
    }

    //
    // Lobby
    //

    private void HandleLobbyUpdated() {

      if (!_Lobby.DoesLobbyExist) {
        // With no lobby the cache is emptied, but the vehicles already tracked stay.
        _PlayerVehicleCache.Clear();
        return;
      }

      var cachedPlayerVehicles = new Dictionary<byte, UInt64>();

      // All players are iterated over, regardless of connection state.
      for (int j = 0; j < _Lobby.SlotPlayers.Count; ++j) {
        var kv = (_Lobby.SlotPlayers.ElementAt(j));
        var gamePlayer = kv.Value;

        // A uuid of zero means the player has no vehicle.
        if (gamePlayer.VehicleConnectionUUID > 0) {
          var record = new LobbyVehicleRecord();
          record.ConnectionState = gamePlayer.ConnectionState;
          record.BatteryState = gamePlayer.BatteryState;
          record.GamePlayerId = gamePlayer.GamePlayerId;
          HandleLobbyVehicleChanged(gamePlayer.VehicleConnectionUUID, record);
          cachedPlayerVehicles[gamePlayer.GamePlayerId] = gamePlayer.VehicleConnectionUUID;
        }
      }

      // Swapped in whole, so players who left the lobby drop out of the cache.
      _PlayerVehicleCache = cachedPlayerVehicles;
    }

    // account for a player connecting/disconnecting
    private void HandleLobbyVehicleChanged(ulong vehicleId, LobbyVehicleRecord record) {
      if (vehicleId == 0) {
        return;
      }

      var vehicle = AddVehicleWithIdentifier(vehicleId);
      DAS.Debug("LobbyVehiclePool.HandleLobbyVehicleChanged", "" + vehicleId.ToString("X") + " -> " + record.ConnectionState);
      // The lobby record overrides the vehicle's own state for vehicles held by players.
      vehicle._LobbyVehiclePool_UpdateWithRecord(record);

      if (VehicleChangedEvent != null) {
        VehicleChangedEvent(vehicle);
      }
    }

    private void HandleVehicleConnectionStateChanged(Vehicle vehicle, ConnectionState oldState, ConnectionState newState) {
      DAS.Debug("LobbyVehiclePool.HandleVehicleConnectionStateChanged", "" + vehicle.UuId.ToString("X") + " : " + oldState + " -> " + newState);
      HandleVehicleChanged(vehicle);
    }

    private void HandleVehicleChanged(Cyvavio.Models.Vehicle vehicle) {

      // Vehicles in the lobby report through HandleLobbyVehicleChanged; ignoring them here avoids
      // a second event.
      if (_Lobby.HasVehicle(vehicle.UuId)) {
        // If this vehicle is actively added into a lobby, changes are
        // reported through the lobby instead.
        DAS.Debug("LobbyVehiclePool.HandleVehicleChanged", "" + vehicle.UuId.ToString("X") + " IN LOBBY");
        return;
      }

      Vehicle localVehicle;
      if (TryGetVehicle(vehicle.UuId, out localVehicle)) {
        if (VehicleChangedEvent != null) {
          VehicleChangedEvent(localVehicle);
        }
        DAS.Debug("LobbyVehiclePool.HandleVehicleChanged", "" + vehicle.UuId.ToString("X"));
      }
    }

    // track and sort vehicles in the vehicle pool over time
    private Vehicle AddVehiclePoolVehicle(Vehicle vehicle) {

      Vehicle localVehicle = AddVehicleWithIdentifier(vehicle.UuId);

      return localVehicle;
    }

    // VehiclePool's state variables have changed
    private void HandleVehiclePoolContentsChanged(UpdateType changeType, Vehicle vehicle) {

      ulong vehicleUuId = vehicle.UuId;

      switch (changeType) {
      case UpdateType.Appeared:
        {
          // Never null, since AddVehicleWithIdentifier always returns a vehicle.
          var addedVehicle = AddVehiclePoolVehicle(vehicle);
          if (ContentsChangedEvent != null && addedVehicle != null) {
            DAS.Debug("LobbyVehiclePool.ContentsChanged", "" + vehicleUuId.ToString("X"));
            ContentsChangedEvent(changeType, addedVehicle);
          }
        }
        break;
      default:
        break;
      }

      // Runs for every change type, including ones the switch ignores.
      HandleVehicleChanged(vehicle);
    }
  }
}
