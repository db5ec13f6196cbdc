namespace Cyvavio
{
  /// <summary>
  /// The main-thread run loop's handler for engine messages (DriveEngine.Initialize adds it): once a
  /// frame it lets the dispatcher take the engine's messages and send the app's.
  /// </summary>
  public class MessageDispatchHandler : IRunLoopHandler
  {
    public void Update()
    {
      ExternalInterfaceMessageDispatcher.Dispatcher.Update();
    }
  }
}
