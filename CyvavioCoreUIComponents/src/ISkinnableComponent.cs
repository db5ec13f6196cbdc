using UnityEngine;

namespace Cyvavio.Core.UI.Components {
  /// <summary>
  /// This is implemented by UI elements that read their settings by LinkedComponentId, matched
  /// against ThemeComponentObj.Id for a theme and skin.
  /// </summary>
  public interface ISkinnableComponent {
    /// <summary>
    /// When skinning a component, its' skinnable object properties are derived and stored as a 
    /// skinnable component object from our json or for our skinning menu and it is needed to link a 
    /// skinnable object back to its parent skinnable component object for skinning purposes
    /// </summary>
    string LinkedComponentId { get; set; }

    /// <summary>
    /// flag which determines if the skinning menu is open and previewing a skin and/or skinnable 
    /// component
    /// </summary>
    bool IsPreview { get; set; }

    /// <summary>
    /// the theme id we are previewing in our skinning menu (only used for looking up skinning values
    /// in the skinning menu)
    /// </summary>
    string PreviewThemeIdShowing { get; set; }

    /// <summary>
    /// the skin id we are previewing in our skinning menu (only used for looking up skinning values
    /// in the skinning menu)
    /// </summary>
    string PreviewSkinIdShowing { get; set; }

    /// <summary>
    /// the skinnable component id we are previewing in our skinning menu (only used for looking up
    /// skinning values in the skinning menu)
    /// </summary>
    string PreviewComponentIdShowing { get; set; }

    /// <summary>
    /// whether or not we should be showing skinning options for runtime
    /// </summary>
    bool ShowRuntimeSkinningOptions { get; set; }

    /// <summary>
    /// whether or not we should be showing skinning options for editor skinning menu options
    /// </summary>
    bool ShowEditorSkinningOptions { get; set; }

    /// <summary>
    /// whether or not we should be showing skinning options for skinning saving options
    /// </summary>
    bool ShowSavingSkinningOptions { get; set; }

    /// <summary>
    /// the skinnable component type enum value
    /// </summary>
    ThemesJson.ComponentTypes MyType { get; }

    /// <summary>
    /// called from base skin menu on start and when the skinning menu becomes active/visible, bulk
    /// update skinning properties to match when skin specified is specified
    /// </summary>
    void UpdateSkinnableElements(string themeId, string skinId);
  }
}
