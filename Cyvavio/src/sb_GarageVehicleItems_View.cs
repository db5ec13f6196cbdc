/*
 * Runs the garage screen for equipping items to the current vehicle: a list of unequipped eligible
 * items, plus two grids of equip slots, one for attack bay items and one for support bay items.
 * WillTransitionIn builds four slots per grid from a prefab, sorts them into weapon and special
 * lists by bay type, and hooks the equipped-items data source and profile events so that
 * UpdateInventoryData and UpdateEquipSlots run again when data changes. UpdateEquipSlots resets
 * every slot to empty or locked, then fills slots in order from the equipped items, up to the bay
 * capacity. Profile autosave is off while the view is shown; WillTransitionOut turns it back on,
 * requests a save and, when logged in, syncs.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.AudioMetaData;
using Cyvavio.Audio;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class sb_GarageVehicleItems_View : View
{
  public byte VehicleID;
  public ListView ItemListView;
  
  public Color WeaponItemColor;
  public Color SupportItemColor;
  public Color DisabledBayColor;
  
  /// <summary>
  /// Panel and background tints that SetSlotEmpty applies to every slot it resets.
  /// </summary>
  [SerializeField]
  private Color _UnequippedGlow = new Color(0.443f, 0.859f, 1f, 0.784f);
  [SerializeField]
  private Color _UnequippedBgColor = new Color(0.243f, 0.745f, 1f, 0.5f);
  
  [SerializeField]
  private GameObject _EquipDetailPrefab;
  private GameObject _EquipDetailView;
  [SerializeField]
  private ItemEquippedDataSource _EquippedData;

  /// <summary>
  /// Filled in WillTransitionIn from the instantiated slots. A slot's position in its list is its
  /// on-screen index, which UpdateEquipSlots compares against the bay capacity.
  /// </summary>
  private List<EquippedItem_Slot> _EquippedWeaponsSlots = new List<EquippedItem_Slot>();
  private List<EquippedItem_Slot> _EquippedSpecialsSlots = new List<EquippedItem_Slot>();
  /// <summary>
  /// Rebuilt from _EquippedData on each UpdateEquipSlots call and split by bay type, like the slot
  /// lists.
  /// </summary>
  private List<GameItem> _EquippedWeapons;
  private List<GameItem> _EquippedSpecials;

  [SerializeField]
  private GameObject _ItemSelectPrefab;
  [SerializeField]
  private GridLayoutGroup _SpecialItemGrid;
  [SerializeField]
  private GridLayoutGroup _WeaponItemGrid;
  
  [SerializeField]
  private GameObject _ItemDetailModalPrefab;
  /// <summary>
  /// Guards OnCardSelected so that another card tap cannot open a second detail modal until the
  /// first one's close or action button runs.
  /// </summary>
  private bool _IsItemDetailModalPresented = false;
  
  /// <summary>
  /// Kept so that OnSelectedOnboardingLockedSlot can remove the locked-content view from an earlier
  /// tap before adding a new one.
  /// </summary>
  private ContentLockedView _ContentLockedView;

  protected override void WillTransitionIn()
  {
    VehicleID = GameManager.CurrentGarageVehicle.ModelId;
    
    DAS.Event("ui.garage.view_items",this.name);
    
    if (ItemListView != null)
    {
      if (ItemListView.CellBinding != null)
      {
        // The direct cast throws if the list's binding is not a CardItemCellBinding; the card
        // handler and the first inventory load depend on it.
        CardItemCellBinding cellBinding = (CardItemCellBinding)ItemListView.CellBinding;
        cellBinding.OnCardSelected += OnCardSelected;
        UpdateInventoryData();
      }
      
      ItemListView.ReloadData();
    }
    
    // Parallel arrays indexed by j: index 0 is the weapon grid with the attack bay type and weapon
    // color, and index 1 is the special grid with the support bay type and support color.
    GridLayoutGroup[] gridLayouts = {_WeaponItemGrid, _SpecialItemGrid};
    uint[] bayTypes = {GameItem.ATTACK_BAY_TYPE, GameItem.SUPPORT_BAY_TYPE};
    Color[] colors = {WeaponItemColor, SupportItemColor};

    for (uint j = 0; j < 2; j++)
    {
      // Four slots per grid, eight in total. By default, SetParent keeps the world transform,
      // which can change local scale, so the scale is set back to 1 afterwards.
      for (uint i = 0; i < 4; i++)
      {
        GameObject select = GameObject.Instantiate(_ItemSelectPrefab) as GameObject;
        
        EquippedItem_Slot slot = select.GetComponent<EquippedItem_Slot>();
        slot.bayType = bayTypes[j];

        OverdriveImage image = select.GetComponent<OverdriveImage>();
        image.color = colors[j];
        
        select.transform.SetParent(gridLayouts[j].transform);
        select.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
      }
    }
    
    // Searches the whole hierarchy, not only the two grids, and treats every slot whose bay type
    // is not the attack type as a special slot. Both lists are cleared first so that only this
    // scan's results remain.
    EquippedItem_Slot[] items = GetComponentsInChildren<EquippedItem_Slot>();
    _EquippedSpecialsSlots.Clear();
    _EquippedWeaponsSlots.Clear();
    for (int i = 0; i < items.Length; ++i)
    {
      if (items[i].bayType == GameItem.ATTACK_BAY_TYPE)
      {
        _EquippedWeaponsSlots.Add(items[i]);
      }
      else
      {
        _EquippedSpecialsSlots.Add(items[i]);
      }
    }
    
    // The data source needs the vehicle id before UpdateEquipSlots reads it. The subscription
    // keeps the slots in step with later data changes, and the direct call fills them now.
    _EquippedData.VehicleID = VehicleID;
    _EquippedData.OnDataDidUpdate += UpdateEquipSlots;
    UpdateEquipSlots();
    
    // Autosave stays off while items are being equipped; WillTransitionOut turns it back on and
    // requests one save.
    Cyvavio.ApplicationServices.ProfileService.SendSetAutosaveEnabled(false);
    
    RegisterCallbacks();
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
    
    Cyvavio.ApplicationServices.ProfileService.SendSetAutosaveEnabled(true);
    Cyvavio.ApplicationServices.ProfileService.SendRequestSaveProfile();
    // The profile is synced to the account only for a logged-in account, after the save request.
    if (Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn())
    {
      Cyvavio.ApplicationServices.AccountService.SyncProfileData(Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().UserId);
    }
  }

  private void RegisterCallbacks()
  {
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated += ReceivedProfileDataUpdated;
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileVehicleItemsUpdated += UpdateInventoryData;
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileItemsInventoryUpdated += UpdateInventoryData;
  }

  /// <summary>
  /// Removing all info button listeners also drops the ones set by SetSlotItem and SetSlotEmpty, so
  /// slot taps are no longer handled once the view is leaving.
  /// </summary>
  private void UnregisterCallbacks()
  {
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileVehicleItemsUpdated -= UpdateInventoryData;
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileItemsInventoryUpdated -= UpdateInventoryData;
    _EquippedData.OnDataDidUpdate -= UpdateEquipSlots;
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated -= ReceivedProfileDataUpdated;
    
    for (int i = 0; i < _EquippedWeaponsSlots.Count; ++i)
    {
      _EquippedWeaponsSlots[i].infoButton.onClick.RemoveAllListeners();
    }
    
    for (int i = 0; i < _EquippedSpecialsSlots.Count; ++i)
    {
      _EquippedSpecialsSlots[i].infoButton.onClick.RemoveAllListeners();
    }
  }

  /// <summary>
  /// Opens the detail modal for a tapped list card. First, the item's new mark is cleared if its id
  /// is in the profile's NewItemSet. Both modal buttons dismiss the modal and reset the guard flag.
  /// </summary>
  private void OnCardSelected(ItemCard_View view)
  {
    if (view.Item != null && !_IsItemDetailModalPresented)
    {
      _IsItemDetailModalPresented = true;
      
      // This view is inactive, so clicking it will not do anything.
      // Let's show a detals modal instead!
      if (Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().NewItemSet.Contains((int)view.Item.itemId))
      {
        Cyvavio.ApplicationServices.ProfileService.SendItemNoLongerNew(view.Item.itemId);
      }

      sb_CardDetail_Modal itemDetail = NavigationController.PresentModal("carddetail_modal") as sb_CardDetail_Modal;
      itemDetail.Initialize(view.Item, ItemAction.Equip, GameManager.CurrentGarageVehicle.ModelId, true);
      itemDetail.OnCloseButtonPressed += () =>
      {
        NavigationController.DismissModal();
        _IsItemDetailModalPresented = false;
      };
      itemDetail.OnActionButtonPressed += (item, action) =>
      {
        NavigationController.DismissModal();
        _IsItemDetailModalPresented = false;
      };
    }
  }

  /// <summary>
  /// Rebuilds the list of unequipped items for this vehicle. While onboarding blocks garage data,
  /// it only reloads the list with its current items. Otherwise it gathers the ids equipped on the
  /// vehicle, keeps every inventory id not among them whose item lists VehicleID as eligible, and
  /// passes these to the card data source as ItemShopItem entries of type Item.
  /// </summary>
  private void UpdateInventoryData()
  {
    List<GameItem> allItems = new List<GameItem>();
    if (SceneDirector.Instance.OnboardingDirector.GarageDataBlock)
    {
      ItemListView.ReloadData();
      return;
    }

    List<uint> equippedItems = new List<uint>();
    ProfileEquippedAddons.AddonList equippedAddons = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForVehicle(VehicleID);
    if (equippedAddons != null)
    {
      foreach (var addon in equippedAddons)
      {
        equippedItems.Add(addon.id);
      }
    }

    // Iterate over all unequipped items and keep the ones that match the vehicle we're interested in
    foreach (var itemId in Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().ItemInventoryCountDict.Keys)
    {
      if (!equippedItems.Contains(itemId))
      {
        GameItem item = GameItem.GetItem(itemId);
        // An item with an empty EligibleVehicles array is never listed, and the break adds each
        // matching item only once.
        if (item.EligibleVehicles.Length > 0)
        {
          for (int i = 0; i < item.EligibleVehicles.Length; i++)
          {
            if (item.EligibleVehicles[i] == VehicleID)
            {
              allItems.Add(item);
              break;
            }
          }
        }
      }
    }
    
    // Sorts ascending by bay type, then add-on style, then level. For example, two items with the
    // same bay and style and levels 3 and 1 end up ordered 1, then 3.
    allItems.Sort((GameItem x, GameItem y) => {
      if (x.BayType != y.BayType)
      {
        return x.BayType.CompareTo(y.BayType);
      }
      else if (x.AddOnStyle != y.AddOnStyle)
      {
        return x.AddOnStyle.CompareTo(y.AddOnStyle);
      }
      return x.Level.CompareTo(y.Level);
    });
    var itemShop = allItems.Select(gItem => new ItemShopItem(  gItem.ItemType,
                                                               gItem.ItemName,
                                                               ItemShopType.Item,
                                                               0)).ToList();
    
    // The list's data source must be a CardItemDataSource; otherwise the as-cast gives null and
    // setting Items throws.
    CardItemDataSource cardItemDataSource = ItemListView.DataSource as CardItemDataSource;
    cardItemDataSource.Items = itemShop;
    ItemListView.ReloadData();
  }
  
  /// <summary>
  /// A slot is locked either because its index is at or past the bay capacity (capacity 2 locks
  /// slots 2 and 3 of four) or because that bay's onboarding mission is still locked, which locks
  /// every slot of the bay. Every slot is reset first, then equipped items fill slots from 0
  /// upward. Items beyond the slot count or the capacity are not shown, and none are shown for an
  /// onboarding-locked bay.
  /// </summary>
  private void UpdateEquipSlots()
  {
    uint weaponCapacity = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemBayCapacity(VehicleID, GameItem.ATTACK_BAY_TYPE);
    uint supportCapacity = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemBayCapacity(VehicleID, GameItem.SUPPORT_BAY_TYPE);

    GameItem item;

    CampaignMission weaponMission = Cyvavio.ApplicationServices.ContentUnlockService.WeaponsMission;
    CampaignMission specialMission = Cyvavio.ApplicationServices.ContentUnlockService.SpecialMission;

    // A null mission means that bay has no onboarding lock.
    bool onboardingWeaponLocked = weaponMission != null && !weaponMission.IsUnlocked;
    bool onboardingSpecialLocked = specialMission != null && !specialMission.IsUnlocked;
    
    // Don't change to a for each. This makes it easy to work with indices which are directly associated with whats on screen.
    for (int i = 0; i < _EquippedWeaponsSlots.Count; ++i)
    {
      bool isWeaponLocked = i >= weaponCapacity;
      SetSlotEmpty(_EquippedWeaponsSlots[i], isWeaponLocked, onboardingWeaponLocked);
    }

    for (int i = 0; i < _EquippedSpecialsSlots.Count; ++i)
    {
      bool isSpecialLocked = i >= supportCapacity;;
      SetSlotEmpty(_EquippedSpecialsSlots[i], isSpecialLocked, onboardingSpecialLocked);
    }

    _EquippedSpecials = new List<GameItem>();
    _EquippedWeapons = new List<GameItem>();
    
    // Reads section 0 of the equipped data source. Any item whose bay type is not the attack type
    // goes into the specials list.
    for (uint i = 0; i < _EquippedData.NumberOfItems(0); i++)
    {
      item = _EquippedData.ObjectAtIndexPath(new IndexPath(0, i)) as GameItem;

      if (item.BayType == GameItem.ATTACK_BAY_TYPE)
      {
        _EquippedWeapons.Add(item);
      }
      else
      {
        _EquippedSpecials.Add(item);
      }
    }

    if (!onboardingWeaponLocked)
    {
      for (int i = 0; i < _EquippedWeapons.Count; ++i)
      {
        if (i < _EquippedWeaponsSlots.Count 
            && i < weaponCapacity)
        {
          SetSlotItem(_EquippedWeaponsSlots[i], _EquippedWeapons[i], i);
        }
      }
    }

    if (!onboardingSpecialLocked)
    {
      for (int i = 0; i < _EquippedSpecials.Count; ++i)
      {
        if (i < _EquippedSpecialsSlots.Count 
            && i < supportCapacity)
        {
          SetSlotItem(_EquippedSpecialsSlots[i], _EquippedSpecials[i], i);
        }
      }
    }
  }

  /// <summary>
  /// Shows the item's medium image and replaces the info button's listeners, so a tap opens this
  /// item's detail. The captured index path is section 0 with the slot index.
  /// </summary>
  private void SetSlotItem(EquippedItem_Slot slot, GameItem item, int index)
  {
    slot.ShowItem(ImageLoaderHelper.GetItemImageResourceKey(item, ItemImageSize.Medium));

    IndexPath indexPathRef = new IndexPath(0, (uint)index);
    slot.infoButton.onClick.RemoveAllListeners();
    slot.infoButton.onClick.AddListener(() =>
    {
      ReceivedDidSelectItemCell(item, indexPathRef);
    });
  }

  /// <summary>
  /// Clears the info button, then shows the slot empty, marked locked if either flag is set. It
  /// picks one tap handler: a capacity lock takes precedence over an onboarding lock, and an empty
  /// unlocked slot gets no handler.
  /// </summary>
  private void SetSlotEmpty(EquippedItem_Slot slot, bool isLocked, bool onboardingLocked)
  {
    slot.infoButton.onClick.RemoveAllListeners();
    
    slot.ShowEmpty(isLocked || onboardingLocked);
    if (isLocked)
    {
      slot.infoButton.onClick.AddListener(OnSelectedLockedSlot);
    }
    else if (onboardingLocked)
    {
      slot.infoButton.onClick.AddListener(() =>
                                          {
                                            bool weapon = slot.bayType == GameItem.ATTACK_BAY_TYPE;
                                            OnSelectedOnboardingLockedSlot(weapon);
                                          });
    }    
    slot.itemPanel.color = _UnequippedGlow;
    slot.itemBackground.color = _UnequippedBgColor;
  }

  private void OnSelectedLockedSlot()
  {
    PopUp.sInstance.Create<GarageUpgradeNeeded_PopUp>(true);
  }
  
  /// <summary>
  /// Builds a message naming the commander of the mission before the locking one, then shows a
  /// locked-content view. That view's button removes it, destroys the current lobby game and
  /// requests a new lobby. On success, it sets the current campaign as the game and goes to the
  /// campaign screen.
  /// </summary>
  private void OnSelectedOnboardingLockedSlot(bool isWeapon)
  {
    CampaignMission mission;
    string text;
    if (isWeapon)
    {
      mission = Cyvavio.ApplicationServices.ContentUnlockService.WeaponsMission.Previous;
      text = string.Format(Localization.Get("weapons.locked"), CommanderType.GetCommanderType(mission.CommanderId).Name);
    }
    else
    {
      mission = Cyvavio.ApplicationServices.ContentUnlockService.SpecialMission.Previous;
      text = string.Format(Localization.Get("specials.locked"), CommanderType.GetCommanderType(mission.CommanderId).Name);
    }

    // Removes the locked-content view from any earlier tap before adding a new one.
    NavigationController.ForegroundView.RemoveSubview(_ContentLockedView, null);
    _ContentLockedView = NavigationController.ForegroundView.AddSubview("locked_content", Cyvavio.Core.UI.Navigation.Animation.FadeIn, true) as ContentLockedView;
    _ContentLockedView.Initialize(text);
    _ContentLockedView.OnButtonClicked += () =>
    {
      NavigationController.ForegroundView.RemoveSubview(_ContentLockedView, Cyvavio.Core.UI.Navigation.Animation.FadeOut);
      SceneDirector.Instance.Context.Lobby.DestroyGame();
      Cyvavio.RequestService.CreateLobbyRequest req = new Cyvavio.RequestService.CreateLobbyRequest(false, (Cyvavio.RequestService.Response res, bool success) =>
                                                                                   {
                                                                                     if (success)
                                                                                     {
                                                                                       Cyvavio.ApplicationServices.CampaignService.SetCampaignGame(Cyvavio.ApplicationServices.CampaignService.CurrentCampaign.Identifier);
                                                                                       NavigationController.ForegroundView.RemoveSubview(_ContentLockedView, Cyvavio.Core.UI.Navigation.Animation.FadeOut);
                                                                                       NavigationController.Goto("[root]:home/imf_playmode/[campaign_storyboard]:campaign");
                                                                                     }
                                                                                   });
      GameManager.RequestSession.SendRequest(req);
    };
  }
  
  /// <summary>
  /// A profile update refreshes both the item list and the equip slots.
  /// </summary>
  private void ReceivedProfileDataUpdated()
  {
    DAS.Info("Garage_Equip_Item", "ReceivedProfileDataUpdated");
    ItemListView.ReloadData();
    UpdateEquipSlots();
  }

  // ListView cell delegate methods
  private void ReceivedDidSelectItemCell(object item, IndexPath indexPath)
  {
    // Selects the list row at the slot's index path, opens the item detail and plays the select
    // sound.
    ItemListView.SelectItemAtIndexPath(indexPath);
    PlayerSelectedCellForItem(item);
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
  }

  private void PlayerSelectedCellForItem(object item)
  {
    // The direct cast throws if a non-GameItem is passed. Unlike OnCardSelected, this path neither
    // uses the modal guard flag nor clears the new-item mark.
    GameItem gameItem = (GameItem)item;
    ItemShopItem shopItem = new ItemShopItem(gameItem.ItemType, gameItem.ItemName, ItemShopType.Item, 0);
    sb_CardDetail_Modal itemDetail = NavigationController.PresentModal("carddetail_modal") as sb_CardDetail_Modal;
    itemDetail.Initialize(shopItem, ItemAction.Equip, GameManager.CurrentGarageVehicle.ModelId, true);
    itemDetail.OnCloseButtonPressed += () =>
    {
      NavigationController.DismissModal();
    };
    itemDetail.OnActionButtonPressed += (itemSI, action) =>
    {
      NavigationController.DismissModal();
    };
  }
}
