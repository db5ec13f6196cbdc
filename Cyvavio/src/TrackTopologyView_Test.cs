/*
 * Test harness for TrackTopologyView. After Start, each button sends View.SetTrackString a track
 * string: one of three fixed strings of increasing length, a separate start-piece string, or the
 * text of the custom input field.
 */
using UnityEngine;

public class TrackTopologyView_Test : MonoBehaviour
{
    public TrackTopologyView View;

    public UnityEngine.UI.Button SmallTrackButton;
    public UnityEngine.UI.Button MediumTrackButton;
    public UnityEngine.UI.Button LargeTrackButton;
    public UnityEngine.UI.Button StartPieceButton;
    public UnityEngine.UI.Button CustomTrackButton;

    public UnityEngine.UI.InputField CustomTrackStringText;

    // Use this for initialization
    public void Start ()
    {
        SmallTrackButton.onClick.AddListener(OnSmallTrackButton);
        MediumTrackButton.onClick.AddListener(OnMediumTrackButton);
        LargeTrackButton.onClick.AddListener(OnLargeTrackButton);
        StartPieceButton.onClick.AddListener(OnStartPieceButton);
        CustomTrackButton.onClick.AddListener(OnCustomTrackButton);
    }

    void OnSmallTrackButton()
    {
        View.SetTrackString("SLLSLL");
    }

    void OnMediumTrackButton()
    {
        View.SetTrackString("SLJULSISRSRSRSISSL");
    }

    void OnLargeTrackButton()
    {
        View.SetTrackString("IILSSLLRLLRISLLRRRLRSRLLRLLSSRLRSRSSSRSRSLSSSSILJURSRSSRRSSSLSSLLRSS");
    }

    void OnStartPieceButton()
    {
        View.SetTrackString("BRRSRRE");
    }

    void OnCustomTrackButton()
    {
        // The field's text is passed exactly as typed, with no checking here, so any handling of
        // malformed input is left to SetTrackString.
        View.SetTrackString(CustomTrackStringText.text);
    }
}
