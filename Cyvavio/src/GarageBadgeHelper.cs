/*
 * Keeps the garage badge total and per-vehicle counts of new, unviewed items and upgrades.
 * Initialize must run first: it creates the dictionary, subscribes UpdateData to the profile's
 * new-item and new-upgrade events, and registers GetNumNewGarageAddons as the "Garage" badge
 * source. UpdateData recounts from the local profile, sends analytics events per vehicle and in
 * total, and pushes the total to the badge manager. The per-vehicle getters only read what the
 * last UpdateData stored. Trucks are counted by their available points rather than by new addons.
 */
using UnityEngine;
using Cyvavio.UI;
using System.Collections.Generic;
using Cyvavio;
using static Cyvavio.ApplicationServices;
using Cyvavio.Models;
using MG;

public static class GarageBadgeHelper {
  /// <summary>
  /// Mutable counter pair for one vehicle. The first addon found creates it with 1 in the matching
  /// field.
  /// </summary>
  private class AddonCount
  {
    public int upgrades;
    public int items;

    public AddonCount(int u, int i)
    {
      this.upgrades = u;
      this.items = i;
    }
  }

  /// <summary>
  /// Keyed by vehicle model id. It stays null until Initialize, so the getters must not be called
  /// earlier.
  /// </summary>
  private static Dictionary<byte, AddonCount> _vehicleDict;
  private static int _totalNewCount;

  /// <summary>
  /// Suffix appended to a model id to form a PlayerPrefs key.
  /// </summary>
  private static readonly string _kTruckGarageViewedLevelKey = "_last_garage_view_level";

  public static void Initialize() {
    _vehicleDict = new Dictionary<byte, AddonCount>();

    ApplicationServices.ProfileService.OnLocalProfileNewItemsUpdated += UpdateData;
    ApplicationServices.ProfileService.OnLocalProfileNewUpgradesUpdated += UpdateData;
    CyvavioBadgeManager.RegisterBadgeSource("Garage", GetNumNewGarageAddons);
  }

  public static int GetNumNewGarageAddons() {
    return _totalNewCount;
  }

  /// <summary>
  /// Total = new items + new upgrades + truck points. For example, 2 new items, 1 new upgrade and 3
  /// points across the trucks give 6.
  /// </summary>
  private static void UpdateData() {
    ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
    int newAddonCount = profile.NewItemSet.Count + profile.NewUpgradeSet.Count;

    newAddonCount += GetNumTruckNotifications();
    
    DAS.Debug("GarageBadgeHelper.UpdateData", "Found " + newAddonCount + " new addons");
    _totalNewCount = newAddonCount;

    // Rebuilt from scratch on each call, so counts from earlier calls do not accumulate.
    _vehicleDict.Clear();

    // A new item adds 1 to every eligible vehicle, so one item can raise several vehicles' counts
    // while adding only 1 to the total.
    foreach (int newItemType in profile.NewItemSet) {
      GameItem gameItem = GameItem.GetItem((uint)newItemType);
      foreach (byte id in gameItem.EligibleVehicles) {
        if (!_vehicleDict.ContainsKey(id)) {
          _vehicleDict[id] = new AddonCount(0, 1);
        }
        else {
          _vehicleDict[id].items++;
        }
      }
    }

    foreach (int newUpgradeId in profile.NewUpgradeSet) {
      GameUpgradeGen2 gameUpgrade = GameUpgradeGen2.GetUpgrade((ushort)newUpgradeId);
      foreach (byte id in gameUpgrade.EligibleVehicles) {
        if (!_vehicleDict.ContainsKey(id)) {
          _vehicleDict[id] = new AddonCount(1, 0);
        }
        else {
          _vehicleDict[id].upgrades++;
        }
      }
    }

    foreach (KeyValuePair<byte, AddonCount> pair in _vehicleDict) {
      var vehicleName = Vehicle.GetVehicleStringKey(pair.Key);

      DAS.Debug("GarageBadgeHelper.UpdateData", "Found " + pair.Value + " addons for car " + pair.Key);

      if (pair.Value.items > 0) {
        DAS.Event("ui.garage.vehicle.unviewed_items", vehicleName, new Dictionary<string, string> { { "$data", string.Format("{0}", pair.Value.items) } });
      }
      if (pair.Value.upgrades > 0) {
        DAS.Event("ui.garage.vehicle.unviewed_upgrades", vehicleName, new Dictionary<string, string> { { "$data", string.Format("{0}", pair.Value.upgrades) } });
      }
    }
    DAS.Event("ui.garage.unviewed_items", string.Format("{0}", _totalNewCount));
    // Passes the same total that GetNumNewGarageAddons returns to the "Garage" badge.
    CyvavioBadgeManager.HandleUpdate("Garage", GetNumNewGarageAddons());
  }

  public static int GetNumNewUpgradesForVehicle(byte modelId) {
    AddonCount count;
    if (_vehicleDict.TryGetValue(modelId, out count)) {
      return count.upgrades;
    }
    return 0;
  }

  public static int GetNumNewItemsForVehicle(byte modelId) {
    AddonCount count;
    if (_vehicleDict.TryGetValue(modelId, out count)) {
      return count.items;
    }
    return 0;
  }

  /// <summary>
  /// Trucks report the available points for that model. Other vehicles report upgrades plus items
  /// from the last UpdateData, or 0 when they have none.
  /// </summary>
  public static int GetNumNewAddonsForVehicle(byte modelId) {
    if (Vehicle.GetVehicleType(modelId).vehicleClass == VehicleClass.Truck) {
      return (int)ApplicationServices.ProfileService.GetLocalProfile().GetPointsAvailable(modelId);
    }
    else {
      AddonCount count;
      if (_vehicleDict.TryGetValue(modelId, out count)) {
        return count.upgrades + count.items;
      }
      return 0;
    }
  }

  /// <summary>
  /// Sums only the three truck models listed here.
  /// </summary>
  public static int GetNumTruckNotifications() {
    int count = 0;
    count += GetNumNewAddonsForVehicle((byte)VehicleModelId.BigRig_01);
    count += GetNumNewAddonsForVehicle((byte)VehicleModelId.DozerTruck_01);
    count += GetNumNewAddonsForVehicle((byte)VehicleModelId.MonsterTruck_01);
    return count;
  }

  /// <summary>
  /// Stores the level under a key such as "5_last_garage_view_level" for model 5, then recounts so
  /// the badge refreshes.
  /// </summary>
  public static void SetTruckLastViewedLevel(byte modelId, int lvl) {
    PlayerPrefs.SetInt(modelId + _kTruckGarageViewedLevelKey, lvl);
    UpdateData();
  }
}
