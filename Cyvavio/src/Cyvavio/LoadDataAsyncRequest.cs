namespace Cyvavio {
  /// <summary>
  /// A load that runs over several frames: its holder polls State (Pending, InProgress, then Success
  /// or Fail) and, where the loader reports it, Progress from 0 to 1.
  /// </summary>
  public class LoadDataAsyncRequest {
    public enum States {
      Pending,
      InProgress,
      Success,
      Fail
    }

    public States State = States.Pending;
    public float Progress = 0.0f;
  }
}
