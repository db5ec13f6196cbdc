/*
 * Describes an exit segue: the base gets no destination node, the Exit direction and a Slide
 * animation. It also stores the identifier of the segue to exit through, and ToString prints both
 * identifiers for logging.
 */
namespace Cyvavio.UI
{
  public class StoryboardExitSegueDescription : StoryboardSegueDescription
  {
    public string ExitSegueIdentifier;

    public StoryboardExitSegueDescription(string identifier, string exitSegueIdentifier) : base(identifier, null, NavigationSegueDirection.Exit, SegueAnimationTransition.AnimationType.Slide)
    {
      ExitSegueIdentifier = exitSegueIdentifier;
    }

    public override string ToString()
    {
      return string.Format("[ StoryboardExitSegueDescription Identifier = \"{0}\" ExitSegueIdentifier = \"{1}\" AnimationType = \"{2}\" ]",
        Identifier, ExitSegueIdentifier, AnimationType.ToString());
    }
  }
}
