/*
 * Runs the takeover game mode on top of the base gamepad view. InitializeView builds a hidden
 * full-screen takeover interstitial overlay and wires the rage mode button. SetupUI adds the bay
 * actions and starts a repeating rules-reminder announcement. The takeover-initiated and
 * interstitial-completed handlers are registered on transition in and removed on transition out. A
 * takeover aimed at the local player swaps the vehicle art, truck elements and rage meter flag
 * between truck and car. A takeover of a remote non-drone player who is changing vehicle only
 * shows the interstitial, which the slowdown-completed event hides again.
 */
using Cyvavio;
using static Cyvavio.ApplicationServices;
using Cyvavio.Bridge;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Linq;

public class sb_TakeoverGamepadView : sb_BaseGamepad_View
{
	#region Interface
	#region Inspector Variables

	[SerializeField] private GameObject _TakeoverInterstitialPrefab;
	#endregion

	#region Public Methods
	#endregion
	#endregion

	#region Local Variables
	// ---- MONOBEHAVIOURS ---- //

	private TakeoverInterstitialView _TakeoverInterstitialOverlay;
	#endregion

	#region Local Functions
	// ---- Initialization ---- //
	protected override void WillTransitionIn() {
		// The base transition-in runs first, then the handlers are attached; WillTransitionOut
		// detaches them before its base call, in the reverse order.
		base.WillTransitionIn();

		RegisterCallbacks();
	}

	protected override void WillTransitionOut() {
		UnregisterCallbacks();

		base.WillTransitionOut();
	}

	public override void InitializeView() {
		base.InitializeView();

		// The overlay is created here and cached in _TakeoverInterstitialOverlay. Show and Hide
		// use that field directly, so InitializeView must run before any takeover event arrives.
		GameObject takeoverGameObj = Instantiate(_TakeoverInterstitialPrefab) as GameObject;
		// Passing false keeps local layout under the overlay container. Anchors from 0 to 1 with a
		// zero sizeDelta then stretch the overlay to fill the container.
		takeoverGameObj.transform.SetParent(GameModeOverlayContainer.transform, false);
		RectTransform trans = takeoverGameObj.GetComponent<RectTransform>();
		trans.anchorMin = Vector2.zero;
		trans.anchorMax = Vector2.one;
		trans.sizeDelta = Vector2.zero;
		_TakeoverInterstitialOverlay = takeoverGameObj.GetComponent<TakeoverInterstitialView>();

		// Pressing the rage button sends the activation through the local gamepad and hides the
		// button, so it cannot be pressed again until something shows it.
		_VehicleView.RageModeButton.onClick.AddListener(() =>
		{
			_LocalGamepad.SendRageModeActivated();

			_VehicleView.RageModeButton.gameObject.SetActive(false);
		});

		// The overlay stays inactive until ShowTakeoverInterstitial activates it.
		takeoverGameObj.SetActive(false);
	}

	protected override void SetupUI()
	{
		base.SetupUI();

		_TopBay.AddAction(AttackBayAction);
		_BottomBay.AddAction(SupportBayAction);

		// The reminder repeats until OnPlayerTakeover clears _PlayingRulesReminder.
		StartCoroutine(PlayRulesReminder());
	}

	protected override void UpdateRank()
	{
		base.UpdateRank();

		uint rank = ScoreHelper.GetInGameRank(_CurrLobbyData, _LocalGamepad);
		// The in-game rank is shown plus one, so a rank of 0 is displayed as 1.
		rank++;
		// The cast relies on SetupScoreDisplay having stored a BattleScoreButtonDisplay.
		if (_CurrentScoreDisplay != null)
		{
			((BattleScoreButtonDisplay)_CurrentScoreDisplay).UpdateRankDisplay(rank);
		}
	}

	protected override void SetupScoreDisplay()
	{
		base.SetupScoreDisplay();

		// Loads the battle score module prefab, keeps its display component, then reparents it
		// into the score container.
		GameObject scoreGo = PrefabLoader.Instance.InstantiatePrefab("BattleScoreModule");

		_CurrentScoreDisplay = scoreGo.GetComponent<BattleScoreButtonDisplay>();

		ParentScoreToVehicleView();
	}

	protected override void UpdateScores()
	{
		base.UpdateScores();

		uint gameDefinitionId = 0;
		uint scoreValue = 0;
		uint currentScoreValue = 0;
		gameDefinitionId = _CurrLobbyData.GameDefinitionId;
		scoreValue = _CurrLobbyData.ValueToReach;
		// Team play shows the team's score, cast to uint; otherwise the player's own score is
		// shown.
		if (_Lobby.IsTeamPlayEnabled)
		{
			currentScoreValue = (uint)_LocalGamepad.TeamScore;
		}
		else
		{
			currentScoreValue = _LocalGamepad.ScoreData.score;
		}
		var gamepads = ApplicationServices.GameService.Gamepads.Select(elem => elem.Value);
		if (_Lobby.LobbyData.IsTeamSelectionEnabled)
		{
			// LINQ OrderBy is stable, so the second sort makes team id the key and keeps rank
			// order within each team. The in-game rank sort that follows also keeps this order
			// among tied ranks.
			gamepads = gamepads.OrderBy(gp => gp.Rank).OrderBy(gp => gp.Player.PlayerTeam.TeamId);
		}
		var scores = gamepads.OrderBy(gp => ScoreHelper.GetInGameRank(_Lobby.LobbyData, gp)).Select(gp => gp.ScoreData).ToList();
		var listView = ScoreboardView.GetComponent<ListView>();
		if (ScoreboardDataSource != null)
		{
			ScoreboardDataSource.GameLobbyData = _CurrLobbyData;
			ScoreboardDataSource.Scores = scores;

			listView.ReloadData();
			// After the reload the scoreboard is forced inactive unless it is currently meant to
			// be showing.
			if (!_IsShowingScoreBoard)
			{
				ScoreboardView.gameObject.SetActive(false);
			}
		}

		GameType selectedType = GameType.GetGameType(gameDefinitionId);
		// An unknown game type is only logged; the null type still goes to ScoreUnitString.
		if (selectedType == null)
		{
			Debug.LogError("GAME TYPE INVALID FOR " + gameDefinitionId);
		}

		// The unit is plural unless the target is exactly 1. A target of 1 gives the singular, a
		// target of 3 the plural.
		string unitStr = TextHelper.ScoreUnitString(selectedType, (scoreValue != 1)).ToUpper();

		// Builds the "out of" text, for example "/ 5" for a target of 5.
		string outOfScoreStr = "/ " + scoreValue;

		if (_CurrentScoreDisplay != null)
		{
			_CurrentScoreDisplay.UpdateScoreDisplay(currentScoreValue.ToString(), outOfScoreStr, unitStr);
		}
	}

	private void RegisterCallbacks()
	{
		// Handlers are attached only when there is a local gamepad; UnregisterCallbacks applies
		// the same check.
		if (GetServiceAdapter().HasLocalGamepad())
		{
			GetServiceAdapter().AddTakeoverInitiated(OnPlayerTakeover);
			GetServiceAdapter().AddTakeoverInterstitialCompleted(OnTakeoverSlowdownDone);
		}
	}

	private void UnregisterCallbacks()
	{
		if (GetServiceAdapter().HasLocalGamepad())
		{
			GetServiceAdapter().RemoveTakeoverInitiated(OnPlayerTakeover);
			GetServiceAdapter().RemoveTakeoverInterstitialCompleted(OnTakeoverSlowdownDone);
		}
	}

	private void OnPlayerTakeover(byte slotId, byte vehicleTypeId, float duration)
	{
		DAS.Debug("TakeoverGamepadVC_OD", string.Format("Takeover event received {0} to {1}", slotId, vehicleTypeId));

		// The event arguments are only logged. Who is taken over and which model they get are read
		// from the local gamepad's TakeoverData.
		if (_LocalGamepad.TakeoverData.playerId == _LocalGamepad.Player.GamePlayerId)
		{
			// Lane changes are disabled while the vehicle view is swapped and re-enabled after
			// either branch.
			_VehicleView.SetChangeLaneEnabled(false);

			// Local player is about to transition to the truck
			if (_LocalGamepad.TakeoverData.vehicleModelId != _LocalGamepad.Player.Vehicle.ModelId)
			{
				// A target model that differs from the current vehicle model means a move to the
				// truck.
				DAS.Debug("TakeoverGamepadVC_OD", "Local player transitioning to Truck");

				// Update control flags since we might have just loaded into this view
				_IsRageMeterActive = true;

				// Update state of view since we might have just loaded into this view
				PauseView.ShowTruckElements(true);

				// The interstitial is shown with the local flag only on this path; a return to the
				// car does not show it.
				ShowTakeoverInterstitial(_LocalGamepad.TakeoverData, true);

				// Logo and image come from the target model id, not the vehicle the player
				// currently has.
				_VehicleView.VehicleLogo.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(_LocalGamepad.TakeoverData.vehicleModelId));
				_VehicleView.VehicleImage.SetSpriteFromKey(
					MetaGameServices.GetVehicleImageResourceKey(_LocalGamepad.TakeoverData.vehicleModelId,
																VehicleImageType.Left,
																VehicleImageSize.Large) );
				_VehicleView.DisplayTruckElements(true);

				PlayerDelocImage.SetSpriteFromKey(TRUCK_DELOC_IMAGE_KEY);
			}
			else
			{
				// A target model equal to the current vehicle model is treated as a return to the
				// car: truck elements and the rage button are hidden.
				DAS.Debug("TakeoverGamepadVC_OD", "Local player transitioning back to Car");

				// Update control flags since we might have just loaded into this view
				_IsRageMeterActive = false;

				// Update state of view since we might have just loaded into this view
				PauseView.ShowTruckElements(false);

				_VehicleView.VehicleLogo.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(_LocalGamepad.TakeoverData.vehicleModelId));
				_VehicleView.VehicleImage.SetSpriteFromKey(
					MetaGameServices.GetVehicleImageResourceKey(_LocalGamepad.TakeoverData.vehicleModelId,
																VehicleImageType.Left,
																VehicleImageSize.Large));
				_VehicleView.DisplayTruckElements(false);
				_VehicleView.RageModeButton.gameObject.SetActive(false);

				PlayerDelocImage.SetSpriteFromKey(CAR_DELOC_IMAGE_KEY);

				_VehicleView.ForceThrottleUpdate();
			}

			_VehicleView.SetChangeLaneEnabled(true);
			// The energy meter resets after both truck and car transitions.
			_VehicleView.ResetEnergyMeter();
		}
		else if (GetServiceAdapter().GetGamepads().ContainsKey(_LocalGamepad.TakeoverData.playerId))
		{
			// Remote players are looked up by player id; an id missing from the gamepads
			// dictionary is ignored.
			Gamepad g = GetServiceAdapter().GetGamepads()[_LocalGamepad.TakeoverData.playerId];

			// Remote player is about to transition to the truck
			if (_LocalGamepad.TakeoverData.vehicleModelId != g.Player.Vehicle.ModelId && g.Player.IsDrone() == false)
			{
				// Drones and players whose model is unchanged get no interstitial.
				DAS.Debug("TakeoverGamepadVC_OD", "Remote player transitioning to Truck");

				// Show who's the next takeover for all vehicles
				ShowTakeoverInterstitial(_LocalGamepad.TakeoverData, false);
			}
		}
		


		// Prevents delocalized/rulesRemember sounds to happen after the takeover event is sent
		_PlayingRulesReminder = false;
	}

	private void OnTakeoverSlowdownDone()
	{
		DAS.Debug("TakeoverGamepadVC_OD", "Takeover Slowdown Done event received");

		// The slowdown-completed event only hides the overlay.
		HideTakeoverInterstitial();
	}

	private void ParentScoreToVehicleView()
	{
		DAS.Debug("TakeoverGamepadVC_OD", "Parenting score module to current gamepad view");
		if (_CurrentScoreDisplay.gameObject != null)
		{
			var scoreGameObject = _CurrentScoreDisplay.gameObject;
			var scoreTransf = scoreGameObject.GetComponent<RectTransform>();

			// Same stretch-to-fill layout as the interstitial: local layout is kept, anchors go
			// from 0 to 1, and sizeDelta is zero.
			_CurrentScoreDisplay.transform.SetParent(_ScoreDisplayContainer.transform, false);
			scoreTransf.anchorMin = Vector2.zero;
			scoreTransf.anchorMax = Vector2.one;
			scoreTransf.sizeDelta = Vector2.zero;
		}
	}

	private void ShowTakeoverInterstitial(TakeoverData data, bool isLocalPlayer)
	{
		DAS.Debug("TakeoverGamepadVC_OD", "Show Takeover Interstitial");
		// The overlay is filled with the player, the target model and the local flag before it
		// becomes visible.
		_TakeoverInterstitialOverlay.InitializeView(data.playerId, data.vehicleModelId, isLocalPlayer);
		_TakeoverInterstitialOverlay.gameObject.SetActive(true);
	}

	private void HideTakeoverInterstitial()
	{
		DAS.Debug("TakeoverGamepadVC_OD", "Hide Takeover Interstitial");
		// Deactivates only when the overlay is active, so repeated completion events do nothing.
		if (_TakeoverInterstitialOverlay.gameObject.activeSelf)
		{
			_TakeoverInterstitialOverlay.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Seconds between reminder announcements, editable in the Inspector with a default of 20.
	/// </summary>
	[SerializeField]
	private float _RulesReminderInterval = 20f;
	/// <summary>
	/// Starts true; OnPlayerTakeover sets it false to end the reminder loop.
	/// </summary>
	private bool _PlayingRulesReminder = true;
	private IEnumerator PlayRulesReminder() {

		// The do-while always posts at least once. The flag is checked only after each wait. If it
		// is cleared 5 seconds into a 20-second wait, the loop ends at 20 seconds without posting
		// again.
		_PlayingRulesReminder = true;
		do {
			ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TakeOver_MatchBegin);
			yield return new WaitForSeconds(_RulesReminderInterval);

		} while (_PlayingRulesReminder);

	}
	#endregion
}
