/// <summary>
/// Shape of a game mode tile in the mode grid (GameModeGridController sets it, GameModeSelectCell scales by it).
/// </summary>
public enum GameModeSelectCellOrientation
{
  Box,
  Tall,
  Wide,
  Cell
}
