/*
 * Builds a cut-down garage graph that starts at vehicle detail and has no home node. Items and
 * upgrades are pushed from vehicle detail with a fade, and each pops back to it.
 */
using Cyvavio.UI;

public class Garage_VehicleSelect_Storyboard : Storyboard
{
  /// Defaults
  public LobbyVehicleDataSource VehicleDataSource;
  /// <summary>
  /// LoadStoryboard does not read this id or VehicleDataSource.
  /// </summary>
  public ulong VehicleId = 0;

  /// <summary>
  /// default constructor to add code for programmatically setting up the storyboard
  /// </summary>
  public Garage_VehicleSelect_Storyboard() : base()
  {
  }

  /// <summary>
  /// Loads the storyboard.
  /// </summary>
  protected override void LoadStoryboard()
  {
    {
      StoryboardNode node = new StoryboardNode("VehicleDetail", "GarageVehicleDetail_VC_OD");
      node.NavigationBarHidden = false;
      node.NavigationBarBackButtonHidden = false;
      node.AddSegueDescription(new StoryboardSegueDescription("Items_Push", "Items", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardSegueDescription("Upgrades_Push", "Upgrades", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      // Vehicle detail is the starting node here and gets neither a Pop segue nor an exit, so it
      // is the bottom of this graph.
      SetInitialNode(node);  // set the initial node
    }

    {
      StoryboardNode node = new StoryboardNode("Upgrades", "GarageUpgrades_VC_OD");
      // Upgrades and items pop to vehicle detail and, unlike the full garage graph, have no exit
      // segues.
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "VehicleDetail", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }

    {
      StoryboardNode node = new StoryboardNode("Items", "GarageItems_VC_OD");
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "VehicleDetail", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }
  }
}
