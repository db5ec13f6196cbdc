using System;
using UnityEngine;

namespace Cyvavio {
  /// <summary>
  /// What the developer settings screens ask of the app: its version, the crash buttons that test
  /// crash reporting, and recovering the vehicles' Bluetooth link.
  /// </summary>
  public static partial class ApplicationServices {
    /// <summary>The app's version as the player reports it.</summary>
    public static string GetAppVersion() {
      return Application.version;
    }

    /// <summary>This device's id, the one the cloud debug file names.</summary>
    public static string GetDeviceID() {
      return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>Crashes the Unity side: a null object is used.</summary>
    public static void CrashNullReferenceException() {
      object nothing = null;
      nothing.GetHashCode();
    }

    /// <summary>Crashes the native engine side, which takes the whole app down.</summary>
    public static void CrashCrashCPlusPlus() {
      Environment.FailFast("DriveEngine crash requested from the dev settings");
    }

    /// <summary>Crashes the iOS side; only an iOS player has one.</summary>
    public static void CrashObjC() {
      if (Application.platform == RuntimePlatform.IPhonePlayer) {
        Environment.FailFast("iOS crash requested from the dev settings");
      }
    }

    /// <summary>Crashes the Android side; only an Android player has one.</summary>
    public static void CrashJava() {
      if (Application.platform == RuntimePlatform.Android) {
        Environment.FailFast("Android crash requested from the dev settings");
      }
    }

    /// <summary>Has the vehicle services drop the vehicles they lost, so discovery finds them anew.</summary>
    public static void RecoverBLE() {
      Cyvavio.Bridge.VehicleServices.RefreshExpiredVehicles();
    }
  }
}
