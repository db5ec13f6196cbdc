/*
 * Runs the results screen. Before the transition in, it caches the configured match and the local
 * player's result rank. After the transition, it passes the rank, game type and player data to the
 * place view. When leaving, it unloads the rewards view and, for a logged-in account, syncs
 * profile data by user id.
 */
using static Cyvavio.ApplicationServices;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;

public class sb_ResultsView : ViewController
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

        _Match = Cyvavio.ApplicationServices.GameConfig.Match;
        // Rank is computed from whether teams are enabled and the local slot's player data.
        // DidTransitionIn relies on _Match and this rank being set here first.
        _LocalPlayerRank = ScoreHelper.GetResultRank(_Match.IsTeamsEnabled, _Match.LocalSlot.GamePlayerData);
    }

    protected override void DidTransitionIn()
    {
        base.DidTransitionIn();

        // Generically handle results distribution

        var gameType = GameType.GetGameType(_Match.GameModeID);
        var data = _Match.LocalSlot.GamePlayerData;
        // Only the place view is fed directly here, with the cached rank and the local slot's
        // data.
        _PlaceView.OnViewLoaded(_LocalPlayerRank, gameType, data);

    }

    protected override void WillTransitionOut()
    {
        base.WillTransitionOut();
        // Rewards are unloaded before any profile sync starts.
        _RewardsView.OnViewUnloaded();

        // Syncing runs only for a logged-in account; otherwise nothing is sent.
        if (Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn())
        {
            Cyvavio.ApplicationServices.AccountService.SyncProfileData(Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().UserId);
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
