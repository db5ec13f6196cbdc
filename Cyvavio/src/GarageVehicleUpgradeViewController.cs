/*
 * Two-page view for one truck addon: a description page, and a power-up page that spends points to
 * replace the item with its next level. The caller sets MyItem, PointsAvailable and VehicleModelID
 * through write-only setters. OnLoad shows the description page, and LoadPowerUpScreen and Back
 * switch pages and refill the page they show. Powering up or resetting adds the target level to
 * inventory, swaps it onto the vehicle, removes the old level and adjusts the local point count.
 * Enabling turns profile autosave off; disabling turns it back on, requests a save and syncs a
 * logged-in account.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.Core.Utilities;
using Cyvavio;

public class GarageVehicleUpgradeViewController : ViewController {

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

  // Page 2
  public OverdriveText WeaponPowerUpTitleText;
  public OverdriveText PointsAvailableText;
  public OverdriveText PointsAvailableTitleText;
  public OverdriveText PointsCostButtonText;
  /// <summary>
  /// Three footer pips. Pip i shows when Level &gt; i, so level 2 lights the first two.
  /// </summary>
  public OverdriveImage[] WeaponProgressFooterImages = new OverdriveImage[3];
  public OverdriveImage[] WeaponProgressFooterBeforeImages = new OverdriveImage[3];
  public OverdriveImage WeaponIconBeforeImage;
  public OverdriveButton ConfirmPowerUpButton;
  public OverdriveButton ResetButton;
  public OverdriveButton BackButton;

  /// <summary>
  /// Null until set. OnLoad reads its Level through PlayPowerUpAvailableAudio, so it must be set
  /// before load.
  /// </summary>
  private GameItem _MyItem = null;
  public GameItem MyItem {
    set { 
      _MyItem = value;
    }
  }
  /// <summary>
  /// Point count shown on the power-up page. ConfirmPowerPoint and ResetPowerPoints change this
  /// copy directly.
  /// </summary>
  private uint _PointsAvailable = 0;
  public uint PointsAvailable {
    set { 
      _PointsAvailable = value;
    }
  }

  private GameObject _WeaponInfoGraphicObj;
  private GameObject _WeaponInfoGestureObj;

  private byte _VehicleModelID;
  public byte VehicleModelID {
    set { 
      _VehicleModelID = value;
    }
  }
  // Use this for initialization

  protected override void OnLoad() {
    // Starts on the description page with the power-up page hidden.
    base.OnLoad();
    ItemDescriptionRootGameObj.SetActive(true);
    ItemPowerUpRootGameObj.SetActive(false);
    PlayPowerUpAvailableAudio();
  }

  protected override void OnEnable() {
    base.OnEnable();

    // If non active profile is loaded from SD card then we need to disable auto save.
    ApplicationServices.ProfileService.SendSetAutosaveEnabled(false);
  }

  protected override void OnDisable() {
    base.OnDisable();
    ApplicationServices.ProfileService.SendSetAutosaveEnabled(true);
    ApplicationServices.ProfileService.SendRequestSaveProfile();
    // Account Sync
    if (ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn()) {
      ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
    }
  }

  /// <summary>
  /// Old info prefabs are destroyed before new ones are created, so each refresh leaves one of
  /// each. The method also records the vehicle's current level as last viewed, which recounts the
  /// garage badge.
  /// </summary>
  public void UpdateItemDescriptionScreen() {
    WeaponTitleText.text = _MyItem.ItemName;
    WeaponTypeText.text = GetItemTypeString(_MyItem);
    WeaponDescriptionText.text = _MyItem.ItemDescription;
    WeaponIconImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(_MyItem, ItemImageSize.Large));
    // weapon info
    if (_WeaponInfoGraphicObj != null) {
      UnityEngine.Object.Destroy(_WeaponInfoGraphicObj);
    }
    if (_WeaponInfoGestureObj != null) {
      UnityEngine.Object.Destroy(_WeaponInfoGestureObj);
    }
    _WeaponInfoGraphicObj = CreateWeaponInfoItem("ItemDetailAnimations/" + _MyItem.IconName, WeaponInfoGraphicRootObj.transform);
    _WeaponInfoGestureObj = CreateWeaponInfoItem("ItemDetailAnimations/" + _MyItem.SchematicName, WeaponInfoGestureRootObj.transform);
    WeaponInfoGestureText.text = Localization.Get("itemGesture." + _MyItem.SchematicName);
    // Listeners are removed before adding, so repeated refreshes do not stack actions.
    PowerUpButton.onClick.RemoveAllListeners();
    PowerUpButton.onClick.AddListener(LoadPowerUpScreen);
    CloseButton.onClick.RemoveAllListeners();
    CloseButton.onClick.AddListener(Close);

    for (int i = 0; i < WeaponProgressFooterImages.Length; i++) {
      WeaponProgressFooterImages[i].gameObject.SetActive(_MyItem.Level > i);
    }

    GarageBadgeHelper.SetTruckLastViewedLevel(_VehicleModelID, (int)ApplicationServices.ProfileService.GetLocalProfile().GetVehicleLevel(_VehicleModelID));

  }

  /// <summary>
  /// Confirm is usable only below level 3 with at least one point; Reset only above level 1. For
  /// example, level 3 with 2 points disables Confirm and enables Reset.
  /// </summary>
  void UpdateItemPowerUpScreen() {
    WeaponPowerUpTitleText.text = Localization.Get("garageTrucks.powerUp") + " - " + _MyItem.ItemName;
    PointsAvailableText.text = _PointsAvailable.ToString();
    PointsAvailableTitleText.text = Localization.Get("garageVehicleDetail.pointsAvailable");
    // Always shows 1, matching the single point ConfirmPowerPoint subtracts.
    PointsCostButtonText.text = "1";
    WeaponIconBeforeImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(_MyItem, ItemImageSize.Large));
    if (_MyItem.Level < 3 && _PointsAvailable > 0) {
      ConfirmPowerUpButton.onClick.RemoveAllListeners();
      ConfirmPowerUpButton.onClick.AddListener(ConfirmPowerPoint);
      ConfirmPowerUpButton.interactable = true;
    } else {
      ConfirmPowerUpButton.interactable = false;
    }
    ResetButton.interactable = (_MyItem.Level > 1);
    if (_MyItem.Level > 1) {
      ResetButton.onClick.RemoveAllListeners();
      ResetButton.onClick.AddListener(ResetPowerPoints);
    }
    BackButton.onClick.RemoveAllListeners();
    BackButton.onClick.AddListener(Back);

    for (int i = 0; i < WeaponProgressFooterBeforeImages.Length; i++) {
      WeaponProgressFooterBeforeImages[i].gameObject.SetActive(_MyItem.Level > i);
    }

  }

  /// <summary>
  /// Builds "&lt;level label&gt; &lt;Level&gt; &lt;class&gt; &lt;type&gt;" from localization keys.
  /// Utility and bumper bays both map to the special label.
  /// </summary>
  private string GetItemTypeString(GameItem item) {
    string szType = null;
    if (item.BayType == (uint)GameItem.eBayType.Weapon) {
      szType = "garage.itemDetail.weapon";
    } else if (item.BayType == (uint)GameItem.eBayType.Utility) {
      szType = "garage.itemDetail.special";
    } else if (item.BayType == (uint)GameItem.eBayType.Bumper) {
      szType = "garage.itemDetail.special";
    }
    return string.Format("{0} {1} {2} {3}", Localization.Get("garage.itemDetail.level"), item.Level, Localization.Get("itemClass." + item.AddOnStyle), Localization.Get(szType));
  }

  /// <summary>
  /// Looks for an item of this vehicle with the same AddOnStyle at Level + 1. If none is found, it
  /// returns the current item.
  /// </summary>
  private GameItem GetNextUpgradedGameItem(GameItem currentItem) {
    Dictionary<uint, GameItem> gameItemList = GameItem.GetGameItemsForVehicleType(_VehicleModelID);
    foreach (KeyValuePair<uint, GameItem> entry in gameItemList) {
      if (entry.Value.AddOnStyle == currentItem.AddOnStyle && entry.Value.Level == (currentItem.Level + 1)) {
        return entry.Value;
      }
    }
    return currentItem;
  }

  /// <summary>
  /// Looks for the level-1 item of the same AddOnStyle. If none is found, it returns the current
  /// item.
  /// </summary>
  private GameItem GetBaseUpgradeItem(GameItem currentItem) {
    Dictionary<uint, GameItem> gameItemList = GameItem.GetGameItemsForVehicleType(_VehicleModelID);
    foreach (KeyValuePair<uint, GameItem> entry in gameItemList) {
      if (entry.Value.AddOnStyle == currentItem.AddOnStyle && entry.Value.Level == 1) {
        return entry.Value;
      }
    }
    return currentItem;
  }

  /// <summary>
  /// Returns null when no asset exists under the key. Otherwise it returns an active instance
  /// parented to parent, keeping its local transform.
  /// </summary>
  private GameObject CreateWeaponInfoItem(string key, Transform parent) {
    GameObject prefab = ResourceCache.sInstance.LoadAsset<GameObject>(key);
    if (prefab != null) {
      prefab = UnityEngine.Object.Instantiate<GameObject>(prefab);
      prefab.transform.SetParent(parent, false);
      prefab.SetActive(true);
    }
    return prefab;
  }

  /// <summary>
  /// Keeps equipped entries whose id resolves to a GameItem in the given bay, in equipped-list
  /// order.
  /// </summary>
  private List<GameItem> GetItemsForBayType(uint bayType) {
    List<GameItem> items = new List<GameItem>();
    ProfileEquippedAddons.AddonList addOns = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForVehicle(_VehicleModelID);
    foreach (var addOn in addOns) {
      GameItem gameItem = GameItem.GetItem(addOn.id);
      if (gameItem != null && gameItem.BayType == bayType) {
        items.Add(gameItem);
      }
    }

    return items;
  }

  /// <summary>
  /// With one item or none in the bay, swaps itemToAdd in for the current item. With more, walks
  /// the bay in order: it swaps itemToAdd in at the current item's position and calls
  /// SwapItemToVehicle with the same type as both arguments for every other item.
  /// </summary>
  void SwapWithCorrectOrder(GameItem itemToAdd) {
    List<GameItem> items = GetItemsForBayType(_MyItem.BayType);
    // more than 1 item in the bay so find the first item and use that as swap target
    if (items.Count > 1) {
      for (int i = 0; i < items.Count; i++) {
        //Find first item
        if (items[i] == _MyItem) {
          ApplicationServices.ProfileService.SwapItemToVehicle(_VehicleModelID, itemToAdd.ItemType, _MyItem.ItemType);
        } else {
          ApplicationServices.ProfileService.SwapItemToVehicle(_VehicleModelID, items[i].ItemType, items[i].ItemType);
        }
      }
    } else {
      ApplicationServices.ProfileService.SwapItemToVehicle(_VehicleModelID, itemToAdd.ItemType, _MyItem.ItemType);
    }
  }

  /// <summary>
  /// Uses the same condition that enables Confirm, so the announcement plays only when a power-up
  /// is possible.
  /// </summary>
  void PlayPowerUpAvailableAudio() {
    if (_MyItem.Level < 3 && _PointsAvailable > 0) {
      PublicAddressEmotionEvent addressEvent = PublicAddressEmotionEvent.Garage_PowerUp_Ready;
      Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(addressEvent);
    }
  }

  // Button Events

  void Close() {
    DismissViewController();
  }

  void LoadPowerUpScreen() {
    UpdateItemPowerUpScreen();
    ItemPowerUpRootGameObj.SetActive(true);
    ItemDescriptionRootGameObj.SetActive(false);
  }

  void Back() {
    UpdateItemDescriptionScreen();
    ItemDescriptionRootGameObj.SetActive(true);
    ItemPowerUpRootGameObj.SetActive(false);
  }

  /// <summary>
  /// Refunds Level − 1 points, so going from level 3 back to level 1 returns 2. The base item is
  /// added to inventory before the swap, and the current item is removed after it.
  /// </summary>
  void ResetPowerPoints() {
    _PointsAvailable = _PointsAvailable + (uint)(_MyItem.Level - 1);
    ApplicationServices.ProfileService.AddItemToInventory(GetBaseUpgradeItem(_MyItem).ItemType);
    SwapWithCorrectOrder(GetBaseUpgradeItem(_MyItem));
    ApplicationServices.ProfileService.RemoveItemFromInventory(_MyItem.ItemType);
    _MyItem = GetBaseUpgradeItem(_MyItem);
    UpdateItemPowerUpScreen();
  }

  /// <summary>
  /// Spends one point; level 1 with 2 points becomes level 2 with 1. Confirm is wired only when
  /// points exceed 0, so this button cannot make the uint wrap.
  /// </summary>
  void ConfirmPowerPoint() {
    GameItem currentItem = _MyItem;
    GameItem nextItem = GetNextUpgradedGameItem(currentItem);
    Cyvavio.ApplicationServices.ProfileService.AddItemToInventory(nextItem.ItemType);
    SwapWithCorrectOrder(nextItem);
    Cyvavio.ApplicationServices.ProfileService.RemoveItemFromInventory(currentItem.ItemType);
    _MyItem = nextItem;
    _PointsAvailable = _PointsAvailable - 1;
    UpdateItemPowerUpScreen();
  }

}
