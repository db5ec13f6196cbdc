/*
 * Models one physical, virtual or placeholder vehicle as an object kept in a static pool keyed by
 * its 64-bit id. The id's bit fields carry a product id (bits 48-63), a model id (bits 32-39) and
 * a short id (low 16 bits). State such as connection, battery, signal, name and firmware arrives
 * from three feeds: native Bridge.VehicleServices callbacks, advertisement broadcasts while not
 * connected, and lobby records, and each lands in a setter that raises its event only when the
 * value changes. Native callbacks are static methods that post to the main thread and resolve the
 * instance through the pool, so they reach only vehicles created by VehicleForUuId. Vehicle types
 * come from the engine via RefreshVehicleTypes and must be loaded before any vehicle is
 * constructed, because the constructor reads its name, image and class from that table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;

namespace Cyvavio.Models
{
  using VehicleType = Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType;
  public class Vehicle
  {
    /// <summary>
    /// Selects which feed may write state: advertisement updates are applied only while this is
    /// VehicleServices, while lobby records are written through their own methods whatever the
    /// source.
    /// </summary>
    public enum EventSource
    {
      VehicleServices,
      Lobby,
    }

    /// <summary>
    /// These product ids are compared against bits 48-63 of a vehicle id by IsVirtual and
    /// IsPlaceholder, and CreatePlaceholderVehicleId writes PlaceholderProductId into that field.
    /// </summary>
    public static readonly ushort CyvavioProductId = 0xBEEF;
    public static readonly ushort VirtualProductId = 0xDEAD;
    public static readonly ushort PlaceholderProductId = 0xDEAF;
    /// <summary>
    /// Cleared when a vehicle-type request is sent and set once the engine's reply has been stored,
    /// so callers can poll it before constructing vehicles.
    /// </summary>
    public static bool IsDataRequestCompleted = false;

    public ulong UuId { get; private set; } // Unique ID of the vehicle managed by Bluetooth subsystem. Don't use for anything other than identifying this vehicle to Bluetooth.
    /// <summary>
    /// Low 16 bits of UuId: for 0xBEEF000300001234 this is 0x1234, which also appears in the
    /// fallback Name.
    /// </summary>
    public ushort ShortUuId { get { return (ushort)(UuId & 0xFFFF); } }

    public string Model { get; private set; } // Model type of vehicle.
    public MG.VehicleClass VehicleClass { get; private set; }
    /// <summary>
    /// Same extraction as ModelIdFromVehicleId: 0xBEEF000300001234 gives model id 3.
    /// </summary>
    public byte ModelId { get { return (byte)((UuId >> 32) & 0xFF); } }
    public string Image { get; private set; }
    public string GameSyncGroup { get { return _GameSyncGroup; } }
    public string GameSyncState { get; private set; }
    /// <summary>
    /// Set true by CreatePlaceholderVehicle and CreateFakeVehicleForType; the constructor starts it
    /// false.
    /// </summary>
    public bool IsFake;

    /// <summary>
    /// Written by the VehicleEventSource property, and also reset directly, without its debug log,
    /// by the ConnectionState setter when the state becomes Connected or Disconnected.
    /// </summary>
    private Vehicle.EventSource _VehicleEventSource;

    private const string _GameSyncGroup = "Vehicle";

    // While connected we pull updates from the BleVehicleClientController directly,
    // but when disconnected we still want to represent the latest known state of the
    // vehicle.  So we update the state from advertisement messages that the
    // vehicle continually broadcasts to his bay.
    private void OnAdvertisementUpdate(Cyvavio.Bridge.AdvertisementData advertisementData)
    {
      // While the lobby owns this vehicle's state, broadcast data is dropped so it cannot
      // overwrite values taken from lobby records.
      if (VehicleEventSource != EventSource.VehicleServices)
      {
        return;
      }

      // Each assignment goes through a setter that raises its own event only on change;
      // ConnectionState may also switch broadcasting on or off and reset the event source.
      FirmwareVersion = advertisementData.FirmwareVersion;
      RSSI = advertisementData.RSSI;
      Proximity = advertisementData.Proximity;
      BatteryState = advertisementData.BatteryState;
      ConnectionState = advertisementData.ConnectionState;
      Name = advertisementData.UTF8Name;
    }

    private Vehicle(ulong uuId)
    {
      UuId = uuId;
      // FindTypeEntry substitutes model id 100 for an unknown model; if the type table is not
      // loaded, or neither entry exists, this line fails, so RefreshVehicleTypes must have
      // completed first.
      var type = GetVehicleType(FindTypeEntry(uuId));
      Model = type.name;
      Image = type.image;
      // Name starts as the model name; a later empty name from advertisements or the lobby
      // switches the getter to its fallback text.
      Name = Model;
      GameSyncState = type.gameSyncState;
      VehicleClass = type.vehicleClass;
      IsFake = false;
      // Registers the static firmware handlers with the bridge on every construction; they are the
      // same static methods each time.
      SetFirmwareUpdateHandlers();
    }

    public static Vehicle VehicleForUuId(ulong uuId)
    {
      Vehicle vehicle = null;
      // Returns the cached instance when present, so each id maps to one object for callbacks to
      // find; an uncached id of 0 yields null instead of a new vehicle.
      if (!_FactoryVehiclePool.TryGetValue(uuId, out vehicle) && uuId != 0)
      {
        vehicle = new Vehicle(uuId);
        _FactoryVehiclePool[uuId] = vehicle;
      }

      return vehicle;
    }

    public static byte ModelIdFromVehicleId(ulong vehicleId)
    {
      return (byte)((vehicleId >> 32) & 0xFF);
    }

    public static bool IsVirtual(ulong vehicleId)
    {
      const ulong productIdMask = 0xFFFF000000000000;
      // Keeps only bits 48-63: for 0xDEAD000200000001 the shift gives 0xDEAD, so IsVirtual returns
      // true.
      var productId = (ushort)((vehicleId & productIdMask) >> 48);
      return VirtualProductId == productId;
    }

    public static bool IsPlaceholder(ulong vehicleId)
    {
      const ulong productIdMask = 0xFFFF000000000000;
      var productId = (ushort)((vehicleId & productIdMask) >> 48);
      return PlaceholderProductId == productId;
    }

    public static bool FirmwareVersionCompatibleWithVersion(ushort firmwareVersion,
                                                            ushort vehicleVersion)
    {
      // An exact match with the app's firmware is compatible, and so are the two listed beta
      // builds whatever firmware the app carries.
      bool compatible = (firmwareVersion == vehicleVersion ||
                         vehicleVersion == 3387 ||        // beta 1 version.
                         vehicleVersion == 3391);         // beta 2 version.
      // The bootloader version 1 overrides everything: (1, 1) is an exact match yet returns false,
      // while (5000, 3387) returns true.
      bool isBL = vehicleVersion == 0x1;                // bootloader version.

      return isBL ? false : compatible;
    }

    /// <summary>
    /// True for 8241 and 8242 inclusive and for 9506 through 9830; 9831 itself falls outside.
    /// </summary>
    public static bool FirmwareVersionIsFactory(ushort version)
    {
      // "Local Factory" / Alpha Q firmware are 8241 and 8242
      if (version >= 8241 && version <= 8242)
      {
        return true;
      }

      // 1.0.10-0 Factory Firmware used between AlphaT and B5 Factory
      if (version >= 9506 && version < 9831)
      {
        return true;
      }

      return false;
    }

    public static bool FirmwareVersionIsBootloader(ushort version)
    {
      return version == 0x1;
    }

    public static ulong CreatePlaceholderVehicleId(byte modelId, int identifier)
    {
      // Worked example: modelId 9 and identifier 5 give 0xDEAF000900000005; the identifier is ORed
      // in as is, so only non-negative identifiers leave the model and product fields untouched.
      ulong vehicleId = ((ulong)PlaceholderProductId) << 48;
      vehicleId |= (ulong)(modelId & 0xFF) << 32;
      vehicleId |= (ulong)identifier;
      return vehicleId;
    }

    public static Vehicle CreatePlaceholderVehicle(byte modelId, int identifier)
    {
      ulong vehicleId = CreatePlaceholderVehicleId(modelId, identifier);
      DAS.Debug("Vehicle.CreatePlaceholderVehicle", string.Format("modelId: {0} id: {1} => {2:X}", modelId, identifier, vehicleId));
      // The placeholder is built directly and never added to the pool, so static native callbacks
      // do not resolve to it; its firmware version is one of the beta builds that
      // FirmwareVersionCompatibleWithVersion always accepts.
      var vehicle = new Vehicle(vehicleId);
      vehicle.IsFake = true;
      vehicle.FirmwareVersion = 3387;
      return vehicle;
    }

    public static bool IsOverDriveModel(ulong vehicleId)
    {
      byte modelId = ModelIdFromVehicleId(vehicleId);
      return IsOverDriveModelId(modelId);
    }

    public static bool IsOverDriveModelId(byte modelId)
    {
      bool rc = false;
      // Both bounds are inclusive and come from VehiclePool.
      if (modelId >= VehiclePool.MODEL_ID_OVERDRIVE_MIN && modelId <= VehiclePool.MODEL_ID_OVERDRIVE_MAX)
      {
        rc = true;
      }
      return rc;
    }

    public static bool IsModelDisabled(byte modelId)
    {
      return false;
    }

    public EventSource VehicleEventSource
    {
      get
      {
        return _VehicleEventSource;
      }
      set
      {
        // Logs and stores only on change; no event is raised when the source changes.
        if (_VehicleEventSource != value)
        {
          DAS.Debug("Vehicle.VehicleEventSource", string.Format("{0:X} Change Event Source: {1} -> {2}", UuId, _VehicleEventSource, value));
          _VehicleEventSource = value;
        }
      }
    }

    private byte FindTypeEntry(ulong uuId)
    {
      byte modelId = (byte)((uuId >> 32) & 0xFF);
      // Ids absent from the type table map to entry 100 so the constructor still finds a type;
      // _VehicleTypes must already be non-null here.
      return !_VehicleTypes.ContainsKey(modelId) ? (byte)100 : modelId;
    }

    ///<summary>
    /// Create an old fake vehicle for use in pre vehicle menu days.  Do not use in new work.
    ///</summary>
    public static Vehicle CreateFakeVehicleForType(uint vehicleType)
    {
      // BitConverter reads these bytes in machine order; on little-endian hardware byte 4 lands in
      // bits 32-39, the ModelId slot, and bytes 6-7 form the product id in bits 48-63.
      byte[] uuidHigh = new byte[8] { 0x00, 0x00, 0x00, 0x00, (byte)vehicleType, 0x00, 0xAF, 0xDE };
      ulong uuid = System.BitConverter.ToUInt64(uuidHigh, 0);
      DAS.Debug("Sam", "uuid: " + System.BitConverter.ToString(uuidHigh, 0, 8) + "uuid: " + string.Format("0x{0:X}", uuid));
      // Like CreatePlaceholderVehicle, the result bypasses the pool.
      Vehicle vehicle = new Vehicle(uuid);
      vehicle.IsFake = true;
      vehicle.FirmwareVersion = 3387;
      return vehicle;
    }

    public override string ToString()
    {
      // Produces text such as "<Cyvavio.Models.Vehicle: [model] BEEF000300001234>", with the id in
      // uppercase hex.
      return string.Format("<{0}: [{1}] {2:X}>", GetType(), Model, UuId);
    }

    public void UpdateWithAdvertisementData(Cyvavio.Bridge.AdvertisementData advertisementData)
    {
      // Public entry for advertisement data that arrives outside the native callback; it passes
      // the same event-source check.
      OnAdvertisementUpdate(advertisementData);
    }

    public void PostEmotionEvent(VehicleEmotionEvent emotionEvent)
    {
      // Emotion events are keyed by ModelId, so all vehicles of one model share the same target.
      ApplicationServices.EmotionService.PostVehicleEmotionEvent(this.ModelId, emotionEvent);
    }

    public bool IsOverDriveModel()
    {
      return IsOverDriveModel(this.UuId);
    }

    // Proximity //
    public event Action<Vehicle> ProximityEvent;

    private Proximity _Proximity;

    public Proximity Proximity
    {
      get { return _Proximity; }
      private set
      {
        // Comparing before storing means assigning the same value never raises; RSSI, Level,
        // Bounty, FirmwareVersion, Name and BatteryState follow the same pattern.
        if (_Proximity != value)
        {
          _Proximity = value;
          if (ProximityEvent != null)
          {
            ProximityEvent(this);
          }
        }
      }
    }

    // RSSI //
    public event Action<Vehicle> RSSIEvent;

    private int _RSSI;

    public int RSSI
    {
      get { return _RSSI; }
      private set
      {
        if (_RSSI != value)
        {
          _RSSI = value;
          if (RSSIEvent != null)
          {
            RSSIEvent(this);
          }
        }
      }
    }

    // Robot Level //
    public event Action<Vehicle> LevelEvent;

    private ushort _Level;

    public ushort Level
    {
      get { return _Level; }
      // Unlike its neighbours, Level can be set from outside the class; nothing in this class
      // assigns it.
      set
      {
        if (_Level != value)
        {
          _Level = value;
          if (LevelEvent != null)
          {
            LevelEvent(this);
          }
        }
      }
    }

    // Bounty //
    public event Action<Vehicle> BountyEvent;

    private ushort _Bounty;

    public ushort Bounty
    {
      get { return _Bounty; }
      private set
      {
        if (_Bounty != value)
        {
          _Bounty = value;
          if (BountyEvent != null)
          {
            BountyEvent(this);
          }
        }
      }
    }

    // Firmware Version //
    public event Action<Vehicle> FirmwareVersionEvent;

    private ushort _FirmwareVersion;

    public ushort FirmwareVersion
    {
      get { return _FirmwareVersion; }
      private set
      {
        if (_FirmwareVersion != value)
        {
          _FirmwareVersion = value;
          if (FirmwareVersionEvent != null)
          {
            FirmwareVersionEvent(this);
          }
        }
      }
    }

    // Name //
    public event Action<Vehicle> NameEvent;

    private string _Name;
    private string _NewName;

    public string Name
    {
      get
      {
        // A null or empty name falls back to the model plus the hex short id: Model "X" with
        // ShortUuId 0x1234 gives "X 1234".
        if (string.IsNullOrEmpty(_Name))
        {
          return string.Format("{0} {1:X}", Model, ShortUuId);
        }
        else
        {
          return _Name;
        }
      }

      private set
      {
        // The comparison uses the raw field, so setting "" after a real name raises NameEvent and
        // the getter then returns the fallback.
        if (_Name != value)
        {
          _Name = value;
          if (NameEvent != null)
          {
            NameEvent(this);
          }
        }
      }
    }

    public void SetName(string name, Action<OperationStatus> completionBlock)
    {
      // Only one rename is tracked: calling again before the reply replaces both the pending name
      // and the completion block, and the earlier block is not called.
      _NewName = name;
      _NameCompletionBlock = completionBlock;
      Cyvavio.Bridge.VehicleServices.SetName(UuId, _NewName, OnNameUpdate);
    }

    [MonoPInvokeCallback(typeof(Cyvavio.Bridge.VehicleServices.NameUpdateHandler))]
    private static void OnNameUpdate(ulong uuId, OperationStatus status)
    {
        // Native callbacks arrive off the main thread, so the lookup and all state changes are
        // posted to it; the indexer requires the id to be in the pool.
        DispatchQueue.MainThreadDispatchQueue.Async(() =>
                                                    {
                                                      Vehicle vehicle = _FactoryVehiclePool[uuId];
                                                      if (vehicle != null)
                                                      {
                                                          vehicle.OnNameUpdate(status);
                                                      }
                                                    });
    }

    private void OnNameUpdate(OperationStatus status)
    {
      if (status == OperationStatus.Success)
      {
        // Name changes only on success; the completion block gets the status either way and must
        // be non-null, since it is invoked without a check.
        Name = _NewName;
      }

      _NameCompletionBlock(status);
    }

    // Battery State //
    public event Action<Vehicle> BatteryStateEvent;

    private BatteryState _BatteryState;

    public BatteryState BatteryState
    {
      get { return _BatteryState; }
      set
      {
        if (_BatteryState != value)
        {
          _BatteryState = value;
          if (BatteryStateEvent != null)
          {
            BatteryStateEvent(this);
          }
        }
      }
    }

    public bool IsBatteryLow()
    {
      // BatteryState is a flag set, so low battery and charging can hold at the same time.
      return ((BatteryState & BatteryState.LowBattery) == BatteryState.LowBattery);
    }

    public bool IsOnCharger()
    {
      return ((BatteryState & BatteryState.Charging) == BatteryState.Charging);
    }

    // Connection State //
    public event Action<Vehicle, ConnectionState, ConnectionState> ConnectionStateEvent;

    private bool _IsBroadcastingAdvertisementData;
    private ConnectionState _ConnectionState;

    public ConnectionState ConnectionState
    {
      get
      {
        return _ConnectionState;
      }
      private set
      {
        if (_ConnectionState != value)
        {
          ConnectionState previousState = _ConnectionState;
          _ConnectionState = value;
          // Reaching a settled Connected or Disconnected state hands the vehicle back to
          // VehicleServices as event source, bypassing the VehicleEventSource log.
          if (_ConnectionState == Cyvavio.ConnectionState.Disconnected || _ConnectionState == Cyvavio.ConnectionState.Connected)
          {
            _VehicleEventSource = Vehicle.EventSource.VehicleServices;
          }
          // Advertisements are the only feed while not connected, so broadcasting starts on any
          // non-Connected state and stops once Connected; the flag keeps starts and stops paired.
          if (_ConnectionState != Cyvavio.ConnectionState.Connected && !_IsBroadcastingAdvertisementData)
          {
            _IsBroadcastingAdvertisementData = true;
            Cyvavio.Bridge.VehicleServices.StartBroadcastingAdvertisementUpdates(this.UuId, OnAdvertisementUpdate, OnProximityUpdate);
          }
          else if (_ConnectionState == Cyvavio.ConnectionState.Connected && _IsBroadcastingAdvertisementData)
          {
            _IsBroadcastingAdvertisementData = false;
            Cyvavio.Bridge.VehicleServices.StopBroadcastingAdvertisementUpdates(this.UuId, OnAdvertisementUpdate, OnProximityUpdate);
          }
          if (ConnectionStateEvent != null)
          {
            // Subscribers get the previous and new states after broadcasting and the event source
            // have already been updated.
            ConnectionStateEvent(this, previousState, _ConnectionState);
          }
        }
      }
    }

    public void SetDesiredConnectionState(Cyvavio.DesiredConnectionState connectionState, Action<OperationStatus> completionBlock = null)
    {
      // Relies on DesiredConnectionState values matching ConnectionState values; when already in
      // that state, success is reported at once and the bridge is not called.
      if (this.ConnectionState == (Cyvavio.ConnectionState)connectionState)
      {
        if (completionBlock != null) completionBlock(OperationStatus.Success);
        return;
      }
      // One request is tracked at a time; a newer call replaces the stored target and completion
      // block.
      _DesiredConnectionState = connectionState;
      _ConnectionStateCompletionBlock = completionBlock;
      Bridge.VehicleServices.SetDesiredConnectionState(UuId, connectionState, OnConnectionState);
    }

    [MonoPInvokeCallback(typeof(Cyvavio.Bridge.VehicleServices.ConnectionStateHandler))]
    private static void OnConnectionState(ulong uuId, OperationStatus status)
    {
        DispatchQueue.MainThreadDispatchQueue.Async(() =>
                                                    {
                                                      Vehicle vehicle = _FactoryVehiclePool[uuId];
                                                      if (vehicle != null)
                                                      {
                                                        vehicle.OnConnectionState(status);
                                                      }
                                                    });
    }

    private void OnConnectionState(OperationStatus status)
    {
      // With Connected desired, success sets Connected and failure sets Disconnected; with
      // Disconnected desired, only success sets Disconnected and a failure leaves the state as it
      // was. Either way the block runs once and is cleared.
      if (_DesiredConnectionState == Cyvavio.DesiredConnectionState.Connected)
      {
        if (status == OperationStatus.Success)
        {
          this.ConnectionState = Cyvavio.ConnectionState.Connected;
        }
        else
        {
          this.ConnectionState = Cyvavio.ConnectionState.Disconnected;
        }
      }
      else if (status == OperationStatus.Success)
      {
        this.ConnectionState = Cyvavio.ConnectionState.Disconnected;
      }
      if (_ConnectionStateCompletionBlock != null)
      {
        _ConnectionStateCompletionBlock(status);
      }
      _ConnectionStateCompletionBlock = null;
    }

    // Firmware Update State //
    public event Action<ulong, bool, float> FirmwareUpdateEvent;

    private bool _FirmwareUpdatePending;
    private bool _FirmwareUpdating;
    private float _FirmwareProgress;

    public bool FirmwareUpdating
    {
      get
      {
        // Reads true from the moment UpdateFirmware is called, before the first progress report
        // arrives.
        return (_FirmwareUpdatePending || _FirmwareUpdating);
      }
      private set
      {
        if (_FirmwareUpdating != value)
        {
          bool prev = _FirmwareUpdating;
          _FirmwareUpdating = value;
          if (FirmwareUpdateEvent != null)
          {
            // Start and stop are reported with progress 0.
            FirmwareUpdateEvent(this.UuId, value, 0);
          }
          // OnFirmwareComplete fires only on a true-to-false change.
          if (prev && !_FirmwareUpdating && OnFirmwareComplete != null)
          {
            OnFirmwareComplete(this.UuId, this.FirmwareVersion);
          }
        }
        // Any assignment clears the pending flag, even when the value itself was unchanged.
        _FirmwareUpdatePending = false;
      }
    }

    /// <summary>
    /// A single public delegate field, called from the FirmwareUpdating setter with the id and the
    /// stored firmware version.
    /// </summary>
    public Action<ulong, ushort> OnFirmwareComplete;

    public float FirmwareProgress
    {
      get
      {
        return _FirmwareProgress;
      }
      private set
      {
        // There is no change check: every progress value raises FirmwareUpdateEvent with updating
        // true, including the final 1 set on completion.
        _FirmwareProgress = value;
        if (FirmwareUpdateEvent != null)
        {
          FirmwareUpdateEvent(this.UuId, true, value);
        }
      }
    }

    public ReadOnlyCollection<ItemBay> ItemBays { get; private set; }

    [MonoPInvokeCallback(typeof(Cyvavio.Bridge.VehicleServices.ProximityUpdateHandler))]
    private static void OnProximityUpdate(ulong uuId, int rssi, Proximity proximity)
    {
        DispatchQueue.MainThreadDispatchQueue.Async(() =>
                                                    {
                                                      Vehicle vehicle = _FactoryVehiclePool[uuId];
                                                      if (vehicle != null)
                                                      {
                                                        vehicle.OnProximityUpdate(rssi, proximity);
                                                      }
                                                    });
    }

    private void OnProximityUpdate(int rssi, Proximity proximity)
    {
      RSSI = rssi;
      Proximity = proximity;
    }

    [MonoPInvokeCallback(typeof(Cyvavio.Bridge.VehicleServices.AdvertisementUpdateHandler))]
    private static void OnAdvertisementUpdate(ulong uuId, IntPtr advertisementDataPtr)
    {
      // The structure is copied into a managed value on the calling thread, so the posted closure
      // never reads the native pointer later.
      var advertisementData = (Cyvavio.Bridge.AdvertisementData)Marshal.PtrToStructure(advertisementDataPtr, typeof(Cyvavio.Bridge.AdvertisementData));
        DispatchQueue.MainThreadDispatchQueue.Async(() =>
                                                    {
                                                      Vehicle vehicle = null;
                                                      // TryGetValue is used here, so ids that are not
                                                      // pooled are ignored.
                                                      if (_FactoryVehiclePool.TryGetValue(uuId, out vehicle))
                                                      {
                                                        vehicle.OnAdvertisementUpdate(advertisementData);
                                                      }
                                                    });
    }

    [MonoPInvokeCallback(typeof(Cyvavio.Bridge.VehicleServices.FirmwareUpdateProgressHandler))]
    private static void OnFirmwareUpdateProgress(ulong uuId, float progress)
    {
        DispatchQueue.MainThreadDispatchQueue.Async(() =>
                                                    {
                                                      Vehicle vehicle = null;
                                                      if (_FactoryVehiclePool.TryGetValue(uuId, out vehicle))
                                                      {
                                                        vehicle.OnFirmwareUpdateProgress(progress);
                                                      }
                                                    });
    }

    [MonoPInvokeCallback(typeof(Cyvavio.Bridge.VehicleServices.FirmwareUpdateCompletionHandler))]
    private static void OnFirmwareUpdateCompleted(ulong uuId, FirmwareUpdateStatus status)
    {
        DispatchQueue.MainThreadDispatchQueue.Async(() =>
                                                    {
                                                      Vehicle vehicle = null;
                                                      if (_FactoryVehiclePool.TryGetValue(uuId, out vehicle))
                                                      {
                                                        vehicle.OnFirmwareUpdateCompleted(status);
                                                      }
                                                    });
    }

    private void OnFirmwareUpdateProgress(float progress)
    {
      FirmwareProgress = progress;
      // Progress is published before the flag, so the first report raises two FirmwareUpdateEvent
      // calls, (id, true, progress) then (id, true, 0); later reports raise only the first.
      FirmwareUpdating = true;
    }

    private void OnFirmwareUpdateCompleted(FirmwareUpdateStatus status)
    {
      // On completion subscribers see (id, true, 1), then (id, false, 0) plus OnFirmwareComplete
      // if updating had been true; on success the stored version becomes the app's bundled
      // firmware, raising FirmwareVersionEvent if it differs.
      FirmwareProgress = 1;
      FirmwareUpdating = false;

      if (status == FirmwareUpdateStatus.Success)
      {
        FirmwareVersion = GetCurrentFirmwareVersion();
      }
    }

    private void SetFirmwareUpdateHandlers()
    {
        Bridge.VehicleServices.FirmwareUpdateProgressHandler vehicleServicesFirmwareUpdateProgressHandler =
            OnFirmwareUpdateProgress;
        Bridge.VehicleServices.FirmwareUpdateCompletionHandler vehicleServicesFirmwareUpdateCompletionHandler =
            OnFirmwareUpdateCompleted;
        Bridge.VehicleServices.SetFirmwareUpdateHandlers(vehicleServicesFirmwareUpdateProgressHandler, vehicleServicesFirmwareUpdateCompletionHandler);
    }

    public void UpdateFirmware(ushort version, FirmwareUpdateOptions options)
    {
      // Marks the update as pending so FirmwareUpdating reads true at once; the next assignment to
      // FirmwareUpdating clears it.
      _FirmwareUpdatePending = true;
      Cyvavio.Bridge.VehicleServices.UpdateFirmware(UuId, version, options);
    }

    public void UpdateFirmware(ushort version)
    {
        UpdateFirmware(version, FirmwareUpdateOptions.None);
    }

    public bool IsCompatibleWithCurrentFirmware()
    {
      return FirmwareVersionCompatibleWithVersion(GetCurrentFirmwareVersion(), FirmwareVersion);
    }

    public bool FirmwareRequiresAppUpdate()
    {
      // Example: with app firmware 5000, a vehicle on 5100 is incompatible and newer, so this
      // returns true; a vehicle on 4900 returns false, because the vehicle needs new firmware
      // rather than the app needing an update.
      return (IsCompatibleWithCurrentFirmware() == false && FirmwareVersion > GetCurrentFirmwareVersion());
    }

    public static ushort GetCurrentFirmwareVersion()
    {
      // 0 marks "not fetched yet", so the bridge is asked once and the value reused; if the bridge
      // itself returns 0, it is asked again on every call.
      if (kFirmwareVersionCurrent == 0)
      {
        kFirmwareVersionCurrent = Cyvavio.Bridge.VehicleServices.GetCurrentFirmware();
      }
      return kFirmwareVersionCurrent;
    }

    private static void AddVehicleDefinition(VehicleType vehicleType)
    {
      if (_VehicleTypes == null)
      {
        _VehicleTypes = new Dictionary<byte, VehicleType>();
      }
      // A later definition with the same model id replaces the earlier one; entries are never
      // removed.
      _VehicleTypes[vehicleType.modelId] = vehicleType;
    }

    public static string GetVehicleStringKey(byte modelId)
    {
      VehicleType vehicleType;
      // Returns an empty string when types are not loaded or the model is unknown; GetVehicleType
      // returns null in the same cases.
      if (null == _VehicleTypes || !_VehicleTypes.TryGetValue(modelId, out vehicleType))
      {
        return string.Empty;
      }

      return vehicleType.name;
    }

    public static string GetVehicleDisplayName(byte modelId)
    {
      VehicleType vehicleType;
      if (null == _VehicleTypes || !_VehicleTypes.TryGetValue(modelId, out vehicleType))
      {
        return string.Empty;
      }

      return vehicleType.displayName;
    }

    public static string GetVehicleImageAssetName(byte modelId)
    {
      VehicleType vehicleType;
      if (null == _VehicleTypes || !_VehicleTypes.TryGetValue(modelId, out vehicleType))
      {
        return string.Empty;
      }

      return vehicleType.image;
    }

    public static Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType GetVehicleType(byte modelId)
    {
      if (_VehicleTypes != null && _VehicleTypes.ContainsKey(modelId))
        return _VehicleTypes[modelId];
      return null;
    }

    /// <summary>
    /// Only VehicleForUuId adds entries and none are removed, so pooled instances are what the
    /// static callbacks and SetEventSource reach.
    /// </summary>
    private static Dictionary<ulong, Vehicle> _FactoryVehiclePool = new Dictionary<ulong, Vehicle>();
    private static ushort kFirmwareVersionCurrent = 0;

    private static Dictionary<byte, VehicleType> _VehicleTypes;

    /// <summary>
    /// Pending request state for SetDesiredConnectionState and SetName, one request of each kind
    /// per vehicle at a time.
    /// </summary>
    private DesiredConnectionState _DesiredConnectionState = DesiredConnectionState.Disconnected;
    private Action<OperationStatus> _ConnectionStateCompletionBlock;
    private Action<OperationStatus> _NameCompletionBlock;

    // Types //
    public static void RefreshVehicleTypes()
    {
      s_Delegate.RefreshVehicleTypes();
    }

    private static VehicleTypeDelegate s_Delegate = new VehicleTypeDelegate();

    private class VehicleTypeDelegate
    {
      public VehicleTypeDelegate()
      {

      }

      public void HandleUpdateVehicleTypesCallback(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message)
      {
        var update = message.updateVehicleTypes;
        DAS.Debug("VehicleTypeDelegate.receivedVehicleTypes", @"count = " + update.vehicles.Length);
        foreach (var vehicleType in update.vehicles)
        {
          Vehicle.AddVehicleDefinition(vehicleType);
        }
        // Set only after every definition is stored, so pollers see a complete table.
        Vehicle.IsDataRequestCompleted = true;
      }

      public void RefreshVehicleTypes()
      {
        Vehicle.IsDataRequestCompleted = false;
        // Subscribes before sending so the reply cannot arrive without a handler.
        ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.updateVehicleTypes, this, this.HandleUpdateVehicleTypesCallback);
        var message = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
        message.requestVehicleTypeUpdateAll = new CLAD.Void();
        ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
      }
    }

    public void SetConnectionState(ConnectionState connectionState)
    {
      // Public route to the private ConnectionState setter, with its broadcasting and event side
      // effects.
      ConnectionState = connectionState;
    }

    public void _GameServiceSetFirmwareUpdating(bool isUpdating)
    {
      // Goes through the same setter as native progress, so it raises the same events and clears
      // any pending flag.
      FirmwareUpdating = isUpdating;
    }

    public void _GameServiceSetFirmwareProgress(float progress)
    {
      FirmwareProgress = progress;
    }

    public static void SetEventSource(EventSource eventSource, HashSet<ulong> ignoredVehicleIds)
    {
      // Reaches only pooled vehicles; ignoredVehicleIds must be non-null, and the vehicles it
      // names keep their current source.
      foreach (KeyValuePair<UInt64, Vehicle> pair in _FactoryVehiclePool)
      {
        if (ignoredVehicleIds.Contains(pair.Key))
        {
          continue;
        }
        Vehicle vehicle = pair.Value;
        vehicle.VehicleEventSource = eventSource;
      }
    }

    public void _LobbyVehiclePool_UpdateWithRecord(LobbyVehicleRecord record)
    {
      // Connection and battery are always taken, while a firmware version of 0 or a null name
      // counts as absent and leaves the current value; a connection change can also reset the
      // source to VehicleServices.
      ConnectionState = record.ConnectionState;
      BatteryState = record.BatteryState;
      if (record.FirmwareVersion > 0)
      {
        FirmwareVersion = record.FirmwareVersion;
      }
      if (record.Name != null)
      {
        Name = record.Name;
      }
    }

    public void _LobbyVehiclePool_GetRecord(out LobbyVehicleRecord record)
    {
      // Name comes from the getter, so an unnamed vehicle exports its fallback text, which
      // _LobbyVehiclePool_UpdateWithRecord would then store as a real name.
      record = new LobbyVehicleRecord()
      {
        ConnectionState = this.ConnectionState,
        BatteryState = this.BatteryState,
        FirmwareVersion = FirmwareVersion,
        Name = Name,
      };

    }
  }
}
