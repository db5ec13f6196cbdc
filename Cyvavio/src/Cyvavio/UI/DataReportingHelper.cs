using UnityEngine;

namespace Cyvavio.UI {
  /// <summary>
  /// The player's choice to share usage data (the settings' data collection toggle), kept in the saved
  /// preferences; on by default. While it is off, DAS sends no analytics events (log lines still print).
  /// </summary>
  public static class DataReportingHelper {
    private const string kEnabledKey = "DataReportingEnabled";

    public static bool IsEnabled() {
      return PlayerPrefs.GetInt(kEnabledKey, 1) != 0;
    }

    public static void SetIsEnabled(bool enabled) {
      PlayerPrefs.SetInt(kEnabledKey, enabled ? 1 : 0);
      PlayerPrefs.Save();
      DAS.EventsEnabled = enabled;
    }

    /// <summary>Applies the saved choice when the app has loaded its settings.</summary>
    public static void OnApplicationStarted() {
      DAS.EventsEnabled = IsEnabled();
      DAS.Info("DataReportingHelper.OnApplicationStarted", "Data reporting enabled: " + DAS.EventsEnabled);
    }
  }
}
