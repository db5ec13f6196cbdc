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
    public class TrackMapTests : EngineTest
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
            LoadServices(() => ApplicationServices.GameService);
            // A player who has seen the capsule overlay: its data comes with the campaign that Home loads, and this test opens the game storyboard alone.
            CampaignData.CutscenesDisplayed.Add("onboardingScene_SetupCapsulePrompt");
            try
            {
                var scan = OpenTrackScan(_engine, GameType.GAME_DEFINITION_ID_CRASHCOURSE);
                GameObject build = scan.transform.Find("_OnboardingBuildCapsule").gameObject, initiate = scan.transform.Find("_InitiateScan").gameObject;
                Assert.Single(_engine.Sent, IsBuildTrackPrompt);

                // "Built it" goes on to the scan, and the build step is not prompted again.
                _engine.Sent.Clear();
                UserTap(build.transform.Find("_OnboardingBuiltItButton").GetComponent<Button>());
                Assert.True(initiate.activeSelf);
                Assert.False(build.activeSelf);
                Assert.DoesNotContain(_engine.Sent, IsBuildTrackPrompt);
            }
            finally { CampaignData.CutscenesDisplayed.Clear(); }
        }
    
        [Fact]
        public void TheWorldMapDrawsTheScannedTrackAndItsCarsAndPassesOnATapOnAPiece()
        {
            LoadServices(() => ApplicationServices.GameService);
            var scan = OpenTrackScan(_engine, GameType.GAME_DEFINITION_ID_RACE);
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

        // The local host's lobby of one car for this game, then the game storyboard entered at its scan
        // node, as a storyboard-to-storyboard segue enters it.
        internal static TrackScan_VC OpenTrackScan(EngineSide engine, uint gameDefinitionId)
        {
            // The game types, as the engine answers the app's request for them (the navigation bar reads their display data).
            var ids = new[] { GameType.GAME_DEFINITION_ID_RACE, GameType.GAME_DEFINITION_ID_BATTLE, gameDefinitionId }.Distinct();
            GameTypesFromTheEngine(engine, ids.Select(id => new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameDefinition((byte)id, 2, "gameMode." + id, "laps", new string[0], new[] { 3 })).ToArray());
            engine.Deliver(new FromEngineMessage { newPlayerData = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData(
                0, Cyvavio.DriveEngine.GamePlayerType.Host, 0, "host", "", 0, 0, "", 0, new AvatarPaperDoll()) });
            engine.Deliver(new FromEngineMessage { gameLobbyUpdate = new GameLobbyUpdate {
                numObjects = 1, gameId = 7, gameLobbyState = Cyvavio.DriveEngine.GameService.GameLobbyState.CollectingData,
                hostState = Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.LobbyReady, gameDefinitionId = gameDefinitionId, valueToReach = 5, isLocal = true,
                vehicleIds = new ulong[1], assignmentStates = new Cyvavio.DriveEngine.VehicleAssignmentState[1],
                connectionStates = new Cyvavio.DriveEngine.VehicleConnectionState[1], batteryStates = new Cyvavio.DriveEngine.VehicleBatteryState[1],
                firmwareStates = new byte[1], vehicleLevels = new byte[1], gamePlayerIds = new byte[] { 0 }, slotIds = new byte[] { 0 },
                clientLobbyStates = new[] { (uint)Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady },
                connectionTypes = new Cyvavio.DriveEngine.NetworkService.ConnectionType[1], teamIds = new sbyte[1],
                activeMutators = new MG.MutatorData[0], roadMapFileName = "" } });
            var game = PrefabLoader.Instance.InstantiatePrefab("GameV2_Storyboard_OD").GetComponent<GameV2_Storyboard>();
            game.SetAlternativeInitalNode("TrackScan");
            FrameLoop.Run(30);
            return Assert.IsType<TrackScan_VC>(game.VisibleViewController());
        }

        [Fact]
        public void AHostWhoseTrackIsKnownSeesOnlyTheSkipStepWithThatTrackDrawnSkipsToLineUpOnItAndGoesBackToMatchSetup()
        {
            // The asset cache and the theme system, as the boot scene holds them: the pieces' images pick their sprites through them.
            new GameObject("ResourceCache").AddComponent<ResourceCache>();
            new GameObject("ThemeSystem").AddComponent<OverdriveThemeSystem>();
            LoadServices(() => ApplicationServices.GameService);
            _engine.Deliver(new FromEngineMessage { skipScanAvailable = new SkipScanAvailable(true) });
            _engine.Deliver(new FromEngineMessage { trackDetectionComplete = new TrackDetectionComplete(new int[0], Gen1TrackCode.Invalid, false, "BRRSRRE") });
            var scan = OpenTrackScan(_engine, GameType.GAME_DEFINITION_ID_RACE);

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
            FrameLoop.Run(60);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.resetGame);
            Assert.IsType<MatchSetup_ViewController>(game.VisibleViewController());
        }

        // The scan screen's phase views: the build capsule, skip, ready to scan and scanning.
        static GameObject[] PhaseViews(TrackScan_VC scan)
        {
            return new[] { "_OnboardingBuildCapsule", "_SkipScan", "_InitiateScan", "_TrackScan" }.Select(n => scan.transform.Find(n).gameObject).ToArray();
        }

        [Fact]
        public void TheTrackScanScreenFollowsTheEnginesScanAndShowsItsErrorAsTheCodeSays()
        {
            LoadServices(() => ApplicationServices.GameService);
            var gs = ApplicationServices.GameService;
            var scan = OpenTrackScan(_engine, GameType.GAME_DEFINITION_ID_RACE);
            var game = (GameV2_Storyboard)scan.NavigationController;
            GameObject initiate = scan.transform.Find("_InitiateScan").gameObject, scanning = scan.transform.Find("_TrackScan").gameObject;
            Assert.Equal(new[] { false, false, true, false }, PhaseViews(scan).Select(v => v.activeSelf)); // a new track: ready to scan

            _engine.Deliver(new FromEngineMessage { preGameStateUpdated = new PreGameStateUpdated(PreGameState.ScanningTrack) });
            Assert.Equal(new[] { false, false, false, true }, PhaseViews(scan).Select(v => v.activeSelf));
            Assert.False(game.NavigationBar.BackButtonHidden); // hidden once its fade ends
            FrameLoop.Run(30);
            Assert.True(game.NavigationBar.BackButtonHidden);
            _engine.Deliver(new FromEngineMessage { trackDetectionComplete = new TrackDetectionComplete(new[] { 33, 17, 18 }, Gen1TrackCode.Invalid, false, "SRR") });
            Assert.Equal("SRR", gs.PreviousTrackString);
            Assert.True(scanning.activeSelf);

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

            home.GetComponentInChildren<ProgressionOverlayView>().TracksButton.onClick.Invoke();
            FrameLoop.Run(60);
            var tracks = Assert.IsType<Tracks_Storyboard>(home.NavigationController.VisibleViewController());
            var browser = Assert.IsType<TracksHome_ViewController>(tracks.VisibleViewController());

            browser.transform.Find("_TrackDetailButton").GetComponent<Button>().onClick.Invoke();
            FrameLoop.Run(60);
            Assert.IsType<TrackDetail_ViewController>(tracks.VisibleViewController());
        }
    }
}
