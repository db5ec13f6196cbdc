/*
 * Runs the driver-name and password sign-in screen. ViewDidLoad wires the buttons and fields, and
 * RegisterCallbacks subscribes to the account service's login result. OnLoginButtonPressed starts
 * the request and shows a spinner in place of the login button. A successful result runs a chain
 * of handlers that each unsubscribe themselves: account data is requested, then profile data is
 * synced, then the screen pops with Login_Success_Pop. A failed result restores the controls and
 * shows an alert chosen by the error code.
 */
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class AccountLogin_ViewController : ViewController
{
  [SerializeField]
  public OverdriveInputField DriverNameInputField;
  [SerializeField]
  public OverdriveInputField PasswordInputField;
  [SerializeField]
  public OverdriveButton SavedDriversButton;
  [SerializeField]
  public Button ForgotPasswordButton;
  [SerializeField]
  public OverdriveButton LoginButton;
  [SerializeField]
  public Text ErrorText;
  [SerializeField]
  public GameObject SpinnerPanel;
  /// <summary>
  /// Holds the alert built for the most recent failed or empty-field login;
  /// HandleLoginAlertCancelButtonPressed drops the reference when its OK button is pressed.
  /// </summary>
  private AlertView LoginErrorAlertView;

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();
    // The onboarding storyboard hides the saved-drivers shortcut and any other storyboard shows
    // it, so the button's visibility is set again on every transition in.
    if (this.Storyboard is OnboardingAccountLogin_Storyboard)
      this.SavedDriversButton.gameObject.SetActive(false);
    else
      this.SavedDriversButton.gameObject.SetActive(true);
  }

  protected override void ViewDidLoad()
  {
    base.ViewDidLoad();
    this.LoginButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnLoginButtonPressed));
    this.ForgotPasswordButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnForgotPasswordButtonPressed));
    this.SavedDriversButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnSavedDriversButtonPressed));
    // The screen opens with no error line and the spinner hidden; only the login flow below
    // changes either of them.
    this.ErrorText.text = string.Empty;
    this.DriverNameInputField.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<string>(this.DriverNameSelected));
    this.PasswordInputField.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<string>(this.PasswordSelected));
    this.SpinnerPanel.gameObject.SetActive(false);
  }

  protected override void RegisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountLoginCallback += new System.Action<AccountLoginCallback>(this.HandleAccountLoginCallback);
  }

  protected override void UnregisterCallbacks()
  {
    // The -= builds a new delegate for the same method and target, and delegate equality lets it
    // remove the one added in RegisterCallbacks.
    ApplicationServices.AccountService.OnAccountLoginCallback -= new System.Action<AccountLoginCallback>(this.HandleAccountLoginCallback);
    // RemoveAllListeners drops every runtime listener on these controls, including the ones
    // ViewDidLoad added.
    this.DriverNameInputField.onValueChanged.RemoveAllListeners();
    this.PasswordInputField.onValueChanged.RemoveAllListeners();
    this.LoginButton.onClick.RemoveAllListeners();
    this.ForgotPasswordButton.onClick.RemoveAllListeners();
    this.SavedDriversButton.onClick.RemoveAllListeners();
  }

  private void DriverNameSelected(string s)
  {
    // Every edit forces the name to upper case and replaces the error line with the driver-name
    // hint.
    this.DriverNameInputField.text = s.ToUpper();
    this.ErrorText.text = Localization.Get("account.loginScreen.driverNameErrorText");
  }

  private void PasswordSelected(string s)
  {
    this.ErrorText.text = Localization.Get("account.loginScreen.passwordErrorText");
  }

  private void OnLoginButtonPressed()
  {
    string accountName = this.DriverNameInputField.text;
    string password = this.PasswordInputField.text;
    // If either field is empty, for example name "ACE" with no password, no request is sent and
    // only the error line and alert are shown.
    if (string.IsNullOrEmpty(accountName) || string.IsNullOrEmpty(password))
    {
      this.ErrorText.text = Localization.Get("account.loginScreen.errorMessage");
      this.LoginErrorAlertView = AlertView.CreateInstance("account.loginScreen.loginErrorAlert.title", "account.loginScreen.loginErrorAlert.message");
      this.LoginErrorAlertView.SetButtonOne("cyvavioButton.ok", new System.Action(this.HandleLoginAlertCancelButtonPressed));
      this.LoginErrorAlertView.ShowAlertView(this.gameObject);
    }
    else
    {
      // The outcome arrives later in HandleAccountLoginCallback. Until then the login button and
      // back button stay hidden so the request cannot be sent again or left mid-flight.
      ApplicationServices.AccountService.LoginWithUsernameAndPassword(accountName, password);
      this.LoginButton.gameObject.SetActive(false);
      this.SpinnerPanel.gameObject.SetActive(true);
      this.NavigationController.NavigationBar.BackButtonHidden = true;
    }
  }

  private void OnForgotPasswordButtonPressed()
  {
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
    this.PerformSegueWithIdentifier("ForgotPassword_Push");
  }

  private void OnSavedDriversButtonPressed()
  {
    this.PerformSegueWithIdentifier("SavedAccounts_Push");
  }

  private void HandleAccountLoginCallback(AccountLoginCallback callback)
  {
    if (callback.success)
    {
      // Success starts a chain: account data is requested, HandleSuccessfulSync runs when it
      // arrives, and that handler moves the chain on to the profile.
      SceneDirector.Instance.HasPassedFTUE = true;
      ApplicationServices.AccountService.RequestAccountData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
      ApplicationServices.AccountService.OnAccountDataUpdated += new System.Action(this.HandleSuccessfulSync);
    }
    else
    {
      this.ErrorText.text = Localization.Get("account.loginScreen.errorMessage");
      // A negative error code shows the connection alert, whose OK does nothing more. Zero or a
      // positive code shows the credentials alert, whose OK runs
      // HandleLoginAlertCancelButtonPressed.
      if (callback.errorCode < 0)
      {
        this.LoginErrorAlertView = AlertView.CreateInstance("account.connectionErrorAlertView.title", "account.connectionErrorAlertView.message");
        this.LoginErrorAlertView.SetButtonOne("cyvavioButton.ok", () => {});
      }
      else
      {
        this.LoginErrorAlertView = AlertView.CreateInstance("account.loginScreen.loginErrorAlert.title", "account.loginScreen.loginErrorAlert.message");
        this.LoginErrorAlertView.SetButtonOne("cyvavioButton.ok", new System.Action(this.HandleLoginAlertCancelButtonPressed));
      }
      // The controls hidden by OnLoginButtonPressed are restored before the alert appears, so the
      // player can try again after closing it.
      this.SpinnerPanel.gameObject.SetActive(false);
      this.LoginButton.gameObject.SetActive(true);
      this.NavigationController.NavigationBar.BackButtonHidden = false;
      this.LoginErrorAlertView.ShowAlertView(this.gameObject);
    }
  }

  private void HandleSuccessfulSync()
  {
    // HandleSuccessfulSync is the second step. It asks for a profile sync and then unsubscribes
    // itself, so later account-data updates do not start another sync.
    ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
    ApplicationServices.AccountService.OnAccountDataUpdated -= new System.Action(this.HandleSuccessfulSync);
    ApplicationServices.ProfileService.OnLocalProfileUpdated += new System.Action(this.HandleProfileUpdated);
  }

  private void HandleProfileUpdated()
  {
    // HandleProfileUpdated is the last step. It unsubscribes before the segue, so a later profile
    // update cannot trigger a second pop.
    ApplicationServices.ProfileService.OnLocalProfileUpdated -= new System.Action(this.HandleProfileUpdated);
    this.PerformSegueWithIdentifier("Login_Success_Pop");
  }

  private void HandleLoginAlertCancelButtonPressed()
  {
    // Clears the stored alert, asks for a profile sync for the current account, and shows the
    // login button again.
    if (this.LoginErrorAlertView != null)
      this.LoginErrorAlertView = null;
    ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
    this.LoginButton.gameObject.SetActive(true);
  }
}
