/*
 * Lets a signed-in player set a new password. The entry is validated together with the current
 * account's user name and then sent through UpdateAccountData. The patched-account callback either
 * pops the screen or reports a network failure. Status colors come from InputValidator, and any
 * edit restores the standard status text and base color.
 */
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class ManageAccountChangePassword_ViewController : ViewController {

  [SerializeField]
  public OverdriveInputField PasswordInputField;

  [SerializeField]
  public Text StatusText;

  // Lifecycle

  protected override void ViewDidLoad() {
    base.ViewDidLoad();
    // Starting in the validator's base color means the status text does not begin in whatever
    // color the scene assigned.
    StatusText.color = InputValidator.GetBaseColor ();
    PasswordInputField.onSubmit += OnPasswordSubmit;
    PasswordInputField.onValueChanged.AddListener(OnPasswordValueChanged);
  }

  protected override void RegisterCallbacks() {
    Cyvavio.ApplicationServices.AccountService.OnAccountPatchedCallback += HandleAccountPatchedCallback;
  }

  protected override void UnregisterCallbacks() {
    Cyvavio.ApplicationServices.AccountService.OnAccountPatchedCallback -= HandleAccountPatchedCallback;
    PasswordInputField.onSubmit -= OnPasswordSubmit;
    PasswordInputField.onValueChanged.RemoveAllListeners();
  }

  // Handlers for callbacks

  private void OnPasswordSubmit(string password) {
    DAS.Debug("ManageAccountChangePassword_ViewController::OnPasswordSubmit", string.Empty);
    // The current account's user name goes to the validator alongside the password; on failure
    // nothing is sent.
    if (InputValidator.IsValidPassword(password, Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().UserName) == false) {
      StatusText.text = Localization.Get ("account.signupPasswordScreen.statusText");
      StatusText.color = InputValidator.GetInvalidColor();
      return;
    }
    // The password travels as the third argument, with the first two empty, and navigation waits
    // for the patched callback.
    Cyvavio.ApplicationServices.AccountService.UpdateAccountData(string.Empty, string.Empty, password);
  }

  private void OnPasswordValueChanged(string password) {
    StatusText.text = Localization.Get ("account.signupPasswordScreen.statusText");
    StatusText.color = InputValidator.GetBaseColor ();
  }

  // Handler for AccountPatchedCallback

  private void HandleAccountPatchedCallback(AccountPatchedCallback callback)
  {
    if (callback.success) {
      PerformSegueWithIdentifier ("Pop");
    } else {
      StatusText.color = InputValidator.GetInvalidColor ();
      StatusText.text = Localization.Get ("general.networkUnavailable");
    }
  }
}
