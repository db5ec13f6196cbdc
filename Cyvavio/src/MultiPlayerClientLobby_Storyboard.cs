/*
 * Builds the client-side lobby graph. ClientWait is the start and pushes VehicleSelect.
 * ClientWait's "Pop" leaves through "Exit_Pop", while VehicleSelect's "Push" leaves through
 * "Exit_Game_Push".
 */
using Cyvavio.UI;

public class MultiPlayerClientLobby_Storyboard : Storyboard
{
  /// <summary>
  /// default constructor to add code for programmatically setting up the storyboard
  /// </summary>
  public MultiPlayerClientLobby_Storyboard() : base()
  {
  }

  /// <summary>
  /// Loads the storyboard.
  /// </summary>
  protected override void LoadStoryboard()
  {
    {
      StoryboardNode node = new StoryboardNode("ClientWait", "ClientWait_VC_OD");
      node.AddSegueDescription(new StoryboardSegueDescription("Push", "VehicleSelect", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      // Because this Pop is an exit and is also the unwind id, backing out of the first screen
      // leaves the storyboard.
      node.AddSegueDescription(new StoryboardExitSegueDescription("Pop", "Exit_Pop"));
      node.UnwindSegueIdentifier = "Pop";
      SetInitialNode(node);  // set the initial node
    }

    {
      StoryboardNode node = new StoryboardNode("VehicleSelect", "VehicleSelect_VC_OD");
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "ClientWait", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      // The id "Push" is an exit here, whereas on ClientWait it moves forward to a node. The same
      // id means different things depending on the node.
      node.AddSegueDescription(new StoryboardExitSegueDescription("Push", "Exit_Game_Push"));
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }
  }
}
