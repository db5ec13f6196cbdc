/*
 * Binds global-navigation list rows to their data and combines per-type badge counts into one
 * total. When a cell is bound, its label and icon are shown or hidden. Depending on the badge
 * type, a badge component is attached and a count source is registered with CyvavioBadgeManager,
 * or a store badge prefab is created and subscribed to. Every count change, whether from a
 * registered source closure or the store badge event, goes through UpdateBadgeTotalCount, which
 * stores it per type and raises OnBadgeCountUpdate with the sum. Unbinding clears the button
 * listeners and drops the store badge subscription.
 */
using UnityEngine;
using System;
using Cyvavio;
using Cyvavio.UI;
using System.Linq;
using System.Collections.Generic;
using Cyvavio.Core.UI;
using UnityEngine.UI;

public class GlobalNavCellBinding : ListViewCellBinding
{
  // Badge Type
  public const string BADGE_TYPE_GARAGE = "garage";
  public const string BADGE_TYPE_INBOX = "lootstash";
  public const string BADGE_TYPE_GUIDE = "appguide";
  public const string BADGE_TYPE_STORE = "ankistore";

  /// <summary>
  /// Raised with the row index captured at bind time when a bound cell's button is clicked.
  /// </summary>
  public event Action<int> OnCellSelect;
  /// <summary>
  /// Raised with the sum of all per-type counts each time any one type's count is written.
  /// </summary>
  public event Action<int> OnBadgeCountUpdate;

  /// <summary>
  /// Last known count per badge type, keyed by the BadgeType string from cell data or the store
  /// constant reported by the store badge; the total is the sum over whatever types have been bound
  /// so far.
  /// </summary>
  private Dictionary<string, int> _BadgeCountMap = new Dictionary<string, int>();
  /// <summary>
  /// Static, so it is shared by every binding instance and assigned only on the first request for
  /// the inbox source.
  /// </summary>
  private static CyvavioBadgeManager.BadgeDataSource _LootStashDataSource;

  protected override void OnBindCell(ListViewCell listCell, int index, object dataForCell) {
    // A null item, or one that is not GlobalNavCellData, is logged and the cell is left as it was.
    GlobalNavCellData cellData = dataForCell as GlobalNavCellData;
    if (cellData == null) {
      DAS.Warn("GlobalNavCellBinding.OnBindListViewCell", "Failed to get cell data at index. Object is null.");
      return;
    } else {
      GlobalNavCell nav_cell = listCell as GlobalNavCell;
      
      // An empty label hides the label object instead of showing a blank one.
      if(!string.IsNullOrEmpty(cellData.CellLabelText)) {
        nav_cell.CellLabel.text = cellData.CellLabelText;
        nav_cell.CellLabel.gameObject.SetActive(true);
      } else {
        nav_cell.CellLabel.text = cellData.CellLabelText;
        nav_cell.CellLabel.gameObject.SetActive(false);
      }

      // Check for icon
      if(cellData.CellIconImageKey != null) {
        nav_cell.CellIcon.SetSpriteFromKey(cellData.CellIconImageKey);
        nav_cell.CellIcon.gameObject.SetActive(true);
      } else {
        nav_cell.CellIcon.sprite = null;
        nav_cell.CellIcon.gameObject.SetActive(false);
      }

      // Lowercasing lets values such as "Garage" match the lowercase constants; any other type,
      // including the guide constant, falls to default and gets no badge. A null BadgeType throws
      // here.
      switch(cellData.BadgeType.ToLower()) {
        case BADGE_TYPE_GARAGE:
        case BADGE_TYPE_INBOX: {
          // Once a cell holds a CyvavioBadge, rebinding does not register its source again. The
          // count stays in the map.
          if(nav_cell.CellBadge.GetComponent<CyvavioBadge>() == null) {
            CyvavioBadge badge = nav_cell.CellBadge.AddComponent<CyvavioBadge>();
            badge.BadgeType = cellData.BadgeType;
            // The zero entry puts the type in the map before its source first reports.
            _BadgeCountMap[cellData.BadgeType] = 0;
            // The manager receives a closure that returns the count and also pushes it into this
            // binding's total whenever it runs.
            CyvavioBadgeManager.RegisterBadgeSource(cellData.BadgeType, BadgeDataSource(cellData.BadgeType));
          }
          break;
        }
        case BADGE_TYPE_STORE: {
          // The store badge lives in a child created from a prefab on first bind; later binds find
          // and reuse it.
          GlobalNavStoreBadge storeBadge = nav_cell.CellBadge.GetComponentInChildren<GlobalNavStoreBadge>();
          if(storeBadge == null) {
            GameObject storeBadgePrefab = ResourceCache.sInstance.LoadAsset<GameObject>("UIPrefabs/GlobalNav_StoreBadge");
            GameObject.Instantiate(storeBadgePrefab, nav_cell.CellBadge.gameObject.transform);
            storeBadge = nav_cell.CellBadge.GetComponentInChildren<GlobalNavStoreBadge>();
          }
          // Checked again because the instantiated prefab may not carry the component.
          if(storeBadge != null) {
            _BadgeCountMap[cellData.BadgeType] = 0;
            // The matching removal is in OnUnbindCell; the immediate UpdateStoreBadge call then
            // pushes the current store count into the total.
            storeBadge.OnBadgeCountUpdate += UpdateBadgeTotalCount;
            storeBadge.UpdateStoreBadge();
          }
          break;
        }
        default: {
          break;
        }
      }

      nav_cell.CellButton.DASEventName = cellData.DASEventName;

      // Cells are reused, so clearing first stops a recycled cell from also firing the indices it
      // was bound to before.
      nav_cell.CellButton.onClick.RemoveAllListeners();
      nav_cell.CellButton.onClick.AddListener(() => {
        if(OnCellSelect != null) {
          OnCellSelect(index);
        }
      });
    }
  }

  protected override void OnUnbindCell(ListViewCell listCell, int index, object dataForCell) {
    GlobalNavCell nav_cell = listCell as GlobalNavCell;

    // Returns the button, label and icon to a blank state; badge components and registered sources
    // are left in place.
    nav_cell.CellButton.DASEventName = string.Empty;

    nav_cell.CellButton.onClick.RemoveAllListeners();
    nav_cell.CellLabel.gameObject.SetActive(false);
    nav_cell.CellIcon.gameObject.SetActive(false);

    // Only the store badge subscription is undone here.
    GlobalNavStoreBadge storeBadge = nav_cell.CellBadge.GetComponentInChildren<GlobalNavStoreBadge>();
    if(storeBadge != null) {
      storeBadge.OnBadgeCountUpdate -= UpdateBadgeTotalCount;
    }
  }

  /// <summary>
  /// Returns badge data source for given badge type.
  /// </summary>
  /// <param name="badgeType">Badge type.</param>
  private CyvavioBadgeManager.BadgeDataSource BadgeDataSource(string badgeType) {
    switch(badgeType.ToLower()) {
      case BADGE_TYPE_GARAGE : {
        // Reads the local profile each time the closure runs, e.g. 2 new items + 1 new upgrade + 0
        // truck notifications gives 3.
        return () => {
          ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
          // Get num new notifications
          int badge_count = profile.NewItemSet.Count 
                            + profile.NewUpgradeSet.Count + GarageBadgeHelper.GetNumTruckNotifications();

          UpdateBadgeTotalCount(badgeType, badge_count);

          return badge_count;
        };
      }
      case BADGE_TYPE_INBOX: {
        if (_LootStashDataSource == null) {
          _LootStashDataSource = LootStash_DataSource.GetNumLootStashes;
        }
        return () => {
          // Delegates to the shared static count function, then records the result like the garage
          // source.
          int badge_count = _LootStashDataSource();

          UpdateBadgeTotalCount(badgeType, badge_count);

          return badge_count;
        };
      }
      default: {
        break;
      }
    }
    return null;
  }

  /// <summary>
  /// Overwrites this type's entry and sums all entries, e.g. garage 3, inbox 0, store 1 gives 4;
  /// GlobalNavView shows its menu badge when the total is above zero.
  /// </summary>
  private void UpdateBadgeTotalCount(string badgeType, int badgeCount) {
    _BadgeCountMap[badgeType] = badgeCount;
    int total_badge_count = _BadgeCountMap.Values.Sum();
    if(OnBadgeCountUpdate != null) {
      OnBadgeCountUpdate(total_badge_count);
    }
  }
}
