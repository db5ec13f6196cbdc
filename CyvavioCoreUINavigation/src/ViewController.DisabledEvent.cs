namespace Cyvavio.Core.UI.Navigation
{
  // The match setup and game mode screens watch their sub-screens go away (OnDisabledEvent).
  public partial class ViewController
  {
    /// <summary>Fired with this controller when it is disabled (closed or hidden).</summary>
    public event TransitionEvent OnDisabledEvent;

    protected override void OnDisable()
    {
      base.OnDisable();
      if (OnDisabledEvent != null)
      {
        OnDisabledEvent(this);
      }
    }
  }
}
