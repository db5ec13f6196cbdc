using System.Collections;
using System.Linq;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;

/// <summary>
/// Hosts one onboarding overlay and removes itself after the post voice line completes.
/// </summary>
public class Onboarding_View : View
{
  public delegate void OnRemoveEventHandler(Onboarding_View view);

  public event OnRemoveEventHandler OnRemoveEvent;

  private OnboardingOverlay_Subview _CurrentOverlay;

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();
    LoadOverlayForCurrentMission();
  }

  private void LoadOverlayForCurrentMission()
  {
    string overlaySubviewName = string.Empty;

    // are we playing a campaign mission and does our mission have an associated onboarding popup?
    uint commanderId = Cyvavio.ApplicationServices.GameConfig.Match.Slots.First(s => s.IsCommander).CommanderID;
    // First throws if the match has no commander slot. A null or empty prefab name falls back to
    // the driving overlay.
    overlaySubviewName = Cyvavio.ApplicationServices.TrainingOverlayService.GetPrefabNameForMissionId(commanderId);

    if (!string.IsNullOrEmpty(overlaySubviewName))
    {
      _CurrentOverlay = AddSubview(overlaySubviewName) as OnboardingOverlay_Subview;
    }
    else
    {
      _CurrentOverlay = AddSubview("onboarding_driving_sv") as OnboardingOverlay_Subview;
    }

    // Ready is disabled until the overlay animation reaches "done". The handlers set here drive
    // the rest of the flow.
    _CurrentOverlay.SetReadyButtonState(false);
    _CurrentOverlay.OnPostAudioEvent += AdvanceToCountdown;
    _CurrentOverlay.ReadyButton.onClick.AddListener(OnReadyButtonPressed);

    StartCoroutine(WaitForAnimationDone());
  }

  private void OnReadyButtonPressed()
  {
    // Ready is disabled on press so the voice line and countdown cannot be triggered twice.
    _CurrentOverlay.SetReadyButtonState(false);
    _CurrentOverlay.PlayPostOnboardingVO();
  }

  private void AdvanceToCountdown(OnboardingOverlay_Subview view)
  {
    // Unsubscribes before anything else, so a repeated callback cannot resend ready.
    view.OnPostAudioEvent -= AdvanceToCountdown;

    // Countdown readiness is sent before listeners are told and before this view is removed from
    // its parent.
    Cyvavio.ApplicationServices.GameService.SendReadyForCountdown();

    if (OnRemoveEvent != null)
    {
      OnRemoveEvent(this);
    }

    // nav
    Parent.RemoveSubview(this);
  }

  /// <summary>
  /// Waits for the IsDone flag set by the state behaviour.
  /// </summary>
  IEnumerator WaitForAnimationDone()
  {
    while (!_CurrentOverlay.AnimatorComp.GetBool("IsDone"))
    {
      // we don't want to freeze the main thread so we wait for a frame and then try to evaluate the bool again.
      yield return null;
    }

    _CurrentOverlay.SetReadyButtonState(true);
  }
}
