namespace Cyvavio.UI
{
  /// <summary>
  /// A segue of a storyboard node: its identifier, the node it leads to, the direction (Forward
  /// pushes, Reverse goes back to the node) and the animation.
  /// </summary>
  public class StoryboardSegueDescription
  {
    public string Identifier;
    public string DestinationStoryboardNodeIdentifier;
    public NavigationSegueDirection Direction;
    public SegueAnimationTransition.AnimationType AnimationType;
    public float? AnimationDuration;

    public StoryboardSegueDescription(string identifier, string destinationStoryboardNodeIdentifier, NavigationSegueDirection direction = NavigationSegueDirection.Forward,
      SegueAnimationTransition.AnimationType animationType = SegueAnimationTransition.AnimationType.Fade, float? animationDuration = null)
    {
      Identifier = identifier;
      DestinationStoryboardNodeIdentifier = destinationStoryboardNodeIdentifier;
      Direction = direction;
      AnimationType = animationType;
      AnimationDuration = animationDuration;
    }

    public override string ToString()
    {
      return string.Format("[ StoryboardSegueDescription Identifier = \"{0}\" DestinationStoryboardNodeIdentifier = \"{1}\" Direction = \"{2}\" AnimationType = \"{3}\" ]",
        Identifier, DestinationStoryboardNodeIdentifier, Direction, AnimationType.ToString());
    }
  }
}
