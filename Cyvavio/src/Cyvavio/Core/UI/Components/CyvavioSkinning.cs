using UnityEngine;

namespace Cyvavio.Core.UI.Components
{
  /// <summary>
  /// What the skinnable components share: putting a skinned rect on their transform.
  /// </summary>
  internal static class CyvavioSkinning
  {
    public static void ApplyRectTF(ThemesJson.ThemeComponentObj component, Transform transform)
    {
      RectTransform rt = transform as RectTransform;
      if (rt == null || !component.SkinRectTF)
      {
        return;
      }
      rt.anchorMin = component.RectTF.AnchorMin;
      rt.anchorMax = component.RectTF.AnchorMax;
      rt.pivot = component.RectTF.Pivot;
      rt.sizeDelta = component.RectTF.SizeDelta;
      rt.anchoredPosition3D = component.RectTF.AnchoredPosition3D;
    }
  }
}
