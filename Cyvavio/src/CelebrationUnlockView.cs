/*
 * Generic unlock celebration whose label and icon are filled in by the modal. It plays the unlock
 * sound SoundDelay seconds after it begins transitioning in.
 */
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;

public class CelebrationUnlockView : View
{
  [SerializeField]
  public Cyvavio.UI.OverdriveText UnlockLabel;
  [SerializeField]
  public OverdriveImage Icon;
  public float SoundDelay;

  protected override void WillTransitionIn()
  {
    Invoke("PlayUnlockCelebrationAudio", SoundDelay);
  }

  override protected void WillTransitionOut()
  {
    // Cancels the pending sound if the view leaves before the delay has elapsed.
    CancelInvoke();
  }

  private void PlayUnlockCelebrationAudio()
  {
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Content_Unlocked);
  }
}
