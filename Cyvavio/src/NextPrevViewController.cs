using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using DG.Tweening;

/// <summary>
/// Slide carousel. It moves one slide a container width at a time and holds back the next and
/// continue buttons on slides not seen yet.
/// </summary>
public class NextPrevViewController : ViewController {

  private enum CloseButtonType { HIDE_AFTER_FIRST = 0, ALWAYS_SHOW = 1, ALWAYS_HIDE = 2};
  [SerializeField] private float AnimationDuration = 0.75f;
  /// <summary>
  /// A direction multiplies the container width. Moving to the next slide moves the current one
  /// left, that is -1 times the width.
  /// </summary>
  [SerializeField] private int AnimationDirectionRight = 1;
  [SerializeField] private int AnimationDirectionLeft = -1;

  [SerializeField] private OverdriveButton _CloseButton;
  [SerializeField] private CloseButtonType showCloseButton;
  [SerializeField] private List<GameObject> _SlideList;
  [SerializeField] private GameObject _SlideContainer;
  [SerializeField] private OverdriveButton _NextButton;
  [SerializeField] private OverdriveButton _PrevButton;
  [SerializeField] private OverdriveButton _ContinueButton;
  // contains bool values for if each slide has become active during the session
  // so we can start button cooldowns immediatly if the slide has already been active
  private List<bool> _SlideHasBeenSeenList;

  private bool wasNavBarHidden;


  // visible index of slides
  private int _CurrentSlideIndex;

  // current visible slide
  private GameObject _CurrentSlide;

  // locations to animate slides towards?
  private List<float> _XTargets;

  // how wide is the canvas?
  private float _CanvasWidth;

  // controls the slides we animate
  private DG.Tweening.Sequence _SlideSequence;

  // used to delay next / prev button appearance
  private Coroutine _ButtonCoroutine;

  // wait for __ seconds before displying a button switch
  [SerializeField] float ButtonAppearanceDelay;



  void Start() {
    InitView();
  }

  public void CloseView() {
    // Kills the tween without completing it and stops any pending button delay before the object
    // is destroyed.
    _SlideSequence.Kill(false);
    _SlideSequence = null;

    if( _ButtonCoroutine != null) {
      StopCoroutine(_ButtonCoroutine);
      _ButtonCoroutine = null;
    }
    DismissViewController();
    Destroy(gameObject);
  }


  void InitView() {

    // the slide container width is the distance slides move
    _CanvasWidth = _SlideContainer.GetComponent<RectTransform>().rect.width;

    _NextButton.onClick.AddListener(() => { this.NextTapped(); });
    _PrevButton.onClick.AddListener(() => { this.PrevTapped(); });

    _ContinueButton.onClick.AddListener(() => { this.CloseView(); });
    _CloseButton.onClick.AddListener(() => { this.CloseView(); });


    // turn off all slides
    for (int i = 0; i < _SlideList.Count; i++) {
      // Every slide starts inactive. AnimateSlides switches each one on when it moves into view.
      _SlideList[i].SetActive(false);
    }

    // show the first slide
    _CurrentSlideIndex = 0;
    // Assumes at least one slide. An empty list throws here.
    _CurrentSlide = _SlideList[_CurrentSlideIndex];
    _CurrentSlide.SetActive(true);

    // initialize the SlideHasBeenSeenList
    _SlideHasBeenSeenList = new List<bool>();
    // One flag per slide, so that indexes match _SlideList.
    _SlideList.ForEach(x => { _SlideHasBeenSeenList.Add(false); });

    // set the initial button states
    _PrevButton.gameObject.SetActive(false);
    // Runs before slide 0 is marked as seen, so the delay applies to the first slide as well.
    if (_SlideList.Count > 1) {
      DisplayButton(_NextButton);
    }
    else {
      _NextButton.gameObject.SetActive(false);
    }
    _SlideHasBeenSeenList[_CurrentSlideIndex] = true;

    _ContinueButton.gameObject.SetActive(false);
    _ContinueButton.interactable = false;
    if (_SlideList.Count <= 1) {
      DisplayButton(_ContinueButton);
    }
    _CloseButton.gameObject.SetActive(showCloseButton != CloseButtonType.ALWAYS_HIDE);


    _SlideSequence = DG.Tweening.DOTween.Sequence();
  }

  void NextTapped() { 
    // The index changes before the animation and button update, since both read the new index.
    _CurrentSlideIndex++;
    AnimateSlides(AnimationDirectionLeft);
    updateNavButtons();
  }

  /// <summary>
  /// Any pending delay is stopped so that it cannot enable a button on the wrong slide.
  /// </summary>
  void PrevTapped() {
    _CurrentSlideIndex--;
    AnimateSlides(AnimationDirectionRight);


    // if a button coroutine is happening, kill it
    if( _ButtonCoroutine != null) {
      StopCoroutine(_ButtonCoroutine);
      _ButtonCoroutine = null;
    }
    
    updateNavButtons();
  }

  void updateNavButtons() {
    _PrevButton.gameObject.SetActive(true);
    _ContinueButton.gameObject.SetActive(false);
    _ContinueButton.interactable = false;

    if (showCloseButton == CloseButtonType.HIDE_AFTER_FIRST) {
      _CloseButton.gameObject.SetActive(false);
    }

    // last item in the list
    if ( _CurrentSlideIndex + 1 >= _SlideList.Count) {
      _NextButton.interactable = false;
      _NextButton.gameObject.SetActive(false);
      DisplayButton(_ContinueButton);
    }

    // elsewhere
    if (_CurrentSlideIndex > 0 && _CurrentSlideIndex + 1 < _SlideList.Count) {
      DisplayButton(_NextButton);
    }
    
    // first item in the list
    if (_CurrentSlideIndex - 1 < 0) {
      DisplayButton(_NextButton);
      _PrevButton.gameObject.SetActive(false);
      _CloseButton.gameObject.SetActive(true);
    }

    if (showCloseButton == CloseButtonType.ALWAYS_HIDE) {
      _CloseButton.gameObject.SetActive(false);
    }

    // Marked after the buttons are set, so the first visit to a slide still gets the delay.
    _SlideHasBeenSeenList[_CurrentSlideIndex] = true;
  }

  void AnimateSlides(int dir) {

    // if previous animation still playing, just wrap it up instead of queueing
    if (_SlideSequence.IsPlaying()) {
      // Completing snaps every queued tween to its end before new ones are added, so slides never
      // end up part way.
      _SlideSequence.Complete();
    }

    // nothing to animate to if the slide is missing
    if(_SlideList[_CurrentSlideIndex] == null) {
      return;
    }

    GameObject slideToCenter = _SlideList[_CurrentSlideIndex];
    slideToCenter.SetActive(true);

    // Example: with a width of 1080 and dir -1, the old slide goes to -1080 and the new slide
    // starts at 1080.
    float xTarget_Current = _CanvasWidth * dir;
    float xTarget_ToCenter = xTarget_Current * -1f;

    // A zero-length step places the incoming slide off screen at once. The old slide then leaves
    // and the new one comes in, one after the other.
    _SlideSequence = DG.Tweening.DOTween.Sequence();
    _SlideSequence.Append( slideToCenter.transform.DOLocalMoveX(xTarget_ToCenter, 0f));
    _SlideSequence.Append( _CurrentSlide.transform.DOLocalMoveX(xTarget_Current, AnimationDuration).SetEase(Ease.InOutSine));
    _SlideSequence.Append( slideToCenter.transform.DOLocalMoveX(0f, AnimationDuration).SetEase(Ease.InOutSine));

    _SlideSequence.Play();

    _CurrentSlide = slideToCenter;
  }

  void DisplayButton(OverdriveButton button) {
    button.gameObject.SetActive(true);

    // The delay is skipped when it is zero or the slide was seen before.
    if (ButtonAppearanceDelay == 0 || _SlideHasBeenSeenList[_CurrentSlideIndex] == true) {
      button.interactable = true;
    }
    else {
      button.interactable = false;
      // Only the last coroutine is tracked. Starting a second delay leaves the earlier one running
      // untracked.
      _ButtonCoroutine = StartCoroutine(DelayButtonAppearance(button));
    }
  }

  IEnumerator DelayButtonAppearance(OverdriveButton button) {
    yield return new WaitForSeconds(ButtonAppearanceDelay);
    button.interactable = true;
  }


}
