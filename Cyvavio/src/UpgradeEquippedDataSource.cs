/*
 * Lists the upgrade definitions equipped on the local profile's vehicle with id VehicleID, in
 * equipped order. The list is rebuilt on Start and whenever the profile reports that vehicle
 * upgrades changed.
 */
using System.Collections.Generic;
using System;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;
using Cyvavio;

public class UpgradeEquippedDataSource : DataSource
{
  public byte VehicleID;
  
  private List<GameUpgradeGen2> _UpgradesEquipped = new List<GameUpgradeGen2>();

  public override uint NumberOfItems(uint section)
  {
    return (uint)_UpgradesEquipped.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    return _UpgradesEquipped[(int)(indexPath.Item)];
  }

  protected void Start()
  {
    _UpdateData();
  }

  protected override void RegisterCallbacks()
  {
    ApplicationServices.ProfileService.OnLocalProfileVehicleUpgradesUpdated += _UpdateData;
  }

  protected override void UnregisterCallbacks()
  {
    ApplicationServices.ProfileService.OnLocalProfileVehicleUpgradesUpdated -= _UpdateData;
  }

  private void _UpdateData()
  {
    _UpgradesEquipped.Clear();
    // While onboarding blocks garage data, the list stays empty, but views are still notified.
    if (SceneDirector.Instance.OnboardingDirector.GarageDataBlock)
    {
      DataDidUpdate();
      return;
    }
    // A null upgrade list for the vehicle leaves the list empty.
    ProfileEquippedAddons.AddonList equipped = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(VehicleID);
    if (equipped != null)
    {
      foreach (ProfileEquippedAddons.Addon item in equipped)
      {
        // The addon id is cast to UInt16 before lookup, so only its low 16 bits reach GetUpgrade.
        _UpgradesEquipped.Add(GameUpgradeGen2.GetUpgrade((UInt16)item.id));
      }
    }
    DataDidUpdate();
  }
}
