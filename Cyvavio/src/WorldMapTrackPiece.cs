using UnityEngine;
using UnityEngine.EventSystems;
using BaseStation;

/// <summary>
/// One drawn track piece of the world map (on each piece prefab). WorldMap places the piece with its
/// centre half a piece (Bias pixels) ahead of where the piece starts, rotated to its heading, at Scalar
/// pixels per meter. A tap on it is raised as TrackPieceInputEvent with the point in the piece's own
/// track space; TrackPiecePosToUiGlobalPos turns such a point back into a UI position.
/// </summary>
public class WorldMapTrackPiece : MonoBehaviour, IPointerClickHandler {

  public event WorldMapInputEventHandler TrackPieceInputEvent;

  public int PieceId;
  public float Scalar;
  public float Bias;
  public EWorldTrackPieceType TrackPieceType;

  /// <summary>A point in this piece's track space (meters from its start) as a UI world position.</summary>
  public Vector3 TrackPiecePosToUiGlobalPos(Vector3 trackPiecePos) {
    Vector3 local = new Vector3(trackPiecePos.x * Scalar - Bias, trackPiecePos.y * Scalar, 0.0f);
    return transform.TransformPoint(local);
  }

  /// <summary>A UI world position as a point in this piece's track space.</summary>
  public Vector3 UiGlobalPosToTrackPiecePos(Vector3 uiGlobalPos) {
    Vector3 local = transform.InverseTransformPoint(uiGlobalPos);
    return new Vector3((local.x + Bias) / Scalar, local.y / Scalar, 0.0f);
  }

  public void OnPointerClick(PointerEventData eventData) {
    if (TrackPieceInputEvent != null) {
      TrackPieceInputEvent(new WorldMapInputEventArgs(PieceId, UiGlobalPosToTrackPiecePos(eventData.position)));
    }
  }
}
