/*
 * Builds the alert descriptions that store screens show. Each has only an OK button, and its title
 * and message are looked up through Localization.Get. Most public getters pick a pair of
 * localization keys and pass them to the private GetStoreAlertDescription, which does the lookups.
 * The payment confirmation builds its description directly, and the payment error getter chooses
 * its keys from an integer code.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class StoreAlertHelper : MonoBehaviour
{
    public StoreAlertHelper()
    {
        // Empty Constructor
    }

    public AlertDescription GetNoInternetAlertDescription()
    {
        return GetStoreAlertDescription("store.error.noInternet.title", "store.error.noInternet");
    }

    public AlertDescription GetAvailabilityAlertDescription()
    {
        return GetStoreAlertDescription("store.error.availability.title", "store.error.availability.message");
    }

    public AlertDescription GetCartEmptyAlertDescription()
    {
        return GetStoreAlertDescription("store.cart.empty.title", "store.cart.empty.body");
    }

    /// <summary>
    /// The message is already localized text, so the description is built here rather than
    /// through GetStoreAlertDescription, which would pass it through Localization.Get again.
    /// </summary>
    public AlertDescription GetApplePayConfirmationAlertDescription()
    {
        // Built inline because the message joins two localized strings with a single space, which
        // the one-key-per-field helper cannot express.
        return new AlertDescription
        {
            ButtonFlags = AlertButtonFlag.OK,

            Title = Localization.Get("apple.pay.confirmation.title"),
            Message = Localization.Get("apple.pay.confirmation.message") + " " + Localization.Get("store.emailCartConfirmation.backToBattle")
        };
    }

    public AlertDescription GetApplePayErrorAlertDescription(int errorCode)
    {
        // Codes 2, 3 and 4 select the billing, shipping and contact key pairs. Any other value,
        // such as 0 or 7, falls through to the generic error keys.
        switch (errorCode)
        {
            case 2:
                return GetStoreAlertDescription("apple.pay.error.invalid.billing.title", "apple.pay.error.invalid.billing.body");
            case 3:
                return GetStoreAlertDescription("apple.pay.error.invalid.shipping.title", "apple.pay.error.invalid.shipping.body");
            case 4:
                return GetStoreAlertDescription("apple.pay.error.invalid.contact.title", "apple.pay.error.invalid.contact.body");
            default:
                return GetStoreAlertDescription("apple.pay.error.title", "apple.pay.error.default");
        }
    }

    private AlertDescription GetStoreAlertDescription(string title, string message)
    {
        return new AlertDescription
        {
            ButtonFlags = AlertButtonFlag.OK,

            Title = Localization.Get(title),
            Message = Localization.Get(message)
        };
    }
}
