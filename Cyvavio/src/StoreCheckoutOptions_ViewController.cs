/*
 * Lets the user pick how to check out the current cart: go back, email the cart, or check out on
 * the web, with Apple Pay taking over the web button whenever the store service says to show it.
 * Button listeners are attached once in ViewDidLoad, which also fills in the top-bar item count.
 * The count is not refreshed after that, because RegisterCallbacks subscribes to no store events.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio;
using UnityEngine.UI;
using static Cyvavio.ApplicationServices;
using Cyvavio.Core.Utilities;

public class StoreCheckoutOptions_ViewController : ViewController {
	[SerializeField] private OverdriveButton _EmailCartButton;
	[SerializeField] private OverdriveButton _WebCheckoutButton;
	[SerializeField] private OverdriveButton _BackButton;
	[SerializeField] private OverdriveText _TopBarCartItemsQuantityText;

	protected override void ViewDidLoad() {
		base.ViewDidLoad();
		_BackButton.onClick.AddListener(OnBackButtonPressed);
		_EmailCartButton.onClick.AddListener(OnEmailCartButtonPressed);
		_WebCheckoutButton.onClick.AddListener(OnWebCheckoutButtonPressed);
		UpdateUI();
	}
	protected override void RegisterCallbacks() {
		base.RegisterCallbacks();
	}

	protected override void UnregisterCallbacks() {
		base.UnregisterCallbacks();
	}

	private void OnBackButtonPressed() {
		// An empty cart leaves through the "Store_Pop" segue. Any other cart leaves through the
		// plain "Pop".
		if (ApplicationServices.StoreService.GetCurrentCart().IsEmpty())
			PerformSegueWithIdentifier("Store_Pop");
		else
			PerformSegueWithIdentifier("Pop");
	}

	private void OnEmailCartButtonPressed() {
		DAS.EventWithFunnelIdAsGroup("app.store.review.email_cart", string.Empty);
		PerformSegueWithIdentifier("EmailCart_Push");
	}

	private void OnWebCheckoutButtonPressed() {
		// When Apple Pay is offered, it is started and nothing is logged or navigated here.
		// Otherwise the cart URL is opened in the browser and the online-checkout confirmation is
		// pushed.
		if(ApplicationServices.StoreService.ShouldShowApplePay()) {
			ApplicationServices.StoreService.StartApplePay();
		}
		else {
			DAS.EventWithFunnelIdAsGroup("app.store.review.cyvavio_com", string.Empty);
			Application.OpenURL(ApplicationServices.StoreService.GetCurrentCart().Url);
			PerformSegueWithIdentifier("OnlineCheckout_Push");
		}
	}

	private void UpdateUI() {
		CartData cart = ApplicationServices.StoreService.GetCurrentCart();
		int cartItemCount = cart.GetNumberItemsInCart();

		// Exactly one item uses the singular string with no number. Zero items, or two and up,
		// format the count into the plural string; for example, 3 fills its first placeholder.
		if(cartItemCount == 1) {
			_TopBarCartItemsQuantityText.text = Localization.Get("store.cartItemsTotalSingular");
		}
		else {
			_TopBarCartItemsQuantityText.text = string.Format(Localization.Get("store.cartItemsTotalPlural"), cartItemCount);
		}
	}
}
