namespace Cyvavio.DriveEngine.ExternalInterface
{
  /// <summary>
  /// The engine's game definition ids as Gamepad.GameTypeUpdated compares them with the lobby's
  /// GameDefinitionId to pick the score data of a game. KingOfTheHill and TimeTrial carry the ids
  /// GameType names for those modes (GAME_DEFINITION_ID_KOTH, GAME_DEFINITION_ID_TIME_TRIAL); the
  /// code holds no id for the others, so they are numbered apart from every id GameType names and
  /// match no game the engine defines until their ids are known.
  /// </summary>
  public enum GameDefinition : uint
  {
    TimeTrial = 38,
    KingOfTheHill = 43,
    GameplayCalibration = 100,
    RepairDerby,
    RageMode,
    Hunt,
    EvadeTheHunter,
    HotPotato,
    KarWarsCapture,
    KarWarsDerby,
    AmazonDemo,
    Sprint,
    KarWarsRally,
    CrisisResponse,
  }
}
