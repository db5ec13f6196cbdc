/*
 * Wraps Unity's PlayerPrefs behind the Prefs enum, so every read, write and delete uses a key made
 * from the enum member's name. IsStringPref decides which accessor GetObject calls, and DeleteAll
 * walks the whole enum before a single Save. Renaming a member changes its key, so values saved
 * under the old name are no longer found. Reordering members does no harm, because the enum's
 * numeric value is never used.
 */
using System;
using UnityEngine;

/// <summary>
/// The app's saved preferences, one PlayerPrefs key per Prefs value (the key is the value's name).
/// Most hold ints (flags and counters); LastSelectedScene, CurrentGameId,
/// CommaSeparatedUnlockedGameModeBadges and SeenDirectedTaskItems hold strings.
/// </summary>
public static class CyvavioPrefs {
  public enum Prefs {
    AudioVolumeMusic,
    AudioVolumeSfx,
    AudioVolumeThrottle,
    AudioVolumeVoice,
    CampaignBadgedCommander,
    CommaSeparatedUnlockedGameModeBadges,
    CurrentGameId,
    DevFeaturesEnabled,
    HasAgreedNotificationOptInPrePrompt,
    HasEnteredStore,
    HasPassedFFVehicleGate,
    HasPassedFTUE,
    HasPassedTruckNux,
    HasSeenNotificationOptInPrePrompt,
    HasSeenTakeoverNux,
    HasSeenx52Ice,
    HasSelectedCharacter,
    HasUnlockedx52Ice,
    HomeScreenTournamentButtonPressed,
    JustUnlockedFXZ,
    LastSelectedScene,
    LatestGuideSeen,
    MatchesSinceFeedbackFeature,
    MessagingSurfaceCounter,
    OnboardingEnabled,
    OpenPlayVisitCount,
    SeenDirectedTaskItems,
    SeenJumpPiece,
    ShownAddPlayer,
    ShownTournamentGen1Vehicles,
    VibrationEnabled
  }

  public static string GetKey(Prefs pref) {
    return pref.ToString();
  }

  /// <summary>
  /// A new string pref must be listed here too. Otherwise GetObject reads it through GetInt instead
  /// of returning the stored text.
  /// </summary>
  public static bool IsStringPref(Prefs pref) {
    switch (pref) {
      case Prefs.LastSelectedScene:
      case Prefs.CurrentGameId:
      case Prefs.CommaSeparatedUnlockedGameModeBadges:
      case Prefs.SeenDirectedTaskItems:
        return true;
      default:
        return false;
    }
  }

  public static bool HasKey(Prefs pref) {
    return PlayerPrefs.HasKey(GetKey(pref));
  }

  public static int GetInt(Prefs pref, int defaultValue = 0) {
    return PlayerPrefs.GetInt(GetKey(pref), defaultValue);
  }

  public static void SetInt(Prefs pref, int value) {
    PlayerPrefs.SetInt(GetKey(pref), value);
  }

  public static string GetString(Prefs pref, string defaultValue = "") {
    return PlayerPrefs.GetString(GetKey(pref), defaultValue);
  }

  public static void SetString(Prefs pref, string value) {
    PlayerPrefs.SetString(GetKey(pref), value);
  }

  /// <summary>The stored value as its kind (string or int); null when nothing is stored.</summary>
  public static object GetObject(Prefs pref) {
    // The HasKey check comes first so that an unset pref gives null, which a caller can tell apart
    // from a stored 0 or empty string.
    if (!HasKey(pref)) {
      return null;
    }
    if (IsStringPref(pref)) {
      return GetString(pref);
    }
    return GetInt(pref);
  }

  public static void DeleteKey(Prefs pref) {
    PlayerPrefs.DeleteKey(GetKey(pref));
  }

  public static void DeleteAll() {
    // Only the keys named in Prefs are removed, unlike PlayerPrefs.DeleteAll, so any other
    // PlayerPrefs keys survive; Save then writes the deletions out.
    foreach (Prefs pref in Enum.GetValues(typeof(Prefs))) {
      DeleteKey(pref);
    }
    Save();
  }

  public static void Save() {
    PlayerPrefs.Save();
  }
}
