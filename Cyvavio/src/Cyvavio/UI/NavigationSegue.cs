using Cyvavio.Core.UI.Navigation;

namespace Cyvavio.UI
{
  /// <summary>
  /// One segue being performed by a storyboard: handed to the source's PrepareForSegue before the
  /// destination is shown.
  /// </summary>
  public class NavigationSegue
  {
    public string Identifier { get; private set; }
    public ViewController SourceViewController { get; private set; }
    public ViewController DestinationViewController { get; private set; }
    public NavigationSegueDirection Direction { get; private set; }

    public NavigationSegue(string identifier, ViewController source, ViewController destination, NavigationSegueDirection direction)
    {
      Identifier = identifier;
      SourceViewController = source;
      DestinationViewController = destination;
      Direction = direction;
    }
  }
}
