namespace Cyvavio {
  /// <summary>A handler that the main-thread run loop calls once a frame.</summary>
  public interface IRunLoopHandler {
    void Update();
  }
}
