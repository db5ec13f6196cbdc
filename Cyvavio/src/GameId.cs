/// <summary>
/// Game definition ids by the names DisabledView switches on. Those this game's definitions hold take their GameType id (king of the hill,
/// takeover - "Turf Wars" - and time trial); the prototype modes that no definition holds sit past
/// every id, so they match no game.
/// </summary>
public enum GameId : uint
{
  KingOfHill        = GameType.GAME_DEFINITION_ID_KOTH,
  ObjectiveTakeover = GameType.GAME_DEFINITION_ID_TAKEOVER,
  TimeTrial         = GameType.GAME_DEFINITION_ID_TIME_TRIAL,
  CirclePrototype   = 200, FaceOffLap3, FaceOffFourPlayer, FaceOffLap2Obstacle,
  AttractionMatch, Attraction, ArenaDestruction, AttractionMatchPrototype, AttractionPrototype, OneTwoKnockdown, ScoreDestruction,
  KingOfHillPrototype, KingOfHillSparks
}
