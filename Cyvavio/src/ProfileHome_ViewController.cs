/*
 * Drives the profile home screen, which shows the local profile's stats and the account's backup
 * status and routes its buttons to other screens. Each transition in first fills the fields from
 * the services' current data, then asks the account service for fresh account data. The
 * account-updated callback redraws the account section and then syncs the profile when logged in,
 * or re-requests it when not. The profile-updated callback redraws the stats. Logout shows a
 * spinner and hides the back button until the logout callback restores both.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;
using Cyvavio;

public class ProfileHome_ViewController : ViewController {

  // --------- Profile ---------
  [SerializeField] private OverdriveButton _AvatarSelectButton;
  [SerializeField] private OverdriveButton _MedalsButton;
  [SerializeField] private OverdriveButton _AccountSignupLogoutButton;
  [SerializeField] private OverdriveButton _ManageAccountButton;

  [SerializeField] private Text _PointsText;
  [SerializeField] private Text _RankText;
  [SerializeField] private Text _StarsText;
  [SerializeField] private Text _MedalsText;
  [SerializeField] private Text _AccountStatusText;
  [SerializeField] private Text _AccountStatusDescriptionText;
  [SerializeField] private Button _AccountStatusDescriptionButton;
  [SerializeField] private Text _PlayerNameText;

  [SerializeField] private AvatarPaperDollController _Paperdoll;
  [SerializeField] private OverdriveImage _TournamentProgressSlider;
  [SerializeField] private OverdriveImage _PencilIcon;
  [SerializeField] private OverdriveButton _EditNameButton;
  /// <summary>
  /// Shown by HandleLogout while the logout request is pending and hidden again by
  /// HandleAccountLogoutCallback.
  /// </summary>
  [SerializeField] public GameObject SpinnerPanel;

  // --------- AlertViews ---------
  private AlertView _ResendActivationEmailAlertView;
  /// <summary>
  /// Replaced by a new alert on every AccountsPush made while logged in.
  /// </summary>
  private AlertView _LogoutAlertview;
  
  /// <summary>
  /// Listeners are added once per load; _AvatarSelectButton gets none here and is hidden on every
  /// transition in.
  /// </summary>
  protected override void OnLoad() {
    base.OnLoad();
    
    DAS.Event("ui.profile", string.Empty);

    // Wire up buttons
    _MedalsButton.onClick.AddListener(MedalsPush);
    _AccountSignupLogoutButton.onClick.AddListener(AccountsPush);
    _ManageAccountButton.onClick.AddListener(ManageAccountPush);
    _EditNameButton.onClick.AddListener(HandleEditName);
    _AccountStatusDescriptionButton.onClick.AddListener(OnResendActivationPressed);
  }

  // ----------------------------------------------- Transitions  ------------------------------

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    // Fills the screen from data the services already hold, so it shows current values while the
    // request below is pending; the request's answer arrives through HandleAccountDataUpdated.
    UpdateProfileDataUI();
    UpdateAccountDataUI();
    _AvatarSelectButton.gameObject.SetActive(false);

    _Paperdoll.gameObject.SetActive(false);
    ApplicationServices.AccountService.RequestAccountData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();
  }

  // ---------------------------------------------- Register Callbacks  ------------------------

  protected override void RegisterCallbacks() {
    ApplicationServices.AccountService.OnAccountDataUpdated += HandleAccountDataUpdated;
    ApplicationServices.AccountService.OnAccountLogoutCallback += HandleAccountLogoutCallback;
    ApplicationServices.ProfileService.OnLocalProfileUpdated += HandleProfileUpdated;
  }

  protected override void UnregisterCallbacks() {
    ApplicationServices.AccountService.OnAccountDataUpdated -= HandleAccountDataUpdated;
    ApplicationServices.AccountService.OnAccountLogoutCallback -= HandleAccountLogoutCallback;
    ApplicationServices.ProfileService.OnLocalProfileUpdated -= HandleProfileUpdated;
  }

  // ------------------------------------------ Data --------------------
  private void UpdateProfileDataUI() {
    _PointsText.text = ApplicationServices.ProfileService.GetLocalProfile().Coins.ToString();
    _RankText.text = string.Format("{0}: {1}", Localization.Get("general.rank"), ApplicationServices.ProfileService.GetLocalProfile().GetRank());
    _StarsText.text = string.Format("{0}: {1} / {2}", Localization.Get("general.stars"), ApplicationServices.ProfileService.GetLocalProfile().GetStarCount(),
      ApplicationServices.ProfileService.GetLocalProfile().GetMaxStarCount());
    // Counts distinct medal types, not total awards: a dictionary of {1: 3, 4: 1} shows 2.
    _MedalsText.text = string.Format("{0}: {1}", Localization.Get("general.medals"), ApplicationServices.ProfileService.GetLocalProfile().MedalsDictionary.Values.Count);
    _PlayerNameText.text = ApplicationServices.ProfileService.GetLocalProfile().GetName().ToUpper();
    // Unity clamps fillAmount to the range 0 to 1, so progress outside that range shows as an
    // empty or full bar.
    _TournamentProgressSlider.fillAmount = ApplicationServices.ProfileService.GetLocalProfile().GetTournamentProgress();
  }

  /// <summary>
  /// Picks one of four states: logged out, logged in with an unverified email, verified and synced,
  /// or verified but not synced. The email check comes first, so an unverified account shows as
  /// pending whatever its sync flag.
  /// </summary>
  private void UpdateAccountDataUI() {
    AccountData accountData = ApplicationServices.AccountService.GetCurrentAccount();
    if (!accountData.IsLoggedIn()) {
      // Logged out: sign-up/login label, no manage button, name editing allowed, and the
      // description text is not tappable.
      _AccountStatusText.text = Localization.Get("profileScreen.accountStatus.notBackedUp");
      _AccountStatusDescriptionText.text = Localization.Get("profileScreen.accountStatus.notBackedUp.subText");
      _AccountStatusText.color = InputValidator.GetNotConnectedColor();
      _AccountStatusDescriptionText.color = Color.white;

      string buttonText = Localization.Get("cyvavioButton.signUp") + " / " + Localization.Get("cyvavioButton.login");
      _AccountSignupLogoutButton.TextLabel = buttonText;
      _ManageAccountButton.gameObject.SetActive(false);

      _PencilIcon.gameObject.SetActive(true);
      _EditNameButton.enabled = true;
      _AccountStatusDescriptionButton.enabled = false;
    }
    else {
      _AccountSignupLogoutButton.TextLabel = "#cyvavioButton.logout";
      // Logged in: name editing is turned off and the manage account button appears.
      _ManageAccountButton.gameObject.SetActive(true);
      _EditNameButton.enabled = false;
      _PencilIcon.gameObject.SetActive(false);
      if (accountData.IsEmailVerified == false) {
        _AccountStatusText.color = InputValidator.GetPendingStatusColor();
        _AccountStatusText.text = Localization.Get("profileScreen.accountStatus.pending");
        // The email is cut to 27 characters plus "..." for the subtext; the resend alert shows it
        // in full.
        string shortEmail = ShortenEmail(accountData.Email);
        _AccountStatusDescriptionText.text = string.Format(Localization.Get("profileScreen.accountStatus.pending.subText"), shortEmail);
        // Only this pending state makes the description tappable, which opens the
        // resend-activation alert.
        _AccountStatusDescriptionButton.enabled = true;
        _AccountStatusDescriptionText.color = InputValidator.GetPendingStatusColor();
      }
      else if (accountData.IsSynced) {
        _AccountStatusText.color = InputValidator.GetConnectedStatusColor();
        _AccountStatusDescriptionText.color = InputValidator.GetConnectedStatusColor();
        _AccountStatusText.text = Localization.Get("profileScreen.accountStatus.synced");
        _AccountStatusDescriptionText.text = string.Empty;
        _AccountStatusDescriptionButton.enabled = false;
      }
      else {
        _AccountStatusText.color = InputValidator.GetPendingStatusColor();
        _AccountStatusDescriptionText.color = InputValidator.GetPendingStatusColor();
        _AccountStatusText.text = Localization.Get("profileScreen.accountStatus.notSynced");
        _AccountStatusDescriptionText.text = Localization.Get("profileScreen.accountStatus.notSynced.subText");
        _AccountStatusDescriptionButton.enabled = false;
      }
    }
  }

  // ------------------------------------------- Callbacks  --------------

  private void HandleAccountDataUpdated() {
    UpdateAccountDataUI();

    if (ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn()) {
      ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
    }
    else {
      ApplicationServices.ProfileService.RequestProfileData();
    }
  }

  private void HandleProfileUpdated() {
    UpdateProfileDataUI();
  }
  // ----------------------------------------------- AI/UI  -----------------------------------
  private void ViewPop() {
    NavigationController.NavigationController.PopViewController(SegueAnimationTransition.AnimationType.Fade, 0.3f, null);
  }

  private void MedalsPush() {
    PerformSegueWithIdentifier("ProfileMedals_Push");
  }

  /// <summary>
  /// When logged out, the button opens sign-up/login; when logged in, it opens an alert offering to
  /// switch accounts or log out.
  /// </summary>
  private void AccountsPush() {
    AccountData accountData = ApplicationServices.AccountService.GetCurrentAccount();
    if (!accountData.IsLoggedIn()) {
      PerformSegueWithIdentifier("Accounts_Push");
    }
    else {
      _LogoutAlertview = AlertView.CreateInstance("profileScreen.logoutAlert.title", "profileScreen.logoutAlert.message");
      _LogoutAlertview.SetCloseButtonEnabled(true);
      _LogoutAlertview.SetButtonOne("profileScreen.logoutAlert.button1", HandleSwitchAccounts);
      _LogoutAlertview.SetButtonTwo("profileScreen.logoutAlert.button2", HandleLogout);
      _LogoutAlertview.ShowAlertView(this.gameObject);
    }
  }

  private void ManageAccountPush() {
    PerformSegueWithIdentifier("ManageAccounts_Push");
  }

  public override void NavigationControllerBackPressed(Cyvavio.Core.UI.Navigation.NavigationController navigationController) {
    ViewPop();
  }

  private void HandleEditName() {
    PerformSegueWithIdentifier("NameChange_Push");
  }

  /// <summary>
  /// Does nothing while a resend alert is already open; the message shows the full, unshortened
  /// email.
  /// </summary>
  private void OnResendActivationPressed() {
    if (null == _ResendActivationEmailAlertView) {
      _ResendActivationEmailAlertView = AlertView.CreateInstance("profileScreen.resendAlert.title", string.Format(Localization.Get("profileScreen.resendAlert.message"), ApplicationServices.AccountService.GetCurrentAccount().Email));
      _ResendActivationEmailAlertView.SetButtonOne("profileScreen.resendAlert.button1", ResendActivationEmail);
      _ResendActivationEmailAlertView.SetCancelButton("profileScreen.resendAlert.button2", DismissActivationPopup);
      _ResendActivationEmailAlertView.ShowAlertView(this.gameObject);
    }
  }

  /// <summary>
  /// Sends the request, then clears the alert reference so the next description tap can open a
  /// fresh alert.
  /// </summary>
  private void ResendActivationEmail() {
    ApplicationServices.AccountService.ResendActivationEmail(ApplicationServices.AccountService.GetCurrentAccount().UserId);

    if (null != _ResendActivationEmailAlertView) {
      _ResendActivationEmailAlertView = null;
    }
  }

  /// <summary>
  /// Dismisses and forgets the alert; does nothing when none is open.
  /// </summary>
  private void DismissActivationPopup() {
    if (null != _ResendActivationEmailAlertView) {
      _ResendActivationEmailAlertView.DismissAlertView();
      _ResendActivationEmailAlertView = null;
    }
  }

  private void HandleSwitchAccounts() {
    PerformSegueWithIdentifier("SavedAccounts_Push");
  }

  /// <summary>
  /// The spinner shows and the back button stays hidden until HandleAccountLogoutCallback restores
  /// both.
  /// </summary>
  private void HandleLogout() {
    ApplicationServices.AccountService.Logout(ApplicationServices.AccountService.GetCurrentAccount().UserId, false);
    SpinnerPanel.gameObject.SetActive(true);
    NavigationController.NavigationBar.BackButtonHidden = true;
  }

  /// <summary>
  /// Runs on success and failure alike: the spinner and back button are restored first, and the
  /// null checks keep this from throwing when the navigation controller or its bar is missing.
  /// </summary>
  private void HandleAccountLogoutCallback(Cyvavio.DriveEngine.ExternalInterface.AccountLogoutCallback callback) {
    SpinnerPanel.gameObject.SetActive(false);
    if (NavigationController != null && NavigationController.NavigationBar != null) {
      NavigationController.NavigationBar.BackButtonHidden = false;
    }

    // On failure, a connection error alert is shown whose OK button dismisses it; success needs
    // nothing more here.
    if (!callback.success) {
      AlertView alertView = AlertView.CreateInstance("account.connectionErrorAlertView.title",
                                                         "account.connectionErrorAlertView.message");
      alertView.SetButtonOne("cyvavioButton.ok", () => {
        alertView.DismissAlertView();
        alertView = null;
      });
      alertView.ShowAlertView(this.gameObject);

    }
  }

  /// <summary>
  /// Emails of up to 27 characters are returned unchanged; a 30-character email becomes its first
  /// 27 characters plus "...", 30 in all. A null email throws NullReferenceException.
  /// </summary>
  private string ShortenEmail(string email) {
    if (email.Length <= 27) {
      return email;
    }
    return email.Substring(0, 27) + "...";
  }
}
