/*
 * Builds the profile-creation graph. A home node with a hidden navigation bar offers login or
 * new-driver, and each of those can return home with a Reverse segue. A successful login and both
 * new-driver outcomes exit through Exit_Home_Pop.
 */
using Cyvavio.UI;

public class OnboardingProfileCreation_Storyboard : Storyboard {
  protected override void LoadStoryboard() {
    StoryboardNode driverProfileCreation = new StoryboardNode("ProfileCreationHome", "OnboardingProfileCreationHome_VC_OD");
    driverProfileCreation.NavigationBarBackButtonHidden = true;
    driverProfileCreation.NavigationBarHidden = true;
    driverProfileCreation.AddSegueDescription(new StoryboardSegueDescription("LoginProfile_Push", "accountLoginSb"));
    driverProfileCreation.AddSegueDescription(new StoryboardSegueDescription("CreateProfile_Push", "newDriver"));

    // The home node is registered only through SetInitialNode; the login and new-driver nodes go
    // through AddStoryboardNode.
    SetInitialNode(driverProfileCreation);

    // Uses the same prefab key as the first screen of the login storyboard. Unlike that screen,
    // its Pop returns to this home node instead of exiting.
    StoryboardNode driverLogin = new StoryboardNode("accountLoginSb", "AccountUserNamePasswordLogin_VC_OD");
    driverLogin.AddSegueDescription(new StoryboardSegueDescription("Pop", "ProfileCreationHome", NavigationSegueDirection.Reverse));
    driverLogin.AddSegueDescription(new StoryboardExitSegueDescription("Login_Success_Pop", "Exit_Home_Pop"));
    driverLogin.UnwindSegueIdentifier = "Pop";

    AddStoryboardNode(driverLogin);

    StoryboardNode driverNewDriver = new StoryboardNode("newDriver", "OnboardingProfileCreationNewDriver_VC_OD");
    driverNewDriver.AddSegueDescription(new StoryboardSegueDescription("Pop", "ProfileCreationHome", NavigationSegueDirection.Reverse));
    // Finishing the new-player step (Welcome_Push, or Exit_Home_Pop where training is skipped)
    // exits to home instead of returning here; this storyboard holds no welcome screen.
    driverNewDriver.AddSegueDescription(new StoryboardExitSegueDescription("Welcome_Push", "Exit_Home_Pop"));
    driverNewDriver.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
    driverNewDriver.UnwindSegueIdentifier = "Pop";

    AddStoryboardNode(driverNewDriver);
  }
}
