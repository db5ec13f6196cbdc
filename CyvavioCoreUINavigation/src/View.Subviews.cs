namespace Cyvavio.Core.UI.Navigation
{
  using UnityEngine;

  /// <summary>
  /// Views made in code: a plain view object, and a view added as a subview of another.
  /// </summary>
  public partial class View
  {
    /// <summary>Makes a new, empty view object with that name.</summary>
    public static View CreateInstance(string name)
    {
      GameObject go = new GameObject(name, typeof(RectTransform), typeof(CanvasGroup));
      View view = go.AddComponent<View>();
      view.Identifier = name;
      return view;
    }

    /// <summary>
    /// Puts an existing view under this one, stretched over it, after the other subviews.
    /// </summary>
    public void AddSubview(View subview)
    {
      if (subview == null || _Subviews.Contains(subview))
      {
        return;
      }
      subview.transform.SetParent(_SubviewContainer != null ? _SubviewContainer : transform, false);
      if (subview.transform is RectTransform)
      {
        FillGameObject(subview.gameObject);
      }
      subview.Parent = this;
      subview.IsDynamicIn = true;
      _Subviews.Add(subview);
    }
  }
}
