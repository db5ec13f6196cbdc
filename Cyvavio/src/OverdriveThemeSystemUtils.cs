using UnityEngine;

using Cyvavio.Core.UI.Components;

public class OverdriveThemeSystemUtils : ThemeSystemUtils
{
    private static string _CurrentThemeId = string.Empty;

    public static void Initialize()
    {
        // Replaces the shared instance, so every later call goes to these loaders.
        _sInstance = new OverdriveThemeSystemUtils();
    }

    /// <summary>
    /// Load a sprite, whether in the bundle or the project, as long as it is ine one of our cache bundles.
    /// </summary>
    /// <param name="key">Path to the sprite, currently from Assets/</param>
    public override Sprite LoadSprite(string key)
    {
        // Outside play mode no asset is loaded and null is returned.
        if (Application.isPlaying)
        {
            return ResourceCache.sInstance.LoadAsset<Sprite>(key);
        }

        return null;
    }

    /// <summary>
    /// Load a font, whether in the bundle or the project, as long as it is in one of our cache bundles.
    /// </summary>
    /// <param name="key">Path to the font, currently from Asssets/</param>
    public override Font LoadFont(string key)
    {
        if (Application.isPlaying)
        {
            return ResourceCache.sInstance.LoadAsset<Font>(key);
        }

        return null;
    }

    /// <summary>
    /// Load an animator controller, whether in the bundle or the project, as long as it is in one of our cache bundles.
    /// </summary>
    /// <param name="key">Path to the animator controller, currently from Asssets/</param>
    public override RuntimeAnimatorController LoadRuntimAnimatorController(string key)
    {
        if (Application.isPlaying)
        {
            return ResourceCache.sInstance.LoadAsset<RuntimeAnimatorController>(key);
        }

        return null;
    }

    public override string GetCurrentThemeId()
    {
        // The result is cached after the first lookup, so a later change to the edition is not
        // picked up.
        if (string.IsNullOrEmpty(_CurrentThemeId))
        {
            // Load up from themes file.
            string loadThemeId = Cyvavio.ApplicationServices.Sku.ToLower();
            if (!string.IsNullOrEmpty(loadThemeId) && ThemesJson.GetAllThemeIds().Contains(loadThemeId))
            {
                _CurrentThemeId = loadThemeId;
            }
            else
            {
                // Fall back to default theme id.
                DAS.Warn(this + ".GetCurrentThemeId", "Failed to load SKU from Platform.Sku, loading defualt theme id.");
                // Falls back to the first theme in the file; this expects the themes file to list
                // at least one theme.
                _CurrentThemeId = ThemesJson.GetAllThemeIds()[0];
            }
        }

        return _CurrentThemeId;
    }

    public override void SetCurrentThemeId(string themeId)
    {
        // Setting the theme at run time only logs a warning; the current id is not changed.
        DAS.Warn(this + ".SetCurrentThemeId", "Attempting to set current theme id on device, this is not currently supported!");
        return;
    }
}
