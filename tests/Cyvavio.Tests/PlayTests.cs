using System.Linq;
using System.Reflection;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.DriveEngine.GameService;
using UnityEngine;
using Xunit;
using GameDefinition = Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameDefinition;

namespace Cyvavio.Tests
{
    /// <summary>
    /// Open play: game modes, the lobby the host sets up with the engine, the start of the match and
    /// playing back a recorded game. The services are made the way the app's start makes them, on
    /// this test's engine side.
    /// </summary>
    public class PlayTests : EngineTest
    {
        public PlayTests()
        {
            // A fresh run of PlaybackService: an empty list, and its reply handler made anew on this
            // dispatcher (the runtime runs a type initializer only once).
            PlaybackService.PlaybackListUpdated = null;
            var statics = BindingFlags.NonPublic | BindingFlags.Static;
            typeof(PlaybackService).GetField("_playbackList", statics).SetValue(null, new PlaybackList(new string[0]));
            typeof(PlaybackService).GetField("_delegate", statics).SetValue(null,
                System.Activator.CreateInstance(typeof(PlaybackService).GetNestedType("PlaybackDelegate", BindingFlags.NonPublic), true));
            DriveEngineContext.Initialize();
            var services = DriveEngineContext.sInstance.LoadServices();
            Assert.True(FrameLoop.RunUntil(() => services.State == LoadDataAsyncRequest.States.Success, 200));
        }

        /// <summary>The engine's lobby snapshot: one entry a seated player (slot, player id, its client state).</summary>
        static FromEngineMessage LobbyUpdate(uint gameDefinitionId, params (byte slot, byte player, ClientLobbyState state)[] players)
        {
            int n = players.Length;
            return new FromEngineMessage
            {
                gameLobbyUpdate = new GameLobbyUpdate
                {
                    numObjects = (uint)n, gameId = 7, gameLobbyState = GameLobbyState.CollectingData,
                    hostState = HostPreGameLobbyState.InLobby, gameDefinitionId = gameDefinitionId, valueToReach = 5, isLocal = true,
                    vehicleIds = new ulong[n], assignmentStates = new VehicleAssignmentState[n],
                    connectionStates = new VehicleConnectionState[n], batteryStates = new VehicleBatteryState[n],
                    firmwareStates = new byte[n], vehicleLevels = new byte[n],
                    gamePlayerIds = players.Select(p => p.player).ToArray(), slotIds = players.Select(p => p.slot).ToArray(),
                    clientLobbyStates = players.Select(p => (uint)p.state).ToArray(),
                    connectionTypes = new Cyvavio.DriveEngine.NetworkService.ConnectionType[n], teamIds = new sbyte[n],
                    activeMutators = new MG.MutatorData[0], roadMapFileName = ""
                }
            };
        }

        [Fact]
        public void GameModesComeFromTheEngineAndThePickedModeAndGoalGoToTheLobby()
        {
            GameType.RefreshGameTypes();
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestGameTypeUpdateAll);
            _engine.Deliver(new FromEngineMessage { updateGameTypes = new UpdateGameTypes(new[] {
                new GameDefinition(6, 2, "gameMode.race", "laps", new[] { "race.details" }, new[] { 3, 5, 10 }),
                new GameDefinition(1, 2, "gameMode.battle", "points", new[] { "battle.details" }, new[] { 10, 20 }) }) });
            Assert.True(GameType.IsDataRequestCompleted);

            var race = GameType.GetGameType(GameType.GAME_DEFINITION_ID_RACE);
            var lobby = new Lobby();
            lobby.SetGameType(race.GameTypeId, race.ScoreOptions[1]);
            var select = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType;
            Assert.Equal(6u, select.gameTypeId);
            Assert.Equal(5, select.valueToReach);

            // The engine's lobby then carries the mode, and the lobby names it.
            _engine.Deliver(LobbyUpdate(6, (0, 0, ClientLobbyState.InLobby)));
            Assert.Equal("gameMode.race", lobby.GetGameType().Name);
        }

        [Fact]
        public void HostedLobbyFollowsTheEnginesSlotsAndEachGuestsReadyState()
        {
            var lobby = new Lobby();
            lobby.CreateLocalGame();
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.createLocalGame);
            Assert.Equal(Lobby.LobbyMode.Host, lobby.Mode);
            Assert.False(lobby.DoesLobbyExist);

            _engine.Deliver(LobbyUpdate(6, (0, 0, ClientLobbyState.LobbyReady), (1, 1, ClientLobbyState.InLobby)));
            Assert.True(lobby.DoesLobbyExist);
            Assert.Equal(2, lobby.SlotPlayers.Count);
            Assert.Same(lobby.SlotPlayers[0], lobby.LocalPlayer);
            Assert.False(lobby.SlotPlayers[1].IsReadyToStartGame());

            // The guest reports ready: the same player record follows it; a guest that leaves is dropped.
            var guest = lobby.SlotPlayers[1];
            _engine.Deliver(LobbyUpdate(6, (0, 0, ClientLobbyState.LobbyReady), (1, 1, ClientLobbyState.LobbyReady)));
            Assert.Same(guest, lobby.SlotPlayers[1]);
            Assert.True(guest.IsReadyToStartGame());
            _engine.Deliver(LobbyUpdate(6, (0, 0, ClientLobbyState.LobbyReady)));
            Assert.Equal(new uint[] { 0 }, lobby.SlotPlayers.Keys.ToArray());
        }

        [Fact]
        public void StartingTheMatchTellsTheEngineReadyThenStart()
        {
            var lobby = new Lobby();
            lobby.ReadyForStart();
            lobby.InitGame();
            var tags = _engine.Sent.Select(m => m.GetTag()).Where(t => t == ToEngineMessage.Tag.readyForGameStart || t == ToEngineMessage.Tag.startGame);
            Assert.Equal(new[] { ToEngineMessage.Tag.readyForGameStart, ToEngineMessage.Tag.startGame }, tags);
        }

        [Fact]
        public void RecordedGamesComeFromTheEngineAndAPickedOneIsPlayedBack()
        {
            var presenter = (ViewController)Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/View 1_Design")).GetComponent<ViewController>();
            var view = (PlaybackView)presenter.PresentModalViewController(Resources.Load<GameObject>("UIPrefabs/Dev/PlaybackView"));
            FrameLoop.Run(30);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestPlaybackList);

            _engine.Deliver(new FromEngineMessage { updateGamePlaybackListCallback = new PlaybackList(new[] { "race-0412", "battle-0413" }) });
            var list = view.GetComponentInChildren<ListView>();
            Assert.Equal(2, list.Count);
            var row = (PlaybackListViewCell)list.Get(1);
            Assert.Equal("battle-0413", row.PlaybackText.text);

            row.CellButton.onClick.Invoke();
            Assert.Equal("battle-0413", _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.startPlaybackGame).startPlaybackGame.filename);
            FrameLoop.Run(60);
            Assert.True(view == null); // dismissed
        }
    }
}
