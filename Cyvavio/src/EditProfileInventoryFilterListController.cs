/*
 * Editable version of the full-catalog list. Every item and upgrade appears with the profile's
 * count and a stepper whose buttons add or remove one unit in the local profile inventory through
 * the profile service. The rows come from the catalogs and not from the profile, so ProfileUpdated
 * only reloads the view and leaves the lists alone, and the cells built afterwards read the new
 * counts.
 */
using QualeLia;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using System;
using Cyvavio;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using static Cyvavio.ApplicationServices;

public class EditProfileInventoryFilterListController : ProfileInventoryBaseController {

  #region MetaGame Data Cache

  protected override void SetupMetaData() {
    base.SetupMetaData();

    // Populate Sorted Cache
    foreach (KeyValuePair<uint,GameItem> itemPair in GameItem.GetGameItemDict()) {
      SortedItemList.Add(itemPair.Value);
    }

    foreach (KeyValuePair<ushort,GameUpgradeGen2> upgradePair in GameUpgradeGen2.GetAllUpgrades()) {
      SortedUpgradesList.Add(upgradePair.Value);
    }
  }

  /// <summary>
  /// Overrides the base rebuild. The catalog lists don't depend on the profile, so only the counts
  /// in the titles change, and cells created when the view asks for rows again pick them up.
  /// </summary>
  protected override void ProfileUpdated() {
    m_ListView.ReloadData();
  }
  #endregion

  protected override QualeLiaViewCell GetItemCell(GameItem item) {
    ItemUpgradeListStepperCell cell = (ItemUpgradeListStepperCell)Instantiate(m_CellPrefab);

    // Basic Config
    string itemName = item.ItemName;
    int count = 0;
    ApplicationServices.ProfileService.GetLocalProfile().ItemInventoryCountDict.TryGetValue(item.ItemType, out count);
    cell.Title = count + "x - " +  itemName;
    cell.BackgroundColor   = new UnityEngine.Color(1, .6f, .6f,1);
    cell.SetThumbnailImage(item.ImageName);

    // Each lambda captures this row's item, so a press changes only that item's count. The title
    // isn't updated here and changes only when the view reloads.
    cell.IncrementButton.onClick.AddListener(() => {
      updateProfileItemInventory(item, true);
    });

    cell.DecrementButton.onClick.AddListener(() => {
      updateProfileItemInventory(item, false);
    });

    return cell;
  }

  protected override QualeLiaViewCell GetUpgradeCell(GameUpgradeGen2 upgrade) {
    ItemUpgradeListStepperCell cell = (ItemUpgradeListStepperCell)Instantiate(m_CellPrefab);

    // Basic Config
    string name = upgrade.Name;
    int count = 0;
    ApplicationServices.ProfileService.GetLocalProfile().UpgradeInventoryCountDict.TryGetValue(upgrade.UpgradeDefId, out count);
    cell.Title = count + "x - " + name;
    cell.BackgroundColor   = new UnityEngine.Color(.6f, .6f, 1f,1);
    cell.SetThumbnailImage(upgrade.ImageName);

    cell.IncrementButton.onClick.AddListener(() => {
      updateProfileUpgradeInventory(upgrade, true);
    });

    cell.DecrementButton.onClick.AddListener(() => {
      updateProfileUpgradeInventory(upgrade, false);
    });

    return cell;
  }

  /// <summary>
  /// Logs the press and forwards it to the profile service, keyed by ItemType. The list refreshes
  /// only if the service then raises OnLocalProfileUpdated, which the base class listens to.
  /// </summary>
  private void updateProfileItemInventory(GameItem item, bool increment) {
    String incString = increment ? "Increment" : "Decrement";
    Debug.Log("Did Press Cell w/ item: " + item.ItemName + " - " + incString);

    // True adds one unit and false removes one. What a removal does at a count of zero is left to
    // the profile service.
    if (increment) {
      ApplicationServices.ProfileService.AddItemToInventory(item.ItemType);
    }else {
      ApplicationServices.ProfileService.RemoveItemFromInventory(item.ItemType);
    }
  }

  private void updateProfileUpgradeInventory(GameUpgradeGen2 upgrade, bool increment) {
    String incString = increment ? "Increment" : "Decrement";
    Debug.Log("Did Press Cell w/ Upgrade: " + upgrade.Name + " - " + incString);

    if (increment) {
      ApplicationServices.ProfileService.AddUpgradeToInventory(upgrade.UpgradeDefId);
    }else {
      ApplicationServices.ProfileService.RemoveUpgradeFromInventory(upgrade.UpgradeDefId);
    }
  }
}
