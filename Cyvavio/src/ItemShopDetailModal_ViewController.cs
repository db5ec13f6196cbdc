/*
 * Shows a modal for one shop slot's game item and lets the player close it or ask to buy that
 * slot. InitializeItemModal stores the slot and fills the icons and labels from the game item that
 * matches the slot's item id. The close and buy listeners are attached when the view transitions
 * in, and the buy listener sends the stored slot to the item shop service. The modal dismisses
 * itself only when the service reports a successful purchase for the stored slot, so it relies on
 * InitializeItemModal having stored a slot first.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.ExternalInterface;
using static Cyvavio.ApplicationServices;
using Cyvavio;

public class ItemShopDetailModal_ViewController : ViewController {

  [SerializeField]
  private OverdriveImage _WeaponIcon;
  [SerializeField]
  private OverdriveImage _WeaponDiagramIcon;
  [SerializeField]
  private OverdriveImage _VehicleLogoIcon;
  [SerializeField]
  private OverdriveText _ItemName;
  [SerializeField]
  private OverdriveText _ItemClass;
  [SerializeField]
  private OverdriveText _WeaponDetailsLabel;
  [SerializeField]
  private OverdriveImage _GestureImage;
  [SerializeField]
  private OverdriveText _GestureLabel;

  [SerializeField]
  private OverdriveButton _CloseButton;
  [SerializeField]
  private OverdriveButton _BuyItemButton;

  private ItemShopSlot _ItemShopSlot;

  private string GetCoinString(uint cost) {
    return "¢" + cost.ToString();
  }

  private string GetItemImageKey(ItemShopItem item) {
    switch (item.itemType) {
      case ItemShopType.Item:
        GameItem gameItem = GameItem.GetItem(item.itemId);
        return ImageLoaderHelper.GetItemImageResourceKey(gameItem, ItemImageSize.Medium);
      case ItemShopType.Upgrade:
        GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(item.itemId);
        if (upgrade != null) {
          return upgrade.GetUpgradeResourceKey(ItemImageSize.Medium);
        }
        break;
    }
    return string.Empty;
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
    // Buy results are raised for any slot, so the slot id check keeps another slot's purchase from
    // closing this modal; a failed purchase leaves the modal open.
    if (success && slotId == _ItemShopSlot.slotId) {
      DismissViewController();
    }
  }

  public void InitializeItemModal(ItemShopSlot slot) {
    _ItemShopSlot = slot;
    // The diagram icon is shown only when the slot's item id resolves to a GameItem. When it does
    // not resolve, the icon is hidden and the other icons and labels keep what they held before.
    bool hasDiagram = false;
    GameItem gItem = GameItem.GetItem(_ItemShopSlot.item.itemId);
    if (gItem != null) {
      hasDiagram = true;
      gItem.GetGameItemDisplayInfo(_GestureLabel, _GestureImage, _WeaponIcon, _WeaponDiagramIcon, _VehicleLogoIcon, _ItemClass, _ItemName, _WeaponDetailsLabel);
    }
    _WeaponDiagramIcon.gameObject.SetActive(hasDiagram);
  }
}
