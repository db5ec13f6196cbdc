/*
 * Special-ability onboarding overlay that keeps the footer the base class shows and plays the
 * press-to-slow voice line on entry. Its closing line reports completion through the base
 * OnPostAudioComplete callback.
 */
using Cyvavio.AudioEngine.Multiplexer;
using Cyvavio.AudioMetaData;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Audio;
using Cyvavio.UI;
using UnityEngine;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class Onboarding_Special_SubView : OnboardingOverlay_Subview
{
  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();

    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Vo__Pa_Onboarding_Press_To_Slow);
  }

  public override void PlayPostOnboardingVO()
  {
    GameAudioClient.PostAudioEvent(GameEvent.GenericEvent.Play__Vo__Pa_Onboarding_Slow_Your_Opponent, GameObjectType.UI, AudioCallbackFlag.EventComplete, OnPostAudioComplete);
  }
}
