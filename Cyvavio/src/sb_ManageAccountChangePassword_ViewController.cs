/*
 * Changes the password of the signed-in account. InputValidator checks a submitted password
 * against the current account's user name, and a valid one is sent through UpdateAccountData. The
 * account service's patched event then either pops the screen or shows a network error. The status
 * text reuses the sign-up password hint and switches between the base and invalid colours.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization = Cyvavio.Core.Utilities.Localization;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UI = Cyvavio.UI;
using Cyvavio;
using Cyvavio.DriveEngine.ExternalInterface;

public class sb_ManageAccountChangePassword_ViewController : ViewController
{
  [SerializeField] public OverdriveInputField
  PasswordInputField;

  [SerializeField] public Text
  StatusText;

  protected override void WillTransitionIn()
  {
    // The base colour is reset on each entry so that an error colour from an earlier visit is not
    // shown.
    StatusText.color = InputValidator.GetBaseColor();
    PasswordInputField.onSubmit += OnPasswordSubmit;
    PasswordInputField.onValueChanged.AddListener(OnPasswordValueChanged);
    RegisterCallbacks();
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
  }

  private void RegisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountPatchedCallback +=
      HandleAccountPatchedCallback;
  }

  private void UnregisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountPatchedCallback -=
      HandleAccountPatchedCallback;
    PasswordInputField.onSubmit -= OnPasswordSubmit;
    PasswordInputField.onValueChanged.RemoveAllListeners();
  }

  private void OnPasswordSubmit(string password)
  {
    DAS.Debug("ManageAccountChangePassword_ViewController::OnPasswordSubmit",
              "password submitted");
    // Unlike sign-up, the password is checked against the existing account's UserName rather than
    // the creation data's DriverName.
    if (!InputValidator.IsValidPassword(
          password,
          ApplicationServices.AccountService.GetCurrentAccount().UserName)) {
      StatusText.text = Localization.Get(
        "account.signupPasswordScreen.statusText"); // use signup error message
      StatusText.color = InputValidator.GetInvalidColor();
    } else {
      // Only the third argument carries the password; the first two stay empty.
      ApplicationServices.AccountService.UpdateAccountData(string.Empty, string.Empty, password);
    }
  }

  private void OnPasswordValueChanged(string password)
  {
    StatusText.text = Localization.Get(
      "account.signupPasswordScreen.statusText");
    StatusText.color = InputValidator.GetBaseColor();
  }

  private void HandleAccountPatchedCallback(AccountPatchedCallback callback)
  {
    // Success pops one screen back; failure leaves the field in place so the user can retry.
    if (callback.success) {
      NavigationController.Pop();
    } else {
      StatusText.color = InputValidator.GetInvalidColor();
      StatusText.text = Localization.Get("general.networkUnavailable");
    }
  }
}
