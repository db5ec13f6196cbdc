/*
 * Profile screen that shows the local profile's coins, rank, stars, name, tournament progress and
 * avatar, plus the current account's backup status, and routes its buttons to account, name,
 * avatar and saved-account screens. On transition in it wires button listeners, fills the UI from
 * current data, subscribes to account and profile service events, and then requests fresh account
 * data. The resulting account update triggers a profile sync or request, whose profile events
 * redraw the stats. Logout shows a spinner until the logout callback arrives. Transition out drops
 * the service subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using PaperDollAvatar = ProfileData.PaperDollAvatarData;
using Cyvavio.Core.Utilities;
using Cyvavio;
using Cyvavio.DriveEngine;
using static Cyvavio.ApplicationServices;

public class sb_Profile_ViewController : ViewController
{
    [SerializeField]
    private OverdriveButton _AvatarSelectButton;
    [SerializeField]
    private OverdriveButton _AccountSignupLogoutButton;
    [SerializeField]
    private OverdriveButton _ManageAccountButton;
    [SerializeField]
    private Text _PointsText;
    [SerializeField]
    private Text _RankText;
    [SerializeField]
    private Text _StarsText;
    [SerializeField]
    private Text _AccountStatusText;
    [SerializeField]
    private Text _AccountStatusDescriptionText;
    [SerializeField]
    private Button _AccountStatusDescriptionButton;
    [SerializeField]
    private Text _PlayerNameText;
    [SerializeField]
    private OverdriveImage _Avatar;
    [SerializeField]
    private OverdriveImage _TournamentProgressSlider;
    [SerializeField]
    private OverdriveImage _PencilIcon;
    [SerializeField]
    private OverdriveButton _EditNameButton;
    [SerializeField]
    private Button _SavedAccountsButton;

    /// <summary>
    /// Navbar subview of the foreground view, looked up on transition in; its back button is hidden
    /// while a logout is in progress.
    /// </summary>
    private sb_NavBar _Navbar;
    /// <summary>
    /// Overlay shown from HandleLogout until HandleAccountLogoutCallback runs.
    /// </summary>
    public GameObject SpinnerPanel;

    protected override void WillTransitionIn()
    {
        DAS.Event("ui.profile", string.Empty);

        _AccountSignupLogoutButton.onClick.AddListener(AccountsPush);
        _ManageAccountButton.onClick.AddListener(ManageAccountPush);
        _EditNameButton.onClick.AddListener(HandleEditName);
        _AccountStatusDescriptionButton.onClick.AddListener(OnResendActivationPressed);
        _SavedAccountsButton.onClick.AddListener(OnSavedAccountsButton);
        _AvatarSelectButton.onClick.AddListener(OnAvatarSelectButton);
        // Must be set before any logout, since HandleLogout and HandleAccountLogoutCallback call
        // it directly.
        _Navbar = this.NavigationController.ForegroundView.GetSubview("navbar") as sb_NavBar;

        // Shows cached profile, account and avatar data at once, before any fresh data arrives.
        UpdateProfileDataUI();
        UpdateAccountDataUI();
        UpdateAvatar();
        // Subscriptions come before the account data request so its OnAccountDataUpdated response
        // reaches HandleAccountDataUpdated.
        RegisterCallbacks();

        ApplicationServices.AccountService.RequestAccountData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
    }

	/// <summary>
	/// Drops the service and back-press subscriptions so their handlers stop running for this view.
	/// </summary>
	protected override void WillTransitionOut()
	{
		_SavedAccountsButton.onClick.RemoveListener(OnSavedAccountsButton);
		UnregisterCallbacks();
	}

    /// <summary>
    /// Campaign data updates and general profile updates both redraw the stats through
    /// HandleProfileUpdated. Each subscription here has a matching removal in UnregisterCallbacks,
    /// and the two must stay in step so no handler outlives the view.
    /// </summary>
    void RegisterCallbacks()
    {
        NavigationBarBackPressed += OnNavigationControllerBackPressed;
        ApplicationServices.AccountService.OnAccountDataUpdated += HandleAccountDataUpdated;
        ApplicationServices.AccountService.OnAccountLogoutCallback += HandleAccountLogoutCallback;
        ApplicationServices.ProfileService.OnLocalProfileUpdated += HandleProfileUpdated;

        ApplicationServices.ProfileService.OnLocalProfileCampaignDataUpdated += HandleProfileUpdated;
        ApplicationServices.ProfileService.OnLocalProfileAvatarPaperDollUpdated += UpdateAvatar;
    }

    void UnregisterCallbacks()
    {
        NavigationBarBackPressed -= OnNavigationControllerBackPressed;
        ApplicationServices.AccountService.OnAccountDataUpdated -= HandleAccountDataUpdated;
        ApplicationServices.AccountService.OnAccountLogoutCallback -= HandleAccountLogoutCallback;
        ApplicationServices.ProfileService.OnLocalProfileUpdated -= HandleProfileUpdated;

        ApplicationServices.ProfileService.OnLocalProfileCampaignDataUpdated -= HandleProfileUpdated;
        ApplicationServices.ProfileService.OnLocalProfileAvatarPaperDollUpdated -= UpdateAvatar;
    }

    /// <summary>
    /// Reads the local profile afresh for each field; rank shows as the localized label and value,
    /// and stars as label, current count, a slash and the maximum, for example 12 / 30.
    /// </summary>
    void UpdateProfileDataUI()
    {
        _PointsText.text = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().Coins.ToString();
        _RankText.text = string.Format("{0}: {1}", Localization.Get("general.rank"), Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetRank());
        _StarsText.text = string.Format("{0}: {1} / {2}", Localization.Get("general.stars"), Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetStarCount(), Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetMaxStarCount());
        _PlayerNameText.text = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetName().ToUpper();
        _TournamentProgressSlider.fillAmount = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetTournamentProgress();
    }

    /// <summary>
    /// Picks one of four states: signed out (not backed up, name editable, manage hidden); logged
    /// in with unverified email (pending, description tappable to resend); verified and synced; or
    /// verified but not synced. Only the pending state enables the description button.
    /// </summary>
    void UpdateAccountDataUI()
    {
        AccountData accountData = ApplicationServices.AccountService.GetCurrentAccount();
        
        if (!accountData.IsLoggedIn())
        {
            _AccountStatusText.text = Localization.Get("profileScreen.accountStatus.notBackedUp");
            _AccountStatusDescriptionText.text = Localization.Get("profileScreen.accountStatus.notBackedUp.subText");
            _AccountStatusText.color = InputValidator.GetNotConnectedColor();
            _AccountStatusDescriptionText.color = Color.white;

            // Signed-out users get one button labelled with both the sign-up and login text joined
            // by a slash.
            string switchAccountText = string.Format("{0} / {1}", Localization.Get("cyvavioButton.signUp"), Localization.Get("cyvavioButton.login"));
            _AccountSignupLogoutButton.TextLabel = switchAccountText;
            _ManageAccountButton.gameObject.SetActive(false);
            _PencilIcon.gameObject.SetActive(true);
            _EditNameButton.enabled = true;
            _AccountStatusDescriptionButton.enabled = false;
        }
        else
        {
            _AccountSignupLogoutButton.TextLabel = "#cyvavioButton.logout";

            _ManageAccountButton.gameObject.SetActive(true);
            _EditNameButton.enabled = false;
            _PencilIcon.gameObject.SetActive(false);

            // Email verification is checked before sync state, so an unverified account shows
            // pending whatever its sync flag.
            if (!accountData.IsEmailVerified)
            {
                _AccountStatusText.color = InputValidator.GetPendingStatusColor();
                _AccountStatusText.text = Localization.Get("profileScreen.accountStatus.pending");

                // Long addresses are cut to keep the sub text short; the format string's {0}
                // receives the shortened address.
                string shortenedEmail = ShortenEmail(accountData.Email);

                _AccountStatusDescriptionText.text = string.Format(Localization.Get("profileScreen.accountStatus.pending.subText"), shortenedEmail);
                _AccountStatusDescriptionButton.enabled = true;
                _AccountStatusDescriptionText.color = InputValidator.GetPendingStatusColor();
            }
            else if (accountData.IsSynced)
            {
                _AccountStatusText.color =InputValidator.GetConnectedStatusColor();
                _AccountStatusDescriptionText.color =InputValidator.GetConnectedStatusColor();

                _AccountStatusText.text = Localization.Get("profileScreen.accountStatus.synced");
                _AccountStatusDescriptionText.text = string.Empty;
                _AccountStatusDescriptionButton.enabled = false;
            }
            else
            {
                _AccountStatusText.color = InputValidator.GetPendingStatusColor();
                _AccountStatusDescriptionText.color = InputValidator.GetPendingStatusColor();

                _AccountStatusText.text = Localization.Get("profileScreen.accountStatus.notSynced");
                _AccountStatusDescriptionText.text = Localization.Get("profileScreen.accountStatus.notSynced.subText");
                _AccountStatusDescriptionButton.enabled = false;
            }
        }
    }

    /// <summary>
    /// Raised after RequestAccountData. After redrawing account status, a logged-in user has
    /// profile data synced by user id and a signed-out user has it requested from the profile
    /// service. Campaign data is requested either way, and the resulting profile events land in
    /// HandleProfileUpdated.
    /// </summary>
    void HandleAccountDataUpdated()
    {
        UpdateAccountDataUI();
        if (ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn())
        {
            ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
        }
        else
        {
            ApplicationServices.ProfileService.RequestProfileData();
        }

        ApplicationServices.ProfileService.RequestProfileCampaignData();
    }

    void HandleProfileUpdated()
    {
        UpdateProfileDataUI();
    }

    void ViewPop()
    {
        this.NavigationController.Pop();
    }

    void MedalsPush()
    {
        this.NavigationController.Segue("medals");
    }

    /// <summary>
    /// Signed out: pushes the new account flow when its feature gate is on, flagging
    /// CameFromProfile on the account service first, and otherwise pushes the accounts storyboard.
    /// Logged in: shows an alert whose relabelled Cancel button switches accounts and whose OK
    /// button logs out, while Close does nothing.
    /// </summary>
    void AccountsPush()
    {
        AccountData accountData = ApplicationServices.AccountService.GetCurrentAccount();

        if (!accountData.IsLoggedIn())
        {
            if (FeatureGate.IsFeatureEnabled(FeatureType.New_Account_Flow))
            {
                ApplicationServices.AccountService.CameFromProfile = true;
                this.NavigationController.Push("account_flow_storyboard");
            }
            else
            {
                this.NavigationController.Push("accounts_storyboard");
            }
        }
        else
        {
            AlertDescription description = new AlertDescription();
            {
                description.Title = Localization.Get("profileScreen.logoutAlert.title");
                description.Message = Localization.Get("profileScreen.logoutAlert.message");
                description.ButtonFlags = AlertButtonFlag.Cancel |AlertButtonFlag.Close | AlertButtonFlag.OK;
            }
            AlertView alertView = this.NavigationController.ShowAlert(description, (AlertView view, AlertButtonFlag result) =>
            {
                if (result == AlertButtonFlag.Cancel)
                {
                    HandleSwitchAccounts();
                }
                else if (result == AlertButtonFlag.OK)
                {
                    HandleLogout();
                }
            });
            // Relabels the Cancel and OK buttons of the alert that ShowAlert returned.
            alertView.SetCancelText(Localization.Get("profileScreen.logoutAlert.button1"));
            alertView.SetOKText(Localization.Get("profileScreen.logoutAlert.button2"));
        }
    }

    void ManageAccountPush()
    {
        this.NavigationController.Push("manageaccounts_storyboard");
    }

    void OnNavigationControllerBackPressed()
    {
        ViewPop();
    }

    void HandleEditName()
    {
        this.NavigationController.Segue("changename");
    }

    /// <summary>
    /// Confirms before resending; the message embeds the full, unshortened email, and only OK
    /// triggers ResendActivationEmail.
    /// </summary>
    void OnResendActivationPressed()
    {
        AlertDescription description = new AlertDescription();
        description.Title = Localization.Get("profileScreen.resendAlert.title");
        description.Message = string.Format(Localization.Get("profileScreen.resendAlert.message"), ApplicationServices.AccountService.GetCurrentAccount().Email);
        description.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;

        AlertView alertView = this.NavigationController.ShowAlert(description, (AlertView view, AlertButtonFlag result) =>
        {
            if (result == AlertButtonFlag.OK)
            {
                ResendActivationEmail();
            }
        });
        alertView.SetOKText(Localization.Get("profileScreen.resendAlert.button1"));
        alertView.SetCancelText(Localization.Get("profileScreen.resendAlert.button2"));
    }

    void ResendActivationEmail()
    {
        ApplicationServices.AccountService.ResendActivationEmail(ApplicationServices.AccountService.GetCurrentAccount().UserId);
    }

    void HandleSwitchAccounts()
    {
        this.NavigationController.Segue("account_saved");
    }

    /// <summary>
    /// Starts the logout and blocks the screen with the spinner and a hidden back button; both are
    /// restored in HandleAccountLogoutCallback.
    /// </summary>
    void HandleLogout()
    {
        ApplicationServices.AccountService.Logout(ApplicationServices.AccountService.GetCurrentAccount().UserId, false);
        SpinnerPanel.gameObject.SetActive(true);
        _Navbar.HideBackButton();
    }

    /// <summary>
    /// Restores the spinner and back button whatever the outcome; on failure it shows an OK-only
    /// connection error alert with no result handler.
    /// </summary>
    void HandleAccountLogoutCallback(AccountLogoutCallback callback)
    {
        SpinnerPanel.gameObject.SetActive(false);
        _Navbar.ShowBackButton();

        if (!callback.success)
        {
            AlertDescription description = new AlertDescription();
            description.Title = Localization.Get("account.connectionErrorAlertView.title");
            description.Message = Localization.Get("account.connectionErrorAlertView.message");
            description.ButtonFlags = AlertButtonFlag.OK;

            AlertView alertView = this.NavigationController.ShowAlert(description, null);
            alertView.SetOKText(Localization.Get("cyvavioButton.ok"));
        } 
    }

    /// <summary>
    /// Returns addresses of up to 27 characters unchanged; longer ones keep their first 27
    /// characters plus "...", so a 30-character address becomes 30 characters ending in the
    /// ellipsis.
    /// </summary>
    string ShortenEmail(string email)
    {
        const int emailCharacterSizeCutOffPoint = 27;
        const string ellipses = "...";

        if (email.Length <= emailCharacterSizeCutOffPoint)
        {
            return email;
        } 

        return email.Substring (0, emailCharacterSizeCutOffPoint) + ellipses;
    }

	/// <summary>
	/// Same destination as the Cancel choice in the logout alert, which goes through
	/// HandleSwitchAccounts.
	/// </summary>
	void OnSavedAccountsButton()
	{
		this.NavigationController.Segue("account_saved");
	}

    void OnAvatarSelectButton()
    {
        this.NavigationController.Segue("avatar_select");
    }

    /// <summary>
    /// Also subscribed to paper-doll updates; char_2 selects the second commander sprite, and any
    /// other character falls back to the first.
    /// </summary>
    void UpdateAvatar()
    {
        ProfileData profileData = ApplicationServices.ProfileService.GetLocalProfile ();
        if (profileData.GetAvatarPaperDollData ().character == PaperDollAvatar.Character.char_2)
        {
            _Avatar.SetSpriteFromKey("CommanderDriver2/CommanderDriver2_fullbody");
        }
        else
        {
            _Avatar.SetSpriteFromKey("CommanderDriver1/CommanderDriver1_fullbody");
        }
    }
}
