/*
 * Garage detail screen for one vehicle. On transition in, it picks the car or truck view from the
 * vehicle's class and fills it from the local profile, the store service and, inside vehicle
 * select, the lobby vehicle pool. Cars get equipped item and upgrade summaries, charge status,
 * badge sources, and buttons that segue to items, upgrades or the store; PrepareForSegue hands the
 * vehicle on. Trucks get one tile per equipped item, placed in its bay. A tile click opens an
 * upgrade modal, and when that modal disables, the tiles are refreshed in place.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvavio;
using Cyvavio.Bridge;
using Cyvavio.Models;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.EmotionService;
using MG;
using System;
using Cyvavio.Core.Utilities;

public class GarageVehicleDetail_ViewController : ViewController {

  /// <summary>
  /// Both views are assigned in the editor; PopulateVehicleData shows one and hides the other.
  /// </summary>
  [SerializeField]
  private GarageVehicleDetailView_Cars _CarView;
  [SerializeField]
  private GarageVehicleDetailView_Trucks _TruckView;

  // string of car's name please
  private string _VehicleName;
  private ProfileData _Profile;

  /// <summary>
  /// The view for the current vehicle's class, set in PopulateVehicleData. UnregisterCallbacks, the
  /// truck methods and UpdateConnectionUI cast it to the concrete type that class implies.
  /// </summary>
  private GarageVehicleDetailView _ActiveView;

  // a mapping of style to actual in-game element
  private Dictionary<uint, GameObject> _StyleToTruckElementGameObjDictionary = new Dictionary<uint, GameObject>();

  /// <summary>
  /// Set only when the truck display is filled. It is read for the points voice line and handed to
  /// the upgrade modal. For a car it keeps its previous value, which starts at 0.
  /// </summary>
  private uint _PointsAvailable;

  /// <summary>
  /// When true, back pops the enclosing navigation controller instead of running the default back
  /// handling.
  /// </summary>
  public bool PopBackToHome = false;

  /// <summary>
  /// May be set before the screen transitions in; if it is left null, WillTransitionIn falls back
  /// to GameManager.CurrentGarageVehicle. PopulateVehicleData may replace it with the pooled entry.
  /// </summary>
  public Vehicle Vehicle;

  /// <summary>
  /// Copied from Vehicle.ModelId in PopulateVehicleData. The badge delegates read this field when
  /// they are called, not when they are registered.
  /// </summary>
  public byte VehicleModelID;

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();

    // assign view to pass it to custom data
    _Profile = ApplicationServices.ProfileService.GetLocalProfile();

    // Made anew from its node (gone back to from its store), the detail shows the car it showed.
    if (Vehicle == null)
    {
      Vehicle = GameManager.CurrentGarageVehicle;
    }

    // With no vehicle from either source, nothing is filled and the views keep their previous
    // state. The voice line must come after PopulateVehicleData, because the truck pass there sets
    // the points it checks.
    if (Vehicle != null)
    {
      // Populate the data for the body
      PopulateVehicleData();

  	  // Play any voice lines associated with this car
      PlayPointsAvailableAudio(_PointsAvailable, Vehicle.VehicleClass);
    }
  }

  protected override void DidTransitionIn()
  {
    base.DidTransitionIn();

    // Shows the back button while this screen is on top.
    NavigationController.NavigationBar.BackButtonHidden = false;
  }

  protected override void WillTransitionOut()
  {
    base.WillTransitionOut();

    // Removes the two badge sources that the car branch of PopulateVehicleData registers.
    CyvavioBadgeManager.UnregisterBadgeSource("GarageUpgrade");
    CyvavioBadgeManager.UnregisterBadgeSource("GarageItem");
  }

  public override void NavigationControllerBackPressed(NavigationController navigationController)
  {
    // Three routes. With PopBackToHome, the outer navigation controller pops with a 0.3 s fade.
    // Inside the vehicle select storyboard, the outer back button is shown again before the same
    // pop. Otherwise the base class handles back.
    if (PopBackToHome)
    {
      //pop back to garage home
      NavigationController.NavigationController.PopViewController(SegueAnimationTransition.AnimationType.Fade, 0.3f);
    }
    else if (Storyboard is Garage_VehicleSelect_Storyboard)
    {
      NavigationController.NavigationController.NavigationBar.BackButtonHidden = false;
      NavigationController.NavigationController.PopViewController(SegueAnimationTransition.AnimationType.Fade, 0.3f);
    }
    else
    {
      base.NavigationControllerBackPressed(navigationController);
    }
  }

  public override void PrepareForSegue(NavigationSegue segue)
  {
    base.PrepareForSegue(segue);
    // Each push segue hands the current vehicle to its destination, and popping to garage home
    // makes it that screen's current vehicle. Any other identifier or destination type is left to
    // the base class.
    switch (segue.Identifier)
    {
      case "Items_Push":
      {
        if (segue.DestinationViewController is GarageItems_ViewController)
        {
          GarageItems_ViewController x = segue.DestinationViewController as GarageItems_ViewController;
          x.Vehicle = Vehicle;
        }
        break;
      }
      case "Upgrades_Push":
      {
        if (segue.DestinationViewController is GarageUpgrades_ViewController)
        {
          GarageUpgrades_ViewController x = segue.DestinationViewController as GarageUpgrades_ViewController;
          x.Vehicle = Vehicle;
        }
        break;
      }
      case "Pop":
      {
        if (segue.DestinationViewController is GarageHome_ViewController)
        {
          GarageHome_ViewController x = segue.DestinationViewController as GarageHome_ViewController;
          x.CurrentVehicle = Vehicle;
        }
        break;
      }
      default:
        break;
    }
  }

  protected override void UnregisterCallbacks()
  {
    base.UnregisterCallbacks();

    // For a car, this relies on PopulateVehicleData having set _ActiveView to the car view. Trucks
    // have no store listener to clear.
    if (Vehicle != null)
    {
      switch (Vehicle.VehicleClass)
      {
      case VehicleClass.Car:
        GarageVehicleDetailView_Cars carView = (GarageVehicleDetailView_Cars)_ActiveView;
        carView.StoreButton.onClick.RemoveAllListeners();
        break;
      case VehicleClass.Truck:
        break;
      default:
        // unsupported vehicle type??
        break;
      }
    }
  }

  public void PopulateVehicleData()
  {
    // The view is picked with the data, so a vehicle handed in once the screen is in (Home's
    // garage detail link) shows in its view too. Any other class leaves the active view unset, and
    // the rest of this method would then fail when it reads it.
    switch (Vehicle.VehicleClass)
    {
    case VehicleClass.Car:
      _ActiveView = _CarView;
      break;
    case VehicleClass.Truck:
      _ActiveView = _TruckView;
      break;
    default:
      // unsupported vehicle type??
      break;
    }

    // Exactly one view is active for a car or a truck; for any other class, both are hidden.
    _TruckView.gameObject.SetActive(Vehicle.VehicleClass == VehicleClass.Truck);
    _CarView.gameObject.SetActive(Vehicle.VehicleClass == VehicleClass.Car);

    // Stays 0 outside vehicle select.
    ulong vehicleID = 0;

    VehicleModelID = Vehicle.ModelId;

    string modelName = Cyvavio.Models.Vehicle.GetVehicleStringKey(VehicleModelID);

    // Together these decide the store shortcut below: it shows only when the store is shown at all
    // and the model is in the catalog.
    bool shouldShowStore = ApplicationServices.StoreService.ShouldShowStore();
    bool inCatalog = ApplicationServices.StoreService.IsVehicleInCatalog(VehicleModelID);

    List<Vehicle> nearbyVehicles = new List<Vehicle>();

    // Inside vehicle select, Vehicle is replaced by the pool's entry for the storyboard's ID when
    // the pool holds it (a placeholder the list shows is not in the pool), and the nearby list
    // holds every pooled vehicle of the same model.
    if (Storyboard is Garage_VehicleSelect_Storyboard)
    {
      Garage_VehicleSelect_Storyboard storyboard = (Garage_VehicleSelect_Storyboard)Storyboard;
      LobbyVehicleDataSource dataSource = storyboard.VehicleDataSource;
      vehicleID = storyboard.VehicleId;
      Vehicle pooledVehicle;
      if (dataSource.VehiclePool.TryGetVehicle(vehicleID, out pooledVehicle))
      {
        Vehicle = pooledVehicle;
      }
      nearbyVehicles = dataSource.VehiclePool.VehiclesForModelId(Vehicle.ModelId);
    }
    // Stored so that a later re-creation of this screen falls back to the same, possibly pooled,
    // vehicle.
    GameManager.CurrentGarageVehicle = Vehicle;

    switch (Vehicle.VehicleClass)
    {
    case VehicleClass.Car:
      GarageVehicleDetailView_Cars detailView = (GarageVehicleDetailView_Cars)_ActiveView;

      // Populate the rest of the view manually. This will need to be extracted to pass in a custom object later.
      detailView.NickName.text = Vehicle.Name;
      // Outside vehicle select the list is empty, giving "x0". With three pooled vehicles of this
      // model it reads "x3", and the button below shows because it needs at least two.
      detailView.NearbyVehicleCount.text = "x" + nearbyVehicles.Count;

      detailView.NearbyVehicleButton.SetActive(nearbyVehicles.Count > 1);

      UpdateConnectionUI();

      detailView.NearbyVehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(Vehicle.ModelId, VehicleImageType.Right, VehicleImageSize.Large));

      // The items text reads as the count followed by the label. During the driving tutorial, or
      // with no list, it reads 0 and the image is hidden; otherwise the first equipped item's
      // image is shown.
      ProfileEquippedAddons.AddonList currentEquippedItemsList = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForVehicle(VehicleModelID);

      if (currentEquippedItemsList != null && SceneDirector.Instance.OnboardingDirector.CurrentPhase != OnboardingDirector.OnboardingPhase.DrivingTutorial)
      {
        ProfileEquippedAddons.AddonList currentEquippedItemsCollection = currentEquippedItemsList;
        detailView.EquippedItemsText.text = String.Format("{0} {1}", currentEquippedItemsCollection.Count, Localization.Get("garage.carDetail.numberEquipped"));

        if (currentEquippedItemsCollection.Count > 0)
        {
          GameItem item = GameItem.GetItem(currentEquippedItemsCollection.First().id);

          if (item != null)
          {
            detailView.PrimaryItemImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(item, ItemImageSize.Medium));

            detailView.PrimaryItemImage.gameObject.SetActive(true);
          }

          // In the shooting tutorial, a non-empty list always reads as 1, whatever its real count.
          if (SceneDirector.Instance.OnboardingDirector.CurrentPhase == OnboardingDirector.OnboardingPhase.ShootingTutorial)
          {
            detailView.EquippedItemsText.text = String.Format("{0} {1}", 1, Localization.Get("garage.carDetail.numberEquipped"));
          }
        }
        else
        {
          detailView.PrimaryItemImage.gameObject.SetActive(false);
        }
      }
      else
      {
        detailView.PrimaryItemImage.gameObject.SetActive(false);

        detailView.EquippedItemsText.text = String.Format("{0} {1}", 0, Localization.Get("garage.carDetail.numberEquipped"));
      }

      ProfileEquippedAddons.AddonList equippedUpgradeslist = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(VehicleModelID);

      // Upgrades follow the same pattern, but they read 0 with no image while the onboarding
      // garage data block is on. The first upgrade's image key is built from its effect name.
      if (equippedUpgradeslist != null && !SceneDirector.Instance.OnboardingDirector.GarageDataBlock)
      {
        ProfileEquippedAddons.AddonList equipedUpgradesCollection = equippedUpgradeslist;
        detailView.EquippedUpgradesText.text = String.Format("{0} {1}", equipedUpgradesCollection.Count, Localization.Get("garage.carDetail.numberEquipped"));

        if (equipedUpgradesCollection.Count > 0)
        {
          GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade((ushort)equipedUpgradesCollection.First().id);

          if (upgrade != null)
          {
            detailView.PrimaryUpgradeImage.SetSpriteFromKey("UpgradeImages/ui_icon_" + upgrade.EffectName);

            detailView.PrimaryUpgradeImage.gameObject.SetActive(true);
          }
        }
        else
        {
          detailView.PrimaryUpgradeImage.gameObject.SetActive(false);
        }
      }
      else
      {
        detailView.PrimaryUpgradeImage.gameObject.SetActive(false);

        detailView.EquippedUpgradesText.text = String.Format("{0} {1}", 0, Localization.Get("garage.carDetail.numberEquipped"));
      }

      // Badges are counted on demand. The delegates capture this controller, so they use
      // VehicleModelID as it is when the badge is read. Both sources are removed in
      // WillTransitionOut.
      CyvavioBadgeManager.RegisterBadgeSource("GarageUpgrade", delegate()
      {
        return GarageBadgeHelper.GetNumNewUpgradesForVehicle(VehicleModelID);
      });

      CyvavioBadgeManager.RegisterBadgeSource("GarageItem", delegate()
      {
        return GarageBadgeHelper.GetNumNewItemsForVehicle(VehicleModelID);
      });

      // Each button performs the segue that PrepareForSegue fills with this vehicle.
      detailView.ItemsButton.onClick.AddListener(ItemsPush);
      detailView.UpgradesButton.onClick.AddListener(UpgradesPush);

      // Disable store shortcut if this car is already purchased.
      detailView.StoreButton.gameObject.SetActive(shouldShowStore && inCatalog);
      // Joined where it is shown (a car handed in after the transition in, as Home's garage detail
      // link does, shows it too), once, and removed in UnregisterCallbacks.
      detailView.StoreButton.onClick.RemoveListener(OnStoreButtonClicked);
      detailView.StoreButton.onClick.AddListener(OnStoreButtonClicked);

      // Logs the model string key of the car being viewed.
      DAS.Event("ui.garage.vehicle", modelName);
      break;
    // Trucks build their bay tiles here; reload false instantiates one tile per equipped item.
    case VehicleClass.Truck:
      // populate truck upgrades
      UpdateTruckItemDisplay(false);
      break;
    default:
      // unsupported vehicle type??
      break;
    }

    // The XP button shows only when dev features are enabled. It grants 500 XP to this model
    // through the console command, whose arguments are the model key, a space and 500.
    _ActiveView.AddXPButton.gameObject.SetActive(DriveEngineContext.sInstance.AreDevFeaturesEnabled());
    _ActiveView.AddXPButton.onClick.AddListener(() => {
      DAS.Info("ProfileGiveXP." + modelName, "500");
      ConsoleVarMenu.CallConsoleFunction("ProfileGiveXP", String.Format("{0} {1}", modelName, 500));

      // For now, delay a bit before retrieving the vehicle level.
      StartCoroutine(UpdateVehicleLevel());
    });

    // Image and logo keys come from the model ID, so the pooled replacement chosen above is what
    // is drawn.
    _ActiveView.VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(Vehicle.ModelId, VehicleImageType.Right, VehicleImageSize.Large));

    _ActiveView.VehicleLogoImage.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(Vehicle.ModelId));

    _ActiveView.VehicleLevelView.SetVehicleLevel(_Profile, VehicleModelID);
  }

  /// <summary>
  /// Called only for cars. Charging or full shows green, any other battery state shows yellow, and
  /// no vehicle shows red with the not-found text.
  /// </summary>
  private void UpdateConnectionUI()
  {
    GarageVehicleDetailView_Cars detailView = (GarageVehicleDetailView_Cars)_ActiveView;

    if (Vehicle != null)
    {
      switch (Vehicle.BatteryState)
      {
        case BatteryState.OnCharger:
          detailView.ConnectStatus.text = Localization.Get("garage.carDetail.carState.charging");
          detailView.ConnectStatus.color = Color.green;
          detailView.ConnectImage.color = Color.green;
          break;
        case BatteryState.Full:
          detailView.ConnectStatus.text = Localization.Get("garage.carDetail.carState.fullyCharged");
          detailView.ConnectStatus.color = Color.green;
          detailView.ConnectImage.color = Color.green;
          break;
        default:
          detailView.ConnectStatus.text = Localization.Get("garage.carDetail.carState.offCharger");
          detailView.ConnectStatus.color = Color.yellow;
          detailView.ConnectImage.color = Color.yellow;
          break;
      }
    }
    else
    {
      detailView.ConnectStatus.text = Localization.Get("garage.carDetail.carState.notFound");
      detailView.ConnectStatus.color = Color.red;
      detailView.ConnectImage.color = Color.red;
    }
  }

  private IEnumerator UpdateVehicleLevel()
  {
    // Waits 0.1 s after the XP grant before reading the level from the profile again.
    yield return new WaitForSeconds(0.1f);

    _ActiveView.VehicleLevelView.SetVehicleLevel(_Profile, VehicleModelID);
  }

  /// <summary>
  /// With reload false, each equipped item gets a new tile from the template, recorded under its
  /// AddOnStyle. With reload true, the tile recorded for that style is reused, reparented and
  /// refreshed. Tiles go to the top, bottom or special bay by the item's bay type; any other bay
  /// type leaves the tile where it is.
  /// </summary>
  private void UpdateTruckItemDisplay(bool reload)
  {
    GarageVehicleDetailView_Trucks truckView = (GarageVehicleDetailView_Trucks)_ActiveView;

    // populate truck upgrades
    ProfileEquippedAddons.AddonList upgradelist = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForVehicle(VehicleModelID);

    // With no item list, nothing is built and the points texts keep their previous values.
    if (upgradelist != null)
    {
      uint pointsEarned = 0;

      foreach (ProfileEquippedAddons.Addon upgradeAddOn in upgradelist)
      {
        // assume that the ID corresponds to the ID in the JSON file
        // get gameUpgrade from given ID
        GameItem upgrade = GameItem.GetItem(upgradeAddOn.id);

        // IDs with no matching item are skipped.
        if (upgrade != null)
        {
          GameObject TruckUpgradeElementGameObject = null;

          if (reload)
          {
            // we are reloading, we want to destroy the currents and reinstantiate the hover at the proper stage
            // find the template with the same style

            TruckUpgradeElementGameObject = _StyleToTruckElementGameObjDictionary[upgrade.AddOnStyle];
          }
          else
          {
            TruckUpgradeElementGameObject = Instantiate(truckView.ItemElementTemplatePrefab);
            _StyleToTruckElementGameObjDictionary.Add(upgrade.AddOnStyle, TruckUpgradeElementGameObject);
          }

          GarageVehicleDetail_TruckItemElement truckItemElement = TruckUpgradeElementGameObject.GetComponent<GarageVehicleDetail_TruckItemElement>();

          // place it into the right parent element
          if (upgrade.BayType == GameItem.ATTACK_BAY_TYPE)
          {
            // top
            TruckUpgradeElementGameObject.transform.SetParent(truckView.TopBayRootGameObj.transform);
          }
          else if (upgrade.BayType == GameItem.SUPPORT_BAY_TYPE)
          {
            // bottom
            TruckUpgradeElementGameObject.transform.SetParent(truckView.BottomBayRootGameObj.transform);
          }
          else if (upgrade.BayType == GameItem.SPECIAL_ABILITY_TYPE)
          {
            // special
            TruckUpgradeElementGameObject.transform.SetParent(truckView.SpecialBayRootGameObj.transform);
          }

          // Resets the scale after reparenting, so the tile keeps unit scale under the bay's
          // transform.
          TruckUpgradeElementGameObject.transform.localScale = Vector3.one;

          truckItemElement.ItemImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(upgrade, ItemImageSize.Medium));

          // A level-2 item with three progress images lights images 0 and 1 and hides image 2.
          for (int i = 0; i < truckItemElement.ProgressImages.Length; i++)
          {
            truckItemElement.ProgressImages[i].gameObject.SetActive(upgrade.Level > i);
          }

          pointsEarned += (uint)(upgrade.Level - 1);

          // Wired last, so a click forwards this item to TruckItemElementOnClick.
          truckItemElement.ParentViewController = this;
          truckItemElement.MyItem = upgrade;
        }
      }

      // update points available
      _PointsAvailable = ApplicationServices.ProfileService.GetLocalProfile().GetPointsAvailable(Vehicle.ModelId);

      // The notification icon shows when any new add-ons exist for this model.
      truckView.NotificationIconImage.gameObject.SetActive(GarageBadgeHelper.GetNumNewAddonsForVehicle(Vehicle.ModelId) > 0);
      truckView.PointsAvailableText.text = _PointsAvailable.ToString();
      truckView.PointsAvailableTitleText.text = Localization.Get("garageVehicleDetail.pointsAvailable");
    }
  }

  // Play audio for player's available points
  private void PlayPointsAvailableAudio(uint pointsAvailable, VehicleClass vehicleClass)
  {
    // Nothing plays for zero points. Only trucks map to an event, so for cars the event stays
    // InvalidEvent and nothing is posted.
    if (pointsAvailable > 0)
    {
      PublicAddressEmotionEvent pointsAvailableEmotionEvent = PublicAddressEmotionEvent.InvalidEvent;

      switch (vehicleClass)
      {
        case VehicleClass.Truck:
          pointsAvailableEmotionEvent = PublicAddressEmotionEvent.Garage_PointsAvailable_Truck;
          break;
        default:
          // unsupported vehicle type
          break;
      }

      if (pointsAvailableEmotionEvent != PublicAddressEmotionEvent.InvalidEvent)
      {
        ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(pointsAvailableEmotionEvent, false);
      }
    }
  }

  //load into items scene
  private void ItemsPush()
  {
    PerformSegueWithIdentifier("Items_Push");
  }

  //load into upgrade scene
  private void UpgradesPush()
  {
    PerformSegueWithIdentifier("Upgrades_Push");
  }

  // go to store
  private void OnStoreButtonClicked()
  {
    // The locale string is sent as the value of the geo event below.
    var currentLocale = ApplicationServices.GetCurrentLocale();
    string countryName = currentLocale.Locale;

    // send DAS events so we can track how often, and when, this happens
    DAS.EventWithFunnelIdAsGroup("app.store.enter", "GarageVehicleDetail_ViewController");
    DAS.EventWithFunnelIdAsGroup("app.store.enter.geo_error", countryName);

    ApplicationServices.StoreService.VisitStore();

    // These flags are set before the push, so the store opens on the expansion cars tab, focused
    // on this model.
    ApplicationServices.StoreService.ShowSpecificTab = true;
    ApplicationServices.StoreService.StartingStoreCategory = StoreCategory.StoreCategoryExpansionCars;
    ApplicationServices.StoreService.ShowSpecificVehicle = true;
    ApplicationServices.StoreService.StartingVehicleId = Vehicle.ModelId;
    _PushViewControllerWithPrefabName("Store_Storyboard_OD");
  }

  public void TruckItemElementOnClick(GameItem truckItemElement)
  {
    GarageVehicleDetailView_Trucks truckView = (GarageVehicleDetailView_Trucks)_ActiveView;
    // A new modal is made on every click. Its item, points and model are set before it is
    // presented, and its description is filled after.
    GameObject TruckUpgradeModal = Instantiate(truckView.GarageVehicleUpgradeModalPrefab);

    GarageVehicleUpgradeViewController garageVehicleUpgradeViewController = TruckUpgradeModal.GetComponent<GarageVehicleUpgradeViewController>();
    garageVehicleUpgradeViewController.MyItem = truckItemElement;
    garageVehicleUpgradeViewController.PointsAvailable = _PointsAvailable;
    garageVehicleUpgradeViewController.VehicleModelID = VehicleModelID;
    // The handler removes itself when the modal disables, so each modal triggers one refresh.
    garageVehicleUpgradeViewController.OnDisabledEvent += OnTruckUpgradeModalClosed;

    PresentModalViewController(garageVehicleUpgradeViewController);

    // tell view to populate with description
    garageVehicleUpgradeViewController.UpdateItemDescriptionScreen();
  }

  private void OnTruckUpgradeModalClosed(ViewController vc)
  {
    // Unsubscribes first so this modal cannot call back again. The reload then refreshes the
    // existing tiles in place, with points and levels that may have changed.
    vc.OnDisabledEvent -= OnTruckUpgradeModalClosed;

    // reload the truck item display, but this time reuse the prefab instances
    UpdateTruckItemDisplay(true);
  }
}
