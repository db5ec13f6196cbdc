/*
 * Builds the chapter-select navigation graph out of four named nodes. The chapters screen slides
 * forward to missions or to account creation. The missions screen can push match setup or account
 * creation, or pop back to chapters. The game and account-creation nodes lead back to missions.
 * Segue targets are given as node-name strings, and each target used here is also the name of a
 * node added below.
 */
using Cyvavio.UI;


/// <summary>
/// OverDrive storyboard for chapter select.
/// </summary>
public class ChapterSelect_Storyboard : Storyboard {
  protected override void LoadStoryboard() {
    // Destination storyboards
    const string kStoryBoardChallengeV2 = "MatchSetup";
    const string kStoryBoardAccountCreation = "OnboardingAccountCreationSb";
      
    // Its "_Push" segue names MissionsNode, which is only created further down, because the target
    // is passed as a string rather than as a node.
    StoryboardNode initialNode = new StoryboardNode("ChaptersNode", "ChapterSelect_VC_OD");
    initialNode.AddSegueDescription(new StoryboardSegueDescription("_Push", "MissionsNode", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
    initialNode.AddSegueDescription(new StoryboardSegueDescription("Push_AccountCreation", kStoryBoardAccountCreation, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
    initialNode.AddSegueDescription(new StoryboardExitSegueDescription("Exit_PlayMode_Pop", "Exit_PlayMode_Pop"));
    SetInitialNode(initialNode);

    StoryboardNode missionsNode = new StoryboardNode("MissionsNode", "ChapterMissionSelect_VC_OD");
    missionsNode.AddSegueDescription(new StoryboardSegueDescription("Pop", "ChaptersNode", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
    missionsNode.AddSegueDescription(new StoryboardSegueDescription("ChallengeV2_Push", kStoryBoardChallengeV2, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
    missionsNode.AddSegueDescription(new StoryboardSegueDescription("Push_AccountCreation", kStoryBoardAccountCreation, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));

    // Marks the Pop segue, the reverse slide back to ChaptersNode, as this node's unwind segue.
    missionsNode.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(missionsNode);

    // The node is named by the same constant that the ChallengeV2_Push segue on MissionsNode
    // targets, so those two strings cannot drift apart.
    StoryboardNode gameV2Node = new StoryboardNode(kStoryBoardChallengeV2, "GameV2_Storyboard_OD");
    // The game node hides both the navigation bar and its back button, while the account-creation
    // node below hides only the bar.
    gameV2Node.NavigationBarHidden = true;
    gameV2Node.NavigationBarBackButtonHidden = true;
    gameV2Node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
    // Exit_Lobby_Pop is paired with Exit_PlayMode_Pop, the identifier the chapters node uses for
    // its own exit. Exit_Tournament_Result_Push is paired with the same Exit_Result_Push as the
    // plain result exit.
    gameV2Node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Lobby_Pop", "Exit_PlayMode_Pop"));
    gameV2Node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Result_Push", "Exit_Result_Push"));
    gameV2Node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Tournament_Result_Push", "Exit_Result_Push"));
    // Exit_PreGame_Pop and Pop are identical reverse slides to MissionsNode, so either identifier
    // returns to mission select.
    gameV2Node.AddSegueDescription(new StoryboardSegueDescription("Exit_PreGame_Pop", "MissionsNode", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
    gameV2Node.AddSegueDescription(new StoryboardSegueDescription("Pop", "MissionsNode", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
    AddStoryboardNode(gameV2Node);

    StoryboardNode accountCreationNode = new StoryboardNode(kStoryBoardAccountCreation, "OnboardingAccountCreation_Storyboard_OD");
    // This is the only reverse segue here that fades instead of sliding. Although it is named
    // Exit_Home_Pop, it is an ordinary segue back to MissionsNode rather than an exit segue.
    accountCreationNode.AddSegueDescription(new StoryboardSegueDescription("Exit_Home_Pop", "MissionsNode",
                                                            NavigationSegueDirection.Reverse,
                                                            SegueAnimationTransition.AnimationType.Fade));
    accountCreationNode.NavigationBarHidden = true;
    AddStoryboardNode(accountCreationNode);
  }
}
