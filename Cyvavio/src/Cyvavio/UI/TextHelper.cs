namespace Cyvavio.UI
{
  /// <summary>
  /// Text for scores and ranks, as the score displays and results show them.
  /// </summary>
  public static class TextHelper
  {
    /// <summary>
    /// English ordinal of a rank: the suffix alone ("st", "nd", "rd", "th") as the score displays
    /// show it beside the rank number (includeNumber false), or with the number ("1st"), which a
    /// caller gets when it leaves includeNumber out (as OrdinalStrategy has it).
    /// </summary>
    public static string OrdinalString(long number, bool includeNumber = true)
    {
      string suffix;
      long lastTwo = number % 100;
      if (lastTwo >= 11 && lastTwo <= 13) {
        suffix = "th";
      }
      else {
        switch (number % 10) {
          case 1: suffix = "st"; break;
          case 2: suffix = "nd"; break;
          case 3: suffix = "rd"; break;
          default: suffix = "th"; break;
        }
      }
      return includeNumber ? number + suffix : suffix;
    }

    /// <summary>
    /// The game's score unit ("lap", "point", ...): the localized text of the game definition's
    /// score unit key, its plural form (key + ".plural") where the table has one.
    /// </summary>
    public static string ScoreUnitString(GameType gameType, bool plural)
    {
      if (gameType == null) {
        return string.Empty;
      }
      string key = gameType.ScoreName;
      if (plural && Cyvavio.Core.Utilities.Localization.HasKey(key + ".plural")) {
        return Cyvavio.Core.Utilities.Localization.Get(key + ".plural");
      }
      return Cyvavio.Core.Utilities.Localization.Get(key);
    }

    /// <summary>
    /// The goal of a match, "5 laps"; with includeGameName the game's name comes first ("Race 5 laps").
    /// </summary>
    public static string GameGoalString(GameType gameType, uint valueToReach, bool includeGameName = false)
    {
      if (gameType == null) {
        return string.Empty;
      }
      string goal = valueToReach + " " + ScoreUnitString(gameType, valueToReach != 1);
      return includeGameName ? Cyvavio.Core.Utilities.Localization.Get(gameType.Name) + " " + goal : goal;
    }

    /// <summary>
    /// A player's result in a finished match: the total time in a time trial, else the points with
    /// the game's unit.
    /// </summary>
    public static string GameResultString(GameType gameType, GamePlayerData player)
    {
      if (player == null || player.Result == null) {
        return string.Empty;
      }
      if (gameType != null && gameType.GameTypeId == GameType.GAME_DEFINITION_ID_TIME_TRIAL) {
        return TimeStringWithTenths(player.Result.TotalTimeInMatch);
      }
      return player.Result.Points + " " + ScoreUnitString(gameType, player.Result.Points != 1);
    }

    /// <summary>
    /// Seconds as minutes:seconds.tenths, 65.34 gives "1:05.3".
    /// </summary>
    public static string TimeStringWithTenths(float seconds)
    {
      if (seconds < 0f) {
        seconds = 0f;
      }
      int tenths = (int)(seconds * 10f);
      return string.Format("{0}:{1:00}.{2}", tenths / 600, (tenths / 10) % 60, tenths % 10);
    }
  }
}
