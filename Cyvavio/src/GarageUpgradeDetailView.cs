/*
 * Shows one upgrade in a modal detail view for a single vehicle and lets the player equip, unequip
 * or sell it. The caller sets vehicleID and vehicleName, then calls SetDisplayObject. That call
 * stores the upgrade in _displayObject, fills the labels and card, and runs UpdateUI, which
 * decides the equip button's label, action and whether it can be pressed. EquipItem, UnequipItem
 * and SellItem each cast the same _displayObject, send an analytics event, change the local
 * profile through ProfileService and then close and destroy the view. While the callbacks are
 * registered, each local profile update reruns UpdateUI so the slot text and button follow the
 * profile.
 */
using static Cyvavio.ApplicationServices;
using Cyvavio.AudioMetaData;
using Cyvavio.Audio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Models;
using Cyvavio.Bridge;
using Cyvavio.Core.Utilities;
using Cyvavio;

public class GarageUpgradeDetailView : ViewController
{
    /// <summary>
    /// Holds the upgrade shown, typed as object and cast to GameUpgradeGen2 wherever it is read. It
    /// stays null until SetDisplayObject runs, so UpdateUI and the button actions depend on that
    /// call having happened first.
    /// </summary>
    private object _displayObject;
    public OverdriveButton exitButton;
    public OverdriveButton equipButton;
    public OverdriveButton sellButton;
    public Text itemNameLabel;
    public Text itemDescriptionLabel;
    public UpgradeCard itemImage;
    /// <summary>
    /// Must be set before SetDisplayObject, because the card images, the logo and the equipped
    /// checks all read it during that call.
    /// </summary>
    public byte vehicleID;

    public GameObject weightPanel;
    public Text weightText;
    public OverdriveImage vehicleLogoImage;

    public string vehicleName;

    /// <summary>
    /// Only exit and sell are wired once here. equipButton's listener is replaced on every UpdateUI
    /// because its action flips between equip and unequip.
    /// </summary>
    protected override void OnLoad()
    {
        base.OnLoad();

        if (exitButton != null)
        {
            exitButton.onClick.AddListener(delegate { CloseView(); });
        }
        if (sellButton != null)
        {
            sellButton.onClick.AddListener(delegate { SellItem(); });
        }
    }

    private void EquipItem()
    {
        // Listeners are cleared before the profile change so a repeated tap during the close can't
        // equip the upgrade twice.
        equipButton.onClick.RemoveAllListeners();
        var profile = ApplicationServices.ProfileService.GetLocalProfile();
        GameUpgradeGen2 upgrade = (GameUpgradeGen2) _displayObject;
        string vehicle_name = Vehicle.GetVehicleStringKey(vehicleID);
        DAS.Event("ui.garage.equip_upgrade", vehicle_name, new Dictionary<string, string>() { { "$data", upgrade.Name } });

        GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Equipupgrade);

        // When the vehicle already carries an upgrade of the same type, that one is swapped for
        // this one instead of adding a second. UpdateUI shows the replacement notice for this
        // case.
        GameUpgradeGen2 existingUpgrade = profile.EquippedAddons.GetSameTypeUpgradeIfEquipped(vehicleID, upgrade);
        if(existingUpgrade != null)
        {
            ApplicationServices.ProfileService.SwapUpgradeToVehicle(vehicleID, (uint)upgrade.UpgradeDefId, (uint)existingUpgrade.UpgradeDefId);
        }
        else
        {
            ApplicationServices.ProfileService.EquipUpgradeToVehicle(vehicleID, upgrade.UpgradeDefId);
        }
        CloseView();
    }

    private void UnequipItem()
    {
        equipButton.onClick.RemoveAllListeners();
        GameUpgradeGen2 upgrade = (GameUpgradeGen2) _displayObject;
        string vehicle_name = Vehicle.GetVehicleStringKey(vehicleID);
        DAS.Event("ui.garage.unequip_upgrade", vehicle_name, new Dictionary<string, string>() { { "$data", upgrade.Name } });

        GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Unequipupgrade);

        ApplicationServices.ProfileService.UnequipUpgradeFromVehicle(vehicleID, upgrade.UpgradeDefId);
        CloseView();
    }

    private void SellItem()
    {
        // Cleared first so a second tap during the close can't run the sale a second time.
        sellButton.onClick.RemoveAllListeners();
        GameUpgradeGen2 upgrade = (GameUpgradeGen2) _displayObject;
        string vehicle_name = Vehicle.GetVehicleStringKey(vehicleID);
        DAS.Event("ui.garage.sell_upgrade", vehicle_name, new Dictionary<string, string>() { { "$data", upgrade.Name } });

        ApplicationServices.ProfileService.RemoveUpgradeFromVehicleInventory(vehicleID, upgrade.UpgradeDefId);
        ApplicationServices.ProfileService.RemoveUpgradeFromInventory(upgrade.UpgradeDefId);
        // Points equal to upgrade.ResalePrice are added only after the upgrade has been removed
        // from both the vehicle's inventory and the profile inventory.
        ApplicationServices.ProfileService.AddPoints(upgrade.ResalePrice);
        UpdateUI();
        CloseView();
    }

    /// <summary>
    /// Dismisses through the navigation stack first, then destroys the GameObject, so a view is
    /// never reused after one of its actions.
    /// </summary>
    private void CloseView()
    {
        DismissViewController();
        Destroy(gameObject);
    }

    private void SetVehicleLogoImage()
    {
        string imageKey = MetaGameServices.GetVehicleLogoResourceKey(vehicleID);
        vehicleLogoImage.SetSpriteFromKey(imageKey);
    }

    public void SetDisplayObject(object newObject)
    {
        _displayObject = newObject;

        GameUpgradeGen2 upgrade = (GameUpgradeGen2)newObject;
        DAS.Event ("ui.garage.view_upgrade_detail", upgrade.Name);

        // Opening the detail clears the upgrade's new mark when it is set.
        if(ApplicationServices.ProfileService.GetLocalProfile().NewUpgradeSet.Contains((int)upgrade.Id))
        {
            ApplicationServices.ProfileService.SendUpgradeNoLongerNew(upgrade.Id);
        }

        itemNameLabel.text = upgrade.Name.ToUpper();
        itemDescriptionLabel.text = upgrade.Description;
        itemImage.SetUpgradeImages(upgrade, vehicleID, vehicleName);
        SetVehicleLogoImage();
        UpdateUI();
    }

    protected override void RegisterCallbacks()
    {
        ApplicationServices.ProfileService.OnLocalProfileUpdated += this.ReceivedProfileDataUpdated;
    }

    protected override void UnregisterCallbacks()
    {
        ApplicationServices.ProfileService.OnLocalProfileUpdated -= this.ReceivedProfileDataUpdated;
    }

    void ReceivedProfileDataUpdated()
    {
        DAS.Info("EquipDetailView", "ReceivedProfileDataUpdated");
        UpdateUI();
    }

    /// <summary>
    /// Rebuilds the equip button and slot text from the current profile. The upgrade counts as
    /// equipped when Find locates its UpgradeDefId in the vehicle's equipped list.
    /// </summary>
    public void UpdateUI()
    {
        equipButton.onClick.RemoveAllListeners();
        bool itemEquipped = false;
        bool canEquipUpgrade = true;
        ProfileEquippedAddons equippedAddons = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons;
        GameUpgradeGen2 upgrade = (GameUpgradeGen2)_displayObject;
        var matchedUpgrade = equippedAddons.GetUpgradesForVehicle(vehicleID).Find(upgrade.UpgradeDefId);

        itemEquipped = (matchedUpgrade != null);
        // An upgrade that is already equipped counts as equippable, so the Unequip button stays
        // interactable even when the vehicle is at capacity.
        canEquipUpgrade = itemEquipped || equippedAddons.CanEquipUpgrade(vehicleID, upgrade, 1);

        GameUpgradeGen2 existingUpgrade = equippedAddons.GetSameTypeUpgradeIfEquipped(vehicleID, upgrade);
        weightPanel.SetActive(true);

        string weightStr;
        // Picks the singular or plural slots string: NumSlotsUsed 1 uses the single key, while 2
        // (or 0) uses the multiple key with that number formatted in.
        if(upgrade.NumSlotsUsed == 1)
        {
          weightStr = String.Format (Localization.Get("garage.upgradeDetailView.slotsRequired.single"), upgrade.NumSlotsUsed);
        }
        else
        {
          weightStr = String.Format (Localization.Get("garage.upgradeDetailView.slotsRequired.multiple"), upgrade.NumSlotsUsed);
        }
        // The text is red with the capacity notice when the upgrade is neither equipped nor
        // equippable. Otherwise it is green, with the replacement notice added only when equipping
        // would swap out a same-type upgrade already on the vehicle.
        if(!itemEquipped && !canEquipUpgrade)
        {
            weightStr += (string.Format("\n{0}", Localization.Get("garage.upgradeDetailView.capacityExceeded")));
            weightText.color = Color.red;
        }
        else
        {
            if (!itemEquipped && (existingUpgrade != null))
            {
                weightStr += (string.Format("\n{0}", Localization.Get("garage.upgradeDetailView.replacementNotice")));
            }
            weightText.color = Color.green;
        }

        weightText.text = weightStr;

        if (itemEquipped)
        {
            equipButton.GetComponentInChildren<Text>().text = Localization.Get("cyvavioButton.unequip");
            equipButton.onClick.AddListener(delegate { UnequipItem(); });
        } else
        {
            equipButton.GetComponentInChildren<Text>().text = Localization.Get("cyvavioButton.equip");
            equipButton.onClick.AddListener(delegate { EquipItem(); });
        }

        // Only the case of not equipped and over capacity leaves the button disabled.
        equipButton.interactable = canEquipUpgrade;
    }
}
