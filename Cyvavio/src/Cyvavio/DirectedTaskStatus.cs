// The state of a directed task, read from the engine as one byte (DirectedTasksGenerated.cs:
// DirectedTaskContainer).
public enum DirectedTaskStatus : byte
{
  NotCompletedNotClaimed = 0,
  CompletedNotClaimed,
  Claimed,
  Activatable,
  Active,
  Completed,
}
