/*
 * Shows one vehicle slot as either the vehicle picture or its on-charger picture: OnLoad hides the
 * charger picture, and SetChargeState turns on exactly one of the two images.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class BatteryCheckVehicleView : View {

  [SerializeField]
  private OverdriveImage _VehicleImage;
  [SerializeField]
  private OverdriveImage _OnChargerImage;

  protected override void OnLoad() {
    base.OnLoad();

    _OnChargerImage.gameObject.SetActive(false);
  }

  public void SetChargeState(bool isCharging) {
    if (isCharging) {
      _VehicleImage.gameObject.SetActive(false);
      _OnChargerImage.gameObject.SetActive(true);
    }
    else {
      _VehicleImage.gameObject.SetActive(true);
      _OnChargerImage.gameObject.SetActive(false);
    }

  }
}
