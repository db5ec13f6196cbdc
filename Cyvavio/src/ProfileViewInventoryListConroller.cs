/*
 * Fills the base inventory list with every game item and every upgrade and titles each cell with
 * the local profile's owned count. The list reloads whenever the base reports a profile update.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Cyvavio;

public class ProfileViewInventoryListConroller : ProfileInventoryBaseController
{
 
  protected override void SetupMetaData()
  {
    // has to be called at the start!!
    base.SetupMetaData();
    
    // Takes the whole catalog rather than only owned entries, so unowned ones appear too.
    foreach(KeyValuePair<uint, GameItem> aItem in GameItem.GetGameItemDict())
    {
      SortedItemList.Add(aItem.Value);
    }

    foreach (KeyValuePair<ushort, GameUpgradeGen2> aItem in GameUpgradeGen2.GetAllUpgrades())
    {
      SortedUpgradesList.Add(aItem.Value);
    }
  }
 
  protected override void ProfileUpdated()
  {
    m_ListView.ReloadData();
  }

  protected override QualeLia.QualeLiaViewCell GetItemCell(GameItem item)
  {
    // Dynamically load prefab
    ItemUpgradeListCell currentItemCell = GameObject.Instantiate(m_CellPrefab) as ItemUpgradeListCell;
 
    string itemName = item.ItemName;
    int itemCount;
    // TryGetValue leaves itemCount at 0 for an unowned item, giving a title such as "0x - Name".
    Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().ItemInventoryCountDict.TryGetValue(item.ItemType, out itemCount);
    currentItemCell.Title = itemCount + "x - " + itemName;
    // Items get a red tint and upgrades a blue one, so the two kinds can be told apart in one
    // list.
    currentItemCell.BackgroundColor = new Color(1, 0.6f, 0.6f, 1f);
 
    return currentItemCell;
  }
 
  protected override QualeLia.QualeLiaViewCell GetUpgradeCell(GameUpgradeGen2 upgrade)
  {
    // Dynamically load prefab
    ItemUpgradeListCell currentItemCell = GameObject.Instantiate(m_CellPrefab) as ItemUpgradeListCell;
 
    string itemName = upgrade.Name;
    int itemCount;
    // The upgrade count dictionary is keyed by uint, hence the cast of the definition id.
    Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().UpgradeInventoryCountDict.TryGetValue((uint)upgrade.UpgradeDefId, out itemCount);
    currentItemCell.Title = itemCount + "x - " + itemName;
    currentItemCell.BackgroundColor = new Color(0.6f, 0.6f, 1, 1f);
 
    return currentItemCell;
  }
}
