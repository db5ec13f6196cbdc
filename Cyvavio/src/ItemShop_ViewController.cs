/*
 * Runs the main shop screen. On load it asks the item shop service for the current stock.
 * HandleShopItemsUpdated then receives the regular slots, an optional commander pick and the
 * milliseconds until the stock refreshes. It stores the slots, logs them as an analytics event,
 * switches the sold-out panels and rebuilds the commander card. Selecting a card opens one detail
 * modal at a time, and that modal's action button maps the item back to a stored slot and sends a
 * commander or regular buy request. While the screen is shown, a repeating invoke redraws the
 * countdown every second from a shared millisecond counter.
 */
using UnityEngine;
using System.Collections.Generic;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using System.Linq;
using System.Text;
using System;
using Cyvavio;

public class ItemShop_ViewController : ViewController {

  [SerializeField]
  private ListView _ItemShopListView;

  [SerializeField]
  private ItemShopListDataSource _ItemShopDataSource;

  [SerializeField]
  private GameObject _ItemShopDetailItemPrefab;

  [SerializeField]
  private GameObject _ItemShopDetailUpgradePrefab;

  [SerializeField]
  private CoinLabel _CurrentCoinsLabel;

  [SerializeField]
  private OverdriveText _CommanderName;
  [SerializeField]
  private ShopItemCell _CommanderShopItemCell;
  [SerializeField]
  private GameObject _CommanderPickContainer;

  [SerializeField]
  private Transform _CommanderPickBodyContainer;

  private ItemCard_View _CommanderItemCard;
  [SerializeField]
  private OverdriveImage _CommanderImage;
  [SerializeField]
  private OverdriveButton _CommanderPickBuyItemButton;

  [SerializeField]
  private ListView _ItemListView;

  [SerializeField]
  private GameObject _CommanderItem;
  [SerializeField]
  private GameObject _CommanderItemSoldOut;
  [SerializeField]
  private GameObject _SlotItems;
  [SerializeField]
  private GameObject _SlotItemsSoldOut;

  [SerializeField]
  private OverdriveText _Time;

  [SerializeField]
  private GameObject _ItemDetailModalPrefab;

  /// <summary>
  /// Holds the regular slots plus, when present, the commander slot, so the modal's action handler
  /// can find the slot for a chosen item.
  /// </summary>
  private List<ItemShopSlot> _Slots = new List<ItemShopSlot>();

  /// <summary>
  /// This value is set by each shop update. SetTimeText then lowers it by 1000 on every call.
  /// </summary>
  private ulong _MillisecondsToRefresh = 0;
  private const int TIME_REFRESH_SECONDS = 1;

  /// <summary>
  /// Allows only one detail modal at a time. The modal's close button and action button both clear
  /// it.
  /// </summary>
  private bool _HasShownModal = false;

  [DevButton]
  private void LoadYesterday() {
    // Requests the stock for the moment one day before now.
    ApplicationServices.ItemShopService.RequestCurrentShopItems(DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0)));
  }


  protected override void OnLoad() {
    base.OnLoad();
    ApplicationServices.ItemShopService.RequestCurrentShopItems();
    RefreshUI();
    DAS.Event("itemshop.enter", string.Empty);
  }

  override protected void RegisterCallbacks() {
    base.RegisterCallbacks();
    ApplicationServices.ItemShopService.OnBuyItemCallback += HandleOnBuyItemCallback;
    ApplicationServices.ItemShopService.OnCurrentShopItemsUpdated += HandleShopItemsUpdated;
    ApplicationServices.ProfileService.OnLocalProfileDataUpdated += RefreshUI;
  }

  override protected void UnregisterCallbacks() {
    base.UnregisterCallbacks();
    ApplicationServices.ItemShopService.OnBuyItemCallback -= HandleOnBuyItemCallback;
    ApplicationServices.ItemShopService.OnCurrentShopItemsUpdated -= HandleShopItemsUpdated;
    ApplicationServices.ProfileService.OnLocalProfileDataUpdated -= RefreshUI;
  }

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    // Draws the countdown at once and then every TIME_REFRESH_SECONDS. WillTransitionOut stops it.
    InvokeRepeating("SetTimeText", 0, TIME_REFRESH_SECONDS);

    //Initialize the list view of items
    _ItemListView.GetComponent<ItemListViewCellBinding>().OnCardSelected += OnCardSelected;
    _CurrentCoinsLabel.SetCoinText((int)ApplicationServices.ProfileService.GetLocalProfile().Coins, false);

    Cyvavio.ApplicationServices.DirectedTaskService.RequestRaiseTask(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.COIN_SHOP_UI_TOUR, 0), new DirectedTaskEventModifier[0]);
    ApplicationServices.ItemShopService.MarkItemsSeen();

  }

  protected override void WillTransitionOut() {
    base.WillTransitionOut();
    // Cancels every pending Invoke on this behaviour, which includes the repeating SetTimeText.
    CancelInvoke();
  }

  private void HandleOnBuyItemCallback(bool success, string slotId) {
    if (success) {

      // Only regular slots are marked bought in the item list, by slot id. Commander purchases are
      // not marked there.
      if (slotId != ItemShopService.COMMANDER_SLOT) {
        _ItemListView.GetComponent<ItemListViewCellBinding>().SetItemBought(slotId, true);
      }
    }
  }

  private string GetCoinString(uint cost) {
    return "¢" + cost.ToString();
  }

  private void SetTimeText() {
    int millisecondsToRefresh = 0;
    // Convert.ToInt32 throws OverflowException for values above int.MaxValue, and the catch then
    // keeps 0, so the timer reads 00:00:00. This also covers the case where a counter below 1000
    // wraps around near ulong.MaxValue after the subtraction at the end.
    try {
      millisecondsToRefresh = System.Convert.ToInt32(_MillisecondsToRefresh);
    } catch {
      DAS.Debug("CoinShop", "Seconds til refresh variable might be uninitialized: setting timer to 0");
    }
    TimeSpan timeToRefresh = new TimeSpan(0, 0, 0, 0, millisecondsToRefresh);
    // Each part is padded to two digits: 3,725,000 ms shows 01:02:05. Days are dropped, so
    // 90,000,000 ms (25 hours) shows 01:00:00.
    _Time.text = TimePrependZero(timeToRefresh.Hours) + ":" + TimePrependZero(timeToRefresh.Minutes) + ":" + TimePrependZero(timeToRefresh.Seconds);

    _MillisecondsToRefresh -= TIME_REFRESH_SECONDS * 1000;
  }

  private string TimePrependZero(int time) {
    // Values below 10 get one leading zero: 7 gives "07", and 12 stays "12".
    return ((time >= 10) ? time.ToString() : ("0" + time.ToString()));

  }

  private void HandleShopItemsUpdated(bool hasCommanderItem, CommanderPickItem commanderPickItem, ItemShopSlot[] slots, ulong millisecondsUntilRefresh) {
    StringBuilder dasInfo = new StringBuilder();

    // SetTimeText already subtracts one second before the log is written. For example, 60,000 ms
    // is drawn as 00:01:00, but refreshTimeSecs logs 59.
    _MillisecondsToRefresh = millisecondsUntilRefresh;
    SetTimeText();
    dasInfo.Append("refreshTimeSecs: ");
    dasInfo.Append(_MillisecondsToRefresh / 1000);
    // The stored slots are replaced rather than merged, and the commander slot is appended when
    // there is one.
    _Slots = slots.ToList();
    if (hasCommanderItem) {
      _Slots.Add(commanderPickItem.slot);
      dasInfo.Append(" slot: C ");
      dasInfo.Append(" id: ");
      dasInfo.Append(commanderPickItem.slot.item.itemId);
      dasInfo.Append(" type: ");
      dasInfo.Append(commanderPickItem.slot.item.itemType.ToString());
      dasInfo.Append(" bought?: ");
      dasInfo.Append(commanderPickItem.slot.hasBeenPurchased);
    }
    // Only regular slots are numbered here; the commander slot is tagged C above.
    for (int i = 0; i < slots.Length; i++) {
      dasInfo.Append(" Slot: ");
      dasInfo.Append(i);
      dasInfo.Append(" Id: ");
      dasInfo.Append(slots[i].item.itemId);
      dasInfo.Append(" type: ");
      dasInfo.Append(slots[i].item.itemType.ToString());
      dasInfo.Append(" bought?: ");
      dasInfo.Append(slots[i].hasBeenPurchased);
    }

    DAS.Event("itemshop.updated", dasInfo.ToString());

    // All returns true for an empty array, so an update with no regular slots shows the sold-out
    // panel.
    bool soldout = slots.All(s => s.hasBeenPurchased);

    _SlotItems.SetActive(soldout == false);
    _SlotItemsSoldOut.SetActive(soldout);
    _CommanderItemSoldOut.SetActive(hasCommanderItem && commanderPickItem.slot.hasBeenPurchased);

    //Initialize the commander slot UI
    if (hasCommanderItem) {
      _CommanderPickContainer.SetActive(true);
      // The previous commander card is destroyed before a new one is made, so cards do not stack.
      // A commander pick that has been bought gets no new card.
      if (_CommanderItemCard != null) {
        Destroy(_CommanderItemCard.gameObject);
      }
      if (!commanderPickItem.slot.hasBeenPurchased) {
        _CommanderItemCard = ItemCard_View.GenerateCard(
          commanderPickItem.slot.item, false, false);
        _CommanderItemCard.transform.SetParent(_CommanderPickBodyContainer);
        // After reparenting, the scale and anchored position are reset so the card sits at the
        // container's origin at its own size.
        _CommanderItemCard.transform.localScale = Vector3.one;
        (_CommanderItemCard.transform as RectTransform).anchoredPosition = Vector3.zero;
        _CommanderItemCard.OnCardSelected += OnCardSelected;
      }
      //Initialize the commander type
      CommanderType commander = CommanderType.GetCommanderType(commanderPickItem.commanderId);
      _CommanderImage.SetSpriteFromKey(commander.TorsoLargeImageResourceKey, commander.TorsoLargePlaceholderResourceKey);
      _CommanderName.text = commander.Name;
    } else {
      _CommanderPickContainer.SetActive(false);
    }
  }

  private void OnCardSelected(ItemCard_View view) {
    // Ignores cards without an item, and any click while a modal is already open.
    if (view.Item != null && !_HasShownModal) {
      _HasShownModal = true;
      ItemDetailModal_VC detailModal = PresentModalViewController(_ItemDetailModalPrefab) as ItemDetailModal_VC;
      detailModal.Initialize(view.Item, ItemAction.Buy, 0, true);
      detailModal.OnCloseButtonPressed += () => {
        detailModal.DismissViewController();
        _HasShownModal = false;
      };
      detailModal.OnActionButtonPressed += (item, mode) => {
        // Finds the stored slot whose item matches both the id and the type of the modal's item.
        ItemShopSlot slot = _Slots.FirstOrDefault(s => s.item.itemId == detailModal.Item.itemId && s.item.itemType == detailModal.Item.itemType);
        // The commander slot id sends only the slot's item to the commander buy request, while
        // other slots are sent whole. Both paths log the cost and the coin balance from before the
        // purchase.
        if (slot.slotId == ItemShopService.COMMANDER_SLOT) {
          ApplicationServices.ItemShopService.RequestBuyCommanderItem(slot.item);
          DAS.Event("itemshop.buy_commander", "item: " + slot.item.itemId + " type: " + slot.item.itemType + " cost: " + slot.item.cost + " previous coins balance: " + (int)ApplicationServices.ProfileService.GetLocalProfile().Coins);
        } else {
          ApplicationServices.ItemShopService.RequestBuyItem(slot);
          DAS.Event("itemshop.buy_slot", "slot: " + slot.slotId + " item: " + slot.item.itemId + " type: " + slot.item.itemType + " cost: " + slot.item.cost + " previous coins balance: " + (int)ApplicationServices.ProfileService.GetLocalProfile().Coins);
        }
        // Closes the modal and clears the guard right after sending the request, without waiting
        // for the buy result.
        detailModal.DismissViewController();
        _HasShownModal = false;
      };
    }
  }

  private void RefreshUI() {
    _CurrentCoinsLabel.SetCoinText((int)ApplicationServices.ProfileService.GetLocalProfile().Coins, true);
  }

}
