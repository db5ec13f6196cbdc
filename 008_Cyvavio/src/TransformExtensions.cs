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
}
