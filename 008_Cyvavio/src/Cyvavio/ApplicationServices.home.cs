using System;
using UnityEngine;

namespace Cyvavio {
  /// <summary>
  /// The version the settings screen shows the player (GetAppVersion, GetDeviceID and the test crashes
  /// stand in ApplicationServices.Dev.cs).
  /// </summary>
  public static partial class ApplicationServices {
    /// <summary>The version as the settings screen shows it to the player.</summary>
    public static string GetAppDisplayVersion() {
      return Application.version;
    }
  }
}
