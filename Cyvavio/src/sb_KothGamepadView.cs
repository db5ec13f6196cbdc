/*
 * King-of-the-hill gamepad screen. It puts the attack and support actions into the bays, mounts a
 * KOTH score module that fills the score container, and shows the local one-based rank.
 * UpdateScores shows the score, the target, and whether the local player holds the hill, judged by
 * a positive score-per-second in its tag score data. It then refreshes the scoreboard list with
 * the ranked score data of every gamepad. Display updates are skipped while _CurrentScoreDisplay
 * is null.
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

public class sb_KothGamepadView : sb_BaseGamepad_View
{
    #region View Setup

    protected override void SetupUI()
    {
        base.SetupUI();
        _TopBay.AddAction(AttackBayAction);
        _BottomBay.AddAction(SupportBayAction);
    }
    protected override void SetupScoreDisplay()
    {
        base.SetupScoreDisplay();

        GameObject kothScoreModule = PrefabLoader.Instance.InstantiatePrefab("KOTHScoreModule");
        _CurrentScoreDisplay = kothScoreModule.GetComponent<KothScoreButtonDisplay>();
        if (kothScoreModule != null)
        {
            RectTransform rect = kothScoreModule.GetComponent<RectTransform>();
            // Parenting with worldPositionStays false plus full-span anchors and a zero sizeDelta
            // makes the module fill the container.
            kothScoreModule.transform.SetParent(_ScoreDisplayContainer.transform,false);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
        }
    }

    protected override void UpdateRank()
    {
        base.UpdateRank();

        uint rank = ScoreHelper.GetInGameRank(_CurrLobbyData, _LocalGamepad);
        // Converts the rank for display, so 0 becomes 1.
        rank++;

        if (_CurrentScoreDisplay != null)
        {
            (_CurrentScoreDisplay as KothScoreButtonDisplay).UpdateRankDisplay(rank);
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

        bool isKing = false;

        gameType = _CurrLobbyData.GameDefinitionId;
        valueToReach = _CurrLobbyData.ValueToReach;
        score = _LocalGamepad.ScoreData.score;

        // The player's own score is the default, and team play replaces it with the team total.
        if (_Lobby.IsTeamPlayEnabled)
        {
            score = (uint)_LocalGamepad.TeamScore;
        }

        var scorePerSecond = (_LocalGamepad.ScoreData as TagScoreData).scorePerSecond;
        // Any scorePerSecond above 0 marks the local player as king; 0 leaves isKing false.
        if (scorePerSecond > 0)
        {
            isKing = true;
        }

        GameType type = GameType.GetGameType(gameType);
        var unit = TextHelper.ScoreUnitString(type,(valueToReach != 1)).ToUpper();
        // Unlike the battle and race views, the suffix is the bare target, e.g. "10" rather than
        // "/ 10".
        var suffix = valueToReach.ToString();

        // The king state is set on the display before the score text is updated.
        if (_CurrentScoreDisplay != null)
        {   
            (_CurrentScoreDisplay as KothScoreButtonDisplay).UpdateIsKingDisplay(isKing);
            _CurrentScoreDisplay.UpdateScoreDisplay(score.ToString(), suffix, unit);
        }

        ListView list = ScoreboardView.GetComponent<ListView>();
        if (ScoreboardDataSource != null)
        {
            ScoreboardDataSource.GameLobbyData = _CurrLobbyData;
            ScoreboardDataSource.Scores = GetRankedScores();

            list.ReloadData();

            // This runs after the reload, so the scoreboard stays inactive unless it is being
            // shown.
            if (!_IsShowingScoreBoard)
            {
                ScoreboardView.gameObject.SetActive(false);
            }
        }
    }

    protected override List<ScoreData> GetRankedScores()
    {
        // Sort the Gamepads by their rank first, to get them in order for team sorting
        var sortedGamepads = ApplicationServices.GameService.Gamepads.Select(elem => elem.Value);
        if (_Lobby.LobbyData.IsTeamSelectionEnabled)
        {   
            // Because OrderBy is stable, this sort groups the gamepads by team while keeping the
            // Rank order within each team.
            sortedGamepads = sortedGamepads.OrderBy(gp => gp.Rank).OrderBy(gp => gp.Player.PlayerTeam.TeamId);
        }
       // The final stable sort by in-game rank decides the order, and ties keep the earlier
       // team-then-Rank order.
       return sortedGamepads.OrderBy(gp => ScoreHelper.GetInGameRank(_Lobby.LobbyData, gp)).Select(gp => gp.ScoreData).ToList();
    }
    #endregion
}
