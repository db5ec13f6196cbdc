/*
 * Supplies the upgrades in the local profile's inventory that can go on the vehicle VehicleID and
 * are not already equipped on it. They are sorted by add-on style and then by level. The list is
 * rebuilt in Start and whenever the profile service reports changed vehicle upgrades or inventory.
 * Consumers are told through DataDidUpdate after each rebuild. Every section reports the same
 * single list.
 */
using System;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using static Cyvavio.ApplicationServices;
using Cyvavio;

public class UpgradeInventoryDataSource : DataSource
{
  /// <summary>
  /// Must be set before Start or the first profile update, since each rebuild filters against it.
  /// </summary>
  public byte VehicleID = 0;

  private List<GameUpgradeGen2> _UpgradesAvailable = new List<GameUpgradeGen2>();

  public UpgradeInventoryDataSource()
  {
  }

  public override uint NumberOfItems(uint section)
  {
    return (uint)_UpgradesAvailable.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    // indexPath.Item must be below NumberOfItems, or the list indexer throws.
    return _UpgradesAvailable[(int)indexPath.Item];
  }

  protected void Start()
  {
    _UpdateData();
    DataDidUpdate();
  }

  protected override void RegisterCallbacks()
  {
    ApplicationServices.ProfileService.OnLocalProfileVehicleUpgradesUpdated += _UpdateData;
    ApplicationServices.ProfileService.OnLocalProfileUpgradesInventoryUpdated += _UpdateData;
  }

  protected override void UnregisterCallbacks()
  {
    ApplicationServices.ProfileService.OnLocalProfileVehicleUpgradesUpdated -= _UpdateData;
    ApplicationServices.ProfileService.OnLocalProfileUpgradesInventoryUpdated -= _UpdateData;
  }

  private void _UpdateData()
  {
    // Cleared first, so the onboarding block below publishes an empty list.
    _UpgradesAvailable.Clear();

    if (SceneDirector.Instance.OnboardingDirector.GarageDataBlock)
    {
      DataDidUpdate();
      return;
    }

    GameUpgradeGen2 currentUpgrade;

    // first get the upgrades we've already equipped so they're not double displayed
    List<uint> equippedUpgradeList = new List<uint>();
    ProfileEquippedAddons.AddonList equippedAddons = (ApplicationServices.ProfileService.GetLocalProfile()).EquippedAddons.GetUpgradesForVehicle(VehicleID);
    if (null != equippedAddons)
    {
      foreach (ProfileEquippedAddons.Addon addon in (equippedAddons))
      {
        equippedUpgradeList.Add(addon.id);
      }
    }

    foreach (uint upgradeID in (ApplicationServices.ProfileService.GetLocalProfile()).UpgradeInventoryCountDict.Keys)
    {
      currentUpgrade = GameUpgradeGen2.GetUpgrade((ushort)upgradeID);

      if (equippedUpgradeList.Contains(upgradeID))
      {
        DAS.Debug("UpgradeInventoryDataSource.DuplicateFound", currentUpgrade.Name);
        continue;
      }

      // An upgrade with no eligible vehicles is never listed, and the break stops one upgrade from
      // being added twice.
      if (currentUpgrade.EligibleVehicles.Length > 0)
      {
        for (int i = 0; i < currentUpgrade.EligibleVehicles.Length; i++)
        {
          if (currentUpgrade.EligibleVehicles[i] == VehicleID)
          {
            DAS.Debug("UpgradeInventoryDataSource.AddUpgradeToList", currentUpgrade.Name);

            _UpgradesAvailable.Add(currentUpgrade);
            break;
          }
        }
      }
    }

    // Two upgrades of the same style with levels 3 and 1 end up with level 1 first.
    _UpgradesAvailable.Sort(delegate (GameUpgradeGen2 x, GameUpgradeGen2 y) {
      //Order primarily by add-on slot
      if (x.AddOnStyle != y.AddOnStyle)
      {
        return x.AddOnStyle.CompareTo(y.AddOnStyle);
      }
      //Then by level
      return x.Level.CompareTo(y.Level);
    });
    DataDidUpdate();
  }
}
