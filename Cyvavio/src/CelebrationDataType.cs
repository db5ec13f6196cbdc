/// <summary>
/// Which kind of unlock a CelebrationUnlockData carries; CelebrationUnlockModal picks its view by it.
/// </summary>
public enum CelebrationDataType {
  Default,
  DirectedTask,
}
