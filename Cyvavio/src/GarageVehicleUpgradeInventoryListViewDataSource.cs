/*
 * Supplies the upgrade grid with every upgrade eligible for one vehicle, not only owned ones,
 * together with which of them are equipped and which are owned. UpdateData must run after
 * VehicleID is set and before the list binds. Until then Items stays empty, and the equipped and
 * available sets that feed both the sort and IsItemLocked are unfilled.
 */
using System.Linq;
using Cyvavio.Core.UI;
using Cyvavio.AudioMetaData;
using Cyvavio.Audio;
using System;
using UnityEngine;
using static Cyvavio.ApplicationServices;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio;

public class GarageVehicleUpgradeInventoryListViewDataSource : Cyvavio.Core.UI.DataSource
{
    private List<GameUpgradeGen2> _Upgrades = new List<GameUpgradeGen2>();
    private HashSet<uint> _UpgradesEquipped = new HashSet<uint>();
    private HashSet<uint> _UpgradesAvailable = new HashSet<uint>();

    public byte VehicleID;

    public List<ItemShopItem> Items = new List<ItemShopItem>();

    public override int GetNumberOfItems ()
    {
        return Items.Count;
    }

    public override object GetItemAtIndex (int index)
    {
        return Items[index];
    }

    public bool IsItemEquipped (uint itemId)
    {
        return _UpgradesEquipped.Contains(itemId);
    }

    public bool IsItemAvailable(uint itemId)
    {
        return _UpgradesAvailable.Contains(itemId);
    }

    /// <summary>
    /// Locked means neither equipped nor in the inventory for this vehicle, so an equipped upgrade
    /// counts as unlocked even if it is absent from the inventory.
    /// </summary>
    public bool IsItemLocked(uint itemId)
    {
        return !_UpgradesEquipped.Contains(itemId) && !_UpgradesAvailable.Contains(itemId);
    }

    /// <summary>
    /// The two id sets are refilled before _Upgrades is sorted, because UpgradeComparison reads
    /// them.
    /// </summary>
    public void UpdateData()
    {
        _UpgradesEquipped.Clear();
        _UpgradesAvailable.Clear();
        _Upgrades.Clear();
        GameUpgradeGen2 upgrade;
        ProfileEquippedAddons.AddonList equippedAddons = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(VehicleID);
        if (equippedAddons != null)
        {
            foreach (var item in equippedAddons)
            {
                _UpgradesEquipped.Add(item.id);
            }
        }

        var keys = ApplicationServices.ProfileService.GetLocalProfile().UpgradeInventoryCountDict.Keys;
        foreach (uint id in keys)
        {
            upgrade = GameUpgradeGen2.GetUpgrade((ushort)id);
            for (int i = 0; i < upgrade.EligibleVehicles.Length; i++)
            {
                if (upgrade.EligibleVehicles[i] == VehicleID)
                {
                    DAS.Debug("UpgradeInventoryDataSource.AddUpgradeToList", upgrade.Name);
                    _UpgradesAvailable.Add(id);
                    break;
                }
            }
        }
        // This pass walks all upgrades rather than the inventory, so upgrades the player does not
        // own also appear and show as locked.
        var itemDict = GameUpgradeGen2.GetAllUpgrades();
        foreach (var item in itemDict)
        {
            upgrade = item.Value;
            if (upgrade.EligibleVehicles.Length > 0)
            {
                for (int i = 0; i < upgrade.EligibleVehicles.Length; i++)
                {
                    if (upgrade.EligibleVehicles[i] == VehicleID)
                    {
                        DAS.Debug("UpgradeInventoryDataSource.AddUpgradeToList ", upgrade.Name);
                        _Upgrades.Add(upgrade);
                        break;
                    }
                }
            }
        }

        _Upgrades.Sort(UpgradeComparison);
        Items = _Upgrades.Select((upgradeItem) =>
        {
            return new ItemShopItem((uint)upgradeItem.Id, upgradeItem.Name, ItemShopType.Upgrade, 0);
        }).ToList();
    }

    /// <summary>
    /// Sorts equipped upgrades first, then owned ones, then by ascending Level and finally by Name.
    /// The bool comparisons take b before a so that true sorts ahead: with a equipped and b not,
    /// false.CompareTo(true) gives -1 and a comes first.
    /// </summary>
    private int UpgradeComparison(GameUpgradeGen2 a, GameUpgradeGen2 b)
    {
        int result = IsItemEquipped(b.Id).CompareTo(IsItemEquipped(a.Id));
        if(result != 0)
        {
            return result;
        }
        result = IsItemAvailable(b.Id).CompareTo(IsItemAvailable(a.Id));
        if (result != 0)
        {
            return result;
        }
        result = a.Level.CompareTo(b.Level);
        if (result != 0)
        {
            return result;
        }
        return a.Name.CompareTo(b.Name);
    }

}
