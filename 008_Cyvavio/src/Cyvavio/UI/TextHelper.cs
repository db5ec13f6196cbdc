namespace Cyvavio.UI
{
  /// <summary>
  /// Text for scores and ranks (written for the build: the score displays and results call it,
  /// no file held it). Only the members the callers in the build use.
  /// </summary>
  public static class TextHelper
  {
    /// <summary>
    /// English ordinal of a rank: the suffix alone ("st", "nd", "rd", "th") as the score displays
    /// show it beside the rank number, or with the number ("1st") when includeNumber is set.
    /// </summary>
    public static string OrdinalString(long number, bool includeNumber = false)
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
  }
}
