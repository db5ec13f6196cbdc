/*
 * Base for onboarding overlay subviews, plus a serializable record pairing an id with a prefab
 * name and resource key. Subclasses pass OnPostAudioComplete as the completion callback of their
 * closing voice line. That callback raises OnPostAudioEvent so a listener such as Onboarding_View
 * can move on.
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Audio;
using Cyvavio.UI;
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class OnboardingOverlayData
{
  public uint id;
  public string prefabName;
  public string resourceKey;
}

public abstract class OnboardingOverlay_Subview : View
{
  public delegate void OnPostAudioEventHandler(OnboardingOverlay_Subview view);

  public event OnPostAudioEventHandler OnPostAudioEvent;

  public OverdriveButton ReadyButton;
  public GameObject FooterContainer;
  public GameObject WaitForPlayersContainer;
  public Animator AnimatorComp;
  public bool IsVOComplete = false;

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();
    FooterContainer.SetActive(true);
  }

  /// <summary>
  /// Empty here, so a subclass that does not override it never raises OnPostAudioEvent.
  /// </summary>
  public virtual void PlayPostOnboardingVO()
  {
  }

  public virtual void OnPostAudioComplete(Cyvavio.AudioEngine.Multiplexer.AudioCallbackInfo info)
  {
    /// Fire Event!
    if (OnPostAudioEvent != null)
    {
      OnPostAudioEvent(this);
    }
  }
    
  public void SetReadyButtonState(bool enabled) 
  {
    ReadyButton.interactable = enabled;
  }
}
