/*
 * A track-scan view whose SetPhase accepts any phase and changes nothing.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;

public class sb_FTUE_TrackScan_Init : View, ITrackScanView {

    public void SetPhase(TrackScanPhase phase) {
        
    }
}
