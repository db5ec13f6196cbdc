/*
 * Picks the icon and card background sprites for an upgrade shown for a given vehicle.
 */
using UnityEngine;
using Cyvavio;
using Cyvavio.Models;

public class UpgradeCard : BaseBehaviour 
{
    public OverdriveImage upgradeImage, upgradePanel;

    public void SetUpgradeImages(GameUpgradeGen2 upgrade, byte vID, string vName = "")
	{
        // For an ineligible vehicle, only an error is logged and both images keep their previous
        // sprites.
        if(upgrade.IsEligibleForVehicle(vID))
        {
            bool isOD = Vehicle.IsOverDriveModelId(vID);

            if(vName == string.Empty)
            {
                vName = Vehicle.GetVehicleStringKey(vID);
            }
            // Non-OverDrive vehicles share the legacy backgrounds, and an empty vName falls back
            // to the vehicle's string key. An OverDrive vehicle named Alpha with an upgrade at
            // level 2 loads UpgradeImages/ui_card_alpha_2.
            if (!isOD)
            {
                vName = "legacy";
            }
            upgradeImage.SetSpriteFromKey("UpgradeImages/ui_icon_" + upgrade.EffectName);
            // Card background per vehicle per upgrade level
            upgradePanel.SetSpriteFromKey("UpgradeImages/ui_card_" + vName.ToLower() + "_" + upgrade.Level.ToString());
        }
        else
        {
            DAS.Error("UpgradeCard", "Attempted to create card for incompatible upgrade and vehicle combination");
        }
    }
}
