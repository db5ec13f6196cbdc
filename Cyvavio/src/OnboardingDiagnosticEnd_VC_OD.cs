/*
 * Plays a timed fill animation on two sliders once the view has transitioned in, then offers a
 * button that segues onward. OnEnable hides the button and both labels; DidTransitionIn zeroes
 * both sliders and starts fillOtaBars. That coroutine fills the Groundshock slider completely,
 * waits a second, posts an emotion event and shows that slider's label, then does the same for the
 * Skull slider. Only after both have finished is the primary button shown and hooked to the
 * "Primary" segue.
 */
using UnityEngine;
using System.Collections;
using Cyvavio.UI;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;

public class OnboardingDiagnosticEnd_VC_OD : ViewController {
  [SerializeField] OverdriveButton _PrimaryButton;
  [SerializeField] Slider GroundshockProgressbar;
  [SerializeField] Slider SkullProgressbar;
  public GameObject GroundshockProgressbarText;
  public GameObject SkullProgressbarText;

  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    GroundshockProgressbar.value = 0;
    SkullProgressbar.value = 0;
    StartCoroutine(fillOtaBars());
    return;
  }

  protected override void OnEnable() {
    base.OnEnable();
    _PrimaryButton.gameObject.SetActive(false);
    GroundshockProgressbarText.SetActive(false);
    SkullProgressbarText.SetActive(false);
    return;
  }

  IEnumerator fillGroundshockBar() {
    while (GroundshockProgressbar.value < 1f) {
      // Each step moves the value by 0.1 and then waits a second, so a bar going from 0 takes ten
      // steps, about ten seconds. MoveTowards never goes past 1, so the last step lands exactly on
      // 1 and ends the loop.
      GroundshockProgressbar.value = Mathf.MoveTowards(GroundshockProgressbar.value, 1f, 0.1f);
      yield return new WaitForSeconds(1f);
      continue;
    }
    yield break;
  }

  IEnumerator fillSkullBar() {
    while (SkullProgressbar.value < 1f) {
      SkullProgressbar.value = Mathf.MoveTowards(SkullProgressbar.value, 1f, 0.1f);
      yield return new WaitForSeconds(1f);
      continue;
    }
    yield break;
  }

  IEnumerator fillOtaBars() {
    // Yielding the nested coroutine makes this one wait until it finishes, so the two bars fill
    // one after the other instead of at the same time.
    yield return StartCoroutine(fillGroundshockBar());
    yield return new WaitForSeconds(1f);
    ApplicationServices.EmotionService.PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingGarageCarPersonality02, false, null, null);
    GroundshockProgressbarText.SetActive(true);
    yield return StartCoroutine(fillSkullBar());
    yield return new WaitForSeconds(1f);
    ApplicationServices.EmotionService.PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingGarageCarPersonality04,false, null, null);
    SkullProgressbarText.SetActive(true);
    _PrimaryButton.gameObject.SetActive(true);
    _PrimaryButton.onClick.AddListener(() => {
      PerformSegueWithIdentifier("Primary");
    });
    yield break;
  }

  void ViewWasPushed() {
    return;
  }

  void ViewPop() {
    PerformSegueWithIdentifier("Exit_Home_Pop");
    return;
  }

  void ViewPush() {
    PerformSegueWithIdentifier("Exit_Home_Pop");
    return;
  }

  void ViewPushTarget() {
    return;
  }
}
