/*
 * Battle-mode gamepad screen. It puts the attack and support actions into the two bays and mounts
 * a battle score module that fills the score container. It then shows the local score against the
 * target, along with a one-based rank. UpdateScores also loads the ranked score data of every
 * gamepad into the scoreboard list view. The display is only updated once SetupScoreDisplay has
 * assigned _CurrentScoreDisplay, because the update methods skip it while it is null.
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
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;

public class sb_BattleGamepadView : sb_BaseGamepad_View
{
    #region View Setup

    protected override void SetupUI() {
        base.SetupUI();
        _TopBay.AddAction(AttackBayAction);
        _BottomBay.AddAction(SupportBayAction);
    }

    protected override void UpdateRank()
    {
        base.UpdateRank();

        // The rank from ScoreHelper is incremented before display, so a returned 0 shows as rank
        // 1.
        uint rank = ScoreHelper.GetInGameRank(_CurrLobbyData, _LocalGamepad);
        rank++;

        if (_CurrentScoreDisplay != null)
        {
            (_CurrentScoreDisplay as BattleScoreButtonDisplay).UpdateRankDisplay(rank);
        }
    }

    protected override void SetupScoreDisplay()
    {
        base.SetupScoreDisplay();

        GameObject battleScoreModule = PrefabLoader.Instance.InstantiatePrefab("BattleScoreModule");
        _CurrentScoreDisplay = battleScoreModule.GetComponent<BattleScoreButtonDisplay>();
        if (battleScoreModule != null)
        {
            RectTransform rect = battleScoreModule.GetComponent<RectTransform>();
            // Parenting with worldPositionStays false, then setting anchors from 0 to 1 with a
            // zero sizeDelta, stretches the module to fill the container exactly.
            battleScoreModule.transform.SetParent(_ScoreDisplayContainer.transform,false);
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

        uint score = 0;
        bool useSingular = false;
        uint valueToReach = 0;
        uint gameDefinitionId = 0;

        // With team play on, the team total is shown instead of the player's own score.
        if (_Lobby.IsTeamPlayEnabled)
        {
            score = (uint)_LocalGamepad.TeamScore;
        }
        else
        {
            score = _LocalGamepad.ScoreData.score;
        }

        valueToReach = _CurrLobbyData.ValueToReach;
        gameDefinitionId = _CurrLobbyData.GameDefinitionId;
        
        // The flag passed to ScoreUnitString is true for any target other than 1: a target of 1
        // gives false and 5 gives true.
        useSingular = (valueToReach != 1);

        GameType gameType = GameType.GetGameType(gameDefinitionId);
        var unit = TextHelper.ScoreUnitString(gameType,useSingular).ToUpper();
        // A target of 10 gives the suffix "/ 10".
        var suffix = "/ " + valueToReach;

        if(_CurrentScoreDisplay != null)
        {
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
        List<ScoreData> scoreDataList;

        // Sort the Gamepads by their rank first, to get them in order for team sorting
        var sortedGamepads = ApplicationServices.GameService.Gamepads.Select(elem => elem.Value);
        if (_Lobby.LobbyData.IsTeamSelectionEnabled)
        {   
            // Enumerable.OrderBy is stable, so this second sort groups the gamepads by team while
            // keeping the Rank order inside each team.
            sortedGamepads = sortedGamepads.OrderBy(gp => gp.Rank).OrderBy(gp => gp.Player.PlayerTeam.TeamId);
        }
        // This final stable sort by in-game rank decides the order. Gamepads that tie on in-game
        // rank keep the team-then-Rank order, or the service's enumeration order when team
        // selection is off.
        scoreDataList = sortedGamepads.OrderBy(gp => ScoreHelper.GetInGameRank(_Lobby.LobbyData, gp)).Select(gp => gp.ScoreData).ToList();
        return scoreDataList;
    }
    #endregion
}
