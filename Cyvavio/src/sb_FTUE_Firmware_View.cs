/*
 * Runs an onboarding step that asks the player to put the two basekit cars on the charger, finds
 * them through a vehicle pool, then checks each car's firmware in turn and updates it if needed
 * before marking the module complete. SetDiagnosticState drives every step. The prompt voice
 * line's completion callback starts discovery. Each pool change or battery event re-runs
 * CheckForBothCarsOnCharger. Once both cars are on the charger, an emotion event's callback starts
 * car 1's update, whose end chains to car 2 and then to Complete. If cars of the other SKU are on
 * the charger instead, a mismatch modal offers the other app. WillTransitionIn must run first,
 * because it creates the pool that every later step uses.
 */
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioEngine.Multiplexer;
using Cyvavio.AudioMetaData;
using Cyvavio.DriveEngine;
using Cyvavio.Models;
using Cyvavio.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

/// <summary>
/// FTUE screen for optimizing the players set of cars to the firmware
/// </summary>
public class sb_FTUE_Firmware_View : FTUEBaseModule {
  /// <summary>
  /// Request to toggle the help button on or off (used temporarily)
  /// </summary>
  /// <param name="isEnabled">Is enabled?</param>
  public delegate void RequestToggleHelpButton(bool isEnabled);

  /// <summary>
  /// Invoked with false once both cars are found on the charger and with true when car 2 succeeds.
  /// It is null-checked before each call, so no subscriber is required.
  /// </summary>
  public RequestToggleHelpButton OnRequestToggleHelpButton;

  ///
  /// We can do this work because the expectation is that we only need one of
  /// each version
  /// of car for the purpose of updating our firmware.
  /// We need one of each car version so we can set it back to the original
  /// one that was in
  /// the box.
  ///

  #region SerializedData

  [SerializeField]
  private OverdriveImage _BasekitCar1Image;

  [SerializeField]
  private OverdriveImage _BasekitCar2Image;

  /// <summary>
  /// ShowOnCharger sends the "car_on" and "reset" triggers to these animators; car 1's animator is
  /// tied to _BasekitModel1 and car 2's to _BasekitModel2.
  /// </summary>
  [SerializeField]
  private Animator _BasekitCar1Animator;

  [SerializeField]
  private Animator _BasekitCar2Animator;

  [SerializeField]
  private OverdriveImage _ChargerImage;

  /// <summary>
  /// The fill runs from 0 to 1. Real firmware progress sets it directly, and the fake update tweens
  /// it to full over two seconds.
  /// </summary>
  [SerializeField]
  private OverdriveImage _ProgressBar;

  [SerializeField]
  private OverdriveText _ProgressText;

  /// <summary>
  /// Shown when each update state begins; ResetModule and SetModuleComplete hide it again.
  /// </summary>
  [SerializeField]
  private GameObject _ProgressBarObj;

  #endregion

  #region Private Vars

  /// <summary>
  /// Read from BaseKitService.BasekitVehicles[0] and [1] in WillTransitionIn. These ids filter
  /// discovered vehicles and decide which animator ShowOnCharger drives.
  /// </summary>
  private byte _BasekitModel1;
  private byte _BasekitModel2;

  /// <summary>
  /// The vehicle whose real firmware update is running. OnFirmwareProgress unsubscribes from it and
  /// uses its ModelId to pick the succeed state.
  /// </summary>
  private Vehicle _CurrentVehicle;

  /// <summary>
  /// Set by InitPromptOnCharger to whichever SKU is not current. UpdateOppositeSkuCars searches the
  /// foxtrot models when it equals foxtrotSku and the overdrive models in every other case, null
  /// included.
  /// </summary>
  private string oppositeSku;

  private VehiclePool _VehiclePool;
  /// <summary>
  /// Every vehicle seen since discovery started, keyed by UuId, so repeated Appeared events for one
  /// car add it only once. InitWaitForCarsOnCharger replaces it with a fresh dictionary.
  /// </summary>
  private Dictionary<ulong, Vehicle> _VehiclesById = new Dictionary<ulong, Vehicle>();

  /// <summary>
  /// Collected so that WillTransitionOut can kill fake-update tweens still running, which keeps
  /// their OnComplete from moving the state after the view leaves.
  /// </summary>
  private List<Tween> _Tweens = new List<Tween>();

  /// <summary>
  /// The strongest-signal real vehicle of each model of the other SKU. These are used only to
  /// detect a mismatch, and both share one battery handler.
  /// </summary>
  private Vehicle _OppositeSkuCar1;
  private Vehicle _OppositeSkuCar2;

  #endregion

  #region Public Properties

  /// <summary>
  /// The strongest-signal real vehicle of each basekit model. A battery handler stays attached for
  /// as long as a car is selected.
  /// </summary>
  public Vehicle SelectedBasekitCar1;
  public Vehicle SelectedBasekitCar2;

  #endregion Public Properties

  #region Text States

  /// <summary>
  /// The normal path runs PromptOnCharger, WaitForCarsOnCharger, UpdateBasekitCar1,
  /// BasekitCar1Succeed, UpdateBasekitCar2, BasekitCar2Succeed, Complete; DiagnosticFail shows the
  /// help modal instead.
  /// </summary>
  private enum DiagnosticState {
    PromptOnCharger = 0,
    WaitForCarsOnCharger,
    UpdateBasekitCar1,
    BasekitCar1Succeed,
    UpdateBasekitCar2,
    BasekitCar2Succeed,
    DiagnosticFail,
    Complete
  }

  #endregion Text States

  /// <summary>
  /// Latches true once both cars are seen on the charger, so later battery or pool events don't
  /// post the emotion event again. ResetModule, InitPromptOnCharger and SetModuleInactive clear it.
  /// </summary>
  private bool _isOnChargerCheckComplete;

  /// <summary>
  /// Both flags are recomputed from scratch on every CheckForBothCarsOnCharger call.
  /// </summary>
  private bool _Car1FoundOnCharger;
  private bool _Car2FoundOnCharger;

  /// <summary>
  /// Kept so that InitBasekitCar2Succeed can unregister the prompt audio callback and remove the
  /// emotion callback.
  /// </summary>
  private ushort _TransitionInCallbackId;
  private byte _ChargeCompleteAudioCallbackId;


  /// <summary>
  /// For when the player has the wrong app version installed
  /// </summary>
  private sb_FTUE_Mismatch_Modal _FTUEMismatchModal;

  
  /// <summary>
  /// Set once the player cancels the mismatch modal or takes its store button, so ShowMismatchModal
  /// returns early from then on.
  /// </summary>
  private bool _CanceledBefore = false;

  /// <summary>
  /// Set in WillTransitionOut. SetDiagnosticState ignores every call after that, so late audio,
  /// tween or firmware callbacks cannot move the flow.
  /// </summary>
  private bool _IsAboutToTransitionOut = false;

  private DiagnosticState _CurrentDiagnosticState;

  #region Initialization and Shutdown
  /// <summary>
  /// The models are read before ResetModule because it passes them to ShowOnCharger. The pool must
  /// exist before the handler is attached, and discovery itself only starts in
  /// WaitForCarsOnCharger.
  /// </summary>
  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    DAS.Debug("sb_FTUE_Firmware_View.WillTransitionIn", "Register for vehicle pool changes");

    DAS.Event("onboarding.vehicle.listen", string.Empty);

    _VehiclePool = VehiclePool.CreateVehiclePool();

    _BasekitModel1 = BaseKitService.BasekitVehicles[0];
    _BasekitModel2 = BaseKitService.BasekitVehicles[1];

    ResetModule();

    _VehiclePool.ContentsChangedEvent += ReceivedVehiclePoolContentsChangedEvent;
  }

  /// <summary>
  /// The flag is set first so that any handler firing during teardown is ignored. Then every pool
  /// and battery handler is detached, the references are dropped, discovery stops, the pool empties
  /// and the tweens are killed.
  /// </summary>
  protected override void WillTransitionOut() {
    base.WillTransitionOut();

    _IsAboutToTransitionOut = true;

    _VehiclePool.ContentsChangedEvent -= ReceivedVehiclePoolContentsChangedEvent;
    if (SelectedBasekitCar1 != null) {
      SelectedBasekitCar1.BatteryStateEvent -= OnBasekitCar1BatteryStateChanged;
    }
    if (SelectedBasekitCar2 != null) {
      SelectedBasekitCar2.BatteryStateEvent -= OnBasekitCar2BatteryStateChanged;
    }
    if (_OppositeSkuCar1 != null) {
      _OppositeSkuCar1.BatteryStateEvent -= OnOppositeCarBatteryStateChanged;
    }
    if (_OppositeSkuCar2 != null) {
      _OppositeSkuCar2.BatteryStateEvent -= OnOppositeCarBatteryStateChanged;
    }
    SelectedBasekitCar1 = null;
    SelectedBasekitCar2 = null;
    _OppositeSkuCar1 = null;
    _OppositeSkuCar2 = null;
    _VehiclePool.StopDiscoveringVehicles();
    _VehiclePool.Clear();

    foreach (var tween in _Tweens) {
      tween.Kill();
    }
  }
  #endregion Initialization and Shutdown

  /// <summary>
  /// Each activation starts the state machine at its first step.
  /// </summary>
  protected override void SetModuleActive() {
    SetDiagnosticState(DiagnosticState.PromptOnCharger);
  }

  /// <summary>
  /// Drops the selected cars, the cached vehicles and the pool contents, and resets the visuals, so
  /// the next activation starts from an empty set.
  /// </summary>
  protected override void SetModuleInactive() {
    base.SetModuleInactive();

    _isOnChargerCheckComplete = false;
    SelectedBasekitCar1 = null;
    SelectedBasekitCar2 = null;
    _CurrentVehicle = null;
    _VehiclesById.Clear();
    _VehiclePool.Clear();
    ResetModule();
  }

  #region Diagnostic State Changes
  /// <summary>
  /// Every transition passes through here. Some Init methods call back in: BasekitCar1Succeed moves
  /// straight to UpdateBasekitCar2, and BasekitCar2Succeed moves to Complete, so one call can walk
  /// several states.
  /// </summary>
  private void SetDiagnosticState(DiagnosticState state) {
    if (_IsAboutToTransitionOut) {
      return;
    }

    _CurrentDiagnosticState = state;
    // Blanked on each state change; the update states fill it in again.
    _ProgressText.text = string.Empty;
    switch (_CurrentDiagnosticState) {
    case DiagnosticState.PromptOnCharger:
      DAS.Debug("sb_FTUE_Firmware_View.SetDiagnosticState", "State set to PromptOnCharger");
      DAS.Event("onboarding.vehicle_wait.vo_start", string.Empty);
      InitPromptOnCharger();
      break;
    case DiagnosticState.WaitForCarsOnCharger:
      DAS.Debug("sb_FTUE_Firmware_View.SetDiagnosticState",
                "State set to WaitForCarsOnCharger");
      DAS.Event("onboarding.vehicle_wait.wait_for_cars_on_charger", string.Empty);
      InitWaitForCarsOnCharger();
      break;
    case DiagnosticState.UpdateBasekitCar1:
      InitUpdateBaseKitCar1();
      // CheckVehicleFirmware runs after the Init step, so the progress bar is visible before a
      // real or fake update begins.
      CheckVehicleFirmware(SelectedBasekitCar1);
      break;
    case DiagnosticState.BasekitCar1Succeed:
      DAS.Debug("sb_FTUE_Firmware_View.SetDiagnosticState",
                "State set to BasekitCar1Succeed");
      InitBasekitCar1Succeed();
      break;
    case DiagnosticState.UpdateBasekitCar2:
      InitUpdateBaseKitCar2();
      CheckVehicleFirmware(SelectedBasekitCar2);
      break;
    case DiagnosticState.BasekitCar2Succeed:
      DAS.Debug("sb_FTUE_Firmware_View.SetDiagnosticState",
                "State set to BasekitCar2Succeed");
      InitBasekitCar2Succeed();
      break;
    case DiagnosticState.DiagnosticFail:
      DAS.Debug("sb_FTUE_Firmware_View.SetDiagnosticState", "State set to DiagnosticFail");
      InitDiagnosticFailed();
      break;
    case DiagnosticState.Complete:
      SetModuleState(FTUEModuleState.Complete);
      break;
    }
  }

  /// <summary>
  /// The current SKU picks the prompt text, the voice line and oppositeSku. The voice line's
  /// EventComplete callback, TransitionInAudioCallback, is what moves on to WaitForCarsOnCharger.
  /// If CurrentSku matches neither SKU, no audio is posted and the flow stays here.
  /// </summary>
  private void InitPromptOnCharger() {
    if (BaseKitService.CurrentSku == BaseKitService.overdriveSku) {
      SendStatusText(Localization.Get("ftue.new.phaseOne.placeAlt1"));
      oppositeSku = BaseKitService.foxtrotSku;
      _TransitionInCallbackId = GameAudioClient.PostAudioEvent(GameEvent.GenericEvent.
                                                               Play__Vo__Pa_Ftue_Place_Vehicles_Charger_Od,
                                                               GameObjectType.UI,
                                                               AudioCallbackFlag.EventComplete,
                                                               TransitionInAudioCallback);
    }
    else if (BaseKitService.CurrentSku == BaseKitService.foxtrotSku) {
      SendStatusText(Localization.Get("ftue.new.phaseOne.placeAlt2"));
      oppositeSku = BaseKitService.overdriveSku;
      _TransitionInCallbackId = GameAudioClient.PostAudioEvent(GameEvent.GenericEvent.
                                                               Play__Vo__Pa_Ftue_Place_Vehicles_Charger_Ft,
                                                               GameObjectType.UI,
                                                               AudioCallbackFlag.EventComplete,
                                                               TransitionInAudioCallback);
    }
    _isOnChargerCheckComplete = false;
  }

  /// <summary>
  /// A new dictionary is used so that vehicles from an earlier attempt are not considered;
  /// discovery results arrive through ReceivedVehiclePoolContentsChangedEvent.
  /// </summary>
  private void InitWaitForCarsOnCharger() {
    // Start the car pool looking for basekit vehicles
    _VehiclePool.StartDiscoveringVehicles();
    _VehiclesById = new Dictionary<ulong, Vehicle>();
  }

  private void InitUpdateBaseKitCar1() {
    // The updating voice line is posted only for car 1, so it plays once across both updates.
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Vo__Pa_Ftue_Supercars_Updating);
    SendStatusText("#ftue.new.pleaseWait");
    _ProgressBarObj.SetActive(true);
  }

  private void InitBasekitCar1Succeed() {
    SetDiagnosticState(DiagnosticState.UpdateBasekitCar2);
  }

  private void InitUpdateBaseKitCar2() {
    SendStatusText("#ftue.new.pleaseWait");
    // Car 1's run leaves the bar full, so car 2 starts it from zero; car 1 relies on ResetModule
    // having already zeroed it.
    _ProgressBar.fillAmount = 0.0f;
    _ProgressBarObj.SetActive(true);
  }

  /// <summary>
  /// Stops discovery and releases the audio and emotion callbacks before completing, and asks for
  /// the help button back.
  /// </summary>
  private void InitBasekitCar2Succeed() {
    SendStatusText("#ftue.promptCharge.looksGreat");
    _VehiclePool.ContentsChangedEvent -= ReceivedVehiclePoolContentsChangedEvent;
    _VehiclePool.StopDiscoveringVehicles();
    Cyvavio.ApplicationServices.EmotionService.RemoveEmotionEventCallback(_ChargeCompleteAudioCallbackId);
    GameAudioClient.UnregisterCallbackHandler(_TransitionInCallbackId);
    if (OnRequestToggleHelpButton != null) {
      OnRequestToggleHelpButton(true);
    }
    SetDiagnosticState(DiagnosticState.Complete);
  }

  /// <summary>
  /// Stops discovery and opens a one-button help modal; its button runs RestartUpdate, which
  /// returns the flow to the prompt.
  /// </summary>
  private void InitDiagnosticFailed() {
    _VehiclePool.StopDiscoveringVehicles();
    _VehiclePool.ContentsChangedEvent -= ReceivedVehiclePoolContentsChangedEvent;
    SendStatusText("#ftue.promptCharge.wentWrong");
    DAS.Event("ui.button.ftue.help.skip_button", string.Empty);
    FTUEModalData config = new FTUEModalData {
      State = FTUEModalState.OneButton,
      Title = Localization.Get("ftue.new.modalHelp.title"),
      Description = Localization.Get("ftue.new.modalHelp.body1"),
      ButtonOneText = Localization.Get("ftue.new.modalError.button"),
      ShowCloseButton = false,
    };
    sb_FTUE_Modal modal =
      NavigationController.PresentModal("ftue_modal") as sb_FTUE_Modal;
    modal.InitializeWithData(config);
    modal.OnButtonOnePressedEvent += RestartUpdate;
    modal.OnDismissFTUEModalEvent += CloseModal;
  }
  #endregion Diagnostic State Changes

  #region ModuleComplete

  /// <summary>
  /// Detaches every battery handler and hides the progress bar before handing off to the base
  /// completion.
  /// </summary>
  protected override void SetModuleComplete() {
    _VehiclePool.StopDiscoveringVehicles();
    _VehiclePool.ContentsChangedEvent -= ReceivedVehiclePoolContentsChangedEvent;
    if (SelectedBasekitCar2 != null) {
      SelectedBasekitCar2.BatteryStateEvent -= OnBasekitCar2BatteryStateChanged;
    }
    if (SelectedBasekitCar1 != null) {
      SelectedBasekitCar1.BatteryStateEvent -= OnBasekitCar1BatteryStateChanged;
    }
    if (_OppositeSkuCar1 != null) {
      _OppositeSkuCar1.BatteryStateEvent -= OnOppositeCarBatteryStateChanged;
    }
    if (_OppositeSkuCar2 != null) {
      _OppositeSkuCar2.BatteryStateEvent -= OnOppositeCarBatteryStateChanged;
    }
    _ProgressBarObj.SetActive(false);
    base.SetModuleComplete();
  }
  #endregion ModuleComplete

  #region OnboardingModManagement

  /// <summary>
  /// Only Appeared adds a vehicle, but every change type re-runs the charger check while the latch
  /// is open, so other pool changes still re-evaluate the cached cars.
  /// </summary>
  private void ReceivedVehiclePoolContentsChangedEvent(UpdateType changeType,
                                                             Vehicle vehicle) {
    if (changeType == UpdateType.Appeared) {
      AddVehicle(vehicle);
    }
    if (!_isOnChargerCheckComplete) {
      CheckForChargerCompletion();
    }
  }

  /// <summary>
  /// Only the first sighting of a UuId is stored. A newly stored car whose model is one of the two
  /// basekit models also marks the vehicle gate as passed.
  /// </summary>
  private void AddVehicle(Vehicle vehicle) {
    ulong vehicleUuId = vehicle.UuId;
    if (!_VehiclesById.ContainsKey(vehicleUuId)) {
      _VehiclesById[vehicleUuId] = vehicle;
      if (BaseKitService.BasekitVehicles.Contains(vehicle.ModelId)) {
        ApplicationServices.ContentUnlockService.MarkHasPassedVehicleGate();  
      }
    }
  }

  /// <summary>
  /// Does nothing outside WaitForCarsOnCharger. Each call rebuilds all selections from the full
  /// cache before testing the charger state.
  /// </summary>
  private void CheckForChargerCompletion() {
    if (_CurrentDiagnosticState != DiagnosticState.WaitForCarsOnCharger) {
      return;
    }
    var vehicleList = _VehiclesById.Values.ToList();
    UpdateSelectedBasekitCar1(vehicleList);
    UpdateSelectedBasekitCar2(vehicleList);
    UpdateOppositeSkuCars(vehicleList);
    CheckForBothCarsOnCharger();
  }

  /// <summary>
  /// Keeps real vehicles of model 1 and orders them strongest RSSI first, so with RSSI -40 and -70
  /// the -40 car is chosen. The battery subscription moves only when that top candidate differs
  /// from the current selection, so the same car is never subscribed twice.
  /// </summary>
  private void UpdateSelectedBasekitCar1(List<Vehicle> vehicleList) {
    List<Vehicle> firstMatchedBasekitVehicle =
      vehicleList.FindAll((Vehicle x) => x.ModelId == _BasekitModel1 && !Vehicle.IsVirtual(x.UuId));
    // Returning -1 when x is stronger gives descending order; List.Sort is unstable, so cars with
    // equal RSSI have no fixed order.
    firstMatchedBasekitVehicle.Sort((Vehicle x, Vehicle y) => {
      if (x.RSSI > y.RSSI) {
        return -1;
      }
      if (x.RSSI == y.RSSI) {
        return 0;
      }
      return 1;
    });
    if ((firstMatchedBasekitVehicle.Count > 0) && (SelectedBasekitCar1 != firstMatchedBasekitVehicle.First())) {
      // Found a credible looking Basekit vehicle
      DAS.Debug("sb_FTUE_Firmware.UpdateSelectedBasekitCar1",
                string.Format("{0:X}", firstMatchedBasekitVehicle.First().UuId));
      if (SelectedBasekitCar1 != null) {
        // Disconnect the battery changed event to the old one.
        SelectedBasekitCar1.BatteryStateEvent -= OnBasekitCar1BatteryStateChanged;
      }
      SelectedBasekitCar1 = firstMatchedBasekitVehicle.First();
      SelectedBasekitCar1.BatteryStateEvent += OnBasekitCar1BatteryStateChanged;
    }
  }

  /// <summary>
  /// Same selection as for car 1, applied to _BasekitModel2 and its own battery handler.
  /// </summary>
  private void UpdateSelectedBasekitCar2(List<Vehicle> vehicleList) {
    List<Vehicle> firstMatchedBasekitVehicle =
      vehicleList.FindAll((Vehicle x) => x.ModelId == _BasekitModel2 && !Vehicle.IsVirtual(x.UuId));
    firstMatchedBasekitVehicle.Sort((Vehicle x, Vehicle y) => {
      if (x.RSSI > y.RSSI) {
        return -1;
      }
      if (x.RSSI == y.RSSI) {
        return 0;
      }
      return 1;
    });
    if ((firstMatchedBasekitVehicle.Count > 0) && (SelectedBasekitCar2 != firstMatchedBasekitVehicle.First())) {
      //Found a credible looking Basekit vehicle
      DAS.Debug("sb_FTUE_Firmware.UpdateSelectedBasekitCar2",
                string.Format("{0:X}", firstMatchedBasekitVehicle.First().UuId));
      if (SelectedBasekitCar2 != null) {
        //Disconnect the battery changed event to the old one.
        SelectedBasekitCar2.BatteryStateEvent -= OnBasekitCar2BatteryStateChanged;
      }
      SelectedBasekitCar2 = firstMatchedBasekitVehicle.First();
      SelectedBasekitCar2.BatteryStateEvent += OnBasekitCar2BatteryStateChanged;
    }
  }

  /// <summary>
  /// An event from a car that is no longer selected is only logged; the selected car triggers a
  /// fresh charger check.
  /// </summary>
  private void OnBasekitCar2BatteryStateChanged(Vehicle basekitCar2) {
    if (basekitCar2 != SelectedBasekitCar2) {
      DAS.Error("sb_FTUE_Firmware..wrong_vehicle", "!!");
    }
    else {
      CheckForBothCarsOnCharger();
    }
  }

  /// <summary>
  /// Same check for car 1: a stale car is logged, and the selected one re-runs the charger check.
  /// </summary>
  private void OnBasekitCar1BatteryStateChanged(Vehicle basekitCar1) {
    if (basekitCar1 != SelectedBasekitCar1) {
      DAS.Error("sb_FTUE_Firmware.wrong_vehicle", "!!");
    }
    else {
      CheckForBothCarsOnCharger();
    }
  }

  /// <summary>
  /// A car counts as on the charger if IsOnCharger is true or its firmware version is a bootloader.
  /// Each car's flag and animator are updated on every call, and the flow advances only when both
  /// flags are true. Example: car 1 on and car 2 off gives car 1 "car_on" and car 2 "reset", and
  /// nothing further happens, not even the mismatch check.
  /// </summary>
  private void CheckForBothCarsOnCharger() {
    if (_isOnChargerCheckComplete) {
      return;
    }
    if (SelectedBasekitCar1 != null) {
      DAS.Debug("sb_FTUE_Firmware.BasekitCar1BatteryState",
                SelectedBasekitCar1.BatteryState.ToString());
      if (SelectedBasekitCar1.IsOnCharger() ||
          (Vehicle.FirmwareVersionIsBootloader(SelectedBasekitCar1.FirmwareVersion))) {
        DAS.Debug("sb_FTUE_Firmware.BasekitCar1OnCharger",
                  string.Format("{0:X}", SelectedBasekitCar1.UuId));
        _Car1FoundOnCharger = true;
        ShowOnCharger(SelectedBasekitCar1.ModelId, true);
      }
      else {
        _Car1FoundOnCharger = false;
        ShowOnCharger(SelectedBasekitCar1.ModelId, false);
      }
    }
    else {
      _Car1FoundOnCharger = false;
      ShowOnCharger(_BasekitModel1, false);
    }

    if (SelectedBasekitCar2 != null) {
      DAS.Debug("sb_FTUE_Firmware.BasekitCar2BatteryState",
                SelectedBasekitCar2.BatteryState.ToString());
      if (SelectedBasekitCar2.IsOnCharger() ||
          (Vehicle.FirmwareVersionIsBootloader(SelectedBasekitCar2.FirmwareVersion))) {
        DAS.Debug("sb_FTUE_Firmware.BasekitCar2OnCharger",
                  string.Format("{0:X}", SelectedBasekitCar2.UuId));
        _Car2FoundOnCharger = true;
        ShowOnCharger(SelectedBasekitCar2.ModelId, true);
      }
      else {
        _Car2FoundOnCharger = false;
        ShowOnCharger(SelectedBasekitCar2.ModelId, false);
      }
    }
    else {
      _Car2FoundOnCharger = false;
      ShowOnCharger(_BasekitModel2, false);
    }

    if (_Car1FoundOnCharger || _Car2FoundOnCharger) {
      if (_Car1FoundOnCharger && _Car2FoundOnCharger) {
        DAS.Event("ui.ftue.firmware.car_on_charger", string.Empty);
        DAS.Debug("sb_FTUE_Firmware_View.CheckForChargerCompletion",
                  "Found both cars on Charger");
        if (OnRequestToggleHelpButton != null) {
          OnRequestToggleHelpButton(false);
        }
        // The latch is set before the emotion event is posted, so battery events that arrive
        // meanwhile return at the top. The event's callback starts car 1's update.
        _isOnChargerCheckComplete = true;
        _ChargeCompleteAudioCallbackId = Cyvavio.ApplicationServices.EmotionService.
                                           PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.
                                                                    OnboardingDiscoverHardwareValid,
                                                                  false,
                                                                  null,
                                                                  ChargeCompleteAudioCallback);
      }
    }
    else if (AreOppositeSkuCarsOnCharger()) { //Display Mismatch UI
      // The needed SKU is derived from the first opposite car's model; both model ids go to the
      // modal.
      ShowMismatchModal(BaseKitService.GetSkuForBasekitVehicle(_OppositeSkuCar1.ModelId),
                        _OppositeSkuCar1.ModelId, _OppositeSkuCar2.ModelId);
    }
  }

  /// <summary>
  /// Returns true only when both opposite cars have been found and each is on the charger or in
  /// bootloader; one car alone gives false.
  /// </summary>
  private bool AreOppositeSkuCarsOnCharger() {
    if (_OppositeSkuCar1 != null && _OppositeSkuCar2 != null) {
      if (_OppositeSkuCar1.IsOnCharger() ||
          Vehicle.FirmwareVersionIsBootloader(_OppositeSkuCar1.FirmwareVersion)) {
        if (_OppositeSkuCar2.IsOnCharger() ||
            Vehicle.FirmwareVersionIsBootloader(_OppositeSkuCar2.FirmwareVersion)) {
          return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// Uses the same strongest-RSSI selection as the basekit cars, applied to the two models of the
  /// opposite SKU, with both winners sharing OnOppositeCarBatteryStateChanged.
  /// </summary>
  private void UpdateOppositeSkuCars(List<Vehicle> vehicleList) {
    List<Vehicle> firstOppositeSkuVehicle = new List<Vehicle>();
    List<Vehicle> secondOppositeSkuVehicle = new List<Vehicle>();
    if (oppositeSku == BaseKitService.foxtrotSku) {
      firstOppositeSkuVehicle = vehicleList.FindAll((Vehicle x) => x.ModelId == BaseKitService.FoxtrotVehicles[0] && !Vehicle.IsVirtual(x.UuId));
      secondOppositeSkuVehicle = vehicleList.FindAll((Vehicle x) => x.ModelId == BaseKitService.FoxtrotVehicles[1] && !Vehicle.IsVirtual(x.UuId));
    }
    else {
      firstOppositeSkuVehicle = vehicleList.FindAll((Vehicle x) => x.ModelId == BaseKitService.OverdriveVehicles[0] && !Vehicle.IsVirtual(x.UuId));
      secondOppositeSkuVehicle = vehicleList.FindAll((Vehicle x) => x.ModelId == BaseKitService.OverdriveVehicles[1] && !Vehicle.IsVirtual(x.UuId));
    }
    firstOppositeSkuVehicle.Sort((Vehicle x, Vehicle y) => {
      if (x.RSSI > y.RSSI) {
        return -1;
      }
      if (x.RSSI == y.RSSI) {
        return 0;
      }
      return 1;
    });
    secondOppositeSkuVehicle.Sort((Vehicle x, Vehicle y) => {
      if (x.RSSI > y.RSSI) {
        return -1;
      }
      if (x.RSSI == y.RSSI) {
        return 0;
      }
      return 1;
    });
    if ((firstOppositeSkuVehicle.Count > 0) && (_OppositeSkuCar1 != firstOppositeSkuVehicle.First())) {
      DAS.Debug("sb_FTUE_Firmware.UpdateSelectedBasekitCar1",
                String.Format("{0:X}", firstOppositeSkuVehicle.First().UuId));
      if (_OppositeSkuCar1 != null) {
        _OppositeSkuCar1.BatteryStateEvent -= OnOppositeCarBatteryStateChanged;
      }
      _OppositeSkuCar1 = firstOppositeSkuVehicle.First();
      _OppositeSkuCar1.BatteryStateEvent += OnOppositeCarBatteryStateChanged;
    }
    if ((secondOppositeSkuVehicle.Count > 0) && (_OppositeSkuCar2 != secondOppositeSkuVehicle.First())) {
      DAS.Debug("sb_FTUE_Firmware.UpdateSelectedBasekitCar1",
                String.Format("{0:X}", secondOppositeSkuVehicle.First().UuId));
      if (_OppositeSkuCar2 != null) {
        _OppositeSkuCar2.BatteryStateEvent -= OnOppositeCarBatteryStateChanged;
      }
      _OppositeSkuCar2 = secondOppositeSkuVehicle.First();
      _OppositeSkuCar2.BatteryStateEvent += OnOppositeCarBatteryStateChanged;
    }
  }

  /// <summary>
  /// An event from either current opposite car re-runs the charger check, which may raise the
  /// mismatch modal; any other car is only logged.
  /// </summary>
  private void OnOppositeCarBatteryStateChanged(Vehicle oppSkuCar) {
    if (oppSkuCar != _OppositeSkuCar1 && oppSkuCar != _OppositeSkuCar2) {
      DAS.Error("sb_FTUE_Firmware..wrong_vehicle", "!!");
    }
    else {
      CheckForBothCarsOnCharger();
    }
  }
  #endregion OnboardingModManagement

  #region Firmware Update

  /// <summary>
  /// Incompatible firmware gets a real update whose progress events drive the bar. Compatible
  /// firmware gets a fake update: a tween fills the bar and then enters the succeed state. The fake
  /// branch treats any model other than _BasekitModel1 as car 2.
  /// </summary>
  private void CheckVehicleFirmware(Vehicle vehicle) {
    DAS.Debug("sb_FTUE_Firmware_View.CheckVehicleFirmware",
              "Checking firmware for " + vehicle.Model);
    // Begin firmware update if necessary
    if (!vehicle.IsCompatibleWithCurrentFirmware()) {
      DAS.Debug("sb_FTUE_Firmware_View.CheckVehicleFirmware",
                "Firmware not compatible, Updating...");
      _CurrentVehicle = vehicle;
      UpdateFirmware(vehicle);
    }
    else {
      // For onboarding fake firmware update use a tween
      if (vehicle.ModelId == _BasekitModel1) {
        // The event name ends in the model id. "$phys" holds the UuId as lowercase hex padded to
        // at least eight digits, so 0x1a2b becomes "0x00001a2b".
        DAS.Event("onboarding.vehicle_wait.fake_update_" + _BasekitModel1,
                  string.Empty,
                  new Dictionary<string, string> { { "$phys",
                      String.Format("0x{0:x8}", vehicle.UuId)}});

        _ProgressText.text = Localization.Get("ftue.new.phaseOne.updating");
        // DOFillAmount animates the fill from its current value to 1 over two seconds; the tween
        // is recorded so WillTransitionOut can kill it.
        AddTween(_ProgressBar.DOFillAmount(1.0f, 2.0f).OnComplete(() => {
          SetDiagnosticState(DiagnosticState.BasekitCar1Succeed);
        }));
      }
      else {
        DAS.Event("onboarding.vehicle_wait.fake_update_" + _BasekitModel2,
                  string.Empty, new Dictionary<string, string> {
                    { "$phys", String.Format("0x{0:x8}", vehicle.UuId) }
                  });
        _ProgressText.text = Localization.Get("ftue.new.phaseOne.updating");
        AddTween(_ProgressBar.DOFillAmount(1.0f, 2.0f).OnComplete(() => {
          SetDiagnosticState(DiagnosticState.BasekitCar2Succeed);
        }));
      }
    }
  }

  /// <summary>
  /// The handler is attached before the update starts, so no early progress event is missed; the
  /// target is Vehicle.GetCurrentFirmwareVersion().
  /// </summary>
  private void UpdateFirmware(Vehicle vehicle) {
    vehicle.FirmwareUpdateEvent += OnFirmwareProgress;
    DAS.Event("onboarding.vehicle_wait.update", string.Empty, new Dictionary<string, string> {
      { "$phys",
        String.Format("0x{0:x8}", vehicle.UuId)
      }
    });
    vehicle.UpdateFirmware(Vehicle.GetCurrentFirmwareVersion());
  }

  /// <summary>
  /// While isUpdating is true, progress is written straight into fillAmount. Any event with
  /// isUpdating false ends the update: the handler is detached, the bar is set to full and the
  /// succeed state is chosen by car 1's model. Because BasekitCar1Succeed chains straight into
  /// UpdateBasekitCar2, car 2's check starts within this call, before the completion sound posts.
  /// </summary>
  private void OnFirmwareProgress(ulong uuid, bool isUpdating, float progress) {
    if (isUpdating) {
      _ProgressText.text = Localization.Get("ftue.new.phaseOne.updating");
      _ProgressBar.fillAmount = progress;
    }
    else {
      _CurrentVehicle.FirmwareUpdateEvent -= OnFirmwareProgress;
      _ProgressBar.fillAmount = 1.0f;

      if (_CurrentVehicle.ModelId == SelectedBasekitCar1.ModelId) {
        SetDiagnosticState(DiagnosticState.BasekitCar1Succeed);
      }
      else {
        SetDiagnosticState(DiagnosticState.BasekitCar2Succeed);
      }

      GameAudioClient.PostUIEvent(GameEvent.GenericEvent.
                                          Play__Sfx_Ui__Firmware_Update_Complete);
    }
  }
  #endregion Firmware Update

  /// <summary>
  /// Runs when the prompt voice line finishes, and moves the flow to waiting for cars.
  /// </summary>
  private void TransitionInAudioCallback(AudioCallbackInfo info) {
    SetDiagnosticState(DiagnosticState.WaitForCarsOnCharger);
  }

  /// <summary>
  /// Runs when the emotion event posted after both cars reached the charger completes, and starts
  /// car 1's update.
  /// </summary>
  private void ChargeCompleteAudioCallback() {
    SetDiagnosticState(DiagnosticState.UpdateBasekitCar1);
  }

  /// <summary>
  /// Maps a model id to its animator; ids other than the two basekit models change nothing.
  /// "car_on" fires only when the car is on the charger and the animator is set, and "reset" fires
  /// otherwise.
  /// </summary>
  private void ShowOnCharger(byte vehicleModelId, bool isOnCharger) {
    if (vehicleModelId == _BasekitModel1) {
      if (isOnCharger && _BasekitCar1Animator != null) {
        _BasekitCar1Animator.SetTrigger("car_on");
      }
      else {
        _BasekitCar1Animator.SetTrigger("reset");
      }
    }
    else if (vehicleModelId == _BasekitModel2) {
      if (isOnCharger && _BasekitCar2Animator != null) {
        _BasekitCar2Animator.SetTrigger("car_on");
      }
      else {
        _BasekitCar2Animator.SetTrigger("reset");
      }
    }
  }

  /// <summary>
  /// The text stays only until the next SetDiagnosticState, which blanks it.
  /// </summary>
  public void SetProgressText(string text) {
    _ProgressText.text = text;
  }

  /// <summary>
  /// Only tweens stored here are killed in WillTransitionOut.
  /// </summary>
  private void AddTween(Tween tween) {
    _Tweens.Add(tween);
  }

  /// <summary>
  /// Clears both charger flags and the latch, hides and empties the progress bar, and resets both
  /// animators. _BasekitModel1 and _BasekitModel2 must already be set for the animator reset to
  /// reach them.
  /// </summary>
  protected override void ResetModule() {
    base.ResetModule();

    _Car1FoundOnCharger = false;
    _Car2FoundOnCharger = false;
    _isOnChargerCheckComplete = false;

    _ProgressBarObj.gameObject.SetActive(false);

    _ProgressBar.fillAmount = 0.0f;
    _ProgressText.text = string.Empty;

    ShowOnCharger(_BasekitModel1, false);
    ShowOnCharger(_BasekitModel2, false);
  }

  /// <summary>
  /// Invoked by the help modal's button. It resets the visuals, stops and clears the pool, drops
  /// both basekit selections with their handlers, and starts again from the prompt.
  /// </summary>
  private void RestartUpdate() {
    ResetModule();
    _VehiclePool.StopDiscoveringVehicles();
    _VehiclePool.ContentsChangedEvent -= ReceivedVehiclePoolContentsChangedEvent;
    _VehiclePool.Clear();
    if (SelectedBasekitCar2 != null) {
      SelectedBasekitCar2.BatteryStateEvent -= OnBasekitCar2BatteryStateChanged;
      SelectedBasekitCar2 = null;
    }
    if (SelectedBasekitCar1 != null) {
      SelectedBasekitCar1.BatteryStateEvent -= OnBasekitCar1BatteryStateChanged;
      SelectedBasekitCar1 = null;
    }
    SetDiagnosticState(DiagnosticState.PromptOnCharger);
  }

  /// <summary>
  /// We will show the user the mismatch modal confirming that they are sure about their selection
  /// and giving them the option to switch to the other app
  /// </summary>
  /// <param name="neededSku">Needed sku</param>
  /// <param name="vehicle1">Vehicle1</param>
  /// <param name="vehicle2">Vehicle2</param>
  public void ShowMismatchModal(string neededSku, byte vehicle1, byte vehicle2) {
    // At most one mismatch modal is shown, and none after the player cancels or picks the store
    // button.
    if (_FTUEMismatchModal != null || _CanceledBefore) {
      return;
    }
    _FTUEMismatchModal = NavigationController.PresentModal("ftue_app_mismatch_modal") as sb_FTUE_Mismatch_Modal;
    _FTUEMismatchModal.Initialize(neededSku, vehicle1, vehicle2);
    _FTUEMismatchModal.OnCancelButtonPressedEvent += MismatchCancelPressed;
    _FTUEMismatchModal.OnGetAppButtonPressedEvent += MismatchGetAppPressed;
  }

  /// <summary>
  /// Mismatch cancel button pressed
  /// </summary>
  /// <param name="vc"></param>
  private void MismatchCancelPressed(sb_FTUE_Mismatch_Modal vc) {
    // Detaches both handlers from the modal that raised the event and records the cancel.
    vc.OnCancelButtonPressedEvent -= MismatchCancelPressed;
    vc.OnGetAppButtonPressedEvent -= MismatchGetAppPressed;
    _CanceledBefore = true;
  }

  /// <summary>
  /// We can take the player to the appropriate store page for the mismatched sku
  /// </summary>
  /// <param name="vc"></param>
  private void MismatchGetAppPressed(sb_FTUE_Mismatch_Modal vc) {
    // Detaches the same way, then opens the other app's store page: overdriveSku opens
    // GetFFAppStoreUrl and foxtrotSku opens GetODAppStoreUrl; any other SKU opens nothing.
    vc.OnCancelButtonPressedEvent -= MismatchCancelPressed;
    vc.OnGetAppButtonPressedEvent -= MismatchGetAppPressed;
    _CanceledBefore = true;
    if (BaseKitService.CurrentSku == BaseKitService.overdriveSku) {
      Application.OpenURL(CyvavioUrlHelper.GetFFAppStoreUrl());
    }
    else if (BaseKitService.CurrentSku == BaseKitService.foxtrotSku){
      Application.OpenURL(CyvavioUrlHelper.GetODAppStoreUrl());
    }
  }
}
