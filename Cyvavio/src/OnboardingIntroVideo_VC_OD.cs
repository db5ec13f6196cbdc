using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Cyvavio.UI;

/// <summary>
/// Plays the intro movie once the view is shown, then pushes the start screen.
/// </summary>
public class OnboardingIntroVideo_VC_OD : Cyvavio.Core.UI.Navigation.ViewController {
  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    StartCoroutine(PlayIntroVideo("cyvavioLoading.mp4"));
  }

  IEnumerator PlayIntroVideo(string fileName) {
    // Wait a frame to avoid a race between renderSettings and the startup of the full screen movie,
    // which results in half-screen output of the intro.
    yield return new WaitForEndOfFrame();
    // This call blocks until the movie ends or the player taps, so the segue below runs only
    // afterwards.
    Handheld.PlayFullScreenMovie(fileName, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
    AdvanceToNextView();
  }

  void AdvanceToNextView() {
    PerformSegueWithIdentifier("StartScreen_Push");
  }
}
