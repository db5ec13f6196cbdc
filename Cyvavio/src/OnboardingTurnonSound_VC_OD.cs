/*
 * Sound-check screen: the player presses play, a sound event fires and a playhead sweeps across
 * the clip image. Try Again and Continue then appear. Each run hides the buttons and posts the
 * sound. It then starts two coroutines: one starts the playhead after kAnimationDelay, and one
 * shows the buttons after kAnimationDelay plus kAnimationSoundDuration. The first play swaps the
 * initial button container for the final one, and Continue leaves through Welcome_Push.
 */
using UnityEngine;
using System.Collections;
using Cyvavio.UI;
using UnityEngine.UI;
using DG.Tweening;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.Core.UI.Navigation;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class OnboardingTurnonSound_VC_OD : ViewController {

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

  [SerializeField]
  private OverdriveImage _SoundClipImage;

  [SerializeField]
  private OverdriveImage _PlayHeadImage;

  [SerializeField]
  private Text _SoundCompletePrompt;

  /// <summary>
  /// Holds the DOTween sequence that moves the playhead. It is replaced on each sweep and set to
  /// null on transition out.
  /// </summary>
  private Sequence _playheadSequence;

  /// <summary>
  /// Seconds the playhead takes to sweep. Added to kAnimationDelay, it sets when the buttons
  /// return: 0.4 + 3.0 = 3.4 seconds after a press.
  /// </summary>
  private const float kAnimationSoundDuration = 3.0f;

  private const float kAnimationDelay = 0.4f;

  protected override void OnLoad() {
    base.OnLoad();
  }

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    initView();
  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();
  }

  /// <summary>
  /// Runs on each WillTransitionIn. It resets the view to the initial container with the playhead
  /// hidden, then wires the three buttons.
  /// </summary>
  private void initView() {
    _playheadSequence = DOTween.Sequence();

    _FinalButtonContainer.SetActive(false);
    _InitialButtonContainer.SetActive(true);
    _PlayHeadImage.gameObject.SetActive(false);

    _InitialPlayButton.onClick.AddListener(() => {
      startSoundSequence();
      _FinalButtonContainer.SetActive(true);
      _InitialButtonContainer.SetActive(false);
    });

    _TryAgainButton.onClick.AddListener(() => {
      startSoundSequence();
    });
      
    _ContinueButton.onClick.AddListener(() => {
      PerformSegueWithIdentifier("Welcome_Push");
    });
  }

  private void startSoundSequence() {
    hideButtons();
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx__Turn_On_Your_Sound);
    StartCoroutine(StartTweenWithDelay(kAnimationDelay));
    StartCoroutine(WaitForSoundComplete(kAnimationSoundDuration + kAnimationDelay));
  }

  private void hideButtons() {
    // Hides the buttons by zeroing their CanvasGroup alpha and disabling the component, so the
    // objects stay active. Each button needs a CanvasGroup for this to work.
    _TryAgainButton.GetComponent<CanvasGroup>().alpha = 0.0f;
    _TryAgainButton.enabled = false;
    _ContinueButton.GetComponent<CanvasGroup>().alpha = 0.0f;
    _ContinueButton.enabled = false;
    _SoundCompletePrompt.gameObject.SetActive(false);
  }

  private void showButtons() {
    _TryAgainButton.GetComponent<CanvasGroup>().alpha = 1.0f;
    _TryAgainButton.enabled = true;
    _ContinueButton.GetComponent<CanvasGroup>().alpha = 1.0f;
    _ContinueButton.enabled = true;
    _SoundCompletePrompt.gameObject.SetActive(true);
  }

  #region playhead animation
  IEnumerator StartTweenWithDelay(float _initialDelay) {
    yield return new WaitForSeconds(_initialDelay);
    animatePlayhead(kAnimationSoundDuration);
  }
  private void animatePlayhead(float _duration) {
    _PlayHeadImage.gameObject.SetActive(true);
    _playheadSequence = DOTween.Sequence();
    // The zero-length first step snaps the playhead to x -970, so every replay starts from the
    // same place. The linear move to 970 then runs over the given duration.
    _playheadSequence.Append(_PlayHeadImage.transform.DOLocalMoveX(-970f, 0.0f));
    _playheadSequence.Append(_PlayHeadImage.transform.DOLocalMoveX(970f, _duration).SetEase(Ease.Linear));
  }

  IEnumerator WaitForSoundComplete(float waitTime) {
    // Completion is timed to match the delay plus the sweep, not driven by the tween or the audio,
    // so the buttons return on this schedule.
    yield return new WaitForSeconds(waitTime);
    SoundDidComplete();
  }

  private void SoundDidComplete() {
    showButtons();
    _PlayHeadImage.gameObject.SetActive(false);
  }
  #endregion

  protected override void WillTransitionOut() {
    base.WillTransitionOut();
    _playheadSequence = null;
  }


}
