/*
 * Shows a final summary of the account creation data and then creates the account with the account
 * service. Under-13 accounts get a parent email title, no toggles and the create button at once.
 * Other accounts must switch on the policy and terms toggle before the create button appears.
 * Pressing create sends the shared creation data with the mailing-list choice and waits behind a
 * spinner for HandleAccountCreationCallback. That handler then moves on, shows a connection alert,
 * or sends the player back after a name clash.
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

public class AccountSignupConfirmation_ViewController : ViewController
{
  [SerializeField]
  public OverdriveButton CreateAccountButton;
  [SerializeField]
  public Button PrivacyPolicyButton;
  [SerializeField]
  public Button TermsOfServiceButton;
  [SerializeField]
  public GameObject SummaryContainer;
  [SerializeField]
  public Text DriverNameText;
  [SerializeField]
  public Text EmailTitleText;
  [SerializeField]
  public Text EmailText;
  [SerializeField]
  public Toggle KeepMeUpdatedToggle;
  [SerializeField]
  public Toggle PolicyTermsToggle;
  [SerializeField]
  public GameObject SpinnerPanel;
  /// <summary>
  /// Holds the alert from the last failed creation; the connection alert's OK button dismisses it
  /// through this reference.
  /// </summary>
  private AlertView alertView;

  protected override void ViewDidLoad()
  {
    base.ViewDidLoad();
    this.DriverNameText.text = ApplicationServices.AccountService.GetCurrentAccountCreationData().DriverName;
    this.EmailText.text = ApplicationServices.AccountService.GetCurrentAccountCreationData().Email;
    // The under-13 path hides both toggles and leaves the create button as it is. The mailing-list
    // choice then comes out false in OnCreateAccountButtonPressed.
    if (ApplicationServices.AccountService.GetCurrentAccountCreationData().IsUnder13())
    {
      this.EmailTitleText.text = Localization.Get("account.signupConfirmationScreen.parentEmailTitle");
      this.KeepMeUpdatedToggle.gameObject.SetActive(false);
      this.PolicyTermsToggle.gameObject.SetActive(false);
    }
    else
    {
      this.EmailTitleText.text = Localization.Get("account.signupConfirmationScreen.emailTitle");
      this.KeepMeUpdatedToggle.gameObject.SetActive(true);
      this.PolicyTermsToggle.gameObject.SetActive(true);
      // The toggle is reset to off and the create button hidden, so each load asks for agreement
      // again before an account can be created.
      this.PolicyTermsToggle.isOn = false;
      this.PolicyTermsToggle.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(this.OnPolicyTermsToggleChanged));
      this.CreateAccountButton.gameObject.SetActive(false);
    }
    this.CreateAccountButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnCreateAccountButtonPressed));
    this.PrivacyPolicyButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnPrivacyPolicyButtonPressed));
    this.TermsOfServiceButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnTermsOfServiceButtonPressed));
    this.SpinnerPanel.gameObject.SetActive(false);
    // The back button is shown only when both a navigation controller and its bar exist; otherwise
    // setup ends here.
    if (!(this.NavigationController != null) || !(this.NavigationController.NavigationBar != null))
      return;
    this.NavigationController.NavigationBar.BackButtonHidden = false;
  }

  protected override void RegisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountCreationCallback += new System.Action<AccountCreatedCallback>(this.HandleAccountCreationCallback);
  }

  protected override void UnregisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountCreationCallback -= new System.Action<AccountCreatedCallback>(this.HandleAccountCreationCallback);
  }

  private void OnCreateAccountButtonPressed()
  {
    // activeInHierarchy makes a hidden toggle count as off even if isOn is true. An under-13
    // account therefore never signs up for the mailing list.
    bool signupForMailingList = this.KeepMeUpdatedToggle.gameObject.activeInHierarchy && this.KeepMeUpdatedToggle.isOn;
    DAS.Info("AccountSignupConfirmation_ViewController::OnCreateAccountButtonPressed", "Is toggle on: " + signupForMailingList);
    ApplicationServices.AccountService.GetCurrentAccountCreationData().signupForMailingList = signupForMailingList;
    // The spinner and hidden back button stay until HandleAccountCreationCallback restores them.
    ApplicationServices.AccountService.CreateAccount(ApplicationServices.AccountService.GetCurrentAccountCreationData());
    this.SpinnerPanel.gameObject.SetActive(true);
    if (!(this.NavigationController != null) || !(this.NavigationController.NavigationBar != null))
      return;
    this.NavigationController.NavigationBar.BackButtonHidden = true;
  }

  private void OnPrivacyPolicyButtonPressed()
  {
    DAS.Debug("AccountSignupConfirmation_ViewController::OnPrivacyPolicyButtonPressed", string.Empty);
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
    Application.OpenURL(CyvavioUrlHelper.GetPrivacyPolicyUrl());
  }

  private void HandleAccountCreationCallback(AccountCreatedCallback callback)
  {
    DAS.Debug("AccountSignupConfirmation_ViewController::HandleAccountCreationCallback", "Callback success " + callback.success);
    // The spinner and back button are restored before branching, so every outcome leaves the
    // screen usable.
    this.SpinnerPanel.gameObject.SetActive(false);
    this.NavigationController.NavigationBar.BackButtonHidden = false;
    if (callback.success)
    {
      // Success marks the first-time flow as passed and moves on with the Push segue.
      SceneDirector.Instance.HasPassedFTUE = true;
      this.PerformSegueWithIdentifier("Push");
    }
    else
    {
      // A negative error code shows the connection alert, whose OK only dismisses it. Zero or a
      // positive code shows the name-taken alert.
      if (callback.errorCode < 0)
      {
        this.alertView = AlertView.CreateInstance("account.connectionErrorAlertView.title", "account.connectionErrorAlertView.message");
        this.alertView.SetButtonOne("cyvavioButton.ok", new System.Action(this.OnConnectionErrorAlertOkButtonPressed));
      }
      else
      {
        this.alertView = AlertView.CreateInstance("account.signupConfirmationScreen.errorAlert.title", "account.signupConfirmationScreen.errorAlert.userNameTakenMessage");
        this.alertView.SetButtonOne("cyvavioButton.ok", new System.Action(this.OnUsernameTakenErrorOkPressed));
      }
      this.alertView.ShowAlertView(this.gameObject);
    }
  }

  private void OnConnectionErrorAlertOkButtonPressed()
  {
    if (!(this.alertView != null))
      return;
    this.alertView.DismissAlertView();
  }

  private void OnUsernameTakenErrorOkPressed()
  {
    // Leaves through UsernameTaken_Pop so the player can choose another driver name.
    this.PerformSegueWithIdentifier("UsernameTaken_Pop");
  }

  private void OnTermsOfServiceButtonPressed()
  {
    Application.OpenURL("https://company.example/terms-and-conditions");
  }

  private void OnPolicyTermsToggleChanged(bool newValue)
  {
    // The create button follows the policy toggle, shown when it is on and hidden when it is off.
    this.CreateAccountButton.gameObject.SetActive(newValue);
  }
}
