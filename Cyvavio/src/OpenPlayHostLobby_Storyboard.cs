/*
 * Builds the host lobby flow: PlayerSelect, then GameModeSelect, then GameModeDetail, then
 * VehicleSelect. The two game-mode steps move with a slide, while the first push and the
 * player-select branch use a fade. PlayerSelect_Vehicle is a second node that reuses
 * PlayerSelect's view. The host can reach it from VehicleSelect and return. Two exits leave this
 * graph: "Exit_PlayMode_Pop" from the first node and "Exit_Game_Push" from VehicleSelect.
 * OpenPlay_Storyboard's HostLobbySb node handles both ids.
 */
using Cyvavio.UI;

public class OpenPlayHostLobby_Storyboard : Storyboard
{
  /// <summary>
  /// default constructor to add code for programmatically setting up the storyboard
  /// </summary>
  public OpenPlayHostLobby_Storyboard() : base()
  {
  }

  /// <summary>
  /// Loads the storyboard.
  /// </summary>
  protected override void LoadStoryboard()
  {
    {
      StoryboardNode node = new StoryboardNode("PlayerSelect", "PlayerSelect_VC_OD");
      node.AddSegueDescription(new StoryboardSegueDescription("Push", "GameModeSelect", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      // Backing out of the first host screen leaves the whole lobby through "Exit_PlayMode_Pop".
      node.AddSegueDescription(new StoryboardExitSegueDescription("Pop", "Exit_PlayMode_Pop"));
      node.UnwindSegueIdentifier = "Pop";
      SetInitialNode(node);  // set the initial node
    }

    {
      // The two game-mode nodes set no UnwindSegueIdentifier, though each has a Reverse "Pop".
      StoryboardNode node = new StoryboardNode("GameModeSelect", "GameMode_VC_OD");
      node.AddSegueDescription(new StoryboardSegueDescription("Push", "GameModeDetail", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "PlayerSelect", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
      AddStoryboardNode(node);
    }

    {
      StoryboardNode node = new StoryboardNode("GameModeDetail", "GameModeDetail_VC_OD");
      node.AddSegueDescription(new StoryboardSegueDescription("Push", "VehicleSelect", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "GameModeSelect", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
      AddStoryboardNode(node);
    }

    {
      StoryboardNode node = new StoryboardNode("VehicleSelect", "VehicleSelect_VC_OD");
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "GameModeDetail", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
      node.AddSegueDescription(new StoryboardSegueDescription("Push_PlayerSelect", "PlayerSelect_Vehicle", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      // On VehicleSelect, "Push" is an exit, not a node segue. OpenPlay_Storyboard turns
      // "Exit_Game_Push" into a fade into the game.
      node.AddSegueDescription(new StoryboardExitSegueDescription("Push", "Exit_Game_Push"));
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }

    {
      // Same view as the starting PlayerSelect but a separate key. Its "Push" and "Pop" both
      // reverse to VehicleSelect, so either one ends the detour.
      StoryboardNode node = new StoryboardNode("PlayerSelect_Vehicle", "PlayerSelect_VC_OD");
      node.AddSegueDescription(new StoryboardSegueDescription("Push", "VehicleSelect", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "VehicleSelect", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }

  }
}
