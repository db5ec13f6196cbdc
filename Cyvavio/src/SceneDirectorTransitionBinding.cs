/*
 * Subscribes to the NavigationController on its own GameObject and forwards that controller's
 * events to SceneDirector.Instance. Transitions become a list of GameObject names, from the
 * outermost navigation controller down to the innermost visible view, which is passed to
 * PerformTransition; segues go to HandleNavigationSegue. Registration is attempted in both
 * OnEnable and Start, and a flag keeps the handlers from being added twice.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class SceneDirectorTransitionBinding : MonoBehaviour {
  // The NavigationController on this object, if any
  private NavigationController _NavigationController {
    get {
      return gameObject.GetComponent<NavigationController>();
    }
  }

  private bool _isRegistered;

  void OnEnable() {
    _RegisterActions();
  }

  void Start() {
    _RegisterActions();
  }

  /// <summary>
  /// Without a NavigationController nothing is subscribed and the flag stays unset, so the next
  /// OnEnable or Start tries again.
  /// </summary>
  void _RegisterActions() {
    if (_isRegistered) {
      return;
    }
    NavigationController navController = _NavigationController;
    if (navController != null) {
      navController.OnNavigationTransition += _HandleNavigationTransition;
      navController.OnNavigationSegue += _HandleNavigationSegue;
      _isRegistered = true;
    }
  }

  private void Destroy() {
    NavigationController navController = _NavigationController;
    if (navController != null) {
      navController.OnNavigationTransition -= _HandleNavigationTransition;
      navController.OnNavigationSegue -= _HandleNavigationSegue;
    }
  }

  /// <summary>
  /// Returns null when there is no NavigationController or it shows nothing.
  /// </summary>
  public List<string> VisibleViewControllerPath() {
    ViewController visibleVC = null;

    NavigationController navController = _NavigationController;
    if (navController != null) {
      visibleVC = navController.VisibleViewController();
    }

    if (visibleVC != null) {
      return _BuildPathToViewController(visibleVC);
    }

    return null;
  }

  void _HandleNavigationTransition(ViewController destinationViewController, float duration) {
    List<string> path = _BuildPathToViewController(destinationViewController);
    SceneDirector.Instance.PerformTransition(path, duration);
  }

  void _HandleNavigationSegue(NavigationSegue segue) {
    SceneDirector.Instance.HandleNavigationSegue(segue);
  }

  /// <summary>
  /// Descends first to the innermost visible view, then walks up through each controller's
  /// NavigationController, inserting names at the front. For example, root showing garage nav
  /// showing GarageHome_VC_OD yields [root, garage nav, GarageHome_VC_OD], whose last entry
  /// PerformTransition reads.
  /// </summary>
  List<string> _BuildPathToViewController(ViewController viewController) {
    // Descend to final view controller
    ViewController deepestViewController = viewController;
    ViewController finalViewController = viewController;
    while (deepestViewController != null) {
      NavigationController navController = deepestViewController.gameObject.GetComponent<NavigationController>();
      if (navController != null) {
        deepestViewController = navController.VisibleViewController();
      }
      else {
        finalViewController = deepestViewController;
        deepestViewController = null;
      }
    }

    // Build path from final view controller to top
    List<string> path = new List<string>();
    deepestViewController = finalViewController;
    while (deepestViewController != null) {
      path.Insert(0, deepestViewController.gameObject.name);
      deepestViewController = deepestViewController.NavigationController;
    }
    return path;
  }
}
