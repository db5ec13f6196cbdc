using System.Collections.Generic;
using UnityEngine;

namespace Cyvavio.Core.Utilities {
  /// <summary>
  /// The app's localized strings. Get looks a key up in the string table of the current language
  /// (Resources/Localization/&lt;language&gt;, a JSON object of key: text); a key the table lacks, or
  /// any key while no table ships, reads as the key itself.
  /// </summary>
  public static class Localization {
    private const string kDefaultLanguage = "en-US";
    private static Dictionary<string, string> _Strings;

    public static string Get(string key) {
      if (string.IsNullOrEmpty(key) || shouldShowKey) {
        return key;
      }
      string text;
      if (Strings.TryGetValue(key, out text)) {
        return text;
      }
      return key;
    }

    private static Dictionary<string, string> Strings {
      get {
        if (_Strings == null) {
          _Strings = new Dictionary<string, string>();
          var table = Resources.Load<TextAsset>("Localization/" + kDefaultLanguage);
          if (table != null && !string.IsNullOrEmpty(table.text)) {
            _Strings = new JSONObject(table.text).ToDictionary();
          }
        }
        return _Strings;
      }
    }

    // Whether the table holds the key (UIAudioHelpMessage waits until it does).
    public static bool HasKey(string key) {
      return key != null && Strings.ContainsKey(key);
    }

    // The dev settings' switches: show keys instead of text, reload or switch the table.
    public static bool showDebugLocText;
    public static bool shouldShowKey;

    public static void LoadStrings() {
      DebugLoadStrings(kDefaultLanguage);
    }

    public static void DebugLoadStrings(string language) {
      _Strings = new Dictionary<string, string>();
      var table = Resources.Load<TextAsset>("Localization/" + language);
      if (table != null && !string.IsNullOrEmpty(table.text)) {
        _Strings = new JSONObject(table.text).ToDictionary();
      }
    }
  }
}
