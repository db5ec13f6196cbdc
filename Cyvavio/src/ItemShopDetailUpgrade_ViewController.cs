/*
 * Shows a modal for one shop slot that holds an upgrade, and lets the player close it or ask to
 * buy the slot. InitializeItemModal looks up the upgrade by the slot's item id and fills the card
 * art, name, description, vehicle logo and a slots-required label. The buy listener added on
 * transition in sends the stored slot to the item shop service. A successful buy result for the
 * same slot id dismisses the modal.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.ExternalInterface;
using static Cyvavio.ApplicationServices;
using Cyvavio.Models;
using Cyvavio.Bridge;
using Cyvavio.Core.Utilities;
using Cyvavio;

public class ItemShopDetailUpgrade_ViewController : ViewController {

  [SerializeField]
  private UpgradeCard _UpgradeImage;
  [SerializeField]
  private OverdriveImage _VehicleLogoIcon;
  [SerializeField]
  private OverdriveText _ItemName;
  [SerializeField]
  private OverdriveText _UpgradeDetailsLabel;
  [SerializeField]
  private OverdriveText _WeightLabel;

  [SerializeField]
  private OverdriveButton _CloseButton;
  [SerializeField]
  private OverdriveButton _BuyItemButton;

  private ItemShopSlot _ItemShopSlot;

  private string GetCoinString(uint cost) {
    return "¢" + cost.ToString();
  }

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    _CloseButton.onClick.AddListener(() => {
      DismissViewController();
    });
    _BuyItemButton.onClick.AddListener(() => {

      ApplicationServices.ItemShopService.RequestBuyItem(_ItemShopSlot);
    });
  }

  override protected void RegisterCallbacks() {
    base.RegisterCallbacks();
    ApplicationServices.ItemShopService.OnBuyItemCallback += OnBuyCallback;

  }

  override protected void UnregisterCallbacks() {
    base.UnregisterCallbacks();
    ApplicationServices.ItemShopService.OnBuyItemCallback -= OnBuyCallback;
  }

  private void OnBuyCallback(bool success, string slotId) {
    // The slot id check ignores purchase results for other slots, and failures leave the modal
    // open.
    if (success && slotId == _ItemShopSlot.slotId) {
      DismissViewController();
    }
  }

  public void InitializeItemModal(ItemShopSlot slot) {
    _ItemShopSlot = slot;
    GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(_ItemShopSlot.item.itemId);
    // If the id does not resolve to an upgrade, every field keeps its previous content.
    if (upgrade != null) {
      // Only the first eligible vehicle drives the card art, the vehicle key and the logo, so the
      // upgrade is expected to list at least one vehicle.
      _UpgradeImage.SetUpgradeImages(upgrade, upgrade.EligibleVehicles[0], Vehicle.GetVehicleStringKey(upgrade.EligibleVehicles[0]));
      _ItemName.text = upgrade.Name;
      _UpgradeDetailsLabel.text = upgrade.Description;
      _VehicleLogoIcon.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(upgrade.EligibleVehicles[0]), null);
      string weightSlot;
      // A NumSlotsUsed of exactly 1 picks the singular string. Any other value, including 0, picks
      // the plural one; for example, 3 is formatted into the plural text.
      if (upgrade.NumSlotsUsed == 1) {
        weightSlot = string.Format(Localization.Get("garage.upgradeDetailView.slotsRequired.single"), upgrade.NumSlotsUsed);
      } else {
        weightSlot = string.Format(Localization.Get("garage.upgradeDetailView.slotsRequired.multiple"), upgrade.NumSlotsUsed);
      }
      _WeightLabel.text = weightSlot;
    }
  }
}
