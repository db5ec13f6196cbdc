/*
 * Shows one overlay chapter. It sets the chapter's image and text when the chapter has a prefab,
 * and starts its voice-over if it has an audio key. It raises OnVoiceOverEnded when that
 * voice-over completes. Subclasses can rewrite image keys through PreProcessImageKey, and leaving
 * the view silences the caster.
 */
using UnityEngine;

using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.DriveEngine;

using Cyvavio.Audio;

public class OverlaySceneView : View {
  [SerializeField]
  private OverdriveButton _NextButton;
  [SerializeField]
  private OverdriveImage _PrimaryImage;
  [SerializeField]
  private OverdriveText _PrimaryText;

  public event TriggerEvent OnVoiceOverEnded;

  public delegate void TriggerEvent();

  public void InitializeWithChapter(OverlayChapter chapter) {
    if (chapter.HasPrefab) {
      _PrimaryImage.SetSpriteFromKey(PreProcessImageKey(chapter.ImageKey));
      _PrimaryText.text = chapter.Text;
    }

    if (chapter.AudioKey != string.Empty) {
      Debug.LogWarning("play audio: " + chapter.AudioKey);
      Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent storyEvent = Cyvavio.ApplicationServices.EmotionService.GetOverlayEmotionEvent(chapter.AudioKey);
      // The completion callback raises OnVoiceOverEnded, which OverlayView listens to only for
      // chapters dismissed by audio.
      Cyvavio.ApplicationServices.EmotionService.PostCasterEmotionEvent(storyEvent, true, null, delegate {
        if (OnVoiceOverEnded != null) {
          OnVoiceOverEnded();
        }
      });
    }
  }


  /// <summary>
  /// Meant to be overwriten by CutsceneView for manipulating storyboard images.
  /// </summary>
  protected virtual string PreProcessImageKey(string key) {
    // override in children
    return key;
  }

  /// <summary>
  /// Silences the caster so a voice-over does not keep playing after its view is gone.
  /// </summary>
  protected override void WillTransitionOut() {
    // stop playing audio
    Cyvavio.ApplicationServices.EmotionService.PostSilenceCharacterEvent(Cyvavio.DriveEngine.EmotionService.CharacterEmotionType.Caster);
  }

}
