/*
 * Builds the login navigation graph around a username-and-password screen. Two side trips, saved
 * accounts and forgot-password, both return to that screen with Reverse segues. A successful
 * login, or a successful driver switch from saved accounts, leaves through Exit_Home_Pop.
 */
using Cyvavio.UI;
using UnityEngine;

public class OnboardingAccountLogin_Storyboard : Storyboard {

  protected override void LoadStoryboard() {
    
    string userNamePasswordLogin = "UserNamePasswordLogin";
    string savedAccount = "SavedAccounts";
    string forgotPassword = "ForgotPassword";

    StoryboardNode account_UsernamePassword = new StoryboardNode(userNamePasswordLogin, "AccountUserNamePasswordLogin_VC_OD");
    account_UsernamePassword.AddSegueDescription(new StoryboardSegueDescription("ForgotPassword_Push", forgotPassword));
    account_UsernamePassword.AddSegueDescription(new StoryboardSegueDescription("SavedAccounts_Push", savedAccount));
    // Pop is an exit that maps to the outer Pop, and it is also the unwind identifier. Backing out
    // of the login screen therefore leaves this storyboard through Pop rather than Exit_Home_Pop.
    account_UsernamePassword.AddSegueDescription(new StoryboardExitSegueDescription("Pop", "Pop"));
    account_UsernamePassword.AddSegueDescription(new StoryboardExitSegueDescription("Login_Success_Pop", "Exit_Home_Pop"));
    account_UsernamePassword.UnwindSegueIdentifier = "Pop";
      
    StoryboardNode account_SavedAccounts = new StoryboardNode(savedAccount, "AccountsSavedAccounts_VC_OD");
    account_SavedAccounts.AddSegueDescription(new StoryboardSegueDescription("Pop", userNamePasswordLogin, NavigationSegueDirection.Reverse));
    account_SavedAccounts.AddSegueDescription(new StoryboardExitSegueDescription("DriverSwitch_Sucess_Pop", "Exit_Home_Pop"));
    account_SavedAccounts.UnwindSegueIdentifier = "Pop";
    
    StoryboardNode account_ForgotPassword = new StoryboardNode(forgotPassword, "AccountForgotPassword_VC_OD");
    account_ForgotPassword.AddSegueDescription(new StoryboardSegueDescription("Pop", userNamePasswordLogin, NavigationSegueDirection.Reverse));
    // Sending the reset email returns to the login screen the same way a plain back does, but
    // under its own identifier.
    account_ForgotPassword.AddSegueDescription(new StoryboardSegueDescription("EmailSent_Pop", userNamePasswordLogin, NavigationSegueDirection.Reverse));
    account_ForgotPassword.UnwindSegueIdentifier = "Pop";
    
    SetInitialNode(account_UsernamePassword);
    AddStoryboardNode(account_SavedAccounts);
    AddStoryboardNode(account_ForgotPassword);
  }
}
