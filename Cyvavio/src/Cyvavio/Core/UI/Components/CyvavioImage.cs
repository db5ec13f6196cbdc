/*
 * A Unity UI Image that restyles itself from the theme entry named by its serialized component id.
 * Start applies the current theme and skin once, and callers can reapply any theme and skin pair
 * through UpdateSkinnableElements.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Core.UI.Components
{
  /// <summary>
  /// An Image skinned by the theme system: on Start, and whenever the theme changes, the linked
  /// component's colour, sprite and rect are applied.
  /// </summary>
  public class CyvavioImage : Image, ISkinnableComponent
  {
    /// <summary>
    /// Null or empty disables skinning, because both Start and UpdateSkinnableElements then return
    /// without touching the image.
    /// </summary>
    [SerializeField]
    protected string _LinkedComponentId = null;

    public string LinkedComponentId { get { return _LinkedComponentId; } set { _LinkedComponentId = value; } }
    public bool IsPreview { get; set; }
    public string PreviewThemeIdShowing { get; set; }
    public string PreviewSkinIdShowing { get; set; }
    public string PreviewComponentIdShowing { get; set; }
    public bool ShowRuntimeSkinningOptions { get; set; }
    public bool ShowEditorSkinningOptions { get; set; }
    public bool ShowSavingSkinningOptions { get; set; }
    public ThemesJson.ComponentTypes MyType { get { return ThemesJson.ComponentTypes.Image; } }

    protected override void Start()
    {
      base.Start();
      if (!string.IsNullOrEmpty(_LinkedComponentId))
      {
        UpdateSkinnableElements(ThemeSystemUtils.sInstance.GetCurrentThemeId(), ThemeSystemUtils.sInstance.GetCurrentSkinId());
      }
    }

    public virtual void UpdateSkinnableElements(string themeId, string skinId)
    {
      if (string.IsNullOrEmpty(_LinkedComponentId))
      {
        return;
      }
      ThemesJson.ThemeComponentObj component = ThemesJson.GetComponentById(themeId, skinId, _LinkedComponentId);
      // When no entry matches, colour, sprite and rect keep their existing values.
      if (component == null)
      {
        return;
      }
      // Each property changes only when its flag is set, so unflagged ones keep earlier values.
      if (component.SkinImageColor)
      {
        color = component.ImageColor;
      }
      // An empty resource key skips the sprite swap even when SkinImage is set.
      if (component.SkinImage && !string.IsNullOrEmpty(component.ImageResourceKey))
      {
        sprite = ThemeSystemUtils.sInstance.LoadSprite(component.ImageResourceKey);
      }
      // No flag is checked here, so the rect step runs for every entry found.
      CyvavioSkinning.ApplyRectTF(component, transform);
    }
  }
}
