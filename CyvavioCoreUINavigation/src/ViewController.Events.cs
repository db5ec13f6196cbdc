namespace Cyvavio.Core.UI.Navigation
{
  /// <summary>The controller's transitions as the app's event bus (EventManager) hears them.</summary>
  public partial class ViewController
  {
    partial void NotifyDidTransitionIn()
    {
      EventManager.Instance.VC_DidTransitionIn(this);
    }
  }
}
