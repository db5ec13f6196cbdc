/*
 * Lists every catalog item and upgrade, not only the owned ones, and titles each with the local
 * profile's count for it. SetupMetaData fills the base controller's two lists from the full
 * catalogs, and the base data source calls GetItemCell or GetUpgradeCell for each row. The base
 * refresh rebuilds from the same catalogs, so the set of rows stays fixed while the counts update.
 */
using QualeLia;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using System.Collections.Generic;
using static Cyvavio.ApplicationServices;

public class BasicItemUpgradeFilterListController : ProfileInventoryBaseController {

  #region MetaGame Data Cache

  protected override void SetupMetaData() {
    base.SetupMetaData();
    
    foreach (KeyValuePair<uint,GameItem> itemPair in GameItem.GetGameItemDict()) {
      SortedItemList.Add(itemPair.Value);
    }

    // Both loops add entries in dictionary enumeration order, and neither one sorts.
    foreach (KeyValuePair<ushort,GameUpgradeGen2> upgradePair in GameUpgradeGen2.GetAllUpgrades()) {
      SortedUpgradesList.Add(upgradePair.Value);
    }

  }

  #endregion

  protected override QualeLiaViewCell GetItemCell(GameItem item) {
    ItemUpgradeListCell cell = (ItemUpgradeListCell)Instantiate(m_CellPrefab);

    // Basic Config
    string itemName = item.ItemName;
    // TryGetValue leaves count at 0 for items the profile lacks, so unowned entries show as "0x -
    // name".
    int count = 0;
    ApplicationServices.ProfileService.GetLocalProfile().ItemInventoryCountDict.TryGetValue(item.ItemType, out count);
    cell.Title = count + "x - " +  itemName;
    // Items get a reddish tint and upgrades a bluish one (0.6, 0.6, 1), which tells the two kinds
    // apart in the mixed list. No thumbnail is set here.
    cell.BackgroundColor   = new UnityEngine.Color(1, .6f, .6f,1);

    return cell;
  }

  protected override QualeLiaViewCell GetUpgradeCell(GameUpgradeGen2 upgrade) {
    ItemUpgradeListCell cell = (ItemUpgradeListCell)Instantiate(m_CellPrefab);

    // Basic Config
    string name = upgrade.Name;
    int count = 0;
    ApplicationServices.ProfileService.GetLocalProfile().UpgradeInventoryCountDict.TryGetValue(upgrade.UpgradeDefId, out count);
    cell.Title = count + "x - " + name;
    cell.BackgroundColor   = new UnityEngine.Color(.6f, .6f, 1f,1);

    return cell;
  }
}
