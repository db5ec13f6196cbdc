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
    public class TrackMapTests : PlayerTest, IDisposable
    {
        /// <summary>The app's dispatcher as the engine sees it: what the app queued, and the engine's replies handed in.</summary>
        class EngineSide : ExternalInterfaceMessageDispatcher
        {
            public List<ToEngineMessage> Sent { get { return _messages.ToList(); } }

            public void Deliver(FromEngineMessage message)
            {
                var stream = new MemoryStream();
                message.Pack(stream);
                stream.Position = 0;
                var received = new FromEngineMessage();
                received.Unpack(stream);
                DispatchMessage(received);
            }
        }

        readonly ExternalInterfaceMessageDispatcher _appDispatcher = ExternalInterfaceMessageDispatcher.Dispatcher;
        readonly EngineSide _engine = new EngineSide();

        public TrackMapTests() { ExternalInterfaceMessageDispatcher.Dispatcher = _engine; }

        public void Dispose() { ExternalInterfaceMessageDispatcher.Dispatcher = _appDispatcher; }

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
    }
}
