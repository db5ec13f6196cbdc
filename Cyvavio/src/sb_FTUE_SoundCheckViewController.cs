/*
 * Plays a test sound with a moving playhead, then offers Try Again or Continue. Play hides the
 * controls, posts the sound and starts two coroutines. One starts the sweep after kAnimationDelay;
 * the other re-shows the controls after the delay plus kAnimationSoundDuration.
 */
using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class sb_FTUE_SoundCheckViewController : ViewController {

  [SerializeField]
  private GameObject _InitialButtonContainer;
  [SerializeField]
  private GameObject _FinalButtonContainer;
  [SerializeField]
  private OverdriveButton _InitialPlayButton;
  [SerializeField]
  private OverdriveButton _TryAgainButton;
  [SerializeField]
  private OverdriveButton _ContinueButton;

  // Animated parts for the EQ
  [SerializeField]
  private OverdriveImage _SoundClipImage;
  [SerializeField]
  private OverdriveImage _PlayHeadImage;
  [SerializeField]
  private Text _SoundCompletePrompt;
  private Sequence _playheadSequence;

  private const float kAnimationSoundDuration = 3.0f;
  /// <summary>
  /// kAnimationSoundDuration sets the sweep length; completion fires at 0.4 + 3.0 = 3.4 seconds
  /// after Play.
  /// </summary>
  private const float kAnimationDelay = 0.4f;   // short delay for the sound to start before animation motion.

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    // Each animatePlayhead call replaces this with a fresh sequence; Try Again shows only once a
    // sweep has finished.
    _playheadSequence = DOTween.Sequence();

    // initial state
    _FinalButtonContainer.SetActive(false);
    _InitialButtonContainer.SetActive(true);
    _PlayHeadImage.gameObject.SetActive(false);
 
    // Wire up buttons.
    _InitialPlayButton.onClick.AddListener(() => {
      startSoundSequence();
      // The final container appears at once, but hideButtons has already made its buttons
      // transparent and disabled until the sound completes.
      _FinalButtonContainer.SetActive(true);
      _InitialButtonContainer.SetActive(false);
    });

    _TryAgainButton.onClick.AddListener(() => {
      startSoundSequence();
    });

    _ContinueButton.onClick.AddListener(() => {
      NavigationController.Segue("ftue_welcome");
    });
  }

  private void startSoundSequence() {
    hideButtons();
    GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx__Turn_On_Your_Sound);
    StartCoroutine(StartTweenWithDelay(kAnimationDelay));
    // With the constants as set, the sweep runs from 0.4 s to 3.4 s and the buttons return at 3.4
    // s.
    StartCoroutine(WaitForSoundComplete(kAnimationSoundDuration + kAnimationDelay));
  }

  // Buttons used as control during the duration of the sound playback
  private void hideButtons() {
    // Each button needs a CanvasGroup; alpha 0 plus a disabled component keeps its layout space
    // while it can't be seen or pressed.
    _TryAgainButton.GetComponent<CanvasGroup>().alpha = 0;
    _TryAgainButton.enabled = false;
    _ContinueButton.GetComponent<CanvasGroup>().alpha = 0;
    _ContinueButton.enabled = false;
    _SoundCompletePrompt.gameObject.SetActive(false);
  }

  private void showButtons() { 
    _TryAgainButton.GetComponent<CanvasGroup>().alpha = 1;
    _TryAgainButton.enabled = true;
    _ContinueButton.GetComponent<CanvasGroup>().alpha = 1;
    _ContinueButton.enabled = true;
    _SoundCompletePrompt.gameObject.SetActive(true);
  }

  private IEnumerator StartTweenWithDelay(float _initialDelay) {
    yield return new WaitForSeconds(_initialDelay);
    animatePlayhead(kAnimationSoundDuration);
  }

  // animate the playhead
  private void animatePlayhead(float _duration) {
    _PlayHeadImage.gameObject.SetActive(true);
    _playheadSequence = DOTween.Sequence();

    // A zero-length step first snaps the playhead to x = -970, so every replay starts at the left
    // edge. The linear sweep to 970 then covers 1940 units in _duration seconds.
    _playheadSequence.Append(_PlayHeadImage.transform.DOLocalMoveX(-970.0f, 0));
    _playheadSequence.Append(_PlayHeadImage.transform.DOLocalMoveX(970f, _duration).SetEase(Ease.Linear));
  }

  private IEnumerator WaitForSoundComplete(float waitTime) {
    yield return new WaitForSeconds(waitTime);
    SoundDidComplete();
  }

  private void  SoundDidComplete() {
    showButtons();
    _PlayHeadImage.gameObject.SetActive(false);
  }

  // View Lifecycle
  protected override void WillTransitionOut() {
    base.WillTransitionOut();
    // Drops the reference only; the sequence object is left to DOTween.
    _playheadSequence = null;
  }
}
