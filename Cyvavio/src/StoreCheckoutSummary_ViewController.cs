/*
 * Shows the cart contents and subtotal, and drives checkout by web URL or Apple Pay through the
 * store service. When cart edits are still pending, the checkout and store buttons flush them with
 * RequestUpdateCartWithPendingChanges. The store's reply arrives in OnCartUpdated, which pops the
 * view, shows an error, or resumes the chosen checkout after a one-second wait. Web checkout
 * finishes in OnFetchCartUrlComplete and Apple Pay finishes in OnApplePayCompleted. Only one alert
 * is tracked at a time, in _AlertView, and the spinner is shown while a request is outstanding.
 */
using UnityEngine;
using System.Collections;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System;
using System.Collections.Generic;
using Cyvavio.Core.Utilities;
using Cyvavio;

public class StoreCheckoutSummary_ViewController : ViewController {
    [SerializeField] public OverdriveButton StoreButton;

    [SerializeField] public ListView CartItemsListView;
    [SerializeField] public CartItemList_DataSource CartDataSource;

    [SerializeField] public OverdriveButton WebCheckoutButton;
    [SerializeField] public OverdriveButton ApplePayButton;
    [SerializeField] public GameObject Spinner;

    [SerializeField] public OverdriveText CartSubtotalText;

    /// <summary>
    /// Holds the alert currently on screen, or null. While it is set, new alerts are skipped, and
    /// each alert's button callback clears it.
    /// </summary>
    private AlertView _AlertView;
    /// <summary>
    /// Set when the store button had to flush pending edits first. The cart-update and alert
    /// handlers check it so they can pop the view once the flush finishes.
    /// </summary>
    private bool backButtonPressed;
    /// <summary>
    /// Holds the last checkout choice. WaitAndCheckout uses it to resume that checkout after a
    /// flush, and PrepareForSegue passes it to the confirmation view.
    /// </summary>
    private bool applePayPressed;

	protected override void ViewDidLoad() {
		base.ViewDidLoad();
		StoreButton.onClick.AddListener(OnStoreButtonPressed);
		WebCheckoutButton.onClick.AddListener(OnWebCheckoutButtonPressed);
		ApplePayButton.onClick.AddListener(OnApplePayButtonPressed);
		// Whether the Apple Pay button is visible is decided only once, at load.
		ApplePayButton.gameObject.SetActive(ApplicationServices.StoreService.ShouldShowApplePay());
		UpdateUI();
		Spinner.SetActive(false);
		backButtonPressed = false;
		applePayPressed = false;
	}

	protected override void RegisterCallbacks() {
		ApplicationServices.StoreService.OnCartDataUpdated			+= OnCartUpdated;
		// Both add-item and set-quantity requests show the spinner. A pending-change notice only
		// rebuilds the list and subtotal.
		ApplicationServices.StoreService.OnRequestAddItemToCart		+= OnNetworkRequest;
		ApplicationServices.StoreService.OnRequestSetCartItemQuantity += OnNetworkRequest;
		ApplicationServices.StoreService.OnPendingCartChanges		+= UpdateUI;
		ApplicationServices.StoreService.OnFetchCartUrlComplete		+= OnFetchCartUrlComplete;
		ApplicationServices.StoreService.OnApplePayCompleted += OnApplePayCompleted;
	}

	protected override void UnregisterCallbacks() {
		ApplicationServices.StoreService.OnCartDataUpdated			-= OnCartUpdated;
		ApplicationServices.StoreService.OnRequestAddItemToCart		-= OnNetworkRequest;
		ApplicationServices.StoreService.OnRequestSetCartItemQuantity -= OnNetworkRequest;
		ApplicationServices.StoreService.OnPendingCartChanges		-= UpdateUI;
		ApplicationServices.StoreService.OnFetchCartUrlComplete		-= OnFetchCartUrlComplete;
		ApplicationServices.StoreService.OnApplePayCompleted -= OnApplePayCompleted;
	}

	/// <summary>
	/// Dismisses any open alert so that it does not outlive this view.
	/// </summary>
	protected override void WillTransitionOut() {
		if (_AlertView != null) {
			_AlertView.DismissAlertView();
			_AlertView = null;
		}
	}

	private void OnStoreButtonPressed() {
		CartData cart = ApplicationServices.StoreService.GetCurrentCart();
		// With no pending edits the view pops at once. Otherwise the edits are flushed and
		// OnCartUpdated pops the view when backButtonPressed is set.
		if (cart.PendingCartUpdates.Count == 0) {
			PerformSegueWithIdentifier("Pop");
		}
		else {
			ApplicationServices.StoreService.RequestUpdateCartWithPendingChanges();
			backButtonPressed = true;
		}
	}

	private void OnApplePayButtonPressed() {
		applePayPressed = true;
		CartData cart = ApplicationServices.StoreService.GetCurrentCart();

		string eventString = "app.store.review.apple_pay";
		string data = String.Empty;

		Dictionary<string, string> values = new Dictionary<string, string>() {{"$data", 
				string.Format("timeStamp {0}", DateTime.Now.ToString("h:mm:ss tt"))}
		};
		DAS.Event(eventString, data, values);

		// With nothing pending, Apple Pay starts directly. If the pending edits would leave no
		// items, the empty-cart popup is shown instead. Otherwise the edits are flushed and
		// OnCartUpdated resumes Apple Pay.
		if (cart.PendingCartUpdates.Count == 0) {
			ApplicationServices.StoreService.StartApplePay();
			Spinner.SetActive(true);
		}

		else if (ApplicationServices.StoreService.GetCurrentCart().GetNumberItemsInCartWithPendingUpdates() == 0) {
			ShowEmptyCartPopup();
		}

		else {
			ApplicationServices.StoreService.RequestUpdateCartWithPendingChanges();
		}
	}

	private void OnWebCheckoutButtonPressed() {
		applePayPressed = false;
		CartData cart = ApplicationServices.StoreService.GetCurrentCart();
		DAS.EventWithFunnelIdAsGroup("app.store.review.update_cart", string.Empty);

		// This follows the same three cases as Apple Pay, except that with nothing pending it
		// fetches the cart URL.
		if (cart.PendingCartUpdates.Count == 0) {
			ApplicationServices.StoreService.FetchCartUrl();
			Spinner.SetActive(true);
		}
		else if (ApplicationServices.StoreService.GetCurrentCart().GetNumberItemsInCartWithPendingUpdates() == 0) {
			ShowEmptyCartPopup();
		}
		else {
			ApplicationServices.StoreService.RequestUpdateCartWithPendingChanges();
		}
	}

	private void OnCartUpdated(bool success, int errorCode, string errorMessage) {
		DAS.Debug("StoreCheckoutSummaryViewController::OnCartUpdated", "Updated cart is: " + ApplicationServices.StoreService.GetCurrentCart().ToString());

		UpdateUI();
		Spinner.SetActive(false);
		// On failure, both pending updates and pending additions are discarded and the UI is
		// rebuilt. A negative error code shows the no-internet alert, and any other code shows the
		// availability alert.
		if(!success) {
			ApplicationServices.StoreService.GetCurrentCart().ClearCartPendingUpdates();
			ApplicationServices.StoreService.GetCurrentCart().ClearCartPendingAdditions();
			UpdateUI();
			if(_AlertView == null) {
				if (errorCode < 0) {
					// Call failed due to network error
					_AlertView = AlertView.CreateInstance("store.error.noInternet.title", "store.error.noInternet");
				} else {
					// Call failed due to item being out of stock
					_AlertView = AlertView.CreateInstance("store.error.availability.title", "store.error.availability.message");
				}

				_AlertView.SetButtonOne("cyvavioButton.ok", delegate () {
					_AlertView = null;

					if (backButtonPressed) {
						PerformSegueWithIdentifier("Pop");
					}
				});

				_AlertView.ShowAlertView(gameObject);
			}
		}
		else if (backButtonPressed) {
			PerformSegueWithIdentifier("Pop");
		}
		else {
			// On success without a back press, the spinner stays up and the chosen checkout
			// resumes after one second.
			Spinner.SetActive(true);
			StartCoroutine(WaitAndCheckout(1f));
		}
		// This runs after every branch, so an emptied cart pops the view even when a pop was
		// already requested above.
		if (ApplicationServices.StoreService.GetCurrentCart().IsEmpty())
			PerformSegueWithIdentifier("Pop");

	}

	private IEnumerator WaitAndCheckout(float waitTimeSecs) {
		yield return new WaitForSeconds (waitTimeSecs);
		// Apple Pay reports through OnApplePayCompleted, while a URL fetch reports through
		// OnFetchCartUrlComplete.
		if (applePayPressed) {
			ApplicationServices.StoreService.StartApplePay();
		} else {
			ApplicationServices.StoreService.FetchCartUrl();
		}
	}

	private void OnNetworkRequest() {
		Spinner.SetActive(true);
	}

	private void UpdateUI() {
		CartData cart = ApplicationServices.StoreService.GetCurrentCart();

		//Update the cart list box
		CartDataSource.CartItems = cart.CartItems;
		// The list must be reloaded after the new items are assigned, or it keeps showing the old
		// rows.
		CartItemsListView.ReloadData();

		//Update subtotal
		CartSubtotalText.text = string.Format(Localization.Get("store.cart.subtotal"), cart.SubTotal);
	}

	private void OnFetchCartUrlComplete(bool success, string errorMessage) {
		Spinner.SetActive(false);
		// Any failure shows the no-internet alert. On success, the URL is opened and the
		// online-checkout confirmation is pushed.
		if(!success) {
			if (_AlertView == null) {
				// Call failed due to network error
				_AlertView = AlertView.CreateInstance("store.error.noInternet.title", Localization.Get("store.error.noInternet"));

				_AlertView.SetButtonOne("cyvavioButton.ok", delegate () {
					_AlertView = null;
					if (backButtonPressed) {
						PerformSegueWithIdentifier("Pop");
					}
				});

				_AlertView.ShowAlertView(gameObject);
			}
		}
		else {
			DAS.EventWithFunnelIdAsGroup("app.store.review.cyvavio_com", string.Empty);
			Application.OpenURL(ApplicationServices.StoreService.GetCurrentCart().Url);
			PerformSegueWithIdentifier("OnlineCheckout_Push");
		}
	}

	private void OnApplePayCompleted(bool success, int errorCode, string errorMessage) {
		Spinner.SetActive(false);
		DAS.Debug("StoreCheckoutSummary_ViewController::OnApplePayCompleted", "Success: " + success + "errorCode: " + errorCode);
		if (success) {
			// An error code of -1 on success is treated as a cancel and only logged. Any other
			// code logs success and pushes the Apple Pay confirmation.
			if(errorCode == -1) {
				//Cancel was pressed.  Do nothing
				string eventString = "app.store.review.apple_pay.cancel";
				string data = String.Empty;
				Dictionary<string, string> values = new Dictionary<string, string>() {{"$data", 
						string.Format("timeStamp {0}", DateTime.Now.ToString("h:mm:ss tt"))}
				};
				DAS.Event(eventString, data, values);
			}
			else {
				//Confirmation page
				string eventString = "app.store.review.apple_pay.success";
				string data = String.Empty;
				Dictionary<string, string> values = new Dictionary<string, string>() {{"$data", 
						string.Format("timeStamp {0}", DateTime.Now.ToString("h:mm:ss tt"))}
				};
				DAS.Event(eventString, data, values);
				PerformSegueWithIdentifier("ApplePayCheckout_Push");
			}

		}

		else {
			//Error
			string eventString = "app.store.review.apple_pay.failure";
			// The event data carries the error code as text, for example "3".
			string data = String.Empty + errorCode;
			Dictionary<string, string> values = new Dictionary<string, string>() {{"$data", 
					string.Format("timeStamp {0}", DateTime.Now.ToString("h:mm:ss tt"))}
			};
			DAS.Event(eventString, data, values);

			// The failure is logged even when an existing alert blocks a new one.
			if (_AlertView != null)
				return;

			// Negative codes mean a network error. Codes 2, 3 and 4 pick the billing, shipping and
			// contact alerts, and any other code gets the default alert.
			if (errorCode < 0) {
				// Call failed due to network error
				_AlertView = AlertView.CreateInstance("store.error.noInternet.title", "store.error.noInternet");
			}
			else {
				switch (errorCode) {
					case 2:
						//Invalid Billing
						_AlertView = AlertView.CreateInstance("apple.pay.error.invalid.billing.title", "apple.pay.error.invalid.billing.body");
						break;
					case 3:
						//Invalid Shipping
						_AlertView = AlertView.CreateInstance("apple.pay.error.invalid.shipping.title", "apple.pay.error.invalid.shipping.body");
						break;
					case 4:
						//Invalid Contact
						_AlertView = AlertView.CreateInstance("apple.pay.error.invalid.contact.title", "apple.pay.error.invalid.contact.body");
						break;
					default:
						//unknown errors
						_AlertView = AlertView.CreateInstance("apple.pay.error.title", "apple.pay.error.default");
						break;
				}
			}

			_AlertView.SetButtonOne("cyvavioButton.ok", delegate () {
				_AlertView = null;
			});

			_AlertView.ShowAlertView(gameObject);
		}
	}

	private void ShowEmptyCartPopup() {
		if (_AlertView != null)
			return;

		
		_AlertView = AlertView.CreateInstance("store.cart.empty.title", "store.cart.empty.body");

		// Continue runs OnStoreButtonPressed, which flushes the pending edits and sets
		// backButtonPressed, so the view pops once the update arrives.
		_AlertView.SetButtonOne("cyvavioButton.continue", delegate () {
			OnStoreButtonPressed();
			_AlertView = null;
		});

		_AlertView.ShowAlertView(gameObject);
	}

	public override void PrepareForSegue(NavigationSegue segue) {
		base.PrepareForSegue(segue);
		// Only the online-checkout confirmation receives IsApplePay, taken from the last checkout
		// choice.
		if (segue.DestinationViewController is StoreOnlineCheckoutConfirmation_ViewController) {
			StoreOnlineCheckoutConfirmation_ViewController vc = segue.DestinationViewController as StoreOnlineCheckoutConfirmation_ViewController;
			vc.IsApplePay = applePayPressed;
		}
	}
}
