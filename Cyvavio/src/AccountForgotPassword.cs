/*
 * Sends a password-recovery request for an email address typed by the player, with parent-oriented
 * placeholder and status wording when the current account is under 13. Send checks the address
 * format locally first. A valid address shows a spinner, hides the navigation back button and
 * calls AccountService.ForgotPassword. The result arrives later through OnForgotPasswordCallback,
 * which this view subscribes to in RegisterCallbacks and drops in UnregisterCallbacks. The handler
 * undoes the spinner and back-button state, then shows either a success alert that leads to the
 * "EmailSent_Pop" segue or an error alert.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class AccountForgotPassword : ViewController 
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

	/// <summary>
	/// Kept as a field so that CloseErrorMessage, run by the alert's OK button, can dismiss the
	/// alert created by the latest invalid Send.
	/// </summary>
	private AlertView ErrorAlertView;

	protected override void ViewDidLoad()
	{
		base.ViewDidLoad();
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
	}

	protected override void RegisterCallbacks()
	{
		ApplicationServices.AccountService.OnForgotPasswordCallback += HandleForgotPasswordCallback;
	}

	protected override void UnregisterCallbacks()
	{
		ApplicationServices.AccountService.OnForgotPasswordCallback -= HandleForgotPasswordCallback;
	}

	private void OnSendPressed()
	{
		if (!InputValidator.IsValidEmail(PasswordRecoveryEmailInputField.text))
		{
			ErrorAlertView = AlertView.CreateInstance("account.forgotPasswordScreen.errorAlert.title", "account.forgotPasswordScreen.errorAlert.message");
			ErrorAlertView.SetButtonOne("cyvavioButton.ok", CloseErrorMessage);
			ErrorAlertView.ShowAlertView(this.gameObject);
		}
		else
		{
			// The spinner and the hidden back button stay in place until
			// HandleForgotPasswordCallback runs, keeping the player on this view while the request
			// is outstanding.
			SpinnerPanel.gameObject.SetActive(true);
            if (NavigationController != null && NavigationController.NavigationBar != null)
            {
                NavigationController.NavigationBar.BackButtonHidden = true;
            }
			ApplicationServices.AccountService.ForgotPassword(PasswordRecoveryEmailInputField.text);
		}
	}

	private void TransitionHome()
	{
		PerformSegueWithIdentifier("EmailSent_Pop");
	}

	private void CloseErrorMessage()
	{
		if (ErrorAlertView != null)
		{
			ErrorAlertView.DismissAlertView();
		}
	}

	// called when the forgot password request completes
	private void HandleForgotPasswordCallback(bool success, int errorCode)
	{
		SpinnerPanel.gameObject.SetActive(false);

        if (NavigationController != null && NavigationController.NavigationBar != null)
        {
            NavigationController.NavigationBar.BackButtonHidden = false;
        }

		if (success)
		{
			// The typed address is formatted into the localized success message, and OK then
			// leaves through TransitionHome.
			AlertView alert = AlertView.CreateInstance("account.forgotPasswordScreen.successAlert.title", string.Format(Localization.Get("account.forgotPasswordScreen.successAlert.message"), PasswordRecoveryEmailInputField.text));
			alert.SetButtonOne("cyvavioButton.ok", TransitionHome);
			alert.ShowAlertView(this.gameObject);
		}
        else
        {
			AlertView alert;

			// A negative errorCode gets the connection-error alert, while zero or positive codes
			// get the same alert as a badly formed address.
			if (errorCode < 0)
			{
				alert = AlertView.CreateInstance("account.connectionErrorAlertView.title", "account.connectionErrorAlertView.message");
			}
			else
			{
				alert = AlertView.CreateInstance("account.forgotPasswordScreen.errorAlert.title", "account.forgotPasswordScreen.errorAlert.message");
			}
            alert.SetButtonOne("cyvavioButton.ok", () => { alert = null; });
            alert.ShowAlertView(this.gameObject);
        }
	}
}
