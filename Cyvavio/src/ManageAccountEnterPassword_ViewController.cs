/*
 * Asks a signed-in player to re-enter their password. Submitting passes the current user name and
 * the entry to VerifyUsernameAndPassword, shows a spinner and hides the back button.
 * HandleAccountLoginCallback, subscribed in RegisterCallbacks, undoes both and either pushes on or
 * shows an alert. That alert is kept in LoginErrorAlertView until its OK handler clears it.
 */
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class ManageAccountEnterPassword_ViewController : ViewController {

  [SerializeField]
  public OverdriveInputField PasswordInputField;

  [SerializeField]
  public Button ForgotPasswordButton;

  [SerializeField]
  public Text StatusText;

  [SerializeField]
  public GameObject SpinnerPanel;

  /// <summary>
  /// Holds the alert shown for the latest failed verification; it is replaced on each failure and
  /// set to null when its cancel button is pressed.
  /// </summary>
  private AlertView LoginErrorAlertView;

  // Lifecycle

  protected override void ViewDidLoad() {
    base.ViewDidLoad();
    PasswordInputField.onSubmit += OnPasswordSubmit;
    PasswordInputField.onValueChanged.AddListener(OnPasswordValueChanged);
    ForgotPasswordButton.onClick.AddListener(OnForgotPasswordButtonPressed);
  }

  protected override void RegisterCallbacks() {
    Cyvavio.ApplicationServices.AccountService.OnAccountLoginCallback += HandleAccountLoginCallback;
  }

  protected override void UnregisterCallbacks() {
    Cyvavio.ApplicationServices.AccountService.OnAccountLoginCallback -= HandleAccountLoginCallback;
    PasswordInputField.onSubmit -= OnPasswordSubmit;
    PasswordInputField.onValueChanged.RemoveAllListeners();
    ForgotPasswordButton.onClick.RemoveAllListeners ();
  }
    
  // Handlers for callbacks

  private void OnPasswordSubmit(string password)
  {
    DAS.Debug("ManageAccountEnterPassword_ViewController::OnPasswordSubmit", string.Empty);
    // No local validation happens first, so whatever string was submitted is sent to the service.
    Cyvavio.ApplicationServices.AccountService.VerifyUsernameAndPassword(Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().UserName, password);
    // start spinner
    SpinnerPanel.gameObject.SetActive(true);
    // hide back button
    NavigationController.NavigationBar.BackButtonHidden = true;
  }

  private void OnPasswordValueChanged(string password)
  {
    // Edits restore the status wording but leave its color unchanged.
    StatusText.text = Localization.Get ("account.manageAccountEnterPasswordScreen.statusText");
  }

  // Handlers for button events

  private void OnForgotPasswordButtonPressed()
  {
    GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Selectsmall);
    PerformSegueWithIdentifier("ForgotPassword_Push");
  }

  // Handler for LoginCallback

  private void HandleAccountLoginCallback(AccountLoginCallback callback)
  {
    // stop spinner
    SpinnerPanel.gameObject.SetActive(false);
    // show back button
    NavigationController.NavigationBar.BackButtonHidden = false;
    // The spinner and back button were restored above, so both outcomes leave them reset before
    // this branch.
    if (callback.success) {
      PerformSegueWithIdentifier ("Push");
    } else {
      // A negative error code picks the connection alert and any other code the login-error alert;
      // for example -1 gives the connection alert and 0 the login-error one.
      if (callback.errorCode < 0) {
        LoginErrorAlertView = AlertView.CreateInstance("account.connectionErrorAlertView.title",
          "account.connectionErrorAlertView.message");
        LoginErrorAlertView.SetCancelButton("cyvavioButton.ok", HandleLoginAlertCancelButtonPressed);
      } else {
        LoginErrorAlertView = AlertView.CreateInstance("account.loginScreen.loginErrorAlert.title",
          "account.manageAccountEnterPasswordScreen.loginErrorAlert.message");
        LoginErrorAlertView.SetCancelButton("cyvavioButton.ok", HandleLoginAlertCancelButtonPressed);
      }
      // Both branches share the same OK handler, and the alert is shown against this controller's
      // game object.
      LoginErrorAlertView.ShowAlertView(gameObject);
    }
  }

  // Handler for login alert

  private void HandleLoginAlertCancelButtonPressed()
  {
    // Dismissing the alert drops the stored reference, so the field holds an alert only while one
    // is showing.
    if (LoginErrorAlertView != null) {
      LoginErrorAlertView = null;
    }
  }

}
