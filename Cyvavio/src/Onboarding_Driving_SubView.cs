/*
 * Two-step driving tutorial overlay. On entry it shows a disabled Next button, hides the footer
 * and plays the first voice line, then a coroutine enables Next once the animator reports idle.
 * Pressing Next starts the steering animation, swaps Next for the footer and plays the second
 * line. PlayPostOnboardingVO reports completion through the base callback.
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Audio;
using Cyvavio.UI;
using UnityEngine;
using System.Collections;
using Cyvavio.AudioEngine.Multiplexer;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class Onboarding_Driving_SubView : OnboardingOverlay_Subview
{
  [SerializeField] OverdriveButton NextButton = null;

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();
    NextButton.gameObject.SetActive(true);
    NextButton.interactable = false;

    NextButton.onClick.AddListener(OnNextButtonClicked);

    // Undoes the base class showing the footer; the footer comes back when Next is pressed.
    FooterContainer.SetActive(false);
    ReadyButton.interactable = false;

    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Vo__Pa_Onboarding_Hold_And_Slide);

    StartCoroutine(WaitForAnimationIdle());
  }

  private void OnNextButtonClicked()
  {
    AnimatorComp.SetTrigger("BeginSteering");
    FooterContainer.SetActive(true);
    NextButton.gameObject.SetActive(false);

    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Vo__Pa_Onboarding_Tilt_To_Change);
  }

  IEnumerator WaitForAnimationIdle()
  {
    // IsIdle is set by Onboarding_StateBehavior_IsIdle when the animator enters the
    // onboarding_idle state.
    while (!AnimatorComp.GetBool("IsIdle"))
    {
      // we don't want to freeze the main thread so we wait for a frame and then try to evaluate the bool again.
      yield return null;
    }

    NextButton.interactable = true;
  }

  public override void PlayPostOnboardingVO()
  {
    GameAudioClient.PostAudioEvent(GameEvent.GenericEvent.Play__Vo__Pa_Onboarding_Change_Lanes_Drive, GameObjectType.UI, AudioCallbackFlag.EventComplete, OnPostAudioComplete);

  }
}
