/*
 * Builds the client's top-level graph, whose nodes show whole storyboards: lobby, game and
 * results, each with the navigation bar hidden. Segue ids on these nodes use the same strings as
 * exit names raised elsewhere. "Exit_Pop" and "Exit_Game_Push" match the exits in
 * MultiPlayerClientLobby_Storyboard. "Exit_Home_Pop", "Exit_Continue_Pop" and "Exit_Rematch_Pop"
 * match those on the results node in OpenPlay_GameResults_Storyboard.
 */
using Cyvavio.UI;

public class MultiPlayerClient_Storyboard : Storyboard
{
  /// <summary>
  /// default constructor to add code for programmatically setting up the storyboard
  /// </summary>
  public MultiPlayerClient_Storyboard() : base()
  {
  }

  /// <summary>
  /// Loads the storyboard.
  /// </summary>
  protected override void LoadStoryboard()
  {
    {
      StoryboardNode node = new StoryboardNode("ClientLobbySb", "MultiPlayerClientLobby_Storyboard_OD");
      node.NavigationBarHidden = true;
      // The lobby's "Exit_Pop" is renamed to "Exit_Pop_Client" on its way out of this storyboard.
      node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Pop", "Exit_Pop_Client"));
      // "Exit_Game_Push" is the exit raised by the lobby's VehicleSelect node; here it becomes a
      // forward fade into the game.
      node.AddSegueDescription(new StoryboardSegueDescription("Exit_Game_Push", "GameSb", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      SetInitialNode(node);  // set the initial node
    }

    {
      StoryboardNode node = new StoryboardNode("GameSb", "Game_Storyboard_OD");
      node.NavigationBarHidden = true;
      // Reverses into the lobby storyboard at its "VehicleSelect" key, so leaving the game returns
      // to vehicle choice rather than ClientWait.
      node.AddSegueDescription(new StoryboardToStoryboardSegueDescription("Exit_Lobby_Tail_Pop", "ClientLobbySb", "VehicleSelect", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));

      node.AddSegueDescription(new StoryboardSegueDescription("Exit_Result_Push", "GameResultSb", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
      AddStoryboardNode(node);
    }

    {
      StoryboardNode node = new StoryboardNode("GameResultSb", "OpenPlayGameResults_Storyboard_OD");
      node.NavigationBarHidden = true;
      node.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
      // Continue and rematch both reverse to the lobby node without naming an inner key. This
      // differs from OpenPlay_Storyboard, where rematch targets the lobby's VehicleSelect.
      node.AddSegueDescription(new StoryboardSegueDescription("Exit_Continue_Pop", "ClientLobbySb", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardSegueDescription("Exit_Rematch_Pop", "ClientLobbySb", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      AddStoryboardNode(node);
    }
  }
}
