/*
 * Keeps a vibration on/off preference as an integer in CyvavioPrefs and calls Handheld.Vibrate
 * only while it is on.
 */
using UnityEngine;

namespace Cyvavio.UI {
  public static class VibrationHelper {

    public static bool IsEnabled()
    {
      // An unset preference is saved as enabled, so the first read returns true.
      if (!CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.VibrationEnabled))
      {
        SetIsEnabled(true);
        return true;
      }

      return CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.VibrationEnabled, 0) > 0;
    }

    public static void SetIsEnabled(bool enabled)
    {
      CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.VibrationEnabled, enabled ? 1 : 0);
      CyvavioPrefs.Save();
    }

    public static void Vibrate()
    {
      if (IsEnabled())
      {
        Handheld.Vibrate();
      }
    }
  }
}
