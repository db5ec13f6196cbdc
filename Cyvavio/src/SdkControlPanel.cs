/*
 * A debug panel that drives vehicles through SDK messages. Buttons send a U-turn or a
 * driving-direction intent, or step the selected vehicle's speed and lane command up or down. The
 * last speed and lane command for each vehicle id is kept in two four-slot arrays. Each step is
 * clamped to a fixed range, the matching text field is updated, and then the command message is
 * built. Listeners are added only on the first OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class SdkControlPanel : SdkPanel
{
  [SerializeField]
  private SdkVehicleSelectionDropdown _VehicleDropdown;
  [SerializeField]
  private Button _Turn180Button;
  [SerializeField]
  private Dropdown _DirIntentDropdown;
  [SerializeField]
  private Button _SendDirButton;
  [SerializeField]
  private Button _IncrementSpeedButton;
  [SerializeField]
  private Button _DecrementSpeedButton;
  [SerializeField]
  private Button _IncrementLaneButton;
  [SerializeField]
  private Button _DecrementLaneButton;
  [SerializeField]
  private Text _ThrottleField;
  [SerializeField]
  private Text _LaneField;

  private bool _InitializedUI = false;

  // initialize the speed array
  private int[] _SpeedCommands = { 500, 500, 500, 500 };
  /// <summary>
  /// The last lane command for each vehicle id, starting at 4, 8, 12 and 16 for ids 0 to 3.
  /// </summary>
  private uint[] _laneCommands = { 4, 8, 12, 16 };

  private const int MAX_SPEED = 1500;
  private const int MIN_SPEED = 0;
  private const int SPEED_INCREMENT = 100;

  private const uint CAR_ZERO = 0;
  private const uint CAR_ONE = 1;

  /// <summary>
  /// Lane steps are clamped to the range 2 through 17.
  /// </summary>
  private uint MIN_LANE_COMMAND = 2;
  private uint MAX_LANE_COMMAND = 17;

  /// <summary>
  /// Sent as the acceleration of every speed change and as the horizontal speed of every lane
  /// change.
  /// </summary>
  private const int BASE_ACCEL_MM_PER_SEC2 = 1000;

  protected override void OnEnable()
  {
    base.OnEnable();
    SetupUI();
  }

  private void SetupUI()
  {
    // OnEnable runs on each activation, and this flag stops the listeners from being added twice.
    if (_InitializedUI)
    {
      return;
    }

    _Turn180Button.onClick.AddListener(() =>
    {
      SendTurn180Command(_VehicleDropdown.GetSelectedVehicleId(), false);
    });

    _SendDirButton.onClick.AddListener(() =>
    {
      SendDrivingDirIntent(_VehicleDropdown.GetSelectedVehicleId());
    });

    _IncrementSpeedButton.onClick.AddListener(() =>
    {
      IncrementSpeed(_VehicleDropdown.GetSelectedVehicleId());
    });

    _DecrementSpeedButton.onClick.AddListener(() =>
    {
      DecrementSpeed(_VehicleDropdown.GetSelectedVehicleId());
    });

    _IncrementLaneButton.onClick.AddListener(() =>
    {
      IncrementLane(_VehicleDropdown.GetSelectedVehicleId());
    });

    _DecrementLaneButton.onClick.AddListener(() =>
    {
      DecrementLane(_VehicleDropdown.GetSelectedVehicleId());
    });

    // The dropdown's option index chooses which stored speed and lane are displayed. Changing the
    // selection sends no command.
    _VehicleDropdown.Dropdown.onValueChanged.AddListener((value) =>
    {
      // Set throttle
      _ThrottleField.text = _SpeedCommands[value].ToString();
      // Set Lane
      _LaneField.text = _laneCommands[value].ToString();
    });

    _InitializedUI = true;
  }

  private void IncrementSpeed(uint carId)
  {
    // Speed moves in steps of 100 and is clamped to 0..1500. For example, 1500 + 100 = 1600 is
    // clamped back to 1500, and 1500 is sent again.
    int speed = _SpeedCommands[carId] + SPEED_INCREMENT;
    _SpeedCommands[carId] = Mathf.Clamp(speed, MIN_SPEED, MAX_SPEED);
    SetSpeed(carId, _SpeedCommands[carId], BASE_ACCEL_MM_PER_SEC2);
  }

  private void DecrementSpeed(uint carId)
  {
    int speed = _SpeedCommands[carId] - SPEED_INCREMENT;
    _SpeedCommands[carId] = Mathf.Clamp(speed, MIN_SPEED, MAX_SPEED);
    SetSpeed(carId, _SpeedCommands[carId], BASE_ACCEL_MM_PER_SEC2);
  }

  private void IncrementLane(uint carId)
  {
    // The uint arguments resolve to the float overload of Mathf.Clamp, and the result is cast back
    // to uint. For example, 17 + 1 = 18 clamps to 17.
    uint lane = _laneCommands[carId] + 1;
    _laneCommands[carId] = (uint)Mathf.Clamp(lane, MIN_LANE_COMMAND, MAX_LANE_COMMAND);
    SetLane(carId, _laneCommands[carId]);
  }

  private void DecrementLane(uint carId)
  {
    // Starting from 4 and falling by 1 per press, the value stops at 2: 2 - 1 = 1 clamps back to
    // 2.
    uint lane = _laneCommands[carId] - 1;
    _laneCommands[carId] = (uint)Mathf.Clamp(lane, MIN_LANE_COMMAND, MAX_LANE_COMMAND);
    SetLane(carId, _laneCommands[carId]);
  }

  private void SendTurn180Command(uint carId, bool isJumpPiece)
  {
    // Every command follows the same pattern: fill the specific struct, place it in its field of
    // SdkMessageContents, wrap that in an SdkMessage, and pass it to the inherited SendSDKMessage.
    BaseStation.SdkTurn180Command turn180Command = new BaseStation.SdkTurn180Command();
    turn180Command.vehicleId = (byte)carId;
    turn180Command.isJumpPiece = isJumpPiece;

    BaseStation.SdkMessageContents msgContents = new BaseStation.SdkMessageContents();
    msgContents.turn180 = turn180Command;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msgContents;

    SendSDKMessage(message);
  }

  private void SendDrivingDirIntent(uint carId)
  {
    // The dropdown index is cast directly to the intent enum, so the option order must match the
    // enum's values.
    BaseStation.ESdkDrivingDirIntent drivingDirIntent = (BaseStation.ESdkDrivingDirIntent)(byte)_DirIntentDropdown.value;

    BaseStation.SdkSetDrivingDirIntent drivingDirIntentCommand = new BaseStation.SdkSetDrivingDirIntent();
    drivingDirIntentCommand.vehicleId = (byte)carId;
    drivingDirIntentCommand.drivingDirIntent = drivingDirIntent;

    BaseStation.SdkMessageContents msgContents = new BaseStation.SdkMessageContents();
    msgContents.setDrivingDirIntent = drivingDirIntentCommand;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msgContents;

    SendSDKMessage(message);
  }

  private void SetSpeed(uint carId, int speed_mm_per_sec, int accel_mm_per_sec2)
  {
    // The field shows the stored array entry, which both callers have already set equal to
    // speed_mm_per_sec.
    _ThrottleField.text = _SpeedCommands[carId].ToString();

    BaseStation.SdkChangeSpeed changeSpeed = new BaseStation.SdkChangeSpeed();
    changeSpeed.vehicleId = (byte)carId;
    // Both values are narrowed to short; the clamped range 0..1500 and the acceleration of 1000
    // fit without change.
    changeSpeed.speed_mm_per_sec = (short)speed_mm_per_sec;
    changeSpeed.accel_mm_per_sec2 = (short)accel_mm_per_sec2;

    BaseStation.SdkMessageContents msgContents = new BaseStation.SdkMessageContents();
    msgContents.changeSpeed = changeSpeed;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msgContents;

    SendSDKMessage(message);
  }

  private void SetLane(uint carId, uint laneCommand)
  {
    _LaneField.text = _laneCommands[carId].ToString();

    BaseStation.SdkChangeLane laneCommand_Cmd = new BaseStation.SdkChangeLane();
    laneCommand_Cmd.vehicleId = (byte)carId;
    // Narrowed to byte; the clamped range 2..17 fits.
    laneCommand_Cmd.laneCommand = (byte)laneCommand;
    laneCommand_Cmd.horiz_speed_mm_per_sec = BASE_ACCEL_MM_PER_SEC2;

    BaseStation.SdkMessageContents msgContents = new BaseStation.SdkMessageContents();
    msgContents.changeLane = laneCommand_Cmd;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msgContents;

    SendSDKMessage(message);
  }
}
