/*
 * Drives two battery-check slots from vehicles found by a vehicle pool. OnLoad creates the pool,
 * and OnEnable and OnDisable start and stop discovery. The pool's contents-changed event records
 * each added vehicle by id and subscribes to its battery events. Every pool change then recomputes
 * the on-charger state for each model: the first slot follows groundshock-model vehicles and the
 * second follows skull-model vehicles, and each result is logged as an analytics event.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Models;

public class BatteryCheck_VehicleHandler : View {

  [SerializeField] private BatteryCheckVehicleView VehicleModule1;
  [SerializeField] private BatteryCheckVehicleView VehicleModule2;

  /// <summary>
  /// Keyed by the vehicle's UuId. Entries are only ever added, so a vehicle stays here after later
  /// pool changes.
  /// </summary>
  private Dictionary<ulong, Vehicle> _VehiclesById;
  private VehiclePool _VehiclePool;

  /// <summary>
  /// Vehicles whose BatteryStateEvent this handler is subscribed to, so no vehicle gets the handler
  /// attached twice.
  /// </summary>
  private HashSet<Vehicle> ObservedVehicles = new HashSet<Vehicle>();

  protected override void OnLoad() {
    base.OnLoad();
    _VehiclesById = new Dictionary<ulong, Vehicle>();

    _VehiclePool = VehiclePool.CreateVehiclePool();
  }

  protected override void RegisterCallbacks() {
    base.RegisterCallbacks();

    DAS.Debug("BatteryCheck_VehicleHandler.RegisterCallbacks", "Registering Callbacks");
    _VehiclePool.ContentsChangedEvent += ReceivedVehiclePoolContentsChangedEvent;
  }

  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();

    DAS.Debug("BatteryCheck_VehicleHandler.UnregisterCallbacks", "Unegistering Callbacks");

    _VehiclePool.ContentsChangedEvent -= ReceivedVehiclePoolContentsChangedEvent;
  }

  protected override void OnEnable() {
    base.OnEnable();

    _VehiclePool.StartDiscoveringVehicles();

  }

  protected override void OnDisable() {
    base.OnDisable();

    _VehiclePool.StopDiscoveringVehicles();
  }

  /// <summary>
  /// Only Add changes the recorded vehicles, but the charge state is re-evaluated for every change
  /// type, over all vehicles recorded so far.
  /// </summary>
  private void ReceivedVehiclePoolContentsChangedEvent(UpdateType changeType, Vehicle vehicle) {

    DAS.Debug("BatteryCheck_VehicleHandler.ReceivedVehiclePoolContentsChangedEvent", "Recieved Vehicle Pool change event for " + vehicle.BatteryState);

    if (changeType == UpdateType.Add) {
      AddVehicle(vehicle);

      StartObservingVehicle(vehicle);
    }

    CheckForChargeState();

  }

  /// <summary>
  /// A slot shows charging when at least one recorded vehicle of its model reports IsOnCharger. For
  /// example, with two skull vehicles and only one on the charger, the second slot still shows
  /// charging.
  /// </summary>
  private void CheckForChargeState() {
    List<Vehicle> vehicleList = _VehiclesById.Values.ToList();

    List<Vehicle> groundshockVehicleList = vehicleList.FindAll(x => x.ModelId == VehiclePool.MODEL_ID_GROUNDSHOCK);
    List<Vehicle> skullVehicleList = vehicleList.FindAll(x => x.ModelId == VehiclePool.MODEL_ID_SKULL);

    Vehicle groundshockVehicle = groundshockVehicleList.Find(x => x.IsOnCharger());
    if (groundshockVehicle != null)
    {
      DAS.Event("onboarding.battery_check.on_charger", "groundshock", new Dictionary<string, string> { { "$data", "true" } });
      VehicleModule1.SetChargeState(true);
    }
    else
    {
      DAS.Event("onboarding.battery_check.on_charger", "groundshock", new Dictionary<string, string> { { "$data", "false" } });
      VehicleModule1.SetChargeState(false);
    }

    Vehicle skullVehicle = skullVehicleList.Find(x => x.IsOnCharger());
    if (skullVehicle != null)
    {
      DAS.Event("onboarding.battery_check.on_charger", "skull", new Dictionary<string, string> { { "$data", "true" } });
      VehicleModule2.SetChargeState(true);
    }
    else
    {
      DAS.Event("onboarding.battery_check.on_charger", "skull", new Dictionary<string, string> { { "$data", "false" } });
      VehicleModule2.SetChargeState(false);
    }
  }

  /// <summary>
  /// A battery event only re-registers the vehicle by id, which does nothing when that id is
  /// already recorded.
  /// </summary>
  private void HandleVehicleChangedEvent(Vehicle vehicle) {
    AddVehicle(vehicle);
  }

  private void AddVehicle(Vehicle vehicle) {
    ulong vehicleId = vehicle.UuId;

    // The first vehicle seen for an id is kept, and a later object with the same id does not
    // replace it.
    if (!_VehiclesById.ContainsKey(vehicleId)) {
      _VehiclesById[vehicleId] = vehicle;
    }
  }

  private void StartObservingVehicle(Vehicle vehicle) {
    if (!ObservedVehicles.Contains(vehicle)) {
      ObservedVehicles.Add(vehicle);

      vehicle.BatteryStateEvent += HandleVehicleChangedEvent;
    }
  }

  private void StopObservingVehicle(Vehicle vehicle) {
    if (ObservedVehicles.Contains(vehicle)) {
      ObservedVehicles.Remove(vehicle);

      vehicle.BatteryStateEvent -= HandleVehicleChangedEvent;
    }
  }

}
