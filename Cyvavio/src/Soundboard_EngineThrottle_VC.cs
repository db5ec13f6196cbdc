/*
 * Drives the engine throttle from a soundboard screen: the user picks a vehicle, cycles the
 * throttle mode, moves a throttle slider and toggles brake, long-curve and weapon states. Each
 * action is sent to the engine as a ToEngineMessage carrying one member of a
 * SoundboardMessageUnion. While the screen is shown it subscribes to the engine's throttle update
 * messages and prints their input, output and environment values. WillTransitionIn loads the
 * soundboard and subscribes, and WillTransitionOut sends the Off mode, unloads and unsubscribes,
 * so the two must stay paired; button and slider listeners likewise pair RegisterCallbacks with
 * UnregisterCallbacks.
 */
using Cyvavio.AudioMetaData;
using Cyvavio.Bridge;
using Cyvavio.Dev;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.Audio;
using Cyvavio.DriveEngine.Audio.Soundboard;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Models;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Soundboard_EngineThrottle_VC : ViewController
{
  [SerializeField]
  private Text _ThrottleValueLabel;

  [SerializeField]
  private Slider _ThrottleSlider;

  [SerializeField]
  private ListView _VehicleListView;

  [SerializeField]
  private Button _StartStopButton;

  [SerializeField]
  private Text _StartStopLabel;

  [SerializeField]
  private Button _BrakeButton;

  [SerializeField]
  private Text _BrakeButtonLabel;

  [SerializeField]
  private Button _LaneChangeButton;

  [SerializeField]
  private Button _StartingLineButton;

  [SerializeField]
  private Button _SingleCurveButton;

  [SerializeField]
  private Button _LongCurveButton;

  [SerializeField]
  private Button _JumpButton;

  [SerializeField]
  private Button _UseWeaponButton;

  [SerializeField]
  private Button _LockDecelButton;

  [SerializeField]
  private Text _PhysicDataText;

  private List<Vehicle> _VehicleList;

  /// <summary>
  /// Current throttle mode, cycled by OnStartStop; starts at the enum's default value.
  /// </summary>
  private ThrottleMode _mode;

  private Vehicle _SelectedVehicle;

  /// <summary>
  /// Toggle flags for the long-curve, weapon and brake buttons; each press flips one and picks the
  /// message to send from its new value.
  /// </summary>
  private bool _LongCurveEnabled;

  private bool _TractorBeamEnabeld;

  private bool _BrakeEnabled;

  private GameObjectType _AudioSource = GameObjectType.Default;

  private byte _GameObjId
  {
    get
    {
      return (byte)(uint)_AudioSource;
    }
  }

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();
    AudioController.PostSoundboardActionMessage(ActionType.LoadSoundboard);
    PopulateVehicleTypeList();
    // Pushes the slider's current value so the engine and the label start in step with the slider.
    OnThrottleChanged(_ThrottleSlider.value);
    // Routes only devThrottleUpdateMessage tags to HandleThrottleUpdateMessage, keyed by this
    // instance so Unsubscribe can remove it.
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.devThrottleUpdateMessage, this, new MessageDispatcher<FromEngineMessage, ToEngineMessage, FromEngineMessage.Tag>.ReceiveMessageDelegate(HandleThrottleUpdateMessage));
  }

  protected override void WillTransitionOut()
  {
    base.WillTransitionOut();
    // Tells the engine the mode is Off before the soundboard is unloaded.
    SendThrottleModeMsg(ThrottleMode.Off);
    AudioController.PostSoundboardActionMessage(ActionType.UnloadSoundboard);
    ExternalInterfaceMessageDispatcher.Dispatcher.Unsubscribe(FromEngineMessage.Tag.devThrottleUpdateMessage, this);
  }

  protected override void RegisterCallbacks()
  {
    _ThrottleSlider.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<float>(OnThrottleChanged));
    _StartStopButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnStartStop));
    _LockDecelButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnToggleLockDecelState));
    _BrakeButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnBrake));
    _LaneChangeButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnLaneChange));
    _StartingLineButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnStartingLine));
    _SingleCurveButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnSingleCurve));
    _LongCurveButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnLongCurve));
    _JumpButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnJump));
    _UseWeaponButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnTractorBeam));
  }

  protected override void UnregisterCallbacks()
  {
    // UnityEvent matches listeners by target and method, so a new delegate over the same method
    // removes the one added in RegisterCallbacks.
    _ThrottleSlider.onValueChanged.RemoveListener(new UnityEngine.Events.UnityAction<float>(OnThrottleChanged));
    _StartStopButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnStartStop));
    _LockDecelButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnToggleLockDecelState));
    _BrakeButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnBrake));
    _LaneChangeButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnLaneChange));
    _StartingLineButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnStartingLine));
    _SingleCurveButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnSingleCurve));
    _LongCurveButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnLongCurve));
    _JumpButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnJump));
    _UseWeaponButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnTractorBeam));
  }

  private void HandleThrottleUpdateMessage(FromEngineMessage message)
  {
    ThrottleUpdateMessage devThrottleUpdateMessage = message.devThrottleUpdateMessage;
    // Input, output and environment values print with two decimals (0.5 as 0.50) and Gear as is;
    // the array order must match placeholders 0 to 7.
    _PhysicDataText.text = string.Format("\n-Input-\nThrottle: {0:0.00}\nBrake: {1:0.00}\n\n-Update-\nThrottle: {2:0.00}\nRPM: {3:0.00}\nGear: {4}\nVelocity: {5:0.00}\n\n-Enviroment-\nWind Res: {6:0.00}\nFriction Res: {7:0.00}\n ", new object[8]
    {
      devThrottleUpdateMessage.update.Throttle, devThrottleUpdateMessage.update.Brake, devThrottleUpdateMessage.output.Throttle, devThrottleUpdateMessage.output.Rpm, devThrottleUpdateMessage.output.Gear, devThrottleUpdateMessage.output.Velocity, devThrottleUpdateMessage.environment.WindResistancePerVelocity,
      devThrottleUpdateMessage.environment.FrictionResistance
     });
  }

  private void PopulateVehicleTypeList()
  {
    (_VehicleListView.CellBinding as Soundboard_VehicleVO_CellBinding).DidPressCellAction = new System.Action<Vehicle, IndexPath>(OnVehicleSelected);
  }

  private void OnStartStop()
  {
    // Mode changes are ignored until a vehicle has been chosen in the list.
    if (_SelectedVehicle == null)
      return;

    Color clear = Color.white;
    // Cycles Off to Revving to Driving and back to Off, with the label and colour matching the new
    // mode.
    switch (_mode)
    {
      case ThrottleMode.Off:
        _mode = ThrottleMode.Revving;
        _StartStopLabel.text = "Revving";
        clear = Color.yellow;
        break;
      case ThrottleMode.Revving:
        _mode = ThrottleMode.Driving;
        _StartStopLabel.text = "Driving";
        clear = Color.green;
        break;
      case ThrottleMode.Driving:
        _mode = ThrottleMode.Off;
        _StartStopLabel.text = "Off";
        clear = Color.white;
        break;
    }

    // ColorBlock is a struct, so it is copied, changed and assigned back; normal and highlighted
    // colours are both set so hovering keeps the mode colour.
    ColorBlock colors = _StartStopButton.colors;
    colors.highlightedColor = clear;
    colors.normalColor = clear;
    _StartStopButton.colors = colors;
    SendThrottleModeMsg(_mode);
  }

  private void OnToggleLockDecelState()
  {
  }

  private void OnLaneChange()
  {
    SendActionMessage(ThrottleAction.LaneChange);
  }

  private void OnStartingLine()
  {
    SendActionMessage(ThrottleAction.StartingLine);
  }

  private void OnSingleCurve()
  {
    SendActionMessage(ThrottleAction.SingleCurve);
  }

  private void OnLongCurve()
  {
    _LongCurveEnabled = !_LongCurveEnabled;
    ColorBlock colors = _LongCurveButton.colors;
    // On the first press the flag becomes true, the button turns red and EnterMultiCurve is sent;
    // the next press reverts to white and sends ExitMultiCurve.
    colors.normalColor = !_LongCurveEnabled ? Color.white : Color.red;
    colors.highlightedColor = !_LongCurveEnabled ? Color.white : Color.red;
    _LongCurveButton.colors = colors;
    SendActionMessage(!_LongCurveEnabled ? ThrottleAction.ExitMultiCurve : ThrottleAction.EnterMultiCurve);
  }

  private void OnJump()
  {
    SendActionMessage(ThrottleAction.Jump);
  }

  private void OnTractorBeam()
  {
    // Same pattern as the long curve: red with Weapon_Start when on, white with Weapon_Stop when
    // off.
    _TractorBeamEnabeld = !_TractorBeamEnabeld;
    ColorBlock colors = _UseWeaponButton.colors;
    colors.normalColor = !_TractorBeamEnabeld ? Color.white : Color.red;
    colors.highlightedColor = !_TractorBeamEnabeld ? Color.white : Color.red;
    _UseWeaponButton.colors = colors;
    SendActionMessage(!_TractorBeamEnabeld ? ThrottleAction.Weapon_Stop : ThrottleAction.Weapon_Start);
  }

  private void SendActionMessage(ThrottleAction action)
  {
    // Each send builds a fresh message and union with only the field for this request set.
    ToEngineMessage aMessage = new ToEngineMessage();
    aMessage.soundboardMessageUnion = new SoundboardMessageUnion();
    aMessage.soundboardMessageUnion.throttleActionMessage = new ThrottleActionMessage(action);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(aMessage);
  }

  private void OnBrake()
  {
    _BrakeEnabled = !_BrakeEnabled;
    // Disabling the slider blocks user drags while braking; the code below still sets its value.
    _ThrottleSlider.enabled = !_BrakeEnabled;
    _BrakeButtonLabel.text = !_BrakeEnabled ? "Brake OFF" : "Brake ON";
    ColorBlock colors = _BrakeButton.colors;
    colors.normalColor = !_BrakeEnabled ? Color.white : Color.red;
    colors.highlightedColor = !_BrakeEnabled ? Color.white : Color.red;
    _BrakeButton.colors = colors;
    // Setting the value fires onValueChanged when it differs, so OnThrottleChanged sends a zero
    // speed before the brake message below; if it was already 0, no speed message is sent.
    _ThrottleSlider.value = 0.0f;
    ToEngineMessage aMessage = new ToEngineMessage();
    aMessage.soundboardMessageUnion = new SoundboardMessageUnion();
    aMessage.soundboardMessageUnion.engageBrakeMessage = new EngageBrakeMessage(_BrakeEnabled);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(aMessage);
  }

  private void OnThrottleChanged(float value)
  {
    SetThrottleSpeed(value);
  }

  private void OnVehicleSelected(Vehicle v, IndexPath idx)
  {
    _SelectedVehicle = v;
    // The engine is told the new model id before the row is highlighted and the throttle is reset.
    SetVehicleModleId(_SelectedVehicle.ModelId);
    _VehicleListView.SelectItemAtIndexPath(idx);
    // Resetting to zero sends a zero speed through the slider callback if the value was non-zero.
    _ThrottleSlider.value = 0.0f;
  }

  private void SendThrottleModeMsg(ThrottleMode mode)
  {
    ToEngineMessage aMessage = new ToEngineMessage();
    aMessage.soundboardMessageUnion = new SoundboardMessageUnion();
    aMessage.soundboardMessageUnion.throttleModeMessage = new ThrottleModeMessage(mode);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(aMessage);
  }

  private void SetVehicleModleId(byte model)
  {
    ToEngineMessage aMessage = new ToEngineMessage();
    aMessage.soundboardMessageUnion = new SoundboardMessageUnion();
    aMessage.soundboardMessageUnion.throttleSetVehicleMessage = new ThrottleSetVehicleMessage(model);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(aMessage);
  }

  private void SetThrottleSpeed(float speed)
  {
    // Shows three decimals, so 0.25 reads 0.250, and sends the raw float unchanged.
    _ThrottleValueLabel.text = string.Format("{0:0.000}", speed);
    ToEngineMessage aMessage = new ToEngineMessage();
    aMessage.soundboardMessageUnion = new SoundboardMessageUnion();
    aMessage.soundboardMessageUnion.throttleSetSpeedMessage = new ThrottleSetSpeedMessage(speed);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(aMessage);
  }
}
