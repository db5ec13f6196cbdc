namespace Cyvavio.Core.UI.Navigation
{
  using Cyvavio.UI;
  using UnityEngine;

  /// <summary>The navigation bar above the stack, shown and hidden as each storyboard node wants.</summary>
  public partial class NavigationController
  {
    [SerializeField]
    private NavigationBar _NavigationBar = null;

    /// <summary>
    /// The navigation bar shown above the stack; a nested navigation controller without its own
    /// shows the bar of the controller it is in.
    /// </summary>
    public NavigationBar NavigationBar
    {
      get
      {
        if (_NavigationBar == null && NavigationController != null && NavigationController != this)
        {
          return NavigationController.NavigationBar;
        }
        return _NavigationBar;
      }
      set { _NavigationBar = value; }
    }

    partial void ShowNavigationBar(StoryboardNode node)
    {
      if (NavigationBar != null)
      {
        NavigationBar.gameObject.SetActive(!node.NavigationBarHidden);
        NavigationBar.BackButtonHidden = node.NavigationBarBackButtonHidden;
      }
    }
  }
}
