/*
 * Drives a chain of account screens: home, date of birth, email, confirmation, email confirmation,
 * login and forgot password. Each controller sets its texts and listeners in WillTransitionIn and
 * moves on by segue name or by popping the stack to a named view. The signup screens fill one
 * shared object from AccountService.GetCurrentAccountCreationData (DOB, then Email, then the
 * mailing-list flag), and the confirmation screen passes it to CreateAccount. Screens that make a
 * service request show a spinner and hide the navbar back button, and a service event handler
 * restores both and reports the outcome in an alert. Those service handlers are subscribed on
 * transition in and removed on transition out.
 */
using System;
using Cyvavio;
using Cyvavio.AudioMetaData;
using Cyvavio.Audio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

/// <summary>
/// Last signup step. Shows the collected driver name and email and sends the creation request. For
/// users not under 13, the create button stays hidden until the policy/terms toggle is switched on.
/// </summary>
public class sb_AccountConfirmation_ViewController : ViewController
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
    /// Looked up from the foreground view on each transition in, so the back button can be hidden
    /// while a request is pending and shown again when it ends.
    /// </summary>
    private sb_NavBar _Navbar;
    [SerializeField]
    private AccountAlertHelper _AccountAlertHelper;

    protected override void WillTransitionIn()
    {
        DriverNameText.text = ApplicationServices.AccountService.GetCurrentAccountCreationData().DriverName;
        EmailText.text = ApplicationServices.AccountService.GetCurrentAccountCreationData().Email;
        // Under-13 users see the email title for a parent's address and get neither toggle. This
        // branch never changes CreateAccountButton's active state.
        if (ApplicationServices.AccountService.GetCurrentAccountCreationData().IsUnder13())
        {
            EmailTitleText.text = Localization.Get("account.signupConfirmationScreen.parentEmailTitle");
            KeepMeUpdatedToggle.gameObject.SetActive(false);
            PolicyTermsToggle.gameObject.SetActive(false);
        }
        else
        {
            EmailTitleText.text = Localization.Get("account.signupConfirmationScreen.emailTitle");
            KeepMeUpdatedToggle.gameObject.SetActive(true);
            PolicyTermsToggle.gameObject.SetActive(true);
            // The toggle is reset to off before its listener is added, so accepting is required
            // again on each visit. The button is hidden directly on the next lines rather than
            // through the listener.
            PolicyTermsToggle.isOn = false;
            PolicyTermsToggle.onValueChanged.AddListener(OnPolicyTermsToggleChanged);
            CreateAccountButton.gameObject.SetActive(false);
        }
        CreateAccountButton.onClick.AddListener(OnCreateAccountButtonPressed);
        PrivacyPolicyButton.onClick.AddListener(OnPrivacyPolicyButtonPressed);
        TermsOfServiceButton.onClick.AddListener(OnTermsOfServiceButtonPressed);
        SpinnerPanel.gameObject.SetActive(false);
        _Navbar = NavigationController.ForegroundView.GetSubview("navbar") as sb_NavBar;
        _Navbar.ShowBackButton();
        // The creation result arrives through OnAccountCreationCallback. WillTransitionOut removes
        // this handler, so a result that comes after leaving the screen no longer touches it.
        RegisterCallbacks();
    }

    protected override void WillTransitionOut()
    {
        UnregisterCallbacks();
    }

    private void RegisterCallbacks()
    {
        ApplicationServices.AccountService.OnAccountCreationCallback += HandleAccountCreationCallback;
    }

    private void UnregisterCallbacks()
    {
        ApplicationServices.AccountService.OnAccountCreationCallback -= HandleAccountCreationCallback;
    }

    private void OnCreateAccountButtonPressed()
    {
        // The flag only counts if the toggle is both active and on. For under-13 users the toggle
        // is hidden, so the flag is false even if isOn was left true.
        bool signupForMailingList = KeepMeUpdatedToggle.gameObject.activeInHierarchy && KeepMeUpdatedToggle.isOn;
        DAS.Info("AccountSignupConfirmation_ViewController::OnCreateAccountButtonPressed", "Is toggle on: " + signupForMailingList);
        ApplicationServices.AccountService.GetCurrentAccountCreationData().signupForMailingList = signupForMailingList;
        // The result is reported through OnAccountCreationCallback to
        // HandleAccountCreationCallback, which also turns the spinner off and restores the back
        // button.
        ApplicationServices.AccountService.CreateAccount(ApplicationServices.AccountService.GetCurrentAccountCreationData());
        SpinnerPanel.gameObject.SetActive(true);
        _Navbar.HideBackButton();
    }

    private void OnPrivacyPolicyButtonPressed()
    {
        DAS.Debug("AccountSignupConfirmation_ViewController::OnPrivacyPolicyButtonPressed", string.Empty);
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
        Application.OpenURL(CyvavioUrlHelper.GetPrivacyPolicyUrl());
    }

    /// <summary>
    /// Both outcomes first clear the spinner and bring the back button back. On success the FTUE
    /// flag is set and the flow moves to "account_emailconfirmation". On failure the sign of
    /// errorCode picks the alert.
    /// </summary>
    private void HandleAccountCreationCallback(AccountCreatedCallback callback)
    {
        DAS.Debug("AccountSignupConfirmation_ViewController::HandleAccountCreationCallback", "Callback success " + callback.success);
        SpinnerPanel.gameObject.SetActive(false);
        _Navbar.ShowBackButton();
        if (callback.success)
        {
            SceneDirector.Instance.HasPassedFTUE = true;
            NavigationController.Segue("account_emailconfirmation");
        }
        else
        {
            AlertDescription description;
            AlertView view;
            // A negative code gets the connection-error alert, which has no close action, so the
            // user stays here and can retry. Zero or a positive code, for example 0 or 3, gets the
            // username-taken alert.
            if (callback.errorCode < 0)
            {
                description = _AccountAlertHelper.GetConnectionErrorDescription();
                view = NavigationController.ShowAlert(description, null);
                view.SetOKText(Localization.Get("cyvavioButton.ok"));
            }
            else
            {
                description = _AccountAlertHelper.GetUsernameTakenErrorDescription();
                view = NavigationController.ShowAlert(description, delegate(AlertView aview, AlertButtonFlag results)
                {
                    // Closing the username-taken alert returns to the name-check view so the user
                    // can choose another name.
                    OnUsernameTakenErrorOkPressed();
                });
                view.SetOKText(Localization.Get("cyvavioButton.ok"));
            }
        }
    }

    private void OnUsernameTakenErrorOkPressed()
    {
        NavigationController.Pop("account_namecheck");
    }

    private void OnTermsOfServiceButtonPressed()
    {
        Application.OpenURL(@"https://maker.example/terms-and-conditions");
    }

    /// <summary>
    /// The toggle value maps straight to button visibility: on shows the create button, off hides
    /// it.
    /// </summary>
    private void OnPolicyTermsToggleChanged(bool newValue)
    {
        CreateAccountButton.gameObject.SetActive(newValue);
    }
}

/// <summary>
/// Date-of-birth step. Continue is accepted only if the picker raised ValueChange after
/// DidTransitionIn reset the flag. Otherwise an alert asks the user to pick a birthday.
/// </summary>
public class sb_AccountDOB_ViewController : ViewController
{
	public WheelDatePicker datePicker;
	public OverdriveButton ContinueButton;
	/// <summary>
	/// Set by the picker's ValueChange event and cleared in DidTransitionIn. It tells a date the
	/// user chose apart from the picker's initial date.
	/// </summary>
	private bool _DatePickerDidChange;

	protected override void WillTransitionIn()
	{
		ContinueButton.onClick.AddListener(OnContinueButtonPressed);
		datePicker.ValueChange += DatePickerField_ValueChange;
	}

	protected override void WillTransitionOut()
	{
		UnregisterCallbacks();
	}

	private void UnregisterCallbacks()
	{
		ContinueButton.onClick.RemoveAllListeners();
	}

	protected override void DidTransitionIn()
	{
		// Runs after WillTransitionIn has subscribed to ValueChange. Any picker change raised
		// before this point is discarded.
		_DatePickerDidChange = false;
	}

	private void DatePickerField_ValueChange()
	{
		_DatePickerDidChange = true;
	}

	private void ShowBirthdaySelectAlert()
	{
		AlertDescription alertDescription = new AlertDescription();
		alertDescription.Title = Localization.Get("ftue.newDriverNameDob.selectBirthday");
		alertDescription.Message = Localization.Get("ftue.newDriverNameDob.selectBirthdayDetail");
		alertDescription.ButtonFlags = AlertButtonFlag.OK;
		// A null callback means closing the alert only dismisses it and the user stays on this
		// screen.
		AlertView alertView = base.NavigationController.ShowAlert(alertDescription, null);
		alertView.SetOKText(Localization.Get("cyvavioButton.ok"));
	}

	private void OnContinueButtonPressed()
	{
		if (_DatePickerDidChange)
		{
			DAS.Debug("AccountDateOfBirth_ViewController::ContinueButtonPressed", "Date of birth selected: " + datePicker.date.ToShortDateString());
			// The date goes onto the shared creation data. The email and confirmation screens
			// later branch on IsUnder13 of this same object.
			ApplicationServices.AccountService.GetCurrentAccountCreationData().DOB = datePicker.date;
			NavigationController.Segue("account_email");
		}
		else
		{
			ShowBirthdaySelectAlert();
		}
	}
}

/// <summary>
/// Shown after successful account creation. The important text differs for under-13 accounts, and
/// Continue pops the stack back to "home".
/// </summary>
public class sb_AccountEmailConfirmation_ViewController : ViewController
{
	[SerializeField]
	public Text ImportantText;
	[SerializeField]
	public OverdriveButton ContinueButton;

	protected override void WillTransitionIn()
	{
		if (ApplicationServices.AccountService.GetCurrentAccountCreationData().IsUnder13())
		{
			ImportantText.text = Localization.Get("account.confirmationScreen.importantTextUnder13");
		}
		else
		{
			ImportantText.text = Localization.Get("account.confirmationScreen.importantText");
		}
		ContinueButton.onClick.AddListener(OnContinueButtonPressed);
	}

	private void OnContinueButtonPressed()
	{
		base.NavigationController.Pop("home");
	}
}

/// <summary>
/// Email step. Under-13 users are asked for a parent's address. On submit the address is checked;
/// an invalid one only recolors the status text, while a valid one is stored and the flow moves to
/// the password screen.
/// </summary>
public class sb_AccountEmail_ViewController : ViewController
{
    [SerializeField]
    public OverdriveInputField EmailAddressInputField;
    [SerializeField]
    public Text EmailAddressInputFieldPlaceHolderText;
    [SerializeField]
    public Button PrivacyPolicyButton;
    [SerializeField]
    public Text StatusText;
    [SerializeField]
    public Text InstructionText;

    protected override void WillTransitionIn()
    {
        if (ApplicationServices.AccountService.GetCurrentAccountCreationData().IsUnder13())
        {
            EmailAddressInputFieldPlaceHolderText.text = Localization.Get("account.signupEmailScreen.parentsEmailPlaceholderText");
            StatusText.text = Localization.Get("account.signupEmailScreen.parentsStatusText");
            InstructionText.text = Localization.Get("account.signupEmailScreen.parentsInstructionText");
        }
        else
        {
            EmailAddressInputFieldPlaceHolderText.text = Localization.Get("account.signupEmailScreen.emailPlaceholderText");
            StatusText.text = Localization.Get("account.signupEmailScreen.statusText");
            InstructionText.text = Localization.Get("account.signupEmailScreen.instructionText");
        }
        // The address is filled in again only if an earlier valid submit stored it, so going back
        // and returning keeps the entry.
        if (ApplicationServices.AccountService.GetCurrentAccountCreationData().Email != null)
        {
            EmailAddressInputField.text = ApplicationServices.AccountService.GetCurrentAccountCreationData().Email;
        }
        // Submission is handled on onSubmit rather than through a button. The handler is removed
        // again in UnregisterCallbacks.
        EmailAddressInputField.onSubmit += OnEmailSubmit;
        EmailAddressInputField.onValueChanged.AddListener(OnEmailAddressValueChanged);
        PrivacyPolicyButton.onClick.AddListener(OnPrivacyPolicyButtonPressed);
    }

    protected override void WillTransitionOut()
    {
        UnregisterCallbacks();
    }

    private void UnregisterCallbacks()
    {
        EmailAddressInputField.onSubmit -= OnEmailSubmit;
        EmailAddressInputField.onValueChanged.RemoveAllListeners();
        PrivacyPolicyButton.onClick.RemoveAllListeners();
    }

    private void OnEmailSubmit(string email)
    {
        DAS.Info("AccountSignupEmail_ViewController::OnEmailSubmit", "Email: " + email);
        if (!InputValidator.IsValidEmail(email))
        {
            StatusText.color = InputValidator.GetInvalidColor();
        }
        else
        {
            ApplicationServices.AccountService.GetCurrentAccountCreationData().Email = email;
            NavigationController.Segue("account_password");
        }
    }

    /// <summary>
    /// Typing clears the invalid color. Clearing the field to empty leaves the current color as it
    /// is, so an error color stays until something is typed.
    /// </summary>
    private void OnEmailAddressValueChanged(string value)
    {
        if (value.Length > 0)
        {
            StatusText.color = InputValidator.GetBaseColor();
        }
    }

    private void OnPrivacyPolicyButtonPressed()
    {
        DAS.Info("AccountSignupEmail_ViewController::OnPrivacyPolicyButtonPress", string.Empty);
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
        Application.OpenURL(CyvavioUrlHelper.GetPrivacyPolicyUrl());
    }
}

/// <summary>
/// Password recovery. The email is checked locally before ForgotPassword is called, and the result
/// arrives through OnForgotPasswordCallback. Under-13 status is read from the current account, not
/// from the creation data.
/// </summary>
public class sb_AccountForgotPassword_ViewController : ViewController
{
    [SerializeField]
    public OverdriveButton SendButton;
    [SerializeField]
    public OverdriveInputField PasswordRecoveryEmailInputField;
    [SerializeField]
    public Text PasswordRecoveryEmailInputFieldPlaceholderText;
    [SerializeField]
    public Text StatusText;
    [SerializeField]
    public GameObject SpinnerPanel;

    private sb_NavBar _Navbar;

    protected override void WillTransitionIn()
    {
        SendButton.onClick.AddListener(OnSendPressed);
        if (ApplicationServices.AccountService.GetCurrentAccount().IsUnder13())
        {
            PasswordRecoveryEmailInputFieldPlaceholderText.text = Localization.Get("account.signupEmailScreen.parentsEmailPlaceholderText");
            StatusText.text = Localization.Get("account.signupEmailScreen.parentsInstructionText");
        }
        else
        {
            PasswordRecoveryEmailInputFieldPlaceholderText.text = Localization.Get("account.forgotPasswordScreen.emailPlaceholderText");
            StatusText.text = Localization.Get("account.forgotPasswordScreen.statusText");
        }
        _Navbar = NavigationController.ForegroundView.GetSubview("navbar") as sb_NavBar;
        RegisterCallbacks();
    }

    protected override void WillTransitionOut()
    {
        UnregisterCallbacks();
    }

    private void RegisterCallbacks()
    {
        ApplicationServices.AccountService.OnForgotPasswordCallback += HandleForgotPasswordCallback;
    }

    private void UnregisterCallbacks()
    {
        ApplicationServices.AccountService.OnForgotPasswordCallback -= HandleForgotPasswordCallback;
    }

    private void OnSendPressed()
    {
        // A locally invalid address shows the same error alert as a non-negative server error, and
        // no request is made.
        if (!InputValidator.IsValidEmail(PasswordRecoveryEmailInputField.text))
        {
            AlertDescription description = new AlertDescription();
            description.Title = Localization.Get("account.forgotPasswordScreen.errorAlert.title");
            description.Message = Localization.Get("account.forgotPasswordScreen.errorAlert.message");
            description.ButtonFlags = AlertButtonFlag.OK;
            AlertView view = NavigationController.ShowAlert(description, null);
            view.SetOKText(Localization.Get("cyvavioButton.ok"));
        }
        else
        {
            // The spinner and hidden back button block leaving while the request runs.
            // HandleForgotPasswordCallback undoes both for every outcome.
            SpinnerPanel.gameObject.SetActive(true);
            _Navbar.HideBackButton();
            ApplicationServices.AccountService.ForgotPassword(PasswordRecoveryEmailInputField.text);
        }
    }

    private void TransitionHome()
    {
        NavigationController.Pop("home");
    }

    private void HandleForgotPasswordCallback(bool success, int errorCode)
    {
        SpinnerPanel.gameObject.SetActive(false);
        _Navbar.ShowBackButton();
        AlertDescription description = new AlertDescription();
        description.ButtonFlags = AlertButtonFlag.OK;
        if (success)
        {
            description.Title = Localization.Get("account.forgotPasswordScreen.successAlert.title");
            // The localized message is used as a format string, with the address still in the
            // input field as its argument.
            description.Message = string.Format(Localization.Get("account.forgotPasswordScreen.successAlert.message"), PasswordRecoveryEmailInputField.text);
            // Only the success alert navigates: its OK returns to "home". Failure alerts leave the
            // user here to retry.
            AlertView view = NavigationController.ShowAlert(description, delegate(AlertView aview, AlertButtonFlag result)
            {
                TransitionHome();
            });
            view.SetOKText(Localization.Get("cyvavioButton.ok"));
        }
        else
        {
            // Same rule as account creation: a negative code means a connection error, and zero or
            // a positive code means the request was refused.
            if (errorCode < 0)
            {
                description.Title = Localization.Get("account.connectionErrorAlertView.title");
                description.Message = Localization.Get("account.connectionErrorAlertView.message");
            }
            else
            {
                description.Title = Localization.Get("account.forgotPasswordScreen.errorAlert.title");
                description.Message = Localization.Get("account.forgotPasswordScreen.errorAlert.message");
            }
            AlertView view = NavigationController.ShowAlert(description, null);
            view.SetOKText(Localization.Get("cyvavioButton.ok"));
        }
    }
}

/// <summary>
/// Entry screen: Signup goes to "account_neworexisting" and Login goes to "account_login".
/// </summary>
public class sb_AccountHome_ViewController : ViewController
{
	[SerializeField]
	public OverdriveButton LoginButton;
	[SerializeField]
	public OverdriveButton SignupButton;

	protected override void WillTransitionIn()
	{
		SignupButton.onClick.AddListener(OnSignupButtonPressed);
		LoginButton.onClick.AddListener(OnLoginButtonPressed);
	}

	private void OnSignupButtonPressed()
	{
		base.NavigationController.Segue("account_neworexisting");
	}

	private void OnLoginButtonPressed()
	{
		base.NavigationController.Segue("account_login");
	}
}

/// <summary>
/// Login screen. After a successful login it fetches account data, then syncs the profile, and pops
/// to "home" only after the local profile has updated.
/// </summary>
public class sb_AccountLogin_ViewController : ViewController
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
    [SerializeField]
    private AccountAlertHelper _AccountAlertHelper;

    private sb_NavBar _Navbar;

    protected override void WillTransitionIn()
    {
        SavedDriversButton.gameObject.SetActive(value: true);
        LoginButton.onClick.AddListener(OnLoginButtonPressed);
        ForgotPasswordButton.onClick.AddListener(OnForgotPasswordButtonPressed);
        SavedDriversButton.onClick.AddListener(OnSavedDriversButtonPressed);
        ErrorText.text = string.Empty;
        DriverNameInputField.onValueChanged.AddListener(DriverNameSelected);
        PasswordInputField.onValueChanged.AddListener(PasswordSelected);
        SpinnerPanel.gameObject.SetActive(false);
        _Navbar = NavigationController.ForegroundView.GetSubview("navbar") as sb_NavBar;
        RegisterCallbacks();
    }

    protected override void WillTransitionOut()
    {
        UnregisterCallbacks();
    }

    private void RegisterCallbacks()
    {
        ApplicationServices.AccountService.OnAccountLoginCallback += HandleAccountLoginCallback;
    }

    private void UnregisterCallbacks()
    {
        ApplicationServices.AccountService.OnAccountLoginCallback -= HandleAccountLoginCallback;
        DriverNameInputField.onValueChanged.RemoveAllListeners();
        PasswordInputField.onValueChanged.RemoveAllListeners();
        LoginButton.onClick.RemoveAllListeners();
        ForgotPasswordButton.onClick.RemoveAllListeners();
        SavedDriversButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Upper-cases the name as it is typed, for example "ab" becomes "AB". It also sets the
    /// driver-name message on every change.
    /// </summary>
    private void DriverNameSelected(string s)
    {
        DriverNameInputField.text = s.ToUpper();
        ErrorText.text = Localization.Get("account.loginScreen.driverNameErrorText");
    }

    private void PasswordSelected(string s)
    {
        ErrorText.text = Localization.Get("account.loginScreen.passwordErrorText");
    }

    private void OnLoginButtonPressed()
    {
        string userName = DriverNameInputField.text;
        string password = PasswordInputField.text;
        // Either field empty (null or "") shows the error text and an alert without calling the
        // service. Closing that alert runs HandleLoginAlertCancelButtonPressed.
        if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
        {
            ErrorText.text = Localization.Get("account.loginScreen.errorMessage");
            AlertDescription description = _AccountAlertHelper.GetLoginErrorDescription();
            AlertView view = NavigationController.ShowAlert(description, delegate
            {
                HandleLoginAlertCancelButtonPressed();
            });
            view.SetOKText(Localization.Get("cyvavioButton.ok"));
        }
        else
        {
            ApplicationServices.AccountService.LoginWithUsernameAndPassword(userName, password);
            // The login button is hidden so it can't be pressed twice while the request runs. It
            // is shown again on failure or when a login alert is closed.
            LoginButton.gameObject.SetActive(false);
            SpinnerPanel.gameObject.SetActive(true);
            _Navbar.HideBackButton();
        }
    }

    private void OnForgotPasswordButtonPressed()
    {
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
        NavigationController.Segue("account_forgotpassword");
    }

    private void OnSavedDriversButtonPressed()
    {
        NavigationController.Segue("account_saved");
    }

    /// <summary>
    /// On success nothing is restored here. The spinner stays up through the data and profile steps
    /// until HandleProfileUpdated pops to "home". On failure the error text and alert are shown,
    /// and the spinner, login button and back button are restored.
    /// </summary>
    private void HandleAccountLoginCallback(AccountLoginCallback callback)
    {
        if (callback.success)
        {
            SceneDirector.Instance.HasPassedFTUE = true;
            ApplicationServices.AccountService.RequestAccountData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
            // This handler is not removed in UnregisterCallbacks. HandleSuccessfulSync removes it
            // after its first run, so it acts once per login.
            ApplicationServices.AccountService.OnAccountDataUpdated += HandleSuccessfulSync;
        }
        else
        {
            ErrorText.text = Localization.Get("account.loginScreen.errorMessage");
            AlertDescription description;
            AlertView view;
            // A negative code means a connection error, and zero or a positive code means a login
            // error. Only the login-error alert runs HandleLoginAlertCancelButtonPressed when
            // closed.
            if (callback.errorCode < 0)
            {
                description = _AccountAlertHelper.GetConnectionErrorDescription();
                view = NavigationController.ShowAlert(description, null);
                view.SetOKText(Localization.Get("cyvavioButton.ok"));
            }
            else
            {
                description = _AccountAlertHelper.GetLoginErrorDescription();
                view = NavigationController.ShowAlert(description, delegate
                {
                    HandleLoginAlertCancelButtonPressed();
                });
                view.SetOKText(Localization.Get("cyvavioButton.ok"));
            }
            SpinnerPanel.gameObject.SetActive(false);
            LoginButton.gameObject.SetActive(true);
            _Navbar.ShowBackButton();
        }
    }

    /// <summary>
    /// Second step of the success chain. It starts the profile sync for the same UserId, detaches
    /// itself and waits for OnLocalProfileUpdated.
    /// </summary>
    private void HandleSuccessfulSync()
    {
        ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
        ApplicationServices.AccountService.OnAccountDataUpdated -= HandleSuccessfulSync;
        ApplicationServices.ProfileService.OnLocalProfileUpdated += HandleProfileUpdated;
    }

    /// <summary>
    /// Last step of the chain. It detaches before navigating so a later profile update doesn't pop
    /// the stack again.
    /// </summary>
    private void HandleProfileUpdated()
    {
        ApplicationServices.ProfileService.OnLocalProfileUpdated -= HandleProfileUpdated;
        NavigationController.Pop("home");
    }

    /// <summary>
    /// Runs when a login alert is closed. It requests a profile sync for the current account's
    /// UserId and shows the login button again.
    /// </summary>
    private void HandleLoginAlertCancelButtonPressed()
    {
        ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
        LoginButton.gameObject.SetActive(true);
    }
}
