/// <summary>
/// Game definition ids that GameMode_Panel checks by name. The king-of-the-hill ids are those GameType names (GAME_DEFINITION_ID_KOTH and the
/// two KOTH campaign games); MAX_TYPES is past every id, a type that shows no goal.
/// </summary>
public enum GameTypes : ushort
{
  KING_OF_THE_HILL_FFA  = (ushort)GameType.GAME_DEFINITION_ID_KOTH,
  KING_OF_THRONE        = (ushort)GameType.GAME_DEFINITION_ID_MAINFRAME_KOTH_CUTSCENE,
  KING_OF_THE_HILL_TEAM = (ushort)GameType.GAME_DEFINITION_ID_SNIPER_KOTH_CUTSCENE,
  MAX_TYPES             = ushort.MaxValue
}
