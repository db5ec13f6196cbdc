using System.Collections.Generic;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.RequestService;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

/// <summary>
/// Store catalog screen with category tabs, a review-cart button, one-click Apple Pay per item and
/// a virtual rewards popup.
/// </summary>
public class sb_StoreHome_ViewController : ViewController
{
  public OverdriveButton ReviewCartButton;
  public Text ReviewCartButtonQuantityText;

  public TabView StoreTabView;
  public StoreTab_DataSource StoreTabDataSource;

  public GameObject Spinner;
  public GameObject NotificationBadge;

  // Section for applePay popup alert
  private bool didClickReviewCartButton;
  private bool isApplePay;
  /// <summary>
  /// Copy of the pending additions taken when one-click Apple Pay starts, because that operation
  /// clears them. OnCartUpdated puts them back later.
  /// </summary>
  private Dictionary<string, CartItemUpdate> savedPendingCartAdditions;

  // Section for VirtualRewards popup
  public GameObject VirtualRewardsPopup;
  public OverdriveButton VirtualRewardsCloseButton;
  public OverdriveImage VirtualRewardsPopupLootIcon;
  public ListView VirtualRewardsListView;
  public VirtualRewards_DataSource VirtualRewardsDataSource;

  [SerializeField]
  private StoreAlertHelper _StoreAlertHelper = null;

  protected override void WillTransitionIn()
  {
    UpdateCartUI();
    ReviewCartButton.onClick.AddListener(OnReviewCartButtonPressed);
    VirtualRewardsCloseButton.onClick.AddListener(OnVirtualRewardsCloseButtonPressed);
    isApplePay = false;
    didClickReviewCartButton = false;
    // Recreated on every entry, so additions saved during an earlier visit are never restored.
    savedPendingCartAdditions = new Dictionary<string, CartItemUpdate>();
    VirtualRewardsPopup.SetActive(false);
    DAS.Event("app.store.enter.apple_pay.status", Cyvavio.ApplicationServices.StoreService.IsApplePaySupported ? "true" : "false");
    Cyvavio.ApplicationServices.DirectedTaskService.RequestRaiseTask(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.StorePurchase, (ushort)StoreDirectedTask.Enter),
                                                                  new DirectedTaskEventModifier[0]);
    RegisterCallbacks();

    if (Cyvavio.ApplicationServices.StoreService.GetCurrentStore().IsEmpty())
    {
      // The catalog is fetched only when the cached store is empty. Otherwise the cached data is
      // drawn at once.
      Cyvavio.RequestService.StoreCatalogRequest storeCatalogRequest = new Cyvavio.RequestService.StoreCatalogRequest(OnStoreUpdated);
      GameManager.RequestSession.SendRequest(storeCatalogRequest);
      Spinner.SetActive(true);
    }
    else
    {
      UpdateStoreUI();
    }
  }

  private void OnDirectedTaskComplete(ulong directedTask)
  {
    Cyvavio.ApplicationServices.DirectedTaskService.ShowCelebrationModal(NavigationController, directedTask);
  }

  private void RegisterCallbacks()
  {
    Cyvavio.ApplicationServices.StoreService.OnCartDataUpdated += OnCartUpdated;
    Cyvavio.ApplicationServices.StoreService.OnRequestAddItemToCart += OnRequestAddItem;
    Cyvavio.ApplicationServices.StoreService.OnRequestSetCartItemQuantity += OnNetworkRequest;
    StoreTabView.OnTabBarBackButtonClicked += OnHomeButtonPressed;
    StoreTabView.OnTabBarTabClicked += OnTabBarPressed;
    Cyvavio.ApplicationServices.StoreService.OnApplePayCompleted += OnApplePayCompleted;
    Cyvavio.ApplicationServices.StoreService.OnVirtualRewardsAvailable += OnVirtualRewardsAvailable;
    Cyvavio.ApplicationServices.DirectedTaskService.OnDirectedTaskComplete += OnDirectedTaskComplete;
  }

  private void UnregisterCallbacks()
  {
    Cyvavio.ApplicationServices.StoreService.OnCartDataUpdated -= OnCartUpdated;
    Cyvavio.ApplicationServices.StoreService.OnRequestAddItemToCart -= OnRequestAddItem;
    Cyvavio.ApplicationServices.StoreService.OnRequestSetCartItemQuantity -= OnNetworkRequest;
    StoreTabView.OnTabBarBackButtonClicked -= OnHomeButtonPressed;
    StoreTabView.OnTabBarTabClicked -= OnTabBarPressed;
    Cyvavio.ApplicationServices.StoreService.OnApplePayCompleted -= OnApplePayCompleted;
    Cyvavio.ApplicationServices.StoreService.OnVirtualRewardsAvailable -= OnVirtualRewardsAvailable;
    Cyvavio.ApplicationServices.DirectedTaskService.OnDirectedTaskComplete -= OnDirectedTaskComplete;
    StopAllCoroutines();
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
    // save the current state of the UI to be restored when the store is opened.
    Cyvavio.ApplicationServices.StoreService.ShowSpecificTab = true;
    Cyvavio.ApplicationServices.StoreService.StartingStoreCategory = Cyvavio.ApplicationServices.StoreService.GetCategoryForIndex(StoreTabView.CurrentTab);
  }

  private void OnStoreUpdated(Response response, bool success, string errorMessage)
  {
    // A failed refresh shows an alert only when there is no cached catalog to display. The
    // UpdateStoreUI call below still runs on either path.
    if (!success && Cyvavio.ApplicationServices.StoreService.GetCurrentStore().IsEmpty())
    {
      // Turn off the spinner so the user can press the back button
      Spinner.SetActive(false);
      // Also show an alert and allow the user to return home
      NavigationController.ShowAlert(_StoreAlertHelper.GetNoInternetAlertDescription(), delegate (AlertView alertView, AlertButtonFlag result)
      {
        OnHomeButtonPressed();
      });
    }
    UpdateStoreUI();
    Spinner.SetActive(false);
  }

  private void OnCartUpdated(bool success, int errorCode, string errorMessage)
  {
    // During one-click Apple Pay the cart refresh is handled by OnApplePayCompleted. Without a
    // review-cart press the cart is refreshed here, but no review screen is pushed.
    if (isApplePay)
    {
      // Do not update UI in this case, because it's taken care of in apple pay callback
      return;
    }
    // restore the pending cart additions since they're wiped out after update operation 
    if (savedPendingCartAdditions.Count != 0)
    {
      // A copy is written back so that the Clear below does not empty the dictionary the cart now
      // holds.
      Cyvavio.ApplicationServices.StoreService.GetCurrentCart().PendingCartAdditions = new Dictionary<string, CartItemUpdate>(savedPendingCartAdditions);
      savedPendingCartAdditions.Clear();
    }
    DAS.Debug("StoreBehaviour::OnCartUpdated", "Updated cart is: " + Cyvavio.ApplicationServices.StoreService.GetCurrentCart().ToString());
    UpdateCartUI();
    Spinner.SetActive(false);
    if (!success)
    {
      if (NavigationController.IsAlertBeingShown)
      {
        // Error alert
        return;
      }
      AlertDescription alertDescription;
      if (errorCode < 0)
      {
        alertDescription = _StoreAlertHelper.GetNoInternetAlertDescription();
      }
      else
      {
        alertDescription = _StoreAlertHelper.GetAvailabilityAlertDescription();
      }
      NavigationController.ShowAlert(alertDescription, null);
    }
    else
    {
      if (didClickReviewCartButton)
      {
        NavigationController.Segue("store_checkoutsummary");
      }
    }
  }

  private void OnRequestAddItem()
  {
    // Three tweens with staggered delays, at 0, 0.2 and 0.4 s, pulse the badge: up to 1.75, down
    // to 0.75, then back to 1 over 0.6 s in total.
    NotificationBadge.transform.DOScale(1.75f, 0.2f).SetEase(Ease.OutExpo);
    NotificationBadge.transform.DOScale(0.75f, 0.2f).SetEase(Ease.OutExpo).SetDelay(0.2f);
    NotificationBadge.transform.DOScale(1f, 0.2f).SetEase(Ease.OutExpo).SetDelay(0.4f);
    UpdateCartUI();
  }

  private void OnNetworkRequest()
  {
    Spinner.SetActive(true);
  }

  private void OnHomeButtonPressed()
  {
    NavigationController.Pop();
  }

  private void OnTabBarPressed(int previous, int current)
  {
    List<string> categories = Cyvavio.ApplicationServices.StoreService.GetCurrentStore().GetStoreItemCategories();
    // Tab indices beyond the category list, or a null category, are logged as "invalid" instead of
    // throwing.
    string current_category = ((current >= categories.Count) || categories[current] == null) ? "invalid" : categories[current];
    string previous_category = ((previous >= categories.Count) || categories[previous] == null) ? "invalid" : categories[previous];

    //note: This DAS event is used in the funnel: Store Funnel
    DAS.EventWithFunnelIdAsGroup("app.store.view_section", current_category, new Dictionary<string, string> { { "$data", previous_category } });
  }

  private void OnReviewCartButtonPressed()
  {
    DAS.EventWithFunnelIdAsGroup("app.store.review_cart", "StoreHome_ViewController", null);
    didClickReviewCartButton = true;
    // With no local additions there is nothing to send, so go to review directly. Otherwise the
    // segue waits for OnCartUpdated after the batch add.
    if (Cyvavio.ApplicationServices.StoreService.GetCurrentCart().PendingCartAdditions.Count == 0)
    {
      NavigationController.Segue("store_checkoutsummary");
    }
    else
    {
      Cyvavio.ApplicationServices.StoreService.RequestAddMultipeItemsToCart();
      Spinner.SetActive(true);
    }
  }

  private void UpdateStoreUI()
  {
    StoreData storeData = Cyvavio.ApplicationServices.StoreService.GetCurrentStore();
    DAS.Info("StoreBehaviour::OnStoreUpdated", "Updated store is: " + storeData.ToString());

    StoreTabDataSource.StoreItems = storeData.GetStoreItemsByCategory();

    // assemble the tabbars
    List<TabBarItem> tabbars = new List<TabBarItem>();
    List<string> categories = storeData.GetStoreItemCategories();
    List<bool> shouldShowList = storeData.GetShouldShowBannerForTabList();
    for (int i = 0; i < categories.Count; i++)
    {
      TabBarItem newTabBar = new TabBarItem();
      newTabBar.TabTitle = categories[i];
      // The banner flag list may be shorter than the category list. Missing entries default to no
      // banner.
      if (i >= shouldShowList.Count)
      {
        newTabBar.ShouldShowBanner = false;
      }
      else
      {
        newTabBar.ShouldShowBanner = shouldShowList[i];
      }
      tabbars.Add(newTabBar);
    }
    StoreTabDataSource.TabBarItems = tabbars;

    // is there a specific tab the user wants to see?
    if (Cyvavio.ApplicationServices.StoreService.ShowSpecificTab)
    {
      uint index = storeData.GetCategoryIndex(Cyvavio.ApplicationServices.StoreService.StartingStoreCategory);
      StoreTabView.CurrentTab = index;

      // show specific vehicle?
      if (Cyvavio.ApplicationServices.StoreService.ShowSpecificVehicle)
      {
        if (Cyvavio.ApplicationServices.StoreService.StartingStoreCategory != StoreCategory.StoreCategoryExpansionCars)
        {
          // we can kick one of these out in a master release; but we better yell loudly at ourselves in the meantime because we're coming here from the in-game purchase flow
          DAS.Error("StoreHome_ViewController", "Trying to show specific vehicle without setting the starting tab to expansion cars, DON'T DO THIS!");
        }
        else
        {
          // to put the specified vehicle at the head of the list, we must first remove it from the list
          // (and we don't know where in the list it currently is) and then add it at the start of the list.
          List<StoreItem> cars = StoreTabDataSource.StoreItems[0];
          StoreItem storeItem = cars.Find(x => x.appId == Cyvavio.ApplicationServices.StoreService.StartingVehicleId.ToString());
          if (null == storeItem)
          {
            DAS.Error("StoreHome_ViewController::OnStoreUpdated", "trying to deep link to vehicle that doesn't exist: " + Cyvavio.ApplicationServices.StoreService.StartingVehicleId);
          }
          else
          {
            cars.Remove(storeItem);
            cars.Insert(0, storeItem);
          }
        }
      }
    }

    StoreTabView.ReloadData();

    // The reload makes each tab's page anew, with its own item list and binding: each page's
    // binding gets the handlers once, as the tab bar shows every page.
    for (int i = 0; i < StoreTabView.Count; i++)
    {
      StoreTab_Cell tabCell = (StoreTab_Cell)StoreTabView.Get(i);
      StoreItem_CellBinding cellBinding = (StoreItem_CellBinding)tabCell.StoreItemListView.CellBinding;
      cellBinding.DidPressApplePay += OnApplePayButtonPressed;
      cellBinding.DidPressVirtualRewards += OnVirtualRewardsPressed;
    }
  }

  private void UpdateCartUI()
  {
    int numberItemsPending = Cyvavio.ApplicationServices.StoreService.GetCurrentCart().GetNumberItemsInCartWithPendingAdditions();
    ReviewCartButtonQuantityText.text = numberItemsPending.ToString();
    // The cart count comes only from the pending local additions. At zero, the button is disabled
    // and the badge hidden.
    ReviewCartButton.interactable = (0 < numberItemsPending);
    NotificationBadge.SetActive(0 < numberItemsPending);
  }

  protected void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      OnHomeButtonPressed();
    }
  }

  private void OnApplePayButtonPressed(string sku)
  {
    isApplePay = true;
    Cyvavio.ApplicationServices.StoreService.RequestOneClickApplePayCheckoutWithItem(sku);
    // save the pending cart additions since they're wiped out after apple pay operation starts
    savedPendingCartAdditions = new Dictionary<string, CartItemUpdate>(Cyvavio.ApplicationServices.StoreService.GetCurrentCart().PendingCartAdditions);
    Spinner.SetActive(true);
  }

  private void OnApplePayCompleted(bool success, int errorCode, string errorMessage)
  {
    Spinner.SetActive(false);
    isApplePay = false;
    DAS.Debug("StoreHome_ViewController::OnApplePayCompleted", string.Concat(new object[] { "Success: ", success, "errorCode: ", errorCode }));
    // The store session is restored after every one-click result, whether it succeeded, was
    // cancelled or failed.
    Cyvavio.ApplicationServices.StoreService.RequestRestoreStoreSession();
    if (success)
    {
      // note: this DAS event is used in the funnel: Apple Pay Funnel
      if (errorCode == -1)
      {
        DAS.Event("app.store.one_click_apple_pay.cancel", string.Empty, new Dictionary<string, string> { { "$data", string.Format("timeStamp {0}", System.DateTime.Now.ToString("h:mm:ss tt")) } }); // this is a cancel
      }
      else
      {
        DAS.Event("app.store.one_click_apple_pay.success", string.Empty, new Dictionary<string, string> { { "$data", string.Format("timeStamp {0}", System.DateTime.Now.ToString("h:mm:ss tt")) } });

        if (NavigationController.IsAlertBeingShown)
        {
          // do nothing; alert is already triggered
          return;
        }
        AlertView resultAlert = NavigationController.ShowAlert(_StoreAlertHelper.GetApplePayConfirmationAlertDescription(), null);
        resultAlert.SetOKText(Localization.Get("cyvavioButton.continue"));
      }
    }
    else
    {
      // note: this DAS event is used in the funnel: Apple Pay Funnel
      DAS.Event("app.store.one_click_apple_pay.failure", string.Empty + errorCode, new Dictionary<string, string> { { "$data", string.Format("timeStamp {0}", System.DateTime.Now.ToString("h:mm:ss tt")) } });

      if (NavigationController.IsAlertBeingShown)
      {
        // do nothing; alert is already triggered
        return;
      }
      AlertDescription alertDescription;
      // the apple pay error codes are up to client to define (StoreService.h) so they can overlap with the http error codes
      // because of this, we have to check for the below case
      if (errorCode < 0 || HTTPResponseStatusHelper.GetHTTPStatusCategory((uint)errorCode) != HTTPStatusCategory.Success)
      {
        alertDescription = _StoreAlertHelper.GetNoInternetAlertDescription();
      }
      else
      {
        alertDescription = _StoreAlertHelper.GetApplePayErrorAlertDescription(errorCode);
      }
      NavigationController.ShowAlert(alertDescription, null);
    }
  }

  private void OnVirtualRewardsAvailable(string sku, ushort[] rewardIds)
  {
    List<LootDrop> products = new List<LootDrop>();
    // Each reward id is resolved through LootDrop.GetLootDrop. The list keeps the order of the ids
    // in the event.
    for (int i = 0; i < rewardIds.Length; i++)
    {
      products.Add(LootDrop.GetLootDrop(rewardIds[i]));
    }
    VirtualRewardsDataSource.virtualRewards = products;
    VirtualRewardsListView.ReloadData();
    VirtualRewardsPopup.SetActive(true);
  }

  private void OnVirtualRewardsPressed(string sku)
  {
    StoreItem storeItem = Cyvavio.ApplicationServices.StoreService.FindStoreItem(sku);
    List<LootDrop> virtualRewardsList = new List<LootDrop>();
    // Assumes FindStoreItem returns an item for the sku. A null result would throw here.
    int count = storeItem.virtualRewards.Length;
    for (int i = 0; i < count; i++)
    {
      virtualRewardsList.Add(LootDrop.GetLootDrop(storeItem.virtualRewards[i]));
    }
    VirtualRewardsDataSource.virtualRewards = virtualRewardsList;
    VirtualRewardsListView.ReloadData();

    // The crate icon size follows the reward count: 1 gives small, 2 gives medium, 3 or more gives
    // large. With 0 the previous icon stays.
    switch (count)
    {
      case 0:
        // Something is wrong
        break;
      case 1:
        VirtualRewardsPopupLootIcon.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Small");
        break;
      case 2:
        VirtualRewardsPopupLootIcon.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Medium");
        break;
      default:
        VirtualRewardsPopupLootIcon.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Large");
        break;
    }

    VirtualRewardsPopup.SetActive(true);
  }

  private void OnVirtualRewardsCloseButtonPressed()
  {
    VirtualRewardsPopup.SetActive(false);
  }
}
