using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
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

        [Fact]
        public void TheBuildTrackPromptSpeaksOnlyWhenOnboarding()
        {
            var build = new GameObject("Build").AddComponent<sb_FTUE_Trackscan_Build>();
            build.SetPhase(TrackScanPhase.ReadyToScan);
            Assert.Empty(_engine.Sent);

            build.SetPhase(TrackScanPhase.Onboarding);
            var post = Assert.Single(_engine.Sent).audioMessageUnion.postAudioEvent;
            Assert.Equal(GenericEvent.Play__Vo__Pa_Ftue_Build_Track_Start_Piece, post.audioEvent);
        }

        static void DeliverBs(EngineSide engine, BaseStation.BsMessageContents contents)
        {
            engine.Deliver(new FromEngineMessage { bsMessage = new BaseStation.Clad.BsMessage(0, 0, contents) });
        }

        static void DeliverSdk(EngineSide engine, BaseStation.SdkMessageContents contents)
        {
            DeliverBs(engine, new BaseStation.BsMessageContents { sdkMessage = new BaseStation.SdkMessage(contents) });
        }

        [Fact]
        public void WorldMapDrawsTheEnginesTrackAndATappedSpotBecomesAStopScriptForThePickedCar()
        {
            var before = ApplicationServices.GameService;
            ApplicationServices.Initialize(new GameObject("DriveEngineContext").AddComponent<Cyvavio.MainThreadBehaviour>(), new Cyvavio.LoadDataAsyncRequest());
            Assert.True(FrameLoop.RunUntil(() => ApplicationServices.GameService != null && ApplicationServices.GameService != before, 100));
            var panel = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/Dev/SdkWorldMapPanel")).GetComponent<SdkWorldMapPanel>();
            var vehicles = panel.GetComponentInChildren<Dropdown>();
            DeliverBs(_engine, new BaseStation.BsMessageContents { worldMessage = new BaseStation.WorldMessage(new BaseStation.WorldMessageContents {
                worldVehicleParams = new BaseStation.WorldVehicleParameters(new[] {
                    new BaseStation.WorldVehicleData("Skull", 11, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0, false),
                    new BaseStation.WorldVehicleData("Freewheel", 12, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 1, false) }) }) });
            vehicles.value = 1;

            // The engine's scanned track: one straight, two left curves, one straight, two left curves.
            DeliverBs(_engine, new BaseStation.BsMessageContents { worldMessage = new BaseStation.WorldMessage(new BaseStation.WorldMessageContents {
                WorldTrackVizData = new BaseStation.WorldTrackVizData(true, "SLLSLL") }) });
            var pieces = panel.GetComponentsInChildren<WorldMapTrackPiece>().OrderBy(p => p.PieceId).ToArray();
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, pieces.Select(p => p.PieceId));
            Assert.Equal(new[] { BaseStation.EWorldTrackPieceType.Straight, BaseStation.EWorldTrackPieceType.CurveLeft, BaseStation.EWorldTrackPieceType.CurveLeft,
                BaseStation.EWorldTrackPieceType.Straight, BaseStation.EWorldTrackPieceType.CurveLeft, BaseStation.EWorldTrackPieceType.CurveLeft }, pieces.Select(p => p.TrackPieceType));
            // The complete track shows the engine's cars on it.
            Assert.Equal(new[] { "Skull", "Freewheel" }, panel.GetComponentsInChildren<WorldMapVehicle>().Select(v => v.name).OrderByDescending(n => n));

            // A tap on the second straight asks the engine where that is on the track.
            _engine.Sent.Clear();
            ExecuteEvents.Execute(pieces[3].gameObject, new PointerEventData(null) { position = pieces[3].TrackPiecePosToUiGlobalPos(new Vector3(0.25f, 0f, 0f)) }, ExecuteEvents.pointerClickHandler);
            var ask = Assert.Single(_engine.Sent).bsMessage.msg.sdkMessage.messageContents.trackPosRequest;
            Assert.Equal(3, ask.roadPieceId);
            Assert.Equal(0.25f, ask.xPos, 3);

            // The engine's answer places the cursor; sending makes a stop-there script for the picked car.
            DeliverSdk(_engine, new BaseStation.SdkMessageContents { trackPosResponse = new BaseStation.SdkTrackPositionResponse(0, 0.25f, 0f, 3, 2, 0.25f, 9) });
            _engine.Sent.Clear();
            panel.GetComponentsInChildren<Button>(true).Single(b => b.name == "_SendMessageButton").onClick.Invoke();
            var create = Assert.Single(_engine.Sent).bsMessage.msg.sdkMessage.messageContents.createScript;
            var stop = create.scriptConfig.stopAtPosition;
            Assert.Equal(new byte[] { 1 }, stop.controlledVehicles.vehicles);
            Assert.Equal(new[] { 3, 2, 9 }, new[] { stop.endRoadPieceIndex, stop.endSectionIndex, stop.targetLane });

            // The engine's script notifications: run it once made, delete it once done.
            _engine.Sent.Clear();
            foreach (var kind in new[] { BaseStation.EScriptNotificationType.Created, BaseStation.EScriptNotificationType.Completed })
                DeliverSdk(_engine, new BaseStation.SdkMessageContents { notification = new BaseStation.SdkNotification {
                    scriptNotification = new BaseStation.SdkScriptNotification(create.scriptToken, kind, "") } });
            var replies = _engine.Sent.Select(m => m.bsMessage.msg.sdkMessage.messageContents).ToList();
            Assert.Equal(create.scriptToken, replies[0].runScript.scriptToken);
            Assert.Equal(create.scriptToken, replies[1].deleteScript.scriptToken);
            Assert.Equal(2, replies.Count);
        }
    }
}
