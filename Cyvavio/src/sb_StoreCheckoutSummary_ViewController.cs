/*
 * Shows the cart's items and subtotal and starts checkout either on the web (fetching a cart URL
 * and opening it) or with Apple Pay. Each button handler first checks for pending cart updates. If
 * there are none it acts at once; otherwise it asks the store service to push them, and
 * OnCartUpdated picks up from there. After a successful update, OnCartUpdated either pops, when
 * backButtonPressed is set, or resumes checkout through WaitAndCheckout, which reads
 * applePayPressed to pick the path. Store service handlers are subscribed in WillTransitionIn and
 * removed in WillTransitionOut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Audio;
using Cyvavio.Core.Utilities;

public class sb_StoreCheckoutSummary_ViewController : ViewController
{
  [SerializeField]
  public Cyvavio.UI.OverdriveButton StoreButton;

  [SerializeField]
  public Cyvavio.Core.UI.ListView CartItemsListView;

  [SerializeField]
  public CartItemList_DataSource CartDataSource;

  [SerializeField]
  public Cyvavio.UI.OverdriveButton WebCheckoutButton;

  [SerializeField]
  public Cyvavio.UI.OverdriveButton ApplePayButton;

  [SerializeField]
  public GameObject Spinner;

  [SerializeField]
  public Cyvavio.UI.OverdriveText CartSubtotalText;

  [SerializeField]
  private StoreAlertHelper _StoreAlertHelper = null;

  /// <summary>
  /// Set when the store button is pressed with pending updates, so the next successful cart update
  /// pops this view instead of resuming checkout.
  /// </summary>
  private bool backButtonPressed;
  /// <summary>
  /// Records which checkout button started the flow. It is read by WaitAndCheckout and copied into
  /// StoreService.IsApplePay before the confirmation segue.
  /// </summary>
  private bool applePayPressed;

  protected override void WillTransitionIn()
  {
    StoreButton.onClick.AddListener(OnStoreButtonPressed);
    WebCheckoutButton.onClick.AddListener(OnWebCheckoutButtonPressed);
    ApplePayButton.onClick.AddListener(OnApplePayButtonPressed);
    // The Apple Pay button is shown only when the store service reports that it should be.
    ApplePayButton.gameObject.SetActive(Cyvavio.ApplicationServices.StoreService.ShouldShowApplePay());
    UpdateUI();
    // The spinner and both flags are reset on every entry, so a choice made on an earlier visit
    // cannot steer a later cart update.
    Spinner.SetActive(false);
    backButtonPressed = false;
    applePayPressed = false;
    RegisterCallbacks();
  }

  private void RegisterCallbacks()
  {
    Cyvavio.ApplicationServices.StoreService.OnCartDataUpdated += OnCartUpdated;
    Cyvavio.ApplicationServices.StoreService.OnRequestAddItemToCart += OnNetworkRequest;
    Cyvavio.ApplicationServices.StoreService.OnRequestSetCartItemQuantity += OnNetworkRequest;
    // Pending-change notifications only redraw the list and subtotal; they do not show the
    // spinner.
    Cyvavio.ApplicationServices.StoreService.OnPendingCartChanges += UpdateUI;
    Cyvavio.ApplicationServices.StoreService.OnFetchCartUrlComplete += OnFetchCartUrlComplete;
    Cyvavio.ApplicationServices.StoreService.OnApplePayCompleted += OnApplePayCompleted;
  }

  private void UnregisterCallbacks()
  {
    Cyvavio.ApplicationServices.StoreService.OnCartDataUpdated -= OnCartUpdated;
    Cyvavio.ApplicationServices.StoreService.OnRequestAddItemToCart -= OnNetworkRequest;
    Cyvavio.ApplicationServices.StoreService.OnRequestSetCartItemQuantity -= OnNetworkRequest;
    Cyvavio.ApplicationServices.StoreService.OnPendingCartChanges -= UpdateUI;
    Cyvavio.ApplicationServices.StoreService.OnFetchCartUrlComplete -= OnFetchCartUrlComplete;
    Cyvavio.ApplicationServices.StoreService.OnApplePayCompleted -= OnApplePayCompleted;
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
  }

  private void OnStoreButtonPressed()
  {
    CartData cartData = Cyvavio.ApplicationServices.StoreService.GetCurrentCart();
    // With no pending updates there is nothing to save, so the view pops at once. Otherwise the
    // updates are sent, and the pop waits until OnCartUpdated sees backButtonPressed.
    if (cartData.PendingCartUpdates.Count == 0)
    {
      NavigationController.Pop();
    }
    else
    {
      Cyvavio.ApplicationServices.StoreService.RequestUpdateCartWithPendingChanges();
      backButtonPressed = true;
    }
  }

  private void OnApplePayButtonPressed()
  {
    applePayPressed = true;
    CartData cartData = Cyvavio.ApplicationServices.StoreService.GetCurrentCart();
    // note: this DAS event is used in the funnel: Apple Pay Funnel
    var eventVar = "";
    DAS.Event("app.store.review.apple_pay", eventVar, new Dictionary<string, string> { { "$data", string.Format("timeStamp {0}", System.DateTime.Now.ToString("h:mm:ss tt")) } });
    // There are three cases. With no pending updates, Apple Pay starts now. If
    // GetNumberItemsInCartWithPendingUpdates returns 0, an empty-cart alert is shown instead of
    // sending anything. Otherwise the updates are sent, and OnCartUpdated resumes Apple Pay after
    // they succeed.
    if (cartData.PendingCartUpdates.Count == 0)
    {
      Cyvavio.ApplicationServices.StoreService.StartApplePay();
      Spinner.SetActive(true);
    }
    else if (Cyvavio.ApplicationServices.StoreService.GetCurrentCart().GetNumberItemsInCartWithPendingUpdates() == 0)
    {
      ShowEmptyCartPopup();
    }
    else
    {
      Cyvavio.ApplicationServices.StoreService.RequestUpdateCartWithPendingChanges();
    }
  }

  private void OnWebCheckoutButtonPressed()
  {
    applePayPressed = false;
    CartData cartData = Cyvavio.ApplicationServices.StoreService.GetCurrentCart();
    DAS.EventWithFunnelIdAsGroup("app.store.review.update_cart", "", null);
    // This is the same three-way choice as for Apple Pay, but it ends in FetchCartUrl, whose
    // result arrives in OnFetchCartUrlComplete.
    if (cartData.PendingCartUpdates.Count == 0)
    {
      Cyvavio.ApplicationServices.StoreService.FetchCartUrl();
      Spinner.SetActive(true);
    }
    else if (Cyvavio.ApplicationServices.StoreService.GetCurrentCart().GetNumberItemsInCartWithPendingUpdates() == 0)
    {
      ShowEmptyCartPopup();
    }
    else
    {
      Cyvavio.ApplicationServices.StoreService.RequestUpdateCartWithPendingChanges();
    }
  }

  private void OnCartUpdated(bool success, int errorCode, string errorMessage)
  {
    DAS.Debug("StoreCheckoutSummaryViewController::OnCartUpdated", "Updated cart is: " + Cyvavio.ApplicationServices.StoreService.GetCurrentCart().ToString());
    UpdateUI();
    Spinner.SetActive(false);
    if (!success)
    {
      // On failure the pending updates and additions are dropped, and UpdateUI runs again so the
      // list shows the cart without them.
      Cyvavio.ApplicationServices.StoreService.GetCurrentCart().ClearCartPendingUpdates();
      Cyvavio.ApplicationServices.StoreService.GetCurrentCart().ClearCartPendingAdditions();
      UpdateUI();

      // If another alert is already up, no alert is shown, so this branch does not pop either.
      if (!NavigationController.IsAlertBeingShown)
      {
        // Error alert
        AlertDescription alertDescription;
        // Negative error codes get the no-internet alert; zero and positive codes get the
        // availability alert.
        if (errorCode < 0)
        {
          alertDescription = _StoreAlertHelper.GetNoInternetAlertDescription();
        }
        else
        {
          alertDescription = _StoreAlertHelper.GetAvailabilityAlertDescription();
        }
        NavigationController.ShowAlert(alertDescription, delegate (AlertView alertView, AlertButtonFlag result)
        {
          // Return back to store 
          NavigationController.Pop();
        });
      }
    }
    else if (backButtonPressed)
    {
      NavigationController.Pop();
    }
    else
    {
      Spinner.SetActive(true);
      // Checkout resumes after one second. The spinner stays on until OnFetchCartUrlComplete or
      // OnApplePayCompleted hides it.
      StartCoroutine(WaitAndCheckout(1));
    }
    // This check runs after every branch above, so an empty cart leaves this view even after a
    // failure alert or a scheduled checkout.
    if (Cyvavio.ApplicationServices.StoreService.GetCurrentCart().IsEmpty())
    {
      NavigationController.Pop();
    }
  }

  IEnumerator WaitAndCheckout(float waitTimeSecs)
  {
    yield return new WaitForSeconds(waitTimeSecs);
    // applePayPressed is read when the wait ends, not when the coroutine starts, so a later button
    // press changes which path runs.
    if (applePayPressed)
    {
      Cyvavio.ApplicationServices.StoreService.StartApplePay();
    }
    else
    {
      Cyvavio.ApplicationServices.StoreService.FetchCartUrl();
    }
  }

  /// <summary>
  /// Both add-item and set-quantity requests show the spinner here; OnCartUpdated hides it when the
  /// update returns.
  /// </summary>
  private void OnNetworkRequest()
  {
    Spinner.SetActive(true);
  }

  private void UpdateUI()
  {
    CartData cartData = Cyvavio.ApplicationServices.StoreService.GetCurrentCart();
    // The data source takes the cart's item list and ReloadData rebuilds the rows from it. The
    // subtotal is placed into the localized pattern at {0}.
    CartDataSource.CartItems = cartData.CartItems;
    CartItemsListView.ReloadData();
    CartSubtotalText.text = string.Format(Localization.Get("store.cart.subtotal"), cartData.SubTotal);
  }

  private void OnFetchCartUrlComplete(bool success, string errorMessage)
  {
    Spinner.SetActive(false);

    // Any failure shows the no-internet alert, and dismissing it pops back to the store.
    if (!success)
    {
      if (!NavigationController.IsAlertBeingShown)
      {
        // Error alert
        AlertDescription alertDescription = _StoreAlertHelper.GetNoInternetAlertDescription();
        NavigationController.ShowAlert(alertDescription, delegate (AlertView alertView, AlertButtonFlag result)
        {
          // Return back to store 
          NavigationController.Pop();
        });
      }
    }
    else
    {
      // note: this DAS event is used in the funnel: Web Checkout Funnel
      DAS.EventWithFunnelIdAsGroup("app.store.review.cyvavio_com", "", null);
      Application.OpenURL(Cyvavio.ApplicationServices.StoreService.GetCurrentCart().Url);
      // On the web path applePayPressed was cleared by OnWebCheckoutButtonPressed, so the
      // confirmation view shows its web-checkout texts.
      Cyvavio.ApplicationServices.StoreService.IsApplePay = applePayPressed;
      NavigationController.Segue("store_checkoutconfirmation");
    }
  }

  private void OnApplePayCompleted(bool success, int errorCode, string errorMessage)
  {
    Spinner.SetActive(false);
    DAS.Debug("StoreCheckoutSummary_ViewController::OnApplePayCompleted", string.Concat(new object[] { "Success: ", success, "errorCode: ", errorCode }));
    if (success)
    {
      // note: this DAS event is used in the funnel: Apple Pay Funnel
      if (errorCode == -1)
      {
        DAS.Event("app.store.review.apple_pay.cancel", string.Empty, new Dictionary<string, string> { { "$data", string.Format("timeStamp {0}", System.DateTime.Now.ToString("h:mm:ss tt")) } }); // this is a cancel
      }
      else
      {
        DAS.Event("app.store.review.apple_pay.success", string.Empty, new Dictionary<string, string> { { "$data", string.Format("timeStamp {0}", System.DateTime.Now.ToString("h:mm:ss tt")) } });
        Cyvavio.ApplicationServices.StoreService.IsApplePay = applePayPressed;
        NavigationController.Segue("store_checkoutconfirmation");
      }
    }
    else
    {
      // note: this DAS event is used in the funnel: Apple Pay Funnel
      DAS.Event("app.store.review.apple_pay.failure", string.Empty + errorCode, new Dictionary<string, string> { { "$data", string.Format("timeStamp {0}", System.DateTime.Now.ToString("h:mm:ss tt")) } });
      if (NavigationController.IsAlertBeingShown)
      {
        // do nothing; alert is already triggered
        return;
      }
      AlertDescription alertDescription;
      // Negative codes get the no-internet alert; other codes are passed to the Apple Pay error
      // alert. The alert has no callback, so the view stays in place.
      if (errorCode < 0)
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

  private void ShowEmptyCartPopup()
  {
    // When another alert is showing, nothing is shown and nothing else happens.
    if (NavigationController.IsAlertBeingShown)
    {
      // Error alert
      return;
    }
    AlertDescription alert = _StoreAlertHelper.GetCartEmptyAlertDescription();
    AlertView resultAlert = NavigationController.ShowAlert(alert, delegate (AlertView alertView, AlertButtonFlag result)
    {
      // continue shopping goes back to the store
      OnStoreButtonPressed();
    });
    resultAlert.SetOKText(Localization.Get("cyvavioButton.continue"));
  }
}
