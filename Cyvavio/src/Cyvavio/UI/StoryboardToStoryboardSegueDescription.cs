/*
 * Describes a segue into a node that hosts another storyboard, carrying the node that the inner
 * storyboard starts on. An animationDuration of null is handed to the base unchanged.
 */
namespace Cyvavio.UI
{
  public class StoryboardToStoryboardSegueDescription : StoryboardSegueDescription
  {
    public string SubStoryboardInitialNodeIdentifier;
    
    public StoryboardToStoryboardSegueDescription(string identifier, string destinationStoryboardNodeIdentifier, string subStoryboardInitialNodeIdentifier,
      NavigationSegueDirection direction, SegueAnimationTransition.AnimationType animationType, float? animationDuration = null)
      : base(identifier, destinationStoryboardNodeIdentifier, direction, animationType, animationDuration)
    {
      SubStoryboardInitialNodeIdentifier = subStoryboardInitialNodeIdentifier;
    }

    public override string ToString()
    {
      // SubStoryboardInitialNodeIdentifier is printed under the label
      // StoryboardEntrySegueIdentifier.
      return string.Format("[ StoryboardToStoryboardSegueDescription Identifier = \"{0}\" DestinationStoryboardNodeIdentifier = \"{1}\" StoryboardEntrySegueIdentifier = \"{2}\" AnimationType = \"{3}\" ]",
        Identifier, DestinationStoryboardNodeIdentifier, SubStoryboardInitialNodeIdentifier, AnimationType.ToString());
    }
  }
}
