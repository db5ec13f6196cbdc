/*
 * Lets the player edit the local profile's name. The field is filled from the local profile when
 * the view loads and is forced to upper case as the player types. The name is saved through
 * ProfileService only after a length and blank check passes. Each edit resets the status line to
 * its normal grey hint and shows the OK button only while the field is not empty. Submitting from
 * the keyboard and pressing OK run the same check: on success they save and perform the "Pop"
 * segue, otherwise they turn the status line red with the hint text.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class AccountChangeName_ViewController : ViewController
{
	[SerializeField]
	public OverdriveInputField DriverNameInputField;
	[SerializeField]
	public Text StatusText; 
	[SerializeField]
	public OverdriveButton OkButton;

	private static readonly Color COLOR_ERROR = Color.red;
	/// <summary>
	/// Default status colour, restored on every edit so that an earlier red error does not stay on
	/// screen while the player keeps typing.
	/// </summary>
	private static readonly Color COLOR_NORMAL = new Color(0.3372549f, 0.3372549f, 0.3372549f);

	protected override void ViewDidLoad()
	{
		base.ViewDidLoad();

		DriverNameInputField.text = ApplicationServices.ProfileService.GetLocalProfile().GetName();

		DriverNameInputField.onSubmit += (string value) => OnInputFieldSubmit(value);
		DriverNameInputField.onValueChanged.AddListener((string value) => OnDriverNameValueChanged(value));
		OkButton.onClick.AddListener(OnOkButtonPressed);
	}

    private void OnInputFieldSubmit(string name)
    {
        if (IsValidDriverName(name))
        {
            ApplicationServices.ProfileService.SetName(DriverNameInputField.text);
            PerformSegueWithIdentifier("Pop");
        }
        else
        {
            StatusText.text = Localization.Get("account.nameCheckScreen.userNameHintText");
            StatusText.color = COLOR_ERROR;
        }
    }

	private void OnDriverNameValueChanged(string name) 
	{
		DriverNameInputField.text = name.ToUpper();
		StatusText.text = Localization.Get("account.nameCheckScreen.statusText");
		StatusText.color = COLOR_NORMAL;
		
		if (string.IsNullOrEmpty(name)) {
			OkButton.gameObject.SetActive(false);
		} else {
			OkButton.gameObject.SetActive (true);
		}
	}

	private bool IsValidDriverName(string s)
	{
		// Accepts 3 to 12 characters that are not all whitespace: "AB" fails on length, three
		// spaces pass the length test but Trim leaves 0, and "ACE" passes.
		if ((s.Length < 3) || (s.Length > 12) || (string.IsNullOrEmpty(s)) || s.Trim().Length == 0 )
		{ return false; }

		return true;
	}

	private void OnOkButtonPressed()
	{
		if (IsValidDriverName(DriverNameInputField.text))
		{
			ApplicationServices.ProfileService.SetName(DriverNameInputField.text);
			PerformSegueWithIdentifier("Pop");
		}
		else
		{
			StatusText.text = Localization.Get("account.nameCheckScreen.userNameHintText");
			StatusText.color = COLOR_ERROR;
		}
	}
}
