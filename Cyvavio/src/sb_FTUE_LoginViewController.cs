/*
 * Runs the login step of first-time setup. WillTransitionIn wires the buttons, the two input
 * fields and the account-login callback, and WillTransitionOut removes them all. A press of Login
 * with both fields filled sends the credentials to the account service, swaps the button for a
 * spinner and waits for HandleAccountLoginCallback. On success a chain of one-shot handlers
 * follows: it requests account data, then syncs the profile, then waits for the local profile
 * update before going to the welcome-commander screen. Each handler in that chain unsubscribes
 * itself so it runs once. On failure an alert appears and the login controls come back.
 */
using Cyvavio;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class sb_FTUE_LoginViewController : OverdriveViewController {
  [SerializeField] public OverdriveInputField DriverNameInputField;
  [SerializeField] public OverdriveInputField PasswordInputField;
  
  [SerializeField] public OverdriveButton SavedDriversButton;
  [SerializeField] public Button ForgotPasswordButton;
  [SerializeField] public OverdriveButton LoginButton;
  
  [SerializeField] public Text ErrorText;
  /// <summary>
  /// Shown only while a login request is pending, in place of LoginButton.
  /// </summary>
  [SerializeField] public GameObject SpinnerPanel;
  
  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    // The saved-drivers button is hidden on every entry, though UnregisterCallbacks still clears
    // its listeners.
    SavedDriversButton.gameObject.SetActive(false);
    
    LoginButton.onClick.AddListener(OnLoginButtonPressed);
    ForgotPasswordButton.onClick.AddListener(OnForgotPasswordButtonPressed);
    ErrorText.text = string.Empty;
    DriverNameInputField.onValueChanged.AddListener(DriverNameSelected);
    PasswordInputField.onValueChanged.AddListener(PasswordSelected);
    SpinnerPanel.gameObject.SetActive(false);
    
    // Matched by UnregisterCallbacks in WillTransitionOut, so repeated visits don't stack
    // duplicate login handlers.
    RegisterCallbacks();
  }
  
  protected override void WillTransitionOut() {
    base.WillTransitionOut();
    UnregisterCallbacks();
  }
  
  private void RegisterCallbacks() {
    ApplicationServices.AccountService.OnAccountLoginCallback += HandleAccountLoginCallback;
  }
  
  private void UnregisterCallbacks() {
    ApplicationServices.AccountService.OnAccountLoginCallback -= HandleAccountLoginCallback;
    // RemoveAllListeners drops every listener on these controls, including any added outside this
    // class.
    DriverNameInputField.onValueChanged.RemoveAllListeners();
    PasswordInputField.onValueChanged.RemoveAllListeners();
    LoginButton.onClick.RemoveAllListeners();
    ForgotPasswordButton.onClick.RemoveAllListeners();
    SavedDriversButton.onClick.RemoveAllListeners();
  }
  
  private void DriverNameSelected(string s) {
    // Writes the upper-cased value back, so typing "abc" leaves "ABC" in the field, and that is
    // the value OnLoginButtonPressed reads.
    DriverNameInputField.text = s.ToUpper();
    ErrorText.text = Localization.Get("account.loginScreen.driverNameErrorText");
  }
  
  private void PasswordSelected(string s) {
    ErrorText.text = Localization.Get("account.loginScreen.passwordErrorText");
  }
  
  private void OnLoginButtonPressed() {
    string driverName = DriverNameInputField.text;
    string password = PasswordInputField.text;
    // Either field being null or empty stops the request here and shows the error locally, with
    // nothing sent to the account service.
    if (string.IsNullOrEmpty(driverName) || string.IsNullOrEmpty(password)) {
      ErrorText.text = Localization.Get("account.loginScreen.errorMessage");
      AlertDescription alertDescription = new AlertDescription();
      alertDescription.ButtonFlags = AlertButtonFlag.OK;
      alertDescription.Title = Localization.Get("account.loginScreen.loginErrorAlert.title");
      alertDescription.Message = Localization.Get("account.loginScreen.loginErrorAlert.message");
      // Closing the alert with its only button runs HandleLoginAlertCancelButtonPressed.
      NavigationController.ShowAlert(alertDescription, delegate (AlertView av, AlertButtonFlag result) {
        HandleLoginAlertCancelButtonPressed();
      });
    } else {
      ApplicationServices.AccountService.LoginWithUsernameAndPassword(driverName, password);
      // The login button and back button stay hidden while the request is pending; only the
      // failure branch of HandleAccountLoginCallback restores them.
      LoginButton.gameObject.SetActive(false);
      SpinnerPanel.gameObject.SetActive(true);
      Navbar.HideBackButton();
    }
  }
  
  private void OnForgotPasswordButtonPressed() {
    Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
    NavigationController.Segue("account_forgotpassword");
  }
  
  private void HandleAccountLoginCallback(AccountLoginCallback callback) {
    if (callback.success) {
      // Success starts the one-shot chain: account data request, then HandleSuccessfulSync, then
      // HandleProfileUpdated.
      SceneDirector.Instance.HasPassedFTUE = true;
      ApplicationServices.AccountService.RequestAccountData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
      ApplicationServices.AccountService.OnAccountDataUpdated += HandleSuccessfulSync;
    } else {
      AlertDescription alertDescription = new AlertDescription();
      alertDescription.ButtonFlags = AlertButtonFlag.OK;
      ErrorText.text = Localization.Get("account.loginScreen.errorMessage");
      // A negative error code gets the connection alert with no callback. A zero or positive code
      // gets the login-error alert, and dismissing that alert re-shows the login button.
      if (callback.errorCode < 0) {
        alertDescription.Title = Localization.Get("account.connectionErrorAlertView.title");
        alertDescription.Message = Localization.Get("account.connectionErrorAlertView.message");
        NavigationController.ShowAlert(alertDescription, null);
      } else {
        alertDescription.Title = Localization.Get("account.loginScreen.loginErrorAlert.title");
        alertDescription.Message = Localization.Get("account.loginScreen.loginErrorAlert.message");
        NavigationController.ShowAlert(alertDescription, delegate (AlertView av, AlertButtonFlag result) {
          HandleLoginAlertCancelButtonPressed();
        });
      }
      // Undoes the pending-request state set in OnLoginButtonPressed.
      SpinnerPanel.gameObject.SetActive(false);
      LoginButton.gameObject.SetActive(true);
      Navbar.ShowBackButton();
    }
  }
  
  private void HandleSuccessfulSync() {
    ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
    // Unsubscribing here keeps later account-data updates from starting another profile sync.
    ApplicationServices.AccountService.OnAccountDataUpdated -= HandleSuccessfulSync;
    ApplicationServices.ProfileService.OnLocalProfileUpdated += HandleProfileUpdated;
  }
  
  private void HandleProfileUpdated() {
    // Unsubscribes before the segue, so another profile update cannot trigger a second navigation.
    ApplicationServices.ProfileService.OnLocalProfileUpdated -= HandleProfileUpdated;
    NavigationController.Segue("ftue_welcomecommander");
  }
  
  private void HandleLoginAlertCancelButtonPressed() {
    // Requests a profile sync for the current account and makes Login pressable again.
    ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
    LoginButton.gameObject.SetActive(true);
  }
}
