/*
 * Lists the upgrades available to the current garage vehicle and shows how many upgrade slots the
 * equipped ones use. WillTransitionIn sets the vehicle on the weight counter and the data source,
 * refreshes the data, builds one cell per upgrade under the list transform, and shows a
 * no-upgrades message when the list is empty. A profile-update subscription repeats that refresh
 * while the view is shown. Autosave is off while the view is shown; WillTransitionOut turns it
 * back on, requests a save and syncs the profile when logged in.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class sb_GarageVehicleUpgrades_View : View
{
  [SerializeField]
  private OverdriveText _noUpgradesText;
  [SerializeField]
  private Upgrade_WeightCounter _WeightCounter;
  
  // UI Elements
  [SerializeField]
  public RectTransform _UpgradeListRectTransform;
  [SerializeField]
  public GarageVehicleUpgradeInventoryListViewDataSource _UpgradeListDataSource;  
  [SerializeField]
  public GameObject _UpgradeListCellPrefab;

  // local variables
  private byte VehicleID;
  
  protected override void WillTransitionIn()
  {
    VehicleID = GameManager.CurrentGarageVehicle.ModelId;

    _WeightCounter.SetVehicleID(VehicleID);
    UpdateWeightCounter();

    string vehicleStringKey = Cyvavio.Models.Vehicle.GetVehicleStringKey(VehicleID);
    DAS.Event("ui.garage.view_upgrades",vehicleStringKey);
    
    // The data source needs VehicleID before UpdateData, and UpdateData must run before
    // PopulateUpgrades and toggleNoUpgradesText read its item count.
    _UpgradeListDataSource.VehicleID = VehicleID;
    _UpgradeListDataSource.UpdateData();

    PopulateUpgrades();
    toggleNoUpgradesText();

    RegisterCallbacks();
    Cyvavio.ApplicationServices.ProfileService.SendSetAutosaveEnabled(false);
  }

  private void RegisterCallbacks()
  {
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated += ReceivedProfileDataUpdated;
  }

  private void UnregisterCallbacks()
  {
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated -= ReceivedProfileDataUpdated;
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
    
    Cyvavio.ApplicationServices.ProfileService.SendSetAutosaveEnabled(true);
    Cyvavio.ApplicationServices.ProfileService.SendRequestSaveProfile();

    if (Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn())
    {
      Cyvavio.ApplicationServices.AccountService.SyncProfileData(Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().UserId);
    }
  }

  private void PopulateUpgrades()
  {
    // Existing cells are destroyed before new ones are built. Destroy takes effect at the end of
    // the frame, so the old children still exist while the new ones are added.
    foreach(Transform child in _UpgradeListRectTransform)
    {
      Destroy(child.gameObject);
    }
    
    int numUpgrades = _UpgradeListDataSource.GetNumberOfItems();
    for (int i = 0; i < numUpgrades; ++i)
    {
      // Must instantiate prefabs from scripts, otherwise RA assets will not be able to point to it.
      GameObject cellViewObj = Instantiate(_UpgradeListCellPrefab, Vector3.zero, Quaternion.identity) as GameObject;
      // Passing false keeps the prefab's local layout values instead of preserving its world
      // position under the list's RectTransform.
      cellViewObj.transform.SetParent(_UpgradeListRectTransform, false);

      GarageVehicleUpgradeInventoryListViewCell cell = cellViewObj.GetComponent<GarageVehicleUpgradeInventoryListViewCell>();

      // item info from data source
      Cyvavio.DriveEngine.ExternalInterface.ItemShopItem upgradeItem = _UpgradeListDataSource.GetItemAtIndex(i) as Cyvavio.DriveEngine.ExternalInterface.ItemShopItem;
      bool equipped = _UpgradeListDataSource.IsItemEquipped(upgradeItem.itemId);
      bool locked = _UpgradeListDataSource.IsItemLocked(upgradeItem.itemId);
      
      // setup cell
      cell.Setup(upgradeItem, VehicleID, equipped, locked);
      // No card selection handler is set for locked upgrades.
      if (!locked)
      {
        cell.CardView.OnCardSelected = (ItemCard_View card) =>
          {
            OnCardSelected(cell.CardView);
          };
      }
    }
  }
  
  /// <summary>
  /// Clears the upgrade's new mark if its id is in NewUpgradeSet, then opens the card detail modal;
  /// both of the modal's buttons just dismiss it.
  /// </summary>
  private void OnCardSelected(ItemCard_View view)
  {
      if (view.Item != null)
      {
        // This view is inactive, so clicking it will not do anything.
        // Let's show a detals modal instead!

        if (Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().NewUpgradeSet.Contains((int)view.Item.itemId))
        {
          Cyvavio.ApplicationServices.ProfileService.SendUpgradeNoLongerNew(view.Item.itemId);
        }

        sb_CardDetail_Modal itemDetail = NavigationController.PresentModal("carddetail_modal") as sb_CardDetail_Modal;
        itemDetail.Initialize(view.Item, ItemAction.Equip, GameManager.CurrentGarageVehicle.ModelId, true);
        itemDetail.OnCloseButtonPressed += () =>
        {
          NavigationController.DismissModal();
        };
        itemDetail.OnActionButtonPressed += (item, action) =>
        {
          NavigationController.DismissModal();
        };
      }
  }

  private void ReceivedProfileDataUpdated()
  {
    DAS.Info("GarageUpgrades_VC", "ReceivedProfileDataUpdated");
    _UpgradeListDataSource.UpdateData();
    PopulateUpgrades();
    UpdateWeightCounter();
    toggleNoUpgradesText();
  }
  
  /// <summary>
  /// Sums NumSlotsUsed over the vehicle's equipped upgrades, so upgrades using 2 and 1 slots give
  /// 3. A null list counts as 0.
  /// </summary>
  private void UpdateWeightCounter()
  {
    ProfileEquippedAddons.AddonList equippedUpgrades = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(VehicleID);
    uint numSlotsUsed = 0;
    for (int i = 0; equippedUpgrades != null && i < equippedUpgrades.Count; i++)
    {
      var gameupgrade = GameUpgradeGen2.GetUpgrade(equippedUpgrades[i].id);
      numSlotsUsed += gameupgrade.NumSlotsUsed;
    }
    _WeightCounter.UpdateIconCount(numSlotsUsed);
  }

  private void toggleNoUpgradesText() 
  {
    // The message is shown only when the data source has no items.
    if (_UpgradeListDataSource.GetNumberOfItems() < 1)
    {
     _noUpgradesText.gameObject.SetActive(true);
    }
    else
    {
      _noUpgradesText.gameObject.SetActive(false);
    }
  }
}
