/// <summary>
/// The steps of the track-scan screens (TrackScan_VC, sb_TrackScan_ViewController, sb_FTUE_TrackScan_View),
/// in the order a scan goes: first-run build prompt, reuse of the previous track, ready to scan, waiting,
/// scanning (the engine's PreGameState.ScanningTrack), a rescan asked for, cars lining up, ready to race.
/// Each screen hands its current phase to the view that shows it (ITrackScanView.SetPhase).
/// </summary>
public enum TrackScanPhase {
  Onboarding,
  SkipScan,
  ReadyToScan,
  WaitingToScan,
  Scanning,
  Rescanning,
  LiningUp,
  ReadyForGame,
}
