/*
 * Runs the garage home screen. On load it logs analytics about the local profile, counting items
 * and upgrades per eligible vehicle, and wires the store and learn buttons. Each time the screen
 * transitions in, Initialize refreshes every vehicle tab, subscribes to its cell selection event
 * and picks which tab to open; UnregisterCallbacks removes those subscriptions. Picking a vehicle
 * stores it in CurrentVehicle, which PrepareForSegue hands to the vehicle detail controller when
 * the detail segue runs. The static sCachedTabIndex, when set, overrides the default tab and is
 * cleared on back navigation.
 */
using System.Collections.Generic;
using UnityEngine;
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Models;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

using DriveEngine = Cyvavio.DriveEngine;
using ApplicationServices = Cyvavio.ApplicationServices;
using Vehicle = Cyvavio.Models.Vehicle;

public class GarageHome_ViewController : ViewController
{
  #region Public Fields

  /// <summary>
  /// When non-null, Initialize opens this tab instead of the computed priority tab. Because it is
  /// static, it is shared by all instances.
  /// </summary>
  public static int? sCachedTabIndex = null;

  public Vehicle CurrentVehicle;

  #endregion

  #region Private Fields

  [SerializeField]
  private OverdriveButton _LearnCarsButton;

  [SerializeField]
  private OverdriveButton _LearnTrucksButton;

  [SerializeField]
  private OverdriveButton _StoreButton;

  [SerializeField]
  private GameObject _LearnCarsPrefab;

  [SerializeField]
  private GameObject _LearnTrucksPrefab;

  [SerializeField]
  public TabController _TabController;

  string _StoreUrl;

  #endregion

  #region Private Methods

  protected override void OnLoad()
  {
    base.OnLoad();        
    var profile = ApplicationServices.ProfileService.GetLocalProfile();
    DAS.Event("ui.garage", "");
    DAS.Event("ui.garage.coins", string.Format("{0}", profile.Coins));

    // Maps each vehicle type to the summed quantity of all inventory items that vehicle may use,
    // and an item counts once for each vehicle in its EligibleVehicles. Example: item X with
    // quantity 2, eligible for vehicles 5 and 7, plus item Y with quantity 3, eligible for 5,
    // gives {5: 5, 7: 2}.
    Dictionary<byte, int> vehicleItemTypeInventoryListCountDict = new Dictionary<byte, int>();

    foreach (var pair in profile.ItemInventoryCountDict)
    {
      var itemType = pair.Key;
      int itemTypeQuantity = pair.Value;

      GameItem item = GameItem.GetItem(itemType);

      for(int i = 0, len = item.EligibleVehicles.Length; i < len; i++)
      {
        var vehicleItemType = item.EligibleVehicles[i];
        
        int addValue = itemTypeQuantity;

        if (vehicleItemTypeInventoryListCountDict.ContainsKey(vehicleItemType))
        {
          addValue += vehicleItemTypeInventoryListCountDict[vehicleItemType];
        }
        vehicleItemTypeInventoryListCountDict[vehicleItemType] = addValue;
      }
    }

    foreach (var pair in vehicleItemTypeInventoryListCountDict)
    {
      string garageKey = Vehicle.GetVehicleStringKey(pair.Key);
      // Sends one analytics event per vehicle that has at least one eligible item, carrying the
      // count as the $data value.
      DAS.Event("ui.garage.vehicle_items_available", garageKey, new Dictionary<string, string>() { { "$data", string.Format("{0}", pair.Value) } });
    }

    {
      // Repeats the same per-vehicle tally for upgrades, reported under a separate event name.
      Dictionary<byte, int> vehicleUpgradeTypeInventoryListCountDict = new Dictionary<byte, int>();

      foreach (var pair in profile.UpgradeInventoryCountDict)
      {
        var upgradeType = pair.Key;
        int itemTypeQuantity = pair.Value;

        GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(upgradeType);

        for (int i = 0, len = upgrade.EligibleVehicles.Length; i < len; i++)
        {
          var vehicleUpgradeType = upgrade.EligibleVehicles[i];

          int addValue = itemTypeQuantity;
          
          if (vehicleUpgradeTypeInventoryListCountDict.ContainsKey(vehicleUpgradeType))
          {
            addValue += vehicleUpgradeTypeInventoryListCountDict[vehicleUpgradeType];
          }
          vehicleUpgradeTypeInventoryListCountDict[vehicleUpgradeType] = addValue;
        }
      }

      foreach (var pair in vehicleUpgradeTypeInventoryListCountDict)
      {
        string garageKey = Vehicle.GetVehicleStringKey(pair.Key);
        DAS.Event("ui.garage.vehicle_upgrades_available", garageKey, new Dictionary<string, string>() { { "$data", string.Format("{0}", pair.Value) } });
      }
      // _StoreUrl is read only by the store button, when the in-app store is not shown.
      _StoreUrl = "http://shop.example/cars";
      // Add button listeners
      AddOnClickListeners();
    }
  }

  protected override void DidTransitionIn()
  {
    base.DidTransitionIn();
    
    NavigationController.NavigationBar.BackButtonHidden = false;
    
    // Re-running Initialize on every transition in refreshes each tab's vehicle list and
    // re-subscribes its selection handler.
    Initialize();
  }
  
  protected override void UnregisterCallbacks()
  {
    // Mirrors the subscription made in Initialize for every tab, so handlers do not pile up across
    // repeated Initialize calls.
    for (int i = 0; i < _TabController.TabContents.Count; ++i)
    {
      GarageHome_TabContent tabContent = (GarageHome_TabContent)_TabController.TabContents[i];
      tabContent.CellBinding.DidSelectVehicleCell -= ReceivedDidSelectVehicleCell;
    }
  }

  public override void NavigationControllerBackPressed(NavigationController navigationController)
  {
    // Clearing the cached tab means the next visit opens the priority tab again.
    sCachedTabIndex = null;
    ViewPop();
  }

  public override void PrepareForSegue(NavigationSegue segue)
  {
    base.PrepareForSegue(segue);

    if (segue.DestinationViewController is GarageVehicleDetail_ViewController)
    {
      GarageVehicleDetail_ViewController garageVehicleDetail = segue.DestinationViewController as GarageVehicleDetail_ViewController;
      garageVehicleDetail.Vehicle = CurrentVehicle;
    }
  }

  [DevButton]
  void TransitionToItemShop()
  {
    PerformSegueWithIdentifier("ItemShop_Push");
  }

  private void AddOnClickListeners()
  {
    _StoreButton.onClick.AddListener(() => {
      // ShouldShowStore picks between the in-app store, opened on the expansion cars category, and
      // the external store page in _StoreUrl.
      bool isInternal = Cyvavio.ApplicationServices.StoreService.ShouldShowStore();
      if (isInternal)
      {
        var regionInfo = Cyvavio.ApplicationServices.GetCurrentLocale();
        var locale = regionInfo.Locale;
        DAS.EventWithFunnelIdAsGroup("app.store.enter", "GarageHome_ViewController");
        DAS.EventWithFunnelIdAsGroup("app.store.enter.geo_error", locale);
        Cyvavio.ApplicationServices.StoreService.VisitStore();
        Cyvavio.ApplicationServices.StoreService.ShowSpecificTab = true;
        Cyvavio.ApplicationServices.StoreService.StartingStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryExpansionCars;
        _PushViewControllerWithPrefabName("Store_Storyboard_OD");
      }
      else
      {
        Application.OpenURL(_StoreUrl);
      }
    });
    
    _LearnCarsButton.onClick.AddListener(() => {
      // The modal is created from the prefab on each click. It is presented only if the prefab's
      // root carries a ViewController component.
      GameObject learnCarsModalGameObject = Instantiate<GameObject>(_LearnCarsPrefab);
      ViewController viewController = learnCarsModalGameObject.GetComponent<ViewController>();
      if (viewController != null)
      {
        PresentModalViewController(viewController);
      }
    });
    
    _LearnTrucksButton.onClick.AddListener(() => {
      GameObject learnCarsModalGameObject = Instantiate<GameObject>(_LearnTrucksPrefab);
      ViewController viewController = learnCarsModalGameObject.GetComponent<ViewController>();
      if (viewController != null)
      {
        PresentModalViewController(viewController);
      }
    });
  }

  private void ViewPop()
  {
    PerformSegueWithIdentifier("Pop");
  }
  
  private void ReceivedDidSelectVehicleCell(Vehicle vehicle, int index)
  {
    GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Selectsmall);

    // The vehicle is saved before the segue because PrepareForSegue reads CurrentVehicle. Its
    // model id is also published through TruckPowerPointComponent's static field.
    CurrentVehicle = vehicle;
    TruckPowerPointComponent.sVehicleID = vehicle.ModelId;
    VehicleDetailPush();
  }

  private void Initialize()
  {
    // priorityTabIndex defaults to the first tab and becomes the index of the CarsDrivenBefore tab
    // when one exists. If several exist, the last one wins.
    int priorityTabIndex = 0;
    int lowestAvailableTabIndex = int.MaxValue;

    for (int i = 0; i < _TabController.TabContents.Count; ++i)
    {
      GarageHome_TabContent tabContent = (GarageHome_TabContent)_TabController.TabContents[i];

      tabContent.ListView.RefreshData();

      tabContent.CellBinding.DidSelectVehicleCell += ReceivedDidSelectVehicleCell;

      // Each tab's content is hidden here, before the final SwitchTab call.
      tabContent.gameObject.SetActive(false);

      var vehicleDataSource = (GarageVehicleDataSource)tabContent.ListView.DataSource;
      vehicleDataSource.UpdateData();

      // Tab button visibility depends on the data source kind. The DriveCars tab appears only when
      // UpdateData set DriveCarsEnabled; the overdrive car, truck and driven-before tabs always
      // appear; any other kind leaves the tab button as it was.
      switch(vehicleDataSource.VehilcleTypeToShow)
      {
      case GarageVehicleDataSource.VehicleTypes.DriveCars:
        _TabController.Tabs[i].gameObject.SetActive(vehicleDataSource.DriveCarsEnabled);
        if (vehicleDataSource.DriveCarsEnabled)
        {
          if (i < lowestAvailableTabIndex)
          {
            lowestAvailableTabIndex = i;
          }
        }
        break;
      case GarageVehicleDataSource.VehicleTypes.OverDriveCars:
        _TabController.Tabs[i].gameObject.SetActive(true);
        if (i < lowestAvailableTabIndex)
        {
          lowestAvailableTabIndex = i;
        }
        break;
      case GarageVehicleDataSource.VehicleTypes.OverdriveTrucks:
        _TabController.Tabs[i].gameObject.SetActive(true);
        if (i < lowestAvailableTabIndex)
        {
          lowestAvailableTabIndex = i;
        }
        break;
      case GarageVehicleDataSource.VehicleTypes.CarsDrivenBefore:
        _TabController.Tabs[i].gameObject.SetActive(true);
        priorityTabIndex = i;
        break;
      default:
        break;
      }
    }

    // A cached index takes precedence over the priority tab. With no cache and no CarsDrivenBefore
    // tab, tab 0 opens.
    if (sCachedTabIndex != null)
    {
      _TabController.SwitchTab(sCachedTabIndex.Value);
    }
    else
    {
      _TabController.SwitchTab(priorityTabIndex);
    }
  }

  private void VehicleDetailPush()
  {
    PerformSegueWithIdentifier("VehicleDetail_Push");
  }

  private void DailySpecialsPush()
  {
    PerformSegueWithIdentifier("DailySpecials_Push");
  }

  #endregion
}
