/*
 * Shows the confirmation screen at the end of sign-up: on load it picks the localized notice from
 * the current account creation data, and the continue button leaves through the
 * "Signup_Success_Pop" segue.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class AccountEmailConfirmation_ViewController : ViewController
{
	[SerializeField]
	public Text ImportantText;
	[SerializeField]
	public OverdriveButton ContinueButton;

	protected override void ViewDidLoad()
	{
		// The text is set only here, so later changes to the creation data do not update what is
		// shown.
		base.ViewDidLoad();

		// Under-13 accounts get different wording; the creation data must already hold a date of
		// birth.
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
		PerformSegueWithIdentifier("Signup_Success_Pop");
	}
}
