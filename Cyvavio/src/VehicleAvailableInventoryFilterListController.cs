/*
 * Lists the owned items and upgrades that fit one vehicle type, and a tap moves one unit from the
 * profile inventory to that vehicle's inventory. SetupMetaData filters the profile's count
 * dictionaries by the vehicle type's item catalog and by each upgrade's eligibility. Setting
 * VehicleTypeId rebuilds the lists and reloads the view.
 */
using QualeLia;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using System.Collections.Generic;
using static Cyvavio.ApplicationServices;
using Cyvavio.Bridge;

public class VehicleAvailableInventoryFilterListController : ProfileInventoryBaseController {

  [SerializeField]
  private byte m_VehicleTypeId;

  public byte VehicleTypeId {
    get { return m_VehicleTypeId; }
    // Setting the type rebuilds and reloads right away, so m_ListView must already be assigned.
    // Start's first build uses the serialized value.
    set { 
      m_VehicleTypeId = value;
      SortedItemList = null;
      SortedUpgradesList = null;
      SetupMetaData();
      m_ListView.ReloadData();
    }
  }

  #region MetaGame Data Cache

  protected override void SetupMetaData() {
    base.SetupMetaData();

    // Populate Sorted Cache
    Dictionary<uint,GameItem> relatedItems = GameItem.GetGameItemsForVehicleType(VehicleTypeId);

    foreach (KeyValuePair<uint, int> itemPair in ApplicationServices.ProfileService.GetLocalProfile().ItemInventoryCountDict) {
      GameItem item = null;
      if (relatedItems.TryGetValue(itemPair.Key, out item)){
        SortedItemList.Add(item);
      }
    }

    foreach (KeyValuePair<uint, int> upgradePair in ApplicationServices.ProfileService.GetLocalProfile().UpgradeInventoryCountDict) {
      // A null result means the catalog has no such upgrade, and that key is skipped without a
      // warning.
      GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade((ushort)upgradePair.Key);
      if (upgrade != null &&
        upgrade.IsEligibleForVehicle(VehicleTypeId)) {
        SortedUpgradesList.Add(upgrade);
      }
    }
  }

  #endregion



  protected override QualeLiaViewCell GetItemCell(GameItem item) {
    SelectableItemUpgradeListCell cell = (SelectableItemUpgradeListCell)Instantiate(m_CellPrefab);

    // Basic Config
    string itemName = item.ItemName;
    uint itemType = item.ItemType;
    // The indexer finds itemType because the rows were built from this dictionary's keys.
    int count = ApplicationServices.ProfileService.GetLocalProfile().ItemInventoryCountDict[itemType];
    cell.Title = count + "x " + itemName;
    cell.BackgroundColor   = new UnityEngine.Color(1, .6f, .99f,1);
    cell.SetThumbnailImage(item.ImageName);

    cell.CellButton.onClick.AddListener(() => {
      Debug.Log("Did Press Cell w/ Item: " + item.ItemName);
      // The unit is taken out of the profile inventory only when the vehicle add returns true. A
      // false result leaves the profile count unchanged.
      if (ApplicationServices.ProfileService.AddItemToVehicleInventory(VehicleTypeId, itemType)) {
        ApplicationServices.ProfileService.RemoveItemFromInventory(itemType);
      }

    });
    return cell;
  }

  protected override QualeLiaViewCell GetUpgradeCell(GameUpgradeGen2 upgrade) {
    SelectableItemUpgradeListCell cell = (SelectableItemUpgradeListCell)Instantiate(m_CellPrefab);

    // Basic Config
    string name = upgrade.Name;
    uint upgradeType = upgrade.UpgradeDefId;
    int count = ApplicationServices.ProfileService.GetLocalProfile().UpgradeInventoryCountDict[upgradeType];
    cell.Title = count + "x " + name;
    cell.BackgroundColor   = new UnityEngine.Color(.6f, .6f, 1f,1);
    cell.SetThumbnailImage(upgrade.ImageName);

    cell.CellButton.onClick.AddListener(() => {
      Debug.Log("Did Press Cell w/ Upgrade: " + upgrade.Name);
      if (ApplicationServices.ProfileService.AddUpgradeToVehicleInventory(VehicleTypeId, upgradeType)) {
        ApplicationServices.ProfileService.RemoveUpgradeFromInventory(upgradeType);
      }
    });

    return cell;
  }

}
