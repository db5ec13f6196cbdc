/*
 * Runs the store checkout-options screen. On transition in, it wires the back, email-cart and
 * web-checkout buttons and shows how many items the current cart holds. Web checkout either starts
 * the platform payment flow, or opens the cart URL and segues to the confirmation screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;

public class sb_StoreCheckoutOptions_ViewController : ViewController {

    [SerializeField]
    private OverdriveButton _EmailCartButton = null;

    [SerializeField]
    private OverdriveButton _WebCheckoutButton = null;

    [SerializeField]
    private OverdriveButton _BackButton = null;

    [SerializeField]
    private OverdriveText _TopBarCartItemsQuantityText = null;

    protected override void WillTransitionIn()
    {
        _BackButton.onClick.AddListener(OnBackButtonPressed);
        _EmailCartButton.onClick.AddListener(OnEmailCartButtonPressed);
        _WebCheckoutButton.onClick.AddListener(OnWebCheckoutButtonPressed);

        UpdateUI();
    }

    private void OnBackButtonPressed() {
        // An empty cart pops back to store_home; otherwise back pops a single level.
        if (Cyvavio.ApplicationServices.StoreService.GetCurrentCart().IsEmpty())
        {
            NavigationController.Pop("store_home");
        }else{
            NavigationController.Pop();
        }

    }

    private void OnEmailCartButtonPressed()
    {
        // Only records a DAS event; this press does nothing else.
        DAS.EventWithFunnelIdAsGroup("app.store.review.email_cart", "");
    }

    private void OnWebCheckoutButtonPressed() {

        if (Cyvavio.ApplicationServices.StoreService.ShouldShowApplePay()) {
            Cyvavio.ApplicationServices.StoreService.StartApplePay();
        } else {
            DAS.EventWithFunnelIdAsGroup("app.store.review.cyvavio_com", "");
            Application.OpenURL(Cyvavio.ApplicationServices.StoreService.GetCurrentCart().Url);
            NavigationController.Segue("store_checkoutconfirmation");
        }
    }

    private void UpdateUI()
    {
        CartData cart = Cyvavio.ApplicationServices.StoreService.GetCurrentCart();
        int numberInCart = cart.GetNumberItemsInCart();
        // Exactly one item uses the singular text. Any other count, including 0, formats the
        // plural text with the number, for example 3.
        if (numberInCart == 1)
        {
            _TopBarCartItemsQuantityText.text = Localization.Get("store.cartItemsTotalSingular");
        }
        else
        {
            _TopBarCartItemsQuantityText.text = string.Format(Localization.Get("store.cartItemsTotalPlural"), numberInCart);
        }
    }
}
