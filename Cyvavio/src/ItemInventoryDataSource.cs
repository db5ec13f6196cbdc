/*
 * Lists the inventory items of the local profile that can go on vehicle VehicleID and are not
 * already equipped on it. The list is rebuilt on Start and whenever the vehicle items or the item
 * inventory change, then sorted for display.
 */
using System.Collections.Generic;
using System;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;
using Cyvavio;

public class ItemInventoryDataSource : DataSource
{
  public byte VehicleID;
  
  private List<GameItem> _ItemsAvailable = new List<GameItem>();

  public override uint NumberOfItems(uint section)
  {
    return (uint)_ItemsAvailable.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    return _ItemsAvailable[(int)(indexPath.Item)];
  }

  protected void Start()
  {
    _UpdateData();
  }

  protected override void RegisterCallbacks()
  {
    ApplicationServices.ProfileService.OnLocalProfileVehicleItemsUpdated += _UpdateData;
    ApplicationServices.ProfileService.OnLocalProfileItemsInventoryUpdated += _UpdateData;
  }

  protected override void UnregisterCallbacks()
  {
    ApplicationServices.ProfileService.OnLocalProfileVehicleItemsUpdated -= _UpdateData;
    ApplicationServices.ProfileService.OnLocalProfileItemsInventoryUpdated -= _UpdateData;
  }

  private void _UpdateData()
  {
    _ItemsAvailable.Clear();
    // While onboarding blocks garage data, the list stays empty and views are still notified.
    if (SceneDirector.Instance.OnboardingDirector.GarageDataBlock)
    {
      DataDidUpdate();
      return;
    }
    // build list of items already equipped
    List<uint> _itemsEquipped = new List<uint>();
    ProfileEquippedAddons.AddonList equipped = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForVehicle(VehicleID);
    if (equipped != null)
    {
      foreach (ProfileEquippedAddons.Addon item in equipped)
      {
        _itemsEquipped.Add(item.id);
      }
    }

    // build a list of items player has in inventory that aren't already equipped
    foreach (uint itemId in ApplicationServices.ProfileService.GetLocalProfile().ItemInventoryCountDict.Keys)
    {
      // Items already equipped on this vehicle are left out, however many of them the inventory
      // holds.
      if(_itemsEquipped.Contains(itemId))
      {
        continue;
      }
      GameItem gameItem = GameItem.GetItem(itemId);
      // Items with an empty eligible-vehicle list are never shown.
      if (gameItem.EligibleVehicles.Length > 0)
      {
        for (int i = 0; i < gameItem.EligibleVehicles.Length; i++)
        {
          // The break adds an item once, even if the vehicle id appears twice in its eligible
          // list.
          if (gameItem.EligibleVehicles[i] == VehicleID)
          {
            _ItemsAvailable.Add(gameItem);
            break;
          }
        }
      }

    }
    // Sorted by BayType, then AddOnStyle, then Level; two items with the same bay and style appear
    // as level 1 before level 2.
    _ItemsAvailable.Sort(delegate(GameItem x, GameItem y)
    {
      if (x.BayType != y.BayType)
        return x.BayType.CompareTo(y.BayType);
      else if (x.AddOnStyle != y.AddOnStyle)
      {
        return x.AddOnStyle.CompareTo(y.AddOnStyle);
      }
      else
        return x.Level.CompareTo(y.Level);
    });
    DataDidUpdate();
  }
}
