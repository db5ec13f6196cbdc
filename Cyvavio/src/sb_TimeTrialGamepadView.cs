/*
 * Runs the turn-based time trial gamepad view. Each countdown-requested event dismisses the
 * current modal and counts a round. It then starts the local countdown, or shows a wait-for-player
 * modal and starts the countdown phase after a delay. Intermission events post announcer events.
 * They present a lining-up modal when the next player is local or a commander, or the wait modal
 * when no modal is showing. _ShowingModal records whether a modal is up and suppresses
 * delocalization prompts while it is set. Scores show laps and total time plus a rank-ordered
 * scoreboard, and every segue dismisses the modal first.
 */
using Cyvavio;
using static Cyvavio.ApplicationServices;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Linq;

/// <summary>
/// The gameplay TimeTrialGamepadView.
/// </summary>
public class sb_TimeTrialGamepadView : sb_BaseGamepad_View
{
	#region Interface
	#region Interface Inspector Variables
	#endregion

	#region Public Methods
	#endregion
	#endregion

	#region Local Variables
	// ---- MONOBEHAVIOURS ---- //
	#endregion

	#region Local Variables
	private byte _TimeTrialRound;

	private bool _InitializedUI;
	private bool _ShowingModal = false;
	#endregion

	#region Local Functions
	/// <summary>
	/// True while a modal presented by this view is marked as showing; it gates delocalization
	/// display and the intermission fallback.
	/// </summary>
	private bool TimeTrialDisplayActive()
	{
		return _ShowingModal;
	}

	// ---- Initialization ---- //
	protected override void WillTransitionIn() {
		base.WillTransitionIn();

		RegisterCallbacks();
	}

	protected override void WillTransitionOut() {
		UnregisterCallbacks();

		base.WillTransitionOut();
	}

	protected override void SetupUI()
	{
		// Prevent from being called redundantly. SceneBridge calls SetupUI at Update instead of Start for when OpenExit is enabled
		if (_InitializedUI)
		{
			return;
		}

		base.SetupUI();

		// The flag is set only after base setup completes. Until then, countdown events count as
		// the first time.
		_InitializedUI = true;
	}

	protected override void RunInitialBehavior()
	{
		DAS.Info("TimeTrialGamepadVC_OD", "RunInitialBehavior");
		// The host starts the game. A non-host with a positive RequestedCount missed the countdown
		// event and replays it with the last player id; otherwise it waits for the event.
		if (_LocalGamepad.Player.IsHost())
		{
			_Lobby.StartGame();
		}
		else
		{
			// if we haven't received the first countdown message yet
			if (_LocalGamepad.CountdownData.RequestedCount <= 0)
			{
				// NOW WE DO NOTHING - Vehicle Setup occurs after state is popped when we receive the COUNTDOWN_REQUESTED message
			}
			else
			{
				// one has come in already, we are late - just start like normal
				ReceiveCountdownRequestedEvent(_LocalGamepad.CountdownData.LastPlayerId);
			}
		}
	}

	private void RegisterCallbacks()
	{
		if (GetServiceAdapter().HasLocalGamepad())
		{
			// The countdown and intermission handlers are attached only when a local gamepad
			// exists.
			GetServiceAdapter().AddCountdownRequested(ReceiveCountdownRequestedEvent);
			GetServiceAdapter().AddTimeTrialIntermission(ReceiveTimeTrialIntermissionEvent);
		}
	}

	private void UnregisterCallbacks()
	{
		if (GetServiceAdapter().HasLocalGamepad())
		{
			GetServiceAdapter().RemoveCountdownRequested(ReceiveCountdownRequestedEvent);
			GetServiceAdapter().RemoveTimeTrialIntermission(ReceiveTimeTrialIntermissionEvent);
		}
	}

	private void DestroyTimeTrialOverlay()
	{
		// Dismisses the current modal and clears the flag. It is called on every countdown event
		// and before every segue, whether or not a modal is up.
		NavigationController.DismissModal();
		_ShowingModal = false;
	}

	protected override void LocalPlayerDelocalizationHandler(bool isDeloc)
	{
		// While a modal is showing, delocalization is reported as false to the base handler.
		if (TimeTrialDisplayActive())
		{
			isDeloc = false;
		}

		base.LocalPlayerDelocalizationHandler(isDeloc);
	}

	private void ReceiveCountdownRequestedEvent(byte playerId)
	{
		DestroyTimeTrialOverlay();
		// Captured before SetupUI may run below, because SetupUI sets _InitializedUI.
		bool firstTime = !_InitializedUI;
		// The round counts every countdown event, whichever player drives. The third event makes
		// it 3, which TimeTrialRoundSituation maps to "Third".
		_TimeTrialRound++;

		DAS.Info("TimeTrialGamepadVC_OD.ReceiveCountdownRequestedEvent", "Player " + playerId);
		if (playerId == _LocalGamepad.Player.GamePlayerId)
		{
			// it's our turn!  Rock and roll!!
			BeginCountdown(firstTime);
		}
		else
		{
			if (firstTime)
			{
				// An observer's first event needs SetupUI here; the driving player's path passes
				// firstTime to BeginCountdown instead.
				SetupUI();
			}

			DisplayTimeTrialTurn(playerId);

			StartCoroutine(CountDownPhaseTimer());
		}
	}

	private IEnumerator CountDownPhaseTimer()
	{
		// After GAME_COUNTDOWN_DELAY_SECONDS, _HasStartedCountdown is cleared before
		// StartCountDownPhase is called.
		yield return new WaitForSeconds(GAME_COUNTDOWN_DELAY_SECONDS);
		_HasStartedCountdown = false;
		StartCountDownPhase();
	}

	protected override void AIDelocalizationHandler(bool shouldShowDeloc)
	{
		if (TimeTrialDisplayActive())
		{
			shouldShowDeloc = false;
		}

		base.AIDelocalizationHandler(shouldShowDeloc);
	}

	private void DisplayTimeTrialTurn(byte playerId)
	{
		DAS.Info("TimeTrialGamepadVC_OD", "Displaying time trial turn");
		// The modal is cast with as, and the flag is set before it is filled for the player.
		var timeTrialWaitForPlayer = NavigationController.PresentModal("timetrial_waitforplayer_modal") as sb_TimeTrialWaitForPlayerModal;
		_ShowingModal = true;
		timeTrialWaitForPlayer.InitForPlayer(playerId);
	}

	private void ReceiveTimeTrialIntermissionEvent(byte nextPlayerId) 
	{
		DAS.Debug("TimeTrialGamepadVC_OD.ReceiveTimeTrialIntermissionEvent", "Displaying TimeTrial Intermission Overlay");

		EmotionSituation situation = TimeTrialRoundSituation();

		// A null situation gives a null array instead of an array holding null.
		EmotionSituation[] situations = (situation == null) ? null : new[] { situation };

		ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TimeTrialRoundComplete, true, situations);

		bool isLocalPlayer = nextPlayerId == _LocalGamepad.Player.GamePlayerId;
		// The commander check applies only to remote players. The Gamepads indexer needs
		// nextPlayerId to be present.
		bool isCommanderTransition = !isLocalPlayer && ApplicationServices.GameService.Gamepads[nextPlayerId].Player.IsCommander();

		// The log reads "we do care" or "we don't care" depending on whether the lining-up modal
		// will show.
		DAS.Info("TimeTrialGamepadVC_OD", "Received intermission for player " + nextPlayerId + ", we do" + (isLocalPlayer || isCommanderTransition ? string.Empty : "n't" ) + " care");
		if (isLocalPlayer || isCommanderTransition) {

			DestroyTimeTrialOverlay();
			var nextTimeTrialRound = NavigationController.PresentModal("timetrial_liningup_modal") as sb_TimeTrialLiningUpModal;
			_ShowingModal = true;
			nextTimeTrialRound.InitializeForPlayer(nextPlayerId, ApplicationServices.GameService.Gamepads[nextPlayerId]);
			var vehicle = ApplicationServices.GameService.Gamepads[nextPlayerId].Player.Vehicle;
			string syntStateName = vehicle.GameSyncState;

			// A vehicle with no sync state sends the ready event without a situation.
			EmotionSituation[] vehicleSituations = (syntStateName == null) ? null : new[] { new EmotionSituation(EmotionSituationType.AudioSwitchState, vehicle.GameSyncGroup, syntStateName) };
			ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TimeTrialRoundReadyVehicle, false, vehicleSituations);
		}
		else if (!TimeTrialDisplayActive())
		{
			// Other players' intermissions show the wait modal for the local player's own id, and
			// only if no modal is showing.
			DisplayTimeTrialTurn(_LocalGamepad.Player.GamePlayerId);
		}
	}

	private EmotionSituation TimeTrialRoundSituation()
	{
		string roundString = null;
		// Only rounds 1 to 4 have a name. Round 5 or round 0 logs an error and returns null.
		switch (_TimeTrialRound)
		{
			case 1:
				roundString = "First";
				break;
			case 2:
				roundString = "Second";
				break;
			case 3:
				roundString = "Third";
				break;
			case 4:
				roundString = "Fourth";
				break;
			default:
				DAS.Error("TimeTrialGamepadVC_OD._TimeTrialRoundState", "Invalid Time Trial Round");
				break;
		}
		if (roundString != null)
		{
			return new EmotionSituation(EmotionSituationType.AudioSwitchState, "Multiplayer_Slot", roundString);
		}

		return null;
	}

	protected override void UpdateScores()
	{
		base.UpdateScores();

		DAS.Debug("TimeTrialGamepadVC_OD.UpdateScores", "Updating Score values for score display and scoreboard");

		GameType selectedType = GameType.GetGameType(_CurrLobbyData.GameDefinitionId);
		// scoreValue is replaced by the lap count before it is displayed.
		uint scoreValue = _LocalGamepad.ScoreData.score;
		string unitStr = TextHelper.ScoreUnitString(selectedType, (_CurrLobbyData.ValueToReach != 1)).ToUpper();

		string scoreValueString = string.Empty;
		string outOfScoreStr = "/ " + _CurrLobbyData.ValueToReach;
		// The casts assume the local score data is TimeTrialScoreData.
		float totalTime = ((TimeTrialScoreData)_LocalGamepad.ScoreData).totalTime;
		string totalTimeString = TextHelper.TimeStringWithTenths(totalTime);
		scoreValue = ((TimeTrialScoreData)_LocalGamepad.ScoreData).numLaps;
		scoreValueString = "" + scoreValue;

		if (_CurrentScoreDisplay != null)
		{
			((TimeTrialScoreButtonDisplay)_CurrentScoreDisplay).UpdateTimeDisplay(totalTimeString);
			// The primary display shows laps, such as "2" and "/ 3", plus the unit; the time text
			// is set just above.
			_CurrentScoreDisplay.UpdateScoreDisplay(scoreValueString, outOfScoreStr, unitStr);
		}

		var gamepads = ApplicationServices.GameService.Gamepads.Select(elem => elem.Value);
		if (_Lobby.LobbyData.IsTeamSelectionEnabled)
		{
			// Same ordering as the takeover view: team id first, then rank, then a stable re-sort
			// by in-game rank.
			gamepads = gamepads.OrderBy(gp => gp.Rank).OrderBy(gp => gp.Player.PlayerTeam.TeamId);
		}
		var scores = gamepads.OrderBy(gp => ScoreHelper.GetInGameRank(_Lobby.LobbyData, gp)).Select(gp => gp.ScoreData).ToList();
		var listView = ScoreboardView.GetComponent<ListView>();
		if (ScoreboardDataSource != null)
		{
			ScoreboardDataSource.GameLobbyData = _CurrLobbyData;
			ScoreboardDataSource.Scores = scores;

			listView.ReloadData();
			if (!_IsShowingScoreBoard)
			{
				ScoreboardView.gameObject.SetActive(false);
			}
		}
	}

	protected override void SetupScoreDisplay()
	{
		base.SetupScoreDisplay();

		GameObject scoreGo = PrefabLoader.Instance.InstantiatePrefab("TimeTrialScoreModule");
		_CurrentScoreDisplay = scoreGo.GetComponent<TimeTrialScoreButtonDisplay>();

		// Parents the module under the score container and stretches it to fill it.
		if (scoreGo != null)
		{
			RectTransform trans = scoreGo.GetComponent<RectTransform>();
			scoreGo.transform.SetParent(_ScoreDisplayContainer.transform, false);
			trans.anchorMin = Vector2.zero;
			trans.anchorMax = Vector2.one;
			trans.sizeDelta = Vector2.zero;
		}
	}

	protected override void SegueToNext()
	{
		// The modal is dismissed before each base segue, here and in the two overrides below.
		DestroyTimeTrialOverlay();

		base.SegueToNext();
	}

	protected override void ShowAlertAndSegueToHome()
	{
		DestroyTimeTrialOverlay();

		base.ShowAlertAndSegueToHome();
	}

	protected override void SegueToHome()
	{
		DestroyTimeTrialOverlay();

		base.SegueToHome();
	}


	#endregion
}
