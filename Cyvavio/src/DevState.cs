/// <summary>
/// How much of the screen the NewGuyDev panel takes: the context-specific rows, or a full-screen tool view.
/// </summary>
public enum DevState {
  ContextSpecific,
  FullScreen
}
