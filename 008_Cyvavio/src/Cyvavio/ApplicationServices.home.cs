using UnityEngine;

namespace Cyvavio {
  /// <summary>What the settings screens show of the app: the version as the player sees it.</summary>
  public static partial class ApplicationServices {
    /// <summary>The version as the settings screen shows it to the player.</summary>
    public static string GetAppDisplayVersion() {
      return Application.version;
    }
  }
}
