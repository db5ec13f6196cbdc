/*
 * Entry screen of the account flow: the sign-up button performs the "Signup_Push" segue and the
 * log-in button performs "Login_Push".
 */
using Cyvavio;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

public class AccountHome_ViewController : ViewController
{
    [SerializeField]
    public OverdriveButton LoginButton;
	[SerializeField]
	public OverdriveButton SignupButton;

	protected override void ViewDidLoad()
	{
		base.ViewDidLoad();

		SignupButton.onClick.AddListener(OnSignupButtonPressed);
        LoginButton.onClick.AddListener(OnLoginButtonPressed);
	}

	private void OnSignupButtonPressed()
	{
		PerformSegueWithIdentifier("Signup_Push");
	}

    private void OnLoginButtonPressed()
    {
        PerformSegueWithIdentifier("Login_Push");
    }
}
