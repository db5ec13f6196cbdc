/*
 * Builds a design storyboard graph of a sub-root node, three views and a nested
 * navigation-controller node, linked by named segues. Forward segues push to a target node
 * identifier and reverse segues return to an earlier one. The root's Pop leaves the storyboard
 * through an exit segue. The sub-root is set as the initial node and the other four nodes are
 * added after it.
 */
using System;
using Cyvavio.UI;

public class SubStoryboard1_Design : Storyboard {
  protected override void LoadStoryboard()
  {
    // Each segue names its target by one of these identifier strings, not by node object.
    string rootIdentifier = "1";
    string view1Identifier = "2";
    string view2Identifier = "3";
    string view3Identifier = "4";
    string subNavControllerIdentifier = "5";

    StoryboardNode subRootNode = new StoryboardNode(rootIdentifier, "Sub-Root_Design");
    subRootNode.AddSegueDescription(new StoryboardSegueDescription("Push", view1Identifier, NavigationSegueDirection.Forward));
    subRootNode.AddSegueDescription(new StoryboardExitSegueDescription("Pop", "ExitSegue_Pop"));

    StoryboardNode view1Node = new StoryboardNode(view1Identifier, "View 1_Design");
    view1Node.AddSegueDescription(new StoryboardSegueDescription("Push_A", view2Identifier, NavigationSegueDirection.Forward));
    view1Node.AddSegueDescription(new StoryboardSegueDescription("Push_B", view3Identifier, NavigationSegueDirection.Forward));
    view1Node.AddSegueDescription(new StoryboardSegueDescription("POP_A", rootIdentifier, NavigationSegueDirection.Reverse));
    view1Node.AddSegueDescription(new StoryboardSegueDescription("POP_B", rootIdentifier, NavigationSegueDirection.Reverse));
    // Both POP_A and POP_B return to the root, and POP_A is the one used for unwinding.
    view1Node.UnwindSegueIdentifier = "POP_A";
    StoryboardNode view2Node = new StoryboardNode(view2Identifier, "View 2_Design");
    // This pop is the only segue that passes an explicit slide animation type.
    view2Node.AddSegueDescription(new StoryboardSegueDescription("Pop", view1Identifier, NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
    view2Node.AddSegueDescription(new StoryboardSegueDescription("Push", subNavControllerIdentifier, NavigationSegueDirection.Forward));

    StoryboardNode view3Node = new StoryboardNode(view3Identifier, "View 3_Design");
    view3Node.AddSegueDescription(new StoryboardSegueDescription("Pop", view1Identifier, NavigationSegueDirection.Reverse));

    StoryboardNode subNavControllerNode = new StoryboardNode(subNavControllerIdentifier, "Sub-StoryboardNavCntr 2_Design");
    // The nested navigation-controller node hides its bar, and its Exit_Pop returns to View 2.
    subNavControllerNode.NavigationBarHidden = true;
    subNavControllerNode.AddSegueDescription(new StoryboardSegueDescription("Exit_Pop", view2Identifier, NavigationSegueDirection.Reverse));



    SetInitialNode(subRootNode);
    AddStoryboardNode(view1Node);
    AddStoryboardNode(view2Node);
    AddStoryboardNode(view3Node);
    AddStoryboardNode(subNavControllerNode);
  }

}
