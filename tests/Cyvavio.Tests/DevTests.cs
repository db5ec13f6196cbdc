/*
 * Drives the app's developer tools through the test player and checks what they show and what they
 * send to the engine: console var rows, the dev panel's tabs, the saved-preferences list, the SDK
 * command panels, the NewGuyDev menu and the screens the dev settings open. The engine-backed
 * classes read _engine.Sent to see the messages the UI produced and call _engine.Deliver to feed
 * engine messages in. Most tests clear _engine.Sent just before the action under test, so that
 * Assert.Single and count checks see only that action's messages. Every class that turns dev
 * features on with StandInSetDevFeaturesEnabled(1) turns them off again in Dispose or a finally
 * block. UI parts are found by GameObject name, with inactive children included, so renaming an
 * object in a prefab breaks the lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using BaseStation;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.AssetService;
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>The developer tools: the console var menu's engine vars and the saved-preferences screen.</summary>
    public class DevTests : PlayerTest
    {
        /// <summary>
        /// Uses one ConsoleVarEntry directly, with no menu around it, to check the three ways a row
        /// changes its engine var: a text edit, a toggle and a reset.
        /// </summary>
        [Fact]
        public void ConsoleVarEditedInTheMenuIsSetToggledAndResetInTheEngine()
        {
            // A row of the menu for one of the engine's vars, as UpdateConsoleVarData makes it.
            var speed = new ConsoleVarMenu.ConsoleVarEntry("DevTest.MaxSpeed", "DevTest", 0, 1000, false, true, true);
            // Writing _valueString and then calling UpdateFromTextField is how a typed edit is
            // simulated. The assertions show that this one call sets the engine var to 420, writes
            // the string back, moves the slider to 420f and clears the default flag.
            speed._valueString = "420";
            speed.UpdateFromTextField();
            Assert.Equal(420, ConsoleVarMenu.GetVarAsInt64("DevTest.MaxSpeed"));
            Assert.Equal("420", speed._valueString);
            Assert.Equal(420f, speed._sliderValue);
            Assert.False(speed._isDefaultValue);

            // This row differs from the speed row in its 0..1 range and in its fifth argument.
            // After one Toggle the engine reads the var as true.
            var lights = new ConsoleVarMenu.ConsoleVarEntry("DevTest.Lights", "DevTest", 0, 1, true, true, true);
            lights.Toggle();
            Assert.True(ConsoleVarMenu.GetVarAsBool("DevTest.Lights"));

            // The reset puts the engine var back to 0 and marks the row as default again. These
            // are the two things the earlier text edit had changed.
            speed.ResetToDefault();
            Assert.Equal(0, ConsoleVarMenu.GetVarAsInt64("DevTest.MaxSpeed"));
            Assert.True(speed._isDefaultValue);
        }

        /// <summary>
        /// Finds a Text by GameObject name, searching inactive children as well. Single throws when
        /// the name is missing or appears twice, so a renamed prefab object fails here and not at a
        /// later assertion.
        /// </summary>
        static Text Field(Component row, string name)
        {
            return row.GetComponentsInChildren<Text>(true).Single(t => t.name == name);
        }


        /// <summary>
        /// Returns the page's row labels: every non-null Text that ends in ": ". They come in the
        /// order GetComponentsInChildren walks the hierarchy, and the assertions compare whole
        /// arrays, so that order matters.
        /// </summary>
        static string[] Rows(Component page)
        {
            return page.GetComponentsInChildren<Text>(true).Select(t => t.text).Where(s => s != null && s.EndsWith(": ")).ToArray();
        }

        /// <summary>
        /// Builds the dev panel by hand, not through a boot, to check its tab titles, the rows of
        /// each info page and which page is shown.
        /// </summary>
        [Fact]
        public void DevPanelOpensWhereDevFeaturesAreOnListsItsPagesAndRowsAndShowsThePickedPage()
        {
            // The finally block below turns the flag off again even when an assertion fails, so
            // later tests do not start with dev features on.
            StandInSetDevFeaturesEnabled(1);
            try
            {
                // The boot scene's objects; the cache holds no CommonUI/NewGuyDev here, so the scene director
                // made with dev features on gets the cache's not-found placeholder for it.
                DriveEngineContext.Initialize();
                // The theme system and a ResourceCache object must exist before the ODDev prefab
                // is instantiated on the next line.
                Cyvavio.Core.UI.Components.ThemeSystem.Create();
                new GameObject("ResourceCache").AddComponent<ResourceCache>();
                // Instantiates the ODDev prefab loaded from Resources and keeps its ODDev
                // component, whose lists the test fills in next.
                var dev = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/Dev/ODDev")).GetComponent<ODDev>();
                // No prefab line or code gives the panel its tabs: the test hands it two, the info pages' prefabs.
                dev.titles.AddRange(new[] { "System", "Game" });
                dev.canvases.Add(Resources.Load<GameObject>("UIPrefabs/Dev/ODDSysInfo"));
                dev.canvases.Add(Resources.Load<GameObject>("UIPrefabs/Dev/ODDGameInfo"));
                // The panel starts hidden, so the tap below is what shows it. The two frames let
                // the new objects run their start-up before the tap.
                dev.devPanel.SetActive(false);
                FrameLoop.Run(2);

                // A single frame after the tap is enough for the panel to show and for the dev
                // button to hide itself.
                UserTap(dev.devButton);
                FrameLoop.Step();
                Assert.True(dev.devPanel.activeSelf);
                Assert.False(dev.devButton.gameObject.activeSelf);
                var tabs = dev.DebugTabView.TabBarListView;
                // Each tab cell's first Text, inactive ones included, carries its title from
                // dev.titles, in the order the titles were added.
                Assert.Equal(new[] { "System", "Game" }, Enumerable.Range(0, tabs.Count).Select(i => tabs.Get(i).GetComponentInChildren<Text>(true).text));
                var pages = dev.DebugTabView;
                // Page 0 comes from ODDSysInfo and page 1 from ODDGameInfo, matching the order of
                // dev.canvases. Rows gives page 0's five labels and page 1's one label.
                Assert.Equal(new[] { "SYSTEM MEMORY: ", "SCREEN RESOLUTION: ", "SCREEN DPI: ", "CPU: ", "GPU: " }, Rows(pages.Get(0)));
                Assert.Equal(new[] { "GAME ID: " }, Rows(pages.Get(1)));
                // The first page is active to begin with and the second is not.
                Assert.True(pages.Get(0).gameObject.activeSelf);
                Assert.False(pages.Get(1).gameObject.activeSelf);

                // Tapping the second tab's button swaps the active page during the tap itself. No
                // frame is stepped before the two assertions.
                UserTap(tabs.Get(1).GetComponentInChildren<Button>(true));
                Assert.False(pages.Get(0).gameObject.activeSelf);
                Assert.True(pages.Get(1).gameObject.activeSelf);
            }
            finally
            {
                StandInSetDevFeaturesEnabled(0);
            }
        }

        [Fact]
        public void SavedPreferencesAreListedAndOneIsDeletedFromItsRow()
        {
            // One preference gets a value and another has its key removed, so the test can check
            // both the value text and the "no value" text.
            CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount, 4);
            CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.HasEnteredStore);
            // The screen is made through PrefabLoader, and one frame lets its ListView fill its
            // cells.
            var screen = PrefabLoader.Instance.InstantiatePrefab("DevPrefsView_Prefab");
            FrameLoop.Step();

            var list = screen.GetComponent<ListView>();
            // The list holds one cell per member of the Prefs enum, whether or not that member has
            // a saved value.
            Assert.Equal(Enum.GetValues(typeof(CyvavioPrefs.Prefs)).Length, list.Count);
            // Cells are read at the index of the enum value, so the test relies on the list
            // holding the members in numeric order from 0.
            var visits = (DevPrefsView_ListCell)list.Get((int)CyvavioPrefs.Prefs.OpenPlayVisitCount);
            Assert.Equal("OpenPlayVisitCount", Field(visits, "_PrefNameText").text);
            Assert.Equal("4", Field(visits, "_PrefValueText").text);
            // A key with no saved value is shown as the literal "no value".
            Assert.Equal("no value", Field(list.Get((int)CyvavioPrefs.Prefs.HasEnteredStore), "_PrefValueText").text);

            // The delete button removes the key, and the same cell then shows "no value" with no
            // frame stepped in between.
            UserTap(visits.GetComponentsInChildren<Button>(true).Single(b => b.name == "_DeleteButton"));
            Assert.False(CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.OpenPlayVisitCount));
            Assert.Equal("no value", Field(list.Get((int)CyvavioPrefs.Prefs.OpenPlayVisitCount), "_PrefValueText").text);
        }
    }

    /// <summary>The SDK panels of the developer pad: commands to the vehicles the engine lists.</summary>
    public class DevSdkTests : EngineTest, System.IDisposable
    {

        /// <summary>
        /// Because the class lists System.IDisposable again, xUnit's Dispose call reaches this
        /// method and not the hidden base one. The method turns dev features off before the base
        /// tears down the engine.
        /// </summary>
        public new void Dispose()
        {
            StandInSetDevFeaturesEnabled(0);
            base.Dispose();
        }

        /// <summary>
        /// Builds a vehicle record with the given type name and id. The id also goes into the
        /// second argument with 11 added, and every float argument is zero.
        /// </summary>
        static BaseStation.WorldVehicleData Car(byte id, string type)
        {
            return new BaseStation.WorldVehicleData(type, 11UL + id, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, id, false);
        }

        /// <summary>
        /// Checks the Control panel: it asks the engine for vehicle parameters, lists the vehicles
        /// in the order delivered, and sends speed and lane changes for the chosen one.
        /// </summary>
        [Fact]
        public void ControlPanelListsTheEnginesVehiclesAndSendsSpeedAndLaneToThePickedOne()
        {
            var panel = Panel<SdkControlPanel>("Control");
            // Opening the panel sends a world data request, which is the last message in Sent at
            // this point.
            var request = _engine.Sent.Last().bsMessage.msg.worldMessage.messageContents.dataRequest;
            Assert.Equal(BaseStation.EWorldDataRequestType.VehicleParameterRequest, request.requestType);
            var vehicles = panel.GetComponentInChildren<Dropdown>();
            // Car 0 is Skull and car 1 is Freewheel, as Panel delivers them, so the dropdown's
            // option index matches the vehicle id.
            Assert.Equal(new[] { "Skull", "Freewheel" }, vehicles.options.Select(o => o.text));

            // Choosing option 1 fills the throttle and lane fields for Freewheel with "500" and
            // "8".
            vehicles.value = 1;
            Assert.Equal(new[] { "500", "8" }, new[] { Field(panel, "_ThrottleField").text, Field(panel, "_LaneField").text });
            _engine.Sent.Clear();
            // One speed increment takes 500 to 600 and one lane decrement takes 8 to 7. Each tap
            // sends its own SDK message at once, so two messages are expected.
            UserTap(panel.GetComponentsInChildren<Button>(true).Single(b => b.name == "_IncrementSpeedButton"));
            UserTap(panel.GetComponentsInChildren<Button>(true).Single(b => b.name == "_DecrementLaneButton"));

            var sdk = _engine.Sent.Select(m => m.bsMessage.msg.sdkMessage.messageContents).ToList();
            Assert.Equal(2, sdk.Count);
            // changeSpeed carries vehicle 1, the new 600 and an acceleration of 1000. changeLane
            // carries vehicle 1 and lane 7, and the fields then show the new values.
            Assert.Equal(new[] { 1, 600, 1000 }, new[] { (int)sdk[0].changeSpeed.vehicleId, sdk[0].changeSpeed.speed_mm_per_sec, sdk[0].changeSpeed.accel_mm_per_sec2 });
            Assert.Equal(new[] { 1, 7 }, new[] { (int)sdk[1].changeLane.vehicleId, (int)sdk[1].changeLane.laneCommand });
            Assert.Equal(new[] { "600", "7" }, new[] { Field(panel, "_ThrottleField").text, Field(panel, "_LaneField").text });
        }

        // The SDK game's gamepad, as the scan screen opens it when the engine moves an SDK game on to its countdown.
        GamepadSDKVC_OD OpenSdkGamepad()
        {
            // Goes from Home to the track scan screen for the SDK game definition.
            var scan = TrackMapTests.TrackScanFromHome(_engine, GameType.GAME_DEFINITION_ID_SDK);
            // The countdown message moves the scan screen on. The 30 frames give it time for the
            // transition, after which its navigation controller must show the gamepad.
            _engine.Deliver(new Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(30);
            return Assert.IsType<GamepadSDKVC_OD>(scan.NavigationController.VisibleViewController());
        }

        // The panel that the gamepad's button opens, with the vehicles the engine lists.
        T Panel<T>(string button) where T : Component
        {
            // Each call boots a fresh path to the gamepad, so every SDK test starts from its own
            // Home.
            var sdk = OpenSdkGamepad();
            UserTap(Part<Button>(sdk, button));
            // The panel is looked up right after the tap and before the vehicle list arrives, so
            // the delivery below fills a panel that is already on screen.
            var panel = sdk.GetComponentInChildren<T>();
            // Two cars with ids 0 and 1. Every SDK test picks index 1 and expects vehicle id 1 in
            // what is sent.
            var contents = new BaseStation.WorldMessageContents { worldVehicleParams = new BaseStation.WorldVehicleParameters(new[] { Car(0, "Skull"), Car(1, "Freewheel") }) };
            // The world contents are wrapped in a BsMessage, with zero for both leading arguments,
            // inside a FromEngineMessage.
            _engine.Deliver(new Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage { bsMessage = new BaseStation.Clad.BsMessage(0, 0,
                new BaseStation.BsMessageContents { worldMessage = new BaseStation.WorldMessage(contents) }) });
            return panel;
        }

        /// <summary>
        /// Wraps SDK contents the same way Panel wraps world contents and delivers them as if they
        /// came from the engine.
        /// </summary>
        void DeliverSdk(BaseStation.SdkMessageContents contents)
        {
            _engine.Deliver(new Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage { bsMessage = new BaseStation.Clad.BsMessage(0, 0,
                new BaseStation.BsMessageContents { sdkMessage = new BaseStation.SdkMessage(contents) }) });
        }

        /// <summary>
        /// Maps every sent message to its SDK contents without checking its kind, so callers clear
        /// _engine.Sent just before the action they check.
        /// </summary>
        List<BaseStation.SdkMessageContents> SentSdk()
        {
            return _engine.Sent.Select(m => m.bsMessage.msg.sdkMessage.messageContents).ToList();
        }

        /// <summary>
        /// Finds a component of type T by GameObject name, inactive children included. Single
        /// throws if there is no match or more than one.
        /// </summary>
        static T Part<T>(Component panel, string name) where T : Component
        {
            return panel.GetComponentsInChildren<T>(true).Single(c => c.name == name);
        }

        /// <summary>
        /// Checks that the Lights panel sends one setLights message for the chosen vehicle, light
        /// and state, and that it sends only one after being shown a second time.
        /// </summary>
        [Fact]
        public void LightsPanelSendsThePickedLightAndStateToThePickedVehicle()
        {
            var panel = Panel<SdkSetLightPanel>("Lights");
            // The lights and states the panel's dropdowns list, as its prefab holds them.
            Assert.Equal(System.Enum.GetNames(typeof(BaseStation.ESdkLightId)), Part<Dropdown>(panel, "_LightIdDropDown").options.Select(o => o.text));
            // Option 0 is "On" and option 1 is "Off", so choosing 1 below sends lightOn false.
            Assert.Equal(new[] { "On", "Off" }, Part<Dropdown>(panel, "_LightStateDropDown").options.Select(o => o.text));

            // The vehicle dropdown here is reached through SdkVehicleSelectionDropdown, not by a
            // GameObject name.
            panel.GetComponentInChildren<SdkVehicleSelectionDropdown>().Dropdown.value = 1;
            Part<Dropdown>(panel, "_LightIdDropDown").value = (int)BaseStation.ESdkLightId.MachineGuns;
            Part<Dropdown>(panel, "_LightStateDropDown").value = 1;
            _engine.Sent.Clear();
            UserTap(Part<Button>(panel, "_SendMessageButton"));

            // Assert.Single fails if the Send tap produced more than one message.
            var lights = Assert.Single(SentSdk()).setLights;
            Assert.Equal(1, lights.vehicleId);
            Assert.Equal(BaseStation.ESdkLightId.MachineGuns, lights.lightId);
            Assert.False(lights.lightOn);

            // The panel shown again (another panel, then Lights): one Send still sends one setLights.
            var sdk = panel.GetComponentInParent<GamepadSDKVC_OD>();
            // Switching to Control and back to Lights shows the panel again. A second subscription
            // to Send would then show up as two messages.
            UserTap(Part<Button>(sdk, "Control"));
            UserTap(Part<Button>(sdk, "Lights"));
            _engine.Sent.Clear();
            UserTap(Part<Button>(panel, "_SendMessageButton"));
            // The light chosen before the switch is still MachineGuns, so the panel keeps its
            // selection when it is shown again.
            Assert.Equal(BaseStation.ESdkLightId.MachineGuns, Assert.Single(SentSdk()).setLights.lightId);
        }

        /// <summary>
        /// Checks the Scripts panel: script creation needs a chosen script, the config carries the
        /// chosen vehicles and the typed field values, and Run sends the created script's token.
        /// </summary>
        [Fact]
        public void ScriptPanelCreatesAScriptForThePickedVehiclesAndRunsItByItsToken()
        {
            var panel = Panel<SdkVehicleScriptPanel>("Scripts");
            var scripts = Part<Dropdown>(panel, "_ScriptListDropdown");
            // Option 0 is a prompt, not a script, which is why the first Create below sends
            // nothing.
            Assert.Equal(new[] { "Select A Vehicle Script", "stopAtPosition" }, scripts.options.Select(o => o.text));
            _engine.Sent.Clear();
            UserTap(Part<Button>(panel, "_CreateScriptButton")); // no script picked yet: nothing to create
            Assert.Empty(_engine.Sent);

            // Choosing stopAtPosition makes the panel list vehicle selection elements and one
            // config field per setting.
            scripts.value = 1;
            var cars = panel.GetComponentsInChildren<SdkVehicleSelectionElement>();
            Assert.Equal(new[] { "Skull", "Freewheel" }, cars.Select(c => c.TypeString));
            // Selects Freewheel, id 1, which is the only id expected in controlledVehicles.
            cars[1].IsSelected = true;
            // Finds the config field whose _LabelText reads "targetLane" and types 3 into its
            // input.
            panel.GetComponentsInChildren<SdkScriptConfigGenericElement>().Single(e => Part<Text>(e, "_LabelText").text == "targetLane")
                .GetComponentInChildren<InputField>().text = "3";
            _engine.Sent.Clear();
            UserTap(Part<Button>(panel, "_CreateScriptButton"));
            var created = Assert.Single(SentSdk()).createScript;
            // The test expects the first script created here to get token 1, and the later run
            // request must carry the same token.
            Assert.Equal(1, created.scriptToken);
            Assert.Equal(new byte[] { 1 }, created.scriptConfig.stopAtPosition.controlledVehicles.vehicles);
            Assert.Equal(3, created.scriptConfig.stopAtPosition.targetLane);

            // One frame lets the active-scripts list show the new script before its toggle is
            // switched on.
            FrameLoop.Step();
            panel.GetComponentInChildren<SdkActiveScriptElement>().Toggle.isOn = true;
            _engine.Sent.Clear();
            UserTap(Part<Button>(panel, "_RunScriptButton"));
            Assert.Equal(1, Assert.Single(SentSdk()).runScript.scriptToken);
        }

        /// <summary>
        /// Checks that emptying a number field still lets the script be created, with that setting
        /// sent as 0.
        /// </summary>
        [Fact]
        public void ScriptPanelCreatesAScriptWhenANumberFieldIsCleared()
        {
            var panel = Panel<SdkVehicleScriptPanel>("Scripts");
            Part<Dropdown>(panel, "_ScriptListDropdown").value = 1;
            panel.GetComponentsInChildren<SdkVehicleSelectionElement>()[1].IsSelected = true;
            var fields = panel.GetComponentsInChildren<SdkScriptConfigGenericElement>();
            // targetLane is emptied and endRoadPieceIndex gets 2, so the sent config shows both
            // the empty case and a typed value.
            fields.Single(e => Part<Text>(e, "_LabelText").text == "targetLane").GetComponentInChildren<InputField>().text = "";
            fields.Single(e => Part<Text>(e, "_LabelText").text == "endRoadPieceIndex").GetComponentInChildren<InputField>().text = "2";
            _engine.Sent.Clear();
            UserTap(Part<Button>(panel, "_CreateScriptButton"));
            var config = Assert.Single(SentSdk()).createScript.scriptConfig.stopAtPosition;
            Assert.Equal(0, config.targetLane);
            Assert.Equal(2, config.endRoadPieceIndex);
            Assert.Equal(new byte[] { 1 }, config.controlledVehicles.vehicles);
        }

        /// <summary>
        /// Checks the Playback panel: its sequence list comes from engine messages, and its two
        /// buttons send the chosen sequence to the chosen vehicle.
        /// </summary>
        [Fact]
        public void PlaybackPanelListsTheEnginesSequencesAndSendsThePickedOneToThePickedVehicle()
        {
            var panel = Panel<SdkPlaybackSequencePanel>("Playback");
            // Each sequenceName message adds one option, in arrival order, so "Figure8" ends up at
            // index 1.
            DeliverSdk(new BaseStation.SdkMessageContents { sequenceName = new BaseStation.SdkPlaybackSeqName("Donut") });
            DeliverSdk(new BaseStation.SdkMessageContents { sequenceName = new BaseStation.SdkPlaybackSeqName("Figure8") });
            var sequences = Part<Dropdown>(panel, "_PlaybackSeqDropdown");
            Assert.Equal(new[] { "Donut", "Figure8" }, sequences.options.Select(o => o.text));

            panel.GetComponentInChildren<SdkVehicleSelectionDropdown>().Dropdown.value = 1;
            sequences.value = 1;
            _engine.Sent.Clear();
            // Load Looping and Run Once each send one message, in tap order.
            UserTap(Part<Button>(panel, "_LoadLoopingPlaybackSeqButton"));
            UserTap(Part<Button>(panel, "_RunPlaybackSeqOnceButton"));

            var sent = SentSdk();
            Assert.Equal(2, sent.Count);
            // The expected values are boxed as byte and ushort. Object equality compares boxed
            // values of the same type only, so plain ints here would not match.
            Assert.Equal(new object[] { (byte)1, "Figure8", (ushort)100 },
                new object[] { sent[0].loadLoopingPlaybackSeq.vehicleId, sent[0].loadLoopingPlaybackSeq.sequenceName, sent[0].loadLoopingPlaybackSeq.iterations });
            Assert.Equal(new object[] { (byte)1, "Figure8" }, new object[] { sent[1].runPlaybackSeqOnce.vehicleId, sent[1].runPlaybackSeqOnce.sequenceName });
        }

        /// <summary>
        /// Follows the world map flow: a tap asks the engine for a track position, the answer
        /// becomes a stop script for the chosen car, and the script's notifications trigger a run
        /// and then a delete.
        /// </summary>
        [Fact]
        public void OnTheSdkWorldMapATappedSpotBecomesAStopScriptForThePickedCarThatTheEngineRunsThenDeletes()
        {
            var panel = Panel<SdkWorldMapPanel>("WorldMap");
            // Chooses car index 1, which is the vehicle id the stop script must carry.
            panel.GetComponentInChildren<Dropdown>().value = 1;
            var track = new WorldMessageContents();
            // The track string is delivered through TrackMapTests.World, and the map then holds a
            // piece whose PieceId is 3.
            track.WorldTrackVizData = new WorldTrackVizData(true, "SLLSLL");
            _engine.Deliver(TrackMapTests.World(track));
            var piece = panel.GetComponentsInChildren<WorldMapTrackPiece>().Single(p => p.PieceId == 3);

            // A tap on a piece asks the engine where that is on the track.
            _engine.Sent.Clear();
            // The click is placed at the global UI position of local point x 0.25 on piece 3, so
            // the request must echo piece 3 and x 0.25.
            ExecuteEvents.Execute(piece.gameObject, new PointerEventData(null) { position = piece.TrackPiecePosToUiGlobalPos(new Vector3(0.25f, 0f, 0f)) }, ExecuteEvents.pointerClickHandler);
            var ask = Assert.Single(_engine.Sent).bsMessage.msg.sdkMessage.messageContents.trackPosRequest;
            Assert.Equal(3, ask.roadPieceId);
            // x is compared to 3 decimal places, which allows for the round trip through UI
            // coordinates.
            Assert.Equal(0.25f, ask.xPos, 3);

            // The engine's answer places the cursor; sending makes a stop-there script for the picked car.
            DeliverSdk(new SdkMessageContents { trackPosResponse = new SdkTrackPositionResponse(0, 0.25f, 0f, 3, 2, 0.25f, 9) });
            _engine.Sent.Clear();
            UserTap(panel.GetComponentsInChildren<Button>(true).Single(b => b.name == "_SendMessageButton"));
            var create = Assert.Single(_engine.Sent).bsMessage.msg.sdkMessage.messageContents.createScript;
            var stop = create.scriptConfig.stopAtPosition;
            Assert.Equal(new byte[] { 1 }, stop.controlledVehicles.vehicles);
            Assert.Equal(new[] { 3, 2, 9 }, new[] { stop.endRoadPieceIndex, stop.endSectionIndex, stop.targetLane });

            // The engine's script notifications: run it once made, delete it once done.
            _engine.Sent.Clear();
            // A Created notification and then a Completed one, both for the script's token, must
            // produce runScript and then deleteScript, in that order.
            foreach (var kind in new[] { EScriptNotificationType.Created, EScriptNotificationType.Completed })
                DeliverSdk(new SdkMessageContents { notification = new SdkNotification { scriptNotification = new SdkScriptNotification(create.scriptToken, kind, "") } });
            var replies = _engine.Sent.Select(m => m.bsMessage.msg.sdkMessage.messageContents).ToList();
            Assert.Equal(2, replies.Count);
            Assert.Equal(create.scriptToken, replies[0].runScript.scriptToken);
            Assert.Equal(create.scriptToken, replies[1].deleteScript.scriptToken);
        }

        static Text Field(Component panel, string name)
        {
            return panel.GetComponentsInChildren<Text>(true).Single(t => t.name == name);
        }
    }
    /// <summary>
    /// The app booted to Home with its dev features on: the scene director makes the NewGuyDev menu from the
    /// prefab that the resource cache's manifest names (the asset server's stand-in supplies it at the boot); the settings
    /// open the dev screens.
    /// </summary>
    public class DevMenuTests : EngineTest, System.IDisposable
    {
        /// <summary>
        /// Saves persistentDataPath when the class is constructed, because
        /// BootToHomeWithDevFeatures points it at a temporary folder and Dispose must put it back.
        /// </summary>
        readonly string _appData = Application.persistentDataPath;


        /// <summary>
        /// Restores the dev flag and the data path before the base tears down the engine. The
        /// re-listed IDisposable makes xUnit call this method.
        /// </summary>
        public new void Dispose()
        {
            StandInSetDevFeaturesEnabled(0);
            Application.persistentDataPath = _appData;
            base.Dispose();
        }

        /// <summary>
        /// Unlike the SDK helper, this takes the first Transform with the name and then looks for T
        /// on it. If that object lacks T it returns null rather than throwing.
        /// </summary>
        static T Part<T>(Component owner, string field) where T : Component
        {
            return owner.GetComponentsInChildren<Transform>(true).First(t => t.name == field).GetComponent<T>();
        }

        Home_ViewController BootToHomeWithDevFeatures()
        {
            // Both the data path and the dev flag are set before BootPlayerToHome, so the boot
            // sees them.
            Application.persistentDataPath = System.IO.Path.GetDirectoryName(TempFile("x")); // a clean machine
            StandInSetDevFeaturesEnabled(1);
            return BootPlayerToHome();
        }

        /// <summary>
        /// Checks that the dev menu opens to its full height, lists the rows Home registers and
        /// that a row calls its method and logs the result to the dev console.
        /// </summary>
        [Fact]
        public void DevMenuOpensAndListsTheDevRowsOfTheScreenOnShowAndARowRunsItsMethod()
        {
            var home = BootToHomeWithDevFeatures();
            var dev = SceneDirector.Instance.Context.NewGuyDev;
            Assert.NotNull(dev);
            // One frame passes before the toggle is tapped; the menu is created during the boot.
            FrameLoop.Step();

            UserTap(dev.DevToggleButton);
            FrameLoop.Run(30);
            // After 30 frames the open panel's height is 660, checked to 1 decimal place.
            Assert.Equal(660f, Part<RectTransform>(dev, "Panel").sizeDelta.y, 1);

            // The dev director registered the screen on show with the menu.
            var rows = Part<Transform>(dev, "_TestButtonList").GetComponentsInChildren<Button>(true);
            // The labels are sorted by ordinal order before comparing, so the test does not depend
            // on the order in which rows were registered.
            Assert.Equal(new[] { "FakeBuySku", "LoadDebugSoundbanks", "LoadNewStoryboardSystem", "RefreshExperimentStatus", "ToggleTaunt",
                "ToggleThrottleRev", "ToggleTrainingModule", "UnloadDebugSoundbanks" },
                rows.Select(r => r.GetComponentInChildren<Text>(true).text).OrderBy(n => n, System.StringComparer.Ordinal));

            // Setting EnableTaunt to false first makes the result of the toggle known: true, which
            // the console logs as "ToggleTaunt() => True".
            ConsoleVarMenu.SetVarWithString("EnableTaunt", "false");
            UserTap(rows.Single(r => r.GetComponentInChildren<Text>(true).text == "ToggleTaunt"));
            Assert.True(ConsoleVarMenu.GetVarAsBool("EnableTaunt"));
            Assert.Contains("ToggleTaunt() => True", Part<Text>(dev, "_DevConsole").text);
        }

        /// <summary>
        /// Opens a truck's detail in the garage, goes back through the dev menu's fixture page, and
        /// checks that the detail opens again as a new screen that still shows the truck's item.
        /// </summary>
        [Fact]
        public void FixturePagesBackLeavesATrucksDetailForTheGarageWhoseTruckThenOpensItsDetailAgain()
        {
            var home = BootToHomeWithDevFeatures();
            // The engine's trucks: the x52 carries item 21 in its top bay.
            StoreGarageTests.EveryPoolVehicleFromTheEngine(_engine, Cyvavio.Models.VehiclePool.MODEL_ID_X52);
            // Every model gets the same vehicleDataUpdated values, so only the item data below
            // differs between models.
            foreach (var id in Cyvavio.Models.VehiclePool.ModelIds)
                _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(id, 5000, 6, 4000, 6000, 3, 0, 0, 0) });
            // The game items are refreshed before the engine's item list is delivered.
            GameItem.RefreshGameItems();
            // A single add-on item with id 21. Its last array holds 16, the same id that receives
            // item 21 two lines below.
            _engine.Deliver(new FromEngineMessage { updateGameItems = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameItems(new[] { new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameItem(
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameVehicleAddOn(21, 300, 150, 2, 1, 0, "Rocket", "rocket", Cyvavio.DriveEngine.ExternalInterface.MetaGame.InteractionStyle.singleshot, "", "", "", "", "", new byte[] { 16 }), 1, 0f, true, "", "", 0.5f) }) });
            // Vehicle 16 gets one of item 21, the item the detail's top bay must show.
            _engine.Deliver(new FromEngineMessage { vehicleItemsUpdated = new VehicleItemsUpdated(16, new[] { new Item(21, 1) }) });

            // Home's garage button, the trucks tab, the truck's detail.
            UserTap(home.GetComponentInChildren<ProgressionOverlayView>().GarageButton);
            FrameLoop.Run(60);
            var garage = Assert.IsType<Garage_Storyboard>(SceneDirector.Instance.RootNavigationController.VisibleViewController());
            var tabs = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController())._TabController;
            // Tab index 2 is the trucks tab that the comment above names. The first list cell's
            // select button opens that truck's detail.
            UserTap(tabs.Tabs[2].Button);
            UserTap(tabs.TabContents[2].GetComponentInChildren<GarageHome_ListViewCell>().SelectButton);
            FrameLoop.Run(60);
            var detail = Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController());

            // The dev menu's fixture page goes back from the screen on show, to the garage; the truck's detail opens again.
            var dev = SceneDirector.Instance.Context.NewGuyDev;
            FrameLoop.Step();
            UserTap(dev.DevToggleButton);
            UserTap(Part<Button>(dev, "_TestFixtureButton"));
            FrameLoop.Step();
            // The back button lives in the TestFixtureController under _AlternateBody, which may
            // be inactive, hence the true flag.
            UserTap(Part<Button>(Part<Transform>(dev, "_AlternateBody").GetComponentInChildren<TestFixtureController>(true), "_BackButton"));
            FrameLoop.Run(60);
            // tabs is read again from the garage home that is now visible, not reused from before
            // the back.
            tabs = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController())._TabController;
            UserTap(tabs.Tabs[2].Button);
            UserTap(tabs.TabContents[2].GetComponentInChildren<GarageHome_ListViewCell>().SelectButton);
            FrameLoop.Run(60);
            var again = Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController());
            // The second detail is a new view controller, not the first one shown again.
            Assert.NotSame(detail, again);
            var truck = again.GetComponentInChildren<GarageVehicleDetailView_Trucks>();
            // The top bay holds exactly one truck item element, the item 21 delivered above.
            Assert.Single(truck.TopBayRootGameObj.GetComponentsInChildren<GarageVehicleDetail_TruckItemElement>());
        }

        /// <summary>
        /// Checks the asset dev screen opened from the fixture page: it lists the engine's projects
        /// with their progress and total size, and its download button asks the engine to fetch one
        /// project's assets.
        /// </summary>
        [Fact]
        public void FixturePageOpensTheAssetScreenWhichListsTheEnginesProjectsAndDownloadsOne()
        {
            var home = BootToHomeWithDevFeatures();
            var dev = SceneDirector.Instance.Context.NewGuyDev;
            FrameLoop.Step();
            UserTap(dev.DevToggleButton);
            UserTap(Part<Button>(dev, "_TestFixtureButton"));
            FrameLoop.Step();
            var fixtures = Part<Transform>(dev, "_AlternateBody").GetComponentInChildren<TestFixtureController>(true);
            // The RamsDevUI button is found by its label text, among the buttons under
            // _ButtonContainer.
            var rams = Part<Transform>(fixtures, "_ButtonContainer").GetComponentsInChildren<Button>(true)
                .Single(b => b.GetComponentInChildren<Text>(true).text == "RamsDevUI");

            // What the engine reports of its content projects: the base and the server's pack, now downloading.
            _engine.Deliver(new FromEngineMessage { ramsProjectCount = new RamsProjectCount(2) });
            _engine.Deliver(new FromEngineMessage { ramsProjectStatus = new RamsProjectStatus("od-base", "Base", "", 3, 1,
                RamsProjectState.Committed, RamsProjectUpdateStatus.CommittedManifest, 0, false, 2500, 0, 0, 100) });
            _engine.Deliver(new FromEngineMessage { ramsProjectStatus = new RamsProjectStatus("od-chapter-2", "Chapter 2", "", 1, 1,
                RamsProjectState.Registered, RamsProjectUpdateStatus.FetchingAssets, 0, false, 1000, 0, 0, 45) });

            UserTap(rams);
            FrameLoop.Run(60);
            var screen = Assert.IsType<RamsDevUI_ViewController>(home.NavigationController.VisibleViewController());
            // Sorting by name keeps the checks independent of the order in which the views are
            // laid out.
            var projects = screen.GetComponentsInChildren<RamsDevUI_ProjectView>().OrderBy(p => p.ProjectNameText.text).ToList();
            Assert.Equal(new[] { "od-base", "od-chapter-2" }, projects.Select(p => p.ProjectNameText.text));
            Assert.Equal(new[] { "100%", "45%" }, projects.Select(p => p.DownloadProgressText.text));
            Assert.Equal("Total Cached Size: 2.5KB", Part<Text>(screen, "_TotalSizeText").text);
            // The base project, at 100%, has its download button disabled.
            Assert.False(projects[0].DownloadAssetsButton.interactable);

            _engine.Sent.Clear();
            UserTap(projects[1].DownloadAssetsButton);
            // The download tap sends one requestAssetUpdate for "od-chapter-2" with FetchAssets.
            var request = Assert.Single(_engine.Sent).requestAssetUpdate;
            Assert.Equal(new object[] { "od-chapter-2", UpdateMode.FetchAssets }, new object[] { request.projectName, request.updateMode });
        }

        // Home's settings, then their dev button.
        AppSettingsDev_ViewController OpenAppSettingsDev()
        {
            // Every call boots a fresh Home with dev features on and then opens Settings and their
            // dev screen, waiting 60 frames after each tap.
            var home = BootToHomeWithDevFeatures();
            var nav = home.NavigationController;
            UserTap(Part<Button>(home, "_SettingsButton"));
            FrameLoop.Run(60);
            UserTap(Part<Button>(nav.VisibleViewController(), "_devButton"));
            FrameLoop.Run(60);
            return Assert.IsType<AppSettingsDev_ViewController>(nav.VisibleViewController());
        }

        /// <summary>
        /// Checks the app dev settings: the onboarding switch saves its preference and updates its
        /// label and the FTUE button, Reset clears the preferences, and a view test opens once and
        /// is destroyed on close.
        /// </summary>
        [Fact]
        public void AppDevSettingsOpenFromTheSettingsScreenSaveTheOnboardingSwitchResetThePrefsAndOpenTheViewTestWhoseCloseDismissesIt()
        {
            var screen = OpenAppSettingsDev();

            // The starting state is read first, so the test holds whichever way onboarding begins.
            bool wasEnabled = OnboardingDirector.IsOnboardingEnabled();
            // ToggleOnboardingButton is a non-public instance field, read through reflection. If
            // the field is renamed, GetField returns null and the test fails there.
            var onboarding = (Button)typeof(AppSettingsDev_ViewController).GetField("ToggleOnboardingButton",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(screen);
            UserTap(onboarding);
            // -1 is the fallback for a missing key, so the check also proves the tap wrote the
            // key.
            Assert.Equal(wasEnabled ? 0 : 1, CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.OnboardingEnabled, -1));
            Assert.Equal(wasEnabled ? "Disabled" : "Enabled", onboarding.GetComponentInChildren<Text>().text);
            // FTUEButton is interactable only while onboarding is on after the tap.
            Assert.Equal(!wasEnabled, Part<Button>(screen, "FTUEButton").interactable);

            CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount, 4);
            // The reset removes keys set by this test and by the switch above.
            UserTap(Part<Button>(screen, "ResetPrefsButton"));
            Assert.False(CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.OpenPlayVisitCount));
            Assert.False(CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.OnboardingEnabled));

            BackTappedTwice(Part<Button>(screen, "ViewControllerTestButton")); // tapped again within its fade: refused
            FrameLoop.Run(60);
            var viewTest = Assert.IsType<ViewTest_ViewController>(screen.PresentedViewController);
            // There is one ViewTest under the screen, so the second tap did not present another.
            Assert.Single(screen.GetComponentsInChildren<ViewTest_ViewController>(true));
            BackTappedTwice(viewTest.CloseButton);
            FrameLoop.Run(60);
            Assert.Empty(screen.GetComponentsInChildren<ViewTest_ViewController>(true));
            Assert.Null(screen.PresentedViewController);
            // Unity's == operator reports a destroyed object as null even though the C# reference
            // is still set, so this checks that the view was destroyed.
            Assert.True(viewTest == null); // destroyed
            Assert.Same(screen, screen.NavigationController.VisibleViewController());
        }

        // The app dev settings' dev settings, then their sound board: its navigation controller, presented over them, shows the boards list.
        Cyvavio.Dev.SoundBoard_Root_ViewController OpenSoundBoard()
        {
            var nav = OpenAppSettingsDev().NavigationController;
            UserTap(Part<Button>(nav.VisibleViewController(), "DevSettingsButton"));
            FrameLoop.Run(60);
            var settings = Assert.IsType<Cyvavio.Dev.AppSettings_Dev_ViewController>(nav.VisibleViewController());
            UserTap(Part<Button>(settings, "SoundBoardButton"));
            FrameLoop.Run(60);
            // The settings screen presents a separate NavigationController, whose visible
            // controller is the board list.
            return Assert.IsType<Cyvavio.Dev.SoundBoard_Root_ViewController>(Assert.IsType<Cyvavio.Core.UI.Navigation.NavigationController>(settings.PresentedViewController).VisibleViewController());
        }

        /// <summary>
        /// Checks that the UI audio board lists every generic event and music state and that
        /// tapping one of each sends the matching audio messages.
        /// </summary>
        [Fact]
        public void DevSettingsOpenTheSoundBoardWhoseUIAudioBoardPostsThePickedEventAndMusicState()
        {
            var board = OpenSoundBoard();
            var nav = board.NavigationController;
            UserTap(Part<Button>(board, "_UIAudioButton"));
            FrameLoop.Run(60);
            var lists = Assert.IsType<Cyvavio.Dev.Soundboard_UI_Music_VC>(nav.VisibleViewController()).GetComponentsInChildren<Cyvavio.Core.UI.ListView>();
            // The first ListView holds the events and the second the music states, in hierarchy
            // order.
            Cyvavio.Core.UI.ListView events = lists[0], music = lists[1];
            Assert.Equal(System.Enum.GetValues(typeof(Cyvavio.AudioMetaData.GameEvent.GenericEvent)).Length, events.Count);
            Assert.Equal(System.Enum.GetValues(typeof(Cyvavio.AudioMetaData.GameState.Musicstate)).Length, music.Count);

            _engine.Sent.Clear();
            // Cells 3 and 2 are arbitrary picks. The checks compare each cell's title with what is
            // sent, not with fixed names.
            var eventCell = (Cyvavio.UI.ListViewDefaultCell)events.Get(3);
            UserTap(eventCell.CellButton);
            var musicCell = (Cyvavio.UI.ListViewDefaultCell)music.Get(2);
            UserTap(musicCell.CellButton);
            // Only audio messages are kept, so anything else the taps send does not affect the
            // count of two.
            var sent = _engine.Sent.Where(m => m.GetTag() == ToEngineMessage.Tag.audioMessageUnion).Select(m => m.audioMessageUnion).ToList();
            Assert.Equal(2, sent.Count);
            Assert.Equal(eventCell.Title, sent[0].postAudioEvent.audioEvent.ToString());
            // The music state goes through uint into the Musicstate enum, so its name can be
            // compared with the cell's title.
            Assert.Equal(musicCell.Title, ((Cyvavio.AudioMetaData.GameState.Musicstate)(uint)sent[1].postAudioMusicState.gameState).ToString());
        }

        /// <summary>
        /// Native calls into DriveEngine. Set replaces the engine's vehicle filter with len ids.
        /// Get fills up to len ids into the array and returns how many the filter holds.
        /// </summary>
        [DllImport("DriveEngine")] static extern int VehicleServicesSetVehicleFilter(ulong[] vehicleIds, uint len);
        [DllImport("DriveEngine")] static extern uint VehicleServicesGetVehicleFilter(uint len, ulong[] vehicleIds);

        /// <summary>
        /// Seeds the engine's vehicle filter, checks that the car pool lists those cars, moves one
        /// car out and checks that Back saves the rest as the new filter.
        /// </summary>
        [Fact]
        public void DevSettingsCarPoolListsThePoolTheEngineKeptAndSavesWhatIsLeftInItAsTheVehicleFilter()
        {
            // The engine's vehicle filter as an earlier run left it: a Skull and a Groundshock.
            ulong skull = 9UL << 32 | 1, groundshock = 8UL << 32 | 2;
            VehicleServicesSetVehicleFilter(new[] { skull, groundshock }, 2);
            // The finally block empties the filter even when an assertion fails.
            try
            {
                var nav = OpenAppSettingsDev().NavigationController;
                UserTap(Part<Button>(nav.VisibleViewController(), "DevSettingsButton"));
                FrameLoop.Run(60);
                var settings = Assert.IsType<Cyvavio.Dev.AppSettings_Dev_ViewController>(nav.VisibleViewController());
                UserTap(Part<Button>(settings, "CarPoolButton"));
                FrameLoop.Run(30);
                var pool = Assert.IsType<OverDevCarPool>(settings.PresentedViewController);
                // Returns the CarPoolCells under the named container, either the pool or the
                // available list.
                Func<string, CarPoolCell[]> cells = grid => Part<Transform>(pool, grid).GetComponentsInChildren<CarPoolCell>();
                // Only the first four characters of each label are compared, sorted, so the rest
                // of the label does not matter here.
                Assert.Equal(new[] { "0001", "0002" }, cells("PoolContainer").Select(c => c._identifierLabel.text.Substring(0, 4)).OrderBy(t => t));
                Assert.Empty(cells("AvailableContainer"));

                // A tap takes the Skull out of the pool; Back saves the pool left as the engine's vehicle filter.
                UserTap(cells("PoolContainer").Single(c => c._identifierLabel.text.StartsWith("0001"))._button);
                // The Skull cell moves to the available container, which was empty before.
                Assert.Single(cells("AvailableContainer"));
                // Back is what saves the filter. The 30 frames allow for the screen closing before
                // the engine is read.
                UserTap(Part<Button>(pool, "BackButton"));
                FrameLoop.Run(30);
                var filter = new ulong[2];
                // The buffer allows two ids, but the engine reports 1, and the one left is the
                // Groundshock.
                Assert.Equal(1u, VehicleServicesGetVehicleFilter(2, filter));
                Assert.Equal(groundshock, filter[0]);
            }
            finally { VehicleServicesSetVehicleFilter(new ulong[0], 0); } // the engine as a fresh run has it
        }

        /// <summary>
        /// Checks the sound board: its volume panels show the saved volumes, a slider change is
        /// saved, each board lists its items, back goes one step, and no error is logged along the
        /// way.
        /// </summary>
        [Fact]
        public void TheSoundBoardShowsTheKeptVolumesEachBoardListsItsEventsOneStepInAndItsBackLeavesForTheDevSettingsWithTheMovedSliderSaved()
        {
            // The sound board and each of its boards open and close with no error logged (no subscription duplicated).
            var errors = new List<string>();
            // Only Error-level messages are collected. The handler is removed in finally, and the
            // errors are checked after that, so the check runs only once the handler is detached.
            System.Action<string, LogType> logged = (message, type) => { if (type == LogType.Error) errors.Add(message); };
            Debug.onLog += logged;
            try
            {
                var board = OpenSoundBoard();
                var panels = board.GetComponentsInChildren<Cyvavio.Dev.VolumeChannelPanel>();
                Assert.Equal(new[] { "Music Volume", "SFX Volume", "Voice Volume", "Vehicle Throttle" }, panels.Select(p => Part<Text>(p, "_Title").text));
                // The four volumes are read before anything changes, so the later checks compare
                // against them.
                var kept = new float[] { Cyvavio.Audio.GameAudioClient.VolumeMusic, Cyvavio.Audio.GameAudioClient.VolumeSFX, Cyvavio.Audio.GameAudioClient.VolumeVoice, Cyvavio.Audio.GameAudioClient.VolumeVehicleThrottle };
                Assert.Equal(kept, panels.Select(p => p.VolumeValue)); // the volumes the player keeps
                Assert.Equal("Play", Part<Text>(panels[0], "Title").text); // the title under its play button
                // A slider value of 60.4 is stored as a whole 60 in both GameAudioClient and the
                // preference. The SFX volume stays as it was.
                Part<Slider>(panels[0], "VolumeSlider").value = 60.4f;
                Assert.Equal(60, Cyvavio.Audio.GameAudioClient.VolumeMusic);
                Assert.Equal(60, CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.AudioVolumeMusic, -1));
                Assert.Equal(kept[1], Cyvavio.Audio.GameAudioClient.VolumeSFX);

                // Each board lists its events (and the commanders, cars or items they are for): the cars of the start's catalogue of every model.
                int Count(System.Type t) { return System.Enum.GetValues(t).Length; }
                // Each entry names the board's button, the view controller type it must open and
                // the expected count of every ListView on it, in hierarchy order.
                var boards = new (string button, System.Type screen, int[] lists)[] {
                    ("_CommanderVOButton", typeof(Cyvavio.Dev.SoundBoard_CommanderVO_ViewController), new[] { CommanderType.GetCommanderTypes().Count, Count(typeof(Cyvavio.DriveEngine.EmotionService.CommanderEmotionEvent)) }),
                    ("_VehicleVOButton", typeof(Cyvavio.Dev.Soundboard_VehicleVO_ViewController), new[] { Cyvavio.Models.VehiclePool.ModelIds.Length, Count(typeof(Cyvavio.DriveEngine.EmotionService.VehicleEmotionEvent)) }),
                    ("_VehicleItemButton", typeof(Cyvavio.Dev.VehicleItem_ViewController), new[] { GameItem.GetItems().Count, Count(typeof(Cyvavio.DriveEngine.Audio.Soundboard.ItemEventType)) }),
                    ("_EngineThrottleButton", typeof(Soundboard_EngineThrottle_VC), new[] { Cyvavio.Models.VehiclePool.ModelIds.Length }),
                    ("_AnnouncerButton", typeof(Cyvavio.Dev.Soundboard_VO_ViewController), new[] { Count(typeof(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent)), 1 }) };
                var nav = board.NavigationController;
                // The board's navigation controller was presented by the dev settings, which the
                // loop checks after every back.
                var settings = (Cyvavio.Dev.AppSettings_Dev_ViewController)nav.PresentingViewController;
                // For each board: open it, check its type and list counts, then go back one step
                // to the board list while it stays presented.
                foreach (var b in boards)
                {
                    UserTap(Part<Button>(board, b.button));
                    FrameLoop.Run(60);
                    var screen = nav.VisibleViewController();
                    Assert.IsType(b.screen, screen);
                    Assert.Equal(b.lists, screen.GetComponentsInChildren<Cyvavio.Core.UI.ListView>().Select(l => l.Count));
                    UserTap(nav.NavigationBar.BackButton); // one step back: the boards list, over the dev settings still
                    FrameLoop.Run(60);
                    Assert.Same(board, nav.VisibleViewController());
                    Assert.Same(nav, settings.PresentedViewController);
                }
                // The music volume set earlier is still 60 after every board has been visited, and
                // the others are unchanged.
                Assert.Equal(new[] { 60f, kept[1], kept[2], kept[3] }, board.GetComponentsInChildren<Cyvavio.Dev.VolumeChannelPanel>().Select(p => p.VolumeValue)); // kept
                UserTap(nav.NavigationBar.BackButton); // the boards list's back leaves the sound board for the dev settings
                FrameLoop.Run(60);
                Assert.Null(settings.PresentedViewController);
                Assert.Same(settings, settings.NavigationController.VisibleViewController());
                // The int 60 widens to float in the array initializer, so it matches the float
                // volumes.
                Assert.Equal(new[] { 60, kept[1], kept[2], kept[3] }, new float[] { Cyvavio.Audio.GameAudioClient.VolumeMusic, Cyvavio.Audio.GameAudioClient.VolumeSFX, Cyvavio.Audio.GameAudioClient.VolumeVoice, Cyvavio.Audio.GameAudioClient.VolumeVehicleThrottle });
            }
            finally { Debug.onLog -= logged; }
            Assert.Empty(errors);
        }

        /// <summary>
        /// Checks the console var menu: Save All and Load All write and read the engine's vars, and
        /// the window lists each var with a toggle.
        /// </summary>
        [Fact]
        public void ConsoleVarsSavedFromTheDevMenusConsoleVarMenuAreLoadedBackThroughTheEngine()
        {
            BootToHomeWithDevFeatures();
            // The menu is a component inside the NewGuyDev object, and tapping its own Button
            // opens the window.
            var menu = SceneDirector.Instance.Context.NewGuyDev.GetComponentInChildren<ConsoleVarMenu>();
            ConsoleVarMenu.SetVarWithString("EnableTaunt", "false"); // as Home's taunt toggle sets it
            ConsoleVarMenu.SetVarWithString("DevTest.Laps", "7");
            UserTap(menu.GetComponent<Button>());

            // The player's frames run the menu's window.
            GUI.Tap("Save All");
            // Each GUI.Tap is followed by a frame step before its effect is checked or the next
            // tap is made.
            FrameLoop.Step();
            // The var is changed to 9 after the save, so reading 7 after Load All shows that the
            // saved value came back.
            ConsoleVarMenu.SetVarWithString("DevTest.Laps", "9");
            GUI.Tap("Load All");
            FrameLoop.Step();
            Assert.Equal(7, ConsoleVarMenu.GetVarAsInt64("DevTest.Laps"));

            // It lists the engine's vars: EnableTaunt's row has its toggle.
            GUI.Tap("false");
            // Tapping the "false" label flips EnableTaunt, which was set to false above, so the
            // engine then reads true.
            FrameLoop.Step();
            Assert.True(ConsoleVarMenu.GetVarAsBool("EnableTaunt"));
        }

        /// <summary>
        /// Records a tap on Home into two files named in the field, checks that both are listed,
        /// plays each back as many times as typed, and deletes one with a long press.
        /// </summary>
        [Fact]
        public void DevMenusPlaybackPageRecordsTapsOnHomeIntoTwoFilesNamedByTypingListsBothPlaysEachBackAndDeletesOneAfterALongPress()
        {
            var home = BootToHomeWithDevFeatures();
            var dev = SceneDirector.Instance.Context.NewGuyDev;
            FrameLoop.Step();
            UserTap(dev.DevToggleButton);
            UserTap(Part<Button>(dev, "_PlaybackButton"));
            FrameLoop.Step();
            // The playback page lives under _AlternateBody, which may be inactive, hence the true
            // flag.
            var playback = Part<Transform>(dev, "_AlternateBody").GetComponentInChildren<OverDevPlayback>(true);
            var fileName = Part<InputField>(playback, "FileName");
            Assert.Equal("Playback", fileName.text); // the field's name to begin with
            var record = Part<Button>(playback, "Record");

            // Each loop pass records into one file: type the name, start recording, tap the prize
            // button, close the loot stash, stop.
            foreach (var name in new[] { "DevTest", "DevTest2" })
            {
                fileName.text = name; // typed
                // While recording, Automation reports IsRecording and the button reads "Stop".
                // After stopping it reads "Record" and Automation is idle.
                UserTap(record);
                Assert.True(Cyvavio.Core.UI.Automation.Automation.Instance.IsRecording);
                Assert.Equal("Stop", record.GetComponentInChildren<Text>().text);

                // A tap on Home's prize button is recorded (the scene's event system selects what is pressed); it shows the
                // loot stash, which the player closes.
                var prize = Part<Button>(home, "_PrizeButton").gameObject;
                // Pointer down, a pressed mouse button and one frame, then up and click. The tap
                // spans a frame this way, with the button held during it.
                ExecuteEvents.Execute(prize, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
                Input.PressMouseButton(0);
                FrameLoop.Step();
                ExecuteEvents.Execute(prize, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
                ExecuteEvents.Execute(prize, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                FrameLoop.Run(30);
                UserTap(Part<Button>(Assert.IsType<LootStash_ViewController>(home.PresentedViewController), "_closeButton"));
                FrameLoop.Run(30);
                Assert.Null(home.PresentedViewController);
                UserTap(record);
                Assert.True(Cyvavio.Core.UI.Automation.Automation.Instance.IsIdle);
                Assert.Equal("Record", record.GetComponentInChildren<Text>().text);
                // One frame after stopping, before the next file is recorded.
                FrameLoop.Step();
            }
            // The page lists both recordings, and nothing else the player keeps there.
            var files = Part<Transform>(playback, "Files").GetComponentsInChildren<Button>().Select(b => b.GetComponentInChildren<Text>().text).Where(n => n.EndsWith(".txt"));
            // Only names ending in ".txt" are kept, and they are sorted, so other buttons under
            // Files do not matter.
            Assert.Equal(new[] { "DevTest.txt", "DevTest2.txt" }, files.OrderBy(n => n));

            // Each recording's cell, pressed and let go, plays its tap back as many times as the page's count field says (empty:
            // once): the loot stash shows again, once a play, each over the last; the player closes each.
            var count = Part<InputField>(playback, "PlayTimes");
            // An empty count field plays once and "2" plays twice. Each play shows one more loot
            // stash on top of the last.
            foreach (var (name, typed, plays) in new[] { ("DevTest.txt", "", 1), ("DevTest2.txt", "2", 2) })
            {
                count.text = typed; // typed
                var cell = Part<Transform>(playback, "Files").GetComponentsInChildren<Button>().Single(b => b.GetComponentInChildren<Text>().text == name);
                // Down and up with no frame in between is a short press, which plays the file. The
                // long press further down deletes one.
                ExecuteEvents.Execute(cell.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
                ExecuteEvents.Execute(cell.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
                // Waits at most 300 frames for the playback to finish, and fails if Automation is
                // not idle by then.
                Assert.True(FrameLoop.RunUntil(() => Cyvavio.Core.UI.Automation.Automation.Instance.IsIdle, 300));
                FrameLoop.Run(30);
                Assert.IsType<LootStash_ViewController>(home.PresentedViewController);
                var stashes = home.GetComponentsInChildren<LootStash_ViewController>();
                Assert.Equal(plays, stashes.Length);
                // The stashes are closed in reverse, so the last one found is closed first, with
                // 30 frames after each close.
                foreach (var stash in stashes.Reverse())
                {
                    UserTap(Part<Button>(stash, "_closeButton"));
                    FrameLoop.Run(30);
                }
            }

            // A press held over a second asks on the root's foreground view; Yes deletes the file.
            var file = Assert.Single(Part<Transform>(playback, "Files").GetComponentsInChildren<Button>(), b => b.GetComponentInChildren<Text>().text == "DevTest.txt");
            // The same PointerEventData is used for down and up, so the up ends the press the down
            // began.
            var press = new PointerEventData(null);
            ExecuteEvents.Execute(file.gameObject, press, ExecuteEvents.pointerDownHandler);
            FrameLoop.Run(90);
            ExecuteEvents.Execute(file.gameObject, press, ExecuteEvents.pointerUpHandler);
            var alert = Assert.Single(SceneDirector.Instance.RootNavigationController.ForegroundView.GetComponentsInChildren<Cyvavio.Core.UI.Navigation.AlertView>());
            Assert.Equal("Delete File", alert.Title);
            FrameLoop.Run(30);
            UserTap(Part<Button>(alert, "_OKButton"));
            FrameLoop.Step();
            // The recording lived in persistentDataPath, the temporary folder set at boot, and is
            // gone after Yes.
            Assert.False(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "DevTest.txt")));
            Assert.DoesNotContain("DevTest.txt", Part<Transform>(playback, "Files").GetComponentsInChildren<Text>().Select(t => t.text));
        }

        /// <summary>
        /// Checks the dev reboot: after the alert's OK the app goes back to its loading scene,
        /// boots to Home again with each engine table received once, and keeps exactly one dev
        /// menu.
        /// </summary>
        [Fact]
        public void HomesDevRebootButtonAsksThenStartsTheAppAgainFromTheLoadingScene()
        {
            var home = BootToHomeWithDevFeatures();
            UserTap(Part<Button>(home, "_DevRebootButton"));
            // 40 frames let the alert appear before its OK button is looked up.
            FrameLoop.Run(40);
            var alert = Assert.Single(home.GetComponentsInChildren<Cyvavio.Core.UI.Navigation.AlertView>());
            UserTap(alert.GetComponentsInChildren<Button>(true).Single(b => b.name == "_OKButton"));

            // After OK there is a loading view, and the first Home is destroyed, which Unity's ==
            // null detects.
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<AppLoadingView>());
            Assert.True(home == null);
            // The start again asks for the engine's tables again, and each answer is handled once.
            var log = new List<string>();
            // Every log message is kept, so the checks below can count the lines about
            // subscriptions and tables.
            System.Action<string, LogType> logged = (message, type) => log.Add(message);
            Debug.onLog += logged;
            // Runs up to 3600 frames. On each one the player reports the engine state and answers
            // the engine, until Home is reached.
            try { Assert.True(FrameLoop.RunUntil(() => { UnityPlayer.Player.ReportEngineState(); UnityPlayer.Player.AnswerEngine(); return UnityPlayer.Player.HomeReached(); }, 3600)); }
            finally { Debug.onLog -= logged; }
            Assert.DoesNotContain(log, m => m.Contains("duplicating an existing subscription"));
            // Each of these log lines must appear exactly once, which shows that each table was
            // asked for and handled only once after the reboot.
            foreach (var table in new[] { "GameTypeDelegate.receivedGameTypes", "VehicleTypeDelegate.receivedVehicleTypes", "GameItemDelegate.receivedItems",
                "GameUpgradeGen2.ReceiveUpgradeList", "LootDrops.ReceiveLootDropList", "MedalTypeDelegate.receivedMedals", "AvatarData.ReceiveAvatarMetaData: CharCount" })
                Assert.Single(log, m => m.Contains(table));
            Assert.Single(UnityEngine.Object.FindObjectsOfType<NewGuyDev>()); // the dev menu lives on, one
        }

        // What the engine stand-in keeps of the world view camera, and the recording it rewinds through.
        [DllImport("DriveEngine")] static extern void StandInWorldVizCamera(out int mode, out int width, out int height, out float fieldOfView);
        /// <summary>
        /// The rewind test records from 0.0 to 1.0 with 0.5 per frame, which gives the times 0, 0.5
        /// and 1 that its text steps through.
        /// </summary>
        [DllImport("DriveEngine")] static extern void StandInWorldVizRecord(double oldest, double latest, double frameTime);

        // The dev settings' road view button: the UI scene with the world view beside it.
        void OpenWorldView()
        {
            // Opens the dev settings from a fresh boot and taps RoadVizButton, with 30 frames for
            // the scene to open.
            UserTap(Part<Button>(OpenAppSettingsDev(), "RoadVizButton"));
            FrameLoop.Run(30);
        }

        /// <summary>
        /// Checks that the world view opens beside the UI, switching the root canvas scaler's
        /// reference width, and that the engine's camera switches mode.
        /// </summary>
        [Fact]
        public void WorldViewOpensBesideTheUIAndItsCameraSwitchesBetween3DAnd2D()
        {
            OpenWorldView();
            var scaler = GameObject.FindGameObjectWithTag("RootCanvas").GetComponent<CanvasScaler>();
            var switcher = UnityEngine.Object.FindObjectOfType<WorldVizCameraSwitch>();
            // The root navigation controller sits under a CanvasScaler, the one whose reference
            // width the switch changes.
            Assert.NotNull(SceneDirector.Instance.RootNavigationController.GetComponentInParent<CanvasScaler>());

            // 1920 px at 326 dpi is under 6 inches: the world view takes the top-left three quarters.
            UserTap(switcher.GetComponent<Button>());
            Assert.True(switcher.WorldVizCameraBSScene.enabled);
            Assert.Equal(new Rect(0f, 0.25f, 0.75f, 0.75f), switcher.WorldVizCameraBSScene.rect);
            // While the world view is on, the reference width is 3840, twice the 1920 it goes back
            // to when the view is turned off.
            Assert.Equal(3840f, scaler.referenceResolution.x);

            UserTap(UnityEngine.Object.FindObjectOfType<WorldVizCameraMode>().GetComponent<Button>());
            int m, w, h; float fov;
            StandInWorldVizCamera(out m, out w, out h, out fov);
            // The first mode tap sets mode 3 at 1440 by 810 with a field of view of 60. 1440 is
            // three quarters of the 1920 reference width.
            Assert.Equal(new object[] { 3, 1440, 810, 60f }, new object[] { m, w, h, fov });

            UserTap(UnityEngine.Object.FindObjectOfType<WorldVizCameraMode>().GetComponent<Button>());
            StandInWorldVizCamera(out m, out w, out h, out fov);
            // The second tap sets mode 2. Only the mode is checked here.
            Assert.Equal(2, m);

            UserTap(switcher.GetComponent<Button>());
            Assert.False(switcher.WorldVizCameraBSScene.enabled);
            Assert.Equal(1920f, scaler.referenceResolution.x);
        }

        /// <summary>
        /// Checks that the rewind buttons step one frame per tap and that a held button repeats.
        /// </summary>
        [Fact]
        public void WorldViewsRewindStepsBackAndForwardThroughTheRecording()
        {
            OpenWorldView();
            StandInWorldVizRecord(0.0, 1.0, 0.5);
            var prev = UnityEngine.Object.FindObjectOfType<RewindPrevFrame>();
            var next = UnityEngine.Object.FindObjectOfType<RewindNextFrame>();
            var text = UnityEngine.Object.FindObjectOfType<RewindTime>().GetComponent<Text>();
            // After one frame the time text shows the latest time, 1.00, and the range 0.00~1.00.
            FrameLoop.Step();
            Assert.Equal("CurrentTime: 1.00\nTimeRange: 0.00~1.00", text.text);

            var press = new PointerEventData(null);
            ExecuteEvents.Execute(prev.gameObject, press, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(prev.gameObject, press, ExecuteEvents.pointerUpHandler);
            FrameLoop.Step();
            Assert.Equal("CurrentTime: 0.50\nTimeRange: 0.00~1.00", text.text);

            // Next steps as soon as it is pressed: the text is back at 1.00 before the up arrives.
            ExecuteEvents.Execute(next.gameObject, press, ExecuteEvents.pointerDownHandler);
            FrameLoop.Step();
            Assert.Equal("CurrentTime: 1.00\nTimeRange: 0.00~1.00", text.text);
            ExecuteEvents.Execute(next.gameObject, press, ExecuteEvents.pointerUpHandler);

            // Held down, the button steps once at once, then after half a second once each fixed frame.
            ExecuteEvents.Execute(prev.gameObject, press, ExecuteEvents.pointerDownHandler);
            // The press steps 1.00 to 0.50 at once. 15 frames later it has not stepped again, and
            // two more frames take it to 0.00.
            FrameLoop.Run(15);
            Assert.Equal("CurrentTime: 0.50\nTimeRange: 0.00~1.00", text.text);
            FrameLoop.Run(2);
            Assert.Equal("CurrentTime: 0.00\nTimeRange: 0.00~1.00", text.text);
        }

        /// <summary>
        /// Returns the text of each row button in the menu's list, inactive rows included, in
        /// hierarchy order.
        /// </summary>
        static string[] DevRows(NewGuyDev dev)
        {
            return Part<Transform>(dev, "_TestButtonList").GetComponentsInChildren<Button>(true).Select(r => r.GetComponentInChildren<Text>(true).text).ToArray();
        }

        /// <summary>
        /// Checks that after a dev reboot the menu lists the new Home's eight rows only once, and
        /// that opening Profile clears them.
        /// </summary>
        [Fact]
        public void AfterHomesDevRebootProfileOpensAndTheDevRowsFollowEachScreen()
        {
            var home = BootToHomeWithDevFeatures();
            UserTap(Part<Button>(home, "_DevRebootButton"));
            FrameLoop.Run(40);
            UserTap(Part<Button>(Assert.Single(home.GetComponentsInChildren<Cyvavio.Core.UI.Navigation.AlertView>()), "_OKButton"));
            // The same frame loop as the reboot test: report the state and answer the engine until
            // Home is reached, for at most 3600 frames.
            Assert.True(FrameLoop.RunUntil(() => { UnityPlayer.Player.ReportEngineState(); UnityPlayer.Player.AnswerEngine(); return UnityPlayer.Player.HomeReached(); }, 3600));
            // Exactly one Home view controller is active after the reboot. The test uses it from
            // here on.
            home = UnityEngine.Object.FindObjectsOfType<Home_ViewController>().Single(vc => vc.isActiveAndEnabled);
            var dev = SceneDirector.Instance.Context.NewGuyDev;
            Assert.Equal(8, DevRows(dev).Length); // this Home's rows, once: the first Home's left the menu with its scene
            Assert.Single(DevRows(dev), "LoadNewStoryboardSystem");

            UserTap(home.GetComponentInChildren<ProgressionOverlayView>().ProfileButton);
            FrameLoop.Run(60);
            Assert.IsType<Profile_Storyboard>(home.NavigationController.VisibleViewController());
            Assert.Empty(DevRows(dev)); // Home's left with it; Profile has none of its own
        }

        /// <summary>
        /// Checks that Home's LoadNewStoryboardSystem row reaches the other Home, whose coin shop
        /// sends a reroll at cost 100 and then disables the button.
        /// </summary>
        [Fact]
        public void HomesDevRowLoadNewStoryboardSystemReachesTheSecondSystemsHomeWhoseCoinShopRerolls()
        {
            BootToHomeWithDevFeatures();
            var dev = SceneDirector.Instance.Context.NewGuyDev;
            // The helper goes through the dev row and returns that Home, whose rows include
            // ShowCelebrationUnlockView.
            var sbHome = HomesDevRowLoadNewStoryboardSystem();
            Assert.Contains("ShowCelebrationUnlockView", DevRows(dev)); // the second system's Home's

            // Its coin shop, with the coins the engine's profile gives: a reroll goes to the engine at the shipped cost.
            _engine.Deliver(StoreCacheTests.Coins(150));
            var nav = sbHome.NavigationController;
            UserTap(Part<Button>(sbHome, "_CoinShopButton"));
            FrameLoop.Run(60);
            var shop = Assert.IsType<sb_CoinShop_ViewController>(nav.NavigationView.ViewController);
            // The coin shop adds its own LoadYesterday row to the dev menu.
            Assert.Contains("LoadYesterday", DevRows(dev));
            var slots = new ItemShopSlot[0]; // today's slots sold out
            // An empty slot list, with 0 as the last argument. The engine's answer after the
            // reroll comes back with 1 there.
            _engine.Deliver(new FromEngineMessage { currentShopItemsCallback = new CurrentShopItemsCallback(slots, false, new CommanderPickItem(), 3725000, 0) });
            var reroll = Part<Button>(shop, "_RefreshButton");
            UserTap(reroll);
            // The reroll is sent with cost 100 and index 1, the next roll after the 0 just
            // delivered.
            Assert.Equal(100u, _engine.Sent.Last().reRoll.rollCost);
            Assert.Equal(1, _engine.Sent.Last().reRoll.rollIndex);

            // The engine takes the coins and sends the new slots; the 50 left fall short of the next one.
            _engine.Deliver(StoreCacheTests.Coins(50));
            _engine.Deliver(new FromEngineMessage { currentShopItemsCallback = new CurrentShopItemsCallback(slots, false, new CommanderPickItem(), 3725000, 1) });
            // The button turns off once the 50 coins and the new slots have arrived and 150 frames
            // have passed. The next cost is not shown by the test.
            FrameLoop.Run(150);
            Assert.False(reroll.interactable);
        }

        /// <summary>
        /// Checks that a var reset with its "*" in the menu shows its default value and default
        /// flag when the menu is closed and opened again.
        /// </summary>
        [Fact]
        public void AVarResetInTheConsoleVarMenuIsListedAtItsDefaultWhenTheMenuOpensAgain()
        {
            BootToHomeWithDevFeatures();
            var menu = SceneDirector.Instance.Context.NewGuyDev.GetComponentInChildren<ConsoleVarMenu>();
            var button = menu.GetComponent<Button>();
            ConsoleVarMenu.SetVarWithString("DevTest.Laps", "7");
            UserTap(button);
            GUI.Tap("Reset All"); // every var listed at its default; then the one the player sets again, and resets with its "*"
            FrameLoop.Step();
            // 9 is set after Reset All, so the "*" reset below has a changed value to undo, back
            // to 0.
            ConsoleVarMenu.SetVarWithString("DevTest.Laps", "9");
            FrameLoop.Step();
            GUI.Tap("*");
            FrameLoop.Step();
            Assert.Equal(0, ConsoleVarMenu.GetVarAsInt64("DevTest.Laps"));

            // Two taps close the window and open it again, so the entries are built afresh.
            UserTap(button);
            UserTap(button);
            // _consoleMenuEntries is a non-public instance field read through reflection. The
            // DevTest.Laps entry must be there exactly once.
            var entries = (ConsoleVarMenu.IConsoleVarMenuEntry[])typeof(ConsoleVarMenu).GetField("_consoleMenuEntries",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(menu);
            var laps = Assert.Single(entries.OfType<ConsoleVarMenu.ConsoleVarEntry>(), e => e._name == "DevTest.Laps");
            Assert.Equal("0", laps._valueString);
            Assert.True(laps._isDefaultValue);
        }
    }
    /// <summary>The developers' game setup scene, opened from the dev settings of the app started to Home with its campaign.</summary>
    public class OverDevHomeTests : CampaignHomeTest, System.IDisposable
    {

        /// <summary>
        /// Turns dev features off before the campaign base tears down. The re-listed IDisposable
        /// makes xUnit call this method.
        /// </summary>
        public new void Dispose()
        {
            StandInSetDevFeaturesEnabled(0);
            base.Dispose();
        }

        // With dev features on, from Home to the mode screen (Play, then open play), the dev menu opened on it.
        GameModeSelectVC OpenTheModeScreenAndTheDevMenu(out NewGuyDev dev)
        {
            // Dev features go on before the boot, so Home is built with the dev menu.
            StandInSetDevFeaturesEnabled(1);
            var home = BootToHome();
            // The profile and a host player are delivered before Play, so open play has a player
            // to set up.
            _engine.Deliver(new FromEngineMessage { profileUpdatedCallback = new ProfileUpdatedCallback(9, "p-9", "ACE", 0, 250,
                new ulong[0], new ushort[0], new ushort[0], new ushort[0], 0, new PlayerSettings(), 0, new uint[0]) }); // the engine's profile
            _engine.Deliver(PlayTests.NewPlayer(0, Cyvavio.DriveEngine.GamePlayerType.Host, 200));
            // The first press is Home's open play button, the second the one on the screen it
            // opens.
            Press(home, "_OpenPlayButton");
            Press(home.NavigationController.VisibleViewController(), "_OpenPlayButton");
            var openPlay = Assert.IsType<OpenPlayV2_Storyboard>(home.NavigationController.VisibleViewController());
            dev = SceneDirector.Instance.Context.NewGuyDev;
            // The dev menu is opened on the mode screen, so its rows are the ones that screen
            // registered.
            UserTap(dev.DevToggleButton);
            FrameLoop.Run(30);
            return Assert.IsType<GameModeSelectVC>(openPlay.VisibleViewController());
        }

        /// <summary>
        /// Returns the row buttons under the first _TestButtonList in the menu, inactive ones
        /// included.
        /// </summary>
        static Button[] DevRows(NewGuyDev dev)
        {
            return dev.GetComponentsInChildren<Transform>(true).First(t => t.name == "_TestButtonList").GetComponentsInChildren<Button>(true);
        }

        /// <summary>
        /// Each case pairs a mode row with the game type id it must select. Pure Race also turns on
        /// the damage immunity mutator.
        /// </summary>
        [Theory]
        [InlineData("SDK Mode", 20u)]
        [InlineData("Parade Mode", 13u)]
        [InlineData("Pure Race", 18u)] // with the damage immunity mutator on
        public void TheDevMenuListsTheModeScreensRowsAndItsModeRowsOpenTheirGamesDetails(string row, uint gameType)
        {
            NewGuyDev dev;
            var modes = OpenTheModeScreenAndTheDevMenu(out dev);
            // All seven rows of the mode screen are listed, sorted by ordinal order.
            Assert.Equal(new[] { "Complete TruckPractice", "CrashCourse", "Parade Mode", "Practice Mode", "Pure Race", "SDK Mode", "Takeover" },
                DevRows(dev).Select(r => r.GetComponentInChildren<Text>(true).text).OrderBy(n => n, StringComparer.Ordinal));

            // A game type that the engine lists at the start: its row has the lobby take it, then its details show.
            UserTap(DevRow(dev, row));
            // Only the Pure Race case checks the last setMutatorState message, which must carry
            // DamageImmunity.
            if (gameType == 18)
                Assert.Equal(MG.MutatorType.DamageImmunity, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setMutatorState).setMutatorState.mutatorData.mutatorType);
            // The lobby first reports game type 6. The select message for the row's game type is
            // checked after that update.
            _engine.Deliver(PlayTests.LobbyUpdate(6, (0, 0, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby))); // the host's new game
            Assert.Equal(gameType, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType.gameTypeId);
            // The lobby update carrying the chosen type leads, after 60 frames, to the details
            // screen for that type.
            _engine.Deliver(PlayTests.LobbyUpdate(gameType, (0, 0, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby)));
            FrameLoop.Run(60);
            var detail = Assert.IsType<GameModeDetailVC>(modes.NavigationController.VisibleViewController());
            Assert.Equal(gameType, detail.GameMode.GameTypeId);
            // Only Parade goes on to check its modifiers screen.
            if (gameType != 13)
                return;

            // Parade's Modifiers: its settings' list, showing the file's values; a value typed there shows and is sent with the
            // parade config when it closes.
            UserTap(Part(detail, "_MutatorsButton"));
            FrameLoop.Run(30);
            var parade = Assert.IsType<ParadeModalView>(detail.PresentedViewController);
            var cells = parade.GetComponentsInChildren<ParadeListViewCell>();
            // The parade settings list has eight cells, each showing "0" to begin with.
            Assert.Equal(8, cells.Length);
            Assert.All(cells, c => Assert.Equal("0", c.settingInput.textComponent.text));
            var speed = cells.Single(c => c.settingId == "primarySpeed").settingInput;
            speed.text = "2.5";
            Assert.Equal("2.5", speed.textComponent.text);
            // Closing the modal sends paradeConfig, whose speedPrimary carries the 2.5 typed into
            // primarySpeed.
            UserTap(Part(parade, "_closeButton"));
            Assert.Equal(2.5f, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.paradeConfig).paradeConfig.speedPrimary);
        }

        /// <summary>
        /// Finds a button by GameObject name, inactive ones included. Single throws on no match or
        /// more than one.
        /// </summary>
        static Button Part(Component screen, string name)
        {
            return screen.GetComponentsInChildren<Button>(true).Single(b => b.name == name);
        }

        /// <summary>
        /// Checks takeover's first visit: the truck detect screen's pages and backs. Then, with
        /// truck practice marked done, its slides are shown once and the lobby selects game type
        /// 14.
        /// </summary>
        [Fact]
        public void TakeoversFirstVisitShowsTheTruckDetectScreenThenOnceTruckPracticeIsDoneItsSlidesBeforeTheLobbyIsSetUpForIt()
        {
            NewGuyDev dev;
            var modes = OpenTheModeScreenAndTheDevMenu(out dev);
            // The cell is found afresh on every call, by a label that ends in "TAKEOVER" after
            // upper-casing.
            Func<Button> takeover = () => modes.GetComponentsInChildren<GameModeSelectCell>().Single(c => c.Label.text.ToUpper().EndsWith("TAKEOVER")).GetComponent<Button>();
            UserTap(takeover());
            FrameLoop.Run(30);
            var detect = Assert.IsType<TruckDetect_ViewController>(modes.PresentedViewController);
            // Reports whether the named child of the detect screen is active.
            Func<string, bool> shown = name => detect.GetComponentsInChildren<Transform>(true).Single(t => t.name == name).gameObject.activeSelf;
            // Continue shows the detect container. The first Back returns to the promo, and the
            // second closes the screen.
            UserTap(Part(detect, "_ContinueButton"));
            Assert.True(shown("_DetectContainer") && !shown("_PromoContainer"));
            UserTap(Part(detect, "_BackButton"));
            Assert.True(shown("_PromoContainer") && !shown("_DetectContainer"));
            UserTap(Part(detect, "_BackButton"));
            FrameLoop.Run(30);
            Assert.Null(modes.PresentedViewController);

            // Truck practice done (the mode screen's dev row): its slides, once, then the lobby is set up for takeover.
            UserTap(DevRow(dev, "Complete TruckPractice"));
            UserTap(takeover());
            FrameLoop.Run(30);
            // With practice done the same cell presents the slides instead. Next and then Continue
            // close them.
            var slides = Assert.IsType<NextPrevViewController>(modes.PresentedViewController);
            UserTap(Part(slides, "_NextButton"));
            FrameLoop.Run(60);
            UserTap(Part(slides, "_ContinueButton"));
            FrameLoop.Run(30);
            Assert.Null(modes.PresentedViewController);
            // Closing the slides saves HasSeenTakeoverNux as 1, which is the "once" in the test's
            // name.
            Assert.Equal(1, CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasSeenTakeoverNux, 0));
            _engine.Deliver(PlayTests.LobbyUpdate(6, (0, 0, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby))); // the host's new game
            // After the host's new-game update, the lobby selects game type 14 for takeover.
            Assert.Equal(14u, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.selectGameType).selectGameType.gameTypeId);
        }

        /// <summary>
        /// Checks that the dev settings open the OverDev scene, which asks for map files, lists the
        /// engine's files as tracks and sends the chosen one.
        /// </summary>
        [Fact]
        public void OverDevHomeOpensFromTheDevSettingsAndOffersTheEnginesMapFilesAsTracks()
        {
            StandInSetDevFeaturesEnabled(1);
            var home = BootToHome();
            Press(home, "_SettingsButton");
            Press(home.NavigationController.VisibleViewController(), "_devButton");
            var screen = Assert.IsType<AppSettingsDev_ViewController>(home.NavigationController.VisibleViewController());
            // transform.Find looks only at direct children by name, unlike the Part helpers.
            UserTap(screen.transform.Find("OverDevHomeButton").GetComponent<Button>());
            // The request for every map file is sent by the tap itself, before any frame runs.
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestMapFileUpdateAll);
            FrameLoop.Run(30);
            var overDev = UnityEngine.Object.FindObjectOfType<OverDevBehaviour>();

            _engine.Deliver(new FromEngineMessage { updateMapFileList = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.MapFileList(new[] { "oval.map", "figure8.map" }) });
            UserTap(overDev.transform.Find("TrackSelectButton").GetComponent<Button>());
            // The first list row is skipped; the map files follow it in the order delivered.
            var rows = overDev.transform.Find("SelectionOverlay/ListContainer").GetComponentsInChildren<OverDevListObjectData>().Skip(1).ToList();
            Assert.Equal(new[] { "oval.map", "figure8.map" }, rows.Select(r => r.TextLabel.text));

            _engine.Sent.Clear();
            // Choosing a row hides the overlay and sends one setRoadMapFileName with that file's
            // name.
            UserTap(rows[1].ListObjectButton);
            Assert.False(overDev.transform.Find("SelectionOverlay").gameObject.activeSelf);
            Assert.Equal("figure8.map", Assert.Single(_engine.Sent).setRoadMapFileName.filename);
        }
    }
    /// <summary>The notifications dev screen's list of the scheduled notifications.</summary>
    public class DevNotificationTests : PlayerTest
    {
        /// <summary>
        /// Resets the controller's statics so that each test starts from its own state, and
        /// attaches an empty handler so NotificationActivityEvent has a subscriber.
        /// </summary>
        public DevNotificationTests()
        {
            FreshStatics(typeof(Cyvavio.Core.Notifications.CyvavioNotificationsController));
            Cyvavio.Core.Notifications.CyvavioNotificationsController.NotificationActivityEvent += (id, type, isLocal) => { };
        }

        [Fact]
        public void ScheduledListShowsEachNotificationItsPickedInfoAndCancelsOne()
        {
            // The app's notifications: two in its spec, scheduled once the player accepted them.
            string spec = TempFile("notifications_spec.json");
            // The scheduled file sits in the same temporary folder as the spec.
            string scheduled = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(spec), "scheduled_notifications.json");
            // Two notifications: id 9 fires 3600 seconds ahead and id 12 fires 60 seconds ahead.
            System.IO.File.WriteAllText(spec, "{\"Notifications\":[" +
                "{\"Id\":9,\"SecondsInTheFutureToFire\":3600,\"Title\":\"t9\",\"Content\":\"c9\"}," +
                "{\"Id\":12,\"SecondsInTheFutureToFire\":60,\"Title\":\"t12\",\"Content\":\"c12\"}]}");
            // Marks the pre-prompt as accepted, so scheduling goes ahead.
            System.IO.File.WriteAllText(scheduled, "{\"HasUserAcceptedPrePrompt\":true}");
            // The third argument maps each key to itself, so titles and contents stay as written.
            Cyvavio.Core.Notifications.CyvavioNotificationsController.Initialize(spec, scheduled, key => key);
            Cyvavio.Core.Notifications.CyvavioNotificationsController.ScheduleLocalNotificationsFromJson();

            var list = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/Dev/NotificationDevUI_ScheduledNotifs"));
            Func<string[]> buttons = () => list.GetComponentsInChildren<NotificationDevUI_ScheduledNotifButton>(true)
                .Select(b => b.GetComponentsInChildren<Text>(true).Single(t => t.name == "_MyText").text).ToArray();
            Func<NotificationDevUI_ScheduledNotifInfo[]> infos = () => list.GetComponentsInChildren<NotificationDevUI_ScheduledNotifInfo>(true);
            // The buttons follow the spec's order, 9 before 12, even though 12 fires sooner.
            Assert.Equal(new[] { "id: 9", "id: 12" }, buttons());
            // Only the first notification's info is shown at the start.
            Assert.Equal(new[] { true, false }, infos().Select(i => i.gameObject.activeSelf));

            // Tapping the second button shows 12's info on its own.
            UserTap(list.GetComponentsInChildren<NotificationDevUI_ScheduledNotifButton>()[1].GetComponentInChildren<Button>());
            var twelve = infos().Single(i => i.gameObject.activeSelf);
            Assert.Equal(12, twelve.MyId);
            // Only the prefix is compared, since the text ends with a date.
            Assert.StartsWith("when: 60 seconds after date: ", twelve.GetComponentsInChildren<Text>(true).Single(t => t.name == "_WhenText").text);

            // Cancel unschedules 12 and leaves 9. After one frame the list shows only id 9.
            UserTap(twelve.GetComponentsInChildren<Button>(true).Single(b => b.name == "_CancelNotifButton"));
            FrameLoop.Step();
            Assert.False(Cyvavio.Core.Notifications.CyvavioNotificationsController.HasLocalNotificationBeenScheduled(12));
            Assert.True(Cyvavio.Core.Notifications.CyvavioNotificationsController.HasLocalNotificationBeenScheduled(9));
            Assert.Equal(new[] { "id: 9" }, buttons());
        }
    }

    /// <summary>The dev menu of the app booted to Home with its dev features on: a row that takes parameters, and the car pool page.</summary>
    public class DevMenuPageTests : EngineTest, System.IDisposable
    {

        /// <summary>
        /// Turns dev features off before the base teardown. The re-listed IDisposable makes xUnit
        /// call this method.
        /// </summary>
        public new void Dispose()
        {
            StandInSetDevFeaturesEnabled(0);
            base.Dispose();
        }

        /// <summary>
        /// Takes the first Transform with the name and looks for T on it, returning null if that
        /// object lacks T.
        /// </summary>
        static T Part<T>(Component owner, string name) where T : Component
        {
            return owner.GetComponentsInChildren<Transform>(true).First(t => t.name == name).GetComponent<T>();
        }

        // The dev menu, opened on Home.
        NewGuyDev OpenDevMenu()
        {
            // Dev features are turned on before the boot. One frame passes before the toggle, and
            // 30 after it for the menu to open.
            StandInSetDevFeaturesEnabled(1);
            BootPlayerToHome();
            var dev = SceneDirector.Instance.Context.NewGuyDev;
            FrameLoop.Step();
            UserTap(dev.DevToggleButton);
            FrameLoop.Run(30);
            return dev;
        }

        /// <summary>
        /// Checks that a row whose method takes a parameter asks for it in a dialog, then sends it
        /// to the engine and logs the call.
        /// </summary>
        [Fact]
        public void HomesFakeBuySkuRowAsksItsSkuInTheParameterDialogAndCallSendsItToTheEngine()
        {
            var dev = OpenDevMenu();
            // The dialog starts inactive in the hierarchy and opens only when the row is tapped.
            var dialog = Part<Transform>(dev, "ParameterDialog").gameObject;
            Assert.False(dialog.activeInHierarchy);
            UserTap(DevRow(dev, "FakeBuySku"));
            Assert.True(dialog.activeInHierarchy);
            Assert.Equal("FakeBuySku(ulong sku)", Part<Text>(dialog.transform, "Title").text);
            // FakeBuySku takes one ulong parameter, so the dialog shows exactly one cell, labelled
            // with its type and name.
            var sku = Assert.Single(dialog.GetComponentsInChildren<DevParameterCell>());
            Assert.Equal("ulong sku", sku.Label.text);

            sku.Input.text = "1234";
            _engine.Sent.Clear();
            UserTap(Part<Button>(dialog.transform, "Call"));
            // The typed "1234" reaches the engine as a string in partialSkus, and exactly one
            // fakeBuySku message is sent.
            Assert.Equal(new[] { "1234" }, Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.fakeBuySku).fakeBuySku.partialSkus);
            Assert.False(dialog.activeInHierarchy);
            // After Call the dialog closes and the console logs the call with a null result.
            Assert.Contains("FakeBuySku(ulong sku) => null", Part<Text>(dev, "_DevConsole").text);
        }

        /// <summary>
        /// Checks that the car pool opened from the dev menu points back to that menu, and that its
        /// connection tool opens over it and is destroyed when closed.
        /// </summary>
        [Fact]
        public void TheCarPoolButtonOpensTheCarPoolWhoseConnectionToolOpensAndClosesBackToThePool()
        {
            var dev = OpenDevMenu();
            UserTap(Part<Button>(dev, "_CarPoolButton"));
            FrameLoop.Step();
            var pool = Part<Transform>(dev, "_AlternateBody").GetComponentInChildren<OverDevCarPool>();
            // The pool keeps a reference to the dev menu that opened it.
            Assert.Same(dev, pool.NewGuyDev);

            UserTap(Part<Button>(pool, "ConnectionToolButton"));
            FrameLoop.Run(30);
            var tool = Assert.IsType<ConnectionToolView>(pool.PresentedViewController);
            UserTap(Part<Button>(tool, "_CloseButton"));
            FrameLoop.Run(30);
            Assert.Null(pool.PresentedViewController);
            // Unity's == null is true for the destroyed tool even though the reference is still
            // held.
            Assert.True(tool == null);
        }
    }
}
