using UnityEngine;

namespace Cyvavio.Core.UI.Components {
  /// <summary>
  /// Lazy singleton with virtual loaders and id accessors, so a subclass can change resource
  /// loading or storage by assigning _sInstance.
  /// </summary>
  public class ThemeSystemUtils {
    private const string _kCurrentThemeIdPrefKey = "theme-system_current-theme-id";
    private const string _kCurrentSkinIdPrefKey = "theme-system_current-skin-id";

    protected static ThemeSystemUtils _sInstance = null;
    public static ThemeSystemUtils sInstance {
      get {
        if (_sInstance == null) {
          _sInstance = new ThemeSystemUtils();
        }
        return _sInstance;
      }
    }

    public virtual Material LoadMaterial(string key) {
      return Resources.Load<Material>(key);
    }

    public virtual Sprite LoadSprite(string key) {
      return Resources.Load<Sprite>(key);
    }

    public virtual RuntimeAnimatorController LoadRuntimAnimatorController(string key) {
      return Resources.Load<RuntimeAnimatorController>(key);
    }

    public virtual Font LoadFont(string key) {
      return Resources.Load<Font>(key);
    }

    public virtual ScriptableObject LoadFontTMP(string key) {
      return Resources.Load<ScriptableObject>(key);
    }
    public virtual string GetCurrentThemeId() {
      // Throws ArgumentOutOfRangeException when no themes are loaded, and throws if LoadAll has
      // not run yet. A saved id that is no longer valid is written over with the first id.
      string themeId = ThemesJson.GetAllThemeIds()[0];
      // If a theme has not been selected, use the first one we read from file
      if (PlayerPrefs.HasKey(_kCurrentThemeIdPrefKey)) {
        // If the theme Id in our current player prefs isn't valid, reset it to the first id we have
        if (ThemesJson.GetAllThemeIds().Contains(PlayerPrefs.GetString(_kCurrentThemeIdPrefKey))) {
          themeId = PlayerPrefs.GetString(_kCurrentThemeIdPrefKey);
        }
        else {
          // Something invalid happened, just save out the first one
          SetCurrentThemeId(themeId);
        }
      }
      return themeId;
    }

    public virtual void SetCurrentThemeId(string themeId) {
      PlayerPrefs.SetString(_kCurrentThemeIdPrefKey, themeId);
    }

    public virtual string GetCurrentSkinId() {
      // Same fallback as the theme id, taken from the first skin across all themes. Throws when no
      // skins are loaded.
      string skinId = ThemesJson.GetAllSkinIds()[0];
      // If a skin has not been selected, use the first one we read from file
      if (PlayerPrefs.HasKey(_kCurrentSkinIdPrefKey)) {
        // If the skin id in our current player prefs isn't valid, reset it to the first id we have
        if (ThemesJson.GetAllSkinIds().Contains(PlayerPrefs.GetString(_kCurrentSkinIdPrefKey))) {
          skinId = PlayerPrefs.GetString(_kCurrentSkinIdPrefKey);
        }
        else {
          // Something invalid happened, just save out the first one
          SetCurrentSkinId(skinId);
        }
      }
      return skinId;
    }

    public virtual void SetCurrentSkinId(string skinId) {
      PlayerPrefs.SetString(_kCurrentSkinIdPrefKey, skinId);
    }

  }
}
