using System;
using UnityEngine;

namespace Cyvavio {
  /// <summary>
  /// What the settings and home screens show of the app and the device (the app's version, the
  /// device's id), and the test crashes of the settings screen.
  /// </summary>
  public static partial class ApplicationServices {
    /// <summary>The app's version (the home screen's corner, the dev settings' AppID).</summary>
    public static string GetAppVersion() {
      return Application.version;
    }

    /// <summary>The version as the settings screen shows it to the player.</summary>
    public static string GetAppDisplayVersion() {
      return Application.version;
    }

    /// <summary>The device's unique id (the settings screen shows a part of it).</summary>
    public static string GetDeviceID() {
      return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>Crashes the app on a null reference, to test crash reporting.</summary>
    public static void CrashNullReferenceException() {
      object nothing = null;
      nothing.ToString();
    }

    /// <summary>The native (C++) crash of the device; on this host the app stops with an exception.</summary>
    public static void CrashCrashCPlusPlus() {
      throw new InvalidOperationException("Test crash: C++");
    }

    /// <summary>The iOS (Objective-C) crash; on this host the app stops with an exception.</summary>
    public static void CrashObjC() {
      throw new InvalidOperationException("Test crash: Objective-C");
    }

    /// <summary>The Android (Java) crash; on this host the app stops with an exception.</summary>
    public static void CrashJava() {
      throw new InvalidOperationException("Test crash: Java");
    }
  }
}
