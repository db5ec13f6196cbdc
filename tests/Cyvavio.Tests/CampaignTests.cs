using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    public class CampaignTests : PlayerTest, IDisposable
    {
        /// <summary>The app's dispatcher as the engine sees it: what the app sent, and replies handed in.</summary>
        class EngineSide : ExternalInterfaceMessageDispatcher
        {
            public List<ToEngineMessage> Sent { get { return _messages; } }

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

        public CampaignTests()
        {
            ExternalInterfaceMessageDispatcher.Dispatcher = _engine;
            // A fresh run of ScenarioService: its reply handler subscribes to this dispatcher.
            ScenarioService.ScenarioListUpdated = null;
            typeof(ScenarioService).TypeInitializer.Invoke(null, null);
        }

        public void Dispose()
        {
            ExternalInterfaceMessageDispatcher.Dispatcher = _appDispatcher;
        }

        ScenarioView OpenScenarioView()
        {
            var presenter = (ViewController)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/_DesignPrefabs/Storyboard_Design_Prefabs/View 1_Design")).GetComponent<ViewController>();
            var view = (ScenarioView)presenter.PresentModalViewController(Resources.Load<GameObject>("UIPrefabs/Dev/ScenarioView"));
            FrameLoop.Run(30);
            return view;
        }

        [Fact]
        public void ScenarioListComesFromTheEngineAndAPickedRowIsLoaded()
        {
            var view = OpenScenarioView();
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestScenarioList);

            _engine.Deliver(new FromEngineMessage { updateGameScenarioListCallback = new ScenarioList(new[] { "oval-3cars", "figure8" }) });
            var list = view.GetComponentInChildren<ListView>();
            Assert.Equal(2, list.Count);
            var row = (ScenarioListViewCell)list.Get(1);
            Assert.Equal("figure8", row.ScenarioText.text);

            row.CellButton.onClick.Invoke();
            var load = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.loadScenario);
            Assert.Equal("figure8", load.loadScenario.filename);
            FrameLoop.Run(60);
            Assert.True(view == null); // dismissed
        }

        [Fact]
        public void ScenarioNameWithASpaceIsNotSavedAndAPlainOneIs()
        {
            var view = OpenScenarioView();
            var name = view.GetComponentsInChildren<UnityEngine.UI.InputField>(true).Single();
            var buttons = view.GetComponentsInChildren<UnityEngine.UI.Button>(true);
            var save = buttons.Single(b => b.name == "SaveButton");

            name.text = "my scenario";
            save.onClick.Invoke();
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.saveScenario);

            name.text = "my-scenario+2";
            save.onClick.Invoke();
            Assert.Equal("my-scenario+2", _engine.Sent.Single(m => m.GetTag() == ToEngineMessage.Tag.saveScenario).saveScenario.filename);
        }

        [Fact]
        public void CutscenesParseTheirLinesInOrderWithTheSpeakingSide()
        {
            CutsceneData_Prototype.ParseJson(new JSONObject(
                "[{\"id\":\"intro\",\"lines\":[" +
                "{\"display_order\":1,\"left_speaker\":\"kyle\",\"right_speaker\":\"ace\",\"text_localized\":\"cutscene.intro.1\",\"vo_event\":\"vo_1\",\"speaker_source\":\"left\"}," +
                "{\"display_order\":2,\"left_speaker\":\"kyle\",\"right_speaker\":\"ace\",\"text_localized\":\"cutscene.intro.2\",\"vo_event\":\"vo_2\",\"speaker_source\":\"right\"}]}]"));

            var intro = CutsceneData_Prototype.CutsceneWithId("intro");
            Assert.Equal(new[] { "cutscene.intro.1", "cutscene.intro.2" }, intro.lines.Select(l => l.text));
            Assert.Equal(CutsceneLine.SpeakerSourceDirection.RIGHT, intro.lines[1].speakerSource);
            Assert.Null(CutsceneData_Prototype.CutsceneWithId("outro"));
        }
    }
}
