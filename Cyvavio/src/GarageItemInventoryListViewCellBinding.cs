/*
 * Binds garage item-inventory cells. For a GameItem it fills the name, image and panel color,
 * marks the equipped and new states from the local profile, and forwards info-button clicks as
 * DidSelectItemCell. The equipped check reads the vehicle ID from the data source cast to
 * ItemInventoryDataSource, not from this binding's VehicleID field. Listeners added on bind are
 * cleared on unbind so cells can be reused.
 */
using System;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using static Cyvavio.ApplicationServices;
using Cyvavio;

public class GarageItemInventoryListViewCellBinding : ListViewCellBinding
{
    public byte VehicleID;
    public UnityEngine.Color WeaponItemColor;
    public UnityEngine.Color SupportItemColor;
    public event Action<object, IndexPath> DidSelectItemCell;
    public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath)
    {
        object itemObj = _DataSource.ObjectAtIndexPath(indexPath);
        ItemInventoryDataSource itemInventoryDataSource = _DataSource as ItemInventoryDataSource;
        if (itemObj == null)
        {
            DAS.Error("GarageItemInventoryListViewCellBinding.OnBindListViewCell", "Couldn't find item at IndexPath");
            return;
        }
        ItemInventory_ListViewCell itemInventoryCell = listCell as ItemInventory_ListViewCell;
        string itemName = "unknown";
        bool equipped = false;
        bool isWeaponItem = false;
        bool isNewItem = false;
        if (itemObj is GameItem)
        {
            GameItem gameItem = (GameItem)itemObj;
            itemName = gameItem.ItemName;
            // Attack-bay items take WeaponItemColor for the panel below; any other bay type takes
            // SupportItemColor.
            isWeaponItem = gameItem.BayType == GameItem.ATTACK_BAY_TYPE;
            ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
            isNewItem = profile.NewItemSet.Contains((int)gameItem.ItemType);
            ProfileEquippedAddons.AddonList itemsForVehicle = profile.EquippedAddons.GetItemsForVehicle(itemInventoryDataSource.VehicleID);
			if (itemsForVehicle != null)
			{
				ProfileEquippedAddons.Addon addon;
				// An item counts as equipped only when the vehicle's addon list has an entry for
				// its item type with a positive count; an entry with count 0 counts as unequipped.
				equipped = (itemsForVehicle.TryGetValue(gameItem.ItemType, out addon) && addon.count > 0);
			}
        }
        else
        {
            DAS.Warn("GarageItemInventoryListViewCellBinding.OnBindListViewCell", "Not an Item");
        }
        itemInventoryCell.itemNameLabel.text = itemName;
        itemInventoryCell.itemImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey((GameItem)itemObj, ItemImageSize.Medium), null);
        itemInventoryCell.itemPanel.color = !isWeaponItem ? SupportItemColor : WeaponItemColor;
        itemInventoryCell.equippedIcon.SetActive(equipped);
        if (equipped)
        {
            // The highlight reuses the bay color just chosen; unequipped cells keep whatever
            // highlight color they already had.
            itemInventoryCell.equipHighlight.color = itemInventoryCell.itemPanel.color;
        }
        itemInventoryCell.newItemIcon.enabled = isNewItem;
        // A local copy is captured so the click handler reports the index path this bind was
        // given.
        IndexPath indexPathRef = indexPath;
        itemInventoryCell.infoButton.onClick.AddListener(delegate
        {
            if (DidSelectItemCell != null)
            {
                DidSelectItemCell(itemObj, indexPathRef);
            }
        });
    }
    public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath)
    {
        ItemInventory_ListViewCell itemInventoryCell = listCell as ItemInventory_ListViewCell;
        itemInventoryCell.infoButton.onClick.RemoveAllListeners();
    }
}
