/*
 * Drives the store home screen. It loads the catalog when the store is empty and builds one tab
 * per category from the store service. It keeps the review-cart button and badge in step with the
 * cart count, and runs one-click Apple Pay checkouts and the virtual-rewards popup.
 * RegisterCallbacks wires store-service events to the handlers here, and UpdateStoreUI subscribes
 * to the cell bindings of every rebuilt tab page. All alerts share the single _AlertView slot, so
 * a new error while one is open is dropped. Pending cart additions are copied aside when Apple Pay
 * starts and put back by the next cart update that is handled.
 */
using Cyvavio;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.RequestService;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class StoreHome_ViewController : ViewController
{
  [SerializeField]
  public OverdriveButton ReviewCartButton;

  [SerializeField]
  public Text ReviewCartButtonQuantityText;

  [SerializeField]
  public TabView StoreTabView;

  [SerializeField]
  public StoreTab_DataSource StoreTabDataSource;

  [SerializeField]
  public GameObject Spinner;

  [SerializeField]
  public GameObject NotificationBadge;

  [SerializeField]
  public GameObject VirtualRewardsPopup;

  [SerializeField]
  public OverdriveButton VirtualRewardsCloseButton;

  [SerializeField]
  public OverdriveImage VirtualRewardsPopupLootIcon;

  /// <summary>
  /// The one alert this screen shows at a time. Handlers check it before creating another, and
  /// every alert's button sets it back to null.
  /// </summary>
  private AlertView _AlertView;

  /// <summary>
  /// Set only by the review-cart button. Until then OnCartUpdated pushes no review screen, so adds
  /// made while browsing never trigger the segue.
  /// </summary>
  private bool didClickReviewCartButton;

  /// <summary>
  /// True from the Apple Pay button press until OnApplePayCompleted. While it is true,
  /// OnCartUpdated returns at once.
  /// </summary>
  private bool isApplePay;

  /// <summary>
  /// Copy of the cart's pending additions, taken when Apple Pay starts. OnCartUpdated hands it back
  /// to the cart and then clears it, so an empty dictionary means there is nothing to restore.
  /// </summary>
  private Dictionary<string, CartItemUpdate> savedPendingCartAdditions;

  [SerializeField]
  public ListView VirtualRewardsListView;

  [SerializeField]
  public VirtualRewards_DataSource VirtualRewardsDataSource;

  protected override void ViewDidLoad()
  {
    base.ViewDidLoad();
    // Runs before the listeners are wired so the quantity text, button state and badge already
    // match the cart when the view first shows.
    UpdateCartUI();
    ReviewCartButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnReviewCartButtonPressed));
    VirtualRewardsCloseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnVirtualRewardsCloseButtonPressed));
    isApplePay = false;
    didClickReviewCartButton = false;
    savedPendingCartAdditions = new Dictionary<string, CartItemUpdate>();
    VirtualRewardsPopup.SetActive(false);
    // Logs Apple Pay support as the string "true" or "false".
    string eventValue = (!ApplicationServices.StoreService.IsApplePaySupported) ? "false" : "true";
    DAS.Event("app.store.enter.apple_pay.status", eventValue);
  }

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();
    // Raises a Store directed-task event with a count of 1 and no modifiers on every transition
    // in.
    ApplicationServices.DirectedTaskService.RequestRaiseTask(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.Store, 1), new DirectedTaskEventModifier[0]);
  }

  protected override void DidTransitionIn()
  {
    base.DidTransitionIn();
    var storeService = ApplicationServices.StoreService;
    // With no catalog yet, a request is sent and the spinner is shown, and OnStoreUpdated builds
    // the tabs later. Otherwise the cached store fills the tabs at once.
    if (storeService.GetCurrentStore().IsEmpty())
    {
      var storeRequest = new StoreCatalogRequest(OnStoreUpdated);
      GameManager.RequestSession.SendRequest(storeRequest);
      Spinner.SetActive(true);
      return;
    }
    UpdateStoreUI();
  }

  protected override void RegisterCallbacks()
  {
    // Every subscription made here is removed in UnregisterCallbacks, which also stops this
    // component's coroutines.
    ApplicationServices.StoreService.OnCartDataUpdated += OnCartUpdated;
    ApplicationServices.StoreService.OnRequestAddItemToCart += OnRequestAddItem;
    ApplicationServices.StoreService.OnRequestSetCartItemQuantity += OnNetworkRequest;
    StoreTabView.OnTabBarBackButtonClicked += OnHomeButtonPressed;
    StoreTabView.OnTabBarTabClicked += OnTabBarPressed;
    ApplicationServices.StoreService.OnApplePayCompleted += OnApplePayCompleted;
    ApplicationServices.StoreService.OnVirtualRewardsAvailable += OnVirtualRewardsAvailable;
  }

  protected override void UnregisterCallbacks()
  {
    ApplicationServices.StoreService.OnCartDataUpdated -= OnCartUpdated;
    ApplicationServices.StoreService.OnRequestAddItemToCart -= OnRequestAddItem;
    ApplicationServices.StoreService.OnRequestSetCartItemQuantity -= OnNetworkRequest;
    StoreTabView.OnTabBarBackButtonClicked -= OnHomeButtonPressed;
    StoreTabView.OnTabBarTabClicked -= OnTabBarPressed;
    ApplicationServices.StoreService.OnApplePayCompleted -= OnApplePayCompleted;
    ApplicationServices.StoreService.OnVirtualRewardsAvailable -= OnVirtualRewardsAvailable;
    this.StopAllCoroutines();
  }

  protected override void WillTransitionOut()
  {
    base.WillTransitionOut();
    // Resets the review flag so a cart update after leaving does not push the review screen. It
    // also stores the current tab as the starting category, so UpdateStoreUI reopens that tab the
    // next time the store is built.
    didClickReviewCartButton = false;
    ApplicationServices.StoreService.ShowSpecificTab = true;
    ApplicationServices.StoreService.StartingStoreCategory = ApplicationServices.StoreService.GetCategoryForIndex(this.StoreTabView.CurrentTab);
  }

  private void OnStoreUpdated(Response response, bool success, string errorMessage)
  {
    // Callback of the catalog request. An alert appears only when the request failed and the store
    // is still empty. Its OK button leaves the store the same way the back button does.
    if (!success && ApplicationServices.StoreService.GetCurrentStore().IsEmpty())
    {
      Spinner.SetActive(false);
      if (_AlertView == null)
      {
        _AlertView = AlertView.CreateInstance("store.error.noInternet.title", Localization.Get("store.error.noInternet"));
        _AlertView.SetButtonOne("cyvavioButton.ok", delegate
                {
                    OnHomeButtonPressed();
                    _AlertView = null;
                });
        _AlertView.ShowAlertView(gameObject);
      }
    }
    // Runs after a failure too, so tabs are built from whatever store data already exists.
    UpdateStoreUI();
    Spinner.SetActive(false);
  }

  private void OnCartUpdated(bool success, int errorCode, string errorMessage)
  {
    // Cart results are handled here only when no Apple Pay checkout is in flight; the review
    // screen is pushed only after the user asked to review the cart.
    if (isApplePay)
    {
      return;
    }
    // Restores the additions saved by OnApplePayButtonPressed as a fresh copy, then empties the
    // saved copy so they are restored only once.
    if (savedPendingCartAdditions.Count != 0)
    {
      ApplicationServices.StoreService.GetCurrentCart().PendingCartAdditions = new Dictionary<string, CartItemUpdate>(savedPendingCartAdditions);
      savedPendingCartAdditions.Clear();
    }
    DAS.Debug("StoreBehaviour::OnCartUpdated", "Updated cart is: " + ApplicationServices.StoreService.GetCurrentCart().ToString());
    UpdateCartUI();
    Spinner.SetActive(false);
    if (!success)
    {
      if (_AlertView != null)
      {
        return;
      }
      // A negative error code shows the no-internet alert. Zero or any positive code shows the
      // availability alert.
      if (errorCode < 0)
      {
        _AlertView = AlertView.CreateInstance("store.error.noInternet.title", "store.error.noInternet");
      }
      else
      {
        _AlertView = AlertView.CreateInstance("store.error.availability.title", "store.error.availability.message");
      }
      _AlertView.SetButtonOne("cyvavioButton.ok", delegate
            {
                _AlertView = null;
            });
      _AlertView.ShowAlertView(gameObject);
    }
    else if (didClickReviewCartButton)
    {
      // Reached only on success after the review-cart button was pressed, once its pending
      // additions came back from the service.
      PerformSegueWithIdentifier("Push");
    }
  }

  private void OnRequestAddItem()
  {
    // Pulses the badge. It scales to 1.75 over 0.2 s, then to 0.75 starting at 0.2 s, then back to
    // 1 starting at 0.4 s, so the three tweens run back to back over 0.6 s.
    NotificationBadge.transform.DOScale(1.75f, 0.2f).SetEase(Ease.InOutQuad);
    NotificationBadge.transform.DOScale(0.75f, 0.2f).SetEase(Ease.InOutQuad).SetDelay(0.2f);
    NotificationBadge.transform.DOScale(1f, 0.2f).SetEase(Ease.InOutQuad).SetDelay(0.4f);
    UpdateCartUI();
  }

  private void OnNetworkRequest()
  {
    // Shows the spinner while a quantity change is sent; OnCartUpdated hides it again.
    Spinner.SetActive(true);
  }

  private void OnHomeButtonPressed()
  {
    // Dismisses any open alert first. Then it logs the exit with the name of the controller one
    // below this screen on the navigation stack (count minus 2) and pops with a 0.3 s fade.
    if (_AlertView != null)
    {
      _AlertView.DismissAlertView();
      _AlertView = null;
    }
    NavigationController navigationController = NavigationController.NavigationController;
    DAS.EventWithFunnelIdAsGroup("app.store.exit", (navigationController.ViewControllerAtIndex(navigationController.ViewControllerCount() - 2)).name, null);
    NavigationController.NavigationController.PopViewController(SegueAnimationTransition.AnimationType.Fade, 0.3f, null);
  }

  private void OnTabBarPressed(int previous, int current)
  {
    List<string> storeItemCategories = ApplicationServices.StoreService.GetCurrentStore().GetStoreItemCategories();
    string eventValue;
    // Index past the category list or a null entry is logged as "invalid". Example: with
    // categories [A, B], a move from tab 0 to tab 2 logs "invalid" with $data A.
    if (current >= storeItemCategories.Count || storeItemCategories[current] == null)
    {
      eventValue = "invalid";
    }
    else
    {
      eventValue = storeItemCategories[current];
    }
    string eventValue2;
    if (previous >= storeItemCategories.Count || storeItemCategories[previous] == null)
    {
      eventValue2 = "invalid";
    }
    else
    {
      eventValue2 = storeItemCategories[previous];
    }
    DAS.EventWithFunnelIdAsGroup("app.store.view_section", eventValue, new Dictionary<string, string>
        {

            {
                "$data",
                eventValue2
            }
        });
  }

  private void OnReviewCartButtonPressed()
  {
    DAS.Event("app.store.review_cart", "StoreHome_ViewController");
    // The flag is set before either branch. With no pending additions the review screen is pushed
    // at once; otherwise the additions go out in one request and OnCartUpdated pushes the screen
    // when the result arrives.
    didClickReviewCartButton = true;
    if (ApplicationServices.StoreService.GetCurrentCart().PendingCartAdditions.Count == 0)
    {
      PerformSegueWithIdentifier("Push");
    }
    else
    {
      ApplicationServices.StoreService.RequestAddMultipeItemsToCart();
      Spinner.SetActive(true);
    }
  }

  private void UpdateStoreUI()
  {
    StoreData currentStore = ApplicationServices.StoreService.GetCurrentStore();
    DAS.Info("StoreBehaviour::OnStoreUpdated", "Updated store is: " + currentStore.ToString());
    this.StoreTabDataSource.StoreItems = currentStore.GetStoreItemsByCategory();
    List<TabBarItem> list = new List<TabBarItem>();
    List<string> storeItemCategories = currentStore.GetStoreItemCategories();
    List<bool> shouldShowBannerForTabList = currentStore.GetShouldShowBannerForTabList();
    int i;
    for (i = 0; i < storeItemCategories.Count; i++)
    {
      TabBarItem tabBarItem = new TabBarItem();
      tabBarItem.TabTitle = storeItemCategories[i];
      // The banner list may be shorter than the category list, and missing entries mean no banner.
      // Example: 3 categories with flags [true] give banners true, false, false.
      if (i >= shouldShowBannerForTabList.Count)
      {
        tabBarItem.ShouldShowBanner = false;
      }
      else
      {
        tabBarItem.ShouldShowBanner = shouldShowBannerForTabList[i];
      }
      list.Add(tabBarItem);
    }
    this.StoreTabDataSource.TabBarItems = list;
    if (ApplicationServices.StoreService.ShowSpecificTab)
    {
      // The tab is selected by category index before ReloadData rebuilds the pages.
      uint categoryIndex = currentStore.GetCategoryIndex(ApplicationServices.StoreService.StartingStoreCategory);
      StoreTabView.CurrentTab = categoryIndex;
      if (ApplicationServices.StoreService.ShowSpecificVehicle)
      {
        if (ApplicationServices.StoreService.StartingStoreCategory != StoreCategory.StoreCategoryExpansionCars)
        {
          DAS.Error("StoreHome_ViewController", "Trying to show specific vehicle without setting the starting tab to expansion cars, DON'T DO THIS!");
        }
        else
        {
          // Moves the item whose appId equals the vehicle id's string form to the front of the
          // list at index 0. With no match, an error is logged and the order stays as it was.
          List<StoreItem> storeItemList = StoreTabDataSource.StoreItems[0];
          StoreItem storeData = storeItemList.Find(x => x.appId == ApplicationServices.StoreService.StartingVehicleId.ToString());
          if (null == storeData)
          {
            DAS.Error("StoreHome_ViewController::OnStoreUpdated", "trying to deep link to vehicle that doesn't exist: " + ApplicationServices.StoreService.StartingVehicleId);
          }
          else
          {
            storeItemList.Remove(storeData);
            storeItemList.Insert(0, storeData);
          }
        }
      }
    }
    StoreTabView.ReloadData();
    // The reload makes each tab's page anew, with its own item list and binding: each page's
    // binding gets the handlers once, as the tab bar shows every page.
    for (i = 0; i < StoreTabView.Count; i++)
    {
      var storeTabCell = (StoreTab_Cell)StoreTabView.Get(i);
      var binding = (StoreItem_CellBinding)storeTabCell.StoreItemListView.CellBinding;
      binding.DidPressApplePay += OnApplePayButtonPressed;
      binding.DidPressVirtualRewards += OnVirtualRewardsPressed;
    }
  }

  private void UpdateCartUI()
  {
    // The count includes pending additions. At zero the review button is disabled and the badge
    // hidden, while the text still shows 0.
    int numberItemsInCartWithPendingAdditions = ApplicationServices.StoreService.GetCurrentCart().GetNumberItemsInCartWithPendingAdditions();
    ReviewCartButtonQuantityText.text = numberItemsInCartWithPendingAdditions.ToString();
    ReviewCartButton.interactable = numberItemsInCartWithPendingAdditions > 0;
    NotificationBadge.SetActive(numberItemsInCartWithPendingAdditions > 0);
  }

  protected void Update()
  {
    // The Escape key leaves the store through the same path as the tab bar's back button.
    if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
    {
      OnHomeButtonPressed();
    }
  }

  private void OnApplePayButtonPressed(string sku)
  {
    // The flag is set before the checkout request so cart updates during checkout are ignored. The
    // pending additions are copied after the request is issued.
    isApplePay = true;
    ApplicationServices.StoreService.RequestOneClickApplePayCheckoutWithItem(sku);
    savedPendingCartAdditions = new Dictionary<string, CartItemUpdate>(ApplicationServices.StoreService.GetCurrentCart().PendingCartAdditions);
    Spinner.SetActive(true);
  }

  private void OnApplePayCompleted(bool success, int errorCode, string errorMessage)
  {
    // Clears the flag and requests a store-session restore on every outcome. On success, error
    // code -1 is logged as a cancel with no alert, and any other code logs success and shows the
    // confirmation. On failure, the code becomes the event value and picks the alert.
    Spinner.SetActive(false);
    isApplePay = false;
    DAS.Debug("StoreHome_ViewController::OnApplePayCompleted", "Success: " + success + "errorCode: " + errorCode);
    ApplicationServices.StoreService.RequestRestoreStoreSession();
    Dictionary<string, string> additionalParameters;
    if (success)
    {
      if (errorCode == -1)
      {
        string eventName = "app.store.one_click_apple_pay.cancel";
        string eventValue = string.Empty;
        additionalParameters = new Dictionary<string, string>();
        // Every Apple Pay event sends the local time in 12-hour form as $data, for example
        // "timeStamp 3:07:45 PM".
        additionalParameters.Add("$data", string.Format("timeStamp {0}", System.DateTime.Now.ToString("h:mm:ss tt")));
        DAS.Event(eventName, eventValue, additionalParameters);
        return;
      }
      string eventName2 = "app.store.one_click_apple_pay.success";
      string eventValue2 = string.Empty;
      additionalParameters = new Dictionary<string, string>();
      additionalParameters.Add("$data", string.Format("timeStamp {0}", System.DateTime.Now.ToString("h:mm:ss tt")));
      DAS.Event(eventName2, eventValue2, additionalParameters);
      if (_AlertView != null)
      {
        return;
      }
      _AlertView = AlertView.CreateInstance("apple.pay.confirmation.title", Localization.Get("apple.pay.confirmation.message") + " " + Localization.Get("store.emailCartConfirmation.backToBattle"));
      _AlertView.SetButtonOne("cyvavioButton.continue", delegate
            {
                _AlertView = null;
            });
      _AlertView.ShowAlertView(gameObject);
      return;
    }
    else
    {
      string eventName3 = "app.store.one_click_apple_pay.failure";
      string eventValue3 = string.Concat(string.Empty, errorCode);
      additionalParameters = new Dictionary<string, string>();
      additionalParameters.Add("$data", string.Format("timeStamp {0}", System.DateTime.Now.ToString("h:mm:ss tt")));
      DAS.Event(eventName3, eventValue3, additionalParameters);
      if (_AlertView != null)
      {
        return;
      }
      // Negative codes show the no-internet alert. Codes 2, 3 and 4 pick the billing, shipping and
      // contact alerts, and any other code shows the default Apple Pay error.
      if (errorCode < 0)
      {
        _AlertView = AlertView.CreateInstance("store.error.noInternet.title", "store.error.noInternet");
      }
      else
      {
        switch (errorCode)
        {
          case 2:
            _AlertView = AlertView.CreateInstance("apple.pay.error.invalid.billing.title", "apple.pay.error.invalid.billing.body");
            break;

          case 3:
            _AlertView = AlertView.CreateInstance("apple.pay.error.invalid.shipping.title", "apple.pay.error.invalid.shipping.body");
            break;

          case 4:
            _AlertView = AlertView.CreateInstance("apple.pay.error.invalid.contact.title", "apple.pay.error.invalid.contact.body");
            break;

          default:
            _AlertView = AlertView.CreateInstance("apple.pay.error.title", "apple.pay.error.default");
            break;
        }
      }
      _AlertView.SetButtonOne("cyvavioButton.ok", delegate
            {
                _AlertView = null;
            });
      _AlertView.ShowAlertView(gameObject);
      return;
    }
  }

  private void OnVirtualRewardsAvailable(string sku, ushort[] rewardIds)
  {
    // Turns each reward id into a loot drop in the same order. An empty id array still shows the
    // popup, with an empty list.
    List<LootDrop> list = new List<LootDrop>();
    for (int i = 0; i < rewardIds.Length; i++)
    {
      list.Add(LootDrop.GetLootDrop(rewardIds[i]));
    }
    VirtualRewardsDataSource.virtualRewards = list;
    VirtualRewardsListView.ReloadData();
    VirtualRewardsPopup.SetActive(true);
  }

  private void OnVirtualRewardsPressed(string sku)
  {
    // Builds the popup from the item's own reward ids. The icon follows the count: 1 small, 2
    // medium, 3 or more large, and 0 leaves the previous icon in place.
    StoreItem storeItem = ApplicationServices.StoreService.FindStoreItem(sku);
    List<LootDrop> list = new List<LootDrop>();
    int virtualRewards = storeItem.virtualRewards.Length;
    for (int i = 0; i < virtualRewards; i++)
    {
      list.Add(LootDrop.GetLootDrop(storeItem.virtualRewards[i]));
    }
    VirtualRewardsDataSource.virtualRewards = list;
    VirtualRewardsListView.ReloadData();
    switch (virtualRewards)
    {
      case 0:
        {
          break;
        }
      case 1:
        {
          VirtualRewardsPopupLootIcon.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Small");
          break;
        }
      case 2:
        {
          VirtualRewardsPopupLootIcon.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Medium");
          break;
        }
      default:
        {
          VirtualRewardsPopupLootIcon.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Large");
          break;
        }
    }
    VirtualRewardsPopup.SetActive(true);
  }

  private void OnVirtualRewardsCloseButtonPressed()
  {
    VirtualRewardsPopup.SetActive(false);
  }
}
