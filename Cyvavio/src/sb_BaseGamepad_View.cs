/*
 * Drives the in-game gamepad screen for one local player: it builds the vehicle-specific controls,
 * runs a host-synchronised pre-game countdown, forwards button and tilt input to the local
 * gamepad, and reacts to server events for items, damage, pause, rage mode and game end.
 * WillTransitionIn must run before InitializeView, because it fetches the local gamepad and
 * subscribes the Receive* handlers that everything else depends on. InitializeView then sets up
 * the vehicle view, and either onboarding or BeginCountdown leads through DisplayCountdown,
 * StartCountDownPhase and CountdownTick to OnCountdownFinished, which enables driving and starts
 * the lobby game. Game end either goes to results once every player has a result, or goes home
 * with an alert. SegueToHome and SegueToNext share _TransitionState, so only the first of them
 * takes effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvavio;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.MatchService;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.Core.Utilities;

public abstract class sb_BaseGamepad_View : View {
	/// <summary>
	/// Tilt send period for SendSteeringInput. Dividing by 1000 there gives a wait of 0.05 s, so
	/// about 20 steering messages per second.
	/// </summary>
	private static readonly float GAMEPAD_STEERING_SEND_INTERVAL_MILLISECONDS = 50;

	protected static readonly string CAR_DELOC_IMAGE_KEY = "GamePadUI/ui_gamepad_placePushCar";
	protected static readonly string TRUCK_DELOC_IMAGE_KEY = "GamePadUI/ui_gamepad_placePushTruck";

	/// <summary>
	/// Total countdown length, spread over the lights. With 4 lights, CountdownTick waits 4 / 4 = 1
	/// s between ticks.
	/// </summary>
	public static readonly float GAME_START_DELAY_SECONDS = 4.0f;
	public static readonly float COUNTDOWN_INTERVAL = 1.5f;
	public static readonly int COUNTDOWN_NUM_TICKS = 4;
	public static readonly float GAME_COUNTDOWN_DELAY_SECONDS = 0.5f;
	/// <summary>
	/// The wait in StartAllCountdownsIfClientsReady when no start message has arrived yet. At
	/// float.MaxValue it never elapses in practice, so StartCountDownPhase stopping the coroutine
	/// is what ends the wait.
	/// </summary>
	protected static readonly float COUNTDOWN_SYNC_TIMEOUT = float.MaxValue;
	/// <summary>
	/// Delay the host adds before starting its own countdown phase when remote players are present.
	/// See ReceiveStartCountdownSequenceEvent.
	/// </summary>
	protected static readonly float COUNTDOWN_SYNC_HOST_DELAY = 0.25f;

	/// <summary>
	/// Which exit this view has committed to. Anything other than None blocks both SegueToHome and
	/// SegueToNext.
	/// </summary>
	private enum GamepadTransitionState {
		None, Results, Home
	}
	public OverdriveViewController GamepadCoreVC;
	/// <summary>
	/// Reset to None in InitializeView. It is set once by whichever of SegueToHome or SegueToNext
	/// passes its checks first.
	/// </summary>
	private GamepadTransitionState _TransitionState = GamepadTransitionState.None;
	private GamePadServiceV1 _GameServiceV1 = new GamePadServiceV1();
	//whether the server has recieved game end this game loop or not
	protected bool _GameEndReceived = false;
	protected bool _IsShowingScoreBoard = false;
	/// <summary>
	/// Last energy snapshot copied from the local gamepad by ReceiveEnergyEvent.
	/// </summary>
	protected Energy _CurrentEnergy = null;
	float _Pitch = 0.0f;

	[SerializeField]
	protected OverdriveButton _MiddleScoreButton;
	[SerializeField]
	private CanvasGroup _ScoreButtonCg;

	[SerializeField]
	protected GameObject _ScoreDisplayContainer;
	/// <summary>
	/// This and the bay, score container and button fields below are overwritten by
	/// SetViewReferences with the vehicle subview's children. Any inspector values are therefore
	/// replaced once InitializeView runs.
	/// </summary>
	protected AnimatedHealthBarFillComponent _HealthBar;
	[SerializeField]
	protected BayButton _TopBay;
	[SerializeField]
	protected BayButton _BottomBay;

	protected OverdriveButton _PauseButton;
	public ListView ScoreboardView;
	public ScoreboardPlayerDataSource ScoreboardDataSource;
	public GamepadNotificationModuleView NotificationView;
	public OverdriveImage PlayerDelocImage;
	public GameObject PlayerDelocalizedContainer;
	public GameObject GameModeOverlayContainer;
	public CanvasGroup DamageFlash;
	public sb_Gamepad_Pause_View PauseView;
	public sb_Gamepad_Disabled_View DisabledView;
	public sb_Gamepad_Hacked_View HackedView;
	protected GameLobbyData _CurrLobbyData;
	protected Lobby _Lobby;
	protected ScoreButtonDisplay _CurrentScoreDisplay;
	protected Gamepad _LocalGamepad;
	private bool _HasShownOnboarding;
	private sb_Countdown_ViewController _CountdownVC;


	private int _CurrentTick;
	/// <summary>
	/// Set by the host's StartCountdownSequence event. If it arrives before DisplayCountdown, the
	/// countdown coroutine starts without waiting.
	/// </summary>
	private bool _CountdownStartMessageReceived;
	/// <summary>
	/// Handle to the waiting coroutine, so that StartCountDownPhase can stop it whichever path
	/// reaches it first.
	/// </summary>
	private IEnumerator _TryStartCountdownCoroutine;
	/// <summary>
	/// Guards StartCountDownPhase so the countdown starts once per DisplayCountdown, even when both
	/// the coroutine and the host event try to start it.
	/// </summary>
	protected bool _HasStartedCountdown;
	private bool _CountdownShowing;
	private bool _IsSteeringEnabled;
	protected sb_Vehicle_View _VehicleView = null;
	protected bool _IsRageMeterActive = false;
	private bool _IsTransitioningOut = false;
	/// <summary>
	/// Error text shared between PauseHandler and ShowAlertAndSegueToHome. A vehicle-disconnect
	/// pause stores its text here so the later end-of-game alert can reuse it.
	/// </summary>
	private string _LastErrorTitle;
	private string _LastErrorMessage;

	/// <summary>
	/// True once the local player pressed Quit. ReceiveGameEndEvent then goes home without the
	/// error alert.
	/// </summary>
	protected bool _RequestedQuit = false;

	private IEnumerator AutoThrottle;
	private IEnumerator AutoSteering;
	private IEnumerator AutoShooting;
	private IEnumerator AutoSupporting;

	/// <summary>
	/// Single access point to the game service. All event registration and lobby queries in this
	/// class go through it.
	/// </summary>
	protected GamePadServiceAdapter GetServiceAdapter() {
		return _GameServiceV1;
	}

	/// <summary>
	/// Must run before InitializeView: RegisterCallbacks subscribes events on _LocalGamepad, and
	/// SetupCurrentVehicleView reads the player's vehicle from it.
	/// </summary>
	protected override void WillTransitionIn() {
		_LocalGamepad = GetServiceAdapter().GetLocalGamepad();
		RegisterCallbacks();
	}

	/// <summary>
	/// SetupCurrentVehicleView comes first because later setup reads the _VehicleView references it
	/// fills in. RunInitialBehavior comes last because it starts onboarding or the countdown, and
	/// that expects the lobby fields and reset sub-views to be ready.
	/// </summary>
	public virtual void InitializeView() {
		SetupCurrentVehicleView();

		Input.multiTouchEnabled = true;
		_TransitionState = GamepadTransitionState.None;

		_CurrLobbyData = GetServiceAdapter().GetCurrentLobbyData();
		_Lobby = SceneDirector.Instance.Context.Lobby;
		SceneDirector.Instance.Context.prevProfData = new PreResultsProfileValues();

		_RequestedQuit = false;
		this.DisabledView.ResetDisabledView();
		// Vertical scrolling is turned off, so the scoreboard list stays fixed while shown.
		var scrollRect = ScoreboardView.gameObject.GetComponent<ScrollRect>();
		scrollRect.vertical = false;
		// Only the host stops scanning for guests once the match screen is up.
		if (ApplicationServices.PlayerService.isLocalPlayerHost ()) {
			ApplicationServices.PlayerService.SendStopScaningForGuests ();
		}

		PauseView.gameObject.SetActive(false);
		DisabledView.gameObject.SetActive(false);
		RunInitialBehavior();
	}

	/// <summary>
	/// Maps a lobby-failure reason to localized alert text. It returns false with empty strings for
	/// reasons it does not cover, so that GetGameEndStrings can fall through.
	/// </summary>
	bool GetGameLobbyFailedOverrideStrings (Cyvavio.DriveEngine.GameService.GameLobbyFailedReason lobbyFailedReason, out string title, out string message) {
		switch (lobbyFailedReason) {
			case Cyvavio.DriveEngine.GameService.GameLobbyFailedReason.HostDisconnected:
				title = Localization.Get("gamepad.alertTitle.playerDisconnected");
				message = Localization.Get ("gamepad.alertMessage.hostQuit");
				return true;
			case Cyvavio.DriveEngine.GameService.GameLobbyFailedReason.VehicleDisconnected:
				title = Localization.Get("gamepad.alertTitle.vehicleDisconnected");
				message = Localization.Get ("gamepad.alertMessage.vehicleDisconnected");
				return true;
			default:
				break;
		}

		title = "";
		message = "";
		return false;
	}

	/// <summary>
	/// Maps a game-end state to localized alert text. Both vehicle-disconnect states share one
	/// message. Any state not listed returns false with empty strings.
	/// </summary>
	bool GetGameEndOverrideStrings (GameEndState state, out string title, out string message) {
		switch (state) {
			case GameEndState.GameEndStateServerDeviceDisconnected:
				title = Localization.Get("gamepad.alertTitle.playerDisconnected");
				message = Localization.Get ("gamepad.alertMessage.hostQuit");
				return true;
			case GameEndState.GameEndStateUserDeviceDisconnected:
				title = Localization.Get("gamepad.alertTitle.playerDisconnected");
				message = Localization.Get ("gamepad.alertMessage.playerDisconnected");
				return true;
			case GameEndState.GameEndStateServerVehicleDisconnected:
			case GameEndState.GameEndStateUserVehicleDisconnected:
				title = Localization.Get("gamepad.alertTitle.vehicleDisconnected");
				message = Localization.Get ("gamepad.alertMessage.vehicleDisconnected");
				return true;
			case GameEndState.GameEndStateEmptyTeam:
				title = Localization.Get("gamepad.alertTitle.playerDisconnected");
				message = Localization.Get ("gamepad.alertMessage.emptyTeam");
				return true;
			default:
				break;
		}

		title = "";
		message = "";
		return false;
	}

	/// <summary>
	/// Precedence is game-end state first, then lobby failure reason, then generic text. Example: a
	/// VehicleDisconnected lobby failure with an unlisted end state yields the vehicle-disconnected
	/// strings.
	/// </summary>
	void GetGameEndStrings(GameEndState state, Cyvavio.DriveEngine.GameService.GameLobbyFailedReason lobbyReason, out string title, out string message) {
		if (GetGameEndOverrideStrings (state, out title, out message)) {
			return;
		} 

		if (GetGameLobbyFailedOverrideStrings (lobbyReason, out title, out message)) {
			return;
		}

		title = Localization.Get ("gamepad.alertTitle.genericError");
		message = Localization.Get ("gamepad.alertMessage.genericError");
	}

	/// <summary>
	/// Shows one blocking error and leads home. A non-host destroys the lobby first. If an alert is
	/// already up, nothing more is shown. A visible pause view is reused as the alert; otherwise a
	/// new OK alert is shown whose dismissal calls SegueToHome.
	/// </summary>
	protected virtual void ShowAlertAndSegueToHome() {
		var lobbyFailedReason = _Lobby.GetFailedReason ();

		if (_Lobby.DoesLobbyExist && !_Lobby.LocalPlayer.IsHost ()) {
			_Lobby.DestroyGame ();
		}

		if (NavigationController.IsAlertBeingShown == true) {
			return;
		}

		if (PauseView.gameObject.activeSelf) {
			// pause view handles the displaying of the blocking alert.  Just re-show it
			PauseView.ResumeButton.gameObject.SetActive (false);
			if (!PauseView.QuitButton.gameObject.activeSelf) {
				PauseView.QuitButton.gameObject.SetActive (true);
			}

			string title, message;
			// The pause text is only replaced when the end state has a specific message. Otherwise
			// whatever PauseHandler wrote stays.
			if (GetGameEndOverrideStrings(_LocalGamepad.GameEndState, out title, out message)) {
				PauseView.SetText (title, message);
			}

			// change quit button callback
			PauseView.QuitButton.onClick.RemoveAllListeners();
			PauseView.QuitButton.onClick.AddListener(SegueToHome);
		} else {
			PauseView.gameObject.SetActive (false);
			bool isPaused = false;
			// True only when a pause is active and the local player caused it.
			if (_LocalGamepad.PauseData.pauseState != GamePauseState.GamePauseStateNone &&
			    _LocalGamepad.PauseData.originatorId == _LocalGamepad.Player.GamePlayerId) {
				isPaused = true;
			}

			// Show blocking alert. Dismiss will move back to home screen.
			if (!isPaused || string.IsNullOrEmpty (_LastErrorMessage)) {
				GetGameEndStrings(_LocalGamepad.GameEndState, lobbyFailedReason, out _LastErrorTitle, out _LastErrorMessage);
			}
			var alertDescription = new AlertDescription();
			alertDescription.ButtonFlags = AlertButtonFlag.OK;
			alertDescription.Title = _LastErrorTitle;
			alertDescription.Message = _LastErrorMessage;
			var alert = NavigationController.ShowAlert(alertDescription, (av, result) => {
				SegueToHome();
			});
			alert.SetOKText(Localization.Get("cyvavioButton.quit"));
		}
	}

	/// <summary>
	/// Leaves the match for the home or training screen. It does nothing if another transition is
	/// already chosen or the object is inactive. It kills the scene and removes all lobbies before
	/// popping, and pops only while the core navigation controller still exists.
	/// </summary>
	protected virtual void SegueToHome() {
		DAS.Debug("BaseGamepadVC", "Attempting to SegueToHome");
		if (_TransitionState != GamepadTransitionState.None) {
			DAS.Debug("BaseGamepadVC", "Gamepad has a transition state with a higher priority");
			return;
		}

		if (!gameObject.activeInHierarchy) {
			DAS.Debug("BaseGamepadVC", "Gameobject not found in Hierarchy");
			return;
		}

		_TransitionState = GamepadTransitionState.Home;
		DAS.Info("BaseGamepadVC", "Received quit game event");
		SceneDirector.Instance.KillCurrentScene();
		GetServiceAdapter().RemoveAllLobbies();
		DAS.Debug("GamepadInputVC", "Transitioning to Home");
		if (GamepadCoreVC.NavigationController != null) {
			ViewPop();
		}
	}

	//results
	private void ShowResults() {
		// A null navigation controller means the view sequence has already been torn down, so
		// nothing is pushed.
		DAS.Info("GamepadInputVC", "ShowResults");
		bool gameIsInActiveSequence = GamepadCoreVC.NavigationController != null;
		if (gameIsInActiveSequence) {	//should be null if someone else hit segue out to 'home'
			ViewPush();
		}
	}

	/*! View Push/Pop */
	protected virtual void ViewPop() {
		// Training matches return to the training list; all others return to home.
		var match = ApplicationServices.GameConfig.Match;
		if (match.IsTraining) {
			GamepadCoreVC.NavigationController.Pop("training");
		} else {
			GamepadCoreVC.NavigationController.Pop("home");
		}
	}

	/// <summary>
	/// Leaves the match forward. Training marks the module as completed in the profile and in both
	/// cached lists, removes the lobbies and pops back to training. Other matches go to the tips
	/// surface when that feature is enabled and a tip is due, otherwise to results.
	/// </summary>
	private void ViewPush() {
		var match = ApplicationServices.GameConfig.Match;
		if (match.IsTraining) {
			ApplicationServices.ProfileService.AddTrainingModuleAsCompleted(match.GameModeID);
			sb_Training_ViewController._sTrainingModulesCompletedCache = match.GameModeID;
			TrainingModule_VC._sTrainingModulesCompletedCache = match.GameModeID; // the training list the app shows reads its own
			GetServiceAdapter().RemoveAllLobbies();
			GamepadCoreVC.NavigationController.Pop("training");
			return;
		}

		bool surfaceFeatureEnabled = ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Messaging_Surface);	
		if (surfaceFeatureEnabled && GameTipsJSONData.CurrentData.ShouldShowTipSurface()) {
			GamepadCoreVC.NavigationController.Segue("surface");
		} else {
			GamepadCoreVC.NavigationController.Segue("results");
		}
	}

	/// <summary>
	/// Top bay actions are sent with bay id 1 and bottom bay actions with bay id 2.
	/// OnCountdownFinished attaches these two handlers to the bay buttons.
	/// </summary>
	protected virtual void AttackBayAction(BayAction action) {
		_LocalGamepad.SendBayAction(1u, action);
	}

	protected virtual void SupportBayAction(BayAction action) {
		_LocalGamepad.SendBayAction(2u, action);
	}

	/// <summary>
	/// Called from OnCountdownFinished once the countdown ends. The score button listeners are
	/// cleared before being added, so repeated calls leave exactly one press and one release
	/// handler.
	/// </summary>
	protected virtual void SetupUI() {
		/*! You can call this multiple times for multiple runnable scenes that share UI components */
		SetupScoreDisplay();

		/*! score/rank section */
		UpdateScores();
		UpdateRank();

		DAS.Info("BaseGamepadVC", "SetupUI");
		InitPauseUI();
		DisabledView.Initialize (_VehicleView.HealthThresholds);

		
		_MiddleScoreButton.onPress.RemoveAllListeners();
		// Hold-to-view: pressing shows the scoreboard and releasing hides it.
		_MiddleScoreButton.onPress.AddListener(() => { ScoreButtonPressed(true); });

		_MiddleScoreButton.onRelease.RemoveAllListeners();
		_MiddleScoreButton.onRelease.AddListener(() => { ScoreButtonPressed(false); });


	}

	/// <summary>
	/// Keeps _IsShowingScoreBoard in step with the scoreboard's active state.
	/// LocalPlayerDelocalizationHandler relies on that flag.
	/// </summary>
	protected void ScoreButtonPressed(bool showScoreBoard) {
		ScoreboardView.gameObject.SetActive(showScoreBoard);
		_IsShowingScoreBoard = showScoreBoard;
	}

	protected virtual void SetupCurrentVehicleView () {
		DAS.Debug("BaseGamepadVC", "Setting up GamepadView based on VehicleClass");
		// Loads the vehicle subview and binds it to the local gamepad before the class-specific
		// setup below uses it.
		_VehicleView = AddSubview("gamepad_vehicle_view", null, true) as sb_Vehicle_View;
		_VehicleView.InitializeVehicleView(_LocalGamepad);

		switch (_LocalGamepad.Player.Vehicle.VehicleClass) {
			case MG.VehicleClass.Car:
				DAS.Info("BaseGamepadVC", "Setting up Gamepad for Car");
				PlayerDelocImage.SetSpriteFromKey(CAR_DELOC_IMAGE_KEY);
				_VehicleView.DisplayTruckElements(false);
				break;
			case MG.VehicleClass.Truck:
				DAS.Info("BaseGamepadVC", "Setting up Gamepad for Truck");
				// The truck's rage button sends activation and hides itself.
				// ReceiveRageMeterUpdate shows it again when the meter is full.
				_VehicleView.RageModeButton.onClick.AddListener(() => { 
					_LocalGamepad.SendRageModeActivated();
					_VehicleView.RageModeButton.gameObject.SetActive(false);
				});
				_VehicleView.DisplayTruckElements(true);
				// Turns on per-frame rage meter updates in Update. Only trucks set this.
				_IsRageMeterActive = true;
				PlayerDelocImage.SetSpriteFromKey(TRUCK_DELOC_IMAGE_KEY);
				_VehicleView.DisplayTruckElements(true);
				break;

			default:
				DAS.Warn("BaseGamepadVC", "Unknown VehicleClass Detected!");
				break;
		}

		// Runs for every vehicle class, including an unknown class, so the shared references
		// always point into the new subview.
		SetViewReferences();
	}

	protected virtual void SetViewReferences() {
		_HealthBar = _VehicleView.HealBarComp;
		_TopBay = _VehicleView.TopBayButton;
		_BottomBay = _VehicleView.BottomBayButton;
		_ScoreDisplayContainer = _VehicleView.ScoreboardDisplayContainer;
		_MiddleScoreButton = _VehicleView.ScoreButton;
		_PauseButton = _VehicleView.PauseButton;
		NotificationView = _VehicleView.NotificationView;
	}
		

	/// <summary>
	/// Routes pause-view buttons to requests sent through the local gamepad.
	/// ShowAlertAndSegueToHome may later rewire Quit, and WillTransitionOut clears both buttons.
	/// </summary>
	protected void InitPauseUI() {
		_PauseButton.onClick.AddListener(() => { OnPauseButtonPressed(); });

		PauseView.ResumeButton.onClick.AddListener(() => { OnResumeButtonPressed(); });
		PauseView.QuitButton.onClick.AddListener(() => { OnQuitButtonPressed (); });
	}

	protected virtual void RunInitialBehavior() {
		DAS.Info("BaseGamepadVC", "RunInitialBehavior");

		// With the training overlay, the countdown starts only when the onboarding view is removed
		// (see OnOnboardingComplete). Without it, the countdown starts immediately.
		if (ApplicationServices.TrainingOverlayService.ShouldShowOverlay()) {
			DAS.Event("ui.onboarding.show_modal", string.Empty);
			var onboardingView = AddSubview("onboarding_view", null, true) as Onboarding_View;
			onboardingView.OnRemoveEvent += OnOnboardingComplete;
		}
		else {
			BeginCountdown(true);
		}
	}

	protected virtual void OnOnboardingComplete(Onboarding_View view) {
		// Unsubscribes first, so that a later removal event cannot start a second countdown.
		view.OnRemoveEvent -= OnOnboardingComplete;
		BeginCountdown(true);
	}

	/*!
	 * BeginCountdown is called in numerous runnable view controllers.
	 * It updates item data and starts the countdown.
	 * @param setUpUI whether or not to setup the UI. Some views may have default UI that does not require a call to SetupUI.
	 */
	protected virtual void BeginCountdown(bool setUpUI) {
		// Bay contents are pushed to the UI before the countdown, so the bays show the right items
		// while it runs.
		ItemUpdateHandler();
		CountDownToStart(setUpUI);
	}

	/*!
	 * CountDownToStart will call DisplayCountdown after logging.
	 * @param setUpUI whether or not the UI should be set up before countdown begins
	 */
	protected virtual void CountDownToStart(bool setUpUI) {
		DAS.Info("BaseGamepadVC", "Game About to Start");
		DisplayCountdown(setUpUI);
	}

	/// <summary>
	/// Final step of the countdown. It closes the modal, builds the game UI, connects the bay
	/// buttons, enables throttle and lane change, and only then tells the lobby to start the game.
	/// </summary>
	private void OnCountdownFinished() {
		if (_CountdownShowing) {
			NavigationController.DismissModal("countdown");
		}
		SetupUI();

		// install callbacks for building actions
		DAS.Info("BaseGamepadVC", "Countdown complete");
		_TopBay.AddAction(AttackBayAction);
		_BottomBay.AddAction(SupportBayAction);

		_VehicleView.SetThrottleEnabled(true);
		_VehicleView.SetChangeLaneEnabled(true);
		_Lobby.StartGame();
	}

	/*!
	* DisplayCountdown presents the countdown modal: '3... 2... 1... GO!'.
	* It starts the coroutine that waits for the clients before the countdown begins.
	* @param setUpUI whether or not to setup UI before the coutndown
	*/
	protected virtual void DisplayCountdown(bool setUpUI) {
		DAS.Info("BaseGamepadVC", "Countdown Starting");
		_CountdownShowing = true;
		// The modal reference may be null. CountdownTick then falls back to COUNTDOWN_NUM_TICKS
		// lights.
		_CountdownVC = GamepadCoreVC.NavigationController.PresentModal("countdown") as sb_Countdown_ViewController;

		// Reset for each countdown, so StartCountDownPhase can run again after a new
		// DisplayCountdown.
		_HasStartedCountdown = false;

		if (!_HasShownOnboarding) {
			ApplicationServices.GameService.SendReadyForCountdown();
		}
		// Kept in a field so that StartCountDownPhase can stop the coroutine, whether the start
		// comes from the coroutine itself or from the host's event.
		_TryStartCountdownCoroutine = StartAllCountdownsIfClientsReady();
		StartCoroutine(_TryStartCountdownCoroutine);
	}

	/// <summary>
	/// Restarts tick counting from zero before the first CountdownTick.
	/// </summary>
	void BeginCountdownCoroutine() {
		_CurrentTick = 0;
		StartCoroutine(CountdownTick());
	}

	/// <summary>
	/// Time trials and an already-received start message proceed at once. Otherwise the coroutine
	/// waits for COUNTDOWN_SYNC_TIMEOUT, which in practice only ends when StartCountDownPhase stops
	/// it.
	/// </summary>
	protected IEnumerator StartAllCountdownsIfClientsReady() {
		bool isTimeTrial = (_Lobby != null) && (_Lobby.GetGameType ().GameTypeId == GameType.GAME_DEFINITION_ID_TIME_TRIAL);
		bool immediateCountdown = _CountdownStartMessageReceived || isTimeTrial;
		if (!immediateCountdown) {
			yield return new WaitForSeconds (COUNTDOWN_SYNC_TIMEOUT);
		}
		StartCountDownPhase();
	}

	/// <summary>
	/// Entry point for both the waiting coroutine and the host's start event. It stops the wait,
	/// ignores repeat calls, lights the modal, and starts the 3-2-1 audio and tick coroutine only
	/// through the callback passed with the begin voice-over.
	/// </summary>
	protected void StartCountDownPhase() {
		if (_TryStartCountdownCoroutine != null) {
			StopCoroutine(_TryStartCountdownCoroutine);
		}
		if (_HasStartedCountdown) {
			return;
		}
		_HasStartedCountdown = true;
		if (_CountdownVC != null) {
			_CountdownVC.OnPlayersReady();
		}
		DAS.Info("BaseGamepadVC", "Starting Countdown");
		PlayCountdownBeginVO(() => { PlayCountdown_3_2_1(); BeginCountdownCoroutine();});		
	}


	/// <summary>
	/// One light per run. Each run asks the modal whether the countdown is finished, or without a
	/// modal compares the tick number to 4. Without a modal, ticks 0 to 3 each wait 1 s and tick 4
	/// finishes, so there are five runs. The host broadcasts every tick, including the final one.
	/// </summary>
	IEnumerator CountdownTick() {
		DAS.Info("BaseGamepadVC", "Countdown Tick");

		bool done;
		int numLights;
		if (_CountdownVC != null) {
			done = _CountdownVC.OnCountdownTick ();
			numLights = _CountdownVC.NumLights;
		} else {
			numLights = COUNTDOWN_NUM_TICKS;
			done = _CurrentTick >= numLights;
		}

		if (ApplicationServices.PlayerService.isLocalPlayerHost ()) {
			// Only the host sends ticks, so remote players can follow the host's countdown.
			ApplicationServices.GameService.SendCountdownTick((byte)_CurrentTick, (byte)numLights);
		}

		_CurrentTick++;

		if (!done) {
			yield return new WaitForSeconds(GAME_START_DELAY_SECONDS / numLights);
			// Restarts by name rather than looping. StopAllCoroutines in WillTransitionOut still
			// ends the chain.
			StartCoroutine("CountdownTick");
		} else {
			OnCountdownFinished ();
		}
	}

	/// <summary>
	/// Maps the lobby's game type to a Game_Mode audio switch value, with any unlisted type falling
	/// back to "General". The callback is handed to the emotion service along with the "challenge
	/// begins" announcement.
	/// </summary>
	private void PlayCountdownBeginVO(Action callback = null) {

		var mode = _Lobby.GetGameType();

		string challengeName;
		byte maxParams = 1;
		switch (mode.GameTypeId) {
			case GameType.GAME_DEFINITION_ID_BATTLE:
			case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK:
			case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM:
			case GameType.GAME_DEFINITION_ID_APPOLO_BATTLE_CUTSCENE:
			case GameType.GAME_DEFINITION_ID_BREACH_BATTLE_CUTSCENE:
			case GameType.GAME_DEFINITION_ID_VICE_BATTLE_CUTSCENE:
				challengeName = "Battle";
				break;
			case GameType.GAME_DEFINITION_ID_RACE:
			case GameType.GAME_DEFINITION_ID_GASTON_RACE_CUTSCENE:
			case GameType.GAME_DEFINITION_ID_PURERACE:
				challengeName = "Race";
				break;
			case GameType.GAME_DEFINITION_ID_MAINFRAME_KOTH_CUTSCENE:
			case GameType.GAME_DEFINITION_ID_SNIPER_KOTH_CUTSCENE:
			case GameType.GAME_DEFINITION_ID_KOTH:
				challengeName = "KingOfTheHill";
				break;
			case GameType.GAME_DEFINITION_ID_TAKEOVER:
				challengeName = "TakeOver";
				break;
			default:
				challengeName = "General";
				break;
		}

		if (challengeName != null) {
			var eventParams = new EmotionSituation[maxParams];
			var emotionSituation1 = new EmotionSituation(EmotionSituationType.AudioSwitchState, "Game_Mode", challengeName);
			eventParams[0] = emotionSituation1;
			ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.ChallengeBeginsIn, true, eventParams, callback);
		} else {
			DAS.Error("Countdown_ViewController.PostPAGameType", "Game Type is Unknown");
		}
	}

	private void PlayCountdown_3_2_1() {
		// Switches the music state for the end of the pre-race period, then posts the countdown
		// announcement with no parameters or callback.
		GameAudioClient.SetMusicState(Cyvavio.AudioMetaData.GameState.Musicstate.Preraceend, false, 0u);
		ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.ChallengeBeginsCountdown, false, null, null);
	}
		
	/// <summary>
	/// UnregisterCallbacks must run while _LocalGamepad is still set, because it detaches events
	/// from it. Input, coroutines and pause buttons are then shut off, so nothing fires during the
	/// exit transition.
	/// </summary>
	protected override void WillTransitionOut() {
		UnregisterCallbacks();

		_IsTransitioningOut = true;
		Input.multiTouchEnabled = false;
		_VehicleView.SetThrottleEnabled(false);
		_VehicleView.SetChangeLaneEnabled(false);
		StopAllCoroutines();

		//turn off pause/resume handler, so we don't get called if game is over while paused
		PauseView.ResumeButton.onClick.RemoveAllListeners();
		PauseView.QuitButton.onClick.RemoveAllListeners();

		// Bay buttons are made non-interactive so that no item actions are sent after leaving.
		_TopBay._BayButton.interactable = false;
		_BottomBay._BayButton.interactable = false;

		// Release the gamepad on the main thread once we are done talking to UVC.
		DispatchQueue.MainThreadDispatchQueue.Async (() => {
			_LocalGamepad = null;
		});
	}

	/// <summary>
	/// Results need two conditions. Every slot player must have a result or be disconnected, and
	/// the game-end event must have arrived. Example: three players with one connected player
	/// lacking a result gives false. An empty player list counts as all having results.
	/// </summary>
	private bool ReadyToProceedToResults() {
		//don't proceed to results until all players have reached a finish state
		var allPlayers = GetServiceAdapter().GetCurrentLobbyData().SlotPlayers.Values;
		bool allHaveResults = true;
		foreach (var player in allPlayers) {
			if (player.Result == null && !player.IsDisconnected) {
				allHaveResults = false;
				break;
			}
		}
		//also don't proceed until BS has signaled game end
		return (allHaveResults) && (_GameEndReceived);
	}

	/// <summary>
	/// Called from both the game-end event and the results event, so whichever arrives last
	/// completes the move. It leaves early on an existing transition, an inactive object or missing
	/// results, then commits to Results.
	/// </summary>
	protected virtual void SegueToNext() {
		DAS.Debug("BaseGamepadVC", "Attempting to SegueToNext");
		if (_TransitionState != GamepadTransitionState.None) {
			return;
		}

		if (!gameObject.activeInHierarchy) {
			DAS.Debug("BaseGamepadVC", "Gameobject not found in Hierarchy");
			return;
		}

		if (!ReadyToProceedToResults()) {
			DAS.Debug("BaseGamepadVC", "Not ReadyToProceedToResults");
			return;
		}

		_TransitionState = GamepadTransitionState.Results;
		if (GamepadCoreVC.NavigationController != null) {
			ShowResults();
		}
	}

	/// <summary>
	/// Hook for subclasses that use a score display. The base has none.
	/// </summary>
	protected virtual void SetupScoreDisplay() {}

	/// <summary>
	/// The base version only checks that a score display and lobby exist; subclasses do the update.
	/// </summary>
	protected virtual void UpdateScores() {
		if ((null == _CurrentScoreDisplay) || (false == _Lobby.DoesLobbyExist)) {
			return;
		}
	}

	/// <summary>
	/// Same guard as UpdateScores, for rank. Subclasses supply the work.
	/// </summary>
	protected virtual void UpdateRank() {
		if ((null == _CurrentScoreDisplay) || (false == _Lobby.DoesLobbyExist)) {
			return;
		}
	}

	/// <summary>
	/// Clears all three score fields to empty strings. It is a no-op when no score display is set.
	/// </summary>
	void ResetScoreData() {
		if (_CurrentScoreDisplay == null) {
			return;
		}

		//set to default values
		_CurrentScoreDisplay.UpdateScoreDisplay(
			string.Empty,
			string.Empty,
			string.Empty
		);
	}

	/// <summary>
	/// Default ranking is empty. Subclasses supply real scores.
	/// </summary>
	protected virtual List<ScoreData> GetRankedScores() {
		return new List<ScoreData>();
	}
		
	/// <summary>
	/// Lane change is switched only when the value actually changes. Setting the same value twice
	/// leaves the vehicle view alone.
	/// </summary>
	bool _SteeringEnabled {
		get {
			return _IsSteeringEnabled;
		}
		set {
			if (!value && _IsSteeringEnabled) {
				_VehicleView.SetChangeLaneEnabled(false);
			}
			else if (value && !_IsSteeringEnabled) {
				_VehicleView.SetChangeLaneEnabled(true);
			}
			_IsSteeringEnabled = value;
		}
	}

	/// <summary>
	/// Tilt steering loop. Pitch is atan(x / sqrt(y² + z²)) of the accelerometer, in radians.
	/// Example: x = 0.5, y = 0, z = −0.5 gives atan(1), about 0.785. All-zero readings give 0/0 =
	/// NaN, which is skipped. Sends happen only while steering is enabled.
	/// </summary>
	IEnumerator SendSteeringInput() {
		while (true) {
			//acceleration.x / sqrt(pow(acceleration.y, 2) + pow(acceleration.z, 2)
			_Pitch = (float)Math.Atan(Input.acceleration.x / Math.Sqrt(Math.Pow(Input.acceleration.y, 2) + Math.Pow(Input.acceleration.z, 2)));

			if (!float.IsNaN(_Pitch) && _IsSteeringEnabled) {
				_LocalGamepad.SendSteering(_Pitch);
			}

			yield return new WaitForSeconds(GAMEPAD_STEERING_SEND_INTERVAL_MILLISECONDS / 1000);
		}
	}
	/// <summary>
	/// These three buttons only send requests. The visible pause and resume state changes come back
	/// through ReceiveGamePauseEvent and ReceiveGameResumeEvent.
	/// </summary>
	void OnPauseButtonPressed() {
		DAS.Event("BaseGamepadVC", "Sending Pause Request");
		Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Gamepad_Pause_Select);
		_LocalGamepad.SendPause();
	}

	void OnResumeButtonPressed() {
		DAS.Event("BaseGamepadVC", "Sending Resume Request");
		_LocalGamepad.SendResume();
	}

	void OnQuitButtonPressed() {
		DAS.Event("BaseGamepadVC", "Sending Quit Request");
		_LocalGamepad.SendQuit();
		// Makes ReceiveGameEndEvent go home without the error alert.
		_RequestedQuit = true;
	}

	/// <summary>
	/// The lobby-failure handler is always registered. The gamepad-specific handlers are registered
	/// only when a local gamepad exists. Every gamepad in the lobby also gets score, rank and deloc
	/// handlers, so remote players' changes refresh the display.
	/// </summary>
	void RegisterCallbacks() {
		GetServiceAdapter().AddLobbyFailedEvent(ReceiveLobbyFailedEvent);

		//Local gamepad is only available on host, in status lists we only care about host anyway so skip the other callbacks
		if (GetServiceAdapter().HasLocalGamepad() == true) {
			GetServiceAdapter().AddBayUpdateEvent(ReceiveBayUpdateEvent);
			GetServiceAdapter().AddCutsceneBeginEvent(ReceiveCutsceneBeginEvent);
			GetServiceAdapter().AddCutsceneEndEvent(ReceiveCutsceneEndEvent);
			GetServiceAdapter().AddDelocalizedEvent(ReceiveDelocalizedEvent);
			GetServiceAdapter().AddDisabledEvent(ReceiveDisabledEvent);
			GetServiceAdapter().AddEnergyUpdateEvent(ReceiveEnergyEvent);
			GetServiceAdapter().AddGameEndEvent(ReceiveGameEndEvent);
			GetServiceAdapter().AddGamePadUpdateEvent(ReceiveGamePadUpdateEvent);
			GetServiceAdapter().AddGamePauseEvent(ReceiveGamePauseEvent);
			GetServiceAdapter().AddGameResumeEvent(ReceiveGameResumeEvent);
			GetServiceAdapter().AddItemListEvent(ReceiveItemListEvent);
			GetServiceAdapter().AddItemSwitchEvent(ReceiveItemSwitchEvent);
			GetServiceAdapter().AddItemUpdateEvent(ReceiveItemUpdateEvent);
			GetServiceAdapter().AddLowBatteryEvent(ReceiveLowBatteryEvent);
			GetServiceAdapter().AddRageModeItemControlUpdate(ReceiveRageModeItemControlUpdate);
			GetServiceAdapter().AddRageModeKillCountUpdate(ReceiveRageKillCountUpdate);
			GetServiceAdapter().AddRageModeMeterUpdate(ReceiveRageMeterUpdate);
			GetServiceAdapter().AddRankUpdate(ReceiveRankUpdateEvent);
			GetServiceAdapter().AddStartCountdownSequenceEvent(ReceiveStartCountdownSequenceEvent);
			GetServiceAdapter().AddPlayersReadyForCountdownEvent(ReceivePlayersReadyForCountdownEvent);
			GetServiceAdapter().AddResultsEvent(ReceiveResultsEvent);
			GetServiceAdapter().AddRumbleEvent(ReceiveRumbleEvent);
			GetServiceAdapter().AddScoreUpdate(ReceiveScoreUpdateEvent);
			GetServiceAdapter().AddThrottleEnabledEvent(ReceiveThrottleEnabledEvent);
			GetServiceAdapter().AddThrottleUpdateEvent(ReceiveThrottleEvent);
			GetServiceAdapter().AddSetUIThrottleEvent(ReceiveSetUIThrottleEvent);
			_LocalGamepad.OnPowerZoneEvent += ReceivePowerZoneEvent;
			_LocalGamepad.OnGameQuitEvent += ReceiveGameQuitEvent;
		}

		var gamepads = GetServiceAdapter().GetGamepads();
		foreach (var gamepad in gamepads.Values) {
			gamepad.OnScoreUpdateEvent += ReceiveScoreUpdateEvent;
			gamepad.OnRankUpdateEvent += ReceiveRankUpdateEvent;
			gamepad.OnDelocalizedEvent += ReceiveDelocalizedEvent;
		}
	}

	/// <summary>
	/// Mirrors RegisterCallbacks. It must be called before _LocalGamepad is cleared, because it
	/// removes handlers from that object.
	/// </summary>
	void UnregisterCallbacks() {
		GetServiceAdapter().RemoveLobbyFailedEvent(ReceiveLobbyFailedEvent);

		if (GetServiceAdapter().HasLocalGamepad() == true) {
			GetServiceAdapter().RemoveBayUpdateEvent(ReceiveBayUpdateEvent);
			GetServiceAdapter().RemoveCutsceneBeginEvent(ReceiveCutsceneBeginEvent);
			GetServiceAdapter().RemoveCutsceneEndEvent(ReceiveCutsceneEndEvent);
			GetServiceAdapter().RemoveDelocalizedEvent(ReceiveDelocalizedEvent);
			GetServiceAdapter().RemoveDelocalizedEvent(ReceiveRankUpdateEvent);
			GetServiceAdapter().RemoveDisabledEvent(ReceiveDisabledEvent);
			GetServiceAdapter().RemoveEnergyUpdateEvent(ReceiveEnergyEvent);
			GetServiceAdapter().RemoveGameEndEvent(ReceiveGameEndEvent);
			GetServiceAdapter().RemoveGamePadUpdateEvent(ReceiveGamePadUpdateEvent);
			GetServiceAdapter().RemoveGamePauseEvent(ReceiveGamePauseEvent);
			GetServiceAdapter().RemoveGameResumeEvent(ReceiveGameResumeEvent);
			GetServiceAdapter().RemoveItemListEvent(ReceiveItemListEvent);
			GetServiceAdapter().RemoveItemSwitchEvent(ReceiveItemSwitchEvent);
			GetServiceAdapter().RemoveItemUpdateEvent(ReceiveItemUpdateEvent);
			GetServiceAdapter().RemoveLowBatteryEvent(ReceiveLowBatteryEvent);
			GetServiceAdapter().RemoveRageModeItemControlUpdate(ReceiveRageModeItemControlUpdate);
			GetServiceAdapter().RemoveRageModeKillCountUpdate(ReceiveRageKillCountUpdate);
			GetServiceAdapter().RemoveRageModeMeterUpdate(ReceiveRageMeterUpdate);
			GetServiceAdapter().RemoveRankUpdate(ReceiveRankUpdateEvent);
			GetServiceAdapter().RemoveStartCountdownSequenceEvent(ReceiveStartCountdownSequenceEvent);
			GetServiceAdapter().RemovePlayersReadyForCountdownEvent(ReceivePlayersReadyForCountdownEvent);
			GetServiceAdapter().RemoveResultsEvent(ReceiveResultsEvent);
			GetServiceAdapter().RemoveRumbleEvent(ReceiveRumbleEvent);
			GetServiceAdapter().RemoveScoreUpdate(ReceiveScoreUpdateEvent);
			GetServiceAdapter().RemoveThrottleEnabledEvent(ReceiveThrottleEnabledEvent);
			GetServiceAdapter().RemoveThrottleUpdateEvent(ReceiveThrottleEvent);
			GetServiceAdapter().RemoveSetUIThrottleEvent(ReceiveSetUIThrottleEvent);

			_LocalGamepad.OnPowerZoneEvent -= ReceivePowerZoneEvent;
			_LocalGamepad.OnGameQuitEvent -= ReceiveGameQuitEvent;
		}

		var gamepads = GetServiceAdapter().GetGamepads();
		foreach (var gamepad in gamepads.Values) {
			gamepad.OnScoreUpdateEvent -= ReceiveScoreUpdateEvent;
			gamepad.OnRankUpdateEvent -= ReceiveRankUpdateEvent;
			gamepad.OnDelocalizedEvent -= ReceiveDelocalizedEvent;
		}
	}

	void ReceiveCutsceneBeginEvent(BaseStation.CutsceneEvent cutsceneEvent) {
		DAS.Debug("BaseGamepadVC", "Received CutsceneBegin event");
		EventManager.Instance.GP_OnTutorialPhaseStart(cutsceneEvent);
	}

	void ReceiveCutsceneEndEvent(BaseStation.CutsceneEvent cutsceneEvent) {
		DAS.Debug("BaseGamepadVC", "Received CutsceneEnd event");
		EventManager.Instance.GP_OnTutorialPhaseEnd(cutsceneEvent);
	}

	/// <summary>
	/// Shows the rage button only when the meter is within epsilon of 1 and hides it at 0; values
	/// in between leave it as it is. While rage mode is not running, the meter is set from the
	/// server value. While it runs, the rage fill is set from the item use duration.
	/// </summary>
	protected virtual void ReceiveRageMeterUpdate() {
		const float epsilon = 0.0000001f;
		if (Mathf.Abs(_LocalGamepad.RageModeBSMeterValue - 1) <= epsilon) {
			_VehicleView.RageModeButton.gameObject.SetActive(true);
		}
		if (Mathf.Abs(_LocalGamepad.RageModeBSMeterValue) <= epsilon) {
			_VehicleView.RageModeButton.gameObject.SetActive(false);
		}

		if (_LocalGamepad.RageModeItemHasBeenStartedOrStopped == false) {
			var fill = _LocalGamepad.RageModeBSMeterValue;
			if (_LocalGamepad.RageMeterIncreasingMode) {
				_VehicleView.RageMeterFill.fillAmount = fill;
			} else {
				_VehicleView.RageMeterFill.fillAmount = fill;
			}
		} else {
			var fill = _LocalGamepad.RageModeItemUseDuration;
			_VehicleView.RageModeFill.fillAmount = fill;
		}
	}

	void ReceiveRageKillCountUpdate() {
		_VehicleView.CurrentRageKills.text = _LocalGamepad.RageModeBSKillCount.ToString();
	}

	/// <summary>
	/// Syncs the rage fill to the meter value and shows or hides the overlay according to whether
	/// the rage item has been started or stopped.
	/// </summary>
	protected virtual void ReceiveRageModeItemControlUpdate() {
		_VehicleView.RageModeFill.fillAmount = _LocalGamepad.RageModeBSMeterValue;
		_VehicleView.ShowRageModeOverlay(_LocalGamepad.RageModeItemHasBeenStartedOrStopped);
	}

	/// <summary>
	/// Shows the disabled screen with the scoreboard, after clearing bay cooldowns. The timed
	/// disabled state and its completion callback start only if the opponent is found in the lobby;
	/// otherwise only an error is logged.
	/// </summary>
	void HandleDisable() {
		//abort if disabled event is coming in during game end
		if (_CurrLobbyData.GameEndState != GameEndState.GameEndStateNone) {
			return;
		}

		//reset building visualization
		_TopBay.ResetCooldownVisualization();
		_BottomBay.ResetCooldownVisualization();

		DAS.Info("BaseGamepadVC", "Initializing the Disabled View");
		GamePlayerData opponent;
		bool couldFindOpponent = false;
		// Opponent ids are narrowed to byte for the lobby lookup.
		couldFindOpponent = _Lobby.TryGetPlayer((byte)_LocalGamepad.Disabled.opponentId, out opponent);
		if (!couldFindOpponent) {
			DAS.Error("HandleDisable.OpponentNotFound", "opponentId = " + _LocalGamepad.Disabled.opponentId + " not found in LobbyData!");
		}
		DisabledView.gameObject.SetActive(true);
		ScoreboardView.gameObject.SetActive(true);
		_IsShowingScoreBoard = ScoreboardView.gameObject.activeSelf;
		if (couldFindOpponent) {
			DisabledView.BeginDisabledState(opponent, _LocalGamepad.Disabled.itemTypeId, _LocalGamepad.Player.Vehicle.ModelId, _LocalGamepad.Disabled.duration);
			DisabledView.OnDisabledComplete += ResetDisabledView;
		}
	}

	/// <summary>
	/// Unsubscribes itself, so each BeginDisabledState gets exactly one completion handler. It then
	/// hides both views and resets the disabled view.
	/// </summary>
	private void ResetDisabledView() {
		DAS.Debug("BaseGamepadVC", "Dismissing the Disabled View");
		DisabledView.OnDisabledComplete -= ResetDisabledView;
		ScoreboardView.gameObject.SetActive(false);
		DisabledView.gameObject.SetActive(false);
		_IsShowingScoreBoard = ScoreboardView.gameObject.activeSelf;

		DisabledView.ResetDisabledView();
	}

	/// <summary>
	/// Ignored once the game is ending. The hacked overlay is shown only while the player is under
	/// the power-zone effect, and is filled with the opponent only when the lookup succeeds.
	/// </summary>
	void HandlePowerZoneEvent() {
		//abort if power zone event is coming in during game end
		if (_CurrLobbyData.GameEndState != GameEndState.GameEndStateNone) {
			return;
		}

		DAS.Debug("BaseGamepadVC", "Initializing the PowerZone View");
		if (_LocalGamepad.PowerZone.isUnderEffect) {
			GamePlayerData opponent;
			bool couldFindOpponent = false;
			couldFindOpponent = _Lobby.TryGetPlayer((byte)_LocalGamepad.PowerZone.opponentId, out opponent);
			if (!couldFindOpponent) {
				DAS.Error("HandlePowerZoneEvent.OpponentNotFound", "opponentId = " + _LocalGamepad.PowerZone.opponentId + " not found in LobbyData!");
			}
			if (couldFindOpponent) {
				HackedView.Setup(opponent);
			}
		}
		HackedView.gameObject.SetActive(_LocalGamepad.PowerZone.isUnderEffect);
	}

	/// <summary>
	/// Updates only the state of both bays. Item lists are refreshed by ItemUpdateHandler.
	/// </summary>
	protected void BayUpdateHandler() {
		_TopBay.SetBayState(_LocalGamepad.AttackBay.mBayState);
		_BottomBay.SetBayState(_LocalGamepad.SupportBay.mBayState);
	}

	/// <summary>
	/// Pushes the full item list, current index, item and bay state, and cooldown data of both bays
	/// to the vehicle view.
	/// </summary>
	protected void ItemUpdateHandler() {
		DAS.Debug("BaseGamepadVC", string.Format("Number of weapons found: {0}, number of support items: {1}", _LocalGamepad.AttackBay.Items.Count, _LocalGamepad.SupportBay.Items.Count));
		_VehicleView.UpdateTopBay(_LocalGamepad.AttackBay.Items, _LocalGamepad.AttackBay.CurrentItemIndex, _LocalGamepad.AttackBay.mItemState, _LocalGamepad.AttackBay.mBayState, _LocalGamepad.AttackBay.mCooldownData);
		_VehicleView.UpdateBottomBay(_LocalGamepad.SupportBay.Items, _LocalGamepad.SupportBay.CurrentItemIndex, _LocalGamepad.SupportBay.mItemState, _LocalGamepad.SupportBay.mBayState, _LocalGamepad.SupportBay.mCooldownData);
	}

	/// <summary>
	/// Rebuilds the pause view from the latest pause data. Owner (isLocal) and originator
	/// (isCurrent) are compared separately with the local player id. The view starts shown with
	/// both buttons hidden, and each state turns on only what applies. Example: a remote player's
	/// user pause shows text naming that player and no buttons.
	/// </summary>
	protected virtual void PauseHandler() {
		bool canResume = _LocalGamepad.PauseData.canResume;
		bool isLocal = ApplicationServices.PlayerService.MyPlayerId == _LocalGamepad.PauseData.ownerId;
		bool isCurrent = ApplicationServices.PlayerService.MyPlayerId == _LocalGamepad.PauseData.originatorId;

		DamageFlash.alpha = 0;

		DAS.Info("BaseGamepadVC.PauseHandler", _LocalGamepad.PauseData.ToString());
		// Holds the disabled-screen fill animation while paused.
		if (DOTween.IsTweening("disabledFill")) {
			DOTween.Pause("disabledFill");
		}

		_VehicleView.SetChangeLaneEnabled(false);

		PauseView.UpdatePauseInfoModules(_LocalGamepad, Vehicle.GetIsTruck(_LocalGamepad.Player.Vehicle.ModelId));
		PauseView.gameObject.SetActive(true);
		PauseView.ResumeButton.gameObject.SetActive(false);
		PauseView.QuitButton.gameObject.SetActive(false);

		switch (_LocalGamepad.PauseData.pauseState) {
			case GamePauseState.GamePauseStateNone:
				PauseView.gameObject.SetActive(false);
				break;

			case GamePauseState.GamePauseStateUserRequested:
				if (isLocal) {
					DAS.Info("BaseGamepadVC.PauseHandler", "Local player paused the game");
					PauseView.SetText(Localization.Get("gamepad.alertTitle.pause"), Localization.Get ("gamepad.alertMessage.pauseHost"));
					PauseView.ResumeButton.gameObject.SetActive(canResume);
					PauseView.QuitButton.gameObject.SetActive(true);
				} else {
					DAS.Info("BaseGamepadVC.PauseHandler", "Remote player paused the game");
					PauseView.SetText(Localization.Get("gamepad.alertTitle.pause"), string.Format(Localization.Get ("gamepad.alertMessage.pauseRemote"), ApplicationServices.PlayerService.GetPlayerName((byte)_LocalGamepad.PauseData.originatorId)));
				}
				break;

			// A local disconnect hides the pause view. Otherwise the owner gets Resume (if
			// allowed) and Quit, and the others only see the message.
			case GamePauseState.GamePauseStateUserDisconnected:
				if (isCurrent) {
					DAS.Info("BaseGamepadVC.PauseHandler", "Local player disconnected");
					PauseView.gameObject.SetActive(false);
				} else {
					PauseView.SetText(Localization.Get("gamepad.alertTitle.playerDisconnected"), string.Format(Localization.Get ("gamepad.alertMessage.playerDisconnected"), ApplicationServices.PlayerService.GetPlayerName((byte)_LocalGamepad.PauseData.originatorId)));
					if (isLocal) {
						DAS.Info("BaseGamepadVC.PauseHandler", "Local player is owner, show both buttons");
						PauseView.ResumeButton.gameObject.SetActive(canResume);
						PauseView.QuitButton.gameObject.SetActive(true);
					}
				}
				break;

			case GamePauseState.GamePauseStateVehicleDisconnected:
				// Stored in the error fields, so that ShowAlertAndSegueToHome can show the same
				// text if the game then ends.
				_LastErrorTitle = Localization.Get("gamepad.alertTitle.vehicleDisconnected");
				_LastErrorMessage = Localization.Get ("gamepad.alertMessage.vehicleDisconnected");

				if (isCurrent) {
					DAS.Info("BaseGamepadVC.PauseHandler", "Local player vehicle disconnected");
					PauseView.ResumeButton.gameObject.SetActive(false);
					PauseView.QuitButton.gameObject.SetActive(true);
				} else {
					DAS.Info("BaseGamepadVC.PauseHandler", "Remote player vehicle disconnected");
					if (isLocal) {
						PauseView.ResumeButton.gameObject.SetActive(canResume);
						PauseView.QuitButton.gameObject.SetActive(true);
					}
				}
				PauseView.SetText(_LastErrorTitle, _LastErrorMessage);
				break;

			case GamePauseState.GamePauseStateAIVehicleDisconnected:
				if (isLocal) {
					DAS.Info("BaseGamepadVC.PauseHandler", "AI vehicle disconnected, Local player is host");
					if (canResume) {
						PauseView.SetText(Localization.Get("gamepad.alertTitle.aiDisconnected"), Localization.Get("gamepad.alertMessage.aiDisconnectedResume"));
					} else {
						// When resuming is impossible, the text is kept for the end-of-game alert,
						// as in the vehicle-disconnect case.
						_LastErrorTitle = Localization.Get("gamepad.alertTitle.aiDisconnected");
						_LastErrorMessage = Localization.Get ("gamepad.alertMessage.aiDisconnectedNoResume");
						PauseView.SetText(_LastErrorTitle, _LastErrorMessage);
					}
					PauseView.ResumeButton.gameObject.SetActive(canResume);
					PauseView.QuitButton.gameObject.SetActive(true);
				} else {
					DAS.Info("BaseGamepadVC.PauseHandler", "AI vehicle disconnected, Local player is not host");
					PauseView.SetText(Localization.Get("gamepad.alertTitle.aiDisconnected"), string.Format(Localization.Get ("gamepad.alertMessage.aiDisconnectedWaiting"), ApplicationServices.PlayerService.GetPlayerName((byte)_LocalGamepad.PauseData.originatorId)));
				}
				break;

			case GamePauseState.GamePauseStateUnrecognizedTrack:
				DAS.Info("BaseGamepadVC.PauseHandler", "Game Paused, Unrecognizable track");
				PauseView.SetText(Localization.Get("gamepad.alertTitle.invalidTrack"), Localization.Get("gamepad.alertMessage.invalidTrack"));
				PauseView.ResumeButton.gameObject.SetActive(false);
				PauseView.QuitButton.gameObject.SetActive(true);
				break;
		}

		// An alert already on screen takes priority, so the pause view is hidden behind it.
		if (NavigationController.IsAlertBeingShown == true) {
			PauseView.gameObject.SetActive(false);
		}
	}

	/*! This will handle if one or all of the players are in a low battery state. */
	void LowBatteryHandler(byte playerId, bool batteryLow) {
		// Any player reporting low battery turns the warning on immediately.
		if (batteryLow) {
			NotificationView.IsLowBattery = batteryLow;
			return;
		}

		// We received a false and that means that player is not low battery, but need to check others for battery life
		bool allGamepadsAreHealthy = true;
		// Example: player 2 recovers but player 3 is still low, so the warning stays on. It goes
		// off only when no gamepad is low.
		var gamepads = GetServiceAdapter().GetGamepads();
		foreach (var gamepad in gamepads.Values) {
			if (gamepad.IsBatteryLow) {
				allGamepadsAreHealthy = false;
				break;
			}
		}
		NotificationView.IsLowBattery = !allGamepadsAreHealthy;
	}

	/// <summary>
	/// Delocalization locks lane change, the score button and both bays, and pulses the placement
	/// image. Relocalization undoes all of these. The scoreboard is closed in both cases.
	/// </summary>
	protected virtual void LocalPlayerDelocalizationHandler(bool isDeloc) {
		if (isDeloc) {
			_VehicleView.SetChangeLaneEnabled(false);

			//turn off game server messages
			SceneDirector.Instance.KillCurrentScene();

			PlayerDelocalizedContainer.SetActive(isDeloc);
			_MiddleScoreButton.interactable = false;

			// The id check keeps repeated deloc events from stacking pulses. The pulse loops
			// forever (−1) and is killed by id when the player is back on track.
			if (!DOTween.IsTweening ("localDeloc")) {
				PlayerDelocImage.DOFade (0.5f, 0.5f).SetLoops (-1, LoopType.Yoyo).SetEase (Ease.Flash).SetId ("localDeloc");
				_VehicleView.TopBayButton.SetBayEnabled (false);
				_VehicleView.BottomBayButton.SetBayEnabled (false);
			}
		} else {
			_VehicleView.SetChangeLaneEnabled (true);
			DOTween.Kill ("localDeloc");
			PlayerDelocalizedContainer.SetActive (isDeloc);
			_MiddleScoreButton.interactable = true;
			_VehicleView.TopBayButton.SetBayEnabled (true);
			_VehicleView.BottomBayButton.SetBayEnabled (true);
		}

		//disable scoreboard during deloc
		if (_IsShowingScoreBoard) {
			ScoreButtonPressed (false);
		}
	}

	/// <summary>
	/// Counts commander players whose gamepads report delocalized. Example: two commanders, one
	/// delocalized, gives 1.
	/// </summary>
	uint GetNumAIDelocalized() {
		uint aiDelocalized = 0;

		var gamepads = GetServiceAdapter().GetGamepads();
		foreach (var gamepad in gamepads.Values) {
			if (gamepad.Player.IsCommander() && gamepad.IsDelocalized) {
				aiDelocalized++;
			}
		}
		return aiDelocalized;
	}

	/// <summary>
	/// Only the notification flag is set here. The notification view decides what to show.
	/// </summary>
	protected virtual void AIDelocalizationHandler(bool shouldShowDeloc) {
		DAS.Debug("BaseGamepadVC", "AI notification bool set to: " + shouldShowDeloc);
		NotificationView.IsAIDeloc = shouldShowDeloc;
	}

	void ReceiveScoreUpdateEvent() {
		DAS.Debug("BaseGamepadVC", "Received score update event");
		UpdateScores();
	}

	void ReceiveRankUpdateEvent() {
		DAS.Debug("BaseGamepadVC", "Received rank update event");
		UpdateRank();
		UpdateScores();
	}

	void ReceiveEnergyEvent() {
		// Health bar and shield fill both follow the same energy percentage.
		DAS.Debug("BaseGamepadVC", "Received energy event: " + _LocalGamepad.Energy);

		_CurrentEnergy = _LocalGamepad.Energy;
		_HealthBar.FillAmount = _CurrentEnergy.Percent;
		_VehicleView.HealthBarShield.fillAmount = _CurrentEnergy.Percent;

		//get damage flash for player that is damaged
		if (_LocalGamepad.Energy.IsReceivingDamage) {
			StartCoroutine(ShowDamageFlash());
		}
	}

	void ReceiveDisabledEvent() {
		DAS.Debug("BaseGamepadVC", "Received disabled event");
		HandleDisable();
	}

	void ReceivePowerZoneEvent() {
		HandlePowerZoneEvent();
	}

	/// <summary>
	/// The event's bay type decides which side is redrawn. A type matching neither local bay is
	/// ignored.
	/// </summary>
	void ReceiveItemUpdateEvent(GamepadBay bay) {
		DAS.Debug("BaseGamepadVC", "Received item update event");
		if (bay.mBayType == _LocalGamepad.AttackBay.mBayType) {
			_VehicleView.UpdateTopBay(_LocalGamepad.AttackBay.Items, _LocalGamepad.AttackBay.CurrentItemIndex, _LocalGamepad.AttackBay.mItemState, _LocalGamepad.AttackBay.mBayState, _LocalGamepad.AttackBay.mCooldownData);
		} else if (bay.mBayType == _LocalGamepad.SupportBay.mBayType) {
			_VehicleView.UpdateBottomBay(_LocalGamepad.SupportBay.Items, _LocalGamepad.SupportBay.CurrentItemIndex, _LocalGamepad.SupportBay.mItemState, _LocalGamepad.SupportBay.mBayState, _LocalGamepad.SupportBay.mCooldownData);
		}
	}

	void ReceiveItemSwitchEvent() {
		DAS.Debug("ItemShuffle.BaseGamepadVC", "Received item switch event");
		ItemUpdateHandler();
	}

	void ReceiveItemListEvent() {
		DAS.Debug("BaseGamepadVC", "Received item list event");
		ItemUpdateHandler();
	}

	void ReceiveBayUpdateEvent() {
		DAS.Debug("BaseGamepadVC", "Received bay update event");
		BayUpdateHandler();
	}

	void ReceiveGamePadUpdateEvent() {
		DAS.Debug("BaseGamepadVC", "Received gamepad update event");
		ItemUpdateHandler();
	}

	void ReceiveThrottleEnabledEvent() {
		DAS.Info("BaseGamepadVC", "Received throttle enabled event");
		_VehicleView.SetThrottleEnabled(_LocalGamepad.ThrottleEnabled);
	}

	protected virtual void ReceiveThrottleEvent() {
		DAS.Info("BaseGamepadVC", "Received throttle event");
	}

	protected virtual void ReceiveSetUIThrottleEvent(float normalizedValue) {
		DAS.Info("BaseGamepadVC", "Received set UI throttle event");
		_VehicleView.SetThrottleValue(normalizedValue);
	}

	void ReceiveResultsEvent() {
		DAS.Debug("BaseGamepadVC", "Received results event");
		// Refreshes the lobby snapshot before SegueToNext checks player results.
		_CurrLobbyData = GetServiceAdapter().GetCurrentLobbyData();
		SegueToNext();
	}

	void ReceiveDelocalizedEvent() {
		DAS.Info("BaseGamepadVC", "Received Deloc event");
		// Gathered before the null check. The local and AI handlers run only while the local
		// gamepad is still assigned, which stops once WillTransitionOut has cleared it.
		var numAIDeloc = GetNumAIDelocalized();
		if (_LocalGamepad != null) {
			LocalPlayerDelocalizationHandler(_LocalGamepad.IsDelocalized);
			AIDelocalizationHandler(numAIDeloc > 0);
		}
	}

	void ReceiveLowBatteryEvent(byte playerId, bool batteryLow) {
		DAS.Debug("BaseGamepadVC", "Received battery event");
		LowBatteryHandler(playerId, batteryLow);
	}

	/*!
	 * ReceiveGamePauseEvent will stop firing using items as well as alert the pause handler
	 */
	protected virtual void ReceiveGamePauseEvent() {
		DAS.Info("BaseGamepadVC", "Received game pause event: " + _LocalGamepad.PauseData.ToString());
		_TopBay.StopItemUseIfPressed();
		_TopBay.IsPaused = true;
		_BottomBay.StopItemUseIfPressed();
		_BottomBay.IsPaused = true;
		PauseHandler();
	}

	/// <summary>
	/// Clears the pause view and re-enables bays, throttle and lane change. Anything else disabled
	/// at pause time stays as it was.
	/// </summary>
	protected virtual void ReceiveGameResumeEvent() {
		DAS.Info("BaseGamepadVC", "Received game resume event");
		PauseView.ResetView();
		PauseView.gameObject.SetActive(false);
		_TopBay.IsPaused = false;
		_BottomBay.IsPaused = false;
		_VehicleView.SetThrottleEnabled(true);
		_VehicleView.SetChangeLaneEnabled(true);
	}
		
	/// <summary>
	/// Bays are ended first. Crash, empty-team and disconnect states go home, with an error alert
	/// unless the player asked to quit. Any other state marks game end and tries results, which
	/// still waits until every player has a result.
	/// </summary>
	protected virtual void ReceiveGameEndEvent() {
		_TopBay.EndActions ();
		_BottomBay.EndActions ();
		DAS.Info("BaseGamepadVC", "Received game end event " + _LocalGamepad.GameEndState);

		if (_LocalGamepad.GameEndState == GameEndState.GameEndStateCrashed ||
			_LocalGamepad.GameEndState == GameEndState.GameEndStateEmptyTeam ||
			_LocalGamepad.GameEndState == GameEndState.GameEndStateServerVehicleDisconnected ||
			_LocalGamepad.GameEndState == GameEndState.GameEndStateServerDeviceDisconnected ||
			_LocalGamepad.GameEndState == GameEndState.GameEndStateUserVehicleDisconnected ||
			_LocalGamepad.GameEndState == GameEndState.GameEndStateUserDeviceDisconnected
		) {
			if (!_RequestedQuit) {
				ShowAlertAndSegueToHome();
			} else {
				SegueToHome();
			}
		}
		else {
			_GameEndReceived = true;
			SegueToNext();
		}
	}

	/// <summary>
	/// Shares the alert path with erroneous game ends.
	/// </summary>
	void ReceiveLobbyFailedEvent() {
		DAS.Info("BaseGamepadVC.ReceiveLobbyFailedEvent", "Received Lobby Failed Event");
		ShowAlertAndSegueToHome();
	}

	void ReceiveGameQuitEvent() {
		DAS.Info("BaseGamepadVC", "Received game quit (GameExited) event " + _LocalGamepad.GameEndState);
		SegueToHome();
	}

	void ReceiveRumbleEvent() {
		DAS.Info("BaseGamepadVC", "Received Rumble Event");
		VibrationHelper.Vibrate();
	}

	void ReceivePlayersReadyForCountdownEvent(byte[] playerIds) {
		DAS.Debug("BaseGamepadVC", "Received PlayersReadyForCountdown event from " + String.Join(" ",Array.ConvertAll(playerIds, x => x.ToString())));
	}

	/// <summary>
	/// The flag is set before anything else, so a countdown coroutine started later proceeds at
	/// once. A host with remote players starts its phase after COUNTDOWN_SYNC_HOST_DELAY; everyone
	/// else starts immediately. StartCountDownPhase ignores the call if the countdown has already
	/// started.
	/// </summary>
	void ReceiveStartCountdownSequenceEvent() {
		DAS.Info("BaseGamepadVC", "Received StartCountdownSequence event from host");
		//can't early out if not ready yet because coroutine is waiting for end of sequence event
		_CountdownStartMessageReceived = true;
		if (!_HasShownOnboarding) {
			if (ApplicationServices.PlayerService.isLocalPlayerHost() && ApplicationServices.PlayerService.GetNumRemotePlayers() > 0) {
				Invoke("StartCountDownPhase", COUNTDOWN_SYNC_HOST_DELAY);
			} else {
				StartCountDownPhase();	
			}
		}
	}

	void ToggleScoreboard() {
		ScoreboardView.gameObject.SetActive (!ScoreboardView.gameObject.activeSelf);
	}

	/// <summary>
	/// Runs each frame once the vehicle view exists. Rage interpolation runs only for trucks and
	/// stops once the view starts transitioning out.
	/// </summary>
	void Update() {
		if (_VehicleView != null) {
			_VehicleView.UpdateHealthUI();

			if (_IsRageMeterActive && !_IsTransitioningOut) {
				UpdateRageStatus();
			}
		}
	}

	/// <summary>
	/// Smooths rage UI between server updates. Before activation, the meter moves by deltaTime ×
	/// rate per frame; for example, rate 0.1 fills from 0 in 10 s. During rage mode, the countdown
	/// falls by deltaTime and is rounded for display with a floor of 0 (0.6 shows "1"), and the
	/// fill drains by deltaTime × use duration.
	/// </summary>
	void UpdateRageStatus() {
		// Rage mode icon active
		if (_LocalGamepad.RageModeItemHasBeenStartedOrStopped == false) {
			var rateOfChange = _LocalGamepad.RageModeMeterRateOfChange;
			if (_LocalGamepad.RageMeterIncreasingMode) {
				_VehicleView.RageMeterFill.fillAmount += Time.deltaTime * rateOfChange;
			} else {
				_VehicleView.RageMeterFill.fillAmount -= Time.deltaTime * rateOfChange;
			}
		} else {
			var fill = _LocalGamepad.RageModeItemUseDuration;
			_VehicleView.RageCountDownValue -= Time.deltaTime;
			var displayValue = Mathf.Round(_VehicleView.RageCountDownValue);
			if (displayValue < 0) {
				displayValue = 0;
			}
			_VehicleView.RageCountdownLabel.text = displayValue + " " + Localization.Get("gamepad.seconds");
			_VehicleView.RageModeFill.fillAmount -= Time.deltaTime * fill;
		}
	}
		

	/// <summary>
	/// Each flash holds full opacity for 0.25 s and then clears it, without checking for other
	/// flashes that may still be running.
	/// </summary>
	IEnumerator ShowDamageFlash() {
		DamageFlash.alpha = 1f;
		VibrationHelper.Vibrate();
		yield return new WaitForSeconds(0.25f);
		DamageFlash.alpha = 0f;
	}
}
