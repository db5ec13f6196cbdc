/*
 * Guides onboarding through putting two vehicle models on a charger and bringing their firmware up
 * to date, driven by the state machine in SetDiagnosticState. The prompt audio's callback starts
 * vehicle discovery, and pool contents-changed events then fill _VehiclesById. From that map, the
 * real vehicle of each model with the strongest RSSI is selected and watched for battery changes.
 * Once both read as on the charger or in bootloader, a second audio callback starts the
 * Groundshock update, whose completion chains to the Skull update and finally shows Continue.
 * OnDisable tears down discovery and subscriptions, and Try Again resets the view and re-enters
 * the prompt state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvavio.Models;
using Cyvavio.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;

public class OnboardingPromptCharge_VC_OD : ViewController {
  /// <summary>
  /// Compared against Vehicle.ModelId. Selection ignores any other id, but CheckVehicleFirmware and
  /// OnFirmwareProgress treat every id other than the Groundshock's as the Skull.
  /// </summary>
  private const int GroundshockModelId = 8;
  private const int SkullModelId = 9;

  [SerializeField] OverdriveButton _TryAgainButton;
  [SerializeField] OverdriveButton _SkipSetupButton;
  [SerializeField] Text _HeaderText;
  [SerializeField] Text _StatusText; 
  [SerializeField] FTUEVehicleView _GroundShockView;
  [SerializeField] FTUEVehicleView _SkullView;
  [SerializeField] OverdriveButton _ContinueButton;

  /// <summary>
  /// Vehicle whose real firmware update is running. OnFirmwareProgress reads its ModelId to choose
  /// which bar to animate. ResetView clears it.
  /// </summary>
  Vehicle _CurrentVehicle;
  /// <summary>
  /// Every vehicle seen since WaitForCarsOnCharger was last entered, keyed by UuId. It is recreated
  /// on each entry to that state and is null before the first one.
  /// </summary>
  Dictionary<ulong, Vehicle> _VehiclesById;
  VehiclePool _VehiclePool;

  /// <summary>
  /// Current pick for each model. When a pick is replaced, its battery handler moves to the new
  /// vehicle, so only one vehicle of each model is watched at a time.
  /// </summary>
  Vehicle _SelectedGroundshock;
  Vehicle _SelectedSkull;

  /// <summary>
  /// Normal order is PromptOnCharger, WaitForCarsOnCharger, UpdateGroundshock, GroundshockSucceed,
  /// UpdateSkull, SkullSucceed; DiagnosticFail shows the error view.
  /// </summary>
  private DiagnosticState _CurrentDiagnosticState = DiagnosticState.PromptOnCharger;
  enum DiagnosticState {
    PromptOnCharger,
    WaitForCarsOnCharger,
    UpdateGroundshock,
    GroundshockSucceed,
    UpdateSkull,
    SkullSucceed,
    DiagnosticFail
  }
  /// <summary>
  /// Set once both cars are found on the charger. After that, UpdateReadyState and the pool
  /// handlers stop re-evaluating.
  /// </summary>
  private bool _isOnChargerCheckComplete = false;
  /// <summary>
  /// Handle returned when the charge-complete audio is posted, kept so UnregisterCallbacks can
  /// remove that audio callback.
  /// </summary>
  private byte _ChargeCompleteAudioCallbackId;

  protected override void OnLoad() {
    base.OnLoad();
    // The pool is created once, so RegisterCallbacks, UnregisterCallbacks and OnDisable all use
    // the same instance.
    _VehiclePool = VehiclePool.CreateVehiclePool();
  }

  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    DAS.Debug("OnboardingPromptCharge_VC_OD.WillTransitionIn", "Setting up button listeners and Resetting View");
    // Try Again hides the buttons and bars and then replays the prompt, which leads back into
    // waiting for cars.
    _TryAgainButton.onClick.AddListener(() => {
      ResetView();
      SetDiagnosticState(DiagnosticState.PromptOnCharger);
    });

    _SkipSetupButton.onClick.AddListener(() => {
      // Save off the dignostic has been skipped to the OnboardingManager
      SceneDirector.Instance.OnboardingDirector.SkippedDiagnosticSequence = true;
      PerformSegueWithIdentifier("ProfileChoice_Push");
    });

    _ContinueButton.onClick.AddListener(() => {
      // Dignostic sequence has been NOT been skipped!
      SceneDirector.Instance.OnboardingDirector.SkippedDiagnosticSequence = false;
      PerformSegueWithIdentifier("ProfileChoice_Push");
    });

    // Continue stays hidden until the SkullSucceed state.
    _ContinueButton.gameObject.SetActive(false);
    ResetView();
  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();

    DAS.Debug("OnboardingPromptCharge_VC_OD.DidTransitionIn", "Setting initial view state");
    // Entering the first state plays the prompt audio, and its callback advances to
    // WaitForCarsOnCharger, so discovery begins only after that audio.
    SetDiagnosticState(DiagnosticState.PromptOnCharger);
  }

  private void SetDiagnosticState(DiagnosticState state) {
    _CurrentDiagnosticState = state;
    // Each state runs its Init method. The two update states also start a firmware check whose
    // completion calls back in here, which is how the flow moves from one update to the next.
    switch (_CurrentDiagnosticState) {
      case DiagnosticState.PromptOnCharger:
        DAS.Debug("OnboardingPromptCharge_VC_OD.SetDiagnosticState", "State set to PromptOnCharger");
        DAS.Event("onboarding.vehicle_wait.vo_start", "");
        InitPromptOnCharger();
        break;
      case DiagnosticState.WaitForCarsOnCharger:
        DAS.Debug("OnboardingPromptCharge_VC_OD.SetDiagnosticState", "State set to WaitForCarsOnCharger");
        DAS.Event("onboarding.vehicle_wait.wait_for_cars_on_charger", "");
        InitWaitForCarsOnCharger();
        break;
      case DiagnosticState.UpdateGroundshock:
        InitUpdateGroundshock();

        CheckVehicleFirmware(_SelectedGroundshock);
        break;
      case DiagnosticState.GroundshockSucceed:
        DAS.Debug("OnboardingPromptCharge_VC_OD.SetDiagnosticState", "State set to GroundshockSucceed");
        InitGroundshockSucceed();
        break;
      case DiagnosticState.UpdateSkull:
        InitUpdateSkull();

        CheckVehicleFirmware(_SelectedSkull);
        break;
      case DiagnosticState.SkullSucceed:
        DAS.Debug("OnboardingPromptCharge_VC_OD.SetDiagnosticState", "State set to SkullSucceed");
        InitSkullSucceed();
        break;
      case DiagnosticState.DiagnosticFail:
        DAS.Debug("OnboardingPromptCharge_VC_OD.SetDiagnosticState", "State set to DiagnosticFail");
        InitDiagnosticFailed();
        break;
    }
  }

  #region DiagnosticState Init Methods
  /// <summary>
  /// Discovery does not start here. TransitionInAudioCallback, passed as this event's callback,
  /// moves the state machine on.
  /// </summary>
  private void InitPromptOnCharger() {
    _HeaderText.text = "#ftue.promptCharge.putCarsOnCharger";
    // Play Audio
    ApplicationServices.EmotionService.PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingDiscoverHardwareStart01, false, null, TransitionInAudioCallback);
  }

  private void InitWaitForCarsOnCharger() {
    // A fresh map means vehicles from an earlier attempt are not counted again.
    _VehiclesById = new Dictionary<ulong, Vehicle>();
    _VehiclePool.StartDiscoveringVehicles();
  }

  private void InitUpdateGroundshock() {
    _HeaderText.text = "#ftue.promptCharge.updateStarted";
    _StatusText.text = "#ftue.promptCharge.keepOnCharger";
    _TryAgainButton.gameObject.SetActive(false);
    _StatusText.gameObject.SetActive(true);
    _GroundShockView.ShowBar(true);
    // Both bars are shown during the Groundshock update; the Skull bar stays at its current value
    // until its own update.
    _SkullView.ShowBar(true);
  }

  private void InitGroundshockSucceed() {
    // No UI of its own; it moves straight on to the Skull update.
    SetDiagnosticState(DiagnosticState.UpdateSkull);
  }

  private void InitUpdateSkull() {
    _HeaderText.text = "#ftue.promptCharge.groundshockLooksReady";
    _StatusText.text = "#ftue.promptCharge.waitSkullUpdate";
    _StatusText.gameObject.SetActive(true);
    // The Groundshock bar is hidden because its update is done.
    _GroundShockView.ShowBar(false);
  }

  private void InitSkullSucceed() {
    _HeaderText.text = "#ftue.promptCharge.looksGreat";
    _GroundShockView.ShowBar(false);
    _SkullView.ShowBar(false);
    _StatusText.gameObject.SetActive(false);
    _ContinueButton.gameObject.SetActive(true);
    ApplicationServices.EmotionService.PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.PaOnboardingTapContinueToProceed, false, null, null);
  }

  private void InitDiagnosticFailed() {
    _HeaderText.text = "#ftue.promptCharge.wentWrong";
    _TryAgainButton.gameObject.SetActive(true);
    _StatusText.gameObject.SetActive(false);
    _GroundShockView.ShowBar(false);
    _SkullView.ShowBar(false);
    // Both status texts are set to the literal "Error".
    _GroundShockView.StatusText = "Error";
    _SkullView.StatusText = "Error";
  }
  #endregion

  // State Machine for skull and groundshock updates
  private void CheckVehicleFirmware(Vehicle vehicle) {
    DAS.Debug("OnboardingPromptCharge_VC_OD.CheckVehicleFirmware", "Checking firmware for " + vehicle.Model);
    // An outdated car gets a real update, with progress driven by OnFirmwareProgress. Otherwise
    // the bar is tweened to full over 2 seconds so the user sees the same progress, and the
    // tween's completion advances the state.
    if (!vehicle.IsCompatibleWithCurrentFirmware()) {
      DAS.Debug("OnboardingPromptCharge_VC_OD.CheckVehicleFirmware", "Firmware not compatible, Updating...");
      _CurrentVehicle = vehicle;
      UpdateFirmware(vehicle);
    }
    else {
      // Any model id other than the Groundshock's takes the Skull branch here.
      if (vehicle.ModelId == GroundshockModelId) {
        DAS.Event("onboarding.vehicle_wait.fake_update_groundshock", "", 
          new Dictionary<string, string>() {{"$phys", string.Format("0x{0:x8}", vehicle.UuId)}});

        _GroundShockView.ProgressBar.DOValue(1, 2f).OnComplete(() => {
          SetDiagnosticState(DiagnosticState.GroundshockSucceed);
        });

      }
      else {
        DAS.Event("onboarding.vehicle_wait.fake_update_skull", "", 
          new Dictionary<string, string>() {{"$phys", string.Format("0x{0:x8}", vehicle.UuId)}});

        _SkullView.ProgressBar.DOValue(1, 2f).OnComplete(() => {
          SetDiagnosticState(DiagnosticState.SkullSucceed);
        });
      }
    }
  }

  private void UpdateFirmware(Vehicle vehicle) {
    // Subscribing before the update starts means progress reported once it is running reaches
    // OnFirmwareProgress.
    vehicle.FirmwareUpdateEvent += OnFirmwareProgress;
    DAS.Event("onboarding.vehicle_wait.update", "", 
      new Dictionary<string, string>() {{"$phys", string.Format("0x{0:x8}", vehicle.UuId)}});
    vehicle.UpdateFirmware(Vehicle.GetCurrentFirmwareVersion());

  }

  private void UpdateSelectedGroundshock(List<Vehicle> vehicleList) {
    // Keeps only non-virtual vehicles of this model, then sorts by descending RSSI; for example, a
    // car at -40 comes before one at -70, so First() is the strongest signal.
    List<Vehicle> validGroundshocks = vehicleList.FindAll(x => (x.ModelId == GroundshockModelId && !Vehicle.IsVirtual(x.UuId)));
    validGroundshocks.Sort((x, y) => (x.RSSI > y.RSSI) ? -1 : (x.RSSI == y.RSSI) ? 0 : 1);

    // The pick changes only when the strongest candidate differs from it, and the old car's
    // handler is removed first so it stops calling in. With no candidates, the previous pick is
    // kept.
    if (validGroundshocks.Count > 0 && _SelectedGroundshock != validGroundshocks.First()) {
      DAS.Debug("OnboardingPromptCharge_VC_OD.NewGroundshock", string.Format("{0:X}", validGroundshocks.First().UuId));
      if (_SelectedGroundshock != null)
        _SelectedGroundshock.BatteryStateEvent -= OnGroundshockBatteryStateChanged;

      _SelectedGroundshock = validGroundshocks.First();
      _SelectedGroundshock.BatteryStateEvent += OnGroundshockBatteryStateChanged;
    }
  }

  private void UpdateSelectedSkull(List<Vehicle> vehicleList) {

    List<Vehicle> validSkulls = vehicleList.FindAll(x => (x.ModelId == SkullModelId && !Vehicle.IsVirtual(x.UuId)));
    validSkulls.Sort((x, y) => (x.RSSI > y.RSSI) ? -1 : (x.RSSI == y.RSSI) ? 0 : 1);

    if (validSkulls.Count > 0 && _SelectedSkull != validSkulls.First()) {
      DAS.Debug("OnboardingPromptCharge_VC_OD.NewSkull", string.Format("{0:X}", validSkulls.First().UuId));
      if (_SelectedSkull != null)
        _SelectedSkull.BatteryStateEvent -= OnSkullBatteryStateChanged;

      _SelectedSkull = validSkulls.First();
      _SelectedSkull.BatteryStateEvent += OnSkullBatteryStateChanged;
    }
  }

  private void OnSkullBatteryStateChanged(Vehicle skull) {
    // Events from a car that is no longer selected are logged and otherwise ignored.
    if (skull != _SelectedSkull) {
      DAS.Error("OnboardingPromptCharge_VC_OD.wrong_skull", "!!");
    }
    else {
      UpdateReadyState();
    }
  }

  private void OnGroundshockBatteryStateChanged(Vehicle groundshock) {
    if (groundshock != _SelectedGroundshock) {
      DAS.Error("OnboardingPromptCharge_VC_OD.wrong_groundshock", "!!");
    }
    else {
      UpdateReadyState();
    }
  }

  private void UpdateReadyState() {
    // Once the check has completed, later battery events change nothing.
    if (_isOnChargerCheckComplete) {
      return;
    }
    bool skullOnCharger = false;
    bool groundshockOnCharger = false;
    if (_SelectedSkull != null) {
      DAS.Debug("OnboardingPromptCharge_VC_OD.SkullBatteryState", _SelectedSkull.BatteryState.ToString());
      // A car running bootloader firmware counts as on the charger as well.
      if (_SelectedSkull.IsOnCharger() || Vehicle.FirmwareVersionIsBootloader(_SelectedSkull.FirmwareVersion)) {
        DAS.Debug("OnboardingPromptCharge_VC_OD.SkullOnCharger", string.Format("{0:X}", _SelectedSkull.UuId));
        skullOnCharger = true;

        _SkullView.ShowOnCharger(true);
      }

    }
    else {
      // With no selected car, the charger indicator for that model is turned off.
      skullOnCharger = false;
      _SkullView.ShowOnCharger(false);

    }

    if (_SelectedGroundshock != null) {
      DAS.Debug("OnboardingPromptCharge_VC_OD.GroundshockBatteryState", _SelectedGroundshock.BatteryState.ToString());
      if (_SelectedGroundshock.IsOnCharger() || Vehicle.FirmwareVersionIsBootloader(_SelectedGroundshock.FirmwareVersion)) {
        DAS.Debug("OnboardingPromptCharge_VC_OD.GroundshockOnCharger", string.Format("{0:X}", _SelectedGroundshock.UuId));
        groundshockOnCharger = true;
        _GroundShockView.ShowOnCharger(true);
      }
    }
    else {
      groundshockOnCharger = false;
      _GroundShockView.ShowOnCharger(false);
    }

    // Both must be on the charger. The charge-complete audio's callback then moves to
    // UpdateGroundshock, and its handle is kept for unregistering. Until then, Skip stays visible.
    if (groundshockOnCharger && skullOnCharger == true) {
      DAS.Debug("OnboardingPromptCharge_VC_OD.CheckForChargerCompletion", "Found both cars on Charger");
      _isOnChargerCheckComplete = true;
      _ChargeCompleteAudioCallbackId = ApplicationServices.EmotionService.PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingDiscoverHardwareValid, false, null, ChargeCompleteAudioCallback);
      _SkipSetupButton.gameObject.SetActive(false);
    }
    else {
      _SkipSetupButton.gameObject.SetActive(true);
    }
  }

  void CheckForChargerCompletion() {
    // Vehicle events arriving in any other state leave the selection alone.
    if (_CurrentDiagnosticState != DiagnosticState.WaitForCarsOnCharger) {
      return;
    }

    // A snapshot list is taken so the selection methods can filter and sort it without touching
    // the map.
    List<Vehicle> vehicles = _VehiclesById.Values.ToList<Vehicle>();

    UpdateSelectedGroundshock(vehicles);
    UpdateSelectedSkull(vehicles);

    UpdateReadyState();
  }


  void ReceivedVehiclePoolContentsChangedEvent(UpdateType changeType, Vehicle vehicle) {
    // Only Appeared adds a vehicle, and entries are never removed, but every change type triggers
    // re-evaluation.
    if (changeType == UpdateType.Appeared) {
      AddVehicle(vehicle);
    }
    if (!_isOnChargerCheckComplete) {
      CheckForChargerCompletion();
    }
  }

  void HandleVehicleChangedEvent(Vehicle vehicle) {
    AddVehicle(vehicle);
    if (!_isOnChargerCheckComplete) {
      CheckForChargerCompletion();
    }
  }

  void AddVehicle(Vehicle vehicle) {
    ulong id = vehicle.UuId;
    // The first object seen for a UuId is kept, and later ones with the same id do not replace it.
    if (!_VehiclesById.ContainsKey(id)) {
      _VehiclesById[id] = vehicle;
    }
  }

  #region ViewController overrides
  protected override void RegisterCallbacks() {
    base.RegisterCallbacks();
    DAS.Debug("OnboardingPromptCharge_VC_OD.RegisterCallbacks", "Registering Callbacks");
    _VehiclePool.ContentsChangedEvent += ReceivedVehiclePoolContentsChangedEvent;

  }

  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();
    DAS.Debug("OnboardingPromptCharge_VC_OD.UnregisterCallbacks", "Unegistering Callbacks");
    _VehiclePool.ContentsChangedEvent -= ReceivedVehiclePoolContentsChangedEvent;

    // Removing the charge-complete callback means it cannot move the state machine on after
    // callbacks are unregistered.
    ApplicationServices.EmotionService.RemoveEmotionEventCallback(_ChargeCompleteAudioCallbackId);
  }
  #endregion

  /// <summary>
  /// isUpdating true animates the current car's bar to the reported progress; false is treated as
  /// the end of the update. Tweens share the id "progress" and the previous one is killed first.
  /// For example, after a report of 0.3 and then 0.5, the 0.3 tween stops and the bar eases from
  /// its current value to 0.5 over 0.4 seconds.
  /// </summary>
  private void OnFirmwareProgress(ulong uuid, bool isUpdating, float progress) {
    if (isUpdating) {
      if (_CurrentVehicle.ModelId == GroundshockModelId) {
        DOTween.Kill("progress");
        _GroundShockView.ProgressBar.DOValue(progress, 0.4f).SetId("progress");
      }
      else {
        DOTween.Kill("progress");
        _SkullView.ProgressBar.DOValue(progress, 0.4f).SetId("progress");
      }
    }
    else {
      // The handler is removed from the selected car of that model, and the full-bar tween's
      // completion advances the state.
      if (_CurrentVehicle.ModelId == GroundshockModelId) {
        _SelectedGroundshock.FirmwareUpdateEvent -= OnFirmwareProgress;
        DOTween.Kill("progress");
        _GroundShockView.ProgressBar.DOValue(1, 0.4f).OnComplete(() => {
          SetDiagnosticState(DiagnosticState.GroundshockSucceed);
        });
      }
      else {
        DAS.Debug("OnboardingPromptCharge_VC_OD.OnFirmwareProgress", "Skull Updated");
        _SelectedSkull.FirmwareUpdateEvent -= OnFirmwareProgress;
        DOTween.Kill("progress");
        _SkullView.ProgressBar.DOValue(1, 0.4f).OnComplete(() => {
          SetDiagnosticState(DiagnosticState.SkullSucceed);
        });

      }
    }
  }

  protected override void OnDisable() {
    base.OnDisable();

    DAS.Debug("OnboardingPromptCharge_VC_OD.OnDisable", "Cleanup vehicles");
    // Stops discovery, drops the pool and battery handlers and clears both selections, so a later
    // visit selects cars from scratch.
    _VehiclePool.StopDiscoveringVehicles();
    _VehiclePool.ContentsChangedEvent -= ReceivedVehiclePoolContentsChangedEvent;
    if (_SelectedSkull != null) {
      _SelectedSkull.BatteryStateEvent -= OnSkullBatteryStateChanged;
      _SelectedSkull = null;
    }
    if (_SelectedGroundshock != null) {
      _SelectedGroundshock.BatteryStateEvent -= OnGroundshockBatteryStateChanged;
      _SelectedGroundshock = null;
    }
  }

  /// <summary>
  /// Runs when the prompt audio completes. It starts waiting for cars and offers Skip.
  /// </summary>
  void TransitionInAudioCallback() {
    SetDiagnosticState(DiagnosticState.WaitForCarsOnCharger);
    _SkipSetupButton.gameObject.SetActive(true);
  }

  /// <summary>
  /// Runs when the charge-complete audio finishes, starting the Groundshock firmware check.
  /// </summary>
  void ChargeCompleteAudioCallback() {
    SetDiagnosticState(DiagnosticState.UpdateGroundshock);
  }

  /// <summary>
  /// Hides the buttons, status text and bars; the header text and diagnostic state are left as they
  /// are.
  /// </summary>
  void ResetView() {
    DAS.Debug("OnboardingPromptCharge_VC_OD.ResetView", "Resetting View");
    _TryAgainButton.gameObject.SetActive(false);
    _SkipSetupButton.gameObject.SetActive(false);
    _ContinueButton.gameObject.SetActive(false);
    _StatusText.gameObject.SetActive(false);
    _GroundShockView.ShowBar(false);
    _SkullView.ShowBar(false);
    _CurrentVehicle = null;
  }
}
