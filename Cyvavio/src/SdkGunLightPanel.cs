/*
 * Builds a gun-light SDK command from the panel's controls when the send button is pressed. The
 * vehicle and effect come from dropdown indices, and the red and green start and end levels and
 * the cycle rate come from sliders. Each value is truncated to an integer and narrowed to the
 * message's byte or ushort fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class SdkGunLightPanel : SdkPanel
{
  [SerializeField]
  private SdkVehicleSelectionDropdown _VehicleDropDown;

  [SerializeField]
  private Dropdown _EffectDropDown;

  [SerializeField]
  private Button _SendMessageButton;

  [SerializeField]
  private Slider _RedGunStartSlider;

  [SerializeField]
  private Slider _RedGunEndSlider;

  [SerializeField]
  private Slider _GreenGunStartSlider;

  [SerializeField]
  private Slider _GreenGunEndSlider;

  [SerializeField]
  private Slider _GunLightFqcySlider;

  protected override void OnEnable()
  {
    base.OnEnable();
    SetupUi();
  }

  /// <summary>
  /// Runs on each OnEnable; the listener is removed before it is added so it is registered only once.
  /// </summary>
  private void SetupUi()
  {
    _SendMessageButton.onClick.RemoveListener(SendLightCommand);
    _SendMessageButton.onClick.AddListener(SendLightCommand);
  }

  private void SendLightCommand()
  {
    // The vehicle id is the dropdown's option index. Slider floats are truncated toward zero, so
    // 127.9 becomes 127.
    SetGunLights(
      (uint)_VehicleDropDown.Dropdown.value,
      (uint)_EffectDropDown.value,
      (uint)_RedGunStartSlider.value,
      (uint)_RedGunEndSlider.value,
      (uint)_GreenGunStartSlider.value,
      (uint)_GreenGunEndSlider.value,
      (uint)_GunLightFqcySlider.value);
  }

  private void SetGunLights(uint carId, uint effect, uint redStart, uint redEnd, uint greenStart, uint greenEnd, uint cyclesPerMin)
  {
    BaseStation.SdkSetGunLights lightCommand = new BaseStation.SdkSetGunLights();

    lightCommand.vehicleId = (byte)carId;
    // The effect dropdown's options must follow the enum's order for this index cast to select the
    // intended effect.
    lightCommand.effect = (BaseStation.ESdkLightEffect)(byte)effect;

    // Levels are narrowed to byte, so only slider values from 0 to 255 arrive unchanged; 256 would
    // wrap to 0.
    lightCommand.startRed = (byte)redStart;
    lightCommand.endRed = (byte)redEnd;

    lightCommand.startGreen = (byte)greenStart;
    lightCommand.endGreen = (byte)greenEnd;

    lightCommand.cyclesPerMin = (ushort)cyclesPerMin;

    BaseStation.SdkMessageContents msgContents = new BaseStation.SdkMessageContents();
    msgContents.setGunLights = lightCommand;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msgContents;

    SendSDKMessage(message);
  }
}
