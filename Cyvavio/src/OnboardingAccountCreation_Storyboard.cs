/*
 * Builds the account-creation navigation graph from six named nodes, each tied to a view
 * controller prefab key and linked by segue identifiers. Forward steps use Push, and back steps
 * use Reverse segues that name the node they return to. From the name check, Under13_Push goes
 * straight to the email step and skips date of birth. For that reason the email node has separate
 * Under13_Pop and Over13_Pop back segues, one for each route. The first node and the last node
 * leave the graph through exit descriptions that map a local identifier to Exit_Home_Pop.
 */
using UnityEngine;
using Cyvavio.UI;

public class OnboardingAccountCreation_Storyboard : Storyboard {

  protected override void LoadStoryboard() {
    // Node names are kept in locals so that each segue target uses the same string as the node it
    // points at. Segue targets must match these names exactly.
    string nameCheck = "NameCheck";
    string dateOfBirth = "DateOfBirth";
    string createAccountEmail = "CreateAccountEmail";
    string createAccountPassword = "CreateAccountPassword";
    string createAccountConfirmation = "CreateAccountConfirmation";
    string createAccountEmailConfirmation = "CreateAccountEmailConfirmation";

    StoryboardNode account_NameCheck = new StoryboardNode(nameCheck, "AccountNameCheck_VC_OD");
    account_NameCheck.AddSegueDescription(new StoryboardExitSegueDescription("Pop", "Exit_Home_Pop"));
    account_NameCheck.AddSegueDescription(new StoryboardSegueDescription("Push", dateOfBirth));
    account_NameCheck.AddSegueDescription(new StoryboardSegueDescription("Under13_Push", createAccountEmail));
    // UnwindSegueIdentifier names which of the node's own segues acts as back. Here that is the
    // Pop exit, so backing out of the first screen leaves the storyboard through Exit_Home_Pop.
    account_NameCheck.UnwindSegueIdentifier = "Pop";

    StoryboardNode account_DateOfBirth = new StoryboardNode(dateOfBirth, "AccountDateOfBirth_VC_OD");
    account_DateOfBirth.AddSegueDescription(new StoryboardSegueDescription("Pop", nameCheck, NavigationSegueDirection.Reverse));
    account_DateOfBirth.AddSegueDescription(new StoryboardSegueDescription("Push", createAccountEmail));
    account_DateOfBirth.UnwindSegueIdentifier = "Pop";

    StoryboardNode account_CreateAccountEmail = new StoryboardNode(createAccountEmail, "AccountSignupEmail_VC_OD");
    account_CreateAccountEmail.AddSegueDescription(new StoryboardSegueDescription("Under13_Pop", nameCheck, NavigationSegueDirection.Reverse));
    account_CreateAccountEmail.AddSegueDescription(new StoryboardSegueDescription("Over13_Pop", dateOfBirth, NavigationSegueDirection.Reverse));
    account_CreateAccountEmail.AddSegueDescription(new StoryboardSegueDescription("Push", createAccountPassword));
    // The default back action is Over13_Pop, which returns to date of birth. The under-13 route
    // reaches the name check only when Under13_Pop is performed by name.
    account_CreateAccountEmail.UnwindSegueIdentifier = "Over13_Pop";

    StoryboardNode account_CreateAccountPassword = new StoryboardNode(createAccountPassword, "AccountSignupPassword_VC_OD");
    account_CreateAccountPassword.AddSegueDescription(new StoryboardSegueDescription("Pop", createAccountEmail, NavigationSegueDirection.Reverse));
    account_CreateAccountPassword.AddSegueDescription(new StoryboardSegueDescription("Push", createAccountConfirmation));
    account_CreateAccountPassword.UnwindSegueIdentifier = "Pop";

    StoryboardNode account_CreateAccountConfirmation = new StoryboardNode(createAccountConfirmation, "AccountSignupConfirmation_VC_OD");
    account_CreateAccountConfirmation.AddSegueDescription(new StoryboardSegueDescription("Pop", createAccountPassword, NavigationSegueDirection.Reverse));
    account_CreateAccountConfirmation.AddSegueDescription(new StoryboardSegueDescription("Push", createAccountEmailConfirmation));
    // A taken username sends the player all the way back to the name check instead of to the
    // previous step.
    account_CreateAccountConfirmation.AddSegueDescription(new StoryboardSegueDescription("UsernameTaken_Pop", nameCheck, NavigationSegueDirection.Reverse));
    account_CreateAccountConfirmation.UnwindSegueIdentifier = "Pop";

    StoryboardNode account_CreateAccountEmailConfirmation = new StoryboardNode(createAccountEmailConfirmation, "AccountEmailConfirmation_VC_OD");
    account_CreateAccountEmailConfirmation.AddSegueDescription(new StoryboardExitSegueDescription("Signup_Success_Pop", "Exit_Home_Pop"));
    // The final screen hides the navigation bar and its back button and sets no unwind identifier.
    // Its only segue is Signup_Success_Pop.
    account_CreateAccountEmailConfirmation.NavigationBarHidden = true;
    account_CreateAccountEmailConfirmation.NavigationBarBackButtonHidden = true;

    // The name check is registered only through SetInitialNode and is not also passed to
    // AddStoryboardNode. The other five nodes are added one by one.
    SetInitialNode(account_NameCheck);

    AddStoryboardNode(account_DateOfBirth);
    AddStoryboardNode(account_CreateAccountEmail);
    AddStoryboardNode(account_CreateAccountPassword);
    AddStoryboardNode(account_CreateAccountConfirmation);
    AddStoryboardNode(account_CreateAccountEmailConfirmation);
  }
}
