/*
 * Race-mode gamepad screen. It puts the attack and support actions into the bays, mounts a race
 * score module that fills the score container, and shows the local one-based rank. UpdateScores
 * builds the ranked score list inline rather than through GetRankedScores. It shows the local
 * gamepad's own score against the target and hands the list to the scoreboard data source before
 * reloading the list view.
 */
using System;
using System.Collections.Generic;
using static Cyvavio.ApplicationServices;
using ApplicationServices = Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using System.Linq;

public class sb_RaceGamepadView : sb_BaseGamepad_View
{
    #region View Setup

    protected override void SetupUI()
    {
        base.SetupUI();
        _TopBay.AddAction(AttackBayAction);
        _BottomBay.AddAction(SupportBayAction);
    }
    protected override void UpdateRank()
    {
        base.UpdateRank();

        uint rank = ScoreHelper.GetInGameRank(_CurrLobbyData, _LocalGamepad);
        // The rank is incremented before display, so 0 shows as 1.
        rank++;

        if (_CurrentScoreDisplay != null)
        {
            (_CurrentScoreDisplay as RaceScoreButtonDisplay).UpdateRankDisplay(rank);
        }
    }

    protected override void SetupScoreDisplay()
    {
        base.SetupScoreDisplay();

        GameObject raceScoreModule = PrefabLoader.Instance.InstantiatePrefab("RaceScoreModule");
        _CurrentScoreDisplay = raceScoreModule.GetComponent<RaceScoreButtonDisplay>();
        if (raceScoreModule != null)
        {
            RectTransform rect = raceScoreModule.GetComponent<RectTransform>();
            // worldPositionStays false, anchors from 0 to 1 and a zero sizeDelta stretch the
            // module over the container.
            raceScoreModule.transform.SetParent(_ScoreDisplayContainer.transform,false);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
        }
    }
    #endregion

    #region Score Update

    protected override void UpdateScores()
    {
        base.UpdateScores();

        uint gameType = 0;
        uint valueToReach = 0;

        uint score = 0;

        List<ScoreData> scoreDataList = new List<ScoreData>();

        gameType = _CurrLobbyData.GameDefinitionId;
        valueToReach = _CurrLobbyData.ValueToReach;

        // Sort the Gamepads by their rank first, to get them in order for team sorting
        var sortedGamepads = ApplicationServices.GameService.Gamepads.Select(elem => elem.Value);
        if (_Lobby.LobbyData.IsTeamSelectionEnabled)
        {   
            // OrderBy is stable, so this groups the gamepads by team while keeping the Rank order
            // within each team.
            sortedGamepads = sortedGamepads.OrderBy(gp => gp.Rank).OrderBy(gp => gp.Player.PlayerTeam.TeamId);
        }
        // The final stable sort by in-game rank sets the list order, and ties keep the
        // team-then-Rank order.
        scoreDataList.AddRange(sortedGamepads.OrderBy(gp => ScoreHelper.GetInGameRank(_Lobby.LobbyData, gp)).Select(gp => gp.ScoreData).ToList());

        // The score shown is the local gamepad's own, with no team-play branch here.
        score = _LocalGamepad.ScoreData.score;

        GameType type = GameType.GetGameType(gameType);
        // The unit flag is true for any target other than 1.
        var unit = TextHelper.ScoreUnitString(type,(valueToReach != 1)).ToUpper();
        // A target of 10 gives "/ 10".
        var suffix = "/ " + valueToReach;

        if (_CurrentScoreDisplay != null)
        {
            _CurrentScoreDisplay.UpdateScoreDisplay(score.ToString(), suffix, unit);
        }

        ListView list = ScoreboardView.GetComponent<ListView>();
        if (ScoreboardDataSource != null)
        {
            ScoreboardDataSource.GameLobbyData = _CurrLobbyData;
            ScoreboardDataSource.Scores = scoreDataList;

            list.ReloadData();

            // This runs after the reload, so the scoreboard stays inactive unless it is being
            // shown.
            if (!_IsShowingScoreBoard)
            {
                ScoreboardView.gameObject.SetActive(false);
            }
        }
    }

    #endregion
}
