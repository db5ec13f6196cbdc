namespace Cyvavio.Core.UI.Navigation
{
  /// <summary>
  /// Configuration options for enqueueing an alert. Must have at least one set of button flags.
  /// When description arguments are missing or conflicting, defaults to NavigationControllerSettings.
  /// </summary>
  public class AlertDescription
  {
    public AlertDescription()
    {
      // Only this constructor sets a default identifier; the copy constructor takes the source's.
      Identifier = "default_alert";
    }
    /// <summary>
    /// TimeStamp and OnAlertAction are not copied, so a copy starts with timestamp 0 and no
    /// callback.
    /// </summary>
    public AlertDescription(AlertDescription copy)
    {
      Title        = copy.Title;
      Message      = copy.Message;
      ButtonFlags  = copy.ButtonFlags;
      PolicyFlags  = copy.PolicyFlags;
      Priority     = copy.Priority;
      Identifier   = copy.Identifier;
    }
    public string        Title;
    public string        Message;
    public AlertButtonFlag ButtonFlags;
    public AlertPolicyFlag PolicyFlags;
    public AlertPriority Priority;
    public string        Identifier;
    /// <summary>
    /// Sorts alerts of equal priority in AlertQueue; the smallest value is dequeued first.
    /// </summary>
    internal int TimeStamp;
    internal AlertActionDelegate OnAlertAction;
  }
}
