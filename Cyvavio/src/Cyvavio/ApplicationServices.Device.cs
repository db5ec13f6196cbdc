using System.Globalization;

namespace Cyvavio {
  /// <summary>What the device says about where the player is: its language and region settings.</summary>
  public static partial class ApplicationServices {
    /// <summary>The device's language with its region (e.g. en-US); unknown parts fall back to en / DEFAULT.</summary>
    public static RegionInfo GetCurrentLocale() {
      var culture = CultureInfo.CurrentUICulture;
      return new RegionInfo(culture.TwoLetterISOLanguageName, RegionOf(culture.Name));
    }

    /// <summary>The country the device is set to (the store's availability goes by it).</summary>
    public static RegionInfo GetCurrentLocation() {
      var culture = CultureInfo.CurrentCulture;
      return new RegionInfo(culture.TwoLetterISOLanguageName, RegionOf(culture.Name));
    }

    /// <summary>Whether the device is on a Wi-Fi network; it reports none.</summary>
    public static bool IsWifiConnected() {
      return false;
    }

    private static string RegionOf(string cultureName) {
      int dash = cultureName.LastIndexOf('-');
      return dash >= 0 ? cultureName.Substring(dash + 1) : string.Empty;
    }
  }
}
