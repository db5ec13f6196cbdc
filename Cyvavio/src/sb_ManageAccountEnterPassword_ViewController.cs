/*
 * Asks the signed-in user for their password before opening account management. Submitting sends
 * the current account's user name and the typed password to VerifyUsernameAndPassword with no
 * local check. A spinner then shows and the back button stays hidden until the login event
 * arrives. That event clears the block and either segues to "manageaccounts_home" or shows an OK
 * alert whose wording depends on the error code. A forgot-password button leads to
 * "account_forgotpassword".
 */
using UnityEngine;
using UnityEngine.UI;
using Localization = Cyvavio.Core.Utilities.Localization;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UI = Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using AudioE = Cyvavio.Audio;
using Cyvavio;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class sb_ManageAccountEnterPassword_ViewController : ViewController
{
  [SerializeField] public OverdriveInputField
  PasswordInputField;

  [SerializeField] public Button
  ForgotPasswordButton;

  [SerializeField] public Text
  StatusText;

  [SerializeField] public GameObject
  SpinnerPanel;

  private sb_NavBar _Navbar;

  protected override void WillTransitionIn()
  {
    PasswordInputField.onSubmit += OnPasswordSubmit;
    PasswordInputField.onValueChanged.AddListener(OnPasswordValueChanged);
    ForgotPasswordButton.onClick.AddListener(OnForgotPasswordButtonPressed);
    // The nav bar is looked up once on entry so the login flow can hide and restore its back
    // button.
    _Navbar = NavigationController.ForegroundView.GetSubview("navbar") as
                sb_NavBar;
    RegisterCallbacks();
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
  }

  private void RegisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountLoginCallback +=
      HandleAccountLoginCallback;
  }

  private void UnregisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountLoginCallback -=
      HandleAccountLoginCallback;
    PasswordInputField.onSubmit -= OnPasswordSubmit;
    PasswordInputField.onValueChanged.RemoveAllListeners();
    ForgotPasswordButton.onClick.RemoveAllListeners();
  }

  private void OnPasswordSubmit(string password)
  {
    DAS.Debug("ManageAccountEnterPassword_ViewController::OnPasswordSubmit",
              "password submitted");
    ApplicationServices.AccountService.VerifyUsernameAndPassword(
      ApplicationServices.AccountService.GetCurrentAccount().UserName,
      password);
    // Hiding the back button keeps the user on this screen until HandleAccountLoginCallback
    // restores it.
    SpinnerPanel.gameObject.SetActive(true);
    _Navbar.HideBackButton();
  }

  private void OnPasswordValueChanged(string password)
  {
    // Editing resets the status text but not its colour.
    StatusText.text = Localization.Get(
      "account.manageAccountEnterPasswordScreen.statusText");
  }

  private void OnForgotPasswordButtonPressed()
  {
    AudioE.GameAudioClient.PostUIEvent(
      GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
    NavigationController.Segue("account_forgotpassword");
  }

  private void HandleAccountLoginCallback(AccountLoginCallback callback)
  {
    // The spinner and back button are restored before branching, so both outcomes leave the screen
    // usable.
    SpinnerPanel.gameObject.SetActive(false);
    _Navbar.ShowBackButton();
    if (callback.success) {
      NavigationController.Segue("manageaccounts_home");
    } else {
      var alertDescription = new AlertDescription();
      alertDescription.ButtonFlags = AlertButtonFlag.OK;
      // A negative code is treated as a connection failure and zero or above as a rejected login:
      // -1 shows the connection alert, and 0 shows the login error alert.
      if (callback.errorCode < 0) {
        alertDescription.Title = Localization.Get(
          "account.connectionErrorAlertView.title");
        alertDescription.Message = Localization.Get(
          "account.connectionErrorAlertView.message");
      } else {
        alertDescription.Title = Localization.Get(
          "account.loginScreen.loginErrorAlert.title");
        alertDescription.Message = Localization.Get(
          "account.manageAccountEnterPasswordScreen.loginErrorAlert.message");
      }
      // No handler is passed for the alert, and its OK button label is set after the alert is
      // shown.
      var alertView = NavigationController.ShowAlert(alertDescription, null);
      alertView.SetOKText(Localization.Get("cyvavioButton.ok"));
    }
  }
}
