/*
 * Sends a tail-light effect command for one vehicle when the send button is pressed. The effect
 * comes from a dropdown index, and the start intensity, end intensity and cycle rate come from
 * sliders.
 */
using UnityEngine;
using UnityEngine.UI;

public class SdkTailLightPanel : SdkPanel
{
  [SerializeField]
  private SdkVehicleSelectionDropdown _VehicleDropDown;

  [SerializeField]
  private Dropdown _EffectDropDown;

  [SerializeField]
  private Button _SendMessageButton;

  [SerializeField]
  private Slider _TailStartSlider;

  [SerializeField]
  private Slider _TailEndSlider;

  [SerializeField]
  private Slider _TailLightFqcySlider;

  protected override void OnEnable()
  {
    base.OnEnable();
    SetupUi();
  }

  /// <summary>
  /// The send listener is registered once, even across repeated activation.
  /// </summary>
  private void SetupUi()
  {
    _SendMessageButton.onClick.RemoveListener(SendLightCommand);
    _SendMessageButton.onClick.AddListener(SendLightCommand);
  }

  private void SendLightCommand()
  {
    // Slider floats are truncated to whole numbers, so 99.6 becomes 99. The vehicle id is the
    // dropdown's option index.
    SetTailLights(
      (uint)_VehicleDropDown.Dropdown.value,
      (uint)_EffectDropDown.value,
      (uint)_TailStartSlider.value,
      (uint)_TailEndSlider.value,
      (uint)_TailLightFqcySlider.value);
  }

  private void SetTailLights(uint carId, uint effect, uint startIntensity, uint endIntensity, uint cyclesPerMin)
  {
    BaseStation.SdkSetTailLights lightCommand = new BaseStation.SdkSetTailLights();

    lightCommand.vehicleId = (byte)carId;
    lightCommand.effect = (BaseStation.ESdkLightEffect)(byte)effect;
    // Intensities are narrowed to byte and the rate to ushort, so slider values above 255 and
    // 65535 respectively would wrap.
    lightCommand.start = (byte)startIntensity;
    lightCommand.end = (byte)endIntensity;

    lightCommand.cyclesPerMin = (ushort)cyclesPerMin;

    BaseStation.SdkMessageContents msgContents = new BaseStation.SdkMessageContents();
    msgContents.setTailLights = lightCommand;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msgContents;

    // The command is carried in the setTailLights field of the contents, and the inherited
    // SendSDKMessage receives it inside an SdkMessage.
    SendSDKMessage(message);
  }
}
