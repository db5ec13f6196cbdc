/*
 * Binds each upgrade grid cell to its item and forwards card taps to OnCardSelected.
 */
using UnityEngine;
using Cyvavio.Core.UI;
using Cyvavio.AudioMetaData;
using Cyvavio.Audio;
using Cyvavio.DriveEngine.ExternalInterface;

public class GarageVehicleUpgradeInventoryListViewCellBinding : Cyvavio.Core.UI.ListViewCellBinding
{
    public ItemCard_View.CardSelectedEvent OnCardSelected;

    public GarageVehicleUpgradeInventoryListViewDataSource DatataSource;
    public byte VehicleID;

    protected override void OnBindCell (ListViewCell cell, int index, object dataForCell)
    {
        GarageVehicleUpgradeInventoryListViewCell itemCell = cell as GarageVehicleUpgradeInventoryListViewCell;
        // The item comes by index from the inherited _DataSource, while equipped and locked state
        // come by item id from the DatataSource field.
        ItemShopItem item = _DataSource.GetItemAtIndex(index) as ItemShopItem;

        itemCell.Setup(
            item,
            VehicleID,
            DatataSource.IsItemEquipped(item.itemId),
            DatataSource.IsItemLocked(item.itemId)
            );
        // The callback is replaced on every bind and checks OnCardSelected at tap time, passing
        // the cell's current CardView.
        itemCell.CardView.OnCardSelected = (card) =>
        {
            if (OnCardSelected != null)
            {
                OnCardSelected(itemCell.CardView);
            }
        };
    }
}
