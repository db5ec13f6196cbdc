/*
 * Gives a design view controller four public methods, each posting one fixed generic audio event
 * through GameAudioClient.PostUIEvent, so controls can play select, confirm, back and slide
 * sounds.
 */
using Cyvavio;
using Cyvavio.Audio;
using AudioMetaData = Cyvavio.AudioMetaData;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class PlaySoundViewController_Design : ViewController {
  public void PlayUISoundSelect() {
    GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
  }

  public void PlayUISoundConfirm() {
    // Confirm plays the primary-select event, while select plays the small one.
    GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectprimary);
  }

  public void PlayUISoundBack() {
    GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Back);

  }

  public void PlayUISoundSlide() {
    // Slide plays the secondary-select event.
    GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Select_Secondary);
  }
}
