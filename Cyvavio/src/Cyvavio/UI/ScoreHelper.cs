/*
 * Chooses rank and score values for a player, preferring the final Result when it exists and
 * otherwise reading the live Gamepad. Rank lookups switch to team rank when team selection is on.
 * GetInGameRank ignores teams for race, race cutscene and time trial definitions.
 */
using System.Collections.Generic;
using Cyvavio.DriveEngine;
using UnityEngine;
using Cyvavio.UI;

namespace Cyvavio.UI
{
  public static class ScoreHelper
  {
    private static Dictionary<byte, Gamepad> Gamepads { get { return ApplicationServices.GameService.Gamepads; } }

    public static uint GetInGameRank(GameLobbyData lobby, Gamepad pad)
    {
      // For example, a team-enabled race lobby still returns pad.Rank, because the switch turns
      // the team check off.
      var shouldCheckForTeam = true;
      switch (lobby.GameDefinitionId)
      {
        case GameType.GAME_DEFINITION_ID_RACE:
        case GameType.GAME_DEFINITION_ID_GASTON_RACE_CUTSCENE:
        case GameType.GAME_DEFINITION_ID_TIME_TRIAL:
          shouldCheckForTeam = false;
          break;
      }
    
      if (lobby.IsTeamSelectionEnabled && shouldCheckForTeam)
        return GetGamepadRankForTeam(pad);

      return pad.Rank;
    }

    public static uint GetIndividualRank (GamePlayerData player)
    {
      return player.Result == null ? player.Gamepad.Rank : player.Result.Rank;
    }

    public static uint GetResultKills(GamePlayerData player)
    {
      // Without a Result, kills, points and laps all fall back to the same generic ScoreData.score
      // value.
      return player.Result == null ? player.Gamepad.ScoreData.score : player.Result.Kills;
    }

    public static uint GetResultPoints(GamePlayerData player)
    {
      return player.Result == null ? player.Gamepad.ScoreData.score : player.Result.Points;
    }

    public static uint GetResultLaps(GamePlayerData player)
    {
      return player.Result == null ? player.Gamepad.ScoreData.score : player.Result.Laps;
    }

    public static float GetResultTime(GamePlayerData player)
    {
      if (player.Result != null) return player.Result.TotalTimeInMatch;

      var scoreData = player.Gamepad.ScoreData;
      var timeTrialScoreData = scoreData as TimeTrialScoreData;
      // The live fallback yields a time only for time trial score data; any other score type gives
      // 0.
      return timeTrialScoreData != null ? timeTrialScoreData.totalTime : 0;
    }

    public static uint GetResultRank(GameLobbyData lobby, GamePlayerData player)
    {
      if (lobby.IsTeamSelectionEnabled)
        return GetResultRankForTeam(lobby, player);

      return player.Result == null ? player.Gamepad.Rank : player.Result.Rank;
    }

    /// <summary>
    /// Same rule as the lobby overload, but the team flag is passed in directly.
    /// </summary>
    public static uint GetResultRank(bool isTeamsEnabled, GamePlayerData player)
    {
      if (isTeamsEnabled)
        return player.Result == null ? player.Gamepad.TeamRank : player.Result.TeamRank;

      return player.Result == null ? player.Gamepad.Rank : player.Result.Rank;
    }

    private static uint GetGamepadRankForTeam(Gamepad pad)
    {
      return pad.TeamRank;
    }

    private static uint GetResultRankForTeam(GameLobbyData lobby, GamePlayerData player)
    {
      return player.Result == null ? player.Gamepad.TeamRank : player.Result.TeamRank;
    }
  }
}
