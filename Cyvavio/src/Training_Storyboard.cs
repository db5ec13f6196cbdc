/*
 * Declares the training navigation graph. The initial node loads TrainingModule_VC, can exit home
 * or to play mode, and pushes forward to the host-game node on "Push_Game", the segue id
 * TrainingModule_VC performs. The host-game node hides the navigation bar and back button, and
 * goes back to the training node in reverse on "Exit_PreGame_Pop".
 */
using Cyvavio.UI;

public class Training_Storyboard : Storyboard {

  protected override void LoadStoryboard() {
    // Module Results
    StoryboardNode moduleResultsNode = new StoryboardNode("TrainingModuleResultsSb", "TrainingModule_VC");
    moduleResultsNode.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
    moduleResultsNode.AddSegueDescription(new StoryboardExitSegueDescription("Exit_PlayMode_Pop", "Exit_PlayMode_Pop"));
    moduleResultsNode.AddSegueDescription(new StoryboardSegueDescription("Push_Game", "HostGameV2Sb", NavigationSegueDirection.Forward));
    // Unwinding from the training node uses the play-mode exit.
    moduleResultsNode.UnwindSegueIdentifier = "Exit_PlayMode_Pop";
    SetInitialNode(moduleResultsNode);

    // Host Game
    StoryboardNode hostGameNode = new StoryboardNode("HostGameV2Sb", "GameV2_Storyboard_OD");
    hostGameNode.NavigationBarHidden = true;
    hostGameNode.NavigationBarBackButtonHidden = true;
    hostGameNode.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
    hostGameNode.AddSegueDescription(new StoryboardExitSegueDescription("Exit_PlayMode_Pop", "Exit_PlayMode_Pop"));
    hostGameNode.AddSegueDescription(new StoryboardSegueDescription("Exit_PreGame_Pop", "TrainingModuleResultsSb", NavigationSegueDirection.Reverse));
    AddStoryboardNode(hostGameNode);
  }
}
