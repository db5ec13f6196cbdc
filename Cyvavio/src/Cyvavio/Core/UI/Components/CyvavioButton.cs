/*
 * Extends Unity's Button so that a themed component record, found by its linked id, drives the
 * button's look. Start applies the current theme once. UpdateSkinnableElements can be called again
 * later with other theme and skin ids. Without a linked id, nothing is changed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Core.UI.Components
{
  /// <summary>
  /// A Button skinned by the theme system: the linked component's transition (colours, sprites,
  /// triggers), image colour and rect are applied on Start and whenever the theme changes.
  /// </summary>
  public class CyvavioButton : Button, ISkinnableComponent
  {
    /// <summary>
    /// Serialized so it can be set in the Unity inspector. Null or empty turns skinning off
    /// entirely.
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
    public ThemesJson.ComponentTypes MyType { get { return ThemesJson.ComponentTypes.Button; } }

    protected override void Start()
    {
      base.Start();
      if (!string.IsNullOrEmpty(_LinkedComponentId))
      {
        // Reads the current theme and skin from the ThemeSystemUtils singleton, so that instance
        // must exist by the time Start runs.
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
      // If no component matches the theme, skin and id, the button is left exactly as it was.
      if (component == null)
      {
        return;
      }
      if (component.SkinButtonTransition)
      {
        // Transition type, colours and animation triggers are replaced together, and only when the
        // component opts in.
        transition = component.ButtonTransition.Type;
        colors = component.ButtonTransition.ColorBlock;
        animationTriggers = component.ButtonTransition.AnimationTriggers;
      }
      if (component.SkinImageColor && image != null)
      {
        image.color = component.ImageColor;
      }
      // The rect is applied for every matched component, whatever its flags say.
      CyvavioSkinning.ApplyRectTF(component, transform);
    }
  }
}
