/*
 * Runs the account management home screen and defines the storyboard around it. On load, the view
 * controller fills an avatar preview and the email button label from the profile and account
 * services, then wires four buttons. RegisterCallbacks subscribes to account events and
 * UnregisterCallbacks undoes that along with the button listeners. Logout asks for confirmation,
 * then shows a spinner and hides the back button until a data-update or logout callback arrives;
 * success pops home, failure shows a connection error. The storyboard starts on password entry,
 * which pushes to this home, which pushes to the change-email and change-password screens.
 */
using DG.Tweening;
using UnityEngine;
using System;
using Cyvavio.UI;
using Cyvavio;
using UnityEngine.Events;
using Cyvavio.Core.UI.Navigation;


public class ManageAccountHome_ViewController : ViewController {
	[SerializeField]
	public OverdriveButton EmailButton;
	[SerializeField]
	public OverdriveButton BillingAndShippingButton;
	[SerializeField]
	public OverdriveButton PasswordButton;
	[SerializeField]
	public OverdriveButton LogoutButton;
	[SerializeField]
	AvatarPaperDollController CurrentPaperDoll;
	[SerializeField]
  public GameObject SpinnerPanel;

  /// <summary>
  /// Holds the logout confirmation while it is on screen. It is reset to null whenever that alert
  /// is dismissed, which is what allows the logout button to open it again.
  /// </summary>
  private AlertView _LogoutAlertView;

	protected override void ViewDidLoad() {
		base.ViewDidLoad();

		// The avatar is configured once at load from the local profile as a full-body rig, and
		// nothing in this class refreshes it afterwards.
		CurrentPaperDoll.ConfigureAvatar(ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData(), AvatarPaperDollController.AvatarRigType.FullBody);

    // Determine if our menu options are available or not based on player under13 status
    if (ApplicationServices.AccountService.GetCurrentAccount().IsUnder13())
    {
      // The label is chosen by the under-13 check. Either way, the button still pushes
      // ChangeEmail_Push.
      EmailButton.TextLabel = "#account.manageAccountHomeScreen.changeEmailUnder13Button";
    }
    else
    {
      EmailButton.TextLabel = "#account.manageAccountHomeScreen.changeEmailButton";
    }
    
    // Listeners added here are removed in UnregisterCallbacks, together with the account event
    // handlers.
    EmailButton.onClick.AddListener(OnEmailButtonPressed);
    BillingAndShippingButton.onClick.AddListener(OnBillingAndShippingButtonPressed);
    PasswordButton.onClick.AddListener(OnPasswordButtonPressed);
    LogoutButton.onClick.AddListener(OnLogoutButtonPressed);
	}

  /// <summary>
  /// Both handlers clear SpinnerPanel and restore the back button, so they must be subscribed
  /// whenever the logout spinner can be visible, or the spinner stays up.
  /// </summary>
  protected override void RegisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountDataUpdated += HandleAccountDataUpdated;
    ApplicationServices.AccountService.OnAccountLogoutCallback += HandleAccountLogoutCallback;
  }

  protected override void UnregisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountDataUpdated -= HandleAccountDataUpdated;
    ApplicationServices.AccountService.OnAccountLogoutCallback -= HandleAccountLogoutCallback;

    // Remove all button listeners from our account screen
    EmailButton.onClick.RemoveAllListeners();
    BillingAndShippingButton.onClick.RemoveAllListeners();
    PasswordButton.onClick.RemoveAllListeners();
    LogoutButton.onClick.RemoveAllListeners();
  }

  void OnEmailButtonPressed()
  {
    // This name and ChangePassword_Push match the segues that ManageAccount_Storyboard gives the
    // ManageAccountHome node.
    PerformSegueWithIdentifier("ChangeEmail_Push");
  }

  void OnBillingAndShippingButtonPressed()
  {
  }

  void OnPasswordButtonPressed()
  {
    PerformSegueWithIdentifier("ChangePassword_Push");
  }

  void OnLogoutButtonPressed()
  {
    // Don't display more than one instance of the logout confirmation alert
    if (_LogoutAlertView == null)
    {
      // An alert is created only when none is showing, so repeated taps while it is up do nothing.
      _LogoutAlertView = AlertView.CreateInstance("account.manageAccountHomeScreen.logoutAlert.title",
                                      "account.manageAccountHomeScreen.logoutAlert.message");
      // Cancel and confirm both dismiss the alert and clear the field, so the next logout tap
      // builds a fresh alert.
      _LogoutAlertView.SetCancelButton("cyvavioButton.cancel",  OnLogoutAlertCancelPressed);
      _LogoutAlertView.SetButtonOne("cyvavioButton.confirm", OnLogoutAlertConfirmPressed);
      _LogoutAlertView.ShowAlertView(this.gameObject);
    }
  }

  void OnLogoutAlertCancelPressed()
  {
    if (_LogoutAlertView != null)
    {
      _LogoutAlertView.DismissAlertView();
      _LogoutAlertView = null;
    }
  }

  void OnLogoutAlertConfirmPressed()
  {
    // The spinner stays on, and the back button stays hidden, until HandleAccountDataUpdated or
    // HandleAccountLogoutCallback turns them off.
    SpinnerPanel.gameObject.SetActive(true);

    // Don't allow/block back button during cloud sync
    if (NavigationController != null && NavigationController.NavigationBar != null)
    {
      NavigationController.NavigationBar.BackButtonHidden = true;
    }

    // Logout is requested for the current account's UserId. Its outcome is read in
    // HandleAccountLogoutCallback, not here.
    ApplicationServices.AccountService.Logout(ApplicationServices.AccountService.GetCurrentAccount().UserId, true);

    // The confirmation is dismissed only after the logout request has been issued.
    if (_LogoutAlertView != null)
    {
      _LogoutAlertView.DismissAlertView();
      _LogoutAlertView = null;
    }
  }

  private void HandleAccountDataUpdated() 
  {
    // A data update also ends the wait, clearing the spinner and restoring the back button even if
    // no logout callback follows.
    SpinnerPanel.gameObject.SetActive(false);

    // Restore back button accessibility.
    if (NavigationController != null && NavigationController.NavigationBar != null)
    {
      NavigationController.NavigationBar.BackButtonHidden = false;
    }
  }

  private void HandleAccountLogoutCallback(Cyvavio.DriveEngine.ExternalInterface.AccountLogoutCallback callback) 
  {
    SpinnerPanel.gameObject.SetActive(false);

    // Restore back button accessibility in case of ERROR.
    if (NavigationController != null && NavigationController.NavigationBar != null)
    {
      NavigationController.NavigationBar.BackButtonHidden = false;
    }

    // On failure, the player stays on this screen and sees a connection error. On success,
    // Home_Pop, which the storyboard maps to Exit_Home_Pop, leaves the whole account flow.
    if (!callback.success)
    {
      var alertView = AlertView.CreateInstance("account.connectionErrorAlertView.title",
                      "account.connectionErrorAlertView.message");
      // The error alert lives in a local variable captured by its OK handler, which dismisses it;
      // _LogoutAlertView plays no part here.
      alertView.SetButtonOne("cyvavioButton.ok", 
        () =>
        {
          alertView.DismissAlertView();
          alertView = null;
        });
      alertView.ShowAlertView(this.gameObject);
    }
    else
    {      
      PerformSegueWithIdentifier("Home_Pop");
    }
  }
}
public class ManageAccount_Storyboard : Storyboard
{
	protected override void LoadStoryboard()
	{
    // Node keys are held in locals so that each node and every segue targeting it use the same
    // string.
    string ManageAccountEnterPasswordViewControllerIdentifier = "ManageAccountEnterPassword";
    string ManageAccountHomeViewControllerIdentifier = "ManageAccountHome";
    string ManageAccountChangeEmailViewControllerIdentifier = "ManageAccountChangeEmail";
    string ManageAccountChangePasswordViewControllerIdentifier = "ManageAccountChangePassword";
    string ForgotPasswordViewControllerIdentifier = "ForgotPassword";

    var manageEnterPasswordViewController = new StoryboardNode(ManageAccountEnterPasswordViewControllerIdentifier, "ManageAccountEnterPassword_VC_OD");
    // Password entry pushes to home. Both nodes unwind with Home_Pop, so backing out of either one
    // leaves the storyboard as Exit_Home_Pop.
    manageEnterPasswordViewController.AddSegueDescription(new StoryboardSegueDescription("Push", ManageAccountHomeViewControllerIdentifier, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
    manageEnterPasswordViewController.AddSegueDescription(new StoryboardSegueDescription("ForgotPassword_Push", ForgotPasswordViewControllerIdentifier, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
    manageEnterPasswordViewController.AddSegueDescription(new StoryboardExitSegueDescription("Home_Pop", "Exit_Home_Pop"));
    manageEnterPasswordViewController.UnwindSegueIdentifier = "Home_Pop";

    SetInitialNode(manageEnterPasswordViewController);

    var manageAccountHome = new StoryboardNode(ManageAccountHomeViewControllerIdentifier, "ManageAccountHome_VC_OD");
    manageAccountHome.AddSegueDescription(new StoryboardSegueDescription("ChangeEmail_Push", ManageAccountChangeEmailViewControllerIdentifier, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
    manageAccountHome.AddSegueDescription(new StoryboardSegueDescription("ChangePassword_Push", ManageAccountChangePasswordViewControllerIdentifier, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
    manageAccountHome.AddSegueDescription(new StoryboardExitSegueDescription("Home_Pop", "Exit_Home_Pop"));
    manageAccountHome.UnwindSegueIdentifier = "Home_Pop";
    AddStoryboardNode(manageAccountHome);

    var changeAccountEmailCredentials = new StoryboardNode(ManageAccountChangeEmailViewControllerIdentifier, "ManageAccountChangeEmail_VC_OD");
    // The change-email and change-password screens each slide back to the home node on "Pop",
    // which is also their unwind.
    changeAccountEmailCredentials.AddSegueDescription(new StoryboardSegueDescription("Pop", ManageAccountHomeViewControllerIdentifier, NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
    changeAccountEmailCredentials.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(changeAccountEmailCredentials);

    var changeAccountPasswordCredentials = new StoryboardNode(ManageAccountChangePasswordViewControllerIdentifier, "ManageAccountChangePassword_VC_OD");
    changeAccountPasswordCredentials.AddSegueDescription(new StoryboardSegueDescription("Pop", ManageAccountHomeViewControllerIdentifier, NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
    changeAccountPasswordCredentials.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(changeAccountPasswordCredentials);

    var forgotPassword = new StoryboardNode(ForgotPasswordViewControllerIdentifier, "AccountForgotPassword_VC_OD");
    // Forgot password returns to the password entry node, not to home, whether through "Pop" or
    // through EmailSent_Pop.
    forgotPassword.AddSegueDescription(new StoryboardSegueDescription("Pop", ManageAccountEnterPasswordViewControllerIdentifier, NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
    // Special segue once the email is sent
    forgotPassword.AddSegueDescription(new StoryboardSegueDescription("EmailSent_Pop", ManageAccountEnterPasswordViewControllerIdentifier, NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
    forgotPassword.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(forgotPassword);
	}
}
