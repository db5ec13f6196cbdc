/*
 * Drives the equipped-item slot cells in a garage list. EquippedItem_Slot switches a cell between
 * an empty or locked look and a filled look. GarageEquippedItemListViewCellBinding fills a cell
 * from the data source when it is bound, tinting its panel and loading the item sprite. Each bound
 * cell's info button raises DidSelectItemCell with the item and its index path. Unbinding strips
 * those listeners, so a reused cell does not keep firing for an item it no longer shows.
 */
using UnityEngine;
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System;

public class EquippedItem_Slot : ListViewCell {
  
  public uint bayType;
  
  public OverdriveImage itemFrame;
  public OverdriveImage itemImage;
  public OverdriveButton infoButton;
  
  public OverdriveImage itemPanel;
  public OverdriveImage itemBackground;
  public GameObject LockImage;
  
  /// <summary>
  /// Hides all item visuals. The lock icon and the info button's interactability both follow
  /// locked, so an unlocked empty slot cannot be tapped.
  /// </summary>
  public void ShowEmpty(bool locked) {
    itemFrame.gameObject.SetActive(false);
    itemImage.gameObject.SetActive(false);
    itemPanel.gameObject.SetActive(false);
    itemBackground.gameObject.SetActive(false);
    LockImage.SetActive(locked);
    infoButton.interactable = locked;
  }
  
  public void ShowItem(string imageName) {
    itemFrame.gameObject.SetActive(true);
    itemImage.gameObject.SetActive(true);
    itemImage.SetSpriteFromKey(imageName);
    itemPanel.gameObject.SetActive(true);
    itemBackground.gameObject.SetActive(true);
    LockImage.SetActive(false);
    infoButton.interactable = true;
  }
}

public class GarageEquippedItemListViewCellBinding : ListViewCellBinding
{
  #region Fields

  public Byte VehicleID;
  public event Action<object, IndexPath> DidSelectItemCell;

  #endregion
  #region Public Methods

  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    
    object item = _DataSource.ObjectAtIndexPath(indexPath);
    // A null item is logged and the cell is left as it was, with no click listener added.
    if (item == null)
    {
      DAS.Error("GarageItemInventoryListViewCellBinding.OnBindListViewCell", "Couldn't find item at IndexPath");
      return;
    }

    EquippedItem_Slot slot = listCell as EquippedItem_Slot;
    string imageName = string.Empty;

    // Determine if we have an item to render, and which one to show
    if (item is GameItem)
    {
      imageName = ((GameItem)item).ImageName;
      // The panel tint comes from the skin data of the item's first eligible vehicle.
      slot.itemPanel.color = VehicleSkinData.CurrentData.VehicleSkinDataDict[((GameItem)item).EligibleVehicles[0]].skinHighlight2;
      DAS.Debug("GarageEquippedItemListViewCellBinding.OnBindListViewCell", imageName);
    }
    else
    {
      DAS.Warn("GarageEquippedItemListViewCellBinding.OnBindListViewCell", "Not an Item");
    }

    slot.itemImage.enabled = true;
    slot.itemImage.SetSpriteFromKey(Cyvavio.UI.ImageLoaderHelper.GetItemImageResourceKey((GameItem)item, Cyvavio.UI.ItemImageSize.Medium));

    IndexPath indexPathRef = indexPath;
    // The closure keeps the bound item and index path. Listeners stack on the button until
    // OnUnbindListViewCell removes them all.
    slot.infoButton.onClick.AddListener(() => {
      if (DidSelectItemCell != null)
      {
        DidSelectItemCell(item, indexPathRef);
      }
    });
  }

  public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    EquippedItem_Slot inventoryListViewCell = listCell as EquippedItem_Slot;
    inventoryListViewCell.infoButton.onClick.RemoveAllListeners();
  }
  
  #endregion
}
