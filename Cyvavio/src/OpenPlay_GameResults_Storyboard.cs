/*
 * Builds the post-match results flow. ResultVersus is the start and can fade to results, medals or
 * loot drop. Medals can reach loot drop, messaging or results, and loot drop can reach messaging
 * or results. Messaging only reaches results. Results is the hub: it can push reward, a
 * coming-soon share screen or the garage storyboard, or leave through home, continue or rematch
 * exits. All nodes are created and given their segues before SetInitialNode and AddStoryboardNode
 * run.
 */
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class OpenPlay_GameResults_Storyboard : Storyboard
{
  /// <summary>
  /// default constructor to add code for programmatically setting up the storyboard
  /// </summary>
  public OpenPlay_GameResults_Storyboard() : base()
  {
  }

  /// <summary>
  /// Loads the storyboard.
  /// </summary>
  protected override void LoadStoryboard()
  {
    // Each key lives in one local, so the node constructor and every segue pointing at that node
    // use the same string.
    string resultVersusNodeKey      = "ResultVersusNodeKey";
    string resultNodeKey            = "ResultNodeKey";
    string medalNodeKey             = "MedalNodeKey";
    string lootDropNodeKey          = "LootDropNodeKey";
    string comingSoonNodeKey        = "ComingSoonNodeKey";
    string rewardNodeKey            = "RewardNodeKey";
    string messagingNodeKey         = "MessagingNodeKey";
    string garageStoryboardKey      = "GarageSb";

    // The versus screen keeps the navigation bar but hides its back button. Every other screen
    // configured here with a setting hides both.
    StoryboardNode resultVersusNode = new StoryboardNode(resultVersusNodeKey, "ResultVersus_VC_OD");
    resultVersusNode.NavigationBarHidden = false;
    resultVersusNode.NavigationBarBackButtonHidden = true;
    resultVersusNode.AddSegueDescription(new StoryboardSegueDescription("Results_Push", resultNodeKey, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
    resultVersusNode.AddSegueDescription(new StoryboardSegueDescription("Medals_Push", medalNodeKey, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
    resultVersusNode.AddSegueDescription(new StoryboardSegueDescription("LootDrop_Push", lootDropNodeKey, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));

    StoryboardNode medalNode = new StoryboardNode(medalNodeKey, "Medals_VC_OD");
    medalNode.NavigationBarHidden = true;
    medalNode.NavigationBarBackButtonHidden = true;
    medalNode.AddSegueDescription(new StoryboardSegueDescription("LootDrop_Push", lootDropNodeKey, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
    medalNode.AddSegueDescription(new StoryboardSegueDescription("Messaging_Push", messagingNodeKey, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
    medalNode.AddSegueDescription(new StoryboardSegueDescription("Results_Push", resultNodeKey, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));

    StoryboardNode lootDropNode = new StoryboardNode(lootDropNodeKey, "OpenPlayLootDrop_VC_OD");
    lootDropNode.NavigationBarHidden = true;
    lootDropNode.NavigationBarBackButtonHidden = true;
    lootDropNode.AddSegueDescription(new StoryboardSegueDescription("Messaging_Push", messagingNodeKey, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
    lootDropNode.AddSegueDescription(new StoryboardSegueDescription("Results_Push", resultNodeKey, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));

    StoryboardNode resultNode = new StoryboardNode(resultNodeKey, "Results_VC_OD");
    resultNode.NavigationBarHidden = true;
    resultNode.NavigationBarBackButtonHidden = true;
    // These exit names match the segue ids on the results nodes in OpenPlay_Storyboard and
    // MultiPlayerClient_Storyboard, which decide where home, continue and rematch lead.
    resultNode.AddSegueDescription(new StoryboardExitSegueDescription("Home_Pop", "Exit_Home_Pop"));
    resultNode.AddSegueDescription(new StoryboardExitSegueDescription("Continue_Pop", "Exit_Continue_Pop"));
    resultNode.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Rematch_Pop", "Exit_Rematch_Pop"));
    resultNode.AddSegueDescription(new StoryboardSegueDescription("Reward_Push", rewardNodeKey, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
    // Share slides to the coming-soon screen, while every other push from results fades.
    resultNode.AddSegueDescription(new StoryboardSegueDescription("Share_Push", comingSoonNodeKey, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));

    // Share's coming-soon screen keeps the navigation bar, whose back returns to results.
    StoryboardNode comingSoonNode = new StoryboardNode(comingSoonNodeKey, "ComingSoon_VC_OD");

    // Reward offers only the home and continue exits, with no rematch.
    StoryboardNode rewardNode = new StoryboardNode(rewardNodeKey, "Reward_VC_OD");
    rewardNode.NavigationBarHidden = true;
    rewardNode.NavigationBarBackButtonHidden = true;
    rewardNode.AddSegueDescription(new StoryboardExitSegueDescription("Home_Pop", "Exit_Home_Pop"));
    rewardNode.AddSegueDescription(new StoryboardExitSegueDescription("Continue_Pop", "Exit_Continue_Pop"));

    StoryboardNode messagingNode = new StoryboardNode(messagingNodeKey, "MessagingSurface_VC");
    messagingNode.NavigationBarHidden = true;
    messagingNode.NavigationBarBackButtonHidden = true;
    // Messaging's only way on is forward to results.
    messagingNode.AddSegueDescription(new StoryboardSegueDescription("Results_Push", resultNodeKey, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));

    // The garage node's view comes from a ViewName constant, and the node hides the bar.
    StoryboardNode garageNode = new StoryboardNode(garageStoryboardKey, ViewName.GarageStoryboard);
    garageNode.NavigationBarHidden = true;
    // Its "Pop" exits to home.
    garageNode.AddSegueDescription(new StoryboardExitSegueDescription("Pop", "Exit_Home_Pop"));
    // "Exit_Home_Pop" is the exit Garage_Storyboard's home node raises; here it is turned into a
    // forward slide back to results.
    garageNode.AddSegueDescription(new StoryboardSegueDescription("Exit_Home_Pop", resultNodeKey, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));

    // Add path from Results to the garage
    resultNode.AddSegueDescription(new StoryboardSegueDescription("Garage_Push", garageStoryboardKey, NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));

    // The versus node is set as the start and is not passed to AddStoryboardNode, which gets the
    // other seven.
    SetInitialNode(resultVersusNode);

    // Results picks up its garage segue just above, before it is added here, so all its segues are
    // in place by this call.
    AddStoryboardNode(resultNode);
    AddStoryboardNode(medalNode);
    AddStoryboardNode(lootDropNode);
    AddStoryboardNode(rewardNode);
    AddStoryboardNode(comingSoonNode);
    AddStoryboardNode(messagingNode);
    AddStoryboardNode(garageNode);
  }
}
