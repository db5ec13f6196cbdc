/*
 * Shows one garage item or upgrade for a single vehicle and lets the player equip, unequip or sell
 * it. A caller sets vehicleID and then calls SetDisplayObject, which fills the labels and runs
 * UpdateUI. UpdateUI reads the local profile to decide whether the object is already equipped and
 * whether a slot is free, then wires the equip button to EquipItem or UnequipItem and enables it
 * only when a slot is available. Each action calls the profile service for vehicleID and then
 * CloseView. While callbacks are registered, every local-profile update reruns UpdateUI.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Component = UnityEngine.Component;

public class EquipDetailView : ViewController
{
  /// <summary>
  /// Holds either a GameItem or a GameUpgradeGen2, and every method branches on its runtime type.
  /// For any other type the action methods make no profile calls and only close the view.
  /// </summary>
  private object _displayObject;

  public Button exitButton;

  public Button equipButton;
  public Button sellButton;

  public Text itemNameLabel;
  public Text itemDescriptionLabel;

  public OverdriveImage itemImage;

  /// <summary>
  /// Vehicle the actions apply to. Set it before SetDisplayObject, because UpdateUI reads it right
  /// away.
  /// </summary>
  public byte vehicleID;

  public GameObject weightPanel;
  public GridLayoutGroup weightIconGrid;
  public OverdriveImage weightIcon;
  public Text weightText;

  /// <summary>
  /// The equip button is not wired here. UpdateUI adds its listener, because the action depends on
  /// whether the object is already equipped. The exit and sell buttons are optional thanks to the
  /// null checks.
  /// </summary>
  protected override void OnLoad()
  {
    base.OnLoad();

    if (exitButton != null)
    {
      exitButton.onClick.AddListener(() =>
      {
        CloseView();
      });
    }

    if (sellButton != null)
    {
      sellButton.onClick.AddListener(() =>
      {
        SellItem();
      });
    }
  }

  /// <summary>
  /// An upgrade of the same type already on the vehicle is swapped out rather than kept alongside
  /// the new one. For an item, the item returned by GetLastItemIfBayIsFull is swapped out. With no
  /// such match, the object is equipped directly.
  /// </summary>
  private void EquipItem()
  {
    // Drops the listener that invoked this method, so the button holds no action while the view
    // closes.
    equipButton.onClick.RemoveAllListeners();

    ProfileData localProfile = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();

    if (_displayObject is GameUpgradeGen2)
    {
      GameUpgradeGen2 targetEquipUpgrade = (GameUpgradeGen2)_displayObject;
      GameUpgradeGen2 equippedUpgr = localProfile.EquippedAddons.GetSameTypeUpgradeIfEquipped(vehicleID, targetEquipUpgrade);
      if (equippedUpgr != null)
      {
        Cyvavio.ApplicationServices.ProfileService.SwapUpgradeToVehicle(vehicleID, targetEquipUpgrade.UpgradeDefId, equippedUpgr.UpgradeDefId);
      }
      else
      {
        Cyvavio.ApplicationServices.ProfileService.EquipUpgradeToVehicle(vehicleID, targetEquipUpgrade.UpgradeDefId);
      }
    }
    else if (_displayObject is GameItem)
    {
      GameItem targetItem = (GameItem)_displayObject;
      GameItem removeIfFull = localProfile.EquippedAddons.GetLastItemIfBayIsFull(vehicleID, targetItem);
      if (removeIfFull != null)
      {
        Cyvavio.ApplicationServices.ProfileService.SwapItemToVehicle(vehicleID, targetItem.ItemType, removeIfFull.ItemType);
      }
      else
      {
        Cyvavio.ApplicationServices.ProfileService.EquipItemToVehicle(vehicleID, targetItem.ItemType);
      }
    }

    CloseView();
  }

  /// <summary>
  /// Unequips by UpgradeDefId for an upgrade or by ItemType for an item, then closes the view.
  /// </summary>
  private void UnequipItem()
  {
    equipButton.onClick.RemoveAllListeners();

    if (_displayObject is GameUpgradeGen2)
    {
      GameUpgradeGen2 itemRepo = (GameUpgradeGen2)_displayObject;
      Cyvavio.ApplicationServices.ProfileService.UnequipUpgradeFromVehicle(vehicleID, itemRepo.UpgradeDefId);
    }
    else if (_displayObject is GameItem)
    {
      GameItem itemRepo = (GameItem)_displayObject;
      Cyvavio.ApplicationServices.ProfileService.UnequipItemFromVehicle(vehicleID, itemRepo.ItemType);
    }

    CloseView();
  }

  /// <summary>
  /// Removes the object from the vehicle's inventory and from the profile inventory, then credits
  /// ResalePrice for an upgrade or SellPrice for an item.
  /// </summary>
  private void SellItem()
  {
    if (_displayObject is GameUpgradeGen2)
    {
      Cyvavio.ApplicationServices.ProfileService.RemoveUpgradeFromVehicleInventory(vehicleID, ((GameUpgradeGen2)_displayObject).UpgradeDefId);
      Cyvavio.ApplicationServices.ProfileService.RemoveUpgradeFromInventory(((GameUpgradeGen2)_displayObject).UpgradeDefId);
      Cyvavio.ApplicationServices.ProfileService.AddPoints((_displayObject as GameUpgradeGen2).ResalePrice);
    }
    else if (_displayObject is GameItem)
    {
      Cyvavio.ApplicationServices.ProfileService.RemoveItemFromVehicleInventory(vehicleID, ((GameItem)_displayObject).ItemType);
      Cyvavio.ApplicationServices.ProfileService.RemoveItemFromInventory(((GameItem)_displayObject).ItemType);
      Cyvavio.ApplicationServices.ProfileService.AddPoints((_displayObject as GameItem).SellPrice);
    }

    // Refreshes the button and labels from the changed profile before the view is destroyed.
    UpdateUI();
    CloseView();
  }

  /// <summary>
  /// Dismisses through the navigation controller and then destroys the GameObject, so any reference
  /// kept to this view is dead afterwards.
  /// </summary>
  private void CloseView()
  {
    DismissViewController();
    Destroy(gameObject);
  }

  /// <summary>
  /// Only items set an image. For an upgrade, itemImage keeps whatever sprite it already had.
  /// </summary>
  public void SetDisplayObject(object newObject)
  {
    _displayObject = newObject;

    if (_displayObject is GameItem)
    {
      var gameItem = (GameItem)newObject;
      itemNameLabel.text = gameItem.ItemName;
      itemDescriptionLabel.text = gameItem.ItemDescription;
      itemImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(gameItem, ItemImageSize.Medium));
    }
    else if (_displayObject is GameUpgradeGen2)
    {
      var addon = (GameUpgradeGen2)newObject;
      itemNameLabel.text = addon.Name;
      itemDescriptionLabel.text = addon.Description;
    }

    UpdateUI();
  }

  protected override void RegisterCallbacks()
  {
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated += ReceivedProfileDataUpdated;
  }

  protected override void UnregisterCallbacks()
  {
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated -= ReceivedProfileDataUpdated;
  }

  private void ReceivedProfileDataUpdated()
  {
    DAS.Info("EquipDetailView", "ReceivedProfileDataUpdated");
    UpdateUI();
  }

  /// <summary>
  /// Rebuilds the equip button and weight panel from the current profile. It is safe to call
  /// repeatedly: on setup, after selling and on each profile update.
  /// </summary>
  public void UpdateUI()
  {

    // Cleared first so that each call leaves exactly one listener on the button.
    equipButton.onClick.RemoveAllListeners();
    bool alreadyEquipped = false;
    bool slotAvailable = true;

    ProfileData localProfile = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();
    ProfileEquippedAddons prof = localProfile.EquippedAddons;

    if (_displayObject is GameItem)
    {
      GameItem targetItem = (GameItem)_displayObject;
      // An item counts as equipped when the vehicle's item list holds its ItemType.
      alreadyEquipped = prof.GetItemsForVehicle(vehicleID).Find(targetItem.ItemType) != null;
      var items = prof.GetItemsForBay(vehicleID, targetItem.BayType);
      // An unequipped item always leaves the button enabled. An equipped one stays enabled only if
      // its bay holds more than one item; for example, equipped with a bay count of 1 gives false,
      // so Unequip is disabled.
      slotAvailable = !alreadyEquipped || items.Count > 1;

      weightPanel.SetActive(false);
    }


    if (_displayObject is GameUpgradeGen2)
    {
      GameUpgradeGen2 targetUpgrade = (GameUpgradeGen2)_displayObject;
      // The null-conditional yields null when the vehicle has no upgrade list, and that counts as
      // not equipped.
      alreadyEquipped = prof.GetUpgradesForVehicle(vehicleID)?.Find(targetUpgrade.UpgradeDefId) != null;
      // An equipped upgrade can always be unequipped. Otherwise CanEquipUpgrade, called with the
      // argument 1, decides.
      slotAvailable = alreadyEquipped || prof.CanEquipUpgrade(vehicleID, targetUpgrade, 1);
      GameUpgradeGen2 sameUpgradeType = prof.GetSameTypeUpgradeIfEquipped(vehicleID, targetUpgrade);

      weightPanel.SetActive(true);

      // NumSlotsUsed 1 gives "Weight: 1 Slot" and 3 gives "Weight: 3 Slots". A value of 0 also
      // takes the singular.
      string wgtStr = "Weight: " + targetUpgrade.NumSlotsUsed + " Slot" + (targetUpgrade.NumSlotsUsed <= 1 ? string.Empty : "s");
      // Red marks an upgrade that is not equipped and has no room. Otherwise the text is green,
      // with a note when equipping would replace an upgrade of the same type.
      if (!alreadyEquipped && !slotAvailable)
      {
        wgtStr += "\nCAPACITY EXCEEDED";
        weightText.color = Color.red;
        weightIcon.color = Color.red;
      }
      else
      {
        if (!alreadyEquipped && sameUpgradeType != null)
        {
          wgtStr += "\nWould replace upgrade of same type";
        }
        weightText.color = Color.green;
        weightIcon.color = Color.green;
      }
      weightText.text = wgtStr;

      // weightIcon itself stands for the first slot, so the loop adds NumSlotsUsed − 1 copies
      // under weightIconGrid; 3 slots clone it twice. The colour is set before cloning, so the
      // copies take the red or green just chosen.
      for (uint i = 1; i < targetUpgrade.NumSlotsUsed; i++)
      {
        GameObject icon = Instantiate(weightIcon.gameObject);
        icon.transform.SetParent(weightIconGrid.transform, false);
      }

    }

    if (alreadyEquipped)
    {
      equipButton.GetComponentInChildren<Text>().text = "Unequip";
      equipButton.onClick.AddListener(() =>
      {
        UnequipItem();
      });
    }
    else
    {
      equipButton.GetComponentInChildren<Text>().text = "Equip";
      equipButton.onClick.AddListener(() =>
      {
        EquipItem();
      });
    }

    // Enables the button only when slotAvailable is true.
    equipButton.interactable = slotAvailable;
  }
}
