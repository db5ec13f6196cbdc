/*
 * Builds the top-level open-play graph for host and client. HostLobbySb is the start and shows the
 * host lobby storyboard. Its "Exit_Game_Push" exit fades into the game storyboard, and the game
 * can push the results storyboard. Ids on these nodes repeat exit names from the nested
 * storyboards, so each exit raised inside one picks a segue here. Rematch and the game's lobby
 * exit reverse into the host lobby at "VehicleSelect".
 */
using Cyvavio.UI;

public class OpenPlay_Storyboard : Storyboard
{
  /// <summary>
  /// default constructor to add code for programmatically setting up the storyboard
  /// </summary>
  public OpenPlay_Storyboard() : base()
  {
  }

  /// <summary>
  /// Loads the storyboard.
  /// </summary>
  protected override void LoadStoryboard()
  {
    {
      StoryboardNode node = new StoryboardNode("HostLobbySb", "OpenPlayHostLobby_Storyboard_OD");
      node.NavigationBarHidden = true;
      // Backing out of the host lobby's first screen passes on through "Exit_PlayMode_Pop"
      // unchanged.
      node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_PlayMode_Pop", "Exit_PlayMode_Pop"));
      node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
      // "Exit_Game_Push" is the exit raised by the host lobby's VehicleSelect node.
      node.AddSegueDescription(new StoryboardSegueDescription("Exit_Game_Push", "HostGameSb", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      SetInitialNode(node);  // set the initial node
    }

    {
      StoryboardNode node = new StoryboardNode("HostGameSb", "Game_Storyboard_OD");
      node.NavigationBarHidden = true;
      // Returning from the game reverses into the host lobby at its "VehicleSelect" key rather
      // than its first screen.
      node.AddSegueDescription(new StoryboardToStoryboardSegueDescription("Exit_Lobby_Tail_Pop", "HostLobbySb", "VehicleSelect", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));

      node.AddSegueDescription(new StoryboardSegueDescription("Exit_Result_Push", "HostGameResultsSb", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
      AddStoryboardNode(node);
    }

    {
      StoryboardNode node = new StoryboardNode("HostGameResultsSb", "OpenPlayGameResults_Storyboard_OD");
      node.NavigationBarHidden = true;
      node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
      // Continue reverses to the lobby node without an inner key, while rematch below targets the
      // lobby's VehicleSelect.
      node.AddSegueDescription(new StoryboardSegueDescription("Exit_Continue_Pop", "HostLobbySb", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardToStoryboardSegueDescription("Exit_Rematch_Pop", "HostLobbySb", "VehicleSelect", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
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
