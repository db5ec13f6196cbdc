/// <summary>
/// State flags of a commander cell in mission select; MissionSelectCommanderCell sets and reads each
/// bit on its own.
/// </summary>
[System.Flags]
public enum MissionSelectCommanderState {
  Available = 1 << 0,
  Selected = 1 << 1,
  Defeated = 1 << 2,
}
