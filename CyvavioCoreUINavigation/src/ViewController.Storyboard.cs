namespace Cyvavio.Core.UI.Navigation
{
  using System.Collections;
  using Cyvavio.UI;
  using UnityEngine;

  /// <summary>
  /// The storyboard side of a view controller: the storyboard and node it was made from, segues,
  /// modal presentation, the back button and the load/refresh hooks that screens override.
  /// </summary>
  public partial class ViewController
  {
    private NavigationController _NavigationController = null;
    private bool _ViewDidLoadCalled = false;
    private Coroutine _RefreshCoroutine = null;

    /// <summary>The storyboard that instantiated this controller, if any.</summary>
    public Storyboard Storyboard { get; set; }
    /// <summary>The identifier of this controller's node in its storyboard.</summary>
    public string StoryboardIdentifier { get; set; }

    /// <summary>The controller that presented this one as a modal.</summary>
    public ViewController PresentingViewController { get; private set; }
    /// <summary>The modal this controller presents, if any.</summary>
    public ViewController PresentedViewController { get; private set; }

    internal void SetNavigationController(NavigationController navigationController)
    {
      _NavigationController = navigationController;
    }

    protected override void Start()
    {
      LoadViewController();
    }

    /// <summary>
    /// Runs OnLoad and then ViewDidLoad, once, before the callbacks are registered; the navigation
    /// calls it before the first transition.
    /// </summary>
    public void LoadViewController()
    {
      Load();
    }

    protected override void DidLoad()
    {
      if (!_ViewDidLoadCalled)
      {
        _ViewDidLoadCalled = true;
        ViewDidLoad();
      }
    }

    /// <summary>Called once after OnLoad, before the controller first transitions in.</summary>
    protected virtual void ViewDidLoad() { }

    /// <summary>Called after TriggerRefresh's delay.</summary>
    protected virtual void Refresh() { }

    /// <summary>Refreshes after delay seconds; a newer trigger replaces a pending one.</summary>
    public void TriggerRefresh(float delay)
    {
      if (_RefreshCoroutine != null)
      {
        StopCoroutine(_RefreshCoroutine);
      }
      _RefreshCoroutine = StartCoroutine(RefreshAfter(delay));
    }

    private IEnumerator RefreshAfter(float delay)
    {
      yield return new WaitForSeconds(delay);
      _RefreshCoroutine = null;
      Refresh();
    }

    /// <summary>
    /// Called with this controller's navigation controller when its back button is pressed. By
    /// default it performs the node's unwind segue, or pops when there is none. At its storyboard's
    /// first screen, the storyboard's way out in its parent takes the press: the exit this node
    /// declares that the storyboard's node there takes, else the storyboard's own back there (a
    /// navigation controller presented as a modal has none: its screen dismisses it).
    /// </summary>
    public virtual void NavigationControllerBackPressed(NavigationController navigationController)
    {
      StoryboardNode node = Storyboard != null ? Storyboard.GetStoryboardNode(StoryboardIdentifier) : null;
      if (node != null && !string.IsNullOrEmpty(node.UnwindSegueIdentifier))
      {
        PerformSegueWithIdentifier(node.UnwindSegueIdentifier);
      }
      else if (navigationController != null && navigationController.AtFirstScreenInAnother())
      {
        StoryboardNode outer = navigationController.Storyboard != null ? navigationController.Storyboard.GetStoryboardNode(navigationController.StoryboardIdentifier) : null;
        if (node != null && outer != null)
        {
          foreach (StoryboardSegueDescription d in node.SegueDescriptions)
          {
            StoryboardExitSegueDescription exit = d as StoryboardExitSegueDescription;
            if (exit != null && outer.GetSegueDescription(exit.ExitSegueIdentifier) != null)
            {
              PerformSegueWithIdentifier(exit.Identifier);
              return;
            }
          }
        }
        navigationController.NavigationControllerBackPressed(navigationController.NavigationController);
      }
      else if (navigationController != null)
      {
        navigationController.PopViewController(SegueAnimationTransition.AnimationType.Slide);
      }
    }

    /// <summary>Called on the source before a segue shows its destination.</summary>
    public virtual void PrepareForSegue(NavigationSegue segue) { }

    /// <summary>Performs the segue of this controller's storyboard node with that identifier.</summary>
    public void PerformSegueWithIdentifier(string identifier)
    {
      if (Storyboard == null)
      {
        Debug.LogError("ViewController.PerformSegueWithIdentifier: " + name + " has no storyboard for segue " + identifier);
        return;
      }
      Storyboard.PerformSegue(this, identifier);
    }

    /// <summary>Instantiates the prefab and presents its view controller as a modal.</summary>
    public ViewController PresentModalViewController(GameObject prefab)
    {
      if (prefab == null)
      {
        Debug.LogError("ViewController.PresentModalViewController: null prefab");
        return null;
      }
      GameObject instance = Instantiate(prefab);
      ViewController vc = instance.GetComponent<ViewController>();
      if (vc == null)
      {
        Debug.LogError("ViewController.PresentModalViewController: " + prefab.name + " has no ViewController");
        Destroy(instance);
        return null;
      }
      return PresentModalViewController(vc);
    }

    /// <summary>
    /// Shows vc over this controller; it fades in, and this controller stays as it is.
    /// </summary>
    public ViewController PresentModalViewController(ViewController vc)
    {
      if (vc == null)
      {
        return null;
      }
      PresentedViewController = vc;
      vc.PresentingViewController = this;
      vc._NavigationController = NavigationController;
      if (vc.gameObject != gameObject)
      {
        vc.transform.SetParent(transform, false);
        vc.transform.SetAsLastSibling();
      }
      vc.gameObject.SetActive(true);
      vc.LoadViewController();
      vc.InternalWillTransitionIn();
      // As the navigation controller's transitions, the fade holds the root's input blocker for its length.
      NavigationController root = NavigationController != null ? NavigationController.RootWithInputBlocker() : null;
      if (root != null) root.IncrementInputBlockerRefCount();
      SegueAnimationTransition.Create(SegueAnimationTransition.AnimationType.Fade, SegueAnimationTransition.DefaultAnimationDuration)
        .Begin(this, null, vc, NavigationSegueDirection.Forward, () => {
          if (root != null) root.DecrementInputBlockerRefCount();
          vc.InternalDidTransitionIn();
        });
      return vc;
    }

    /// <summary>
    /// Dismisses the modal this controller presents, or this controller when it is a modal.
    /// </summary>
    public void DismissViewController()
    {
      ViewController modal = PresentedViewController != null ? PresentedViewController : this;
      ViewController presenter = modal.PresentingViewController;
      if (presenter == null)
      {
        Debug.LogWarning("ViewController.DismissViewController: " + name + " is not presented modally");
        return;
      }
      modal.DismissAllChildModals();
      presenter.PresentedViewController = null;
      modal.PresentingViewController = null;
      modal.InternalWillTransitionOut(presenter);
      // As PresentModalViewController, the fade holds the root's input blocker for its length.
      NavigationController root = presenter.NavigationController != null ? presenter.NavigationController.RootWithInputBlocker() : null;
      if (root != null) root.IncrementInputBlockerRefCount();
      SegueAnimationTransition.Create(SegueAnimationTransition.AnimationType.Fade, SegueAnimationTransition.DefaultAnimationDuration)
        .Begin(presenter, modal, null, NavigationSegueDirection.Reverse, () => {
          if (root != null) root.DecrementInputBlockerRefCount();
          modal.InternalDidTransitionOut();
          if (modal.gameObject == presenter.gameObject)
          {
            Destroy(modal);
          }
          else
          {
            Destroy(modal.gameObject);
          }
        });
    }

    /// <summary>Shows this controller where it is, fading it in, with its in-transition callbacks.</summary>
    public void TransitionIn()
    {
      gameObject.SetActive(true);
      LoadViewController();
      InternalWillTransitionIn();
      SegueAnimationTransition.Create(SegueAnimationTransition.AnimationType.Fade, SegueAnimationTransition.DefaultAnimationDuration)
        .Begin(this, null, this, NavigationSegueDirection.Forward, () => { InternalDidTransitionIn(); });
    }

    /// <summary>Fades this controller out with its out-transition callbacks, then hides it.</summary>
    public void TransitionOut()
    {
      InternalWillTransitionOut(null);
      SegueAnimationTransition.Create(SegueAnimationTransition.AnimationType.Fade, SegueAnimationTransition.DefaultAnimationDuration)
        .Begin(this, this, null, NavigationSegueDirection.Reverse, () => {
          InternalDidTransitionOut();
          gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Dismisses every modal presented from this controller, and from the controllers of its
    /// navigation stack when it is a navigation controller.
    /// </summary>
    public void DismissAllChildModals()
    {
      NavigationController nav = this as NavigationController;
      if (nav != null)
      {
        for (int i = 0; i < nav.ViewControllerCount(); i++)
        {
          if (nav.ViewControllerAtIndex(i) != null) // a covered screen is gone, with its modals
          {
            nav.ViewControllerAtIndex(i).DismissAllChildModals();
          }
        }
      }
      while (PresentedViewController != null)
      {
        PresentedViewController.DismissViewController();
      }
    }
  }
}
