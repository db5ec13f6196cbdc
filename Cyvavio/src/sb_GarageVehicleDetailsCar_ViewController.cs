/*
 * Adds badge handling to the shared vehicle details screen for cars. While the view is shown, two
 * badge sources report the counts of new upgrades and new items for the vehicle. The lambdas read
 * _VehicleModelID each time they are queried, and both sources are unregistered on transition out.
 */
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;

public class sb_GarageVehicleDetailsCar_ViewController : sb_GarageVehicleDetails_ViewController {

  [SerializeField]
  private sb_GarageVehicleItems_View _ItemsView;

  [SerializeField]
  private sb_GarageVehicleUpgrades_View _UpgradesView;

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    _DASEventClassName = "GarageVehicleDetailsCar_ViewController";

    CyvavioBadgeManager.RegisterBadgeSource("GarageUpgrade", () => {
      return GarageBadgeHelper.GetNumNewUpgradesForVehicle(_VehicleModelID);
    });

    CyvavioBadgeManager.RegisterBadgeSource("GarageItem", () => {
      return GarageBadgeHelper.GetNumNewItemsForVehicle(_VehicleModelID);
    });
  }

  protected override void WillTransitionOut() {
    base.WillTransitionOut();

    CyvavioBadgeManager.UnregisterBadgeSource("GarageUpgrade");
    CyvavioBadgeManager.UnregisterBadgeSource("GarageItem");
  }
}
