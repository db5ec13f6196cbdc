/*
 * Collects a date of birth for account creation from a wheel picker. A flag records whether the
 * wheel has moved since the view last transitioned in. Continue writes the picked date into the
 * current account-creation data and performs the "Push" segue only when the flag is set. Otherwise
 * it shows an alert asking the player to select a birthday.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;

public class AccountDateOfBirth_ViewController : ViewController
{
	public WheelDatePicker datePicker;
	public OverdriveButton ContinueButton;
    private bool _DatePickerDidChange = false;

	protected override void ViewDidLoad()
	{
		base.ViewDidLoad();

		ContinueButton.onClick.AddListener(OnContinueButtonPressed);
        datePicker.ValueChange += DatePickerField_ValueChange;
	}

	protected override void UnregisterCallbacks ()
	{
		ContinueButton.onClick.RemoveAllListeners();
	}

    protected override void DidTransitionIn()
    {
        base.DidTransitionIn();
        // Cleared on every arrival, so a player who comes back to this view must move the wheel
        // again before Continue proceeds.
        _DatePickerDidChange = false;
    }

    void DatePickerField_ValueChange() 
    {
        _DatePickerDidChange = true;
    }

	private void ShowBirthdaySelectAlert()
	{
		string title = "ftue.newDriverNameDob.selectBirthday";
		string message = "ftue.newDriverNameDob.selectBirthdayDetail";

		AlertView alert = AlertView.CreateInstance(title, message);
		alert.SetButtonOne("cyvavioButton.ok", () => 
			{
				alert.DismissAlertView();
			});

		alert.ShowAlertView(this.gameObject);
	}

	private void OnContinueButtonPressed()
	{
        if (_DatePickerDidChange) 
		{
            DAS.Debug("AccountDateOfBirth_ViewController::ContinueButtonPressed", "Date of birth selected: " + datePicker.date.ToShortDateString());
			ApplicationServices.AccountService.GetCurrentAccountCreationData().DOB = datePicker.date;
			PerformSegueWithIdentifier("Push");
		}
		else 
		{
			ShowBirthdaySelectAlert();
		}
	}
}
