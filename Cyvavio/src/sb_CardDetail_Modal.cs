/*
 * Detail modal for one shop item: it shows the item's card and one action button, buy or equip,
 * chosen by the ItemAction passed to Initialize. Initialize stores the item, the action and the
 * vehicle model id. It then builds the card, decides which button shows and whether it is enabled,
 * wires the equip button to one of four handlers, and fills the panels for the item type. Close
 * and buy clicks are wired in WillTransitionIn and only forward to the public callbacks. The equip
 * handlers also raise OnActionButtonPressed and then change the local profile through
 * ProfileService.
 */
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;
using System;
using Cyvavio.UI;
using static Cyvavio.ApplicationServices;
using Cyvavio.Bridge;
using Cyvavio.Models;
using Cyvavio.DriveEngine.ExternalInterface;
using GenericEvent = Cyvavio.AudioMetaData.GameEvent.GenericEvent;
using Cyvavio.Core.Utilities;
using Cyvavio;

public class sb_CardDetail_Modal : ViewController 
{
  [SerializeField] private OverdriveButton _CloseButton;
  [SerializeField] private OverdriveButton _EquipButton;
  [SerializeField] private OverdriveButton _BuyButton;

  [SerializeField] private Text _ActionLabel;
  [SerializeField] private Text _PriceLabel;

  [SerializeField] private GameObject _TrackAndGesturePanel;
  [SerializeField] private Transform _TrackAnimationContainer;
  [SerializeField] private Transform _GestureAnimationContainer;
  [SerializeField] private OverdriveText _GestureLabel;

  [SerializeField] private GameObject _InfoPanel;
  [SerializeField] private OverdriveText _InfoLabel;
  [SerializeField] private OverdriveText _DescriptionLabel;

  [SerializeField] private Transform _CardContainerTransform;
  [SerializeField] private OverdriveText _ItemTitle;
  [SerializeField] private OverdriveText _ItemSubtitle;
  [SerializeField] private OverdriveImage _VehicleLogo;

  /// <summary>
  /// Raised by the close button; nothing happens if no handler is attached.
  /// </summary>
  public Action OnCloseButtonPressed;
  /// <summary>
  /// Receives Item and the action from Initialize. It is raised by the buy button and by every
  /// equip or unequip handler, including when an item handler stops at the locked overlay.
  /// </summary>
  public Action<ItemShopItem, ItemAction> OnActionButtonPressed;
  public ItemShopItem Item;
  /// <summary>
  /// Zero means no vehicle was given; the GetVehicleIDFor methods then fall back to the first
  /// eligible vehicle.
  /// </summary>
  private byte _VehicleModelID;

  private ItemAction _ButtonAction;
  private bool _IsEquipped;
  /// <summary>
  /// Set in the branch of Initialize for an upgrade that is not equipped. InitializeUpgrade reads
  /// it to choose between the swap notice and the remaining slot count.
  /// </summary>
  private bool _IsSameTypeEquipped;
  private string _EquippedUpgradeName = string.Empty;

  /// <summary>
  /// Colour of the info label when the upgrade can be equipped; red is used when it cannot.
  /// </summary>
  private Color COLOR_GREEN = new Color (0.314f, 0.671f, 0.0f);

  /// <summary>
  /// The locked-content overlay currently shown; ShowLockedModal replaces it on each call.
  /// </summary>
  private ContentLockedView _ContentLockedView;



  /// <summary>
  /// Only close and buy are wired here; the equip button gets its listener in Initialize, because
  /// its handler depends on the item's equipped state.
  /// </summary>
  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();
    _CloseButton.onClick.AddListener( () => 
    {
      if( OnCloseButtonPressed != null )
      {
        OnCloseButtonPressed();
      }
    } );
    
    _BuyButton.onClick.AddListener( OnButtonClicked );
  }
  
  private void OnButtonClicked()
  {
    if( OnActionButtonPressed != null )
    {
      OnActionButtonPressed( Item, _ButtonAction );
    }
  }
  
  /// <summary>
  /// Picks the vehicle that equip calls act on. Example: with EligibleVehicles [3, 5], a model id
  /// of 0 gives 3 and a model id of 5 gives 5. A single eligible vehicle always wins, whatever
  /// model id was passed. A nonzero model id is returned without checking it against the list.
  /// </summary>
  private byte GetVehicleIDForItem( GameItem item )
  {
    if( item.EligibleVehicles.Length == 1 )
    {
      return item.EligibleVehicles[0];
    }
    else if( _VehicleModelID == 0 )
    {
      return item.EligibleVehicles[0];
    }
    else
    {
      return _VehicleModelID;
    }
  }
  
  /// <summary>
  /// Same vehicle choice as GetVehicleIDForItem, applied to an upgrade's eligible vehicles.
  /// </summary>
  private byte GetVehicleIDForUpgrade( GameUpgradeGen2 upgrade )
  {
    if( upgrade.EligibleVehicles.Length == 1 )
    {
      return upgrade.EligibleVehicles[0];
    }
    else if( _VehicleModelID == 0 )
    {
      return upgrade.EligibleVehicles[0];
    }
    else
    {
      return _VehicleModelID;
    }
  }

  /// <summary>
  /// A bay type counts as locked until its unlock mission is completed: the weapons mission for
  /// weapons, the special mission for everything else. A missing mission counts as unlocked, as
  /// ContentUnlockService has it.
  /// </summary>
  private bool IsBayTypeLocked( bool isWeapon )
  {
    CampaignMission mission;
    if ( isWeapon )
    {
      mission = ApplicationServices.ContentUnlockService.WeaponsMission;
    }
    else
    {
      mission = ApplicationServices.ContentUnlockService.SpecialMission;
    }

    return mission != null && !mission.IsCompleted;
  }

  /// <summary>
  /// Called only after IsBayTypeLocked returned true, so mission is non-null here and its
  /// commander's name fills the localized message.
  /// </summary>
  private void ShowLockedModal( bool isWeapon )
  {
    CampaignMission mission;
    string lockedMessage;
    if ( isWeapon )
    {
      mission = ApplicationServices.ContentUnlockService.WeaponsMission;
      lockedMessage = string.Format( Localization.Get( "weapons.unequippable" ), CommanderType.GetCommanderType( mission.CommanderId ).Name );
    }
    else
    {
      mission = ApplicationServices.ContentUnlockService.SpecialMission;
      lockedMessage = string.Format( Localization.Get( "specials.unequippable" ), CommanderType.GetCommanderType( mission.CommanderId ).Name );
    }

    // The previous overlay is removed before a new one is added, so repeated taps leave only one
    // overlay on screen.
    NavigationController.ForegroundView.RemoveSubview( _ContentLockedView );
    _ContentLockedView = NavigationController.ForegroundView.AddSubview( "locked_content", Cyvavio.Core.UI.Navigation.Animation.FadeIn, true ) as ContentLockedView;
    _ContentLockedView.Initialize( lockedMessage );
    // The overlay's button opens the campaign view, where the unlocking mission can be played.
    _ContentLockedView.OnButtonClicked += () =>
    {
      ApplicationServices.CampaignService.LoadCampaignView( _ContentLockedView );
    };
  }

  /// <summary>
  /// The lock check comes first: while locked, the callback still fires but the profile is left
  /// unchanged. Otherwise the equip listeners are cleared, so further taps do nothing until
  /// Initialize runs again. An event and a sound are recorded, and then one of three profile calls
  /// is made.
  /// </summary>
  private void EquipItem()
  {
    GameItem item = GameItem.GetItem(Item.itemId);
    bool isWeapon = item.BayType == (uint)GameItem.eBayType.Weapon;
    bool isLocked = IsBayTypeLocked( isWeapon );

    if( isLocked )
    {
      ShowLockedModal( isWeapon );
      OnButtonClicked();
      return;
    }

    OnButtonClicked();
    _EquipButton.onClick.RemoveAllListeners();

    ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();

    string model = Vehicle.GetVehicleStringKey( GetVehicleIDForItem( item ) );
    // Records an event keyed by the vehicle's string key, with the item name as data.
    DAS.Event( "ui.garage.equip_item", model, new System.Collections.Generic.Dictionary<string, string>() { { "$data", item.ItemName } } );
    Cyvavio.Audio.GameAudioClient.PostUIEvent( GenericEvent.Play__Sfx_Ui__Equipitem );

    GameItem swapWithItem = null;

    // Only weapons check for a same-style item already in the bay; specials and other bay types
    // skip straight to the full-bay check.
    if( item.BayType == (uint)GameItem.eBayType.Weapon )
    {
      //if this is a weapon we check if there is a weapon that has the same slot info already equipped
		foreach( GameItem equippedItem in profile.EquippedAddons.GetItemsForBay( GetVehicleIDForItem( item ), item.BayType ) )
      {
        if( equippedItem.AddOnStyle == item.AddOnStyle )
        {
          swapWithItem = equippedItem;
          break;
        }
      }
    }

    // Precedence: swap with the same-style weapon, else swap with the item GetLastItemIfBayIsFull
    // returns, else a plain equip.
    if( swapWithItem != null )
    {
      ApplicationServices.ProfileService.SwapItemToVehicle( GetVehicleIDForItem( item ), item.ItemType, swapWithItem.ItemType );
    }
    else
    {
      GameItem possibleFullBayItem = profile.EquippedAddons.GetLastItemIfBayIsFull(GetVehicleIDForItem( item ), item );

      if( possibleFullBayItem != null )
      {
        ApplicationServices.ProfileService.SwapItemToVehicle( GetVehicleIDForItem( item ), item.ItemType, possibleFullBayItem.ItemType );
      }
      else
      {
        ApplicationServices.ProfileService.EquipItemToVehicle( GetVehicleIDForItem( item ), item.ItemType );
      }
    }
  }
  
  /// <summary>
  /// Uses the same lock gate as EquipItem. Here the event and sound come before the listeners are
  /// cleared, and the profile is not read.
  /// </summary>
  private void UnequipItem()
  {
    GameItem item = GameItem.GetItem(Item.itemId);
    bool isWeapon = item.BayType == (uint)GameItem.eBayType.Weapon;
    bool isLocked = IsBayTypeLocked( isWeapon );

    if( isLocked )
    {
      ShowLockedModal( isWeapon );
      OnButtonClicked();
      return;
    }

    OnButtonClicked();
    string model = Vehicle.GetVehicleStringKey( GetVehicleIDForItem( item ) );
    DAS.Event( "ui.garage.unequip_item", model, new System.Collections.Generic.Dictionary<string, string>() { { "$data", item.ItemName } } );
    Cyvavio.Audio.GameAudioClient.PostUIEvent( GenericEvent.Play__Sfx_Ui__Unequipitem );
    _EquipButton.onClick.RemoveAllListeners();
    ApplicationServices.ProfileService.UnequipItemFromVehicle( GetVehicleIDForItem( item ), item.ItemType );
  }

  /// <summary>
  /// Upgrades have no lock check.
  /// </summary>
  private void EquipUpgrade()
  {
    OnButtonClicked();
    _EquipButton.onClick.RemoveAllListeners();
    ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();

    GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(Item.itemId);
    string model = Vehicle.GetVehicleStringKey( GetVehicleIDForUpgrade( upgrade ) );
    DAS.Event( "ui.garage.equip_upgrade", model, new System.Collections.Generic.Dictionary<string, string>() { { "$data", upgrade.Name } } );
    Cyvavio.Audio.GameAudioClient.PostUIEvent( GenericEvent.Play__Sfx_Ui__Equipupgrade );

    // An equipped upgrade of the same type is swapped out, using the new id first and the old id
    // second. This matches the swap label Initialize shows in that case.
    GameUpgradeGen2 existingUpgrade = profile.EquippedAddons.GetSameTypeUpgradeIfEquipped(
        GetVehicleIDForUpgrade( upgrade ), upgrade);

    if( existingUpgrade != null )
    {
      ApplicationServices.ProfileService.SwapUpgradeToVehicle(GetVehicleIDForUpgrade( upgrade ),
          (uint) upgrade.UpgradeDefId, (uint) existingUpgrade.UpgradeDefId );
    }
    else
    {
      ApplicationServices.ProfileService.EquipUpgradeToVehicle( GetVehicleIDForUpgrade( upgrade ), upgrade.UpgradeDefId );
    }
  }

  /// <summary>
  /// Removes the upgrade from the vehicle that GetVehicleIDForUpgrade resolves, which is the same
  /// vehicle Initialize checked.
  /// </summary>
  private void UnequipUpgrade()
  {
    OnButtonClicked();
    _EquipButton.onClick.RemoveAllListeners();
    GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(Item.itemId);
    string model = Vehicle.GetVehicleStringKey( GetVehicleIDForUpgrade( upgrade ) );
    DAS.Event( "ui.garage.unequip_upgrade", model, new System.Collections.Generic.Dictionary<string, string>() { { "$data", upgrade.Name } } );
    Cyvavio.Audio.GameAudioClient.PostUIEvent( GenericEvent.Play__Sfx_Ui__Unequipupgrade );
    ApplicationServices.ProfileService.UnequipUpgradeFromVehicle( GetVehicleIDForUpgrade( upgrade ), upgrade.UpgradeDefId );
  }
  
  /// <summary>
  /// Sets up the modal's whole state. Buy shows the buy button, Equip shows the equip button, and
  /// any other action shows neither.
  /// </summary>
  public void Initialize( ItemShopItem item, ItemAction state, byte modelId, bool isModal = true )
  {
    Item = item;
    _ButtonAction = state;
    _VehicleModelID = modelId;
    
    ItemCard_View card = ItemCard_View.GenerateCard( item, true, true );
    card.transform.SetParent( _CardContainerTransform );
    card.transform.localScale = Vector3.one;
    card.transform.localPosition = Vector3.zero;
    
    // Both buttons start disabled; only the branches below enable one.
    _BuyButton.interactable = false;
    _EquipButton.interactable = false;

    _ItemSubtitle.gameObject.SetActive( false );

    _InfoLabel.color = Color.white;

    bool showBuy = false;
    bool showEquip = false;
    
    if( state == ItemAction.Buy )
    {
      // Example: with 120 coins and a cost of 150, the buy button is visible but cannot be
      // pressed.
      if( ApplicationServices.ProfileService.GetLocalProfile().Coins >= item.cost )
      {
        _BuyButton.interactable = true;
      }
      
      _ActionLabel.text = Localization.Get("itemshop.buynow");
      _PriceLabel.text = card.PriceString;

      showBuy = true;
    }
    else if( state == ItemAction.Equip )
    {
      _ActionLabel.text = Localization.Get("cyvavioButton.equip");
      showEquip = true;
      _IsEquipped = false;

      bool canEquip = true;

      ProfileEquippedAddons profile = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons;
      if( Item.itemType == ItemShopType.Item )
      {
        //if its a weapon/special/addon we set the button as equipped/unequipped based on that item only being equipped in that vehicle
        GameItem weapon1 = GameItem.GetItem(Item.itemId);
        // The item counts as equipped when its item type is found among that vehicle's items.
        _IsEquipped = profile.GetItemsForVehicle( GetVehicleIDForItem( weapon1 ) ).Find( weapon1.ItemType ) != null;
        System.Collections.Generic.List<GameItem> items = profile.GetItemsForBay( GetVehicleIDForItem( weapon1 ), weapon1.BayType );
        // An unequipped item can always be equipped. An equipped one can be unequipped only if its
        // bay holds more than one item, so the last item in a bay cannot be removed.
        canEquip = !_IsEquipped || items.Count > 1;

        // One listener is added per call; the handlers remove it with RemoveAllListeners once they
        // run.
        if( _IsEquipped )
        {
          _EquipButton.GetComponentInChildren<Text>().text = Localization.Get("cyvavioButton.unequip");
          _EquipButton.onClick.AddListener( () => 
          { 
            UnequipItem();
          });
        }
        else
        {
          _EquipButton.GetComponentInChildren<Text>().text = Localization.Get("cyvavioButton.equip");
          _EquipButton.onClick.AddListener( () => 
          { 
            EquipItem();
          });
        }

        _EquipButton.interactable = canEquip;
      }
      else if( Item.itemType == ItemShopType.Upgrade )
      {
        GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade( Item.itemId );
        byte vehicleId = GetVehicleIDForUpgrade( upgrade );
        _IsEquipped = profile.GetUpgradesForVehicle( vehicleId ).Find( upgrade.UpgradeDefId ) != null;
        // An equipped upgrade stays pressable so that it can be unequipped. Otherwise
        // CanEquipUpgrade, asked about a count of 1, decides.
        canEquip = _IsEquipped || profile.CanEquipUpgrade( GetVehicleIDForUpgrade( upgrade ), upgrade, 1 );

        if( _IsEquipped )
        {
          _EquipButton.GetComponentInChildren<Text>().text = Localization.Get("cyvavioButton.unequip");
          _EquipButton.onClick.AddListener( () => 
          { 
            UnequipUpgrade();
          });
        }
        else
        {

          // If an upgrade of the same type is already on the vehicle, the label becomes swap and
          // its name is kept for the info text. Otherwise the stored name is this upgrade's own
          // name.
          var existingUpgrade = profile.GetSameTypeUpgradeIfEquipped(vehicleId, upgrade);
          _IsSameTypeEquipped = existingUpgrade != null;
          _EquippedUpgradeName = existingUpgrade == null ? upgrade.Name : existingUpgrade.Name;

          string equipTextKey = _IsSameTypeEquipped ? "cyvavioButton.swap" : "cyvavioButton.equip";
          _EquipButton.GetComponentInChildren<Text>().text = Localization.Get(equipTextKey);
          _EquipButton.onClick.AddListener( () => 
          { 
            EquipUpgrade();
          });
        }
        // Only the upgrade branch recolours the info label; every other path keeps the white set
        // above.
        if(!canEquip)
        {
          _InfoLabel.color = Color.red;
        }
        else
        { 
          _InfoLabel.color = COLOR_GREEN;
        }

        _EquipButton.interactable = canEquip;
      }
    }
      
    _BuyButton.gameObject.SetActive( showBuy );
    _EquipButton.gameObject.SetActive( showEquip );
    
    // Content is filled after the button logic, because InitializeUpgrade depends on
    // _IsSameTypeEquipped and _EquippedUpgradeName set above. Consumable and any unknown type
    // share one branch.
    switch( item.itemType )
    {
    case ItemShopType.Item:
      InitializeWeapon( item );
      break;
    case ItemShopType.Upgrade:
      InitializeUpgrade( item );
      break;
    case ItemShopType.Consumable:
    default:
      InitializeConsumable( item );
      break;
    }
  }
  
  /// <summary>
  /// Hides the info panel and shows the gesture and track panel, whose two animation prefabs are
  /// keyed by SchematicName and IconName.
  /// </summary>
  private void InitializeWeapon( ItemShopItem item )
  {
    GameItem gameItem = GameItem.GetItem(item.itemId);
    _DescriptionLabel.text = gameItem.ItemDescription;

    _InfoPanel.SetActive( false );

    _TrackAndGesturePanel.SetActive( true );
    // The gesture text comes from the localization key "itemGesture." followed by the schematic
    // name.
    _GestureLabel.text = Localization.Get("itemGesture." + gameItem.SchematicName);

    _ItemSubtitle.gameObject.SetActive( true );
    
    InstantiateGestureObject( gameItem );
    InstantiateTrackAnimationObject( gameItem );

    string logo = MetaGameServices.GetVehicleLogoResourceKey( GetVehicleIDForItem( gameItem ) );
    _VehicleLogo.gameObject.SetActive( true );
    _VehicleLogo.SetSpriteFromKey( logo, null );

    _ItemTitle.text = gameItem.ItemName;
    // The subtitle is the localized class of the AddOnStyle, upper-cased.
    _ItemSubtitle.text = Localization.Get( "itemClass." + gameItem.AddOnStyle.ToString() ).ToUpper();
  }
  
  private void InitializeUpgrade( ItemShopItem item )
  {
    GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(item.itemId);
    _DescriptionLabel.text = upgrade.Description;

    // The singular key is used only for exactly one slot; zero or several slots use the multiple
    // key.
    string numSlotsString = "garage.upgradeDetailView.slotsRequired." + ( upgrade.NumSlotsUsed != 1 ? "multiple" : "single" );
    ProfileEquippedAddons profile = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons;

    byte vehicleId = GetVehicleIDForUpgrade( upgrade );
    string requiresString = string.Format( Localization.Get( numSlotsString ), upgrade.NumSlotsUsed ) + "\n ";
    string availablePointsString;
    {
      uint slotsRemaining = profile.GetUpgradeSlotsRemaining( vehicleId ); 
      availablePointsString = string.Format("({0} {1})", slotsRemaining.ToString(), Localization.Get("garageVehicleDetail.pointsAvailable"));
    }
    // The info text is the requirement line followed by either the swap notice or the free slot
    // count. Example: NumSlotsUsed 2 with 3 slots remaining gives the multiple-slot text formatted
    // with 2, then "(3 " plus the points-available text and ")".
    string swapString = string.Format("({0} {1})", Localization.Get("garage.upgradeDetailView.swapNotice"), _EquippedUpgradeName);

    (_InfoLabel as Text).text = requiresString + ((_IsSameTypeEquipped) ? swapString : availablePointsString);
    _InfoPanel.SetActive( true );

    _TrackAndGesturePanel.SetActive( false );

    string logo = MetaGameServices.GetVehicleLogoResourceKey( GetVehicleIDForUpgrade( upgrade ) );
    _VehicleLogo.gameObject.SetActive( true );
    _VehicleLogo.SetSpriteFromKey( logo, null );

    _ItemTitle.text = upgrade.Name;
  }

  /// <summary>
  /// Loads the prefab "ItemDetailAnimations/" plus the schematic name and instantiates it before
  /// clearing the container. It is parented only after the clear, so the clear never touches it.
  /// </summary>
  private void InstantiateGestureObject( GameItem item )
  {
    // First load the appropriate prefab
    GameObject prefab = ResourceCache.sInstance.LoadAsset<GameObject>("ItemDetailAnimations/" + item.SchematicName, false);

    // Instantiate it!
    GameObject obj = UnityEngine.Object.Instantiate( prefab );

    // Clean out all children
    for (int i=_GestureAnimationContainer.childCount - 1; i >= 0; --i)
    {
      // Children are removed from the last index down. Unity's Destroy takes effect later in the
      // frame, so the loop does not depend on children disappearing while it runs.
      Destroy( _GestureAnimationContainer.GetChild(i).gameObject );
    }

    // Parent the object
    obj.transform.SetParent( _GestureAnimationContainer );
    obj.transform.localScale = Vector3.one;
    obj.transform.localPosition = Vector3.zero;
    obj.SetActive( true );
  }

  /// <summary>
  /// Same steps as InstantiateGestureObject, keyed by the item's icon name and placed in the track
  /// container.
  /// </summary>
  private void InstantiateTrackAnimationObject( GameItem item )
  {
    // First load the appropriate prefab
    GameObject prefab = ResourceCache.sInstance.LoadAsset<GameObject>("ItemDetailAnimations/" + item.IconName, false);

    // Instantiate it!
    GameObject obj = UnityEngine.Object.Instantiate( prefab );

    // Clean out all children
    for (int i=_TrackAnimationContainer.childCount - 1; i >= 0; --i)
    {
      Destroy( _TrackAnimationContainer.GetChild(i).gameObject );
    }

    // Parent the object
    obj.transform.SetParent( _TrackAnimationContainer );
    obj.transform.localScale = Vector3.one;
    obj.transform.localPosition = Vector3.zero;
    obj.SetActive( true );
  }

  /// <summary>
  /// Shows the info panel without setting its text here, and hides the gesture panel and the
  /// vehicle logo.
  /// </summary>
  private void InitializeConsumable( ItemShopItem item )
  {
    _InfoPanel.SetActive( true );

    _TrackAndGesturePanel.SetActive( false );

    _VehicleLogo.gameObject.SetActive( false );
  }
  
  private string GetUpgradeInfoString( ItemShopItem item )
  {
    string infoText = string.Empty;

    infoText += this.GetUpgradeRequiresString( item ) + "\n";

    return infoText;
  }
  
  /// <summary>
  /// Returns an empty string for anything but an upgrade. Otherwise it uses the same single or
  /// multiple slot wording as InitializeUpgrade, formatted with the slot count.
  /// </summary>
  private string GetUpgradeRequiresString( ItemShopItem item )
  {
    if( item.itemType != ItemShopType.Upgrade )
    {
      return string.Empty;
    }

    GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(item.itemId);

    string str = string.Empty;
    if( upgrade.NumSlotsUsed == 1 )
    {
      str = string.Format( Localization.Get( "garage.upgradeDetailView.slotsRequired.single" ), upgrade.NumSlotsUsed );
    }
    else
    {
      str = string.Format( Localization.Get( "garage.upgradeDetailView.slotsRequired.multiple" ), upgrade.NumSlotsUsed );
    }

    return str;
  }

  private void SetActionText( string text )
  {
    _ActionLabel.text = text;
  }
  
}
