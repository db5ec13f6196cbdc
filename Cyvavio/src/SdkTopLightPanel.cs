/*
 * Sends a top-light effect command for one vehicle when the send button is pressed. Red, green and
 * blue start and end levels and one shared cycle rate are read from sliders, and the vehicle and
 * effect come from dropdown indices.
 */
using UnityEngine;
using UnityEngine.UI;

public class SdkTopLightPanel : SdkPanel
{
  [SerializeField]
  private SdkVehicleSelectionDropdown _VehicleDropDown;

  [SerializeField]
  private Dropdown _EffectDropDown;

  [SerializeField]
  private Button _SendMessageButton;

  [SerializeField]
  private Slider _RedStartSlider;

  [SerializeField]
  private Slider _RedEndSlider;

  [SerializeField]
  private Slider _GreenStartSlider;

  [SerializeField]
  private Slider _GreenEndSlider;

  [SerializeField]
  private Slider _BlueStartSlider;

  [SerializeField]
  private Slider _BlueEndSlider;

  [SerializeField]
  private Slider _TopLightFqcySlider;

  protected override void OnEnable()
  {
    base.OnEnable();
    SetupUi();
  }

  /// <summary>
  /// The listener is re-registered on each OnEnable, replacing any earlier registration.
  /// </summary>
  private void SetupUi()
  {
    _SendMessageButton.onClick.RemoveListener(SendLightCommand);
    _SendMessageButton.onClick.AddListener(SendLightCommand);
  }

  private void SendLightCommand()
  {
    // Each slider value is truncated to a uint, so 63.8 becomes 63. The vehicle id is the
    // dropdown's option index.
    SetTopLight(
      (uint)_VehicleDropDown.Dropdown.value,
      (uint)_EffectDropDown.value,
      (uint)_RedStartSlider.value,
      (uint)_RedEndSlider.value,
      (uint)_GreenStartSlider.value,
      (uint)_GreenEndSlider.value,
      (uint)_BlueStartSlider.value,
      (uint)_BlueEndSlider.value,
      (uint)_TopLightFqcySlider.value);
  }

  private void SetTopLight(uint carId, uint effect, uint redStart, uint redEnd, uint greenStart, uint greenEnd, uint blueStart, uint blueEnd, uint cyclesPerMin)
  {
    BaseStation.SdkSetTopLights lightCommand = new BaseStation.SdkSetTopLights();

    lightCommand.vehicleId = (byte)carId;
    // The effect dropdown's option order must match the light-effect enum for this index cast.
    lightCommand.effect = (BaseStation.ESdkLightEffect)(byte)effect;

    // Each channel level is narrowed to byte, so slider values must stay within 0..255 to arrive
    // unchanged.
    lightCommand.startRed = (byte)redStart;
    lightCommand.endRed = (byte)redEnd;

    lightCommand.startGreen = (byte)greenStart;
    lightCommand.endGreen = (byte)greenEnd;

    lightCommand.startBlue = (byte)blueStart;
    lightCommand.endBlue = (byte)blueEnd;

    // One rate drives all three channels here, unlike the RGB panel, which has a separate rate for
    // each colour.
    lightCommand.cyclesPerMin = (ushort)cyclesPerMin;

    BaseStation.SdkMessageContents msgContents = new BaseStation.SdkMessageContents();
    msgContents.setTopLights = lightCommand;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msgContents;

    SendSDKMessage(message);
  }
}
