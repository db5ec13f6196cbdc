namespace Cyvavio.Core.UI.Navigation
{
  using System.Collections.Generic;
  using Cyvavio.UI;
  using UnityEngine;

  /// <summary>
  /// The view controller stack: a navigation controller is itself a view controller that shows the
  /// top of its stack. Push and pop run the transition callbacks of both sides (WillTransitionOut,
  /// WillTransitionIn, then after the animation DidTransitionOut, DidTransitionIn).
  /// </summary>
  public partial class NavigationController
  {
    private readonly List<ViewController> _ViewControllers = new List<ViewController>();

    /// <summary>Raised when a transition to a controller of the stack starts, with its duration.</summary>
    public event System.Action<ViewController, float> OnNavigationTransition;
    /// <summary>Raised when a storyboard performs a segue, after the source prepared for it.</summary>
    public event System.Action<NavigationSegue> OnNavigationSegue;

    /// <summary>The segue reaches the listeners on this controller and on those it is nested in.</summary>
    protected void NotifyNavigationSegue(NavigationSegue segue)
    {
      for (NavigationController owner = this; owner != null; owner = owner.NavigationController != owner ? owner.NavigationController : null)
      {
        if (owner.OnNavigationSegue != null)
        {
          owner.OnNavigationSegue(segue);
        }
      }
    }

    /// <summary>
    /// Whether the navigation bar is hidden; a storyboard sets it from each node it shows, on its own
    /// bar, and a screen may set it to show or hide the bar.
    /// </summary>
    public bool NavigationBarHidden
    {
      get { return _NavigationBarHidden; }
      set { _NavigationBarHidden = value; if (NavigationBar != null) NavigationBar.gameObject.SetActive(!value); }
    }
    private bool _NavigationBarHidden;

    /// <summary>A navigation controller's prefab may hold its root screen as a child: it shows it once loaded.</summary>
    protected override void ViewDidLoad()
    {
      base.ViewDidLoad();
      for (int i = 0; i < transform.childCount && ViewControllerCount() == 0; i++)
      {
        ViewController root = transform.GetChild(i).GetComponent<ViewController>();
        if (root != null) PushViewController(root, SegueAnimationTransition.AnimationType.Fade, 0.0f);
      }
    }

    public ViewController VisibleViewController()
    {
      return _ViewControllers.Count > 0 ? _ViewControllers[_ViewControllers.Count - 1] : null;
    }

    public int ViewControllerCount()
    {
      return _ViewControllers.Count;
    }

    public ViewController ViewControllerAtIndex(int index)
    {
      return (index >= 0 && index < _ViewControllers.Count) ? _ViewControllers[index] : null;
    }

    public void PushViewController(ViewController vc, SegueAnimationTransition.AnimationType animationType,
                                   float animationDuration = SegueAnimationTransition.DefaultAnimationDuration)
    {
      PushViewController(vc, animationType, animationDuration, null);
    }

    /// <summary>
    /// Pushes vc. A storyboard's segue hands in the segue its source prepared for; a push of its own is
    /// prepared for by the visible controller once vc has loaded (a storyboard shows its first screen by
    /// then). The covered controller is destroyed once the transition ends, where its storyboard node
    /// makes it anew when it is gone back to; one pushed without a node is kept, hidden.
    /// </summary>
    public void PushViewController(ViewController vc, SegueAnimationTransition.AnimationType animationType,
                                   float animationDuration, NavigationSegue segue)
    {
      if (vc == null)
      {
        Debug.LogError("NavigationController.PushViewController: null view controller");
        return;
      }
      ViewController src = VisibleViewController();
      AttachViewController(vc);
      _ViewControllers.Add(vc);
      if (segue == null && src != null)
      {
        src.PrepareForSegue(new NavigationSegue(null, src, vc, NavigationSegueDirection.Forward));
      }
      RunTransition(src, vc, NavigationSegueDirection.Forward, animationType, animationDuration, () => {
        if (src != null)
        {
          if (HasNode(src)) Destroy(src.gameObject); else src.gameObject.SetActive(false);
        }
      });
    }

    /// <summary>A controller made from a node of its storyboard, which makes it anew.</summary>
    private static bool HasNode(ViewController vc)
    {
      return vc.Storyboard != null && vc.Storyboard.GetStoryboardNode(vc.StoryboardIdentifier) != null;
    }

    /// <summary>
    /// Pops the top controller; the root of the stack is never popped. At its first screen in another's
    /// stack, this controller is left as the bar's back leaves it there.
    /// </summary>
    public void PopViewController(SegueAnimationTransition.AnimationType animationType,
                                  float animationDuration = SegueAnimationTransition.DefaultAnimationDuration, string reason = null)
    {
      if (AtFirstScreenInAnother())
      {
        NavigationControllerBackPressed(NavigationController);
        return;
      }
      if (_ViewControllers.Count < 2)
      {
        Debug.LogWarning("NavigationController.PopViewController: nothing to pop in " + name + (reason != null ? " (" + reason + ")" : ""));
        return;
      }
      PopToViewController(_ViewControllers[_ViewControllers.Count - 2], animationType, animationDuration);
    }

    /// <summary>Shown at its first screen in another navigation controller's stack, not presented as a modal.</summary>
    internal bool AtFirstScreenInAnother()
    {
      return _ViewControllers.Count < 2 && PresentingViewController == null && NavigationController != null && NavigationController != this;
    }

    public void PopToRootViewController(SegueAnimationTransition.AnimationType animationType,
                                        float animationDuration = SegueAnimationTransition.DefaultAnimationDuration)
    {
      if (_ViewControllers.Count < 2)
      {
        return;
      }
      PopToViewController(_ViewControllers[0], animationType, animationDuration);
    }

    /// <summary>
    /// Goes back to vc, which must be in the stack: the controllers above it are removed, and only
    /// the visible one animates out. A covered vc is gone: its storyboard node makes it anew.
    /// </summary>
    public void PopToViewController(ViewController vc, SegueAnimationTransition.AnimationType animationType,
                                    float animationDuration = SegueAnimationTransition.DefaultAnimationDuration)
    {
      int index = _ViewControllers.IndexOf(vc);
      if (index < 0 || index == _ViewControllers.Count - 1)
      {
        return;
      }
      if (vc == null)
      {
        PopToViewController(vc, vc.Storyboard.InstantiateViewControllerWithIdentifier(vc.StoryboardIdentifier), animationType, animationDuration);
        return;
      }
      ViewController src = VisibleViewController();
      for (int i = _ViewControllers.Count - 2; i > index; i--)
      {
        if (_ViewControllers[i] != null) Destroy(_ViewControllers[i].gameObject);
      }
      _ViewControllers.RemoveRange(index + 1, _ViewControllers.Count - index - 1);
      vc.gameObject.SetActive(true);
      RunTransition(src, vc, NavigationSegueDirection.Reverse, animationType, animationDuration, () => {
        Destroy(src.gameObject);
      });
    }

    /// <summary>
    /// Goes back to a new controller in place of vc, which must be in the stack: vc and the
    /// controllers above it are removed, and only the visible one animates out.
    /// </summary>
    public void PopToViewController(ViewController vc, ViewController replacement, SegueAnimationTransition.AnimationType animationType,
                                    float animationDuration = SegueAnimationTransition.DefaultAnimationDuration)
    {
      int index = _ViewControllers.IndexOf(vc);
      if (index < 0 || replacement == null)
      {
        return;
      }
      ViewController src = VisibleViewController();
      for (int i = _ViewControllers.Count - 2; i >= index; i--)
      {
        if (_ViewControllers[i] != null) Destroy(_ViewControllers[i].gameObject);
      }
      _ViewControllers.RemoveRange(index, _ViewControllers.Count - index);
      AttachViewController(replacement);
      _ViewControllers.Add(replacement);
      RunTransition(src, replacement, NavigationSegueDirection.Reverse, animationType, animationDuration, () => {
        Destroy(src.gameObject);
      });
    }

    /// <summary>Puts vc in place of the visible controller, which is destroyed after the transition.</summary>
    public void ReplaceVisibleViewController(ViewController vc, SegueAnimationTransition.AnimationType animationType,
                                             float animationDuration = SegueAnimationTransition.DefaultAnimationDuration, string reason = null)
    {
      ViewController src = VisibleViewController();
      if (src == null)
      {
        PushViewController(vc, animationType, animationDuration);
        return;
      }
      AttachViewController(vc);
      _ViewControllers[_ViewControllers.Count - 1] = vc;
      RunTransition(src, vc, NavigationSegueDirection.Forward, animationType, animationDuration, () => {
        Destroy(src.gameObject);
      });
    }

    private void AttachViewController(ViewController vc)
    {
      vc.SetNavigationController(this);
      // The screen's own view loads its subviews through this controller (View.AddSubview).
      if (vc.View != null)
      {
        vc.View.InitializeStatic(this);
      }
      // In the screens' container where there is one (NavigationController.Initialize's, a storyboard's), over the screen it covers.
      Transform container = _NavigationContainer != null ? _NavigationContainer : transform;
      if (vc.transform.parent != container)
      {
        vc.transform.SetParent(container, false);
      }
      vc.transform.SetAsLastSibling();
      vc.gameObject.SetActive(true);
      vc.LoadViewController();
    }

    private static ViewController ScreenShown(ViewController vc)
    {
      while (vc is NavigationController && ((NavigationController)vc).VisibleViewController() != null)
      {
        vc = ((NavigationController)vc).VisibleViewController();
      }
      return vc;
    }

    private void ApplyNavigationBar(ViewController vc)
    {
      StoryboardNode node = vc.Storyboard != null ? vc.Storyboard.GetStoryboardNode(vc.StoryboardIdentifier) : null;
      if (node == null)
      {
        return;
      }
      vc.Storyboard.NavigationBarHidden = node.NavigationBarHidden;
      vc.Storyboard.ShowNavigationBar(node);
    }

    /// <summary>
    /// The new screen's parts have started by the time it transitions in (an avatar binding hands
    /// its holder the avatar in OnLoad); lists load with their data, and load their cells then.
    /// </summary>
    static void LoadParts(ViewController dest)
    {
      foreach (var part in dest.GetComponentsInChildren<Cyvavio.BaseBehaviour>())
      {
        if (part != dest && part.GetComponentInParent<Cyvavio.Core.UI.ListView>() == null)
        {
          part.Load();
        }
      }
    }

    /// <summary>Shows the navigation bar as the node wants it (NavigationController.NavigationBar.cs).</summary>
    partial void ShowNavigationBar(StoryboardNode node);

    private void RunTransition(ViewController src, ViewController dest, NavigationSegueDirection direction,
                               SegueAnimationTransition.AnimationType animationType, float animationDuration, System.Action after)
    {
      ApplyNavigationBar(dest);
      LoadParts(dest);
      // The transition starts for the directors listening on this controller and on those it is nested in,
      // between the screens shown (the visible screen of a storyboard that is left or entered).
      for (NavigationController owner = this; owner != null; owner = owner.NavigationController != owner ? owner.NavigationController : null)
      {
        if (owner.onTransitionStarted != null)
        {
          owner.onTransitionStarted(ScreenShown(src), ScreenShown(dest), direction == NavigationSegueDirection.Forward ? NavigationDirection.Forward : NavigationDirection.Backward);
        }
      }
      if (src != null)
      {
        src.InternalWillTransitionOut(dest);
      }
      dest.InternalWillTransitionIn();
      if (OnNavigationTransition != null)
      {
        OnNavigationTransition(dest, animationDuration);
      }
      // As PerformTransition, the transition holds the input blocker for its length: the root's, which a
      // root storyboard made in code makes over its screens at its first (a nested storyboard has none).
      NavigationController root = RootWithInputBlocker();
      root.IncrementInputBlockerRefCount();
      SegueAnimationTransition.Create(animationType, animationDuration).Begin(this, src, dest, direction, () => {
        root.DecrementInputBlockerRefCount();
        if (src != null)
        {
          src.InternalDidTransitionOut();
        }
        dest.InternalDidTransitionIn();
        after();
      });
    }
  }
}
