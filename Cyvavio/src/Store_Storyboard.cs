using Cyvavio.UI;

/// <summary>
/// The store flow that Home, the garage, game mode select and the guide push as
/// "Store_Storyboard_OD": the store home reviews its cart on the checkout summary, which goes on to
/// the online checkout confirmation. The store home leaves by popping the storyboard itself.
/// </summary>
public class Store_Storyboard : Storyboard
{
  public Store_Storyboard() : base()
  {
  }

  protected override void LoadStoryboard()
  {
    {
      StoryboardNode node = new StoryboardNode("StoreHome", "StoreHome_VC_OD");
      node.NavigationBarHidden = true;
      // The review-cart button.
      node.AddSegueDescription(new StoryboardSegueDescription("Push", "CheckoutSummary", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      SetInitialNode(node);
    }

    {
      StoryboardNode node = new StoryboardNode("CheckoutSummary", "StoreCheckoutSummary_VC_OD");
      node.NavigationBarHidden = true;
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "StoreHome", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      // Both checkouts end on the confirmation; PrepareForSegue tells it which one it was.
      node.AddSegueDescription(new StoryboardSegueDescription("OnlineCheckout_Push", "OnlineCheckoutConfirmation", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      node.AddSegueDescription(new StoryboardSegueDescription("ApplePayCheckout_Push", "OnlineCheckoutConfirmation", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }

    {
      StoryboardNode node = new StoryboardNode("OnlineCheckoutConfirmation", "StoreOnlineCheckoutConfirmation_VC_OD");
      node.NavigationBarHidden = true;
      node.AddSegueDescription(new StoryboardSegueDescription("Pop", "CheckoutSummary", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
      node.UnwindSegueIdentifier = "Pop";
      AddStoryboardNode(node);
    }
  }
}
