/*
 * Logs a warning whenever the gamepad raises its cutscene-begin event, while the cutscene-end
 * handler does nothing. EnableCallbacks and DisableCallbacks should be called in pairs, so that
 * each handler is attached once and later removed.
 */
using Cyvavio;
using Cyvavio.DriveEngine;

public class CutsceneDirector {
  private Gamepad gamepad;

  public CutsceneDirector(GamepadInputVC_OD_Dev gamepadVC, Gamepad gamepad) {
    this.gamepad = gamepad;
  }

  public void EnableCallbacks() {
    gamepad.OnCutsceneBeginEvent += Onboarding_TutorialPhaseStart;
    gamepad.OnCutsceneEndEvent += Onboarding_TutorialPhaseEnd;
  }

  public void DisableCallbacks() {
    gamepad.OnCutsceneBeginEvent -= Onboarding_TutorialPhaseStart;
    gamepad.OnCutsceneEndEvent -= Onboarding_TutorialPhaseEnd;
  }

  //must match event signature
  void Onboarding_TutorialPhaseStart(BaseStation.CutsceneEvent tutorialEvent) {
    DAS.Warn("CutsceneDirector.TutorialPhaseStart", "event = " + tutorialEvent.ToString());
  }

  void Onboarding_TutorialPhaseEnd(BaseStation.CutsceneEvent tutorialEvent) {
  }
}
