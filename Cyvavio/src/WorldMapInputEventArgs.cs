using UnityEngine;

/// <summary>
/// A tap on a world map track piece (WorldMapTrackPiece), passed up through WorldMap and the map panels:
/// which piece was hit and where on it, in the piece's own track space (meters from where the piece
/// starts, x along its heading), the space the engine's SDK track-position request takes.
/// </summary>
public class WorldMapInputEventArgs {
  public int trackPieceId;
  public Vector3 inputRelativePosition;

  public WorldMapInputEventArgs(int trackPieceId, Vector3 inputRelativePosition) {
    this.trackPieceId = trackPieceId;
    this.inputRelativePosition = inputRelativePosition;
  }
}

public delegate void WorldMapInputEventHandler(WorldMapInputEventArgs args);
