/*
 * Builds the account navigation graph. Each node pairs a scene context with a controller name, and
 * each segue maps an identifier passed to PerformSegueWithIdentifier to a target context or, for
 * exit segues, to "Exit_Home_Pop". The initial home node leads either to login or to sign-up,
 * which runs name check, date of birth, email, password, confirmation and email confirmation in
 * that order. Pops use NavigationSegueDirection.Reverse toward an earlier context. Identifiers are
 * plain strings, so renaming one here means renaming every controller call that fires it.
 */
using Cyvavio.UI;

public class Account_Storyboard : Storyboard {
  
  protected override void LoadStoryboard() {
    // Each constant serves once as a node's own context and again wherever another node's segue
    // targets it, so defining it once keeps both spellings equal.
    const string HomeSceneContext = "Home";
    const string CreateNewOrExistingSceneContext = "CreateNewOrExisting";
    const string NameCheckSceneContext = "NameCheck";
    const string DateOfBirthSceneContext = "DateOfBirth";
    const string CreateAccountEmailSceneContext = "CreateAccountEmail";
    const string CreateAccountPasswordSceneContext = "CreateAccountPassword";
    const string CreateAccountConfirmationSceneContext = "CreateAccountConfirmation";
    const string CreateAccountEmailConfirmationSceneContext = "CreateAccountEmailConfirmation";
    const string UserNamePasswordLoginSceneContext = "UserNamePasswordLogin";
    const string SavedAccountsSceneContext = "SavedAccounts";
    const string ForgotPasswordSceneContext = "ForgotPassword";
    
    // Account Home node
    StoryboardNode accountHomeNode = new StoryboardNode(HomeSceneContext, "AccountHome_VC_OD");
    accountHomeNode.AddSegueDescription(new StoryboardSegueDescription("Login_Push", UserNamePasswordLoginSceneContext));
    accountHomeNode.AddSegueDescription(new StoryboardSegueDescription("Signup_Push", CreateNewOrExistingSceneContext));
    // Each exit segue in this graph passes "Exit_Home_Pop" as its second argument.
    accountHomeNode.AddSegueDescription(new StoryboardExitSegueDescription("Home_Pop", "Exit_Home_Pop"));
    // UnwindSegueIdentifier names one of the node's own segue identifiers; for the home node it is
    // the exit segue rather than a reverse segue.
    accountHomeNode.UnwindSegueIdentifier = "Home_Pop";
    // Only the home node goes through SetInitialNode; every other node is registered with
    // AddStoryboardNode.
    SetInitialNode(accountHomeNode);
    
    // Username Password Login node
    StoryboardNode accountUsernamePasswordLogin = new StoryboardNode(UserNamePasswordLoginSceneContext, "AccountUserNamePasswordLogin_VC_OD");
    accountUsernamePasswordLogin.AddSegueDescription(new StoryboardSegueDescription("Pop", HomeSceneContext, NavigationSegueDirection.Reverse));
    accountUsernamePasswordLogin.AddSegueDescription(new StoryboardSegueDescription("ForgotPassword_Push", ForgotPasswordSceneContext));
    accountUsernamePasswordLogin.AddSegueDescription(new StoryboardSegueDescription("SavedAccounts_Push", SavedAccountsSceneContext));
    // A successful login leaves through an exit segue instead of popping back to the home node.
    accountUsernamePasswordLogin.AddSegueDescription(new StoryboardExitSegueDescription("Login_Success_Pop", "Exit_Home_Pop"));
    accountUsernamePasswordLogin.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(accountUsernamePasswordLogin);
    
    // Saved Accounts node
    StoryboardNode accountsSavedAccountsNode = new StoryboardNode(SavedAccountsSceneContext, "AccountsSavedAccounts_VC_OD");
    accountsSavedAccountsNode.AddSegueDescription(new StoryboardSegueDescription("Pop", UserNamePasswordLoginSceneContext, NavigationSegueDirection.Reverse));
    accountsSavedAccountsNode.AddSegueDescription(new StoryboardExitSegueDescription("DriverSwitch_Sucess_Pop", "Exit_Home_Pop"));
    accountsSavedAccountsNode.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(accountsSavedAccountsNode);
    
    // Forgot Password node
    StoryboardNode accountForgotPasswordNode = new StoryboardNode(ForgotPasswordSceneContext, "AccountForgotPassword_VC_OD");
    accountForgotPasswordNode.AddSegueDescription(new StoryboardSegueDescription("Pop", UserNamePasswordLoginSceneContext, NavigationSegueDirection.Reverse));
    // EmailSent_Pop has the same target and direction as Pop but is a separate identifier a
    // controller can fire.
    accountForgotPasswordNode.AddSegueDescription(new StoryboardSegueDescription("EmailSent_Pop", UserNamePasswordLoginSceneContext, NavigationSegueDirection.Reverse));
    accountForgotPasswordNode.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(accountForgotPasswordNode);
    
    // CreateNewOrExisting node
    StoryboardNode accountNewOrExistingNode = new StoryboardNode(CreateNewOrExistingSceneContext, "AccountNewOrExisting_VC_OD");
    accountNewOrExistingNode.AddSegueDescription(new StoryboardSegueDescription("Pop", HomeSceneContext, NavigationSegueDirection.Reverse));
    accountNewOrExistingNode.AddSegueDescription(new StoryboardSegueDescription("CreateAccount_Push", NameCheckSceneContext));
    accountNewOrExistingNode.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(accountNewOrExistingNode);

    // NameCheck node
    StoryboardNode nameCheckNode = new StoryboardNode(NameCheckSceneContext, "AccountNameCheck_VC_OD");
    nameCheckNode.AddSegueDescription(new StoryboardSegueDescription("Pop", CreateNewOrExistingSceneContext, NavigationSegueDirection.Reverse));
    nameCheckNode.AddSegueDescription(new StoryboardSegueDescription("Push", DateOfBirthSceneContext));
    // Under13_Push skips the date-of-birth node and goes straight to the email screen, whose back
    // handler then chooses Under13_Pop to return here.
    nameCheckNode.AddSegueDescription(new StoryboardSegueDescription("Under13_Push", CreateAccountEmailSceneContext));
    nameCheckNode.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(nameCheckNode);

    // DateOfBirth node
    StoryboardNode dateOfBirthNode = new StoryboardNode(DateOfBirthSceneContext, "AccountDateOfBirth_VC_OD");
    dateOfBirthNode.AddSegueDescription(new StoryboardSegueDescription("Pop", NameCheckSceneContext, NavigationSegueDirection.Reverse));
    dateOfBirthNode.AddSegueDescription(new StoryboardSegueDescription("Push", CreateAccountEmailSceneContext));
    dateOfBirthNode.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(dateOfBirthNode);

    // CreateAccountEmail node
    StoryboardNode createAccountEmailNode = new StoryboardNode(CreateAccountEmailSceneContext, "AccountSignupEmail_VC_OD");
    createAccountEmailNode.AddSegueDescription(new StoryboardSegueDescription("Under13_Pop", NameCheckSceneContext, NavigationSegueDirection.Reverse));
    createAccountEmailNode.AddSegueDescription(new StoryboardSegueDescription("Over13_Pop", DateOfBirthSceneContext, NavigationSegueDirection.Reverse));
    createAccountEmailNode.AddSegueDescription(new StoryboardSegueDescription("Push", CreateAccountPasswordSceneContext));
    // The unwind names only the over-13 route, while AccountSignupEmail_ViewController overrides
    // back handling to choose between the two pops by age.
    createAccountEmailNode.UnwindSegueIdentifier = "Over13_Pop";
    AddStoryboardNode(createAccountEmailNode);

    // CreateAccountPassword node
    StoryboardNode createAccountPasswordNode = new StoryboardNode(CreateAccountPasswordSceneContext, "AccountSignupPassword_VC_OD");
    createAccountPasswordNode.AddSegueDescription(new StoryboardSegueDescription("Pop", CreateAccountEmailSceneContext, NavigationSegueDirection.Reverse));
    // "Push" is what AccountSignupPassword_ViewController fires after a valid password, so this
    // segue leads to the confirmation node.
    createAccountPasswordNode.AddSegueDescription(new StoryboardSegueDescription("Push", CreateAccountConfirmationSceneContext));
    createAccountPasswordNode.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(createAccountPasswordNode);

    // CreateAccountConfirmation node
    StoryboardNode confirmationNode = new StoryboardNode(CreateAccountConfirmationSceneContext, "AccountSignupConfirmation_VC_OD");
    confirmationNode.AddSegueDescription(new StoryboardSegueDescription("Pop", CreateAccountPasswordSceneContext, NavigationSegueDirection.Reverse));
    confirmationNode.AddSegueDescription(new StoryboardSegueDescription("Push", CreateAccountEmailConfirmationSceneContext));
    // UsernameTaken_Pop jumps back past password, email and date of birth to the name check in a
    // single reverse segue.
    confirmationNode.AddSegueDescription(new StoryboardSegueDescription("UsernameTaken_Pop", NameCheckSceneContext, NavigationSegueDirection.Reverse));
    confirmationNode.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(confirmationNode);

    // CreateAccountEmailConfirmation node
    StoryboardNode confirmationEmailNode = new StoryboardNode(CreateAccountEmailConfirmationSceneContext, "AccountEmailConfirmation_VC_OD");
    // This node has no unwind and hides both the navigation bar and its back button, so the exit
    // segue is the only route defined out of it.
    confirmationEmailNode.AddSegueDescription(new StoryboardExitSegueDescription("Signup_Success_Pop", "Exit_Home_Pop"));
    confirmationEmailNode.NavigationBarHidden = true;
    confirmationEmailNode.NavigationBarBackButtonHidden = true;
    AddStoryboardNode(confirmationEmailNode);
  }
}
