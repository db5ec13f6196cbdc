/// <summary>
/// A view of a track-scan screen (the build prompt, the scan start, the scanning map): the screen tells it
/// each phase it enters and the view shows what that phase needs.
/// </summary>
public interface ITrackScanView {
  void SetPhase(TrackScanPhase phase);
}
