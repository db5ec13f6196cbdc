/*
 * Starts this object's Mecanim sequence in step with screen navigation. Awake subscribes to the
 * global navigation controller's transition events. Each event then checks two things: whether
 * this object's own ViewController is the screen involved, and whether the configured trigger
 * matches. OnDestroy mirrors Awake's subscriptions, so the two must change together.
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;

namespace Cyvavio.Core.Animations.Mecanim {
  public class OverdriveMecanimSequenceComponent : MecanimSequenceComponent {
    public enum UITransitionEvents {
      DidTransitionIn,
      WillTransitionOut,
      CodeStart
    };

    public UITransitionEvents UITransitionEvent;
    public bool UseStoryboardTransition = true;

    public OverdriveMecanimSequenceComponent() {
    }

    void Awake() {
      // Subscription is skipped when no navigation controller exists at Awake, so neither
      // transition trigger ever fires for this instance.
      if (GameManager.NavigationController != null) {
        GameManager.NavigationController.OnTransitionStarted += OnTransitionStarted;
        GameManager.NavigationController.OnTransitionEnded += OnTransitionEnded;
      }
    }

    void OnDestroy() {
      if (GameManager.NavigationController != null) {
        GameManager.NavigationController.OnTransitionStarted -= OnTransitionStarted;
        GameManager.NavigationController.OnTransitionEnded -= OnTransitionEnded;
      }
    }

    void OnTransitionEnded(ViewController source, ViewController destination, NavigationDirection direction) {
      // Fires only when this screen is the destination, once the transition has ended.
      if (destination == GetComponent<ViewController>() &&
          UITransitionEvent == UITransitionEvents.DidTransitionIn) {
        StartSequence();
      }
    }

    void OnTransitionStarted(ViewController source, ViewController destination, NavigationDirection direction) {
      // Fires when a transition starts whose source is this screen.
      if (source == GetComponent<ViewController>() &&
          UITransitionEvent == UITransitionEvents.WillTransitionOut) {
        StartSequence();
      }
    }
  }
} // namespace
