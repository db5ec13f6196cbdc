using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Cyvavio.Core.UI.Navigation;
using DG.Tweening;

/// <summary>
/// This is a paged tutorial. Next and Prev slide pages by one canvas width, and Continue or Close
/// dismisses it. At least one slide is required, since InitView indexes slide 0.
/// </summary>
public class sb_SlideController : ViewController {

    private bool wasNavBarHidden;

    // show close after initial tutorial complete vs always allow user to close
    private enum CloseButtonType {HIDE_AFTER_FIRST, ALWAYS_SHOW, ALWAYS_HIDE};

    [SerializeField]
    private float AnimationDuration = .75f;

    // animation direction for the slides
    [SerializeField]
    private int AnimationDirectionRight = 1;
    [SerializeField]
    private int AnimationDirectionLeft = -1;
    // button to close the view
    [SerializeField]
    private Cyvavio.UI.OverdriveButton _CloseButton = null;

    // control when onscreen close button shows
    [SerializeField]
    private CloseButtonType showCloseButton = CloseButtonType.HIDE_AFTER_FIRST;

    // the slides to show in order
    [SerializeField]
    private List<GameObject> _SlideList;

    // container for managing slide animations
    [SerializeField]
    private GameObject _SlideContainer;

    [SerializeField]
    private Cyvavio.UI.OverdriveButton _NextButton = null;

    [SerializeField]
    private Cyvavio.UI.OverdriveButton _PrevButton = null;

    [SerializeField]
    private Cyvavio.UI.OverdriveButton _ContinueButton = null;

    public System.Action CloseModal = null;

    private List<bool> _SlideHasBeenSeenList;
    private int _CurrentSlideIndex;
    private GameObject _CurrentSlide;
    private List<float> _XTargets;
    private float _CanvasWidth;
    private Sequence _SlideSequence;
    private Coroutine _ButtonCoroutine;
    [SerializeField]
    private float ButtonAppearanceDelay;

    /// <summary>
    /// The canvas width is read here, so the slide container must already be laid out when Start
    /// runs.
    /// </summary>
    void Start() {
        InitView ();
    }

    // close view and return to previous view
    public void CloseView(){
        // CloseView assumes InitView has run. Before that, _SlideSequence is null.
        _SlideSequence.Kill ();
        _SlideSequence = null;
        if (_ButtonCoroutine != null) {
            StopCoroutine (_ButtonCoroutine);
            _ButtonCoroutine = null;
        }
        if (NavigationController != null) {
			NavigationController.DismissModal();
        }
        if (CloseModal != null) {
            CloseModal ();
        }
    }

    private void InitView() {
        _CanvasWidth = _SlideContainer.GetComponent<RectTransform> ().rect.width;

        _NextButton.onClick.AddListener(() => NextTapped());
        _PrevButton.onClick.AddListener(() => PrevTapped());
        _ContinueButton.onClick.AddListener(() => CloseView());
        _CloseButton.onClick.AddListener(() => CloseView());

        // initialize to off
        for (int i = 0; i < _SlideList.Count; i++) {
            _SlideList [i].SetActive (false);
        }
        _CurrentSlideIndex = 0;
        _CurrentSlide = _SlideList [_CurrentSlideIndex];

        // show initial slide
        _CurrentSlide.SetActive (true);

        // initially none have been seen
        _SlideHasBeenSeenList = new List<bool> ();
        _SlideList.ForEach( x=>_SlideHasBeenSeenList.Add(false));

        // nav buttons initial state
        _PrevButton.gameObject.SetActive(false);
        _ContinueButton.gameObject.SetActive(false);
        _ContinueButton.interactable = false;
        if (_SlideList.Count > 1) {
            DisplayButton (_NextButton);
        } else {
            _NextButton.gameObject.SetActive(false);
            DisplayButton (_ContinueButton);
        }
        // The first slide is marked seen after DisplayButton runs, so its Next button still waits
        // ButtonAppearanceDelay when the delay is non-zero.
        _SlideHasBeenSeenList [_CurrentSlideIndex] = true;

        // init close button 
        _CloseButton.gameObject.SetActive (showCloseButton != CloseButtonType.ALWAYS_HIDE);

        // init tweening sequence
        _SlideSequence = DOTween.Sequence ();

    }

    // user pressed Next button, advance highlight
    private void NextTapped(){

        // There is no bounds check. The Next and Prev buttons are hidden at the ends, and that is
        // what keeps the index in range.
        _CurrentSlideIndex++;
   
        AnimateSlides (AnimationDirectionLeft);
        updateNavButtons ();

    }

    // user pressed Prev button, advance same slide as NextTapped roll back
    private void PrevTapped(){

        _CurrentSlideIndex--;

        AnimateSlides (AnimationDirectionRight);

        // Only Prev stops a pending delay coroutine. On Next, a new DisplayButton overwrites
        // _ButtonCoroutine, and the old coroutine keeps running.
        if (_ButtonCoroutine != null) {
            StopCoroutine (_ButtonCoroutine);
            _ButtonCoroutine = null;
        }
        updateNavButtons ();

    }

    // update visibility of nav buttons
    private void updateNavButtons(){
            
        _PrevButton.gameObject.SetActive (true);
        _ContinueButton.gameObject.SetActive(false);
        _ContinueButton.interactable = false;

        // check for close button visibility
        if (showCloseButton == CloseButtonType.HIDE_AFTER_FIRST) {
            _CloseButton.gameObject.SetActive (false);
        }

        // if we've reached the last slide we're done
        if (_CurrentSlideIndex + 1 >= _SlideList.Count) {
            _NextButton.interactable = false;
            _NextButton.gameObject.SetActive (false);
            DisplayButton (_ContinueButton);
        }

        // handle middle of slide list
        if (_CurrentSlideIndex > 0 && (_CurrentSlideIndex + 1 < _SlideList.Count) ) {
            DisplayButton (_NextButton);
        }

        // in the tutorial you can not go back but want to let people to be able to close the tutorial
        // we add a  closeabel window
        if (_CurrentSlideIndex - 1 < 0) {
            DisplayButton (_NextButton);
            _PrevButton.gameObject.SetActive(false);
            _CloseButton.gameObject.SetActive (true);
        }

        if (showCloseButton == CloseButtonType.ALWAYS_HIDE) {
            _CloseButton.gameObject.SetActive (false);
        }

        // update that slide count has been seen
        _SlideHasBeenSeenList [_CurrentSlideIndex] = true;
    }

    // animates slides past and to come into display
    private void AnimateSlides(int dir){

        // A running slide is completed at once, so fast taps do not leave two slides half off
        // screen.
        if (_SlideSequence.IsPlaying ()) {
            _SlideSequence.Complete ();
        }

        if (_SlideList [_CurrentSlideIndex] == null) {
            return;
        }
        GameObject newSlide = _SlideList [_CurrentSlideIndex];
        newSlide.SetActive (true);

        // dir of -1 (Next) sends the current slide to -width and brings the new one in from
        // +width. Prev mirrors this.
        float xTargetDest = _CanvasWidth*dir;
		float xTargetOrigin = xTargetDest * -1;
		// Appended tweens run one after another. The old slide leaves fully before the new one
		// enters, so a move takes twice AnimationDuration.
		_SlideSequence = DOTween.Sequence ();
		_SlideSequence.Append (newSlide.transform.DOLocalMoveX (xTargetOrigin, 0f, false));
		_SlideSequence.Append (_CurrentSlide.transform.DOLocalMoveX(xTargetDest, AnimationDuration, false).SetEase(Ease.OutCubic));
		_SlideSequence.Append (newSlide.transform.DOLocalMoveX(0, AnimationDuration, false).SetEase(Ease.OutCubic));
        _SlideSequence.Play();

        // The outgoing slide stays active, parked off screen.
        _CurrentSlide = newSlide;
    }

    private void DisplayButton(Cyvavio.UI.OverdriveButton button){
        button.gameObject.SetActive (true);
        // A slide already seen, or a zero delay, enables the button at once. Otherwise the button
        // is shown but not clickable until the delay passes.
        if (ButtonAppearanceDelay == 0 || _SlideHasBeenSeenList [_CurrentSlideIndex]) {
            button.interactable = true;
        }else{
            // disable button... set to interactible in coroutine
            button.interactable = false;
            _ButtonCoroutine = StartCoroutine (DelayButtonAppearance (button));
        }
    }

    private IEnumerator DelayButtonAppearance(Cyvavio.UI.OverdriveButton button){

        yield return new WaitForSeconds (ButtonAppearanceDelay);

        button.interactable = true;

    }
}
