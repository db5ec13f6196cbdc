using System;
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Models;
using Cyvavio.UI;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class sb_FTUE_CarsOnChargerViewController : ViewController {

  enum DiagnosticState
  {
    PromptOnCharger,
    WaitForCarsOnCharger,
    UpdateGroundshock,
    GroundshockSucceed,
    UpdateSkull,
    SkullSucceed,
    DiagnosticFail
  };

  [SerializeField]
  private OverdriveButton _TryAgainButton;

  [SerializeField]
  private OverdriveButton _SkipSetupButton;

  [SerializeField]
  private UnityEngine.UI.Text _HeaderText;

  [SerializeField]
  private UnityEngine.UI.Text _StatusText;

  [SerializeField]
  private FTUEVehicleView _GroundShockView;

  [SerializeField]
  private FTUEVehicleView _SkullView;

  [SerializeField]
  private OverdriveButton _ContinueButton;

  private Vehicle _CurrentVehicle;
  private Dictionary<UInt64, Vehicle> _VehiclesById;
  private VehiclePool _VehiclePool;
  private Vehicle _SelectedGroundshock;
  private Vehicle _SelectedSkull;
  private List<Tween> _Tweens = new List<Tween>();
  private DiagnosticState _CurrentDiagnosticState;
  private bool _isOnChargerCheckComplete;
  private byte _ChargeCompleteAudioCallbackId;

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();

    _VehiclePool = VehiclePool.CreateVehiclePool();

    DAS.Debug("OnboardingPromptCharge_VC_OD.WillTransitionIn", "Setting up button listeners and Resetting View");

    _TryAgainButton.onClick.AddListener(() =>
    {
      ResetView();
      SetDiagnosticState(DiagnosticState.PromptOnCharger);
    });

    _SkipSetupButton.onClick.AddListener(() => {
      SceneDirector.Instance.OnboardingDirector.SkippedDiagnosticSequence = true;
      if (Cyvavio.ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.New_Account_Flow)) {
        NavigationController.Segue("ftue_welcomecommander");
      } else {
        NavigationController.Segue("ftue_profilechoice");
      }
    });

    _ContinueButton.onClick.AddListener(() => {
      SceneDirector.Instance.OnboardingDirector.SkippedDiagnosticSequence = false;
      if (Cyvavio.ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.New_Account_Flow)) {
        NavigationController.Segue("ftue_welcomecommander");
      } else {
        NavigationController.Segue("ftue_profilechoice");
      }
    });
    _ContinueButton.gameObject.SetActive(false);

    ResetView();

    RegisterCallbacks();
  }

  protected override void DidTransitionIn()
  {
    base.DidTransitionIn();

    DAS.Debug("OnboardingPromptCharge_VC_OD.DidTransitionIn", "Setting initial view state");

    SetDiagnosticState(DiagnosticState.PromptOnCharger);
  }


  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();

    DAS.Debug("OnboardingPromptCharge_VC_OD.WillTransitionOut", "Cleanup vehicles");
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

    foreach (var t in _Tweens) {
      t.Kill();
    }
  }
    
  void SetDiagnosticState(DiagnosticState state)
  {
    _CurrentDiagnosticState = state;

    switch (_CurrentDiagnosticState) {

    case DiagnosticState.PromptOnCharger:
      DAS.Debug("OnboardingPromptCharge_VC_OD.SetDiagnosticState", "State set to PromptOnCharger");
      DAS.Event("onboarding.vehicle_wait.vo_start", string.Empty);
      InitPromptOnCharger();
      break; 
    case DiagnosticState.WaitForCarsOnCharger:
      DAS.Debug("OnboardingPromptCharge_VC_OD.SetDiagnosticState", "State set to WaitForCarsOnCharger");
      DAS.Event("onboarding.vehicle_wait.wait_for_cars_on_charger", string.Empty);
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

  void InitPromptOnCharger()
  {
    _HeaderText.text = "#ftue.promptCharge.putCarsOnCharger";
#if UNITY_IOS || ANDROID
    Cyvavio.ApplicationServices.EmotionService.PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingDiscoverHardwareStart01, false, null, TransitionInAudioCallback);
#else
    TransitionInAudioCallback();
#endif
  }

  void InitWaitForCarsOnCharger()
  {
    _VehiclesById = new Dictionary<ulong, Vehicle>();
    _VehiclePool.StartDiscoveringVehicles ();
  }

  void InitUpdateGroundshock()
  {
    _HeaderText.text = "#ftue.promptCharge.updateStarted";
    _StatusText.text = "#ftue.promptCharge.keepOnCharger";
    _TryAgainButton.gameObject.SetActive(false);
    _StatusText.gameObject.SetActive(true);
    _GroundShockView.ShowBar(true);
    _SkullView.ShowBar(true);
  }

  void InitGroundshockSucceed()
  {
    SetDiagnosticState(DiagnosticState.UpdateSkull);
  }

  void InitUpdateSkull()
  {
    _HeaderText.text = "#ftue.promptCharge.groundshockLooksReady";
    _StatusText.text = "#ftue.promptCharge.waitSkullUpdate";
    _StatusText.gameObject.SetActive(true);
    _GroundShockView.ShowBar(false);
  }

  void InitSkullSucceed()
  {
    _HeaderText.text = "#ftue.promptCharge.looksGreat";
    _GroundShockView.ShowBar(false);
    _SkullView.ShowBar(false);
    _StatusText.gameObject.SetActive(false);
    _ContinueButton.gameObject.SetActive(true);
    Cyvavio.ApplicationServices.EmotionService.PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.PaOnboardingTapContinueToProceed);
  }

  void InitDiagnosticFailed()
  {    
    _HeaderText.text = "#ftue.promptCharge.wentWrong";
    _TryAgainButton.gameObject.SetActive(true);
    _StatusText.gameObject.SetActive(false);
    _GroundShockView.ShowBar(false);
    _SkullView.ShowBar(false);
    _GroundShockView.StatusText = "Error";
    _SkullView.StatusText = "Error";
  }

  void CheckVehicleFirmware(Vehicle vehicle)
  {
    DAS.Debug("OnboardingPromptCharge_VC_OD.CheckVehicleFirmware", "Checking firmware for " + vehicle.Model);
    if (!vehicle.IsCompatibleWithCurrentFirmware())
    {
      DAS.Debug ("OnboardingPromptCharge_VC_OD.CheckVehicleFirmware", "Firmware not compatible, Updating...");
      _CurrentVehicle = vehicle;
      UpdateFirmware(vehicle); 
    }
    else
    {
      if(vehicle.ModelId == (uint)USB.VehicleModel.Groundshock)
      {
        DAS.Event("onboarding.vehicle_wait.fake_update_groundshock", "", new System.Collections.Generic.Dictionary<string, string> { { "$phys", string.Format ("0x{0:x8}", vehicle.UuId) } });
        _GroundShockView.ProgressBar.DOValue(1.0f, 2.0f).OnComplete(() =>
            {
              SetDiagnosticState(DiagnosticState.GroundshockSucceed);
            });
      }
      else
      {
        DAS.Event("onboarding.vehicle_wait.fake_update_skull", "", new System.Collections.Generic.Dictionary<string, string> { { "$phys", string.Format ("0x{0:x8}", vehicle.UuId) } });
        _SkullView.ProgressBar.DOValue(1.0f, 2.0f).OnComplete(() =>
            {
              SetDiagnosticState(DiagnosticState.SkullSucceed);
            });
      }
    }
  }

  void UpdateFirmware(Vehicle vehicle)
  {
    vehicle.FirmwareUpdateEvent += OnFirmwareProgress;

    DAS.Event("onboarding.vehicle_wait.update", "", new System.Collections.Generic.Dictionary<string, string> { { "$phys", string.Format ("0x{0:x8}", vehicle.UuId) }});

    vehicle.UpdateFirmware(Vehicle.GetCurrentFirmwareVersion());
  }

  void UpdateSelectedGroundshock(List<Vehicle> vehicleList)
  {
    List<Vehicle> groundshockList = vehicleList.FindAll (x => x.ModelId == (uint)USB.VehicleModel.Groundshock && !Vehicle.IsVirtual(x.UuId));
    groundshockList.Sort(delegate(Vehicle x, Vehicle y)
        {
          if (x.RSSI > y.RSSI) return -1;
          if (x.RSSI == y.RSSI) return 0;
          return 1;
        });

    if (groundshockList.Count > 0 && _SelectedGroundshock != groundshockList.First())
    {
      DAS.Debug("OnboardingPromptCharge_VC_OD.NewGroundshock", string.Format("{0:X}", groundshockList.First().UuId));
      if (_SelectedGroundshock != null) {
        _SelectedGroundshock.BatteryStateEvent -= OnGroundshockBatteryStateChanged;
      }
      _SelectedGroundshock = groundshockList.First();
      _SelectedGroundshock.BatteryStateEvent += OnGroundshockBatteryStateChanged;
    }
  }

  void UpdateSelectedSkull(List<Vehicle> vehicleList)
  {
    List<Vehicle> skullList = vehicleList.FindAll (x => x.ModelId == (uint)USB.VehicleModel.Skull && !Vehicle.IsVirtual(x.UuId));
    skullList.Sort(delegate(Vehicle x, Vehicle y)
        {
          if (x.RSSI > y.RSSI) return -1;
          if (x.RSSI == y.RSSI) return 0;
          return 1;
        });

    if (skullList.Count > 0 && _SelectedSkull != skullList.First())
    {
      DAS.Debug("OnboardingPromptCharge_VC_OD.NewSkull", string.Format("{0:X}", skullList.First().UuId));
      if(_SelectedSkull != null)
      {
        _SelectedSkull.BatteryStateEvent -= OnSkullBatteryStateChanged;
      }
      _SelectedSkull = skullList.First();
      _SelectedSkull.BatteryStateEvent += OnSkullBatteryStateChanged;
    }
  }

  void OnSkullBatteryStateChanged(Vehicle skull)
  {
    if (skull != _SelectedSkull) {
      DAS.Error ("OnboardingPromptCharge_VC_OD.wrong_skull", "!!");
      return;
    }
    UpdateReadyState ();
  }

  void OnGroundshockBatteryStateChanged(Vehicle groundshock)
  {
    if (groundshock != _SelectedGroundshock) {
      DAS.Error ("OnboardingPromptCharge_VC_OD.wrong_groundshock", "!!");
      return;
    }
    UpdateReadyState ();
  }

  void UpdateReadyState()
  {
    if (_isOnChargerCheckComplete) {
      return;
    }

    bool foundSkull = false;
    bool foundGroundshock = false;

    if (_SelectedSkull != null) {
      DAS.Debug ("OnboardingPromptCharge_VC_OD.SkullBatteryState", _SelectedSkull.BatteryState.ToString ());
      if (_SelectedSkull.IsOnCharger() || Vehicle.FirmwareVersionIsBootloader(_SelectedSkull.FirmwareVersion)) {
        DAS.Debug ("OnboardingPromptCharge_VC_OD.SkullOnCharger", string.Format("{0:X}", _SelectedSkull.UuId));
        foundSkull = true;
        _SkullView.ShowOnCharger (true);
      }
    } else {
      foundSkull = false;
      _SkullView.ShowOnCharger (false);
    }

    if (_SelectedGroundshock != null) {
      DAS.Debug ("OnboardingPromptCharge_VC_OD.GroundshockBatteryState", _SelectedGroundshock.BatteryState.ToString ());
      if (_SelectedGroundshock.IsOnCharger() || Vehicle.FirmwareVersionIsBootloader(_SelectedGroundshock.FirmwareVersion)) {
        DAS.Debug ("OnboardingPromptCharge_VC_OD.GroundshockOnCharger", string.Format("{0:X}", _SelectedGroundshock.UuId));
        foundGroundshock = true;
        _GroundShockView.ShowOnCharger (true);
      }
    } else {
      foundGroundshock = false;
      _GroundShockView.ShowOnCharger (false);
    }


    if (foundGroundshock && foundSkull) {
      DAS.Debug ("OnboardingPromptCharge_VC_OD.CheckForChargerCompletion", "Found both cars on Charger");
      _isOnChargerCheckComplete = true;

#if UNITY_IOS || ANDROID
      _ChargeCompleteAudioCallbackId = 
      Cyvavio.ApplicationServices.EmotionService.PostCasterEmotionEvent(
        Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingDiscoverHardwareValid, 
        false, 
        null, 
        ChargeCompleteAudioCallback);
#else
      ChargeCompleteAudioCallback();
#endif
      _SkipSetupButton.gameObject.SetActive(false);
    } else {
      _SkipSetupButton.gameObject.SetActive(true);
    }
  }

  void CheckForChargerCompletion()
  {
    if (_CurrentDiagnosticState != DiagnosticState.WaitForCarsOnCharger) {
      return;
    }

    List<Vehicle> vehicleList = _VehiclesById.Values.ToList();
    UpdateSelectedGroundshock(vehicleList);
    UpdateSelectedSkull(vehicleList);

    UpdateReadyState();
  }

  private void ReceivedVehiclePoolContentsChangedEvent(UpdateType changeType, Vehicle vehicle)
  {
    if (changeType == UpdateType.Appeared) {
      AddVehicle (vehicle);
    }

    if (!_isOnChargerCheckComplete) {
      CheckForChargerCompletion ();
    }
  }

  private void HandleVehicleChangedEvent(Vehicle vehicle)
  {
    AddVehicle (vehicle);

    if (!_isOnChargerCheckComplete) {
      CheckForChargerCompletion ();
    }
  }

  private void AddVehicle (Vehicle vehicle)
  {
    UInt64 vehicleId = vehicle.UuId;
    if (!_VehiclesById.ContainsKey (vehicleId)) {
      _VehiclesById[vehicleId] = vehicle;
    }
  }


  void RegisterCallbacks()
  {
    DAS.Debug ("OnboardingPromptCharge_VC_OD.RegisterCallbacks", "Registering Callbacks");
    _VehiclePool.ContentsChangedEvent += ReceivedVehiclePoolContentsChangedEvent;
  }

  void UnregisterCallbacks()
  {
    DAS.Debug ("OnboardingPromptCharge_VC_OD.UnregisterCallbacks", "Unegistering Callbacks");
    _VehiclePool.ContentsChangedEvent -= ReceivedVehiclePoolContentsChangedEvent;

    #if UNITY_IOS || ANDROID
    Cyvavio.ApplicationServices.EmotionService.RemoveEmotionEventCallback(_ChargeCompleteAudioCallbackId);
    #endif
  }


  void OnFirmwareProgress(ulong uuid, bool isUpdating, float progress)
  {
    if (isUpdating)
    {
      if(_CurrentVehicle.ModelId == (uint)USB.VehicleModel.Groundshock)
      {
        DOTween.Kill ("progress");
        AddTween(_GroundShockView.ProgressBar.DOValue (progress, 0.4f).SetId ("progress"));
      }
      else
      {
        DOTween.Kill ("progress");
        AddTween(_SkullView.ProgressBar.DOValue (progress, 0.4f).SetId ("progress"));
      }
    }
    else
    {
      if (_CurrentVehicle.ModelId == (uint)USB.VehicleModel.Groundshock) {
        _SelectedGroundshock.FirmwareUpdateEvent -= OnFirmwareProgress;

        DOTween.Kill("progress");
        AddTween (_GroundShockView.ProgressBar.DOValue (1.0f, 0.4f).OnComplete (() => {
          SetDiagnosticState(DiagnosticState.GroundshockSucceed);
        }));
      } else {
        DAS.Debug ("OnboardingPromptCharge_VC_OD.OnFirmwareProgress", "Skull Updated");
        _SelectedSkull.FirmwareUpdateEvent -= OnFirmwareProgress;

        DOTween.Kill("progress");
        AddTween (_SkullView.ProgressBar.DOValue (1.0f, 0.4f).OnComplete (() => {
          SetDiagnosticState(DiagnosticState.SkullSucceed);
        }));
      }

      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Firmware_Update_Complete);
    }
  }

  void AddTween(Tween tween)
  {
    _Tweens.Add(tween);
  }

  // Once the audio for prompting the user to put their
  // cars on the charger is done, transition to WaitForCarsOnCharger
	void TransitionInAudioCallback() {
    SetDiagnosticState(DiagnosticState.WaitForCarsOnCharger);

    _SkipSetupButton.gameObject.SetActive(true);
  }

  // Once the audio for the user putting the cars on the charger is done,
  // transition to updateGroundshock
  void ChargeCompleteAudioCallback() {
    SetDiagnosticState(DiagnosticState.UpdateGroundshock);
	}
    
  void ResetView()
  {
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
