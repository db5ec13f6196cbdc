/// <summary>
/// The state of one first-run step (FTUEBaseModule.SetModuleState): set up collapsed (Init),
/// waiting its turn (Inactive), opened (Begin), being worked through (InUse), done (Complete).
/// </summary>
public enum FTUEModuleState {
  Init,
  Inactive,
  Begin,
  InUse,
  Complete
}
