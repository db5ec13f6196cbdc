/*
 * Account management home screen. On transition in, it shows the avatar, picks the email button
 * label from the account's under-13 flag, wires four buttons, finds the nav bar and subscribes to
 * account events; transition out reverses all of this. Logout runs as a confirm alert, then a
 * spinner with the back button hidden, then AccountService.Logout. The logout callback clears the
 * spinner and either shows a connection error or pops to "home".
 */
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;


public class sb_ManageAccountHome_ViewController : ViewController
{
  [SerializeField] public OverdriveButton EmailButton;
  [SerializeField] public OverdriveButton BillingAndShippingButton;
  [SerializeField] public OverdriveButton PasswordButton;
  [SerializeField] public OverdriveButton LogoutButton;
  
  [SerializeField] private AvatarPaperDollController CurrentPaperDoll;
  [SerializeField] public GameObject SpinnerPanel;

  // Private members
  private sb_NavBar _Navbar;

  protected override void WillTransitionIn()
  {
    CurrentPaperDoll.ConfigureAvatar( ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData(), AvatarPaperDollController.AvatarRigType.FullBody );

    // Under-13 accounts get a different label key for the email button; both choices open the same
    // screen.
    if( ApplicationServices.AccountService.GetCurrentAccount().IsUnder13() )
    {
      EmailButton.TextLabel = "#account.manageAccountHomeScreen.changeEmailUnder13Button";
    }
    else
    {
      EmailButton.TextLabel = "#account.manageAccountHomeScreen.changeEmailButton";
    }
    EmailButton.onClick.AddListener( this.OnEmailButtonPressed );
    BillingAndShippingButton.onClick.AddListener( this.OnBillingAndShippingButtonPressed );
    PasswordButton.onClick.AddListener( this.OnPasswordButtonPressed );
    LogoutButton.onClick.AddListener( this.OnLogoutButtonPressed );

    // Get the nav bar
    _Navbar = NavigationController.ForegroundView.GetSubview("navbar") as sb_NavBar;

    RegisterCallbacks();
  }

  /// <summary>
  /// Unsubscribing here matches the subscriptions made in WillTransitionIn, so account events stop
  /// reaching this screen once it leaves.
  /// </summary>
  protected override void WillTransitionOut()
  {
    // No more button presses
    UnregisterCallbacks();
  }

  private void RegisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountDataUpdated += HandleAccountDataUpdated;
    ApplicationServices.AccountService.OnAccountLogoutCallback += HandleAccountLogoutCallback;
  }

  private void UnregisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountDataUpdated -= HandleAccountDataUpdated;
    ApplicationServices.AccountService.OnAccountLogoutCallback -= HandleAccountLogoutCallback;
    EmailButton.onClick.RemoveAllListeners();
    BillingAndShippingButton.onClick.RemoveAllListeners();
    PasswordButton.onClick.RemoveAllListeners();
    LogoutButton.onClick.RemoveAllListeners();
  }

  private void OnEmailButtonPressed()
  {
    NavigationController.Segue("manage_changeemail");
  }

  private void OnBillingAndShippingButtonPressed()
  {

  }

  private void OnPasswordButtonPressed()
  {
    NavigationController.Segue("manage_changepassword");
  }

  private void OnLogoutButtonPressed() 
  {
    // Does nothing while another alert is up, so alerts never stack. Only OK starts the logout;
    // cancel just closes the alert.
    if( !NavigationController.IsAlertBeingShown )
    {
      AlertDescription desc = new AlertDescription();
      desc.Title = Localization.Get("account.manageAccountHomeScreen.logoutAlert.title");
      desc.Message = Localization.Get("account.manageAccountHomeScreen.logoutAlert.message");
      desc.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;
      AlertView alert = NavigationController.ShowAlert( desc, delegate( AlertView aview, AlertButtonFlag result ) {

        if( result == AlertButtonFlag.OK )
        {
          OnLogoutAlertConfirmPressed();
        }

      } );
      alert.SetOKText( Localization.Get("cyvavioButton.confirm" ) );
      alert.SetCancelText( Localization.Get("cyvavioButton.cancel") );
    }
  }

  /// <summary>
  /// The spinner and the hidden back button block navigation until a logout or account-data
  /// callback arrives.
  /// </summary>
  private void OnLogoutAlertConfirmPressed()
  {
    SpinnerPanel.gameObject.SetActive(true);

    // No back button while spinning
    _Navbar.HideBackButton();

    ApplicationServices.AccountService.Logout( ApplicationServices.AccountService.GetCurrentAccount().UserId, true );
  }

  /// <summary>
  /// An account data update also ends the spinner state and restores the back button.
  /// </summary>
  private void HandleAccountDataUpdated()
  {
    SpinnerPanel.gameObject.SetActive(false);

    // Back button active again
    _Navbar.ShowBackButton();

  }

  private void HandleAccountLogoutCallback( AccountLogoutCallback callback )
  {
    SpinnerPanel.gameObject.SetActive(false);

    // Back button active again
    _Navbar.ShowBackButton();

    // A failed logout keeps the user on this screen with an OK-only connection error; success pops
    // back to "home".
    if( !callback.success )
    {
      AlertDescription desc = new AlertDescription();
      desc.Title = Localization.Get("account.connectionErrorAlertView.title");
      desc.Message = Localization.Get("account.connectionErrorAlertView.message");
      desc.ButtonFlags = AlertButtonFlag.OK;
      AlertView alert = NavigationController.ShowAlert( desc, null );
      alert.SetOKText( Localization.Get("cyvavioButton.ok") );
    }
    else
    {
      NavigationController.Pop("home");
    }
  }
  
}
