/*
 * Lists only what the local profile owns. SetupMetaData walks the profile's item and upgrade count
 * dictionaries, looks each key up in the catalog, and skips with a warning any key the catalog
 * lacks. The cell builders read counts with the dictionary indexer. Rows came from those same
 * dictionaries, and the base ProfileUpdated rebuilds the lists before reloading, so each listed
 * key is present when its cell is built.
 */
using QualeLia;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using System;
using Cyvavio;
using System.Collections.Generic;
using static Cyvavio.ApplicationServices;

public class ProfileAvalableInventoryFilterListController : ProfileInventoryBaseController {

  #region MetaGame Data Cache

  protected override void SetupMetaData() {
    base.SetupMetaData();
    
    // Populate Sorted Cache

    foreach (KeyValuePair<uint, int> itemPair in ApplicationServices.ProfileService.GetLocalProfile().ItemInventoryCountDict) {
      GameItem item = null;
      if (GameItem.GetGameItemDict().TryGetValue(itemPair.Key, out item)){
        SortedItemList.Add(item);
      }else {
        DAS.Warn("ProfileAvalableInventoryFilterListController","Could Not Find Value for Item Key : " + itemPair.Key);
      }
    }

    foreach (KeyValuePair<uint, int> upgradePair in ApplicationServices.ProfileService.GetLocalProfile().UpgradeInventoryCountDict) {
      GameUpgradeGen2 upgrade = null;
      // The profile keys upgrades by uint while the catalog uses ushort, so the key is cast down
      // before the lookup.
      if (GameUpgradeGen2.GetAllUpgrades().TryGetValue((UInt16)upgradePair.Key, out upgrade)) {
        SortedUpgradesList.Add(upgrade);
      }else {
        DAS.Warn("ProfileAvalableInventoryFilterListController", "Could Not Find Value for Upgrade Key :" + upgradePair.Key);
      }
    }
  }

  #endregion

  protected override QualeLiaViewCell GetItemCell(GameItem item) {
    ItemUpgradeListCell cell = (ItemUpgradeListCell)Instantiate(m_CellPrefab);

    // Basic Config
    string itemName = item.ItemName;
    int count = ApplicationServices.ProfileService.GetLocalProfile().ItemInventoryCountDict[item.ItemType];
    // Titles here read like "3x name", without the dash the full-catalog lists use.
    cell.Title = count + "x " + itemName;
    cell.BackgroundColor   = new UnityEngine.Color(1, .6f, .6f,1);
    cell.SetThumbnailImage(item.ImageName);
    return cell;
  }

  protected override QualeLiaViewCell GetUpgradeCell(GameUpgradeGen2 upgrade) {
    ItemUpgradeListCell cell = (ItemUpgradeListCell)Instantiate(m_CellPrefab);

    // Basic Config
    string name = upgrade.Name;
    int count = ApplicationServices.ProfileService.GetLocalProfile().UpgradeInventoryCountDict[upgrade.UpgradeDefId];
    cell.Title = count + "x " + name;
    cell.BackgroundColor   = new UnityEngine.Color(.6f, .6f, 1f,1);
    cell.SetThumbnailImage(upgrade.ImageName);
    return cell;
  }
}
