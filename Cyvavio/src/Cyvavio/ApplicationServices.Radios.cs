namespace Cyvavio {
  /// <summary>
  /// The device's radios as the multiplayer screens (client, host) and the dev info ask about them: the
  /// device reports no Wi-Fi network, and the cars are reached through the DriveEngine plug-in, whose
  /// Bluetooth side is always up.
  /// </summary>
  public static partial class ApplicationServices {
    /// <summary>The name of the Wi-Fi network the device is on, "Disconnected" when it is on none.</summary>
    public static string GetWifiSSIDName() {
      return "Disconnected";
    }

    public static bool IsBluetoothEnabled() {
      return true;
    }

    /// <summary>
    /// The local profile's variation of an experiment (the play menus and onboarding ask it this
    /// way): the variation key it is assigned, null when it is assigned none.
    /// </summary>
    public static string CyvavioLabActivateExperiment(string experimentKey) {
      var profile = ProfileService != null ? ProfileService.GetLocalProfile() : null;
      string variationKey;
      CyvavioLabActivateExperiment(experimentKey, profile != null ? profile.ProfileUuid : null, out variationKey);
      return variationKey;
    }
  }
}
