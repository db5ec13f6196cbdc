/*
 * Fills equipped-upgrade list cells from the binding's data source. Each info-button click is
 * re-raised as DidSelectEquippedUpgradeCell with the bound object and its index path. Each bind
 * adds one click listener, and unbinding removes them, so a reused cell carries only the listener
 * of its current binding.
 */
using System;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.ExternalInterface;

public class GarageEquippedUpgradeListViewCellBinding : ListViewCellBinding
{
    public byte VehicleID;
    public string VehicleName;
    public event Action<object, IndexPath> DidSelectEquippedUpgradeCell;
    public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath)
    {
        object upgradeObj = _DataSource.ObjectAtIndexPath(indexPath);
        if (upgradeObj == null)
        {
            DAS.Warn("GarageEquippedUpgradeListViewCellBinding.OnBindListViewCell", "Couldn't find item at IndexPath");
            return;
        }
        EquippedUpgrade_ListViewCell upgradeCell = listCell as EquippedUpgrade_ListViewCell;
        uint numSlotsUsed = 0u;
        if (upgradeObj is GameUpgradeGen2)
        {
            GameUpgradeGen2 gameUpgrade = (GameUpgradeGen2)upgradeObj;
            numSlotsUsed = gameUpgrade.NumSlotsUsed;
            upgradeCell.UpgradeImage.SetUpgradeImages(gameUpgrade, VehicleID, VehicleName);
        }
        // Shows the first numSlotsUsed weight icons and hides the rest. For example, 2 slots used
        // with 4 icons leaves icons 0 and 1 active. Objects that are not GameUpgradeGen2 keep 0,
        // so all icons are hidden.
        for (int i = 0; i < upgradeCell.WeightIcons.Count; i++)
        {
            upgradeCell.WeightIcons[i].gameObject.SetActive(i < numSlotsUsed);
        }
        IndexPath indexPathRef = indexPath;
        upgradeCell.InfoButton.onClick.AddListener(delegate
        {
            if (DidSelectEquippedUpgradeCell != null)
            {
                DidSelectEquippedUpgradeCell(upgradeObj, indexPathRef);
            }
        });
    }
    public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath)
    {
        EquippedUpgrade_ListViewCell upgradePanelCell = listCell as EquippedUpgrade_ListViewCell;
        // Without this, each rebind of a recycled cell would add another listener, and the event
        // would be raised once per stacked listener.
        upgradePanelCell.InfoButton.onClick.RemoveAllListeners();
    }
}
