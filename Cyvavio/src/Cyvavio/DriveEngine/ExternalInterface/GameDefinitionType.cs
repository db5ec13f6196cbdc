namespace Cyvavio.DriveEngine.ExternalInterface
{
  /// <summary>
  /// The engine's game definition ids as Gamepad.GameTypeUpdated compares them with the lobby's
  /// GameDefinitionId to pick the score data of a game. The switch groups the names by score data;
  /// this game's definitions take the names of the group whose score data their screens read
  /// (DisabledView_PrototypeCampaign, sb_KothGamepadView, sb_TakeoverGamepadView): battle and its
  /// onboarding and cutscene games, and takeover (shown on the battle score module), the battle
  /// scores, king of the hill and its cutscene games the tag scores (points a
  /// second), time trial its own. The names no definition of this game takes are numbered apart
  /// from every id GameType names, so they match no game.
  /// </summary>
  public enum GameDefinition : uint
  {
    TimeTrial = GameType.GAME_DEFINITION_ID_TIME_TRIAL,
    RepairDerby = GameType.GAME_DEFINITION_ID_BATTLE,
    RageMode = GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK,
    Hunt = GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM,
    EvadeTheHunter = GameType.GAME_DEFINITION_ID_APPOLO_BATTLE_CUTSCENE,
    HotPotato = GameType.GAME_DEFINITION_ID_BREACH_BATTLE_CUTSCENE,
    KarWarsCapture = GameType.GAME_DEFINITION_ID_TAKEOVER,
    KarWarsDerby = GameType.GAME_DEFINITION_ID_VICE_BATTLE_CUTSCENE,
    Sprint = GameType.GAME_DEFINITION_ID_KOTH,
    KarWarsRally = GameType.GAME_DEFINITION_ID_MAINFRAME_KOTH_CUTSCENE,
    CrisisResponse = GameType.GAME_DEFINITION_ID_SNIPER_KOTH_CUTSCENE,
    GameplayCalibration = 100,
    KingOfTheHill,
    AmazonDemo,
  }
}
