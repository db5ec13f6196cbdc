/*
 * Builds the garage's navigation graph. GarageHome is the starting node; from it, vehicle detail,
 * daily specials and the item shop are pushed with a fade. Vehicle detail in turn pushes items and
 * upgrades. Each StoryboardNode pairs a key with a view name, and every ordinary segue names
 * another node's key from this method as its target. Reverse "Pop" segues step back one level.
 * Exit segues name an exit instead of a node, so the flow leaves this storyboard.
 */
using Cyvavio.UI;

public class Garage_Storyboard : Storyboard
{
  /// Defaults
  public LobbyVehicleDataSource VehicleDataSource;
  /// <summary>
  /// LoadStoryboard reads neither this id nor VehicleDataSource, so the graph it builds is the same
  /// whatever they hold.
  /// </summary>
  public byte VehicleTypeId = 0;

  /// <summary>
  /// default constructor to add code for programmatically setting up the storyboard
  /// </summary>
  public Garage_Storyboard() : base()
  {
  }

  /// <summary>
  /// Loads the storyboard.
  /// </summary>
  protected override void LoadStoryboard()
  {
    {
      // The starting node has no Reverse segue and no UnwindSegueIdentifier.
      StoryboardNode node = new StoryboardNode("GarageHome", "GarageHome_VC_OD");
      node.NavigationBarHidden = false;
      node.NavigationBarBackButtonHidden = false;
      // Backing out of the garage home goes through the "Exit_Home_Pop" exit rather than to
      // another node.
      node.AddSegueDescription(new StoryboardExitSegueDescription("Pop", "Exit_Home_Pop"));
      node.AddSegueDescription(new StoryboardSegueDescription("VehicleDetail_Push", "VehicleDetail", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardSegueDescription("DailySpecials_Push", "DailySpecials", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardSegueDescription("ItemShop_Push", "ItemShop", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      SetInitialNode(node);  // set the initial node
    }

    {
      // Vehicle detail is the hub for items and upgrades. Those two nodes pop back here, and this
      // node pops back to GarageHome.
      StoryboardNode node = new StoryboardNode("VehicleDetail", "GarageVehicleDetail_VC_OD");
      node.NavigationBarHidden = false;
      node.NavigationBarBackButtonHidden = false;
      node.AddSegueDescription(new StoryboardSegueDescription("Items_Push", "Items", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardSegueDescription("Upgrades_Push", "Upgrades", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "GarageHome", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      // The unwind id is the same string as the Reverse segue added just above, so unwinding from
      // vehicle detail lands on GarageHome.
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }

    {
      StoryboardNode node = new StoryboardNode("Upgrades", "GarageUpgrades_VC_OD");
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "VehicleDetail", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      // Besides popping to vehicle detail, upgrades can leave the storyboard through
      // "Exit_Continue_Pop".
      node.AddSegueDescription(new StoryboardExitSegueDescription("Continue_Pop", "Exit_Continue_Pop"));
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }

    {
      StoryboardNode node = new StoryboardNode("Items", "GarageItems_VC_OD");
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "VehicleDetail", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardExitSegueDescription("Continue_Pop", "Exit_Continue_Pop"));
      // Items alone has a second exit, "Exit_Continue_Mission_Pop", next to the continue exit it
      // shares with upgrades.
      node.AddSegueDescription(new StoryboardExitSegueDescription("Continue_Mission_Pop", "Exit_Continue_Mission_Pop"));
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }

    {
      // Daily specials and the item shop are leaves: their only segue is a Reverse Pop back to
      // GarageHome, which is also their unwind.
      StoryboardNode node = new StoryboardNode("DailySpecials", "GarageDailySpecials_VC_OD");
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "GarageHome", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }

    {
      StoryboardNode node = new StoryboardNode("ItemShop", "ItemShop_VC_OD");
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "GarageHome", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }

  }
}
