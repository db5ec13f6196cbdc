/*
 * Applies a theme component's skin to a UI Text. Start skins it with the current theme and skin
 * when a component id is linked; UpdateSkinnableElements looks the component up by theme, skin and
 * id and copies only the properties whose Skin flags are set. The font comes through the
 * overridable SkinFont, and the rect through CyvavioSkinning.ApplyRectTF.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Core.UI.Components
{
  /// <summary>
  /// A Text skinned by the theme system: the linked component's font, colour, style, alignment,
  /// size offset and rect are applied on Start and whenever the theme changes.
  /// </summary>
  public class CyvavioText : Text, ISkinnableComponent
  {
    [SerializeField]
    protected string _LinkedComponentId = null;

    /// <summary>
    /// -1 means the base size is not captured yet; the first size skinning sets it.
    /// </summary>
    private int _BaseFontSize = -1;

    public string LinkedComponentId { get { return _LinkedComponentId; } set { _LinkedComponentId = value; } }
    public bool IsPreview { get; set; }
    public string PreviewThemeIdShowing { get; set; }
    public string PreviewSkinIdShowing { get; set; }
    public string PreviewComponentIdShowing { get; set; }
    public bool ShowRuntimeSkinningOptions { get; set; }
    public bool ShowEditorSkinningOptions { get; set; }
    public bool ShowSavingSkinningOptions { get; set; }
    public ThemesJson.ComponentTypes MyType { get { return ThemesJson.ComponentTypes.Text; } }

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
      // A theme or skin that lacks the id leaves the text as it is.
      if (component == null)
      {
        return;
      }
      if (component.SkinFontColor)
      {
        color = component.FontColor;
      }
      if (component.SkinFont)
      {
        SkinFont(component);
      }
      if (component.SkinFontStyle)
      {
        // The stored value is cast straight to Unity's FontStyle, so it must be numbered as that
        // enum; the alignment below is cast to TextAnchor the same way.
        fontStyle = (FontStyle)component.FontStyle;
      }
      if (component.SkinTextAlignment)
      {
        alignment = (TextAnchor)component.TextAlignment;
      }
      if (component.SkinFontSize)
      {
        // The offset applies to the size the text was made with, so skinning twice does not add up.
        if (_BaseFontSize < 0)
        {
          _BaseFontSize = fontSize;
        }
        // For example, base 24 with offset -4 gives 20, and a later skin with offset 2 gives 26.
        fontSize = _BaseFontSize + component.FontSizeOffset;
      }
      CyvavioSkinning.ApplyRectTF(component, transform);
    }

    protected virtual void SkinFont(ThemesJson.ThemeComponentObj linkedComponentObj)
    {
      // With no font key, the current font stays.
      if (!string.IsNullOrEmpty(linkedComponentObj.FontResourceKey))
      {
        font = ThemeSystemUtils.sInstance.LoadFont(linkedComponentObj.FontResourceKey);
      }
    }
  }
}
