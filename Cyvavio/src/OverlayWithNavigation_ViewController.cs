/*
 * Overlay that navigates when it is dismissed, in a way chosen in the inspector: a segue named by
 * NavSegueName, a pushed prefab named by NavSegueName, or a pop to the root view controller.
 * Navigation runs against the scene director's current visible view, after the base dismissal.
 */
using UnityEngine;
using Cyvavio.UI;

public class OverlayWithNavigation_ViewController : Overlay_ViewController
{
    enum navType
    {
        SEGUE,
        PREFAB,
        EXIT
    }

    [SerializeField]
    private navType _NavType;

    public string NavSegueName = string.Empty;

    public override void DismissSelf()
    {
		base.DismissSelf();
        OverlayNavigate();
    }

    private void OverlayNavigate()
    {
		// The garage data block flag is set on every dismissal, even when NavSegueName is empty
		// and no navigation happens.
		SceneDirector.Instance.OnboardingDirector.GarageDataBlock = true;
        // An empty NavSegueName turns off every navigation type, including EXIT, which
        // does not use the segue name.
        if (NavSegueName != string.Empty)
        {
            var currentView = SceneDirector.Instance.CurrentVisibleView;
            switch (_NavType)
            {
                case navType.SEGUE:
                {
                    currentView.PerformSegueWithIdentifier(NavSegueName);
	                DAS.Info("OverlayWithNavigation_ViewController", "Overlay Navigation Called");
	            }
                    break;
                case navType.PREFAB:
                {
                    // PREFAB loads a prefab by NavSegueName.
                    GameObject instance = PrefabLoader.Instance.InstantiatePrefab(NavSegueName);
		                Cyvavio.Core.UI.Navigation.ViewController vc = instance.GetComponent<Cyvavio.Core.UI.Navigation.ViewController>();
		                
		                // A prefab without a ViewController component is instantiated but not
		                // pushed. One that has the component takes the current view's storyboard
		                // and is pushed with a fade.
		                if (vc != null)
		                {
		                    vc.Storyboard = currentView.Storyboard;
		                    currentView.NavigationController.PushViewController(vc, SegueAnimationTransition.AnimationType.Fade);
		                }
                }
                    break;
                case navType.EXIT:
                {
                    // EXIT ignores the segue name and pops the current navigation stack to its
                    // root with a fade.
                    currentView.NavigationController.PopToRootViewController (SegueAnimationTransition.AnimationType.Fade);
                }
                    break;
                default:
                    break;
            }
        }
    }
}
