/*
 * Modal that takes the user from a promo screen to detecting two truck models on their chargers.
 * WillTransitionIn wires the buttons, hides the practice button, shows the Promo state and
 * subscribes to a new VehiclePool; Continue then switches to Detection and starts discovery. Each
 * pool change records newly appeared vehicles by UuId, reselects the strongest-signal freewheel
 * and X52, moves the battery-event subscriptions to the new picks and re-checks readiness.
 * Readiness fires an Animator trigger and reveals the practice button. Back steps from Detection
 * to Promo, or dismisses from Promo, and WillTransitionOut stops discovery and detaches the
 * vehicle handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using System.Collections.Generic;
using Cyvavio.Models;
using System.Linq;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;

[DevFixture]
public class sb_TruckDetect_Modal : ViewController {

  [SerializeField]
  private GameObject _PromoContainer;

  [SerializeField]
  private OverdriveButton _ContinueButton;

  [SerializeField]
  private OverdriveButton _LearnMoreButton;

  [SerializeField]
  private GameObject _DetectContainer;

  [SerializeField]
  private OverdriveImage _AbstractTruckImage;

  [SerializeField]
  private OverdriveImage _FreewheelImage;

  [SerializeField]
  private OverdriveImage _X52Image;

  [SerializeField]
  private OverdriveButton _PracticeButton;

  /// <summary>
  /// These strings must match trigger parameter names in the Animator controller of
  /// _TruckDetectAnimator, because SetTrigger with an unknown name changes no state.
  /// </summary>
  private static readonly string _BothTriggerString = "BothDetected";
  private static readonly string _X52TriggerString = "X52Detected";
  private static readonly string __FreewheelTriggerString = "FreewheelDetected";

  [SerializeField]
  private Animator _TruckDetectAnimator;

  [SerializeField]
  private OverdriveButton _BackButton;

  public delegate void OnPracticeEventHandler(sb_TruckDetect_Modal vc);

  public event OnPracticeEventHandler OnPracticeEvent;

  public delegate void OnLearnMoreEventHandler(sb_TruckDetect_Modal vc);

  public event OnLearnMoreEventHandler OnLearnMoreEvent;

  public enum TruckDetectViewState {
    Promo,
    Detection
  }

  /// <summary>
  /// Recreated empty on each Continue, so going back to Promo and continuing again starts this
  /// dictionary from no vehicles.
  /// </summary>
  private Dictionary<ulong, Cyvavio.Models.Vehicle> _VehiclesById;

  private VehiclePool _VehiclePool;

  /// <summary>
  /// These are the current picks, and only they have a battery handler attached; WillTransitionOut
  /// clears both.
  /// </summary>
  private Vehicle _SelectedFreewheel;

  private Vehicle _SelectedX52;

  /// <summary>
  /// OnBackButton reads this to choose between stepping back to Promo and dismissing.
  /// </summary>
  private TruckDetectViewState _CurrentViewState;

  protected override void WillTransitionIn() {
    _BackButton.onClick.AddListener(OnBackButton);
    _LearnMoreButton.onClick.AddListener(OnLearnMoreButton);
    _ContinueButton.onClick.AddListener(OnContinueButton);
    _PracticeButton.onClick.AddListener(OnPracticeButton);
    // Hidden on every entry. Only SetPracticeButtonActive shows it, and going back to Promo does
    // not hide it again.
    _PracticeButton.gameObject.SetActive(false);

    SetCurrentViewState(TruckDetectViewState.Promo);

    _VehiclePool = VehiclePool.CreateVehiclePool();
    _VehiclePool.ContentsChangedEvent += OnVehicleUpdated;
  }

  protected override void WillTransitionOut() {
    _VehiclePool.ContentsChangedEvent -= OnVehicleUpdated;

    DAS.Debug("OnboardingPromptCharge_VC_OD.OnDisable", "Cleanup vehicles");
    _VehiclePool.StopDiscoveringVehicles();
    _VehiclePool.ContentsChangedEvent -= OnVehicleUpdated;
    // Battery handlers are detached before the references are dropped, so the vehicles stop
    // calling into this modal.
    if (_SelectedFreewheel != null) {
      _SelectedFreewheel.BatteryStateEvent -= OnFreewheelBatteryStateChanged;
      _SelectedFreewheel = null;
    }
    if (_SelectedX52 != null) {
      _SelectedX52.BatteryStateEvent -= OnX52BatteryStateChanged;
      _SelectedX52 = null;
    }
  }

  private void OnBackButton() {
    DAS.Debug("TruckDetect_ViewController", "Back Button Pressed");
    switch (_CurrentViewState) {
      case TruckDetectViewState.Promo:
        NavigationController.DismissModal();
        break;
      case TruckDetectViewState.Detection:
        SetCurrentViewState(TruckDetectViewState.Promo);
        break;
      default:
        break;
    }
  }

  private void OnLearnMoreButton() {
    DAS.Debug("TruckDetect_ViewController", "Learn More Button Pressed");
    // Listeners receive this modal before it is dismissed.
    OnLearnMoreEvent(this);
    NavigationController.DismissModal();
  }

  private void OnContinueButton() {
    DAS.Debug("TruckDetect_ViewController", "Continue Button Pressed");
    SetCurrentViewState(TruckDetectViewState.Detection);
    InitWaitForCarsOnCharger();
  }

  private void OnPracticeButton() {
    DAS.Info(this.ToString() + ".OnPracticeButton", "Starting practice mode from truckNUX");
    OnPracticeEvent(this);
    NavigationController.DismissModal();
  }

  private void SetCurrentViewState(TruckDetectViewState state) {
    _CurrentViewState = state;
    switch (state) {
      case TruckDetectViewState.Promo:
        _PromoContainer.SetActive(true);
        _DetectContainer.SetActive(false);
        break;
      case TruckDetectViewState.Detection:
        _PromoContainer.SetActive(false);
        _DetectContainer.SetActive(true);
        break;
      default:
        break;
    }
  }

  //Instantiate a hash for vehicles
  private void InitWaitForCarsOnCharger() {
    _VehiclesById = new Dictionary<ulong, Cyvavio.Models.Vehicle>();
    _VehiclePool.StartDiscoveringVehicles();
  }

  //Add vehicle to the hash
  private void AddVehicle(Cyvavio.Models.Vehicle vehicle) {
    // The first Vehicle seen for a UuId is kept, and later reports with the same id are ignored.
    ulong uuid = vehicle.UuId;
    if (!_VehiclesById.ContainsKey(uuid)) {
      _VehiclesById[uuid] = vehicle;
    }
  }

  //Move the hash to a list, then find the appropriate vehicles from the list
  private void CheckForChargerCompletion() {
    // Both picks are recomputed from every vehicle seen so far, and readiness is then checked
    // against the updated picks.
    List<Vehicle> vehicleList = _VehiclesById.Values.ToList();

    UpdateSelectedFreewheel(vehicleList);
    UpdateSelectedX52(vehicleList);

    UpdateReadyState();
  }

  //Update the selected freewheel
  private void UpdateSelectedFreewheel(List<Vehicle> vehicleList) {
    // Only non-virtual freewheels are candidates.
    var vehicles = vehicleList.FindAll(x => {
      return (x.ModelId == VehiclePool.MODEL_ID_FREEWHEEL && !Cyvavio.Models.Vehicle.IsVirtual(x.UuId));
    });

    // Sorts by descending RSSI so that First is the strongest signal; for example, RSSI -40 sorts
    // ahead of -70.
    vehicles.Sort((x, y) => {
      if (x.RSSI > y.RSSI) {
        return -1;
      }
      else if (x.RSSI == y.RSSI) {
        return 0;
      }
      else {
        return 1;
      }
    });

    // The pick changes only when a different vehicle leads, and an empty candidate list keeps the
    // previous pick. The old battery handler is removed before the new one is added, so only one
    // freewheel reports at a time.
    if (vehicles.Count > 0 && _SelectedFreewheel != vehicles.First<Vehicle>()) {
      DAS.Debug("TruckDetect_ViewController", string.Format("{0:X}", vehicles.First<Vehicle>().UuId));
      if (_SelectedFreewheel != null) {
        _SelectedFreewheel.BatteryStateEvent -= OnFreewheelBatteryStateChanged;
      }
      _SelectedFreewheel = vehicles.First<Vehicle>();
      _SelectedFreewheel.BatteryStateEvent += OnFreewheelBatteryStateChanged;
    }
  }

  //Update the selected x52
  private void UpdateSelectedX52(List<Vehicle> vehicleList) {
    // Any X52 qualifies whether or not it is virtual, while an X52ICE qualifies only when it is
    // not virtual. The sort and the switch below work as in the freewheel case.
    var vehicles = vehicleList.FindAll(x => {
      return (
        x.ModelId == VehiclePool.MODEL_ID_X52 ||
        (x.ModelId == VehiclePool.MODEL_ID_X52ICE && !Cyvavio.Models.Vehicle.IsVirtual(x.UuId)));
    });

    vehicles.Sort((x, y) => {
      if (x.RSSI > y.RSSI) {
        return -1;
      }
      else if (x.RSSI == y.RSSI) {
        return 0;
      }
      else {
        return 1;
      }
    });

    if (vehicles.Count > 0 && _SelectedX52 != vehicles.First<Vehicle>()) {
      DAS.Debug("TruckDetect_ViewController", string.Format("{0:X}", vehicles.First<Vehicle>().UuId));
      if (_SelectedX52 != null) {
        _SelectedX52.BatteryStateEvent -= OnX52BatteryStateChanged;
      }
      _SelectedX52 = vehicles.First<Vehicle>();
      _SelectedX52.BatteryStateEvent += OnX52BatteryStateChanged;
    }
  }

  //Update the ready state of the selected trucks
  private void UpdateReadyState() {
    // A truck counts as ready when it is on its charger or runs bootloader firmware.
    bool x52Ready = false;
    bool freewheelReady = false;

    if (_SelectedX52 != null) {
      if (_SelectedX52.IsOnCharger() || Vehicle.FirmwareVersionIsBootloader(_SelectedX52.FirmwareVersion)) {
        DAS.Debug("TruckDetect_ViewController", string.Format("x52 Ready: {0:X}", _SelectedX52.UuId));
        x52Ready = true;
      }
    }

    if (_SelectedFreewheel != null) {
      if (_SelectedFreewheel.IsOnCharger() || Vehicle.FirmwareVersionIsBootloader(_SelectedFreewheel.FirmwareVersion)) {
        DAS.Debug("TruckDetect_ViewController", string.Format("Freewheel Ready: {0:X}", _SelectedFreewheel.UuId));
        freewheelReady = true;
      }
    }

    // If both trucks are ready, BothDetected fires; otherwise the single ready truck fires its own
    // trigger, and with neither ready nothing fires. This runs on every pool change and battery
    // event, so the same trigger can fire repeatedly.
    if (freewheelReady && x52Ready) {
      DAS.Debug("TruckDetect_ViewController", "Found both trucks on Charger");
      _TruckDetectAnimator.SetTrigger(_BothTriggerString);
      SetPracticeButtonActive();
    }
    else if (freewheelReady) {
      _TruckDetectAnimator.SetTrigger(__FreewheelTriggerString);
      SetPracticeButtonActive();
    }
    else if (x52Ready) {
      _TruckDetectAnimator.SetTrigger(_X52TriggerString);
      SetPracticeButtonActive();
    }
  }

  private void OnX52BatteryStateChanged(Vehicle x52) {
    // Events from a vehicle that is not the current pick are logged and ignored.
    if (x52 != _SelectedX52) {
      DAS.Error("TruckDetect_ViewController", "Wrong x52");
    }
    else {
      UpdateReadyState();
    }
  }

  private void OnFreewheelBatteryStateChanged(Vehicle freewheel) {
    if (freewheel != _SelectedFreewheel) {
      DAS.Error("TruckDetect_ViewController", "Wrong Freewheel");
    }
    else {
      UpdateReadyState();
    }
  }

  private void OnVehicleUpdated(UpdateType changeType, Vehicle vehicle) {
    DAS.Debug("TruckDetect_ViewController", string.Format("{0} Detected", vehicle.Name));

    // Only Appeared adds to the dictionary, and nothing here removes a vehicle. Every change type
    // still reruns the selection, so a vehicle that has gone can stay picked.
    switch (changeType) {
      case UpdateType.Appeared:
        AddVehicle(vehicle);
        break;
      default:
        break;
    }
    CheckForChargerCompletion();
  }

  private void SetPracticeButtonActive() {
    _PracticeButton.gameObject.SetActive(true);
  }
}
