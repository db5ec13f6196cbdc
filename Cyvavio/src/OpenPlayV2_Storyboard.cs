/*
 * Builds the second open-play graph. GameModeSelect and GameModeDetail take their views from
 * ViewName constants, and the detail screen pushes a nested game storyboard. The game node can
 * reverse to either mode screen or leave through home and play-mode exits. It can also push a
 * results storyboard whose rematch reverses into the game storyboard at "MatchSetup". A client
 * storyboard node is registered alongside these, with the same segues as in OpenPlay_Storyboard.
 */
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class OpenPlayV2_Storyboard : Storyboard
{

  /// <summary>
  /// default constructor to add code for programmatically setting up the storyboard
  /// </summary>
  public OpenPlayV2_Storyboard() : base()
  {
  }

  /// <summary>
  /// Loads the storyboard.
  /// </summary>
  protected override void LoadStoryboard()
  {
    {
      StoryboardNode node = new StoryboardNode("GameModeSelect", ViewName.GameModeSelect);
      node.AddSegueDescription(new StoryboardSegueDescription("Push", "GameModeDetail", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
      node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Pop", "Exit_PlayMode_Pop"));
      // The unwind id names the exit segue, so backing out of the first screen leaves this
      // storyboard through "Exit_PlayMode_Pop".
      node.UnwindSegueIdentifier = "Exit_Pop";
      SetInitialNode(node);  // set the initial node
    }


    {
      StoryboardNode node = new StoryboardNode("GameModeDetail", ViewName.GameModeDetail);
      node.AddSegueDescription(new StoryboardSegueDescription("Push", "HostGameV2Sb", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "GameModeSelect", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }


    {
      // The game storyboard hides the navigation bar and its back button. Moving back relies on
      // the exit ids it raises, which the segues below map.
      StoryboardNode node = new StoryboardNode("HostGameV2Sb", "GameV2_Storyboard_OD");
      node.NavigationBarHidden = true;
      node.NavigationBarBackButtonHidden = true;
      node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
      // A lobby exit from the game leaves through the same "Exit_PlayMode_Pop" as backing out of
      // GameModeSelect.
      node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Lobby_Pop", "Exit_PlayMode_Pop"));
      // Three reverse routes: "Exit_PreGame_Pop" lands on the mode detail, while "Pop" and
      // "Exit_GameModeSelect_Pop" both land on mode select.
      node.AddSegueDescription(new StoryboardSegueDescription("Exit_PreGame_Pop", "GameModeDetail", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "GameModeSelect", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
      node.AddSegueDescription(new StoryboardSegueDescription("Exit_GameModeSelect_Pop", "GameModeSelect", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
      node.AddSegueDescription(new StoryboardSegueDescription("Exit_OpenPlay_Result_Push", "HostGameResultsSb", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      AddStoryboardNode(node);
    }

    {
      StoryboardNode node = new StoryboardNode("HostGameResultsSb", "OpenPlayGameResults_Storyboard_OD");
      node.NavigationBarHidden = true;
      node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
      // Rematch reverses into the game storyboard at its "MatchSetup" key, rather than to the
      // node's default.
      node.AddSegueDescription(new StoryboardToStoryboardSegueDescription("Exit_Rematch_Pop", "HostGameV2Sb", "MatchSetup", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      AddStoryboardNode(node);
    }

    {
      StoryboardNode node = new StoryboardNode("ClientSb", "MultiPlayerClient_Storyboard_OD");
      node.NavigationBarHidden = true;
      // "Exit_Pop_Client" is the exit name MultiPlayerClient_Storyboard gives its lobby node.
      node.AddSegueDescription(new StoryboardSegueDescription("Exit_Pop_Client", "ClientHostSelect", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
      AddStoryboardNode(node);
    }
  }
}
