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
        internal static FromEngineMessage LobbyUpdate(uint gameDefinitionId, params (byte slot, byte player, ClientLobbyState state)[] players)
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
        internal static FromEngineMessage NewPlayer(byte id, Cyvavio.DriveEngine.GamePlayerType type, uint commanderId)
        {
            return new FromEngineMessage { newPlayerData = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData(
                id, type, commanderId, "player" + id, "", 0, 0, "", 0, new AvatarPaperDoll()) };
        }

        /// <summary>The engine's word that a player is connected (a player counts towards a game's start once connected).</summary>
        internal static FromEngineMessage Connected(byte id)
        {
            return new FromEngineMessage { playerConnectionStateChanged = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionStateUpdate(
                id, Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionState.Connected, default(Cyvavio.DriveEngine.ExternalInterface.PlayerService.ConnectionFlags)) };
        }

        /// <summary>The handlers that GameService.OnLobbyFailedEvent holds.</summary>
        internal static System.Delegate[] LobbyFailedHandlers()
        {
            var handlers = (System.Delegate)typeof(Cyvavio.GameService).GetField("OnLobbyFailedEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ApplicationServices.GameService);
            return handlers != null ? handlers.GetInvocationList() : new System.Delegate[0];
        }

        /// <summary>The one alert up in the scene: the user taps its Quit.</summary>
        internal static void QuitTheOneAlert()
        {
            var alert = Assert.Single(Object.FindObjectsOfType<AlertView>());
            UserTap(Assert.Single(alert.GetComponentsInChildren<UnityEngine.UI.Button>(), b => b.GetComponentInChildren<UnityEngine.UI.Text>().text == Cyvavio.Core.Utilities.Localization.Get("cyvavioButton.quit")));
            FrameLoop.Run(60);
        }

        /// <summary>The storyboard's screen shown is drawn beneath its bar, its Foreground View (alerts) and its Modal Container: a
        /// device draws a canvas's objects in the order of its hierarchy.</summary>
        internal static void ScreenBeneathBarAlertsAndModals(NavigationController storyboard)
        {
            var order = storyboard.GetComponentsInChildren<Transform>(true).ToList();
            int screen = order.IndexOf(storyboard.VisibleViewController().transform);
            Assert.All(new[] { storyboard.NavigationBar.transform, storyboard.ForegroundView.transform, storyboard.transform.Find("Modal Container") },
                over => Assert.True(order.IndexOf(over) > screen, over.name + " is drawn beneath the screen"));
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
            var presenter = Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/View 1_Design")).GetComponent<ViewController>();
            var view = (PlaybackView)presenter.PresentModalViewController(Resources.Load<GameObject>("UIPrefabs/Dev/PlaybackView"));
            FrameLoop.Run(30);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestPlaybackList);

            _engine.Deliver(new FromEngineMessage { updateGamePlaybackListCallback = new PlaybackList(new[] { "race-0412", "battle-0413" }) });
            var list = view.GetComponentInChildren<ListView>();
            Assert.Equal(2, list.Count);
            var row = (PlaybackListViewCell)list.Get(1);
            Assert.Equal("battle-0413", row.PlaybackText.text);

            UserTap(row.CellButton);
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

            // The mode turns to battle: a kill scores for the killer, and ranks go by team.
            update = LobbyUpdate(1, (0, 0, ClientLobbyState.InLobby), (1, 1, ClientLobbyState.InLobby));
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

        internal static GameCompleted Finished(byte player, byte rank, uint coins)
        {
            return new GameCompleted(player, 0, 0, 0, 0, 0, rank, rank, 60, 3, 0, new uint[0], new uint[0], new ushort[0],
                new uint[0], new uint[0], new uint[0], new uint[0], new uint[0], 0, coins);
        }

        internal static FromEngineMessage WithMutators(FromEngineMessage update, params MG.MutatorType[] active)
        {
            update.gameLobbyUpdate.activeMutators = active.Select(t => new MG.MutatorData(t, new MG.MutatorConfigData[0])).ToArray();
            return update;
        }

        /// <summary>The game types the engine hands the app at its start.</summary>
        void GameTypesFromTheEngine()
        {
            GameTypesFromTheEngine(_engine, new GameDefinition(6, 2, "gameMode.race", "laps", new[] { "race.details" }, new[] { 3, 5, 10 }),
                new GameDefinition(1, 2, "gameMode.battle", "points", new[] { "battle.details" }, new[] { 10, 20 }));
        }

        /// <summary>The boot scene's theme and cache, then a local race lobby the host is ready in with a Skull, as the mode screen leaves it.</summary>
        void HostedRaceReadyWithASkull()
        {
            Cyvavio.Core.UI.Components.ThemeSystem.Create();
            new GameObject("ResourceCache").AddComponent<ResourceCache>(); // the boot scene's cache
            GameTypesFromTheEngine();
            Cyvavio.Models.Vehicle.RefreshVehicleTypes();
            _engine.Deliver(new FromEngineMessage { updateVehicleTypes = new UpdateVehicleTypes(new[] {
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(9, "skull", "Skull", "vehicle_9", "", MG.VehicleClass.Car) }) });
            _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(9, 5000, 6, 4000, 6000, 3, 1200, 0, 4) });
            _engine.Deliver(NewPlayer(0, Cyvavio.DriveEngine.GamePlayerType.Host, 0));
            var update = LobbyUpdate(6, (0, 0, ClientLobbyState.LobbyReady));
            update.gameLobbyUpdate.vehicleIds = new[] { 9UL << 32 | 1 };
            _engine.Deliver(update);
            ApplicationServices.GameConfig = GameConfig.GetGameConfigForGameMode(6); // as the mode screen sets it
        }

        [Fact]
        public void TheModeScreenTurnsOffTheLastGamesMutatorsAndTwoModesArePickedWithTheirGoalsAndAMutatorOn()
        {
            Cyvavio.Core.UI.Components.ThemeSystem.Create();
            new GameObject("ResourceCache").AddComponent<ResourceCache>(); // the boot scene's cache
            GameTypesFromTheEngine();
            _engine.Deliver(new FromEngineMessage { profileUpdatedCallback = new ProfileUpdatedCallback(1, "p-1", "Ace", 0, 40,
                new ulong[0], new ushort[0], new ushort[0], new ushort[0], 0, new PlayerSettings(), 1, new uint[0]) });
            _engine.Deliver(NewPlayer(0, Cyvavio.DriveEngine.GamePlayerType.Host, 0));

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

            // The modes of the game mode display data: race, battle, time trial, king of the hill and takeover.
            var cells = modes.GetComponentsInChildren<GameModeSelectCell>();
            Assert.Equal(new[] { "GAMEMODE.BATTLE", "GAMEMODE.KINGOFTHEHILL", "GAMEMODE.RACE", "GAMEMODE.TAKEOVER", "GAMEMODE.TIMETRIAL" }, cells.Select(c => c.Label.text).OrderBy(l => l));

            // Race is picked: the lobby takes the mode, then its detail screen shows.
            var race = cells.Single(c => c.Label.text == "GAMEMODE.RACE");
            UserTap(race.GetComponent<OverdriveButton>());
            Assert.Equal(6u, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType.gameTypeId);
            _engine.Deliver(LobbyUpdate(6, (0, 0, ClientLobbyState.InLobby)));
            FrameLoop.Run(60);
            var detail = Assert.IsType<GameModeDetailVC>(openPlay.VisibleViewController());

            // Its mutators button lists the mutators race allows; picking one switches it on.
            var buttons = detail.GetComponentsInChildren<OverdriveButton>(true);
            UserTap(buttons.Single(b => b.name == "_MutatorsButton"));
            FrameLoop.Run(30);
            var modal = Assert.IsType<MutatorModalViewController>(detail.PresentedViewController);
            var mutators = modal.GetComponentsInChildren<MutatorListViewCell>();
            Assert.Equal(new[] { "mutators.balanceCars.name", "mutators.noWeapons.name" }, mutators.Select(c => c.mutatorName.text));
            UserTap(mutators[1].cellButton);
            var on = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setMutatorState).setMutatorState;
            Assert.Equal(MG.MutatorType.NoWeapons, on.mutatorData.mutatorType);
            Assert.True(on.enabled);

            // The engine's lobby carries it on: the navigation bar shows its icon.
            _engine.Deliver(WithMutators(LobbyUpdate(6, (0, 0, ClientLobbyState.InLobby)), MG.MutatorType.NoWeapons));
            var bar = openPlay.GetComponentInChildren<OverDriveNavigationBar>(true);
            Assert.Equal(1, bar.Mutators.transform.childCount);

            // Its close, then the bar's back button goes back to the mode screen, where king of the hill is picked instead, with its highest goal.
            UserTap(modal.GetComponentsInChildren<OverdriveButton>(true).Single(b => b.name == "_closeButton")); // its close
            FrameLoop.Run(30); // its fade out holds the input blocker
            UserTap(bar.BackButton);
            FrameLoop.Run(60);
            modes = Assert.IsType<GameModeSelectVC>(openPlay.VisibleViewController());
            UserTap(modes.GetComponentsInChildren<GameModeSelectCell>().Single(c => c.Label.text == "GAMEMODE.KINGOFTHEHILL").GetComponent<OverdriveButton>());
            _engine.Deliver(LobbyUpdate(43, (0, 0, ClientLobbyState.InLobby)));
            FrameLoop.Run(60);
            detail = Assert.IsType<GameModeDetailVC>(openPlay.VisibleViewController());
            UserTap(detail.GetComponentsInChildren<OverdriveButton>(true).Single(b => b.name == "_IncreaseScoreButton"));
            var koth = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType;
            Assert.Equal(new[] { 43, 100 }, new[] { (int)koth.gameTypeId, koth.valueToReach });
        }

        [Fact]
        public void BattlesMutatorsModalLeavesOutTheMutatorBattleIgnores()
        {
            // The mutators file has battle ignore no weapons: its modal lists balance cars alone.
            TrackMapTests.TrackScanFromHome(_engine, GameType.GAME_DEFINITION_ID_BATTLE, (detail, lobby) =>
            {
                UserTap(detail.GetComponentsInChildren<OverdriveButton>(true).Single(b => b.name == "_MutatorsButton"));
                FrameLoop.Run(30);
                var modal = Assert.IsType<MutatorModalViewController>(detail.PresentedViewController);
                Assert.Equal(new[] { "mutators.balanceCars.name" }, modal.GetComponentsInChildren<MutatorListViewCell>().Select(c => c.mutatorName.text));
                UserTap(modal.GetComponentsInChildren<OverdriveButton>(true).Single(b => b.name == "_closeButton"));
                FrameLoop.Run(30);
            });
        }

        [Fact]
        public void ThePlayerScreenSeatsAPickedCommanderInTheFirstOpenSlot()
        {
            Cyvavio.Core.UI.Components.ThemeSystem.Create();
            new GameObject("ResourceCache").AddComponent<ResourceCache>(); // the boot scene's cache
            // Open play offers the campaign's commanders unlocked by stars or by the player's rank.
            GameType.RefreshGameTypes();
            _engine.Deliver(new FromEngineMessage { updateGameTypes = new UpdateGameTypes(new[] {
                new GameDefinition(6, 2, "gameMode.race", "laps", new[] { "race.details" }, new[] { 3, 5, 10 }) }) });
            CommanderType.RefreshCommanderTypes();
            _engine.Deliver(new FromEngineMessage { updateCommanderInfoCallback = new UpdateCommanderInfo(new[] { CommanderInfo(3, DrivingLicenseCategory.CAR) }) });
            CampaignData.CurrentCampaign = CampaignData.ParseJson(new JSONObject("[{\"id\":\"m1\",\"opponent\":\"crashbot\",\"game_type\":\"race\"," +
                "\"cutscene\":\"\",\"mission_select_scroll_pos\":0,\"game_limit\":3,\"require_for_unlock\":[]}]"), new JSONObject("[]"));
            // The engine names crashbot commander 3.
            CampaignData.CurrentCampaign.GetAllMissions()[0].Commander = CommanderType.GetCommanderType(3);
            try
            {
                _engine.Deliver(NewPlayer(0, Cyvavio.DriveEngine.GamePlayerType.Host, 0));
                _engine.Deliver(LobbyUpdate(6, (0, 0, ClientLobbyState.InLobby)));
                var hostLobby = PrefabLoader.Instance.InstantiatePrefab("OpenPlayHostLobby_Storyboard_OD").GetComponent<OpenPlayHostLobby_Storyboard>();
                FrameLoop.Run(30);
                var screen = Assert.IsType<PlayerSelect_ViewController>(hostLobby.VisibleViewController());
                var commanders = (ListView)typeof(PlayerSelect_ViewController).GetField("_AvailableCommanderListView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
                var cell = Assert.Single(commanders.GetComponentsInChildren<PlayerSelectAvailablePlayerListViewCell>());

                UserTap(cell.CellButton);
                var seat = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI;
                Assert.Equal(3u, seat.commanderId);
                Assert.Equal(1, seat.slotId);
                Assert.Equal(Cyvavio.DriveEngine.GamePlayerType.Ai, seat.playerType);

                // Once the engine seats it, it leaves the list of commanders to pick.
                _engine.Deliver(NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, 3));
                _engine.Deliver(LobbyUpdate(6, (0, 0, ClientLobbyState.InLobby), (1, 1, ClientLobbyState.InLobby)));
                FrameLoop.Run(30);
                Assert.Empty(commanders.GetComponentsInChildren<PlayerSelectAvailablePlayerListViewCell>());
            }
            finally
            {
                GameType.GetGameTypes().Clear();
                CommanderType.GetCommanderTypes().Clear();
                CampaignData.CurrentCampaign = null;
            }
        }

        // Home's Join a Friend, from the boot: the wait's one back returns to Home; joined, the back asks first, and
        // the confirm leaves for Home, or else the guest moves on when the host picks the game, plays it and its rematch,
        // during which the host drops.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AGuestWaitsForAHostThenJoinsItsLobbyAndMovesOnWhenTheHostPicksTheGameAndTheHostDroppingDuringItsRematchGivesOneAlert(bool leave)
        {
            var home = BootPlayerToHome();
            var nav = home.NavigationController;
            System.Func<OverdriveButton> join = () => (OverdriveButton)typeof(Home_ViewController).GetField("_JoinAFriendButton", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(Assert.IsType<Home_ViewController>(nav.VisibleViewController())); // Home is made anew on each return
            System.Func<OverdriveButton> back = () => Assert.Single(Object.FindObjectsOfType<NavigationBar>(), b => b.BackButton != null && b.BackButton.gameObject.activeInHierarchy).BackButton;
            UserTap(join());
            FrameLoop.Run(90);
            Assert.IsType<ClientWait_ViewController>(Assert.IsType<Client_Storyboard>(nav.VisibleViewController()).VisibleViewController());
            UserTap(back());
            FrameLoop.Run(60);
            Assert.IsType<Home_ViewController>(nav.VisibleViewController());

            int before = _engine.AllSent.Count();
            UserTap(join());
            FrameLoop.Run(90);
            var client = Assert.IsType<Client_Storyboard>(nav.VisibleViewController());
            var wait = Assert.IsType<ClientWait_ViewController>(client.VisibleViewController());
            // No lobby after a second: the guest's game is made anew and waits before the lobby.
            Assert.Contains(_engine.AllSent.Skip(before), m => m.GetTag() == ToEngineMessage.Tag.createClientGame);
            Assert.Equal(ClientLobbyState.PreLobby, _engine.AllSent.Skip(before).Last(m => m.GetTag() == ToEngineMessage.Tag.setClientState).setClientState.clientState);

            // A host takes this device in as player 1 (again once a game is over, the guest's game made anew); while the host
            // picks players the guest says it is in the lobby.
            FromEngineMessage lobby = null;
            void TakenIn()
            {
                _engine.Deliver(new FromEngineMessage { clientIdUpdated = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerId(1) });
                _engine.Deliver(NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Remote, 0));
                _engine.Deliver(NewPlayer(0, Cyvavio.DriveEngine.GamePlayerType.Host, 0));
                _engine.Deliver(new FromEngineMessage { playerConnectionStateChanged = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionStateUpdate(
                    1, Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionState.Connected, default(Cyvavio.DriveEngine.ExternalInterface.PlayerService.ConnectionFlags)) });
                lobby = LobbyUpdate(6, (0, 0, ClientLobbyState.LobbyReady), (1, 1, ClientLobbyState.PreLobby));
                lobby.gameLobbyUpdate.isLocal = false;
                lobby.gameLobbyUpdate.hostState = HostPreGameLobbyState.PlayerSelection;
                _engine.Deliver(lobby);
                Assert.Equal(ClientLobbyState.InLobby, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.setClientState).setClientState.clientState);
            }
            TakenIn();
            Assert.EndsWith("player0", ((UnityEngine.UI.Text)typeof(ClientWait_ViewController).GetField("_HostName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wait)).text);

            if (leave)
            {
                // Joined, the back asks first; its confirm leaves for Home.
                UserTap(back());
                FrameLoop.Run(60);
                var alert = Assert.Single(wait.GetComponentsInChildren<AlertView>());
                Assert.Same(wait, client.VisibleViewController());
                UserTap(Assert.Single(alert.GetComponentsInChildren<UnityEngine.UI.Button>(), b => b.GetComponentInChildren<UnityEngine.UI.Text>().text == "cyvavioButton.confirm"));
                FrameLoop.Run(60);
                Assert.IsType<Home_ViewController>(nav.VisibleViewController());
                return;
            }

            // The host moves on to the game: so does the guest, whose match setup tells the engine it is ready; the host starts
            // it: the guest's gamepad.
            sb_BaseGamepad_View Play()
            {
                lobby = LobbyUpdate(6, (0, 0, ClientLobbyState.LobbyReady), (1, 1, ClientLobbyState.InLobby));
                lobby.gameLobbyUpdate.isLocal = false;
                lobby.gameLobbyUpdate.hostState = HostPreGameLobbyState.GameSelection;
                _engine.Deliver(lobby);
                FrameLoop.Run(60);
                var game = Assert.IsType<GameV2_Storyboard>(client.VisibleViewController());
                Assert.IsType<MatchSetup_ViewController>(game.VisibleViewController());
                Assert.Equal(ClientLobbyState.LobbyReady, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.setClientState).setClientState.clientState);
                lobby.gameLobbyUpdate.hostState = HostPreGameLobbyState.GameReady;
                lobby.gameLobbyUpdate.vehicleIds = new[] { 9UL << 32 | 1, 8UL << 32 | 2 };
                _engine.Deliver(lobby);
                FrameLoop.Run(60);
                Assert.IsType<TrackScan_VC>(game.VisibleViewController());
                _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
                FrameLoop.Run(60);
                return Assert.IsType<sb_Gamepad_ViewController>(game.VisibleViewController()).GetComponentInChildren<sb_BaseGamepad_View>();
            }
            Play();

            // The game ends on the results, whose Continue waits for the host again. The host picks its rematch and drops
            // during that game: the live gamepad alone hears it (the first one heard that it was left), one alert, whose Quit
            // goes Home.
            _engine.Deliver(new FromEngineMessage { gameCompleted = Finished(0, 0, 25) });
            _engine.Deliver(new FromEngineMessage { gameCompleted = Finished(1, 1, 10) });
            _engine.Deliver(new FromEngineMessage { gameEndStateUpdated = new GameEndStateUpdated(GameEndState.GameEndStateNormal) });
            FrameLoop.Run(60);
            var results = Assert.IsType<OpenPlay_GameResults_Storyboard>(client.VisibleViewController());
            UserTap(Assert.IsType<ResultVersus_ViewController>(results.VisibleViewController()).GetComponentInChildren<UnityEngine.UI.Button>()); // Continue
            Assert.True(FrameLoop.RunUntil(() => results.VisibleViewController() is Results_ViewController, 900)); // after the medals
            FrameLoop.Run(30); // its transition ends
            // Share shows the coming-soon screen, whose bar's back returns to the results.
            UserTap((UnityEngine.UI.Button)typeof(Results_ViewController).GetField("ShareButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(results.VisibleViewController()));
            FrameLoop.Run(60);
            Assert.IsType<ComingSoon_VC_OD>(results.VisibleViewController());
            UserTap(results.NavigationBar.BackButton);
            FrameLoop.Run(60);
            UserTap(Assert.IsType<Results_ViewController>(results.VisibleViewController()).transform.Find("_ButtonsContainer/_ContinueButton").GetComponent<UnityEngine.UI.Button>());
            FrameLoop.Run(60);
            Assert.IsType<ClientWait_ViewController>(client.VisibleViewController());
            TakenIn();
            Assert.Same(Play(), Assert.Single(LobbyFailedHandlers()).Target);
            lobby.gameLobbyUpdate.gameLobbyState = GameLobbyState.Failed;
            lobby.gameLobbyUpdate.failedReason = GameLobbyFailedReason.HostDisconnected;
            int sent = _engine.AllSent.Count();
            _engine.Deliver(lobby);
            FrameLoop.Run(30);
            Assert.Single(_engine.AllSent.Skip(sent), m => m.GetTag() == ToEngineMessage.Tag.clearAllLobbies);
            QuitTheOneAlert();
            Assert.IsType<Home_ViewController>(nav.VisibleViewController());
        }

        [Fact]
        public void TheGamepadShowsTheCountdownUntilTheEngineHasEveryoneReadyThenCountsIn()
        {
            HostedRaceReadyWithASkull();

            // The game storyboard's gamepad puts up the countdown and tells the engine this pad is ready.
            var game = PrefabLoader.Instance.InstantiatePrefab("GameV2_Storyboard_OD").GetComponent<GameV2_Storyboard>();
            game.SetAlternativeInitalNode("GamePad");
            FrameLoop.Run(30);
            var countdown = Object.FindObjectsOfType<sb_Countdown_ViewController>().Single();
            var text = (UnityEngine.UI.Text)typeof(sb_Countdown_ViewController).GetField("CountDownText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(countdown);
            Assert.Equal("countdownScreen.waitingForPlayers", text.text);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.lobbySyncPlayerReady);

            // Everyone ready: once the announcer has called the start the count-in runs, the countdown goes and the game starts.
            _engine.Deliver(new FromEngineMessage { lobbySyncAllPlayersReady = new LobbySyncAllPlayersReady(LobbySyncType.WaitForGamepadBeforeCountdown) });
            Assert.Equal("countdownScreen.getReady", text.text);
            var announcement = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.publicAddressEmotion).publicAddressEmotion;
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.userResponded);
            _engine.Deliver(new FromEngineMessage { emotionServiceCompleteResponse = new Cyvavio.DriveEngine.EmotionService.EmotionServiceCompleteResponse(
                announcement.callbackId, Cyvavio.DriveEngine.EmotionService.CallbackStatusType.SuccessfulPlay) });
            FrameLoop.Run(600);
            Assert.True(countdown == null);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.userResponded);
        }

        [Fact]
        public void AHostedGamesEndOpensTheOpenPlayResults()
        {
            HostedRaceReadyWithASkull();

            // The open play storyboard's mode detail pushes the hosted game, opened on its gamepad.
            var openPlay = PrefabLoader.Instance.InstantiatePrefab("OpenPlayV2_Storyboard_OD").GetComponent<OpenPlayV2_Storyboard>();
            openPlay.SetAlternativeInitalNode("GameModeDetail");
            FrameLoop.Run(30);
            openPlay.OnNavigationSegue += segue => (segue.DestinationViewController as GameV2_Storyboard)?.SetAlternativeInitalNode("GamePad");
            openPlay.VisibleViewController().PerformSegueWithIdentifier("Push");
            FrameLoop.Run(30);
            var game = Assert.IsType<GameV2_Storyboard>(openPlay.VisibleViewController());
            Assert.NotNull(game.VisibleViewController().GetComponentInChildren<sb_BaseGamepad_View>());

            // The engine ends the game: the player's result, then the normal end.
            _engine.Deliver(new FromEngineMessage { gameCompleted = Finished(0, 0, 25) });
            _engine.Deliver(new FromEngineMessage { gameEndStateUpdated = new GameEndStateUpdated(GameEndState.GameEndStateNormal) });
            FrameLoop.Run(60);
            Assert.IsType<OpenPlay_GameResults_Storyboard>(openPlay.VisibleViewController());
        }

        [Fact]
        public void TheResultsOpenOnTheLocalPlayersPlaceAgainstTheOpponents()
        {
            Cyvavio.Core.UI.Components.ThemeSystem.Create();
            new GameObject("ResourceCache").AddComponent<ResourceCache>(); // the boot scene's cache
            GameTypesFromTheEngine();
            CommanderType.RefreshCommanderTypes();
            _engine.Deliver(new FromEngineMessage { updateCommanderInfoCallback = new UpdateCommanderInfo(new[] { CommanderInfo(3, DrivingLicenseCategory.CAR) }) });
            Cyvavio.Models.Vehicle.RefreshVehicleTypes();
            _engine.Deliver(new FromEngineMessage { updateVehicleTypes = new UpdateVehicleTypes(new[] {
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(8, "groundshock", "Groundshock", "vehicle_8", "", default(MG.VehicleClass)),
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(9, "skull", "Skull", "vehicle_9", "", default(MG.VehicleClass)) }) });
            _engine.Deliver(NewPlayer(0, Cyvavio.DriveEngine.GamePlayerType.Host, 0));
            _engine.Deliver(NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, 3));
            var update = LobbyUpdate(6, (0, 0, ClientLobbyState.InLobby), (1, 1, ClientLobbyState.InLobby));
            update.gameLobbyUpdate.vehicleIds = new[] { 9UL << 32 | 1, 8UL << 32 | 2 };
            _engine.Deliver(update);
            // The commander won; the local player came second.
            _engine.Deliver(new FromEngineMessage { gameCompleted = Finished(1, 0, 40) });
            _engine.Deliver(new FromEngineMessage { gameCompleted = Finished(0, 1, 25) });

            // The open play results storyboard opens on the versus screen.
            var results = PrefabLoader.Instance.InstantiatePrefab("OpenPlayGameResults_Storyboard_OD").GetComponent<OpenPlay_GameResults_Storyboard>();
            FrameLoop.Run(30);
            var versus = Assert.IsType<ResultVersus_ViewController>(results.VisibleViewController());
            var fields = typeof(ResultVersus_ViewController);
            var rank = (UnityEngine.UI.Text)fields.GetField("_PlayerRankText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(versus);
            var winner = (UnityEngine.UI.Text)fields.GetField("_PlayerWinnerText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(versus);
            Assert.Equal("2nd gamepad.scoreCircle.place", rank.text);
            Assert.False(winner.gameObject.activeSelf);
            var opponent = (Cyvavio.UI.GamePlayerAvatarController)fields.GetField("_OpponentOneAvatarController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(versus);
            var second = (Cyvavio.UI.GamePlayerAvatarController)fields.GetField("_OpponentTwoAvatarController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(versus);
            Assert.True(opponent.Avatar.gameObject.activeSelf);
            Assert.False(second.Avatar.gameObject.activeSelf);
        }

        [Fact]
        public void TheResultsScreenListsThePlacesAndTheCarsNewLevelFromWhereItStarted()
        {
            Cyvavio.Core.UI.Components.ThemeSystem.Create();
            new GameObject("ResourceCache").AddComponent<ResourceCache>(); // the boot scene's cache
            GameTypesFromTheEngine();
            Cyvavio.Models.Vehicle.RefreshVehicleTypes();
            _engine.Deliver(new FromEngineMessage { updateVehicleTypes = new UpdateVehicleTypes(new[] {
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(8, "groundshock", "Groundshock", "vehicle_8", "", default(MG.VehicleClass)),
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(9, "skull", "Skull", "vehicle_9", "", default(MG.VehicleClass)) }) });
            _engine.Deliver(new FromEngineMessage { profileUpdatedCallback = new ProfileUpdatedCallback(1, "p-1", "Ace", 0, 40,
                new ulong[0], new ushort[0], new ushort[0], new ushort[0], 0, new PlayerSettings(), 1, new uint[0]) });
            _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(9, 5000, 6, 4000, 6000, 3, 1200, 0, 4) });
            _engine.Deliver(NewPlayer(0, Cyvavio.DriveEngine.GamePlayerType.Host, 0));
            _engine.Deliver(NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Remote, 0));
            var update = LobbyUpdate(6, (0, 0, ClientLobbyState.InLobby), (1, 1, ClientLobbyState.InLobby));
            update.gameLobbyUpdate.vehicleIds = new[] { 9UL << 32 | 1, 8UL << 32 | 2 };
            _engine.Deliver(update);
            ApplicationServices.GameConfig = GameConfig.GetGameConfigForGameMode(6); // as the mode screen sets it
            SceneDirector.Instance.Context.prevProfData = new PreResultsProfileValues(); // as the gamepad takes it at the start

            // The local player wins and its car goes up a level.
            _engine.Deliver(new FromEngineMessage { gameCompleted = Finished(0, 0, 40) });
            _engine.Deliver(new FromEngineMessage { gameCompleted = Finished(1, 1, 25) });
            _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(9, 6200, 7, 6000, 8000, 3, 2400, 0, 5) });

            // The results storyboard at its results node.
            var results = PrefabLoader.Instance.InstantiatePrefab("OpenPlayGameResults_Storyboard_OD").GetComponent<OpenPlay_GameResults_Storyboard>();
            results.SetAlternativeInitalNode("ResultNodeKey");
            FrameLoop.Run(30);
            var screen = Assert.IsType<Results_ViewController>(results.VisibleViewController());
            var rows = screen.GetComponentsInChildren<ResultsPlayerSlotCell>();
            Assert.Equal(new[] { "1st gamepad.scoreCircle.place", "2nd gamepad.scoreCircle.place" },
                rows.Select(r => ((UnityEngine.UI.Text)typeof(ResultsPlayerSlotCell).GetField("_PlayerRankText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(r)).text));
            var progression = screen.GetComponentInChildren<ProgressionOverlayView>();
            Assert.Equal("7", progression.VehicleLevelView.LevelText.text);
            Assert.Equal("40", ((UnityEngine.UI.Text)typeof(ProgressionOverlayView).GetField("_PointsText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(progression)).text);
        }
    }

    /// <summary>
    /// The second navigation system from the player's boot on a clean machine, dev features on, through Home's dev
    /// row LoadNewStoryboardSystem: its screens tapped as a user, the engine's replies handed in after the app asked.
    /// </summary>
    public abstract class SecondSystemTest : CampaignHomeTest, System.IDisposable
    {
        readonly System.Globalization.CultureInfo _culture = System.Globalization.CultureInfo.CurrentUICulture;
        protected NavigationController _nav;

        protected sb_Home_ViewController SecondSystemHome()
        {
            System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("en-US"); // a country the promos name
            var home = SecondSystemsHomeOnACleanMachine();
            _nav = home.NavigationController;
            return home;
        }

        public new void Dispose()
        {
            System.Globalization.CultureInfo.CurrentUICulture = _culture;
            StandInSetDevFeaturesEnabled(0);
            base.Dispose();
        }

        protected T Shown<T>() { return Assert.IsType<T>(_nav.NavigationView.ViewController); }

        protected static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        protected static UnityEngine.UI.Button Part(Component owner, string name)
        {
            return owner.GetComponentsInChildren<Transform>(true).First(t => t.name == name).GetComponent<UnityEngine.UI.Button>();
        }

        protected static void Tap(UnityEngine.UI.Button button) { UserTap(button); FrameLoop.Run(60); }

        // The second system's bar's back button.
        protected void Back() { Tap(Field<OverdriveButton>(_nav.ForegroundView.GetSubview("navbar"), "_BackButton")); }

        protected void EngineToggles(params (string name, bool on)[] toggles)
        {
            _engine.Deliver(new FromEngineMessage { featureToggles = new FeatureToggles(toggles.Select(t => new FeatureToggle(t.name, t.on)).ToArray()) });
        }

        // Home's OPENPLAY promo, shown once the engine's quest rules (none of its own) come in after Home asked; where the
        // user first stays on Home, its carousel as Home's (the same view).
        protected void OpenPlayPromo(sb_Home_ViewController home, bool staysOnHome = false)
        {
            Assert.Contains(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.requestQuestRules);
            _engine.Deliver(new FromEngineMessage { questRulesUpdated = new QuestRulesUpdated(new QuestRule[0]) });
            if (staysOnHome) DownloadedContentTests.CarouselListsTheLogoAndCellsOnceAndScrollsPastItsFirstInterval(home, _engine, "promo-garage", "promo-tracks", "promo-openplay");
            Tap(home.GetComponentsInChildren<HomeCarouselViewCell>().Single(c => c.RuleId == "promo-openplay").CellButton);
        }

        // The engine's lobby of that game type hosted by the player, once the app asked for its game.
        protected void HostedLobby(ToEngineMessage.Tag asked, uint gameType)
        {
            Assert.Contains(_engine.AllSent, m => m.GetTag() == asked);
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            _engine.Deliver(PlayTests.NewPlayer(me, Cyvavio.DriveEngine.GamePlayerType.Host, 0));
            _engine.Deliver(PlayTests.LobbyUpdate(gameType, (0, me, ClientLobbyState.InLobby)));
            FrameLoop.Run(60);
        }

        protected const ulong Truck = 15UL << 32 | 3;

        // Match setup's host's vehicle button: its picker, while the phone hears these cars off their chargers.
        protected sb_VehicleSelect_View HostsCarPicker(sb_MatchSetup_ViewController setup, params ulong[] heard)
        {
            Tap(Field<OverdriveButton>(setup.GetComponentsInChildren<MatchSetupSlotView>().Single(v => v.SlotId == 0), "_VehicleButton"));
            foreach (ulong car in heard) AccountTests.Heard(car, 3387, Cyvavio.BatteryState.Charging, -40);
            FrameLoop.Run(30);
            return Assert.IsType<sb_VehicleSelect_View>(_nav.ForegroundView.GetSubview("vehicleselect"));
        }

        // The picker's list that button shows (or, with none, the one it opens on): the select button of its one car that
        // can be picked.
        protected static OverdriveButton Pickable(sb_VehicleSelect_View cars, string listButton = null)
        {
            if (listButton != null) Tap(Field<OverdriveButton>(cars, listButton));
            return cars.GetComponentsInChildren<SlotVehicleCell>().Single(c => c.SelectButtonText.text == "slotVehicleSelect.select").SelectButton;
        }

        // With the engine's content unlock off and truck training not done, the picker's truck picked: the trucks-locked
        // alert, drawn over all, and no car asked for.
        protected AlertView TrucksLocked(sb_VehicleSelect_View cars)
        {
            int asked = _engine.AllSent.Count();
            UserTap(Pickable(cars, "_TrucksButton"));
            FrameLoop.Run(30);
            var alert = Assert.IsType<AlertView>(_nav.ForegroundView.GetSubview("truckslocked"));
            Assert.Equal(alert.transform.parent.childCount - 1, alert.transform.GetSiblingIndex());
            Assert.DoesNotContain(_engine.AllSent.Skip(asked), m => m.GetTag() == ToEngineMessage.Tag.vehicleSelectRequest);
            return alert;
        }

        // With the engine's content unlock off (and the toggles given), the OPENPLAY promo opens open play's mode grid
        // over sb_PlayMode, which the bar's back goes to.
        protected sb_PlayMode_ViewController SbPlayMode(params (string, bool)[] toggles)
        {
            var home = SecondSystemHome();
            EngineToggles(toggles.Concat(new[] { ("Content_Unlock", false) }).ToArray());
            OpenPlayPromo(home);
            Shown<sb_GameMode_ViewController>();
            Back();
            return Shown<sb_PlayMode_ViewController>();
        }
    }

    public class SecondSystemPlayTests : SecondSystemTest
    {
        [Fact]
        public void OpenPlayFromThePromoAndThePlayModesListsTheModesWithBattleLockedAndARaceReachesMatchSetupWhoseBladeSetsItsGoal()
        {
            var home = SecondSystemHome();
            OpenPlayPromo(home, staysOnHome: true);
            HostedLobby(ToEngineMessage.Tag.createHostGame, 6);
            Shown<imf_GameMode_ViewController>();
            Back();
            Tap(Part(Shown<imf_PlayMode_ViewController>().GetComponentsInChildren<imf_PlayModeListViewCell>()[1], "_Button")); // open play
            var modes = Shown<imf_GameMode_ViewController>().GetComponentsInChildren<imf_GameModeListViewCell>();
            Assert.Equal(new[] { "Race", "Time Trial", "King of the Hill", "Takeover", "Battle" }, modes.Select(m => Field<OverdriveText>(m, "_Title").text));

            // Battle waits for the campaign's crashbot to be beaten.
            Tap(Part(modes[4], "_Button"));
            Assert.IsType<ContentLockedView>(_nav.ForegroundView.GetSubview("locked_content"));

            // Race, on a lobby of its own (the back to the play modes dropped the promo's): match setup, whose bar's blade
            // opens the mode's detail; its goal goes to the lobby.
            Tap(Part(modes[0], "_Button"));
            HostedLobby(ToEngineMessage.Tag.createHostGame, 6);
            Shown<sb_MatchSetup_ViewController>();
            Tap(_nav.ForegroundView.GetSubview("navbar").GetComponentInChildren<BladeView>().ConfigureButton);
            var detail = Assert.IsType<sb_GameModeDetail_Modal>(_nav.ModalView.ViewController);
            Tap(Part(detail.GetComponentsInChildren<GameModeDetailPoints_ListViewCell>()[1], "_Button"));
            Tap(Part(detail, "_SelectButton"));
            var goal = _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType;
            Assert.Equal(new[] { 6, 5 }, new[] { (int)goal.gameTypeId, goal.valueToReach });
            Assert.Equal("", _nav.Modal);
        }

        // Open play from the promo, its host lobby made, and the bar's back twice to Home: Home drops that lobby, so
        // Join makes a guest's game which the host found takes in, and the TOURNAMENT promo makes its tournament game.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AfterOpenPlayFromThePromoAndBackHomeJoinJoinsAHostAndTheTournamentPromoMakesItsGame(bool tournament)
        {
            var home = SecondSystemHome();
            OpenPlayPromo(home);
            HostedLobby(ToEngineMessage.Tag.createHostGame, 6);
            Shown<imf_GameMode_ViewController>();
            Back();
            Back();
            home = Shown<sb_Home_ViewController>();
            int before = _engine.AllSent.Count();
            if (tournament)
            {
                _engine.Deliver(new FromEngineMessage { questRulesUpdated = new QuestRulesUpdated(new[] {
                    new QuestRule("promo-tournament", false, "home.promo.tournament.title", "", "", "HomeNoticeTitleCaptionView", "tournament") }) });
                Tap(home.GetComponentsInChildren<HomeCarouselViewCell>().Single(c => c.RuleId == "promo-tournament").CellButton);
                Assert.Contains(_engine.AllSent.Skip(before), m => m.GetTag() == ToEngineMessage.Tag.setGameLobbyType && m.setGameLobbyType.lobbyType == GameLobbyType.Tournament);
                return;
            }
            Tap(Part(home, "_JoinButton"));
            Tap(Part(Shown<sb_JoinHost_ViewController>(), "_JoinButton"));
            FrameLoop.Run(60);
            Shown<sb_Client_ViewController>();
            Assert.Contains(_engine.AllSent.Skip(before), m => m.GetTag() == ToEngineMessage.Tag.createClientGame);

            // A host takes this device in as player 1: while the host picks players the guest says it is in the lobby.
            _engine.Deliver(new FromEngineMessage { clientIdUpdated = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerId(1) });
            _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Remote, 0));
            _engine.Deliver(PlayTests.NewPlayer(0, Cyvavio.DriveEngine.GamePlayerType.Host, 0));
            _engine.Deliver(PlayTests.Connected(1));
            var lobby = PlayTests.LobbyUpdate(6, (0, 0, ClientLobbyState.LobbyReady), (1, 1, ClientLobbyState.PreLobby));
            lobby.gameLobbyUpdate.isLocal = false;
            lobby.gameLobbyUpdate.hostState = HostPreGameLobbyState.PlayerSelection;
            _engine.Deliver(lobby);
            Assert.Equal(ClientLobbyState.InLobby, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.setClientState).setClientState.clientState);
        }

        [Fact]
        public void WithContentUnlockOffOpenPlayFromThePromoAndSbPlayModeOpensARacesDetailWithItsMutatorsAndReachesMatchSetupWhoseTrucksLockedAlertsOkGoesBackToTheModesAndBackTheTournamentMakesALobbyOfItsOwn()
        {
            Tap(Part(SbPlayMode(), "_OpenPlayButton"));
            var modes = Shown<sb_GameMode_ViewController>().GetComponentsInChildren<GameModeSelectCell>();
            Assert.Equal(new[] { "BATTLE", "TIME TRIAL", "RACE", "KING OF THE HILL", "TAKEOVER" }, modes.Select(c => c.Label.text));
            Tap(modes[2].GetComponent<OverdriveButton>());
            HostedLobby(ToEngineMessage.Tag.createHostGame, 6);
            var detail = Shown<sb_GameModeDetail_ViewController>();

            // Its mutators: the ones race allows; one picked goes on in the engine's lobby.
            Tap(Part(detail, "_MutatorsButton"));
            var mutators = Assert.IsType<sb_Mutator_View>(_nav.ModalView.ViewController);
            var cells = mutators.GetComponentsInChildren<MutatorListViewCell>();
            Assert.Equal(new[] { "mutators.balanceCars.name", "mutators.noWeapons.name" }, cells.Select(c => c.mutatorName.text));
            UserTap(cells[1].cellButton);
            var on = _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.setMutatorState).setMutatorState;
            Assert.Equal(MG.MutatorType.NoWeapons, on.mutatorData.mutatorType);
            Assert.True(on.enabled);
            Tap(Part(mutators, "_closeButton"));
            Tap(Part(detail, "_SelectButton"));
            // The engine's lobby carries it on: match setup's bar shows its icon on the blade.
            _engine.Deliver(PlayTests.WithMutators(PlayTests.LobbyUpdate(6, (0, ApplicationServices.PlayerService.MyPlayerId, ClientLobbyState.InLobby)), MG.MutatorType.NoWeapons));
            FrameLoop.Run(30);
            var strip = Assert.IsType<sb_NavBar>(_nav.ForegroundView.GetSubview("navbar")).Mutators;
            Assert.True(strip.activeSelf);
            Assert.Equal(1, strip.transform.childCount);

            // A truck picked (truck training not done): the trucks-locked alert, whose OK goes back to the mode grid.
            Tap(Part(TrucksLocked(HostsCarPicker(Shown<sb_MatchSetup_ViewController>(), Truck)), "_OKButton"));
            Shown<sb_GameMode_ViewController>();

            // The bar's back to the play modes drops the race's lobby: the tournament makes a game of its own, not taking
            // the request's shortcut onto the race's game with its mutator.
            Back();
            int before = _engine.AllSent.Count();
            Tap(Part(Shown<sb_PlayMode_ViewController>(), "_TournamentButton"));
            Assert.Contains(_engine.AllSent.Skip(before), m => m.GetTag() == ToEngineMessage.Tag.createHostGame);
            HostedLobby(ToEngineMessage.Tag.createHostGame, 6);
            Shown<sb_Campaign_ViewController>();
        }
        // Parade Mode from Home's dev row (its dialog's laps called): match setup, whose bar's configure opens the parade
        // modal, whose close sends its config; so again on the match setup made anew after Create and the scan's back.
        [Fact]
        public void HomesDevRowParadeModeReachesMatchSetupWhoseConfigureOpensTheParadeModalAlsoAfterCreateAndTheScansBack()
        {
            SecondSystemHome();
            var dev = SceneDirector.Instance.Context.NewGuyDev;
            UserTap(DevRow(dev, "Parade Mode"));
            UserTap(Field<UnityEngine.UI.Button>(dev, "_CallFunction"));
            HostedLobby(ToEngineMessage.Tag.createHostGame, 6);
            HostedLobby(ToEngineMessage.Tag.selectGameType, 13);
            Assert.Equal(100, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType.valueToReach);
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            FromEngineMessage Lobby(ulong car)
            {
                var update = PlayTests.LobbyUpdate(13, (0, me, ClientLobbyState.LobbyReady));
                update.gameLobbyUpdate.valueToReach = 100;
                update.gameLobbyUpdate.vehicleIds = new[] { car };
                update.gameLobbyUpdate.connectionStates = new[] { car != 0 ? VehicleConnectionState.Connected : VehicleConnectionState.Disconnected };
                return update;
            }
            _engine.Deliver(Lobby(0));
            FrameLoop.Run(60);
            var setup = Shown<sb_MatchSetup_ViewController>();
            // Its cell shows the file's value and a typed one, which its close sends.
            void ConfigureOpensTheParadeModalWhoseCloseSendsItsConfig()
            {
                Tap(_nav.ForegroundView.GetSubview("navbar").GetComponentInChildren<BladeView>().ConfigureButton);
                var parade = Assert.IsType<sb_ParadeModalView>(_nav.ModalView.ViewController);
                var lane = parade.GetComponentsInChildren<ParadeListViewCell>().Single(c => c.settingId == "lanePrimary").settingInput;
                Assert.Equal("0", lane.textComponent.text);
                lane.text = "1.5";
                Assert.Equal("1.5", lane.textComponent.text);
                int before = _engine.AllSent.Count();
                Tap(Part(parade, "_closeButton"));
                Assert.Equal(1.5f, _engine.AllSent.Skip(before).Last(m => m.GetTag() == ToEngineMessage.Tag.paradeConfig).paradeConfig.lanePrimary);
                Assert.Equal("", _nav.Modal);
            }
            ConfigureOpensTheParadeModalWhoseCloseSendsItsConfig();

            // The host's car picked and connected, Create: the scan, whose bar's back goes to a match setup made anew.
            ulong groundshock = 8UL << 32 | 1;
            UserTap(Pickable(HostsCarPicker(setup, groundshock)));
            Assert.Equal(groundshock, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.vehicleSelectRequest).vehicleSelectRequest.vehicleIds.Single());
            _engine.Deliver(PlayTests.Connected(me));
            _engine.Deliver(Lobby(groundshock));
            FrameLoop.Run(30);
            Tap(Part(setup, "_CreateGameButton"));
            Shown<sb_TrackScan_ViewController>();
            Back();
            Assert.NotSame(setup, Shown<sb_MatchSetup_ViewController>());
            ConfigureOpensTheParadeModalWhoseCloseSendsItsConfig();
        }

        [Fact]
        public void OpenPlaysTimeTrialSeatsACommanderAndACarWithMatchSetupsPickersWhoseScanCancelsBackToItsStartAndItsGameShowsTheWaitThenTheLiningUp()
        {
            Tap(Part(SecondSystemHome(), "_HostButton"));
            Tap(Part(Shown<imf_PlayMode_ViewController>().GetComponentsInChildren<imf_PlayModeListViewCell>()[1], "_Button")); // open play
            Tap(Part(Shown<imf_GameMode_ViewController>().GetComponentsInChildren<imf_GameModeListViewCell>()[1], "_Button")); // time trial
            HostedLobby(ToEngineMessage.Tag.createHostGame, 6);
            HostedLobby(ToEngineMessage.Tag.selectGameType, 38);
            var setup = Shown<sb_MatchSetup_ViewController>();
            MatchSetupSlotView SlotView(byte slot) { return setup.GetComponentsInChildren<MatchSetupSlotView>().Single(v => v.SlotId == slot); }

            // The empty slot's player button: time trial's picker offers the start data's commanders, cam locked.
            Tap(Field<OverdriveButton>(SlotView(Cyvavio.MatchService.Slot.InvalidID), "_PlayerButton"));
            var cells = Assert.IsType<sb_PlayerSelect_View>(_nav.ForegroundView.GetSubview("playerselect")).GetComponentsInChildren<SlotPlayerCell>();
            Assert.Equal(new[] { "crashbot", "cam" }, cells.Select(c => c.PlayerNameText.text));
            Assert.Equal(new[] { false, true }, cells.Select(c => c.LockedImage.activeSelf));
            UserTap(cells[0].SelectButton);
            Assert.Equal(1u, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI).setSlotAI.commanderId);
            // The engine seats crashbot: the picker closes.
            byte me = ApplicationServices.PlayerService.MyPlayerId;
            ulong groundshock = 8UL << 32 | 1, skull = 9UL << 32 | 2;
            FromEngineMessage Lobby(ulong hostsCar, ulong crashbotsCar)
            {
                var update = PlayTests.LobbyUpdate(38, (0, me, ClientLobbyState.LobbyReady), (1, 1, ClientLobbyState.LobbyReady));
                update.gameLobbyUpdate.vehicleIds = new[] { hostsCar, crashbotsCar };
                update.gameLobbyUpdate.connectionStates = update.gameLobbyUpdate.vehicleIds.Select(c => c != 0 ? Cyvavio.DriveEngine.VehicleConnectionState.Connected : Cyvavio.DriveEngine.VehicleConnectionState.Disconnected).ToArray();
                return update;
            }
            _engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, 1));
            _engine.Deliver(PlayTests.Connected(1));
            _engine.Deliver(Lobby(0, 0));
            FrameLoop.Run(30);
            Assert.Null(_nav.ForegroundView.GetSubview("playerselect"));

            // The host's vehicle button: the picker lists the car the phone hears; picked, it is connected in the host's slot.
            UserTap(Pickable(HostsCarPicker(setup, groundshock))); // the one the phone hears
            var car = _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.vehicleSelectRequest).vehicleSelectRequest;
            Assert.Equal(new[] { 0UL, groundshock }, new[] { car.slotId, car.vehicleIds.Single() });
            FrameLoop.Run(30);
            Assert.Null(_nav.ForegroundView.GetSubview("vehicleselect"));

            // The engine connects it; the next car heard goes to crashbot by itself, and the engine connects that too.
            _engine.Deliver(Lobby(groundshock, 0));
            FrameLoop.Run(30);
            AccountTests.Heard(skull, 3387, Cyvavio.BatteryState.Charging, -40);
            FrameLoop.Run(30);
            car = _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.vehicleSelectRequest).vehicleSelectRequest;
            Assert.Equal(new[] { 1UL, skull }, new[] { car.slotId, car.vehicleIds.Single() });
            _engine.Deliver(Lobby(groundshock, skull));
            FrameLoop.Run(30);
            Tap(Part(setup, "_CreateGameButton"));

            // Begin Scan, no Rescan or Begin Match yet; the engine scans. The scan's cancel, shown after its delay, resets the game;
            // the engine's lobby back to collecting, the ready-to-scan step is back with the bar's back.
            var scan = Shown<sb_TrackScan_ViewController>();
            Assert.DoesNotContain(scan.GetComponentsInChildren<OverdriveButton>(), b => b.name == "_ReScanButton" || b.name == "_BeginMatchButton");
            UserTap(Part(scan, "_BeginScanButton"));
            var scanning = Lobby(groundshock, skull);
            scanning.gameLobbyUpdate.gameLobbyState = Cyvavio.DriveEngine.GameService.GameLobbyState.Initializing;
            _engine.Deliver(scanning);
            _engine.Deliver(new FromEngineMessage { preGameStateUpdated = new PreGameStateUpdated(BaseStation.PreGameState.ScanningTrack) });
            FrameLoop.Run(120);
            var navBar = (sb_NavBar)_nav.ForegroundView.GetSubview("navbar");
            Assert.True(navBar.BackButtonHidden);

            // Rescan resets the game; the engine silent, the request fails after its ten seconds and Rescan is back, whose
            // second tap resets it again; the engine resets and scans anew.
            var rescan = Part(scan, "_ReScanButton");
            UserTap(rescan);
            var deadline = System.DateTime.Now.AddSeconds(20);
            while (!rescan.interactable && System.DateTime.Now < deadline) { System.Threading.Thread.Sleep(100); FrameLoop.Run(1); }
            _engine.Sent.Clear();
            UserTap(rescan);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.resetGame);
            _engine.Deliver(Lobby(groundshock, skull));
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.startGame);
            _engine.Deliver(scanning);
            _engine.Deliver(new FromEngineMessage { preGameStateUpdated = new PreGameStateUpdated(BaseStation.PreGameState.ScanningTrack) });
            FrameLoop.Run(120);
            _engine.Sent.Clear();
            UserTap(Part(scan, "_CancelButton"));
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.resetGame);
            _engine.Deliver(Lobby(groundshock, skull));
            FrameLoop.Run(30);
            Assert.Equal(new[] { true, false }, new[] { "_InitiateScan", "_TrackScan" }.Select(v => scan.transform.Find(v).gameObject.activeSelf));
            Assert.False(navBar.BackButtonHidden);
            _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(60);
            Assert.IsType<sb_TimeTrialGamepadView>(Field<sb_BaseGamepad_View>(Shown<sb_Gamepad_ViewController>(), "_CurrentGamepadView"));

            // The engine counts in crashbot's turn: the player waits for it; its intermission: the player's car lines up.
            _engine.Deliver(new FromEngineMessage { requestTimeTrialCountdown = new RequestTimeTrialCountdown(1) });
            FrameLoop.Run(10);
            Assert.Equal("timetrial_waitforplayer_modal", _nav.Modal);
            _engine.Deliver(new FromEngineMessage { timeTrialIntermission = new TimeTrialIntermission(me) });
            FrameLoop.Run(10);
            Assert.IsType<sb_TimeTrialLiningUpModal>(_nav.ModalView.ViewController);
        }

        // The bar's back to the play modes drops the mode's lobby: the tournament then makes its own game, and back from it
        // the test track its own practice lobby, neither taking the request's shortcut onto the lobby left behind.
        [Fact]
        public void ThePlayModesTestTrackReachesMatchSetupOnAPracticeLobbyAndBackTheTournamentAndThenTheTestTrackMakeLobbiesOfTheirOwn()
        {
            // The test track makes its practice lobby (the engine's, once asked) and reaches match setup.
            void TestTrack()
            {
                int asked = _engine.AllSent.Count();
                Tap(Part(Shown<imf_PlayMode_ViewController>().GetComponentsInChildren<imf_PlayModeListViewCell>()[2], "_Button"));
                Assert.Contains(_engine.AllSent.Skip(asked), m => m.GetTag() == ToEngineMessage.Tag.createHostGame);
                HostedLobby(ToEngineMessage.Tag.createHostGame, 6);
                Assert.Equal(17u, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType.gameTypeId);
                HostedLobby(ToEngineMessage.Tag.selectGameType, 17);
                Shown<sb_MatchSetup_ViewController>();
            }
            Tap(Part(SecondSystemHome(), "_HostButton"));
            TestTrack();
            Back();
            int before = _engine.AllSent.Count();
            Tap(Part(Shown<imf_PlayMode_ViewController>().GetComponentsInChildren<imf_PlayModeListViewCell>()[0], "_Button")); // the tournament
            Assert.Contains(_engine.AllSent.Skip(before), m => m.GetTag() == ToEngineMessage.Tag.setGameLobbyType && m.setGameLobbyType.lobbyType == GameLobbyType.Tournament);
            HostedLobby(ToEngineMessage.Tag.createLocalGame, 6);
            Shown<sb_Campaign_ViewController>();
            Back();
            TestTrack();
        }

        [Fact]
        public void WithContentUnlockOffSbPlayModeShowsTheBarWhoseBackGoesHome()
        {
            SbPlayMode();
            Back();
            Shown<sb_Home_ViewController>();
        }

        // Started with Campaign_Refactor off, the play modes' open play cell throws inside the root's transition, which took
        // the input blocker: its 10 s fail-safe drops it; the bar's back can be tapped again, but the push never ended: no back.
        [Fact]
        public void WithCampaignRefactorOffTheOpenPlayCellsThrowLeavesTheInputBlockerFor10Seconds()
        {
            Application.persistentDataPath = System.IO.Path.GetDirectoryName(TempFile("x"));
            StandInSetDevFeaturesEnabled(1);
            BootPlayerToHome();
            var home = HomesDevRowLoadNewStoryboardSystem();
            _nav = home.NavigationController;
            Tap(Part(home, "_HostButton"));
            var openPlay = Part(Shown<imf_PlayMode_ViewController>().GetComponentsInChildren<imf_PlayModeListViewCell>()[1], "_Button");
            Assert.Throws<System.InvalidOperationException>(() => UserTap(openPlay));
            FrameLoop.Run(270); // 9 s
            Assert.NotNull(GameObject.Find("Input Blocker"));
            FrameLoop.Run(40);
            Back();
            Shown<imf_GameMode_ViewController>();
        }

        [Fact]
        public void MatchSetupsVehiclePickerShowsTrucksAndDriveCarsWithTheX52IcesPopUpOnceAndItsTrucksLockedAlertCancelsAndALockedCommanderInThePlayerPickerShowsItsAlertWhoseOkLeavesThePickerOpen()
        {
            Tap(Part(SecondSystemHome(), "_HostButton"));
            Tap(Part(Shown<imf_PlayMode_ViewController>().GetComponentsInChildren<imf_PlayModeListViewCell>()[1], "_Button")); // open play
            Tap(Part(Shown<imf_GameMode_ViewController>().GetComponentsInChildren<imf_GameModeListViewCell>()[0], "_Button")); // race
            HostedLobby(ToEngineMessage.Tag.createHostGame, 6);
            var setup = Shown<sb_MatchSetup_ViewController>();

            // The host's picker, a Drive car and the X52 Ice heard: its Drive and Trucks buttons show each one's list, where it
            // can be picked; the Ice picked (the engine's content unlock on) shows its pop-up, whose OK closes it, and is asked
            // for; picked again, no pop-up.
            const ulong ice = 17UL << 32 | 0x7605;
            var cars = HostsCarPicker(setup, 3UL << 32 | 4, ice);
            Pickable(cars, "_DriveButton");
            Tap(Pickable(cars, "_TrucksButton"));
            var popUp = Assert.Single(GameObject.FindGameObjectWithTag("RootCanvas").GetComponentsInChildren<X52IceConnected_PopUp>());
            Tap(Part(popUp, "_OkButton"));
            Assert.True(popUp == null);
            Assert.Equal(ice, _engine.AllSent.Last(m => m.GetTag() == ToEngineMessage.Tag.vehicleSelectRequest).vehicleSelectRequest.vehicleIds.Single());
            Tap(Pickable(HostsCarPicker(setup), "_TrucksButton"));
            Assert.Empty(GameObject.FindGameObjectWithTag("RootCanvas").GetComponentsInChildren<X52IceConnected_PopUp>());

            // With it off (truck training not done): the trucks-locked alert, whose Cancel closes it over match setup.
            EngineToggles(("Content_Unlock", false));
            Tap(Part(TrucksLocked(HostsCarPicker(setup)), "_CancelButton"));
            Assert.Null(_nav.ForegroundView.GetSubview("truckslocked"));
            Assert.Same(setup, Shown<sb_MatchSetup_ViewController>());

            // A later alert still shows: the locked commander's.
            Tap(Field<OverdriveButton>(setup.GetComponentsInChildren<MatchSetupSlotView>().Single(v => v.SlotId == Cyvavio.MatchService.Slot.InvalidID), "_PlayerButton"));
            var picker = Assert.IsType<sb_PlayerSelect_View>(_nav.ForegroundView.GetSubview("playerselect"));
            var cam = picker.GetComponentsInChildren<SlotPlayerCell>().Single(c => c.PlayerNameText.text == "cam");
            Assert.True(cam.LockedImage.activeSelf);

            // Cam, locked: its alert, drawn over the picker and the bar, and nothing goes to the engine; OK closes it over the picker.
            int sent = _engine.AllSent.Count();
            UserTap(cam.SelectButton);
            FrameLoop.Run(30);
            var alert = Assert.IsType<OpenPlayLockedCharacter_AlertView>(_nav.ForegroundView.GetSubview("openplaylocked"));
            Assert.Equal("playerSelect.alertMessage.commanderLocked", alert.Message);
            Assert.Equal(sent, _engine.AllSent.Count());
            Assert.True(alert.transform.GetSiblingIndex() > picker.transform.GetSiblingIndex(), "the alert is drawn beneath the picker");
            Assert.True(alert.transform.GetSiblingIndex() > _nav.ForegroundView.GetSubview("navbar").transform.GetSiblingIndex(), "the alert is drawn beneath the bar");
            Tap(Part(alert, "_OKButton"));
            Assert.Null(_nav.ForegroundView.GetSubview("openplaylocked"));
            Assert.Same(picker, _nav.ForegroundView.GetSubview("playerselect"));
        }
    }
}
