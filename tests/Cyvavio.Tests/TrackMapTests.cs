using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BaseStation;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Cyvavio.Tests
{
    public class TrackMapTests : EngineTest, System.IDisposable
    {
        // A world message of the base station, as the engine hands it to the app.
        internal static FromEngineMessage World(WorldMessageContents contents)
        {
            var bs = new BsMessageContents();
            bs.worldMessage = new WorldMessage(contents);
            return new FromEngineMessage { bsMessage = new BaseStation.Clad.BsMessage(0, 0, bs) };
        }

        static bool IsBuildTrackPrompt(ToEngineMessage m)
        {
            return m.GetTag() == ToEngineMessage.Tag.audioMessageUnion && m.audioMessageUnion.GetTag() == Cyvavio.DriveEngine.ExternalInterface.AudioMessageUnion.Tag.postAudioEvent
                && m.audioMessageUnion.postAudioEvent.audioEvent == GenericEvent.Play__Vo__Pa_Ftue_Build_Track_Start_Piece;
        }

        [Fact]
        public void TheCrashCourseOpensTheTrackScanScreenOnItsBuildStepWhosePromptSpeaksOnlyThere()
        {
            var scan = TrackScanFromHome(_engine, GameType.GAME_DEFINITION_ID_CRASHCOURSE);
            GameObject build = scan.transform.Find("_OnboardingBuildCapsule").gameObject, initiate = scan.transform.Find("_InitiateScan").gameObject;
            Assert.Single(_engine.AllSent, IsBuildTrackPrompt);

            // "Built it" goes on to the scan, and the build step is not prompted again.
            UserTap(build.transform.Find("_OnboardingBuiltItButton").GetComponent<Button>());
            Assert.True(initiate.activeSelf);
            Assert.False(build.activeSelf);
            Assert.Single(_engine.AllSent, IsBuildTrackPrompt);
        }

        [Fact]
        public void TheWorldMapDrawsTheScannedTrackAndItsCarsAndPassesOnATapOnAPiece()
        {
            var scan = TrackScanFromHome(_engine, GameType.GAME_DEFINITION_ID_RACE);
            _engine.Sent.Clear();
            _engine.Deliver(new FromEngineMessage { preGameStateUpdated = new PreGameStateUpdated(PreGameState.ScanningTrack) });
            // The scanning view shows the world map, which asks the engine for the cars.
            var panel = scan.transform.Find("_TrackScan").GetComponentInChildren<sb_FTUE_WorldMap_Panel>();
            Assert.True(panel.gameObject.activeInHierarchy);
            var ask = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.bsMessage && m.bsMessage.msg.GetTag() == BsMessageContents.Tag.worldMessage);
            Assert.Equal(EWorldDataRequestType.VehicleParameterRequest, ask.bsMessage.msg.worldMessage.messageContents.dataRequest.requestType);

            var track = new WorldMessageContents();
            track.WorldTrackVizData = new WorldTrackVizData(true, "SRRSRR");
            _engine.Deliver(World(track));
            FrameLoop.Step(); // the map is fitted into the panel after the frame
            var pieces = panel.GetComponentsInChildren<WorldMapTrackPiece>().OrderBy(p => p.PieceId).ToArray();
            var S = EWorldTrackPieceType.Straight; var R = EWorldTrackPieceType.CurveRight;
            Assert.Equal(new[] { S, R, R, S, R, R }, pieces.Select(p => p.TrackPieceType));
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, pieces.Select(p => p.PieceId));

            // A car of the parameters goes where its pose puts it: 0.56 m is one 256 px piece.
            var cars = new WorldMessageContents();
            cars.worldVehicleParams = new WorldVehicleParameters(new[] { new WorldVehicleData("skull", 42, 0.1f, 0.03f, 0.02f, 0.04f, 0f, 0f, 0f, 0f, 3, false) });
            _engine.Deliver(World(cars));
            var poses = new WorldMessageContents();
            poses.worldVehiclePoses = new WorldVehiclePositions(new[] { new WorldVehiclePose(42, 0.56f, 0f, 0f, 0f, 0f, 0f) });
            _engine.Deliver(World(poses));
            var car = Assert.Single(panel.GetComponentsInChildren<WorldMapVehicle>());
            Assert.Equal("skull", car.name);
            Assert.Equal(256f, car.transform.localPosition.x, 2);

            WorldMapInputEventArgs tapped = null;
            panel.mapPanelInputEvent += args => tapped = args;
            var tap = new PointerEventData(null) { position = pieces[3].TrackPiecePosToUiGlobalPos(new Vector3(0.25f, 0f, 0f)) };
            ExecuteEvents.Execute(pieces[3].gameObject, tap, ExecuteEvents.pointerClickHandler);
            Assert.Equal(3, tapped.trackPieceId);
            Assert.Equal(0.25f, tapped.inputRelativePosition.x, 2);
        }


        public new void Dispose()
        {
            StandInSetDevFeaturesEnabled(0);
            base.Dispose();
        }

        // From the player's boot to Home, then as a user goes: Play, open play, the mode (its cell, else with dev
        // features on the mode screen's dev row) and its Select; the engine's lobby then holds the host and a commander,
        // each with a connected car (and the engine's other word given), and match setup's Create opens the track scan.
        internal static TrackScan_VC TrackScanFromHome(EngineSide engine, uint mode, params FromEngineMessage[] engineSays)
        {
            return TrackScanFromHome(engine, mode, null, engineSays);
        }

        // The same, with what the host does on the mode's detail (the engine's last lobby given) before its Select.
        internal static TrackScan_VC TrackScanFromHome(EngineSide engine, uint mode, Action<GameModeDetailVC, FromEngineMessage> atDetail, params FromEngineMessage[] engineSays)
        {
            var devRow = new Dictionary<uint, string> { { GameType.GAME_DEFINITION_ID_CRASHCOURSE, "CrashCourse" }, { GameType.GAME_DEFINITION_ID_SDK, "SDK Mode" } };
            StandInSetDevFeaturesEnabled(devRow.ContainsKey(mode) ? 1 : 0);
            var home = BootPlayerToHome();
            engine.Deliver(PlayTests.NewPlayer(0, Cyvavio.DriveEngine.GamePlayerType.Host, 200));
            Tap(home, "_OpenPlayButton");
            Tap(home.NavigationController.VisibleViewController(), "_OpenPlayButton");
            var openPlay = Assert.IsType<OpenPlayV2_Storyboard>(home.NavigationController.VisibleViewController());
            if (devRow.ContainsKey(mode))
            {
                var dev = SceneDirector.Instance.Context.NewGuyDev;
                UserTap(dev.DevToggleButton);
                FrameLoop.Run(30);
                UserTap(DevRow(dev, devRow[mode]));
            }
            else
                UserTap(openPlay.VisibleViewController().GetComponentsInChildren<GameModeSelectCell>().Single(c => c.Label.text == GameType.GetGameType(mode).Name.ToUpper()).GetComponent<Button>());
            engine.Deliver(PlayTests.LobbyUpdate(6, (0, 0, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby))); // the host's new game, then the mode
            engine.Deliver(PlayTests.LobbyUpdate(mode, (0, 0, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby)));
            // The engine seats the commander that the mode asks for (crash course's), else the start data's crashbot.
            var seat = engine.Sent.LastOrDefault(m => m.GetTag() == ToEngineMessage.Tag.setSlotAI);
            engine.Deliver(PlayTests.NewPlayer(1, Cyvavio.DriveEngine.GamePlayerType.Ai, seat != null ? seat.setSlotAI.commanderId : 1));
            engine.Deliver(PlayTests.Connected(0));
            engine.Deliver(PlayTests.Connected(1));
            var lobby = PlayTests.LobbyUpdate(mode, (0, 0, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby), (1, 1, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby));
            lobby.gameLobbyUpdate.vehicleIds = new[] { 8UL << 32 | 2, 9UL << 32 | 1 };
            lobby.gameLobbyUpdate.connectionStates = new[] { Cyvavio.DriveEngine.VehicleConnectionState.Connected, Cyvavio.DriveEngine.VehicleConnectionState.Connected };
            engine.Deliver(lobby);
            FrameLoop.Run(60);
            var detail = Assert.IsType<GameModeDetailVC>(openPlay.VisibleViewController());
            atDetail?.Invoke(detail, lobby);
            Tap(detail, "_SelectButton");
            var game = Assert.IsType<GameV2_Storyboard>(openPlay.VisibleViewController());
            foreach (var message in engineSays)
                engine.Deliver(message);
            FrameLoop.Run(30);
            Tap(Assert.IsType<MatchSetup_ViewController>(game.VisibleViewController()), "_CreateGameButton");
            return Assert.IsType<TrackScan_VC>(game.VisibleViewController());
        }

        [Fact]
        public void AHostsRaceWithNoWeaponsOnReachesItsGamepadWhoseCountdownShowsTheMutator()
        {
            var scan = TrackScanFromHome(_engine, GameType.GAME_DEFINITION_ID_RACE, (detail, lobby) =>
            {
                // The mode's mutators: NoWeapons switched on, which the engine's lobby then carries; the modal closed.
                Tap(detail, "_MutatorsButton");
                var modal = Assert.IsType<MutatorModalViewController>(detail.PresentedViewController);
                UserTap(modal.GetComponentsInChildren<MutatorListViewCell>().Single(c => c.mutatorName.text.ToLower().Contains("noweapons")).cellButton);
                Assert.True(_engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setMutatorState).setMutatorState.enabled);
                _engine.Deliver(PlayTests.WithMutators(lobby, MG.MutatorType.NoWeapons));
                Tap(modal, "_closeButton");
            });

            // Begin Scan; the engine scans the track and moves on to the countdown, over the gamepad, which names the mutator.
            UserTap(scan.transform.Find("_InitiateScan/_BeginScanButton").GetComponent<Button>());
            _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(60);
            Assert.IsType<sb_Gamepad_ViewController>(SceneDirector.Instance.CurrentVisibleView);
            var countdown = Assert.Single(UnityEngine.Object.FindObjectsOfType<sb_Countdown_ViewController>());
            Assert.Single(countdown.GetComponentsInChildren<MutatorCountdownCell>());
        }

        [Fact]
        public void AHostsFirstScanOfANewTrackWithAJumpShowsTheJumpMessageAndWithATruckInTheGameItsPopUpEachWithItsTextAndAClose()
        {
            Application.persistentDataPath = Path.GetDirectoryName(TempFile("x")); // a new install: no jump seen yet
            var scan = TrackScanFromHome(_engine, GameType.GAME_DEFINITION_ID_RACE, (detail, lobby) =>
            {
                lobby.gameLobbyUpdate.vehicleIds[1] = 16UL << 32 | 3; // the engine gives the commander an x52, a truck
                _engine.Deliver(lobby);
            });

            // A new track: Begin Scan, no Line Up.
            GameObject lineUp = scan.transform.Find("_InitiateScan/_LineUpButton").gameObject, beginScan = scan.transform.Find("_InitiateScan/_BeginScanButton").gameObject;
            Assert.Equal(new[] { false, true }, new[] { lineUp, beginScan }.Select(b => b.activeInHierarchy));
            UserTap(beginScan.GetComponent<Button>());
            _engine.Deliver(new FromEngineMessage { preGameStateUpdated = new PreGameStateUpdated(PreGameState.ScanningTrack) });
            _engine.Deliver(new FromEngineMessage { trackDetectionComplete = new TrackDetectionComplete(new int[0], Gen1TrackCode.Invalid, false, "SRRJSRR") });
            var jump = SceneDirector.Instance.OverlayViewLayer.transform;
            Assert.Equal("Jump_Messaging_VC_OD", jump.name);
            var popUp = Assert.Single(UnityEngine.Object.FindObjectsOfType<TrucksDontJump_PopUp>()).transform;
            Assert.True(popUp.gameObject.activeInHierarchy);

            // Each reads its text and its OK (keys: no string table ships); the pop-up's OK closes it, the message's close clears the overlay.
            Func<Transform, string, string> label = (owner, part) => owner.Find(part).GetComponentInChildren<Cyvavio.UI.OverdriveText>().DisplayText;
            Assert.Equal(new[] { "scanTrackScreen.jumpMessaging", "cyvavioButton.ok" }, new[] { label(jump, "Text"), label(jump, "CloseButton") });
            Assert.Equal(new[] { "scanTrackScreen.trucksDontJump", "cyvavioButton.ok" }, new[] { label(popUp, "_DisplayText"), label(popUp, "_OkButton") });
            UserTap(popUp.Find("_OkButton").GetComponent<Button>());
            UserTap(jump.Find("CloseButton").GetComponent<Button>());
            FrameLoop.Step();
            Assert.True(popUp == null && jump == null);
        }

        // A user's tap on the screen's button of that name, and the frames after it.
        static void Tap(Component screen, string button)
        {
            UserTap(screen.GetComponentsInChildren<Button>(true).Single(b => b.name == button));
            FrameLoop.Run(60);
        }

        [Fact]
        public void AHostWhoseTrackIsKnownSeesOnlyTheSkipStepWithThatTrackDrawnSkipsToLineUpOnItAndGoesBackToMatchSetup()
        {
            var scan = TrackScanFromHome(_engine, GameType.GAME_DEFINITION_ID_RACE, new FromEngineMessage { skipScanAvailable = new SkipScanAvailable(true) },
                new FromEngineMessage { trackDetectionComplete = new TrackDetectionComplete(new int[0], Gen1TrackCode.Invalid, false, "BRRSRRE") });

            Assert.Equal(new[] { false, true, false, false }, PhaseViews(scan).Select(v => v.activeSelf));
            var previous = scan.GetComponentInChildren<TrackTopologyView>();
            Assert.True(previous.gameObject.activeSelf);
            var drawn = previous.transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "C1-1-0", "C1-2-0", "C3-1-0", "C3-2-0", "G2-2-0", "S2-1-0" }, drawn);

            // Skip keeps that track: the scan step offers to line up on it; then the bar's back button resets the game and goes back to match setup.
            UserTap(scan.transform.Find("_SkipScan/_SkipScanButton").GetComponent<Button>());
            Assert.Equal(new[] { false, false, true, false }, PhaseViews(scan).Select(v => v.activeSelf));
            Assert.Equal(new[] { true, false }, new[] { "_LineUpButton", "_BeginScanButton" }.Select(b => scan.transform.Find("_InitiateScan/" + b).gameObject.activeSelf));
            var game = (GameV2_Storyboard)scan.NavigationController;
            _engine.Sent.Clear();
            UserTap(game.NavigationBar.BackButton);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.resetGame);
            FrameLoop.Run(60);
            Assert.IsType<MatchSetup_ViewController>(game.VisibleViewController());
        }

        [Fact]
        public void BackFromTheTrackScanMatchSetupsCreateOpensItAgain()
        {
            var game = (GameV2_Storyboard)TrackScanFromHome(_engine, GameType.GAME_DEFINITION_ID_RACE).NavigationController;
            UserTap(game.NavigationBar.BackButton);
            FrameLoop.Run(60);
            Tap(Assert.IsType<MatchSetup_ViewController>(game.VisibleViewController()), "_CreateGameButton");
            Assert.IsType<TrackScan_VC>(game.VisibleViewController());
        }

        // The scan screen's phase views: the build capsule, skip, ready to scan and scanning.
        static GameObject[] PhaseViews(TrackScan_VC scan)
        {
            return new[] { "_OnboardingBuildCapsule", "_SkipScan", "_InitiateScan", "_TrackScan" }.Select(n => scan.transform.Find(n).gameObject).ToArray();
        }

        [Fact]
        public void TheTrackScanScreenFollowsTheEnginesScanWhoseCancelGoesBackToItsStartAndShowsItsErrorAsTheCodeSays()
        {
            FromEngineMessage lobby = null;
            var scan = TrackScanFromHome(_engine, GameType.GAME_DEFINITION_ID_RACE, (detail, last) => lobby = last);
            var gs = ApplicationServices.GameService;
            var game = (GameV2_Storyboard)scan.NavigationController;
            GameObject initiate = scan.transform.Find("_InitiateScan").gameObject, scanning = scan.transform.Find("_TrackScan").gameObject;
            Func<string[]> rescanAndBeginMatch = () => scan.GetComponentsInChildren<Button>().Select(b => b.name).Where(n => n == "_ReScanButton" || n == "_BeginMatchButton").ToArray();
            Assert.Equal(new[] { false, false, true, false }, PhaseViews(scan).Select(v => v.activeSelf)); // a new track: ready to scan
            Assert.Empty(rescanAndBeginMatch());
            // Begin Scan: the engine starts the game and scans.
            Action beginScan = () =>
            {
                UserTap(initiate.transform.Find("_BeginScanButton").GetComponent<Button>());
                lobby.gameLobbyUpdate.gameLobbyState = Cyvavio.DriveEngine.GameService.GameLobbyState.Initializing;
                _engine.Deliver(lobby);
                _engine.Deliver(new FromEngineMessage { preGameStateUpdated = new PreGameStateUpdated(PreGameState.ScanningTrack) });
            };

            beginScan();
            Assert.Equal(new[] { false, false, false, true }, PhaseViews(scan).Select(v => v.activeSelf));
            Assert.False(game.NavigationBar.BackButtonHidden); // hidden once its fade ends
            FrameLoop.Run(30);
            Assert.True(game.NavigationBar.BackButtonHidden);
            // A scan that doesn't end: the scan's cancel shows after its delay and resets the game; the engine's lobby
            // back to collecting, the ready-to-scan step is back, and so is the bar's back.
            var cancel = scanning.transform.Find("_CancelButton").GetComponent<Button>();
            Assert.False(cancel.gameObject.activeSelf);
            FrameLoop.Run(90);
            _engine.Sent.Clear();
            UserTap(cancel);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.resetGame);
            lobby.gameLobbyUpdate.gameLobbyState = Cyvavio.DriveEngine.GameService.GameLobbyState.CollectingData;
            _engine.Deliver(lobby);
            FrameLoop.Run(30);
            Assert.Equal(new[] { false, false, true, false }, PhaseViews(scan).Select(v => v.activeSelf));
            Assert.False(game.NavigationBar.BackButtonHidden);
            Assert.Empty(rescanAndBeginMatch());

            // Scanned again: the engine finds the track and is ready; Rescan and Begin Match show.
            beginScan();
            _engine.Deliver(new FromEngineMessage { trackDetectionComplete = new TrackDetectionComplete(new[] { 33, 17, 18 }, Gen1TrackCode.Invalid, false, "SRR") });
            Assert.Equal("SRR", gs.PreviousTrackString);
            _engine.Deliver(new FromEngineMessage { preGameStateUpdated = new PreGameStateUpdated(PreGameState.ReadyForGame) });
            Assert.True(scanning.activeSelf);
            Assert.Equal(new[] { "_ReScanButton", "_BeginMatchButton" }, rescanAndBeginMatch());

            // A scan error resets the game and shows the alert named after the error.
            _engine.Sent.Clear();
            _engine.Deliver(new FromEngineMessage { trackDiscoveryError = new TrackDiscoveryError(TrackDiscoveryErrorMessageType.NoStartPiece) });
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.resetGame);
            var alert = Assert.Single(scan.GetComponentsInChildren<Cyvavio.Core.UI.Navigation.AlertView>());
            Assert.Equal("scanTrackScreen.trackScanErrorAlert.noStartPiece.title", alert.Title);
            Assert.Equal("scanTrackScreen.trackScanErrorAlert.noStartPiece.message", alert.Message);
        }


        [Fact]
        public void HomesTracksButtonOpensTheTrackBrowserWhoseDetailButtonShowsATracksDetail()
        {
            // The app from its start to Home, as the player runs it.
            ExternalInterfaceMessageDispatcher.Dispatcher = new ExternalInterfaceMessageDispatcher();
            var home = BootPlayerToHome();

            UserTap(home.GetComponentInChildren<ProgressionOverlayView>().TracksButton);
            FrameLoop.Run(60);
            var tracks = Assert.IsType<Tracks_Storyboard>(home.NavigationController.VisibleViewController());
            var browser = Assert.IsType<TracksHome_ViewController>(tracks.VisibleViewController());

            UserTap(browser.transform.Find("_TrackDetailButton").GetComponent<Button>());
            FrameLoop.Run(60);
            Assert.IsType<TrackDetail_ViewController>(tracks.VisibleViewController());
        }
    }
}
