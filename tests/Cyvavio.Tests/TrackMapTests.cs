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
        // What the engine stand-in keeps of the world view camera, and the recording it rewinds through.
        [DllImport("DriveEngine")] static extern void StandInWorldVizCamera(out int mode, out int width, out int height, out float fieldOfView);
        [DllImport("DriveEngine")] static extern void StandInWorldVizRecord(double oldest, double latest, double frameTime);

        static T OnButton<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.AddComponent<Button>();
            return go.AddComponent<T>();
        }

        static Camera NewCamera(string name) { return new GameObject(name).AddComponent<Camera>(); }

        // A world message of the base station, as the engine hands it to the app.
        static FromEngineMessage World(WorldMessageContents contents)
        {
            var bs = new BsMessageContents();
            bs.worldMessage = new WorldMessage(contents);
            return new FromEngineMessage { bsMessage = new BaseStation.Clad.BsMessage(0, 0, bs) };
        }

        [Fact]
        public void WorldViewOpensBesideTheUIAndItsCameraSwitchesBetween3DAnd2D()
        {
            var rootCanvas = new GameObject("Root Canvas") { tag = "RootCanvas" };
            var scaler = rootCanvas.AddComponent<CanvasScaler>();
            scaler.referenceResolution = new Vector2(1920, 1080);
            var switcher = OnButton<WorldVizCameraSwitch>("WorldViz Button");
            switcher.MainCamera = NewCamera("Main Camera");
            switcher.UICamera = NewCamera("UI Camera");
            switcher.WorldVizCameraBSScene = NewCamera("WorldViz Scene Camera");
            switcher.WorldVizCameraBSText = NewCamera("WorldViz Text Camera");
            switcher.WorldVizCameraBSScene.enabled = false;
            switcher.WorldVizCameraBSText.enabled = false;
            var mode = OnButton<WorldVizCameraMode>("Camera Mode Button");
            mode.WorldVizCameraBSScene = switcher.WorldVizCameraBSScene;
            FrameLoop.Step();

            // 1920 px at 326 dpi is under 6 inches: the world view takes the top-left three quarters.
            switcher.GetComponent<Button>().onClick.Invoke();
            Assert.True(switcher.WorldVizCameraBSScene.enabled);
            Assert.Equal(new Rect(0f, 0.25f, 0.75f, 0.75f), switcher.WorldVizCameraBSScene.rect);
            Assert.Equal(3840f, scaler.referenceResolution.x);

            mode.GetComponent<Button>().onClick.Invoke();
            int m, w, h; float fov;
            StandInWorldVizCamera(out m, out w, out h, out fov);
            Assert.Equal(3, m);
            Assert.Equal(1440, w);
            Assert.Equal(810, h);
            Assert.Equal(60f, fov);

            mode.GetComponent<Button>().onClick.Invoke();
            StandInWorldVizCamera(out m, out w, out h, out fov);
            Assert.Equal(2, m);

            switcher.GetComponent<Button>().onClick.Invoke();
            Assert.False(switcher.WorldVizCameraBSScene.enabled);
            Assert.Equal(1920f, scaler.referenceResolution.x);
        }

        [Fact]
        public void RewindStepsThroughTheRecordingAndStopsAtItsEnds()
        {
            StandInWorldVizRecord(0.0, 1.0, 0.5);
            var prev = OnButton<RewindPrevFrame>("Prev");
            var next = OnButton<RewindNextFrame>("Next");
            var timeGo = new GameObject("Time");
            var text = timeGo.AddComponent<Text>();
            timeGo.AddComponent<RewindTime>();
            FrameLoop.Step();
            Assert.Equal("CurrentTime: 1.00\nTimeRange: 0.00~1.00", text.text);

            var press = new PointerEventData(null);
            for (int i = 0; i < 3; i++)
            {
                ExecuteEvents.Execute(prev.gameObject, press, ExecuteEvents.pointerDownHandler);
                ExecuteEvents.Execute(prev.gameObject, press, ExecuteEvents.pointerUpHandler);
            }
            FrameLoop.Step();
            Assert.Equal("CurrentTime: 0.00\nTimeRange: 0.00~1.00", text.text);

            ExecuteEvents.Execute(next.gameObject, press, ExecuteEvents.pointerDownHandler);
            FrameLoop.Step();
            Assert.Equal("CurrentTime: 0.50\nTimeRange: 0.00~1.00", text.text);
        }

        [Fact]
        public void MapFilesAreAskedOfTheEngineAndItsListIsWhatTheAppOffers()
        {
            // MapData listens on the app's dispatcher from its first use on.
            int updates = 0;
            MapData.MapFilesUpdated = () => updates++;
            MapData.RefreshMapFileList();
            Assert.Equal(ToEngineMessage.Tag.requestMapFileUpdateAll, Assert.Single(_engine.Sent).GetTag());

            _engine.Deliver(new FromEngineMessage { updateMapFileList = new MapFileList(new[] { "oval", "figure-eight" }) });
            Assert.Equal(1, updates);
            Assert.Equal(new[] { "oval", "figure-eight" }, MapData.MapFileList);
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
                var scan = OpenTrackScan(GameType.GAME_DEFINITION_ID_CRASHCOURSE);
                GameObject build = scan.transform.Find("_OnboardingBuildCapsule").gameObject, initiate = scan.transform.Find("_InitiateScan").gameObject;
                Assert.Single(_engine.Sent, IsBuildTrackPrompt);

                // "Built it" goes on to the scan, and the build step is not prompted again.
                _engine.Sent.Clear();
                scan.transform.Find("_OnboardingBuiltItButton").GetComponent<Button>().onClick.Invoke();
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
            var scan = OpenTrackScan(GameType.GAME_DEFINITION_ID_RACE);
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

        // An SDK message of the base station, as the engine hands it to the app.
        static FromEngineMessage Sdk(SdkMessageContents contents)
        {
            var bs = new BsMessageContents();
            bs.sdkMessage = new SdkMessage(contents);
            return new FromEngineMessage { bsMessage = new BaseStation.Clad.BsMessage(0, 0, bs) };
        }

        [Fact]
        public void OnTheSdkWorldMapATappedSpotBecomesAStopScriptForThePickedCarThatTheEngineRunsThenDeletes()
        {
            LoadServices(() => ApplicationServices.GameService);
            var panel = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/Dev/SdkWorldMapPanel")).GetComponent<SdkWorldMapPanel>();
            var cars = new WorldMessageContents();
            cars.worldVehicleParams = new WorldVehicleParameters(new[] {
                new WorldVehicleData("Skull", 11, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0, false), new WorldVehicleData("Freewheel", 12, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 1, false) });
            _engine.Deliver(World(cars));
            panel.GetComponentInChildren<Dropdown>().value = 1;
            var track = new WorldMessageContents();
            track.WorldTrackVizData = new WorldTrackVizData(true, "SLLSLL");
            _engine.Deliver(World(track));
            var piece = panel.GetComponentsInChildren<WorldMapTrackPiece>().Single(p => p.PieceId == 3);

            // A tap on a piece asks the engine where that is on the track.
            _engine.Sent.Clear();
            ExecuteEvents.Execute(piece.gameObject, new PointerEventData(null) { position = piece.TrackPiecePosToUiGlobalPos(new Vector3(0.25f, 0f, 0f)) }, ExecuteEvents.pointerClickHandler);
            var ask = Assert.Single(_engine.Sent).bsMessage.msg.sdkMessage.messageContents.trackPosRequest;
            Assert.Equal(3, ask.roadPieceId);
            Assert.Equal(0.25f, ask.xPos, 3);

            // The engine's answer places the cursor; sending makes a stop-there script for the picked car.
            _engine.Deliver(Sdk(new SdkMessageContents { trackPosResponse = new SdkTrackPositionResponse(0, 0.25f, 0f, 3, 2, 0.25f, 9) }));
            _engine.Sent.Clear();
            panel.GetComponentsInChildren<Button>(true).Single(b => b.name == "_SendMessageButton").onClick.Invoke();
            var create = Assert.Single(_engine.Sent).bsMessage.msg.sdkMessage.messageContents.createScript;
            var stop = create.scriptConfig.stopAtPosition;
            Assert.Equal(new byte[] { 1 }, stop.controlledVehicles.vehicles);
            Assert.Equal(new[] { 3, 2, 9 }, new[] { stop.endRoadPieceIndex, stop.endSectionIndex, stop.targetLane });

            // The engine's script notifications: run it once made, delete it once done.
            _engine.Sent.Clear();
            foreach (var kind in new[] { EScriptNotificationType.Created, EScriptNotificationType.Completed })
                _engine.Deliver(Sdk(new SdkMessageContents { notification = new SdkNotification { scriptNotification = new SdkScriptNotification(create.scriptToken, kind, "") } }));
            var replies = _engine.Sent.Select(m => m.bsMessage.msg.sdkMessage.messageContents).ToList();
            Assert.Equal(2, replies.Count);
            Assert.Equal(create.scriptToken, replies[0].runScript.scriptToken);
            Assert.Equal(create.scriptToken, replies[1].deleteScript.scriptToken);
        }

        // The local host's lobby of one car for this game, then the game storyboard entered at its scan
        // node, as a storyboard-to-storyboard segue enters it.
        GameV2_Storyboard _game;
        TrackScan_VC OpenTrackScan(uint gameDefinitionId)
        {
            // The game types, as the engine answers the app's request for them (the navigation bar reads their display data).
            var ids = new[] { GameType.GAME_DEFINITION_ID_RACE, GameType.GAME_DEFINITION_ID_BATTLE, gameDefinitionId }.Distinct();
            GameTypesFromTheEngine(ids.Select(id => new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameDefinition((byte)id, 2, "gameMode." + id, "laps", new string[0], new[] { 3 })).ToArray());
            _engine.Deliver(new FromEngineMessage { newPlayerData = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData(
                0, Cyvavio.DriveEngine.GamePlayerType.Host, 0, "host", "", 0, 0, "", 0, new AvatarPaperDoll()) });
            _engine.Deliver(new FromEngineMessage { gameLobbyUpdate = new GameLobbyUpdate {
                numObjects = 1, gameId = 7, gameLobbyState = Cyvavio.DriveEngine.GameService.GameLobbyState.CollectingData,
                hostState = Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.LobbyReady, gameDefinitionId = gameDefinitionId, valueToReach = 5, isLocal = true,
                vehicleIds = new ulong[1], assignmentStates = new Cyvavio.DriveEngine.VehicleAssignmentState[1],
                connectionStates = new Cyvavio.DriveEngine.VehicleConnectionState[1], batteryStates = new Cyvavio.DriveEngine.VehicleBatteryState[1],
                firmwareStates = new byte[1], vehicleLevels = new byte[1], gamePlayerIds = new byte[] { 0 }, slotIds = new byte[] { 0 },
                clientLobbyStates = new[] { (uint)Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady },
                connectionTypes = new Cyvavio.DriveEngine.NetworkService.ConnectionType[1], teamIds = new sbyte[1],
                activeMutators = new MG.MutatorData[0], roadMapFileName = "" } });
            _game = PrefabLoader.Instance.InstantiatePrefab("GameV2_Storyboard_OD").GetComponent<GameV2_Storyboard>();
            _game.SetAlternativeInitalNode("TrackScan");
            FrameLoop.Run(30);
            return Assert.IsType<TrackScan_VC>(_game.VisibleViewController());
        }

        [Fact]
        public void AHostWhoseTrackIsKnownIsOfferedToSkipTheScanWithThatTrackDrawnFromItsPieceString()
        {
            // The asset cache and the theme system, as the boot scene holds them: the pieces' images pick their sprites through them.
            new GameObject("ResourceCache").AddComponent<ResourceCache>();
            new GameObject("ThemeSystem").AddComponent<OverdriveThemeSystem>();
            LoadServices(() => ApplicationServices.GameService);
            _engine.Deliver(new FromEngineMessage { skipScanAvailable = new SkipScanAvailable(true) });
            _engine.Deliver(new FromEngineMessage { trackDetectionComplete = new TrackDetectionComplete(new int[0], Gen1TrackCode.Invalid, false, "BRRSRRE") });
            var scan = OpenTrackScan(GameType.GAME_DEFINITION_ID_RACE);

            Assert.True(scan.transform.Find("_SkipScan").gameObject.activeSelf);
            var previous = scan.GetComponentInChildren<TrackTopologyView>();
            Assert.True(previous.gameObject.activeSelf);
            var drawn = previous.transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "C1-1-0", "C1-2-0", "C3-1-0", "C3-2-0", "G2-2-0", "S2-1-0" }, drawn);
        }

        [Fact]
        public void TheTrackScanScreenFollowsTheEnginesScanAndShowsItsErrorAsTheCodeSays()
        {
            LoadServices(() => ApplicationServices.GameService);
            var gs = ApplicationServices.GameService;
            var scan = OpenTrackScan(GameType.GAME_DEFINITION_ID_RACE);
            var game = _game;
            GameObject initiate = scan.transform.Find("_InitiateScan").gameObject, scanning = scan.transform.Find("_TrackScan").gameObject;
            Assert.True(initiate.activeSelf); // a new track: ready to scan

            _engine.Deliver(new FromEngineMessage { preGameStateUpdated = new PreGameStateUpdated(PreGameState.ScanningTrack) });
            Assert.True(scanning.activeSelf);
            Assert.False(initiate.activeSelf);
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
            Cyvavio.DriveEngine.DriveEngine.Destroy();
            ApplicationServices.SetDriveEngineState(ApplicationServices.RushHourState.None);
            Assert.NotNull(UnityPlayer.Player.Boot());
            Assert.True(FrameLoop.RunUntil(() => { UnityPlayer.Player.ReportEngineState(); return UnityPlayer.Player.HomeReached(); }, 3600));
            var home = UnityEngine.Object.FindObjectsOfType<Home_ViewController>().Single(vc => vc.isActiveAndEnabled);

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
