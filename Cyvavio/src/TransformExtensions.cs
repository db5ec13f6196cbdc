using UnityEngine;

/// <summary>
/// Transform helpers the UI code calls as extensions. A UI object's transform is its RectTransform;
/// on any other object AsRectTransform gives null.
/// </summary>
public static class TransformExtensions
{
  public static RectTransform AsRectTransform(this Transform transform)
  {
    return transform as RectTransform;
  }

  // A UI object's tween by its transform (ResultVersus_ViewController): the RectTransform's tween.
  public static DG.Tweening.Tweener DOAnchorPos(this Transform transform, Vector2 endValue, float duration, bool snapping = false)
  {
    return DG.Tweening.ShortcutExtensions.DOAnchorPos(transform.AsRectTransform(), endValue, duration, snapping);
  }
}
