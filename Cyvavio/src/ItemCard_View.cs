/*
 * Displays one shop card: a factory loads a prefab chosen by item type, or the coin prefab, then
 * instantiates and activates it. Initialize fills text, sprites and tints from game item or
 * upgrade data, with colors taken from the skin of the item's first eligible vehicle. Initialize
 * rewires the card button on every call, so a reused card can be reinitialized without stacking
 * listeners, and a tap passes the card itself to OnCardSelected. Display mode hides the cost
 * labels, and a display card in a detail modal has its button disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Core.Utilities;

public class ItemCard_View : Cyvavio.Core.UI.Navigation.View {

  public delegate void CardSelectedEvent(ItemCard_View card);
  /// <summary>
  /// Called with this card when its button is clicked; while null, clicks do nothing.
  /// </summary>
  public CardSelectedEvent OnCardSelected;
  /// <summary>
  /// Set only by the shop-item Initialize; the coin overload leaves it unchanged.
  /// </summary>
  public ItemShopItem Item { get; private set; }

  #region SerializeFields

  [SerializeField]
  private OverdriveText ItemName;

  [SerializeField]
  private OverdriveText Cost;

  [SerializeField]
  private OverdriveText Level;

  [SerializeField]
  private OverdriveText InventoryCount;

  [SerializeField]
  private OverdriveText ItemType;

  [SerializeField]
  private OverdriveImage ItemImage, ItemTypeImage;

  [SerializeField]
  private OverdriveImage TintableHeader;

  [SerializeField]
  private OverdriveImage TintableLevelBackground, TintableCostBackground, TintableInventoryBackground;

  [SerializeField]
  private OverdriveImage TintableWeaponsDiagram;

  [SerializeField]
  private OverdriveImage TintableAffectCountIcon;

  [SerializeField]
  private OverdriveImage TintableGlow, TintableBackground, TintableFrame;

  [SerializeField]
  private OverdriveImage _CardPowerImage;

  [SerializeField]
  private OverdriveButton _CardButton;

  [SerializeField]
  private OverdriveImage _CardShadow;

  [SerializeField]
  private GameObject _Badge;

  #endregion

  /// <summary>
  /// Returns an active, initialized card with no parent; the caller places it in the hierarchy.
  /// </summary>
  public static ItemCard_View GenerateCard(ItemShopItem item, bool display = false, bool isDetailModal = false) {
    GameObject cardObject = InstantiateCardObject(item);
    cardObject.SetActive(true);
    ItemCard_View itemCard = cardObject.GetComponent<ItemCard_View>();
    itemCard.Initialize(item, display, isDetailModal);
    return itemCard;
  }

  public static ItemCard_View GenerateCard(int coins, bool display = false, bool isDetailModal = false) {
    GameObject cardObject = InstantiateCardObject(coins);
    cardObject.SetActive(true);
    ItemCard_View itemCard = cardObject.GetComponent<ItemCard_View>();
    itemCard.Initialize(coins, display, isDetailModal);
    return itemCard;
  }

  private static GameObject InstantiateCardObject(ItemShopItem item) {
    string prefabName = string.Empty;
    switch (item.itemType) {
    case ItemShopType.Item:
      prefabName = "WeaponCard";
      break;
    case ItemShopType.Upgrade:
      prefabName = "UpgradeCard";
      break;
    case ItemShopType.Consumable:
      prefabName = "ConsumableCard";
      break;
    }
    // Prefabs load from "ItemCardPrefabs/" plus the type's name, so an Upgrade loads
    // "ItemCardPrefabs/UpgradeCard".
    GameObject cardPrefab = ResourceCache.sInstance.LoadAsset<GameObject>("ItemCardPrefabs/" + prefabName);
    return Instantiate<GameObject>(cardPrefab);
  }

  private static GameObject InstantiateCardObject(int coins) {
    GameObject cardPrefab = ResourceCache.sInstance.LoadAsset<GameObject>("ItemCardPrefabs/CoinCard");
    return Instantiate<GameObject>(cardPrefab);
  }


  private string CentSymbol {
    get {
      return "¢";
    }
  }

  public void SetButtonAudio(AudioController.UIButtonAudioEvent buttonSound) {
    _CardButton.SoundEvent = buttonSound;
  }

  public string PriceString {
    get {
      // Reads the shop item's own cost, while the Cost label set during initialization shows the
      // game data Price. Item is null until the shop-item Initialize has run.
      return CentSymbol + Item.cost;
    }
  }

  public void ShouldShowBadge(bool show) {
    // The badge field is optional.
    if (_Badge != null) {
      _Badge.SetActive(show);
    }
  }

  public void ShowShadow(bool show) {
    _CardShadow.gameObject.SetActive(show);
  }

  public void ShowGlow(bool show) {
    TintableGlow.gameObject.SetActive(show);
  }

  public void ShowBackground(bool show) {
    TintableBackground.gameObject.SetActive(show);
  }

  public void TintBackground(Color color) {
    TintableBackground.color = color;
  }

  /// <summary>
  /// Only the alpha of the given color is replaced; its RGB is kept.
  /// </summary>
  public void TintBackground(Color color, float alpha) {
    color.a = alpha;
    TintableBackground.color = color;
  }

  public void TintFrame(Color color) {
    TintableFrame.color = color;
  }

  public void TintItemTypeImage(Color color) {
    ItemTypeImage.color = color;
  }

  public void Initialize(ItemShopItem item, bool display, bool isDetailModal) {
    Item = item;
    // Consumable and any unlisted type go to InitializeConsumable, which changes nothing, so those
    // cards keep the prefab's own content.
    switch (item.itemType) {
    case ItemShopType.Item:
      InitializeWeapon(item, display);
      break;
    case ItemShopType.Upgrade:
      InitializeUpgrade(item, display);
      break;
    case ItemShopType.Consumable:
    default:
      InitializeConsumable(item, display);
      break;
    }
    // The button stays enabled unless the card is both a display card and in a detail modal;
    // display true with isDetailModal false still allows taps.
    _CardButton.enabled = !(display && isDetailModal);
    // Clearing first keeps a reinitialized card from firing OnCardSelected once for every earlier
    // Initialize.
    _CardButton.onClick.RemoveAllListeners();
    _CardButton.onClick.AddListener(() => {
      if (OnCardSelected != null) {
        OnCardSelected(this);
      }
    }
    );
  }

  public void Initialize(int coins, bool display, bool isDetailModal) {
    // Only the name label changes; every other field keeps its prefab value.
    ItemName.text = CentSymbol + coins;
    _CardButton.enabled = !(display && isDetailModal);
    _CardButton.onClick.RemoveAllListeners();
    _CardButton.onClick.AddListener(() => {
      if (OnCardSelected != null) {
        OnCardSelected(this);
      }
    }
    );
  }

  private void InitializeWeapon(ItemShopItem item, bool display) {
    GameItem gameItem = GameItem.GetItem(item.itemId);
    // All three colors come from the first eligible vehicle's skin entry, so EligibleVehicles must
    // be non-empty and its first entry must be present in the skin dictionary.
    Color mainColor = VehicleSkinData.CurrentData.VehicleSkinDataDict[gameItem.EligibleVehicles[0]].skinBaseColor;
    Color backgroundColor = VehicleSkinData.CurrentData.VehicleSkinDataDict[gameItem.EligibleVehicles[0]].skinHighlight1;
    Color attackStartColor = VehicleSkinData.CurrentData.VehicleSkinDataDict[gameItem.EligibleVehicles[0]].skinHighlight2;
    TintableWeaponsDiagram.SetSpriteFromKey("Icons/ui_icon_" + gameItem.IconName);
    TintableWeaponsDiagram.color = attackStartColor;
    // Items in the attack bay get the weapon mode icon; every other bay type gets the special
    // icon.
    ItemTypeImage.SetSpriteFromKey("Icons/ui_icon_mode_" + (gameItem.BayType == GameItem.ATTACK_BAY_TYPE ? "weapon" : "special"));

    ItemName.text = gameItem.ItemName;
    ItemType.text = Localization.Get("itemClass." + gameItem.AddOnStyle.ToString());

    Cost.text = CentSymbol + gameItem.Price;
    // The cost text and its background are shown only when the card is not in display mode.
    Cost.gameObject.SetActive(!display);
    TintableCostBackground.gameObject.SetActive(!display);

    Level.text = gameItem.Level.ToString();

    ItemImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(gameItem, ItemImageSize.Medium));
    TintableBackground.color = mainColor;
    TintableGlow.color = backgroundColor;
    TintableCostBackground.color = attackStartColor;
    TintableLevelBackground.color = attackStartColor;
    // ItemPower is used directly as the power bar image's fill amount.
    _CardPowerImage.fillAmount = gameItem.ItemPower;
  }

  private void InitializeUpgrade(ItemShopItem item, bool display) {
    GameUpgradeGen2 upgradeItem = GameUpgradeGen2.GetUpgrade(item.itemId);
    Color mainColor = VehicleSkinData.CurrentData.VehicleSkinDataDict[upgradeItem.EligibleVehicles[0]].skinBaseColor;
    Color backgroundColor = VehicleSkinData.CurrentData.VehicleSkinDataDict[upgradeItem.EligibleVehicles[0]].skinHighlight1;
    Color attackStartColor = VehicleSkinData.CurrentData.VehicleSkinDataDict[upgradeItem.EligibleVehicles[0]].skinHighlight2;
    ItemName.text = upgradeItem.Name;

    Cost.text = CentSymbol + upgradeItem.Price;
    Cost.gameObject.SetActive(!display);
    TintableCostBackground.gameObject.SetActive(!display);

    ItemImage.SetSpriteFromKey(upgradeItem.GetUpgradeResourceKey(ItemImageSize.Medium));
    // The slot art is picked by slot count, so an upgrade using 2 slots loads
    // "ItemCardArt/ui_item_card_slot_2".
    ItemTypeImage.SetSpriteFromKey("ItemCardArt/ui_item_card_slot_" + upgradeItem.NumSlotsUsed);
    ItemTypeImage.color = attackStartColor;
    TintableBackground.color = mainColor;
    TintableGlow.color = backgroundColor;
    TintableCostBackground.color = attackStartColor;
  }

  private void InitializeConsumable(ItemShopItem item, bool display) {
  }
}
