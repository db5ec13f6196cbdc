/*
 * Lists the upgrades equipped on one vehicle type with their counts and moves an upgrade back to
 * the general inventory when its cell is pressed. The list is rebuilt from the profile on Start,
 * on later enables, on id changes after Start and on profile updates while enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Cyvavio;

public class VehicleUpgradeInventoryListController : MainThreadBehaviour, QualeLia.QualeLiaViewDataSource
{
  public QualeLia.QualeLiaView m_ListView;
  public QualeLia.QualeLiaViewCell m_CellPrefab;
  public byte m_VehicleTypeId = 0;
  private List<GameUpgradeGen2> SortedUpgrades = null;

  public byte VehicleTypeId
  {
    get
    {
      return m_VehicleTypeId;
    }

    set
    {
      m_VehicleTypeId = value;
      // Before Start the list is null, so the id is only stored and Start builds the list for it.
      if (SortedUpgrades != null)
      {
        SetupMetaData();
        m_ListView.ReloadData();
      }
    }
  }
  // Use this for initialization
  void Start()
  {
    // Super complex initialize function, things need to be initialized in this order!!!
    SortedUpgrades = new List<GameUpgradeGen2>();
    m_ListView.dataSource = this;

    SetupMetaData();
    m_ListView.ReloadData();

    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated += ReceiveProfileUpdateEvent;
  }

  void OnEnable()
  {
    if (SortedUpgrades != null)
    {
      Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated += ReceiveProfileUpdateEvent;
      // Resubscribes and rebuilds at once to catch updates missed while disabled; the null check
      // skips the first enable, which Unity runs before Start.
      ReceiveProfileUpdateEvent();
    }
  }

  void OnDisable()
  {
    // Unsubscribes so a disabled list stops rebuilding.
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated -= ReceiveProfileUpdateEvent;
  }

  void ReceiveProfileUpdateEvent()
  {
    SetupMetaData();
    m_ListView.ReloadData();
  }

  void SetupMetaData()
  {
    SortedUpgrades.Clear();
    ProfileEquippedAddons.AddonList specialUpgrades = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(VehicleTypeId);
    if (specialUpgrades != null)
    {
      foreach (ProfileEquippedAddons.Addon addOnUpgrade in specialUpgrades)
      {
        // No per-vehicle catalog is consulted here; any equipped id that GetUpgrade cannot resolve
        // is skipped without logging.
        GameUpgradeGen2 matchedUpgrade = GameUpgradeGen2.GetUpgrade((ushort)addOnUpgrade.id);
        if (matchedUpgrade != null)
        {
          SortedUpgrades.Add(matchedUpgrade);
        }
      }
    }
  }


  #region QualeLiaViewDataSource methods
  public int GetNumberOfRowsForListView(QualeLia.QualeLiaView listView)
  {
    return SortedUpgrades.Count;
  }

  public QualeLia.QualeLiaViewCell GetCellForRowInListView(QualeLia.QualeLiaView listView, int row)
  {
    SelectableItemUpgradeListCell currentUpgradeCell = GameObject.Instantiate(m_CellPrefab) as SelectableItemUpgradeListCell;

    GameUpgradeGen2 currentUpgrade = SortedUpgrades[row];
    string upgradeName = currentUpgrade.Name;
    uint upgradeType = currentUpgrade.UpgradeDefId;
    
    // The count comes from the profile's equipped list at the moment the cell is created.
    int upgradeCount = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(VehicleTypeId).Find(upgradeType).count;
    currentUpgradeCell.Title = upgradeCount + "x " + upgradeName;
    currentUpgradeCell.SetThumbnailImage(currentUpgrade.ImageName);

    currentUpgradeCell.CellButton.onClick.AddListener(() =>
    {
      Debug.Log("Vehilce: " + VehicleTypeId + " - Remove Upgrade: " + currentUpgrade.Name);
      // Removes the upgrade from the vehicle first, then adds it to the general inventory; the
      // handler itself does not reload the list.
      Cyvavio.ApplicationServices.ProfileService.RemoveUpgradeFromVehicleInventory(VehicleTypeId, upgradeType);
      Cyvavio.ApplicationServices.ProfileService.AddUpgradeToInventory(upgradeType);
    });

    return currentUpgradeCell;
  }

  #endregion  // QualeLiaViewDataSource methods
}
