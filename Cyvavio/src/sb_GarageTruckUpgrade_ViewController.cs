/*
 * Runs a modal that shows one truck add-on and lets the player spend or refund upgrade points on
 * it. The parent sets MyItem, PointsAvailable and VehicleModelID, then calls Initialize and
 * UpdateItemDescriptionScreen. After that, LoadPowerUpScreen and Back switch between a description
 * panel and a power-up panel. Upgrading or resetting adds the replacement item to inventory,
 * re-equips through SwapWithCorrectOrder and removes the old item. It then points _MyItem at the
 * replacement, found by matching AddOnStyle and Level. Autosave stays off while the modal is
 * shown, and a profile save is requested when it leaves.
 */
using System.Collections.Generic;
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio;
using Cyvavio.DriveEngine;
using Cyvavio.Core.Utilities;

public class sb_GarageTruckUpgrade_ViewController : ViewController {

  public GameObject ItemDescriptionRootGameObj;
  public GameObject ItemPowerUpRootGameObj;
  public OverdriveText WeaponTitleText;
  public OverdriveText WeaponTypeText;
  public OverdriveText WeaponDescriptionText;
  public OverdriveImage WeaponIconImage;

  public GameObject WeaponInfoGraphicRootObj;

  public GameObject WeaponInfoGestureRootObj;
  public OverdriveText WeaponInfoGestureText;

  public OverdriveButton PowerUpButton;
  public OverdriveButton CloseButton;

  public OverdriveText WeaponPowerUpTitleText;
  public OverdriveText PointsAvailableText;
  public OverdriveText PointsAvailableTitleText;
  public OverdriveText PointsCostButtonText;

  public OverdriveImage WeaponIconBeforeImage;

  public OverdriveButton ConfirmPowerUpButton;
  public OverdriveButton ResetButton;
  public OverdriveButton BackButton;

  /// <summary>
  /// There is one image per level: an item at level L shows the first L images, so level 2 lights
  /// images 0 and 1 and hides image 2.
  /// </summary>
  public OverdriveImage[] WeaponProgressFooterImages = new OverdriveImage[3];
  public OverdriveImage[] WeaponProgressFooterBeforeImages = new OverdriveImage[3];
  private GameItem _MyItem;
  /// <summary>
  /// This is a local copy of the parent's count and is spent and refunded only here. It is never
  /// written back; the parent rereads the points from the profile when this modal leaves.
  /// </summary>
  private uint _PointsAvailable;
  private byte _VehicleModelID;
  private GameObject _WeaponInfoGraphicObj;
  private GameObject _WeaponInfoGestureObj;

  /// <summary>
  /// These properties only have setters, and all three must be assigned before Initialize and the
  /// screen updates, which read the backing fields.
  /// </summary>
  public GameItem MyItem {
    set { _MyItem = value; }
  }

  public uint PointsAvailable {
    set { _PointsAvailable = value; }
  }

  public byte VehicleModelID {
    set { _VehicleModelID = value; }
  }

  /// <summary>
  /// Autosave stays off for as long as the modal is shown; WillTransitionOut turns it back on and
  /// requests a profile save.
  /// </summary>
  protected override void WillTransitionIn() {
    ItemDescriptionRootGameObj.SetActive(true);
    ItemPowerUpRootGameObj.SetActive(false);
    ApplicationServices.ProfileService.SendSetAutosaveEnabled(false);
  }

  protected override void WillTransitionOut() {
    ApplicationServices.ProfileService.SendSetAutosaveEnabled(true);
    ApplicationServices.ProfileService.SendRequestSaveProfile();
    // Profile data is synced to the account only when a user is logged in.
    if (ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn()) {
      ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
    }
  }

  public void Initialize() {
    // This reads _MyItem and _PointsAvailable, so the setters must run first.
    PlayPowerUpAvailableAudio();
  }

  public void UpdateItemDescriptionScreen() {
    WeaponTitleText.text = _MyItem.ItemName;
    WeaponTypeText.text = GetItemTypeString(_MyItem);
    WeaponDescriptionText.text = _MyItem.ItemDescription;
    WeaponIconImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(_MyItem, ItemImageSize.Large));

    // Both info graphics are instantiated on each call; the copies from the previous call are
    // destroyed first.
    if (_WeaponInfoGraphicObj != null) {
      Object.Destroy(_WeaponInfoGraphicObj);
    }
    if (_WeaponInfoGestureObj != null) {
      Object.Destroy(_WeaponInfoGestureObj);
    }
    // CreateWeaponInfoItem returns null when the asset does not load, and the null checks above
    // allow for that on the next call.
    _WeaponInfoGraphicObj = CreateWeaponInfoItem("ItemDetailAnimations/" + _MyItem.IconName, WeaponInfoGraphicRootObj.transform);
    _WeaponInfoGestureObj = CreateWeaponInfoItem("ItemDetailAnimations/" + _MyItem.SchematicName, WeaponInfoGestureRootObj.transform);

    WeaponInfoGestureText.text = Localization.Get("itemGesture." + _MyItem.SchematicName);

    // Listeners are cleared before being added, so returning here through Back does not stack
    // handlers on the buttons.
    PowerUpButton.onClick.RemoveAllListeners();
    PowerUpButton.onClick.AddListener(LoadPowerUpScreen);

    CloseButton.onClick.RemoveAllListeners();
    CloseButton.onClick.AddListener(Close);

    for (var i = 0; i < WeaponProgressFooterImages.Length; i++) {
      WeaponProgressFooterImages[i].gameObject.SetActive(_MyItem.Level > i);
    }
    GarageBadgeHelper.SetTruckLastViewedLevel(_VehicleModelID, (int)ApplicationServices.ProfileService.GetLocalProfile().GetVehicleLevel(_VehicleModelID));
  }

  private void UpdateItemPowerUpScreen() {
    WeaponPowerUpTitleText.text = Localization.Get("garageTrucks.powerUp") + " - " + _MyItem.ItemName;
    PointsAvailableText.text = _PointsAvailable.ToString();
    PointsAvailableTitleText.text = Localization.Get("garageVehicleDetail.pointsAvailable");
    PointsCostButtonText.text = "1";

    WeaponIconBeforeImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(_MyItem, ItemImageSize.Large));

    // Upgrading needs the item below level 3 and at least one point; otherwise the button stays
    // visible but cannot be pressed.
    if (_MyItem.Level < 3 && _PointsAvailable > 0) {
      ConfirmPowerUpButton.onClick.RemoveAllListeners();
      ConfirmPowerUpButton.onClick.AddListener(ConfirmPowerPoint);
      ConfirmPowerUpButton.interactable = true;
    }
    else {
      ConfirmPowerUpButton.interactable = false;
    }

    // Reset is offered only above level 1, because at level 1 there is nothing to refund.
    ResetButton.interactable = _MyItem.Level > 1;
    if (_MyItem.Level > 1) {
      ResetButton.onClick.RemoveAllListeners();
      ResetButton.onClick.AddListener(ResetPowerPoints);
    }

    BackButton.onClick.RemoveAllListeners();
    BackButton.onClick.AddListener(Back);

    for (var i = 0; i < WeaponProgressFooterBeforeImages.Length; i++) {
      WeaponProgressFooterBeforeImages[i].gameObject.SetActive(_MyItem.Level > i);
    }
  }

  private string GetItemTypeString(GameItem item) {
    string typeKey = null;
    if (item.BayType == (int)GameItem.ItemBay.FrontBumper) {
      typeKey = "garage.itemDetail.weapon";
    }
    else if (item.BayType == (int)GameItem.ItemBay.RearBumper) {
      typeKey = "garage.itemDetail.special";
    }
    else if (item.BayType == (int)GameItem.ItemBay.Special) {
      typeKey = "garage.itemDetail.special";
    }

    // The result is four space-separated parts: the localized level label, the level number, the
    // localized class for AddOnStyle and the bay label. For example, a level 2 front-bumper item
    // gives the level text, then 2, then the class text, then the weapon text.
    return string.Format("{0} {1} {2} {3}", Localization.Get("garage.itemDetail.level"), item.Level,
      Localization.Get("itemClass." + item.AddOnStyle), Localization.Get(typeKey));
  }

  /// <summary>
  /// Scans the vehicle's items for the same AddOnStyle one level higher. If none is found it
  /// returns the item unchanged, and a confirm then adds and swaps that same item.
  /// </summary>
  private GameItem GetNextUpgradedGameItem(GameItem currentItem) {
    var itemList = GameItem.GetGameItemsForVehicleType(_VehicleModelID);
    foreach (var item in itemList) {
      if (item.Value.AddOnStyle == currentItem.AddOnStyle && item.Value.Level == currentItem.Level + 1) {
        return item.Value;
      }
    }
    return currentItem;
  }

  /// <summary>
  /// Scans the same way for the level 1 item of the same AddOnStyle, falling back to the current
  /// item.
  /// </summary>
  private GameItem GetBaseUpgradeItem(GameItem currentItem) {
    var itemList = GameItem.GetGameItemsForVehicleType(_VehicleModelID);
    foreach (var item in itemList) {
      if (item.Value.AddOnStyle == currentItem.AddOnStyle && item.Value.Level == 1) {
        return item.Value;
      }
    }
    return currentItem;
  }

  private GameObject CreateWeaponInfoItem(string key, Transform parent) {
    // Loads a prefab by key and instantiates it under the parent without keeping its world
    // position; the result is null if the asset did not load.
    var resource = ResourceCache.sInstance.LoadAsset<GameObject>(key, false);
    if (resource != null) {
      resource = Object.Instantiate(resource) as GameObject;
      resource.transform.SetParent(parent, false);
      resource.SetActive(true);
    }
    return resource;
  }

  /// <summary>
  /// Collects this vehicle's equipped items in the given bay, in equipped order, and skips any id
  /// that GameItem.GetItem does not resolve.
  /// </summary>
  private List<GameItem> GetItemsForBayType(uint bayType) {
    var list = new List<GameItem>();
    var equippedItems = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForVehicle(_VehicleModelID);
    foreach (var item in equippedItems) {
      var gameItem = GameItem.GetItem(item.id);
      if (gameItem != null && gameItem.BayType == bayType) {
        list.Add(gameItem);
      }
    }

    return list;
  }

  /// <summary>
  /// With more than one item in the bay, each equipped item of that bay is passed to
  /// SwapItemToVehicle in turn: _MyItem is swapped for itemToAdd, and each other item is passed as
  /// both arguments. With one item or none, only the direct swap is sent.
  /// </summary>
  private void SwapWithCorrectOrder(GameItem itemToAdd) {
    var itemList = GetItemsForBayType(_MyItem.BayType);
    if (itemList.Count > 1) {
      for (var i = 0; i < itemList.Count; i++) {
        if (itemList[i] == _MyItem) {
          ApplicationServices.ProfileService.SwapItemToVehicle(_VehicleModelID, itemToAdd.ItemType, _MyItem.ItemType);
        }
        else {
          ApplicationServices.ProfileService.SwapItemToVehicle(_VehicleModelID, itemList[i].ItemType, itemList[i].ItemType);
        }
      }
    }
    else {
      ApplicationServices.ProfileService.SwapItemToVehicle(_VehicleModelID, itemToAdd.ItemType, _MyItem.ItemType);
    }
  }

  private void PlayPowerUpAvailableAudio() {
    if (_MyItem.Level < 3 && _PointsAvailable > 0) {
      var emotion = Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.Garage_PowerUp_Ready;
      ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(emotion);
    }
  }

  private void Close() {
    NavigationController.DismissModal();
  }

  private void LoadPowerUpScreen() {
    UpdateItemPowerUpScreen();

    ItemPowerUpRootGameObj.SetActive(true);
    ItemDescriptionRootGameObj.SetActive(false);
  }

  private void Back() {
    UpdateItemDescriptionScreen();

    ItemDescriptionRootGameObj.SetActive(true);
    ItemPowerUpRootGameObj.SetActive(false);
  }

  private void ResetPowerPoints() {
    // The refund is the level minus one, so resetting a level 3 item returns 2 points.
    _PointsAvailable += (uint)(_MyItem.Level - 1);

    // The new item is added to inventory before the swap and the old one is removed after it, so
    // both are in inventory while the equipment changes.
    ApplicationServices.ProfileService.AddItemToInventory(GetBaseUpgradeItem(_MyItem).ItemType);
    SwapWithCorrectOrder(GetBaseUpgradeItem(_MyItem));
    ApplicationServices.ProfileService.RemoveItemFromInventory((_MyItem).ItemType);

    // _MyItem moves to the base item only after the inventory calls, because those calls still use
    // the old item's type.
    _MyItem = GetBaseUpgradeItem(_MyItem);
    UpdateItemPowerUpScreen();
  }

  private void ConfirmPowerPoint() {
    ApplicationServices.ProfileService.AddItemToInventory(GetNextUpgradedGameItem(_MyItem).ItemType);
    SwapWithCorrectOrder(GetNextUpgradedGameItem(_MyItem));
    ApplicationServices.ProfileService.RemoveItemFromInventory(_MyItem.ItemType);

    _MyItem = GetNextUpgradedGameItem(_MyItem);
    // The confirm button is only interactable with at least one point, so this decrement starts
    // from 1 or more.
    _PointsAvailable--;
    UpdateItemPowerUpScreen();
  }
}
