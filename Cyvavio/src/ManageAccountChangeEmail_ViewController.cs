/*
 * Lets a signed-in player change the account email. A valid submit sends the address through
 * UpdateAccountData, and the result arrives through OnAccountPatchedCallback, which is subscribed
 * in RegisterCallbacks and dropped in UnregisterCallbacks. A successful patch pops the screen, and
 * a failure shows a network message in red. The wording follows the current account's under-13
 * flag and reuses the sign-up email screen's localization keys.
 */
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class ManageAccountChangeEmail_ViewController : ViewController {

  [SerializeField]
  public OverdriveInputField EmailAddressInputField;

  [SerializeField]
  public Text EmailAddressInputFieldPlaceHolderText;

  [SerializeField]
  public Button PrivacyPolicyButton;

  [SerializeField]
  public Text StatusText;

  // Lifecycle

  protected override void ViewDidLoad() {
    base.ViewDidLoad();
    // Unlike the sign-up screen, this reads the existing account rather than the account-creation
    // data, and there is no instruction text to set.
    if (Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().IsUnder13()) {
      EmailAddressInputFieldPlaceHolderText.text = Localization.Get ("account.signupEmailScreen.parentsEmailPlaceholderText");
      StatusText.text = Localization.Get ("account.signupEmailScreen.parentsStatusText");
    } else {
      EmailAddressInputFieldPlaceHolderText.text = Localization.Get ("account.signupEmailScreen.emailPlaceholderText");
      StatusText.text = Localization.Get ("account.signupEmailScreen.statusText");
    }
    EmailAddressInputField.onSubmit += OnEmailSubmit;
    EmailAddressInputField.onValueChanged.AddListener(OnEmailAddressValueChanged);
    PrivacyPolicyButton.onClick.AddListener(OnPrivacyPolicyButtonPressed);
  }

  protected override void RegisterCallbacks() {
    Cyvavio.ApplicationServices.AccountService.OnAccountPatchedCallback += HandleAccountPatchedCallback;
  }

  protected override void UnregisterCallbacks() {
    Cyvavio.ApplicationServices.AccountService.OnAccountPatchedCallback -= HandleAccountPatchedCallback;
    EmailAddressInputField.onSubmit -= OnEmailSubmit;
    EmailAddressInputField.onValueChanged.RemoveAllListeners();
    PrivacyPolicyButton.onClick.RemoveAllListeners();
  }

  // Handlers for callbacks

  private void OnEmailSubmit(string email) {
    DAS.Info("AccountSignupEmail_ViewController::OnEmailSubmit", "Email: " + email);
    // An invalid address never reaches the service; only the status color changes.
    if (InputValidator.IsValidEmail(email) == false) {
      StatusText.color = Color.red;
      return;
    }

    // Only the email argument carries a value and the other two are empty strings; no segue runs
    // here, since navigation waits for HandleAccountPatchedCallback.
    Cyvavio.ApplicationServices.AccountService.UpdateAccountData(string.Empty, email, string.Empty);
  }

  private void OnEmailAddressValueChanged(string value) {
    if (value.Length > 0) {
      StatusText.color = Color.white;
    }
  }

  // Handlers for button events

  private void OnPrivacyPolicyButtonPressed() {
    DAS.Info("AccountSignupEmail_ViewController::OnPrivacyPolicyButtonPress", string.Empty);
    GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Selectsmall);
    Application.OpenURL (Cyvavio.CyvavioUrlHelper.GetPrivacyPolicyUrl());
  }

  // Handler for AccountPatchedCallback

  private void HandleAccountPatchedCallback(AccountPatchedCallback callback)
  {
    // Failure replaces the status wording with the network message; a later non-empty edit turns
    // it white again but keeps that message.
    if (callback.success) {
      PerformSegueWithIdentifier ("Pop");
    } else {
      StatusText.color = Color.red;
      StatusText.text = Localization.Get ("general.networkUnavailable");
    }
  }
}
