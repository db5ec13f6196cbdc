/*
 * Shows the current garage truck's equipped add-ons as tiles placed in front, rear and special bay
 * containers, each with level pips, together with the vehicle's upgrade points. On entry it builds
 * one tile per equipped item from a template and stores it by AddOnStyle. Clicking a tile opens
 * the upgrade modal with that item, the points and the vehicle id. When the modal leaves, the same
 * tiles are refreshed from the profile. Upgraded or reset items keep their AddOnStyle, so each
 * still maps to its tile.
 */
using System.Collections.Generic;
using UnityEngine;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;

public class sb_GarageVehicleDetailsTruck_ViewController : sb_GarageVehicleDetails_ViewController {

  [SerializeField]
  private GameObject _FrontBayRootGameObj;
  [SerializeField]
  private GameObject _RearBayRootGameObj;
  [SerializeField]
  private GameObject _SpecialBayRootGameObj;
  [SerializeField]
  private GameObject _ItemElementTemplatePrefab;

  [SerializeField]
  private OverdriveImage _NotificationIconImage;

  [SerializeField]
  private OverdriveText _PointsAvailableTitleText;

  [SerializeField]
  private OverdriveText _PointsAvailableText;

  private uint _PointsAvailable;

  /// <summary>
  /// Holds one tile per AddOnStyle. Add throws if two equipped items share a style, and a reload
  /// lookup throws if a style was not present on the first build.
  /// </summary>
  private Dictionary<uint, GameObject> _StyleToTruckElementGameObjDictionary = new Dictionary<uint, GameObject>();

  protected override void WillTransitionIn() {
    _DASEventClassName = "GarageVehicleDetailsTruck_ViewController";
    _VehicleModelID = GameManager.CurrentGarageVehicle.ModelId;
    _Profile = ApplicationServices.ProfileService.GetLocalProfile();
    PopulateVehicleData();
    // The points are read inside UpdateTruckItemDisplay, so the audio check has to come after it.
    UpdateTruckItemDisplay(false);

    PlayPointsAvailableAudio(_PointsAvailable, GameManager.CurrentGarageVehicle.VehicleClass);
  }

  private void UpdateTruckItemDisplay(bool reload) {
    var equippedItems = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForVehicle(_VehicleModelID);

    if (equippedItems != null) {
      uint totalLevels = 0;
      foreach (var item in equippedItems) {
        var gameItem = GameItem.GetItem(item.id);

        if (gameItem != null) {
          GameObject truckItemElementGameObj = null;
          // A reload reuses the existing tile for this style instead of instantiating a new one.
          if (reload) {
            truckItemElementGameObj = _StyleToTruckElementGameObjDictionary[gameItem.AddOnStyle];
          }
          else {
            truckItemElementGameObj = GameObject.Instantiate(_ItemElementTemplatePrefab);
            _StyleToTruckElementGameObjDictionary.Add(gameItem.AddOnStyle, truckItemElementGameObj);
          }

          var itemElement = truckItemElementGameObj.GetComponent<sb_GarageVehicleDetail_TruckItemElement>();
          if (gameItem.BayType == (int)GameItem.ItemBay.FrontBumper) {
            truckItemElementGameObj.transform.SetParent(_FrontBayRootGameObj.transform);
          }
          else if (gameItem.BayType == (int)GameItem.ItemBay.RearBumper) {
            truckItemElementGameObj.transform.SetParent(_RearBayRootGameObj.transform);
          }
          else if (gameItem.BayType == (int)GameItem.ItemBay.Special) {
            truckItemElementGameObj.transform.SetParent(_SpecialBayRootGameObj.transform);
          }
          // SetParent keeps world position and scale by default, so local scale is reset to match
          // the container. Items in any other bay type are left without a parent.
          truckItemElementGameObj.transform.localScale = Vector3.one;

          itemElement.ItemImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(gameItem, ItemImageSize.Medium));
          for (var i = 0; i < itemElement.ProgressImages.Length; i++) {
            itemElement.ProgressImages[i].gameObject.SetActive(gameItem.Level > i);
          }

          totalLevels += (uint)(gameItem.Level - 1);

          itemElement.ParentViewController = this;
          itemElement.MyItem = gameItem;
        }
      }

      var profile = ApplicationServices.ProfileService.GetLocalProfile();
      // The points come from the profile rather than from the modal's local count.
      _PointsAvailable = profile.GetPointsAvailable(_VehicleModelID);

      _NotificationIconImage.gameObject.SetActive(GarageBadgeHelper.GetNumNewAddonsForVehicle(_VehicleModelID) > 0);

      _PointsAvailableText.text = _PointsAvailable.ToString();
      _PointsAvailableTitleText.text = Localization.Get("garageVehicleDetail.pointsAvailable");
    }
  }

  private void PlayPointsAvailableAudio(uint pointsAvailable, MG.VehicleClass vehicleClass) {
    if (pointsAvailable > 0 && vehicleClass == MG.VehicleClass.Truck) {
      ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.Garage_PointsAvailable_Truck);
    }
  }

  public void TruckItemElementOnClick(GameItem truckItemElement) {
    // The modal's fields are set before Initialize and UpdateItemDescriptionScreen because both
    // methods read them.
    var upgradeVC = NavigationController.PresentModal("garage_truck_upgrades") as sb_GarageTruckUpgrade_ViewController;
    upgradeVC.MyItem = truckItemElement;
    upgradeVC.PointsAvailable = _PointsAvailable;
    upgradeVC.VehicleModelID = _VehicleModelID;
    upgradeVC.OnViewLeft += OnTruckUpgradeModalClosed;
    upgradeVC.Initialize();
    upgradeVC.UpdateItemDescriptionScreen();
  }

  private void OnTruckUpgradeModalClosed(ViewController vc) {
    // Unsubscribing here means each opened modal triggers at most one refresh.
    vc.OnViewLeft -= OnTruckUpgradeModalClosed;
    UpdateTruckItemDisplay(true);
  }
}
