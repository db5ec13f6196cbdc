/*
 * Drives the item shop screen. On transition in, it requests the shop items, shows the coin
 * balance, starts a once-per-second countdown, reports the shop visit as a directed-task event and
 * subscribes to shop, profile and task events. Transition out unsubscribes and cancels every
 * pending Invoke. Shop updates arrive in HandleShopItemsUpdated, which stores the slots, reseeds
 * the countdown, logs analytics and rebuilds the commander card. Selecting a card opens a detail
 * modal whose buy action finds the matching slot and sends either a commander or a slot purchase
 * request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio;

public class sb_CoinShop_ViewController : ViewController
{
  [SerializeField] private ListView _ItemShopListView;
  [SerializeField] private ItemShopListDataSource _ItemShopDataSource;
  [SerializeField] private CoinLabel _CurrentCoinsLabel;
  [SerializeField] private GameObject _CommanderPickContainer;
  [SerializeField] private Transform _CommanderPickBodyContainer;
  [SerializeField] private ListView _ItemListView;
  [SerializeField] private GameObject _CommanderItem;
  [SerializeField] private GameObject _CommanderItemSoldOut;
  [SerializeField] private GameObject _SlotItems;
  [SerializeField] private GameObject _SlotItemsSoldOut;
  [SerializeField] private OverdriveText _Time;
  [SerializeField] private OverdriveText _RefreshAmount;
  [SerializeField] private OverdriveButton _RefreshButton;
  [SerializeField] private GameObject _ItemDetailModalPrefab;

  private ShopItemCell _CommanderShopItemCell;
  private OverdriveButton _CommanderPickBuyItemButton;
  /// <summary>
  /// Regular slots from the last update, plus the commander slot when one exists, so the buy
  /// handler can resolve any selected card.
  /// </summary>
  private List<ItemShopSlot> _Slots = new List<ItemShopSlot>();
  /// <summary>
  /// Countdown in milliseconds, lowered by 1000 on each SetTimeText tick.
  /// </summary>
  private ulong _MillisecondsToRefresh;
  private ItemCard_View _CommanderItemCard;

  private const int TIME_REFRESH_SECONDS = 1;
  /// <summary>
  /// Blocks a second detail modal from opening until the current one is closed or used.
  /// </summary>
  private bool _HasShownModal = false;

  [DevButton()]
  private void LoadYesterday()
  {
    // Developer shortcut that requests the shop contents for one day before now.
    ApplicationServices.ItemShopService.RequestCurrentShopItems(DateTime.Now.Subtract(new TimeSpan(1,0,0,0)));
  }

  private void RegisterCallbacks()
  {
    ApplicationServices.ItemShopService.OnBuyItemCallback += HandleOnBuyItemCallback;
    ApplicationServices.ItemShopService.OnCurrentShopItemsUpdated += HandleShopItemsUpdated;
    ApplicationServices.ProfileService.OnLocalProfileDataUpdated += RefreshUI;
    ApplicationServices.DirectedTaskService.OnDirectedTaskComplete += OnDirectedTaskComplete;
  }

  private void UnregisterCallbacks()
  {
    ApplicationServices.ItemShopService.OnBuyItemCallback -= HandleOnBuyItemCallback;
    ApplicationServices.ItemShopService.OnCurrentShopItemsUpdated -= HandleShopItemsUpdated;
    ApplicationServices.ProfileService.OnLocalProfileDataUpdated -= RefreshUI;
    ApplicationServices.DirectedTaskService.OnDirectedTaskComplete -= OnDirectedTaskComplete;
  }

  protected override void WillTransitionIn()
  {
    ApplicationServices.ItemShopService.RequestCurrentShopItems();
    RefreshUI();

    DAS.Event("itemshop.enter", string.Empty);

    // Draws the countdown immediately, then every TIME_REFRESH_SECONDS.
    InvokeRepeating("SetTimeText", 0, TIME_REFRESH_SECONDS);

    _ItemListView.GetComponent<ItemListViewCellBinding>().OnCardSelected += OnCardSelected;
    _CurrentCoinsLabel.SetCoinText((int)ApplicationServices.ProfileService.GetLocalProfile().Coins, false);

    Cyvavio.ApplicationServices.DirectedTaskService.RequestRaiseTask(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.Navigation__ItemShop, 0), new DirectedTaskEventModifier[0]);

    ApplicationServices.ItemShopService.MarkItemsSeen();

    // Sets the refresh button's state from the current balance before its click handler is wired.
    UnlockRefreshButton();
    _RefreshButton.onClick.AddListener(() =>
    {
      // The button is disabled on click and re-checked after 2 seconds, which keeps rapid taps
      // from sending several rerolls.
      _RefreshButton.interactable = false;
      Invoke("UnlockRefreshButton", 2f);
      ApplicationServices.ItemShopService.Reroll();
    });

    RegisterCallbacks();
  }

  private void OnDirectedTaskComplete(ulong directedTask)
  {
    ApplicationServices.DirectedTaskService.ShowCelebrationModal(NavigationController, directedTask);
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
    CancelInvoke();
  }

  private void UnlockRefreshButton()
  {
    // Enabled only when coins are at least ReRollCost. For example, 40 coins against a cost of 50
    // leaves it disabled.
    if(ApplicationServices.ProfileService.GetLocalProfile().Coins < ApplicationServices.ItemShopService.ReRollCost)
    {
      _RefreshButton.interactable = false;
    }
    else
    {
      _RefreshButton.interactable = true;
    }
  }

  private void HandleOnBuyItemCallback(bool success, string slotId)
  {
    if(success)
    {
      // The commander pick is not a cell in the list view, so only regular slots are marked bought
      // there.
      if (slotId != "commanderSlot")
        _ItemListView.GetComponent<ItemListViewCellBinding>().SetItemBought(slotId, true);
    }
  }

  private string GetCoinString(uint cost)
  {
    return "¢" + cost.ToString();
  }

  private void SetTimeText()
  {
    int secondsToRefresh = 0;

    try
    {
      // If the value exceeds int.MaxValue, Convert throws and the display falls back to 00:00:00.
      // After the countdown passes zero, the unsigned subtraction wraps in an unchecked context,
      // giving the same result.
      secondsToRefresh = Convert.ToInt32(_MillisecondsToRefresh);
    }
    catch
    {
      DAS.Debug("CoinShop", "Seconds til refresh variable might be uninitialized: setting timer to 0");
    }

    // The value is milliseconds despite the variable name. For example, 3,725,000 ms shows
    // 01:02:05. The day component is not shown.
    TimeSpan refreshTimeSpan = new TimeSpan(0, 0, 0, 0, secondsToRefresh);
    _Time.text = TimePrependZero(refreshTimeSpan.Hours) + ":" + TimePrependZero(refreshTimeSpan.Minutes) + ":" + TimePrependZero(refreshTimeSpan.Seconds);
    // Subtracts after drawing, so the first tick shows the full value it was given.
    _MillisecondsToRefresh = _MillisecondsToRefresh - Convert.ToUInt64(TIME_REFRESH_SECONDS * 1000);
  }

  private string TimePrependZero(int time)
  {
    // Pads to two digits: 5 becomes "05", and 12 stays "12".
    if(time >= 10)
      return time.ToString();
    else
      return "0" + time.ToString();
  }

  private void HandleShopItemsUpdated(bool hasCommanderItem, CommanderPickItem commanderPickItem, ItemShopSlot[] slots, ulong millisecondsUntilRefresh)
  {
    var analyticsBuilder = new System.Text.StringBuilder();

    // Each update reseeds the countdown from the service value and redraws it at once.
    _MillisecondsToRefresh = millisecondsUntilRefresh;
    SetTimeText();

    analyticsBuilder.Append("refreshTimeSecs: ");
    analyticsBuilder.Append(_MillisecondsToRefresh/1000);

    _Slots = slots.ToList();
    if(hasCommanderItem)
    {
      // Appended so a buy on the commander card can be matched by OnCardSelected.
      _Slots.Add(commanderPickItem.slot);

      //analytics building
      analyticsBuilder.Append(" slot: C ");
      analyticsBuilder.Append(" id: ");
      analyticsBuilder.Append(commanderPickItem.slot.item.itemId);
      analyticsBuilder.Append(" type: ");
      analyticsBuilder.Append(commanderPickItem.slot.item.itemType.ToString());
      analyticsBuilder.Append(" bought?: ");
      analyticsBuilder.Append(commanderPickItem.slot.hasBeenPurchased);
    }

    for (int i=0; i<slots.Length; i++)
    {
      //analytics building
      analyticsBuilder.Append(" Slot: ");
      analyticsBuilder.Append(i);
      analyticsBuilder.Append(" Id: ");
      analyticsBuilder.Append(slots[i].item.itemId);
      analyticsBuilder.Append(" type: ");
      analyticsBuilder.Append(slots[i].item.itemType.ToString());
      analyticsBuilder.Append(" bought?: ");
      analyticsBuilder.Append(slots[i].hasBeenPurchased);
    }

    //give it to analytics
    DAS.Event("itemshop.updated", analyticsBuilder.ToString());

    //clever fun is being used to determine whether all the items are sold out
    bool slotsSoldOut = slots.All(s => s.hasBeenPurchased);

    _SlotItems.SetActive(!slotsSoldOut);
    _SlotItemsSoldOut.SetActive(slotsSoldOut);
    _RefreshAmount.text = ApplicationServices.ItemShopService.ReRollCost.ToString();
    // Shown only when a commander item exists and has already been bought.
    _CommanderItemSoldOut.SetActive(hasCommanderItem && commanderPickItem.slot.hasBeenPurchased);

    if(hasCommanderItem)
    {
      _CommanderPickContainer.SetActive(true);

      // Reset card if it exists
      if(_CommanderItemCard != null)
        Destroy(_CommanderItemCard.gameObject);

      // Set the new commander item
      if(!commanderPickItem.slot.hasBeenPurchased)
      {
        _CommanderItemCard = ItemCard_View.GenerateCard(commanderPickItem.slot.item, false);
        _CommanderItemCard.transform.SetParent(_CommanderPickBodyContainer);
        _CommanderItemCard.transform.localScale = Vector3.one;
        (_CommanderItemCard.transform as RectTransform).anchoredPosition = Vector3.zero;
        // Commander card selections go through the same handler as list cells.
        _CommanderItemCard.OnCardSelected += OnCardSelected;
      }
    }
    else
    {
      _CommanderPickContainer.SetActive(false);
    }
  }

  private void OnCardSelected(ItemCard_View view)
  {
    // Ignores cards with no item, and any selection made while a detail modal is already open.
    if (view.Item != null && !_HasShownModal)
    {
      _HasShownModal = true;
      var detailModal = NavigationController.PresentModal("carddetail_modal") as sb_CardDetail_Modal;

      detailModal.Initialize(view.Item, ItemAction.Buy, 0);

      detailModal.OnCloseButtonPressed += () =>
      {
        NavigationController.DismissModal();
        _HasShownModal = false;
      };

      detailModal.OnActionButtonPressed += (ItemShopItem item, ItemAction mode) =>
      {
        // Matches by both itemId and itemType across _Slots, which includes the commander slot.
        var slot = _Slots.FirstOrDefault(x => { return x.item.itemId == detailModal.Item.itemId && x.item.itemType == detailModal.Item.itemType; });
        // "commanderSlot" is the same id that HandleOnBuyItemCallback skips.
        if(slot.slotId == "commanderSlot")
        {
          ApplicationServices.ItemShopService.RequestBuyCommanderItem(slot.item);

          // analytics about commander item
          string analyticsString = "item: " + slot.item.itemId + " type: " + slot.item.itemType + " cost: " + slot.item.cost + " previous coins balance: " + (int)ApplicationServices.ProfileService.GetLocalProfile().Coins;
          DAS.Event("itemshop.buy_commander", analyticsString);
        }
        else
        {
          ApplicationServices.ItemShopService.RequestBuyItem(slot);

          // analytics about slot item
          string analyticsString = "slot: " + slot.slotId + " item: " + slot.item.itemId + " type: " + slot.item.itemType + " cost: " + slot.item.cost + " previous coins balance: " + (int)ApplicationServices.ProfileService.GetLocalProfile().Coins;
          DAS.Event("itemshop.buy_slot", analyticsString);
        }

        // The modal closes right after the request. The outcome arrives later through
        // HandleOnBuyItemCallback.
        NavigationController.DismissModal();
        _HasShownModal = false;
      };
    }
  }

  private void RefreshUI()
  {
    // Called whenever the profile service reports updated local profile data.
    _CurrentCoinsLabel.SetCoinText((int)ApplicationServices.ProfileService.GetLocalProfile().Coins, true);
  }
}
