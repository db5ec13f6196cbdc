/*
 * Sends a top-light RGB command for one vehicle when the send button is pressed, giving each of
 * red, green and blue its own start level, end level and cycle rate. The values come from nine
 * sliders plus dropdown indices for the vehicle and effect. They are truncated to whole numbers
 * and then narrowed to the message's byte and ushort fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class SdkTopLightRgbPanel : SdkPanel
{
  [SerializeField]
  private SdkVehicleSelectionDropdown _VehicleDropDown;

  [SerializeField]
  private Dropdown _EffectDropDown;

  [SerializeField]
  private Button _SendMessageButton;

  [SerializeField]
  private Slider _RedRgbStartSlider;

  [SerializeField]
  private Slider _RedRgbEndSlider;

  [SerializeField]
  private Slider _RedFreqSlider;

  [SerializeField]
  private Slider _GreenRgbStartSlider;

  [SerializeField]
  private Slider _GreenRgbEndSlider;

  [SerializeField]
  private Slider _GreenFreqSlider;

  [SerializeField]
  private Slider _BlueRgbStartSlider;

  [SerializeField]
  private Slider _BlueRgbEndSlider;

  [SerializeField]
  private Slider _BlueFreqSlider;

  protected override void OnEnable()
  {
    base.OnEnable();
    SetupUi();
  }

  /// <summary>
  /// Runs on every enable; the listener is removed before it is added so it is registered only once.
  /// </summary>
  private void SetupUi()
  {
    _SendMessageButton.onClick.RemoveListener(SendLightCommand);
    _SendMessageButton.onClick.AddListener(SendLightCommand);
  }

  private void SendLightCommand()
  {
    // The rate sliders are cast to ushort here, widened to uint by the parameters, and narrowed to
    // ushort again when stored, so each rate keeps its truncated value; for example, 30.9 becomes
    // 30.
    SetTopLightRGB(
      (uint)_VehicleDropDown.Dropdown.value,
      (uint)_EffectDropDown.value,
      (uint)_RedRgbStartSlider.value,
      (uint)_RedRgbEndSlider.value,
      (ushort)_RedFreqSlider.value,
      (uint)_GreenRgbStartSlider.value,
      (uint)_GreenRgbEndSlider.value,
      (ushort)_GreenFreqSlider.value,
      (uint)_BlueRgbStartSlider.value,
      (uint)_BlueRgbEndSlider.value,
      (ushort)_BlueFreqSlider.value);
  }

  private void SetTopLightRGB(
    uint carId,
    uint effect,
    uint redStart,
    uint redEnd,
    uint redCyclesPerMin,
    uint greenStart,
    uint greenEnd,
    uint greenCyclesPerMin,
    uint blueStart,
    uint blueEnd,
    uint blueCyclesPerMin)
  {
    BaseStation.SdkSetTopLightsRGB lightCommand = new BaseStation.SdkSetTopLightsRGB();

    lightCommand.vehicleId = (byte)carId;
    // This index cast relies on the effect dropdown's options following the enum's order.
    lightCommand.effect = (BaseStation.ESdkLightEffect)(byte)effect;

    // Start and end levels are narrowed to byte, so a slider value of 256 would wrap to 0.
    lightCommand.startRed = (byte)redStart;
    lightCommand.endRed = (byte)redEnd;
    // Each channel stores its own cycle rate, so the three colours can cycle at different rates.
    lightCommand.redCyclesPerMin = (ushort)redCyclesPerMin;

    lightCommand.startGreen = (byte)greenStart;
    lightCommand.endGreen = (byte)greenEnd;
    lightCommand.greenCyclesPerMin = (ushort)greenCyclesPerMin;

    lightCommand.startBlue = (byte)blueStart;
    lightCommand.endBlue = (byte)blueEnd;
    lightCommand.blueCyclesPerMin = (ushort)blueCyclesPerMin;

    BaseStation.SdkMessageContents msgContents = new BaseStation.SdkMessageContents();
    msgContents.setTopLightsRGB = lightCommand;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msgContents;

    // The contents carry the command in setTopLightsRGB, and the message goes to the inherited
    // SendSDKMessage.
    SendSDKMessage(message);
  }
}
