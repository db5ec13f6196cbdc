using System.Collections.Generic;
using System.Linq;
using BaseStation;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.GameService;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>
    /// The in-game gamepad: the local player's pad that the game service makes when the engine's lobby
    /// names the player, its driving input going to the engine, and the engine's pause and scores coming back.
    /// </summary>
    public class GamepadTests : EngineTest
    {
        byte _me;
        const byte Rival = 5;

        // The services made as the app's start makes them, then the engine's lobby with the local player in slot 0.
        // With a rival, a remote player the engine announced takes slot 1 with a car of its own.
        Gamepad JoinLobby(uint gameDefinitionId, ulong vehicleId = 0, bool withRival = false)
        {
            var context = new GameObject("DriveEngineContext").AddComponent<MainThreadBehaviour>();
            var request = new LoadDataAsyncRequest();
            var before = ApplicationServices.GameService;
            ApplicationServices.Initialize(context, request);
            // The player and game services come up a frame each, in the start's order.
            Assert.True(FrameLoop.RunUntil(() => ApplicationServices.GameService != null && ApplicationServices.GameService != before, 100));
            _me = ApplicationServices.PlayerService.MyPlayerId;
            if (vehicleId != 0)
            {
                // The engine's vehicle catalogue, so the lobby's vehicle id names a known car.
                Cyvavio.Models.Vehicle.RefreshVehicleTypes();
                _engine.Deliver(new FromEngineMessage { updateVehicleTypes = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateVehicleTypes(new[] {
                    new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType((byte)(vehicleId >> 32), "skull", "Skull", "vehicle_9", "", MG.VehicleClass.Car) }) });
                _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated((byte)(vehicleId >> 32), 5000, 6, 4000, 6000, 3, 1200, 0, 4) });
            }
            var players = withRival ? new[] { _me, Rival } : new[] { _me };
            var vehicles = withRival ? new[] { vehicleId, vehicleId + 1 } : new[] { vehicleId };
            int n = players.Length;
            if (withRival)
                _engine.Deliver(new FromEngineMessage { newPlayerData = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData(
                    Rival, GamePlayerType.Remote, 0, "viper", "", 0, 0, "", 0, new Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll()) });
            _engine.Deliver(new FromEngineMessage { gameLobbyUpdate = new GameLobbyUpdate((uint)n, 77, GameLobbyState.CollectingData,
                default(HostPreGameLobbyState), default(GameLobbyFailedReason), default(GameLobbyType), gameDefinitionId, 3, true, false,
                vehicles, new VehicleAssignmentState[n], new VehicleConnectionState[n], new VehicleBatteryState[n], new byte[n], new byte[n],
                players, players.Select((p, i) => (byte)i).ToArray(), new uint[n], new Cyvavio.DriveEngine.NetworkService.ConnectionType[n], new sbyte[n], new MG.MutatorData[0], "") });
            var pad = ApplicationServices.GameService.LocalGamepad;
            Assert.NotNull(pad);
            _engine.Sent.Clear();
            return pad;
        }

        List<BaseStation.Clad.BsMessage> Driving()
        {
            return _engine.Sent.Where(m => m.GetTag() == ToEngineMessage.Tag.bsMessage).Select(m => m.bsMessage).ToList();
        }

        [Fact]
        public void ThrottleBrakeSteeringAndLaneChangeReachTheEngineForThePlayer()
        {
            var pad = JoinLobby(GameType.GAME_DEFINITION_ID_RACE);
            pad.SendSpeedChange(0.8f, true);
            pad.SendBrake(0.5f, true);
            pad.SendSteering(-0.9f);
            pad.SendLaneChange(SteeringDirection.Right);

            var sent = Driving();
            Assert.Equal(4, sent.Count);
            Assert.All(sent, m => Assert.Equal(_me, m.source));
            Assert.Equal(0.8f, sent[0].msg.setSpeed.speedScalar);
            Assert.True(sent[0].msg.setSpeed.isActivelyUsed);
            Assert.Equal(0.5f, sent[1].msg.brake.decelerationScalar);
            Assert.Equal(SteeringDirection.Left, sent[2].msg.steering.direction);
            Assert.Equal(SteeringDirection.Right, sent[3].msg.changeLane.direction);
        }

        [Fact]
        public void SmallInputChangesAreNotResentAndSteeringBackInTheDeadZoneStops()
        {
            var pad = JoinLobby(GameType.GAME_DEFINITION_ID_RACE);
            pad.SendSpeedChange(0.5f, true);
            pad.SendSpeedChange(0.53f, true);   // under the 0.05 step
            pad.SendSpeedChange(0.53f, false);  // the finger lifted: sent
            pad.SendSteering(0.6f);
            pad.SendSteering(0.7f);             // under the 0.15 step
            pad.SendSteering(0.1f);             // back in the dead zone

            var sent = Driving();
            Assert.Equal(new[] { true, false }, sent.Where(m => m.msg.GetTag() == BsMessageContents.Tag.setSpeed).Select(m => m.msg.setSpeed.isActivelyUsed));
            Assert.Equal(new[] { SteeringDirection.Right, SteeringDirection.Stop }, sent.Where(m => m.msg.GetTag() == BsMessageContents.Tag.steering).Select(m => m.msg.steering.direction));
        }

        [Fact]
        public void TimeTrialScoresFromTheEngineKeepTheLapsAndTheMeanLapTime()
        {
            var pad = JoinLobby(GameType.GAME_DEFINITION_ID_TIME_TRIAL);
            int updates = 0;
            pad.OnScoreUpdateEvent += () => updates++;

            _engine.Deliver(new FromEngineMessage { timeTrialScoreUpdated = new TimeTrialScoreUpdated(_me, 95.7f, 3, 0, 0f) });

            var score = Assert.IsType<TimeTrialScoreData>(pad.ScoreData);
            Assert.Equal(3, (int)score.numLaps);
            Assert.Equal(95.7f, score.totalTime);
            Assert.Equal(31u, score.score);
            Assert.Equal(1, updates);
        }

        [Fact]
        public void EnergyAndBeingDisabledFromTheEngineReachOnlyThatPlayersPad()
        {
            var pad = JoinLobby(GameType.GAME_DEFINITION_ID_BATTLE);
            int energy = 0, disabled = 0;
            pad.OnEnergyUpdateEvent += () => energy++;
            pad.OnDisabledEvent += () => disabled++;

            _engine.Deliver(new FromEngineMessage { energyUpdated = new EnergyUpdated(_me, 0.4f, -0.1f, true) });
            Assert.Equal(0.4f, pad.Energy.Percent);
            Assert.Equal(-0.1f, pad.Energy.VelocityRatePercentPerSeconds);
            Assert.True(pad.Energy.IsReceivingDamage);

            _engine.Deliver(new FromEngineMessage { vehicleDisabled = new VehicleDisabled(_me, 5, 12, 3.5f) });
            Assert.Equal(5u, pad.Disabled.opponentId);
            Assert.Equal(3.5f, pad.Disabled.duration);

            // Another player's energy leaves this pad alone.
            _engine.Deliver(new FromEngineMessage { energyUpdated = new EnergyUpdated((byte)(_me + 1), 0.9f, 0f, false) });
            Assert.Equal(0.4f, pad.Energy.Percent);
            Assert.Equal(new[] { 1, 1 }, new[] { energy, disabled });
        }

        [Fact]
        public void BayFiresTheEnginesItemAndItsCooldownMeterFillsAtTheEnginesRate()
        {
            var pad = JoinLobby(GameType.GAME_DEFINITION_ID_BATTLE);
            // The engine's item catalogue, then the player's attack bay holding item 7, ready.
            BlasterFromTheEngine(7);
            _engine.Deliver(new FromEngineMessage { itemListUpdated = new ItemListUpdated(_me, new ushort[] { 7 }, 0, new ushort[0], 0) });

            // The car's pad view as CarGamepadInput loads it; its top bay fires bay 1 and redraws on the
            // pad's item updates, as the mode screens wire it (AttackBayAction, ReceiveItemUpdateEvent).
            Cyvavio.Core.UI.Components.ThemeSystem.Create(); // the item image is picked through the theme's cache
            new GameObject("ResourceCache").AddComponent<ResourceCache>();
            var view = PrefabLoader.Instance.InstantiatePrefab("CarGamepadView").GetComponent<CarGamepadView>();
            FrameLoop.Step();
            var bay = view.TopBayButton;
            bay.AddAction(a => pad.SendBayAction(1u, a));
            pad.OnItemUpdateEvent += b => bay.Setup(pad.AttackBay.Items, pad.AttackBay.CurrentItemIndex, pad.AttackBay.mItemState, pad.AttackBay.mBayState, pad.AttackBay.mCooldownData);
            _engine.Deliver(new FromEngineMessage { itemUpdated = new ItemUpdated(_me, 1, 7, ItemActionState.ItemActionStateReady, 1f, 0f) });

            var press = new UnityEngine.EventSystems.PointerEventData(null);
            UnityEngine.EventSystems.ExecuteEvents.Execute(bay.gameObject, press, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
            UnityEngine.EventSystems.ExecuteEvents.Execute(bay.gameObject, press, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
            var actions = _engine.Sent.Where(m => m.GetTag() == ToEngineMessage.Tag.bayActionMessage).Select(m => m.bayActionMessage).ToList();
            Assert.All(actions, a => Assert.Equal(new[] { _me, (byte)1, (byte)7 }, new[] { a.playerId, a.bayType, (byte)a.itemId }));
            Assert.Equal(new[] { BayAction.BayActionButtonDown, BayAction.BayActionItemStart, BayAction.BayActionButtonUp, BayAction.BayActionItemStop },
                actions.Select(a => a.bayAction));

            // Cooling down: the meter starts at the engine's value and fills at its rate; the bay takes no fire.
            _engine.Deliver(new FromEngineMessage { itemUpdated = new ItemUpdated(_me, 1, 7, ItemActionState.ItemActionStateCoolingDown, 0.2f, 0.5f) });
            var meter = bay.GetComponentsInChildren<OverdriveImage>(true).Single(i => i.name == "_CooldownImage");
            Assert.True(meter.gameObject.activeSelf);
            Assert.Equal(0.2f, meter.fillAmount, 3);
            FrameLoop.Run(30);
            Assert.Equal(0.2f + 0.5f * 30 * FrameLoop.FrameTime, meter.fillAmount, 2);
            _engine.Sent.Clear();
            UnityEngine.EventSystems.ExecuteEvents.Execute(bay.gameObject, press, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
            Assert.Equal(BayAction.BayActionButtonDown, Assert.Single(_engine.Sent).bayActionMessage.bayAction);
        }

        const ulong Car = (9UL << 32) | 0x1234; // a vehicle id: model 9 in bits 32-39

        // The game storyboard entered at its gamepad node, as the track scan's Push segue enters it.
        sb_Gamepad_ViewController OpenGamepadScreen(uint mode, bool withRival = false)
        {
            JoinLobby(mode, Car, withRival);
            ApplicationServices.GameConfig = GameConfig.GetGameConfigForGameMode(mode); // as match setup leaves it
            GameType.RefreshGameTypes();
            _engine.Deliver(new FromEngineMessage { updateGameTypes = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameTypes(new[] {
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameDefinition((byte)mode, 1, "mode", "points", new[] { "details" }, new[] { 3 }) }) });
            Assert.True(FrameLoop.RunUntil(() => ApplicationServices.HasLoaded, 100)); // every service up, as when a game starts
            // The art the screen shows is picked through the app's theme and resource cache, as at the start.
            Cyvavio.Core.UI.Components.ThemeSystem.Create();
            new GameObject("ResourceCache").AddComponent<ResourceCache>();
            var game = PrefabLoader.Instance.InstantiatePrefab("GameV2_Storyboard_OD").GetComponent<GameV2_Storyboard>();
            game.SetAlternativeInitalNode("GamePad");
            FrameLoop.Run(30);
            return Assert.IsType<sb_Gamepad_ViewController>(game.VisibleViewController());
        }

        // Each mode's layout, once set up, tells the engine it is ready for the countdown and shows the countdown;
        // a time trial's host instead starts the game at once.
        [Theory]
        [InlineData(GameType.GAME_DEFINITION_ID_RACE, typeof(sb_RaceGamepadView))]
        [InlineData(GameType.GAME_DEFINITION_ID_BATTLE, typeof(sb_BattleGamepadView))]
        [InlineData(GameType.GAME_DEFINITION_ID_KOTH, typeof(sb_KothGamepadView))]
        [InlineData(GameType.GAME_DEFINITION_ID_TAKEOVER, typeof(sb_TakeoverGamepadView))]
        [InlineData(GameType.GAME_DEFINITION_ID_TIME_TRIAL, typeof(sb_TimeTrialGamepadView))]
        [InlineData(GameType.GAME_DEFINITION_ID_PRACTICE_MODE, typeof(sb_PracticeGamepadView))]
        [InlineData(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE, typeof(sb_TruckPracticeGamepadView))]
        [InlineData(GameType.GAME_DEFINITION_ID_CRASHCOURSE, typeof(sb_RaceGamepadView))] // as the training basics
        public void TheGamepadScreenOpensTheLayoutOfTheLobbysMode(uint mode, System.Type layoutType)
        {
            var screen = OpenGamepadScreen(mode);
            var layout = Assert.Single(screen.GetComponentsInChildren<sb_BaseGamepad_View>());
            Assert.IsType(layoutType, layout);
            Assert.NotNull(layout.GetComponentInChildren<sb_Vehicle_View>()); // the car's driving controls
            Assert.Same(screen.GetComponentInChildren<GamepadForegroundView>().PauseView, layout.PauseView); // the screen's overlays, hidden
            Assert.False(layout.PauseView.gameObject.activeSelf);
            Assert.False(layout.DisabledView.gameObject.activeSelf);
            if (mode == GameType.GAME_DEFINITION_ID_TIME_TRIAL)
            {
                Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.userResponded);
                return;
            }
            Assert.Equal("countdown", screen.NavigationController.Modal);
            Assert.Equal(Cyvavio.DriveEngine.GameService.LobbySyncType.WaitForGamepadBeforeCountdown,
                Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.lobbySyncPlayerReady).lobbySyncPlayerReady.syncType);
        }

        // The engine says every pad is ready, the announcer's countdown call plays (the engine reports it done),
        // and the countdown runs out: the race is on.
        void RunTheCountdown()
        {
            _engine.Deliver(new FromEngineMessage { lobbySyncAllPlayersReady = new LobbySyncAllPlayersReady(
                Cyvavio.DriveEngine.GameService.LobbySyncType.WaitForGamepadBeforeCountdown) });
            FrameLoop.Run(10); // a host with remote players starts a moment later
            var call = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.publicAddressEmotion).publicAddressEmotion;
            Assert.Equal(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.ChallengeBeginsIn, call.emotionEvent);
            _engine.Deliver(new FromEngineMessage { emotionServiceCompleteResponse = new Cyvavio.DriveEngine.EmotionService.EmotionServiceCompleteResponse(
                call.callbackId, Cyvavio.DriveEngine.EmotionService.CallbackStatusType.SuccessfulPlay) });
            FrameLoop.Run(300); // a light a second
        }

        List<Driving_SetSpeedMessage> Throttle()
        {
            return Driving().Where(m => m.msg.GetTag() == BsMessageContents.Tag.setSpeed).Select(m => m.msg.setSpeed).ToList();
        }

        [Fact]
        public void TheDeadManSwitchWakesAfterTheCountdownMarksTheEnginesDangerThrottleAndSinksWhenLetGoOrBrakedAndTiltingSteers()
        {
            var screen = OpenGamepadScreen(GameType.GAME_DEFINITION_ID_RACE);
            var pedal = screen.GetComponentInChildren<GamepadDeadmanSwitch>();
            _engine.Deliver(new FromEngineMessage { speedCurveGenerated = new Cyvavio.DriveEngine.ExternalInterface.SpeedCurveGenerated(_me, new[] { 0f, 1f }, new[] { 0f, 1f }, 0.6f) });
            FrameLoop.Run(10);
            Assert.Empty(Throttle()); // asleep during the countdown

            RunTheCountdown();
            Assert.Equal(0.6f, pedal.transform.Find("_ThresholdRect").GetComponent<RectTransform>().anchorMin.y); // the danger mark
            Assert.True(pedal.DeadManSwitchSlider.interactable);

            // Held at 0.9: the pedal stays and the engine gets it as actively used.
            var touch = new UnityEngine.EventSystems.PointerEventData(null);
            UnityEngine.EventSystems.ExecuteEvents.Execute(pedal.gameObject, touch, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
            pedal.DeadManSwitchSlider.value = 0.9f;
            FrameLoop.Run(30);
            Assert.Equal(0.9f, pedal.DeadManSwitchSlider.value);
            Assert.Equal(0.9f, Throttle().Last().speedScalar);
            Assert.True(Throttle().Last().isActivelyUsed);

            // Let go: the pedal sinks back and the engine hears it released, lower each time.
            _engine.Sent.Clear();
            UnityEngine.EventSystems.ExecuteEvents.Execute(pedal.gameObject, touch, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
            FrameLoop.Run(60);
            Assert.Equal(0.9f * Mathf.Pow(1f - pedal.DecelRate * FrameLoop.FrameTime, 60), pedal.DeadManSwitchSlider.value, 3);
            var released = Throttle();
            Assert.All(released, m => Assert.False(m.isActivelyUsed));
            Assert.Equal(released.Select(m => m.speedScalar).OrderByDescending(v => v), released.Select(m => m.speedScalar));

            // The brake, pressed and let go: the engine hears both, and the pedal drops to nothing.
            _engine.Sent.Clear();
            var brake = screen.GetComponentInChildren<GamepadBrakeComponent>().BrakeButton.gameObject;
            UnityEngine.EventSystems.ExecuteEvents.Execute(brake, touch, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
            UnityEngine.EventSystems.ExecuteEvents.Execute(brake, touch, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
            Assert.Equal(new[] { 1f, 0f }, Driving().Where(m => m.msg.GetTag() == BsMessageContents.Tag.brake).Select(m => m.msg.brake.decelerationScalar));
            Assert.Equal(0f, pedal.DeadManSwitchSlider.value);

            // The device tilted to the right: the car is steered right.
            Input.acceleration = new Vector3(0.8f, 0f, -0.6f);
            FrameLoop.Run(30);
            Input.acceleration = Vector3.zero;
            Assert.Equal(SteeringDirection.Right, Driving().Last(m => m.msg.GetTag() == BsMessageContents.Tag.changeLane).msg.changeLane.direction);
        }

        // The engine's item catalogue: a blaster with this id.
        void BlasterFromTheEngine(ushort id)
        {
            GameItem.RefreshGameItems();
            var blaster = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameVehicleAddOn(id, 0, 0, 1, 1, 0, "Blaster", "item.blaster",
                Cyvavio.DriveEngine.ExternalInterface.MetaGame.InteractionStyle.singleshot, "blaster", "", "", "", "", new byte[] { 1 });
            _engine.Deliver(new FromEngineMessage { updateGameItems = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameItems(
                new[] { new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameItem(blaster, 1, 0f, true, "", "", 1f) }) });
        }

        [Fact]
        public void BeingKnockedOutShowsTheDisabledViewAndScoreboardAndBeingHackedShowsTheHacker()
        {
            var screen = OpenGamepadScreen(GameType.GAME_DEFINITION_ID_BATTLE, withRival: true);
            RunTheCountdown();
            var layout = screen.GetComponentInChildren<sb_BaseGamepad_View>();

            // The engine's item catalogue holds the rival's weapon, item 12.
            BlasterFromTheEngine(12);

            // Knocked out by the rival for 3.5 s: the disabled view and the scoreboard come up, its health bar refilling from empty.
            _engine.Deliver(new FromEngineMessage { vehicleDisabled = new VehicleDisabled(_me, Rival, 12, 3.5f) });
            Assert.True(layout.DisabledView.gameObject.activeSelf);
            Assert.True(layout.ScoreboardView.gameObject.activeSelf);
            FrameLoop.Run(10);
            Assert.Equal(10 * FrameLoop.FrameTime / 3.5f, layout.DisabledView.DisabledHealthBarComp.FillAmount, 3);
            // When its 3.5 s have passed, the disabled view and the scoreboard go away.
            FrameLoop.Run((int)(3.5f / FrameLoop.FrameTime));
            Assert.False(layout.DisabledView.gameObject.activeSelf);
            Assert.False(layout.ScoreboardView.gameObject.activeSelf);

            // Hacked by the rival's power zone: the hacked view names the hacker until the effect ends.
            var hacked = layout.HackedView;
            _engine.Deliver(new FromEngineMessage { underPowerZoneEffect = new UnderPowerZoneEffect(_me, true, Rival, 3) });
            Assert.True(hacked.gameObject.activeSelf);
            Assert.Equal("VIPER", hacked.GetComponentsInChildren<Cyvavio.UI.OverdriveText>(true).Single(t => t.name == "_CommanderText").text);
            _engine.Deliver(new FromEngineMessage { underPowerZoneEffect = new UnderPowerZoneEffect(_me, false, Rival, 3) });
            Assert.False(hacked.gameObject.activeSelf);
        }

        [Fact]
        public void ThePauseButtonPausesThroughTheEngineWhosePauseShowsTheBaysItemThenResumesAndQuits()
        {
            var screen = OpenGamepadScreen(GameType.GAME_DEFINITION_ID_BATTLE);
            RunTheCountdown();
            var layout = screen.GetComponentInChildren<sb_BaseGamepad_View>();
            // The engine's item catalogue, then the player's attack bay holding item 7.
            BlasterFromTheEngine(7);
            _engine.Deliver(new FromEngineMessage { itemListUpdated = new ItemListUpdated(_me, new ushort[] { 7 }, 0, new ushort[0], 0) });

            // Pause goes to the engine; its pause shows the pause view with the bay's item, resumable by this player.
            UserTap(screen.GetComponentInChildren<sb_Vehicle_View>().PauseButton);
            Assert.Equal(_me, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.pauseGame).pauseGame.playerId);
            _engine.Deliver(new FromEngineMessage { gamePaused = new GamePaused(_me, _me, _me, true, GamePauseState.GamePauseStateUserRequested) });
            Assert.True(layout.PauseView.gameObject.activeSelf);
            Assert.Contains(layout.PauseView.GetComponentsInChildren<Cyvavio.UI.OverdriveText>(true), t => t.name == "ItemNameText" && t.text == "ITEM.BLASTER");

            // Resume goes to the engine, whose resume hides the view.
            UserTap(layout.PauseView.ResumeButton);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.resumeGame);
            _engine.Deliver(new FromEngineMessage { gameResumed = new GameResumed(_me) });
            Assert.False(layout.PauseView.gameObject.activeSelf);

            // Paused again, Quit tells the engine this player leaves the game.
            _engine.Deliver(new FromEngineMessage { gamePaused = new GamePaused(_me, _me, _me, true, GamePauseState.GamePauseStateUserRequested) });
            UserTap(layout.PauseView.QuitButton);
            Assert.Equal(_me, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.exitGame).exitGame.playerId);
        }

        [Fact]
        public void ATimeTrialFromHomeShowsTheWaitForTheCommandersTurnThenTheLiningUpForThePlayersWhoseScoreReadsInLaps()
        {
            // From the boot, open play's time trial with the start data's crashbot: Begin Scan, and the engine moves
            // the track scan on to the game, which the host starts at once.
            var scan = TrackMapTests.TrackScanFromHome(_engine, GameType.GAME_DEFINITION_ID_TIME_TRIAL);
            UserTap(scan.transform.Find("_InitiateScan/_BeginScanButton").GetComponent<UnityEngine.UI.Button>());
            _engine.Deliver(new FromEngineMessage { proceedToGameCountdown = new CLAD.Void() });
            FrameLoop.Run(60);
            var game = Assert.IsType<sb_Gamepad_ViewController>(SceneDirector.Instance.CurrentVisibleView);
            Assert.IsType<sb_TimeTrialGamepadView>(game.GetComponentInChildren<sb_BaseGamepad_View>());

            // The engine counts in the commander's turn: the player waits for it.
            _engine.Deliver(new FromEngineMessage { requestTimeTrialCountdown = new RequestTimeTrialCountdown(1) });
            FrameLoop.Run(10);
            Assert.IsType<sb_TimeTrialWaitForPlayerModal>(game.NavigationController.ModalView.ViewController);
            // Its intermission before the player's turn: the player's car lines up.
            _engine.Deliver(new FromEngineMessage { timeTrialIntermission = new TimeTrialIntermission(0) });
            FrameLoop.Run(10);
            Assert.IsType<sb_TimeTrialLiningUpModal>(game.NavigationController.ModalView.ViewController);

            // The player's count-in shows the goal in laps; two of its laps, and the score reads in laps.
            _engine.Deliver(new FromEngineMessage { requestTimeTrialCountdown = new RequestTimeTrialCountdown(0) });
            FrameLoop.Run(10);
            Assert.Equal("TIME TRIAL 5 LAPS", Text(Assert.IsType<sb_Countdown_ViewController>(game.NavigationController.ModalView.ViewController), "_GameInfoText"));
            _engine.Deliver(new FromEngineMessage { timeTrialScoreUpdated = new TimeTrialScoreUpdated(0, 61.5f, 2, 0, 0f) });
            FrameLoop.Step();
            var pad = game.GetComponentInChildren<sb_BaseGamepad_View>();
            Assert.Equal(new[] { "2", "/ 5", "LAPS" }, new[] { "_ScoreFieldText", "_ScoreThresholdText", "_ScoreTypeText" }.Select(n => Text(pad, n)));
        }

        // Truck practice's steps, each over the paused game once its time has come or the engine reports what it waits
        // for, its Try Now resuming the game; then the practice's end.
        static string Text(Component part, string name)
        {
            return part.GetComponentsInChildren<UnityEngine.UI.Text>(true).Single(t => t.name == name).text;
        }

        // Each mode's score from the engine, as its game sends it, on the mode's score module.
        [Theory]
        [InlineData(GameType.GAME_DEFINITION_ID_BATTLE)]
        [InlineData(GameType.GAME_DEFINITION_ID_TAKEOVER)]
        [InlineData(GameType.GAME_DEFINITION_ID_KOTH)]
        [InlineData(GameType.GAME_DEFINITION_ID_TIME_TRIAL)]
        public void EachModesScoreFromTheEngineShowsOnItsScoreModule(uint mode)
        {
            var screen = OpenGamepadScreen(mode, withRival: true);
            if (mode == GameType.GAME_DEFINITION_ID_TIME_TRIAL) // the player's turn: its count-in
                _engine.Deliver(new FromEngineMessage { requestTimeTrialCountdown = new RequestTimeTrialCountdown(_me) });
            RunTheCountdown();
            var score = new FromEngineMessage();
            if (mode == GameType.GAME_DEFINITION_ID_KOTH)
                score.tagScoreUpdated = new TagScoreUpdated(_me, 2, 1, 0, 0);
            else if (mode == GameType.GAME_DEFINITION_ID_TIME_TRIAL)
                score.timeTrialScoreUpdated = new TimeTrialScoreUpdated(_me, 61.5f, 2, 0, 0f);
            else
                score.battleScoreUpdated = new BattleScoreUpdated { playerId = _me, killerId = Rival, score = 2 };
            _engine.Deliver(score);
            FrameLoop.Step();

            var module = screen.GetComponentInChildren<sb_BaseGamepad_View>().GetComponentsInChildren<UnityEngine.UI.Text>(true).Single(t => t.name == "_ScoreFieldText");
            Assert.StartsWith("2", module.text);
        }

        [Fact]
        public void TheScoreModuleAndTheHeldScoreboardShowTheEnginesLapsAndRanks()
        {
            var screen = OpenGamepadScreen(GameType.GAME_DEFINITION_ID_RACE, withRival: true);
            RunTheCountdown();
            var layout = screen.GetComponentInChildren<sb_BaseGamepad_View>();

            // The engine: the rival leads on lap 2, the player is second on lap 1 (of 3).
            _engine.Deliver(new FromEngineMessage { raceScoreUpdated = new RaceScoreUpdated(Rival, 2, 0, 0) });
            _engine.Deliver(new FromEngineMessage { raceScoreUpdated = new RaceScoreUpdated(_me, 1, 0, 0) });
            _engine.Deliver(new FromEngineMessage { rankUpdated = new RankUpdated(Rival, 0, 0) });
            _engine.Deliver(new FromEngineMessage { rankUpdated = new RankUpdated(_me, 1, 0) });
            FrameLoop.Step(); // the list's replaced rows go at the frame's end

            var module = screen.GetComponentInChildren<RaceScoreButtonDisplay>();
            Assert.Equal(new[] { "1", "/ 3", "2", "ND" },
                new[] { Text(module, "_ScoreFieldText"), Text(module, "_ScoreThresholdText"), Text(module, "_RankValue"), Text(module, "_RankOrdinal") });

            // Holding the score button shows the scoreboard, leader first; letting go hides it.
            Assert.False(layout.ScoreboardView.gameObject.activeSelf);
            var button = screen.GetComponentInChildren<sb_Vehicle_View>().ScoreButton.gameObject;
            var touch = new UnityEngine.EventSystems.PointerEventData(null);
            UnityEngine.EventSystems.ExecuteEvents.Execute(button, touch, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
            Assert.True(layout.ScoreboardView.gameObject.activeSelf);
            var rows = layout.ScoreboardView.GetComponentsInChildren<ScoreboardPlayerCell>();
            Assert.Equal(2, rows.Length);
            Assert.Equal(new[] { "viper", "2" }, new[] { Text(rows[0], "_NameText"), Text(rows[0], "_ScoreText") });
            Assert.Equal("1", Text(rows[1], "_ScoreText"));
            UnityEngine.EventSystems.ExecuteEvents.Execute(button, touch, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
            Assert.False(layout.ScoreboardView.gameObject.activeSelf);
        }
    }
}
