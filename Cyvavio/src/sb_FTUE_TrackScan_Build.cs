/*
 * Plays the build-track start voice line when this view is told it has entered the Onboarding
 * phase.
 */
using Cyvavio.Core.UI.Navigation;

public class sb_FTUE_Trackscan_Build : View, ITrackScanView {

  public void SetPhase(TrackScanPhase phase) {
    if (phase == TrackScanPhase.Onboarding) {
      Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Vo__Pa_Ftue_Build_Track_Start_Piece);
    }
  }
}
