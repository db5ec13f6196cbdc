/*
 * A track-scan view that shows the world map panel on every phase change. In the Scanning phase,
 * it reveals the cancel button after a delay.
 */
using UnityEngine;
using System.Collections;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using DG.Tweening;

public class sb_FTUE_TrackScan_Scanning : View, ITrackScanView {
    /// <summary>
    /// Seconds to wait before the cancel button becomes active.
    /// </summary>
    const float CANCEL_DELAY = 3f;

    [SerializeField] private OverdriveButton _CancelButton;
    [SerializeField] private GameObject _WorldMapPanel;

    public void SetPhase(TrackScanPhase phase) {
        _WorldMapPanel.SetActive(true);
        if (phase == TrackScanPhase.Scanning) {
            StartCoroutine(ShowCancelCoroutine(CANCEL_DELAY));
        }
    }

    IEnumerator ShowCancelCoroutine(float delay) {
        yield return new WaitForSeconds(delay);
        _CancelButton.gameObject.SetActive(true);
    }
}
