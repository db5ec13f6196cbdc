/*
 * Produces alert descriptions for three account error cases. Each public getter passes a fixed
 * title key and message key to one private builder, which looks both up through Localization and
 * returns a new description. Nothing is cached, so every call builds a fresh object from the
 * localized text as it stands at that moment.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using UnityEngine.Events;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;

/// <summary>
/// Builds single-OK alerts for account errors from localization keys.
/// </summary>
public class AccountAlertHelper : MonoBehaviour {

  public AlertDescription GetLoginErrorDescription() {
    return GetAlertDescription("account.loginScreen.loginErrorAlert.title",
                               "account.loginScreen.loginErrorAlert.message");
  }

  public AlertDescription GetConnectionErrorDescription() {
    return GetAlertDescription("account.connectionErrorAlertView.title",
                               "account.connectionErrorAlertView.message");
  }

  public AlertDescription GetUsernameTakenErrorDescription() {
    return GetAlertDescription("account.signupConfirmationScreen.errorAlert.title",
                               "account.signupConfirmationScreen.errorAlert.userNameTakenMessage");
  }

  /// <summary>
  /// Both arguments are localization keys, not display text.
  /// </summary>
  private AlertDescription GetAlertDescription(string title, string message) {
    var description = new AlertDescription();
    // Set as the only flag, so the alert offers a single button.
    description.ButtonFlags = AlertButtonFlag.OK;
    description.Title = Localization.Get(title);
    description.Message = Localization.Get(message);
    return description;
  }
}
