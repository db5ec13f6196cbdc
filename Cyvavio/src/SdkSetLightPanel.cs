/*
 * Sends an on/off command for one vehicle light when the send button is pressed. The vehicle and
 * light id come from dropdown indices, and the on/off state comes from a second dropdown.
 */
using UnityEngine.UI;
using UnityEngine;

public class SdkSetLightPanel : SdkPanel
{
  [SerializeField]
  private SdkVehicleSelectionDropdown _VehicleDropDown;

  [SerializeField]
  private Button _SendMessageButton;

  [SerializeField]
  private Dropdown _LightIdDropDown;

  [SerializeField]
  private Dropdown _LightStateDropDown;

  protected override void OnEnable()
  {
    base.OnEnable();
    SetupUi();
  }

  private bool _InitializedUI = false;

  private void SetupUi()
  {
    // This flag stops repeated OnEnable calls from adding the listener again.
    if (_InitializedUI)
    {
      return;
    }

    _SendMessageButton.onClick.AddListener(() =>
    {
      SendLightCommand();
    });
    _InitializedUI = true;
  }

  private void SendLightCommand()
  {
    // Index 0 of the state dropdown means on, and any other index means off.
    SetLights(
      (uint)_VehicleDropDown.Dropdown.value,
      (uint)_LightIdDropDown.value,
      _LightStateDropDown.value == 0);
  }

  private void SetLights(uint carId, uint lightID, bool lightOn)
  {
    BaseStation.SdkSetLights lightCommand = new BaseStation.SdkSetLights();

    lightCommand.vehicleId = (byte)carId;
    // The light dropdown index is cast to the light id enum, so its options must follow the enum's
    // order.
    lightCommand.lightId = (BaseStation.ESdkLightId)(byte)lightID;
    lightCommand.lightOn = lightOn;

    BaseStation.SdkMessageContents msgContents = new BaseStation.SdkMessageContents();
    msgContents.setLights = lightCommand;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msgContents;

    SendSDKMessage(message);
  }
}
