/*
 * Shows a modal while another player runs a time trial round. WillTransitionIn stores the lobby
 * and subscribes to every gamepad's score updates, so it must run before InitForPlayer, which
 * reads _lobby. InitForPlayer resolves the watched player and titles the round by counting
 * finished players. Each score update refreshes the watched player's laps and time and the best
 * finished time among the others. WillTransitionOut removes the subscriptions.
 */
using static Cyvavio.ApplicationServices;
using Cyvavio.Core.UI.Navigation;
using Cyvavio;
using DG.Tweening;
using Cyvavio.DriveEngine;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

/// <summary>
/// Time trial wait for player modal.
/// </summary>
public class sb_TimeTrialWaitForPlayerModal : ViewController
{
	
	#region Interface
	#region Interface Inspecter Variables
	[SerializeField] private VersusPlayerSlot _VersusPlayerSlot;

	[SerializeField] private Text _LapLabel;

	[SerializeField] private Text _CurrentTimeLabel;

	[SerializeField] private Text _BestLabel;

	[SerializeField] private Text _TitleLabel;

	[SerializeField] private GameObject _BackgroundPanel;
	#endregion
	
	#region Public Functions
	#endregion
	#endregion
	
	#region Local Variables
	private Lobby _lobby;

	private GamePlayerData _player;
	
	private float _bestTime;

	private float _currentTime;

	private uint _currentLaps;
	#endregion
	
	#region Local Functions
	protected override void WillTransitionIn()
	{
		_lobby = SceneDirector.Instance.Context.Lobby;
		foreach (var gamepad in ApplicationServices.GameService.Gamepads)
		{
			gamepad.Value.OnScoreUpdateEvent += OnScoreUpdate;
		}
	}
	
	public void InitForPlayer(byte playerId)
	{
		// The round number is finished players plus one, or plus zero when the watched id is the
		// local player. Two finished players give round 3 for another player and round 2 for the
		// local player.
		int numPlayersComplete = 0;
		int numPlayersToCompleteMe = 1;
		string playerName = null;
		GamePlayerData player = null;
		// A failed lookup is only logged; _player keeps whatever TryGetPlayer wrote.
		if(!_lobby.TryGetPlayer(playerId, out _player)) {
			DAS.Error("TimeTrialWaitForPlayer", "Couldn't find player id " + playerId + "!");
		}

		foreach (var otherGamepad in ApplicationServices.GameService.Gamepads.Values)
		{
			// Each gamepad's score data is cast to TimeTrialScoreData. A player counts as finished
			// once their laps reach ValueToReach.
			var scoreData = otherGamepad.ScoreData as TimeTrialScoreData;
			if (scoreData.numLaps >= _lobby.LobbyData.ValueToReach)
			{
				numPlayersComplete++;
			}
		}

		if (playerId == _lobby.LobbyData.LocalPlayer.GamePlayerId)  //observer
		{
			--numPlayersToCompleteMe;
		}
		playerName = ApplicationServices.PlayerService.GetPlayerName(playerId);
		player = _player;
		_VersusPlayerSlot.SetGamePlayerData(player, true);
		_TitleLabel.text = string.Format(Localization.Get("timetrial.round_label"), (numPlayersComplete + numPlayersToCompleteMe), playerName);
		OnScoreUpdate();
		UpdateScoreText();
	}
	
	protected override void WillTransitionOut()
	{
		foreach (var gamepad in ApplicationServices.GameService.Gamepads)
		{
			gamepad.Value.OnScoreUpdateEvent -= OnScoreUpdate;
		}
	}
	
	private void OnScoreUpdate()
	{
		DAS.Info("TimeTrialWaitForPlayer", "score update");

		Gamepad curPlayerGamepad = null;
		bool someoneFinished = false;
		// Starting at float.MaxValue lets the first finished time replace it.
		float bestTime = float.MaxValue;

		curPlayerGamepad = ApplicationServices.GameService.Gamepads[_player.GamePlayerId];

		foreach(Gamepad g in ApplicationServices.GameService.Gamepads.Values)
		{
			// The watched player is excluded, so "best" compares only against others who finished.
			if( g != curPlayerGamepad )
			{
				TimeTrialScoreData scoreData = g.ScoreData as TimeTrialScoreData;
				if (scoreData.numLaps >= _lobby.LobbyData.ValueToReach)
				{

					// The comparison is strict, so on a tie the earlier gamepad's time is kept.
					if(scoreData.totalTime < bestTime)
					{
						bestTime = scoreData.totalTime;
						someoneFinished = true;
					}
				}
			}
		}

		TimeTrialScoreData curScoreData = curPlayerGamepad.ScoreData as TimeTrialScoreData;
		_currentLaps = curScoreData.numLaps;
		_currentTime = curScoreData.totalTime;

		// _bestTime changes only when someone finished. Otherwise it keeps its earlier value,
		// which starts at 0.
		if (someoneFinished) 
		{
			_bestTime = bestTime;
		}
		UpdateScoreText();
	}
	
	private void UpdateScoreText()
	{
		int numLaps = 0;

		numLaps = (int)_lobby.LobbyData.ValueToReach;
		// Shows laps done against the lap target, for example 2 and 3 through the localized
		// format.
		_LapLabel.text = string.Format(Localization.Get("timetrial.laps"), _currentLaps, numLaps);
		_CurrentTimeLabel.text = string.Format(Localization.Get("timetrial.current"), Cyvavio.UI.TextHelper.TimeStringWithTenths(_currentTime));
		// A best time of 0 or less shows the localized not-applicable text, as before anyone has
		// finished.
		_BestLabel.text = string.Format(Localization.Get("timetrial.best"), _bestTime > 0 ? Cyvavio.UI.TextHelper.TimeStringWithTenths(_bestTime) : Localization.Get("not_applicable"));
	}
	
	#endregion
}
