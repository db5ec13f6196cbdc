/*
 * A modal view whose close button, registered each time the view transitions in, dismisses the
 * modal with the id "battery_charging_info_modal".
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;

public class BatteryChargingInfo_Modal : ViewController {
  [SerializeField]
  private OverdriveButton _CloseButton;

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    _CloseButton.onClick.AddListener(() => {
      NavigationController.DismissModal("battery_charging_info_modal");
    });
  }
}
