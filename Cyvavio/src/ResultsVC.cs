/*
 * Results screen controller that owns the buttons, place, rank list, vehicle level and rewards
 * views. The local player's rank is computed when the transition starts and passed to the place
 * view once it ends. On leaving, the rewards view is told to unload and a logged-in account's
 * profile data is synced.
 */
using Cyvavio;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;

public class ResultsVC : ViewController
{
	[SerializeField]
	private ResultsButtonsView _ButtonsView;

	[SerializeField]
	private ResultsPlaceView _PlaceView;

	[SerializeField]
	private ResultsRankListView _RankListView;

	[SerializeField]
	private ResultsVehicleLevelView _VehicleLevelView;

	[SerializeField]
	private ResultsRewardsView _RewardsView;

	private Cyvavio.MatchService.Match _Match;

	private uint _LocalPlayerRank;

	protected override void WillTransitionIn()
	{
		base.WillTransitionIn();

		_Match = ApplicationServices.GameConfig.Match;
		// Has to run before DidTransitionIn, which reads _Match and _LocalPlayerRank.
		_LocalPlayerRank = ScoreHelper.GetResultRank(_Match.IsTeamsEnabled, _Match.LocalSlot.GamePlayerData);
	}



	protected override void DidTransitionIn()
	{
		base.DidTransitionIn();

		ResultsPlaceView placeView = _PlaceView;

		GameType gameType = GameType.GetGameType(_Match.GameModeID);
		GamePlayerData localPlayerData = _Match.LocalSlot.GamePlayerData;

		placeView.OnViewLoaded(_LocalPlayerRank, gameType, localPlayerData);
	}

	protected override void WillTransitionOut()
	{
		base.WillTransitionOut();
		_RewardsView.OnViewUnloaded();
		// The sync uses the current account's user id and happens only while that account is
		// logged in.
		if (ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn())
		{
			ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
		}
	}

	private void OnHomeButtonPressed()
	{
	}

	private void OnContinueButtonPressed()
	{
	}

	private void OnRematchButtonPressed()
	{
	}
}
