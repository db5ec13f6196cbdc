using System.Linq;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Xunit;
using GameDefinition = Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameDefinition;

namespace Cyvavio.Tests
{
    /// <summary>
    /// Open play. The lobby, match setup and result screens wait on GameService/GameConfig (start) and
    /// MissionData (campaign) to build; until then the game modes the engine defines are tested here.
    /// </summary>
    public class PlayTests : EngineTest
    {
        public PlayTests()
        {
            // A fresh run of GameType: its table is empty and its reply handler subscribes to this dispatcher.
            typeof(GameType).TypeInitializer.Invoke(null, null);
        }

        [Fact]
        public void GameModesComeFromTheEngineAndCampaignVariantsShowAsTheirMode()
        {
            GameType.RefreshGameTypes();
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestGameTypeUpdateAll);
            Assert.False(GameType.IsDataRequestCompleted);
            Assert.Null(GameType.GetGameType(GameType.GAME_DEFINITION_ID_RACE));

            _engine.Deliver(new FromEngineMessage { updateGameTypes = new UpdateGameTypes(new[] {
                new GameDefinition(6, 2, "gameMode.race", "laps", new[] { "race.line1", "race.line2" }, new[] { 3, 5, 10 }),
                new GameDefinition(12, 2, "gameMode.vice", "points", new string[0], new[] { 10 }) }) });
            Assert.True(GameType.IsDataRequestCompleted);
            var race = GameType.GetGameType(GameType.GAME_DEFINITION_ID_RACE);
            Assert.Equal(new[] { 3, 5, 10 }, race.ScoreOptions);
            Assert.Equal("race.line1 race.line2", race.GetDescription());

            // A later definition of the same id replaces the earlier one.
            _engine.Deliver(new FromEngineMessage { updateGameTypes = new UpdateGameTypes(new[] {
                new GameDefinition(6, 2, "gameMode.race", "laps", new string[0], new[] { 1 }) }) });
            Assert.Equal(new[] { 1 }, GameType.GetGameType(6).ScoreOptions);
            Assert.Equal(2, GameType.GetGameTypes().Count);

            // The campaign's cutscene battle shows as battle; parade and unknown ids show as race.
            Assert.Equal(GameType.GAME_DEFINITION_ID_BATTLE, GameType.GetUIGameTypeID(GameType.GAME_DEFINITION_ID_VICE_BATTLE_CUTSCENE));
            Assert.Equal(GameType.GAME_DEFINITION_ID_KOTH, GameType.GetUIGameTypeID(GameType.GAME_DEFINITION_ID_SNIPER_KOTH_CUTSCENE));
            Assert.Equal(GameType.GAME_DEFINITION_ID_RACE, GameType.GetUIGameTypeID(GameType.GAME_DEFINITION_ID_PARADE));
        }
    }
}
