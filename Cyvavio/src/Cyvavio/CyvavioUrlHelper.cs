/*
 * Returns fixed web links for the privacy policy and the terms of service, and picks a store link
 * for each of two companion apps from the running platform. The store lookups read
 * Application.platform on every call. Only iPhone builds get the iOS link; every other platform,
 * the editor included, gets the Android link.
 */
using UnityEngine;

namespace Cyvavio {

  public static class CyvavioUrlHelper {

    private static readonly string kCyvavioPrivacyPolicyUrl = "http://go.vendor.example/app-privacy";
    private static readonly string kCyvavioTermsOfServiceUrl = "https://vendor.example/terms-and-conditions";

    private static readonly string kFoxtrotAppStoreiOSUrl = "http://go.vendor.example/FF-iOS";
    private static readonly string kFoxtrotAppStoreDroidUrl = "http://go.vendor.example/FF-Android";

    private static readonly string kOverdriveAppStoreiOSUrl = "http://go.vendor.example/OD-iOS";
    private static readonly string kOverdriveAppStoreDroidUrl = "http://go.vendor.example/OD-Android";

    public static string GetPrivacyPolicyUrl() {
      return kCyvavioPrivacyPolicyUrl;
    }

    public static string GetTermsOfServiceUrl() {
      return kCyvavioTermsOfServiceUrl;
    }

    public static string GetFFAppStoreUrl() {
      switch (Application.platform) {
      case RuntimePlatform.Android:
        return kFoxtrotAppStoreDroidUrl;

      case RuntimePlatform.IPhonePlayer:
        return kFoxtrotAppStoreiOSUrl;
        
      // The editor, desktop builds and any other platform end up here and share the Android link.
      default:
        return kFoxtrotAppStoreDroidUrl;
      }
    }

    public static string GetODAppStoreUrl() {
      switch (Application.platform) {
      case RuntimePlatform.Android:
        return kOverdriveAppStoreDroidUrl;

      case RuntimePlatform.IPhonePlayer:
        return kOverdriveAppStoreiOSUrl;
        
      // This uses the same Android fallback as the other store lookup, so non-mobile platforms
      // behave the same in both.
      default:
        return kOverdriveAppStoreDroidUrl;
      }
    }
  }
}
