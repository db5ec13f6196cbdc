/*
 * Lists the items equipped on one vehicle type, each with its equipped count, and returns an item
 * to the general inventory when its cell is pressed. The list is rebuilt from the profile on
 * Start, on every later enable, when VehicleTypeId changes after Start, and on each local profile
 * update while enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using static Cyvavio.ApplicationServices;
using Cyvavio;

public class VehicleItemInventoryListController : MainThreadBehaviour, QualeLia.QualeLiaViewDataSource
{
  public QualeLia.QualeLiaView m_ListView;
  public QualeLia.QualeLiaViewCell m_CellPrefab;
  public byte m_VehicleTypeId = 0;
  private List<GameItem> SortedItems = null;

  public byte VehicleTypeId
  {
    get
    {
      return m_VehicleTypeId;
    }

    set
    {
      m_VehicleTypeId = value;
      // Before Start the list is null, so an early id is only stored and Start builds the list for
      // it.
      if (SortedItems != null)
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
    SortedItems = new List<GameItem>();
    // Set before the first ReloadData so the view can ask this object for its row count and cells.
    m_ListView.dataSource = this;

    SetupMetaData();
    m_ListView.ReloadData();

    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated += ReceiveProfileUpdateEvent;
  }

  void OnEnable()
  {
    // Start does the first subscribe; later enables restore it and catch up on missed updates.
    if (SortedItems != null)
    {
      Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated += ReceiveProfileUpdateEvent;
      SetupMetaData();
      m_ListView.ReloadData();
    }
  }

  void OnDisable()
  {
    // Pairs with the subscription in Start or OnEnable, so a disabled list no longer rebuilds.
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated -= ReceiveProfileUpdateEvent;
  }

  void ReceiveProfileUpdateEvent()
  {
    SetupMetaData();
    m_ListView.ReloadData();
  }

  void SetupMetaData()
  {
    SortedItems.Clear();
    // This is the vehicle type's item catalog; when it is null, the list stays empty.
    Dictionary<uint, GameItem> specificItemContainers = GameItem.GetGameItemsForVehicleType(VehicleTypeId);
    if (specificItemContainers != null)
    {
      ProfileEquippedAddons.AddonList specialItems = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForVehicle(VehicleTypeId);
      if (specialItems != null)
      {
        foreach (ProfileEquippedAddons.Addon addOnItem in specialItems)
        {
          GameItem matchedItem = null;
          // Keeps the equipped list's order and drops equipped ids missing from this vehicle's
          // catalog, logging each one.
          if (specificItemContainers.TryGetValue(addOnItem.id, out matchedItem))
          {
            SortedItems.Add(matchedItem);
          }
          else
          {
            DAS.Debug("VehicleItemInventoryListController", "ItemId: " + addOnItem.id + " doesn't exist in GameItemDict()");
          }
        }
      }
    }
  }


  #region QualeLiaViewDataSource methods
  public int GetNumberOfRowsForListView(QualeLia.QualeLiaView listView)
  {
    return SortedItems.Count;
  }

  public QualeLia.QualeLiaViewCell GetCellForRowInListView(QualeLia.QualeLiaView listView, int row)
  {
    SelectableItemUpgradeListCell currentItemCell = GameObject.Instantiate(m_CellPrefab) as SelectableItemUpgradeListCell;

    GameItem currentItem = SortedItems[row];
    string itemName = currentItem.ItemName;
    uint itemType = currentItem.ItemType;
    // The count is read live from the profile's equipped list, not from the cached item.
    int itemCount = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForVehicle(VehicleTypeId).Find(itemType).count;
    currentItemCell.Title = itemCount + "x " + itemName;
    currentItemCell.SetThumbnailImage(currentItem.ImageName);

    currentItemCell.CellButton.onClick.AddListener(() =>
    {
      Debug.Log("Vehilce: " + VehicleTypeId + " - Remove Item: " + currentItem.ItemName);
      // Adds the item back to the general inventory before removing it from the vehicle; the
      // handler itself does not reload the list.
      Cyvavio.ApplicationServices.ProfileService.AddItemToInventory(itemType);
      Cyvavio.ApplicationServices.ProfileService.RemoveItemFromVehicleInventory(VehicleTypeId, itemType);
    });

    return currentItemCell;
  }

  #endregion  // QualeLiaViewDataSource methods
}
