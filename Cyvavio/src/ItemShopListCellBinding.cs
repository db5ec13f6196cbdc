/*
 * Defines the widgets of a shop list cell and binds one cell to the data source object at its
 * index path. Binding sets the localized name, a cost string and an image whose key depends on
 * whether the entry is a game item or an upgrade.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using static Cyvavio.ApplicationServices;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;
using Cyvavio;

public class ItemShopItemCell : ListViewCell {

  public OverdriveImage ItemImage;
  public OverdriveText ItemName;
  public OverdriveButton BuyButton;
  public OverdriveText ItemCost;
}

public class ItemShopListCellBinding : ListViewCellBinding {

  public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath) {
    // The cast throws InvalidCastException if the list hands over a cell of another type.
    ItemShopItemCell shopCell = (ItemShopItemCell)cell;

    ItemShopItem item = (ItemShopItem)_DataSource.ObjectAtIndexPath(indexPath);

    shopCell.ItemName.text = Localization.Get(item.name);
    // The cost is shown as "$: " followed by the number; for example, a cost of 250 reads "$:
    // 250".
    shopCell.ItemCost.text = "$: " + item.cost;
    // Item types other than Item and Upgrade, and ids that do not resolve, leave the image as it
    // was.
    switch (item.itemType) {
      case ItemShopType.Item:
        GameItem gameItem = GameItem.GetItem(item.itemId);
        if (gameItem != null) {
          shopCell.ItemImage.SetSpriteFromKey(Cyvavio.UI.ImageLoaderHelper.GetItemImageResourceKey(gameItem, ItemImageSize.Medium));
        }
        break;

      case ItemShopType.Upgrade:
        GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(item.itemId);
        if (upgrade != null)
        {
          shopCell.ItemImage.SetSpriteFromKey(upgrade.GetUpgradeResourceKey(ItemImageSize.Medium));
        }
        break;
    }
	
    shopCell.BuyButton.onClick.AddListener( () => { ApplicationServices.ItemShopService.RequestBuyItem(null); } );

  }
}
