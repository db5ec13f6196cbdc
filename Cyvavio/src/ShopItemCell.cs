/*
 * Fills a shop cell's image, localized title and cent-prefixed cost from one slot. The image key
 * is chosen by the slot item's type: a game item's image key or an upgrade's key, both at medium
 * size.
 */
using UnityEngine;
using Cyvavio;
using Cyvavio.UI;
using static Cyvavio.ApplicationServices;
using UnityEngine.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Core.Utilities;

public class ShopItemCell : BaseBehaviour {

  public OverdriveText ItemTitleLabel;
  public OverdriveText CoinCostLabel;
  public OverdriveImage ItemImage;
  public OverdriveButton PurchaseItemButton;
  
  /// <summary>
  /// For example, a cost of 150 gives "¢150".
  /// </summary>
  private string GetCoinString(uint cost) {
    return "¢" + cost.ToString();
  }

  private string GetItemImageKey(ItemShopItem item) {
    switch (item.itemType) {
      case ItemShopType.Item:
        GameItem gameItem = GameItem.GetItem(item.itemId);
        if (gameItem != null) {
          return Cyvavio.UI.ImageLoaderHelper.GetItemImageResourceKey(gameItem, ItemImageSize.Medium);
        }
        break;
      case ItemShopType.Upgrade:
        GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(item.itemId);
        if (upgrade != null) {
          return upgrade.GetUpgradeResourceKey(ItemImageSize.Medium);
        }
        break;
    }
    // Unknown types, and ids that do not resolve, give an empty key, which SetItemSlot still
    // passes to SetSpriteFromKey.
    return string.Empty;
  }

  public void SetItemSlot(ItemShopSlot slot) {
    ItemImage.SetSpriteFromKey(GetItemImageKey(slot.item));
    ItemTitleLabel.text = Localization.Get(slot.item.name);
    CoinCostLabel.text = GetCoinString(slot.item.cost);

  }
}
