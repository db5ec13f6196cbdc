/// <summary>
/// State of a script sent to the vehicles from the SDK panel, shown by its active script element.
/// </summary>
public enum EScriptStatus {
  pending,
  ready,
  running,
  failed
}
