using System.Linq;
using System.Reflection;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.UI;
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


        /// <summary>The engine's record of a player who joined the game (a guest, a commander or a drone).</summary>
        static FromEngineMessage NewPlayer(byte id, Cyvavio.DriveEngine.GamePlayerType type, uint commanderId)
        {
            return new FromEngineMessage { newPlayerData = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData(
                id, type, commanderId, "player" + id, "", 0, 0, "", 0, new AvatarPaperDoll()) };
        }

        /// <summary>A commander as the engine's commander list describes it: its id and the licences it drives under.</summary>
        static Commander CommanderInfo(byte id, DrivingLicenseCategory licence)
        {
            return new Commander(id, 0, 0, 0, 0, 0, 0, true, "commander" + id, "", "", "", "", new[] { "", "", "", "" }, "",
                new[] { new CommanderStar(0, ""), new CommanderStar(0, ""), new CommanderStar(0, "") }, new string[0], new[] { licence }, 0, 1);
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
            [Fact]
        public void VehiclesAllowedPerSlotFollowTheGameModesRules()
        {
            CommanderType.RefreshCommanderTypes();
            _engine.Deliver(new FromEngineMessage { updateCommanderInfoCallback = new UpdateCommanderInfo(new[] {
                CommanderInfo(3, DrivingLicenseCategory.CAR), CommanderInfo(51, DrivingLicenseCategory.TRUCK), CommanderInfo(45, DrivingLicenseCategory.TRUCK) }) });
            _engine.Deliver(NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, 3));
            _engine.Deliver(NewPlayer(2, Cyvavio.DriveEngine.GamePlayerType.Ai, 51));
            _engine.Deliver(NewPlayer(3, Cyvavio.DriveEngine.GamePlayerType.Drone, 45));
            _engine.Deliver(NewPlayer(4, Cyvavio.DriveEngine.GamePlayerType.Remote, 0));
            _engine.Deliver(LobbyUpdate(6, (0, 0, ClientLobbyState.InLobby), (1, 1, ClientLobbyState.InLobby),
                (2, 2, ClientLobbyState.InLobby), (3, 3, ClientLobbyState.InLobby), (4, 4, ClientLobbyState.InLobby)));

            // Open play: trucks go to players, truck commanders and drones, not to car commanders;
            // the host picks the commanders' cars but not a guest's.
            ApplicationServices.GameConfig = GameConfig.GetGameConfigForGameMode(6);
            var config = ApplicationServices.GameConfig;
            var slots = config.Match.Slots;
            Assert.Equal(new byte[] { 0, 1, 2, 4, 3 }, slots.Select(s => s.SlotID));
            Assert.Equal(new[] { true, false, true, true, true },
                slots.Select(s => config.GetAllowedClassesForSlot(s).Contains(Cyvavio.MatchService.VehicleType.Truck)));
            Assert.Equal(new[] { true, true, true, false, true }, slots.Select(s => config.CanSelectVehicleForSlot(s.SlotID)));

            // Takeover: the drone drives a truck and every other slot a car.
            ApplicationServices.GameConfig = GameConfig.GetGameConfigForGameMode(14);
            config = ApplicationServices.GameConfig;
            Assert.Equal(Cyvavio.MatchService.Vehicle.TruckTypeIds, config.GetAllowedVehiclesForSlot(config.Match.GetSlot(3)).OrderBy(b => b));
            Assert.DoesNotContain(config.GetAllowedVehiclesForSlot(config.Match.GetSlot(2)), Cyvavio.MatchService.Vehicle.GetIsTruck);
        }

        [Fact]
        public void TheCountdownStartsWhenTheEngineHasEveryoneReady()
        {
            _engine.Deliver(LobbyUpdate(38, (0, 0, ClientLobbyState.InLobby)));
            var pad = ApplicationServices.GameService.Gamepads[0];
            int started = 0;
            pad.OnStartCountdownSequenceEvent += () => started++;

            ApplicationServices.GameService.SendReadyForCountdown();
            var ready = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.lobbySyncPlayerReady).lobbySyncPlayerReady;
            Assert.Equal(LobbySyncType.WaitForGamepadBeforeCountdown, ready.syncType);
            _engine.Deliver(new FromEngineMessage { lobbySyncAllPlayersReady = new LobbySyncAllPlayersReady(LobbySyncType.WaitForGamepadBeforeCountdown) });
            Assert.Equal(1, started);

            // Time trial: each player's countdown request is counted.
            _engine.Deliver(new FromEngineMessage { requestTimeTrialCountdown = new RequestTimeTrialCountdown(0) });
            Assert.Equal(1, pad.CountdownData.RequestedCount);
        }

        [Fact]
        public void ScoresAndRanksFollowTheEnginePerMode()
        {
            _engine.Deliver(NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Remote, 0));
            var update = LobbyUpdate(38, (0, 0, ClientLobbyState.InLobby), (1, 1, ClientLobbyState.InLobby));
            update.gameLobbyUpdate.teamSelectionEnabled = true;
            _engine.Deliver(update);
            var lobby = ApplicationServices.GameService.CurrentLobbyData;
            var me = lobby.SlotPlayers[0];
            var guest = lobby.SlotPlayers[1];

            // Time trial: the total time of the laps; ranks are each pad's own even with teams on.
            _engine.Deliver(new FromEngineMessage { timeTrialScoreUpdated = new TimeTrialScoreUpdated { playerId = 0, totalTime = 95.5f, numLaps = 3 } });
            _engine.Deliver(new FromEngineMessage { rankUpdated = new RankUpdated { playerId = 1, rank = 1, teamRank = 0 } });
            Assert.Equal(95.5f, ScoreHelper.GetResultTime(me));
            Assert.Equal(1u, ScoreHelper.GetInGameRank(lobby, guest.Gamepad));

            // The mode turns to king of the hill: a kill scores for the killer, and ranks go by team.
            update = LobbyUpdate(43, (0, 0, ClientLobbyState.InLobby), (1, 1, ClientLobbyState.InLobby));
            update.gameLobbyUpdate.teamSelectionEnabled = true;
            _engine.Deliver(update);
            _engine.Deliver(new FromEngineMessage { battleScoreUpdated = new BattleScoreUpdated { playerId = 250, killerId = 1, score = 4 } });
            Assert.Equal(4u, ScoreHelper.GetResultKills(guest));
            Assert.Equal(0u, ScoreHelper.GetResultKills(me));
            Assert.Equal(0u, ScoreHelper.GetInGameRank(lobby, guest.Gamepad));
        }

        [Fact]
        public void ResultsRankThePlayersAsTheEngineFinishedThem()
        {
            Cyvavio.Models.Vehicle.RefreshVehicleTypes();
            _engine.Deliver(new FromEngineMessage { updateVehicleTypes = new UpdateVehicleTypes(new[] {
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(8, "groundshock", "Groundshock", "vehicle_8", "", default(MG.VehicleClass)),
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(9, "skull", "Skull", "vehicle_9", "", default(MG.VehicleClass)) }) });
            _engine.Deliver(NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Remote, 0));
            var update = LobbyUpdate(6, (0, 0, ClientLobbyState.InLobby), (1, 1, ClientLobbyState.InLobby));
            update.gameLobbyUpdate.vehicleIds = new[] { 9UL << 32 | 1, 8UL << 32 | 2 };
            _engine.Deliver(update);
            _engine.Deliver(new FromEngineMessage { gameCompleted = Finished(1, 0, 40) });
            _engine.Deliver(new FromEngineMessage { gameCompleted = Finished(0, 1, 25) });

            Assert.True(ResultData.SetResultData(SceneDirector.Instance.Context.Lobby));
            var results = ResultData.LastGameResults;
            Assert.Equal(new uint[] { 1, 0 }, results.ResultPlayers.Select(p => p.GamePlayerId));
            Assert.Equal(1u, results.LocalResultPlayer.Rank);
            Assert.Equal(25u, results.LocalResultPlayer.GamePlayer.Result.CoinValue);
        }

        static GameCompleted Finished(byte player, byte rank, uint coins)
        {
            return new GameCompleted(player, 0, 0, 0, 0, 0, rank, rank, 60, 3, 0, new uint[0], new uint[0], new ushort[0],
                new uint[0], new uint[0], new uint[0], new uint[0], new uint[0], 0, coins);
        }

        static FromEngineMessage WithMutators(FromEngineMessage update, params MG.MutatorType[] active)
        {
            update.gameLobbyUpdate.activeMutators = active.Select(t => new MG.MutatorData(t, new MG.MutatorConfigData[0])).ToArray();
            return update;
        }

        [Fact]
        public void TheModeScreenTurnsOffTheLastGamesMutatorsAndThePickedModesMutatorsCanBeSwitchedOn()
        {
            Cyvavio.Core.UI.Components.ThemeSystem.Create();
            new GameObject("ResourceCache").AddComponent<ResourceCache>(); // the boot scene's cache
            GameType.RefreshGameTypes();
            _engine.Deliver(new FromEngineMessage { updateGameTypes = new UpdateGameTypes(new[] {
                new GameDefinition(6, 2, "gameMode.race", "laps", new[] { "race.details" }, new[] { 3, 5, 10 }),
                new GameDefinition(1, 2, "gameMode.battle", "points", new[] { "battle.details" }, new[] { 10, 20 }) }) });
            _engine.Deliver(new FromEngineMessage { profileUpdatedCallback = new ProfileUpdatedCallback(1, "p-1", "Ace", 0, 40,
                new ulong[0], new ushort[0], new ushort[0], new ushort[0], 0, new PlayerSettings(), 1, new uint[0]) });

            // The UI scene's root shows Home (which drops old lobbies); open play's storyboard opens on the
            // mode screen, and the mutator left on the lobby from the last game goes off.
            new GameObject("RootUI_Scene").AddComponent<SceneLoader>();
            FrameLoop.Run(60);
            var home = Assert.IsType<Home_ViewController>(SceneDirector.Instance.CurrentVisibleView);
            _engine.Deliver(WithMutators(LobbyUpdate(1, (0, 0, ClientLobbyState.InLobby)), MG.MutatorType.NoWeapons));
            home.PerformSegueWithIdentifier("OpenPlayV2_Push");
            FrameLoop.Run(60);
            var openPlay = Assert.IsType<OpenPlayV2_Storyboard>(home.NavigationController.VisibleViewController());
            var modes = Assert.IsType<GameModeSelectVC>(openPlay.VisibleViewController());
            var off = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setMutatorState).setMutatorState;
            Assert.Equal(MG.MutatorType.NoWeapons, off.mutatorData.mutatorType);
            Assert.False(off.enabled);
            _engine.Deliver(LobbyUpdate(1, (0, 0, ClientLobbyState.InLobby)));

            // Race is picked: the lobby takes the mode, then its detail screen shows.
            var race = modes.GetComponentsInChildren<GameModeSelectCell>().Single(c => c.Label.text == "GAMEMODE.RACE");
            race.GetComponent<OverdriveButton>().onClick.Invoke();
            Assert.Equal(6u, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType.gameTypeId);
            _engine.Deliver(LobbyUpdate(6, (0, 0, ClientLobbyState.InLobby)));
            FrameLoop.Run(60);
            var detail = Assert.IsType<GameModeDetailVC>(openPlay.VisibleViewController());

            // Its mutators button lists the mutators race allows; picking one switches it on.
            var buttons = detail.GetComponentsInChildren<OverdriveButton>(true);
            buttons.Single(b => b.name == "_MutatorsButton").onClick.Invoke();
            FrameLoop.Run(30);
            var modal = Assert.IsType<MutatorModalViewController>(detail.PresentedViewController);
            var cells = modal.GetComponentsInChildren<MutatorListViewCell>();
            Assert.Equal(new[] { "mutators.balanceCars.name", "mutators.noWeapons.name" }, cells.Select(c => c.mutatorName.text));
            cells[1].cellButton.onClick.Invoke();
            var on = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setMutatorState).setMutatorState;
            Assert.Equal(MG.MutatorType.NoWeapons, on.mutatorData.mutatorType);
            Assert.True(on.enabled);
        }
    }
}
