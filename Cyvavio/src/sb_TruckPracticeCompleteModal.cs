/*
 * A modal with quit and continue buttons. Each press first dismisses the modal, then raises the
 * matching event with this controller as its argument, so listeners can detach from the instance
 * they were given.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class sb_TruckPracticeCompleteModal : ViewController {

  public delegate void OnQuitEventHandler(sb_TruckPracticeCompleteModal vc);
  public delegate void OnContinueEventHandler(sb_TruckPracticeCompleteModal vc);
  public event OnQuitEventHandler OnQuitEvent;
  public event OnContinueEventHandler OnContinueEvent;

  [SerializeField] private OverdriveButton _QuitPracticeButton;
  [SerializeField] private OverdriveButton _ContinuePracticeButton;

  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    // The quit button is used without a null check, so it must be assigned; only the continue
    // button is optional.
    _QuitPracticeButton.onClick.AddListener(OnQuitButtonPressed);

    if (_ContinuePracticeButton != null) {
      _ContinuePracticeButton.onClick.AddListener(OnContinueButtonPressed);
    }
  }

  private void OnQuitButtonPressed() {
    NavigationController.DismissModal();
    // The event is invoked without a null check, so a quit listener must be attached before the
    // button can be pressed.
    OnQuitEvent(this);
  }

  private void OnContinueButtonPressed() {
    NavigationController.DismissModal();
    OnContinueEvent(this);
  }
}
