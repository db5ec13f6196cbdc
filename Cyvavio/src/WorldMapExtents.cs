/// <summary>
/// The box a world map's track pieces fill, in the panel's local space, as the map panels measure it
/// (WorldMapPanel, sb_FTUE_WorldMap_Panel): its edges, its size and its centre.
/// </summary>
public struct WorldMapExtents {
  public float xMin;
  public float yMin;
  public float xMax;
  public float yMax;
  public float xDim;
  public float yDim;
  public float xCenter;
  public float yCenter;
}
