/*
 * Two-state screen that shows a truck promo, then waits until one or both trucks are found on the
 * charger. Continue swaps the promo container for the detection container and starts vehicle
 * discovery. Each pool change adds newly appeared vehicles to _VehiclesById and picks, for each
 * truck kind, the candidate with the strongest RSSI, moving the battery-state subscription to it.
 * UpdateReadyState runs on every pool change and every battery event from a selected truck; it
 * fires the matching animator trigger and reveals Practice. Practice and Learn More raise their
 * events and dismiss, and OnDisable stops discovery and drops the subscriptions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

[DevFixture]
public class TruckDetect_ViewController : ViewController {

  public delegate void OnPracticeEventHandler(TruckDetect_ViewController vc);
  public delegate void OnLearnMoreEventHandler(TruckDetect_ViewController vc);

  public event OnPracticeEventHandler OnPracticeEvent;
  public event OnLearnMoreEventHandler OnLearnMoreEvent;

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
  [SerializeField]
  private Animator _TruckDetectAnimator;
  [SerializeField]
  private OverdriveButton _BackButton;

  /// <summary>
  /// Null until Continue calls InitWaitForCarsOnCharger.
  /// </summary>
  private Dictionary<ulong, Cyvavio.Models.Vehicle> _VehiclesById;
  private Cyvavio.Models.VehiclePool _VehiclePool;
  private Cyvavio.Models.Vehicle _SelectedFreewheel;
  private Cyvavio.Models.Vehicle _SelectedX52;
  private TruckDetectViewState _CurrentViewState;

  /// <summary>
  /// Animator trigger names. Each readiness outcome in UpdateReadyState sets exactly one of them.
  /// </summary>
  private static readonly string _BothTriggerString = "BothDetected";
  private static readonly string _X52TriggerString = "X52Detected";
  private static readonly string __FreewheelTriggerString = "FreewheelDetected";

  public enum TruckDetectViewState {
    Promo = 0,
    Detection
  }

  protected override void ViewDidLoad() {
    base.ViewDidLoad();

    _BackButton.onClick.AddListener(OnBackButton);
    _LearnMoreButton.onClick.AddListener(OnLearnMoreButton);
    _ContinueButton.onClick.AddListener(OnContinueButton);
    _PracticeButton.onClick.AddListener(OnPracticeButton);
    // Practice stays hidden until UpdateReadyState finds a ready truck, and nothing after load
    // hides it again.
    _PracticeButton.gameObject.SetActive(false);

    SetCurrentViewState(TruckDetectViewState.Promo);
    // Discovery on this pool starts only from Continue.
    _VehiclePool = Cyvavio.Models.VehiclePool.CreateVehiclePool();
  }

  protected override void RegisterCallbacks() {
    _VehiclePool.ContentsChangedEvent += OnVehicleUpdated;
  }

  protected override void UnregisterCallbacks() {
    _VehiclePool.ContentsChangedEvent -= OnVehicleUpdated;
  }

  // Create a cleanup function for all the callbacks.
  protected override void OnDisable() {
    base.OnDisable();
    DAS.Debug(nameof(OnboardingPromptCharge_VC_OD) + "." + nameof(OnDisable), "Cleanup vehicles");
    // Nulling the selections means the next selection pass re-subscribes to whichever truck then
    // ranks first.
    _VehiclePool.StopDiscoveringVehicles();
    _VehiclePool.ContentsChangedEvent -= OnVehicleUpdated;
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
    DAS.Debug(nameof(TruckDetect_ViewController), "Back Button Pressed");

    // Back from detection returns to the promo without stopping discovery. Only Back from the
    // promo dismisses.
    switch (_CurrentViewState) {
    case TruckDetectViewState.Promo:
      DismissViewController();
      break;
    case TruckDetectViewState.Detection:
      SetCurrentViewState(TruckDetectViewState.Promo);
      break;
    }    
  }

  private void OnLearnMoreButton() {
    DAS.Debug(nameof(TruckDetect_ViewController), "Learn More Button Pressed");
    OnLearnMoreEvent.Invoke(this);
    DismissViewController();
  }

  private void OnContinueButton() {
    DAS.Debug(nameof(TruckDetect_ViewController), "Continue Button Pressed");
    SetCurrentViewState(TruckDetectViewState.Detection);
    // Each Continue replaces _VehiclesById with an empty dictionary, so trucks seen earlier are
    // added again only if they report Appeared.
    InitWaitForCarsOnCharger();
  }

  private void OnPracticeButton() {
    DAS.Info(this.ToString() + "." + nameof(OnPracticeButton), "Starting practice mode from truckNUX");
    OnPracticeEvent.Invoke(this);
    DismissViewController();
  }

  /// <summary>
  /// Only toggles which container is visible; discovery is neither started nor stopped here.
  /// </summary>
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
    }
  }

  private void InitWaitForCarsOnCharger() {
    _VehiclesById = new Dictionary<ulong, Cyvavio.Models.Vehicle>();
    _VehiclePool.StartDiscoveringVehicles();
  }

  private void AddVehicle(Cyvavio.Models.Vehicle vehicle) {
    var vehicle_id = vehicle.UuId;
    // For a duplicate id, the first Vehicle instance stored is kept.
    if (!_VehiclesById.ContainsKey(vehicle_id)) {
      _VehiclesById[vehicle_id] = vehicle;
    }
  }

  private void CheckForChargerCompletion() {
    // Loop over vehicles and get latest states
    var list = _VehiclesById.Values.ToList();
    UpdateSelectedFreewheel(list);
    UpdateSelectedX52(list);
    UpdateReadyState();
  }

  private void UpdateSelectedFreewheel(List<Cyvavio.Models.Vehicle> vehicleList) {
    // find all cars with our model id, favorize non emulator cars
    var freewheelList = vehicleList.FindAll(x => x.ModelId == (uint)Cyvavio.DriveEngine.ExternalInterface.VehicleModels.METER && !Cyvavio.Models.Vehicle.IsVirtual(x.UuId));
    // Sort all cars by rssi
    freewheelList.Sort((x, y) => {
      if (x.RSSI > y.RSSI) {
        return -1;
      }
      if (x.RSSI == y.RSSI) {
        return 0;
      }
      return 1;
    });
    // if we found at least one car and we aren't already monitoring that car
    // start monitoring it
    if (freewheelList.Count > 0) {
      // Reference inequality means the handler moves only when the strongest truck changes. With
      // no candidates, the previous selection stays.
      if (_SelectedFreewheel != freewheelList.First()) {
        DAS.Debug(nameof(TruckDetect_ViewController), string.Format("{0:X}", freewheelList.First().UuId));
        if (_SelectedFreewheel != null) {
          // Unsubscribing the old truck first keeps at most one freewheel battery handler
          // attached.
          _SelectedFreewheel.BatteryStateEvent -= OnFreewheelBatteryStateChanged;
        }

        _SelectedFreewheel = freewheelList.First();
        _SelectedFreewheel.BatteryStateEvent += OnFreewheelBatteryStateChanged;
      }
    }
  }

  private void UpdateSelectedX52(List<Cyvavio.Models.Vehicle> vehicleList) {
    // find all cars with our model id, favorize non emulator cars
    var x52List = vehicleList.FindAll(x => x.ModelId == (uint)Cyvavio.DriveEngine.ExternalInterface.VehicleModels.XVR || x.ModelId == (uint)Cyvavio.DriveEngine.ExternalInterface.VehicleModels.XL && !Cyvavio.Models.Vehicle.IsVirtual(x.UuId));
    // Sort all cars by rssi
    x52List.Sort((x, y) => {
      if (x.RSSI > y.RSSI) {
        return -1;
      }
      if (x.RSSI == y.RSSI) {
        return 0;
      }
      return 1;
    });
    // if we found at least one car and we aren't already monitoring that car
    // start monitoring it
    if (x52List.Count > 0) {
      // Same switching rule as the freewheel: the battery handler follows the strongest candidate.
      if (_SelectedX52 != x52List.First()) {
        DAS.Debug(nameof(TruckDetect_ViewController), string.Format("{0:X}", x52List.First().UuId));
        if (_SelectedX52 != null) {
          _SelectedX52.BatteryStateEvent -= OnX52BatteryStateChanged;
        }
        _SelectedX52 = x52List.First();
        _SelectedX52.BatteryStateEvent += OnX52BatteryStateChanged;
      }
    }
  }

  /// <summary>
  /// Readiness is recomputed from scratch on each call, so a truck that leaves the charger stops
  /// counting, though triggers already set are not reset.
  /// </summary>
  private void UpdateReadyState() {
    var x52Ready = false;
    var freewheelReady = false;
    // Check if we have a x52
    if (_SelectedX52 != null) {
      // If it's on the charger it's ready
      // If it's in bootloader beacause we set the ble mac address it's on the charger
      if (_SelectedX52.IsOnCharger() || Cyvavio.Models.Vehicle.FirmwareVersionIsBootloader(_SelectedX52.FirmwareVersion)) {
        DAS.Debug(nameof(TruckDetect_ViewController), string.Format("x52 Ready: {0:X}", _SelectedX52.UuId));
        x52Ready = true;
      }
    }
    // Check if we have a frewheel 
    if (_SelectedFreewheel != null) {
      // If it's on the charger it's ready
      // If it's in bootloader beacause we set the ble mac address it's on the charger
      if (_SelectedFreewheel.IsOnCharger() || Cyvavio.Models.Vehicle.FirmwareVersionIsBootloader(_SelectedFreewheel.FirmwareVersion)) {
        DAS.Debug(nameof(TruckDetect_ViewController), string.Format("Freewheel Ready: {0:X}", _SelectedFreewheel.UuId));
        freewheelReady = true;
      }  
    }
    // Play Animation
    if (freewheelReady && x52Ready) {
      DAS.Debug(nameof(TruckDetect_ViewController), "Found both trucks on Charger");
      _TruckDetectAnimator.SetTrigger(_BothTriggerString);
      SetPracticeButtonActive();
    } else if (freewheelReady) {
      _TruckDetectAnimator.SetTrigger(__FreewheelTriggerString);
      SetPracticeButtonActive();
    } else if (x52Ready) {
      _TruckDetectAnimator.SetTrigger(_X52TriggerString);
      SetPracticeButtonActive();
    }
  }

  private void OnX52BatteryStateChanged(Cyvavio.Models.Vehicle x52) {
    // Events from a truck that is no longer selected are logged as errors and ignored.
    if (x52 != _SelectedX52) {
      DAS.Error(nameof(TruckDetect_ViewController), "Wrong x52");
    } else {
      UpdateReadyState();
    }
  }

  private void OnFreewheelBatteryStateChanged(Cyvavio.Models.Vehicle freewheel) {
    if (freewheel != _SelectedFreewheel) {
      DAS.Error(nameof(TruckDetect_ViewController), "Wrong Freewheel");
    } else {
      UpdateReadyState();
    }
  }

  private void OnVehicleUpdated(Cyvavio.UpdateType changeType, Cyvavio.Models.Vehicle vehicle) {
    DAS.Debug(nameof(TruckDetect_ViewController), vehicle.Name + " Detected");
    // Only Appeared adds to the map, but every kind of change reruns selection and the readiness
    // check.
    if (changeType == Cyvavio.UpdateType.Appeared) {
      AddVehicle(vehicle);
    }
    CheckForChargerCompletion();
  }

  private void SetPracticeButtonActive() {
    _PracticeButton.gameObject.SetActive(true);
  }
}
