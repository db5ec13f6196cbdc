/*
 * Runs a timed, three-phase truck training on the gamepad, and each phase opens with a popup that
 * pauses the game. The first popup appears after an initial delay. Closing it starts a timer into
 * phase 2, a full rage meter in phase 2 leads to phase 3, and the rage mode item ending in phase 3
 * marks training complete and shows a quit-or-continue modal. A call-to-action animation is
 * re-parented onto the control the current phase targets. A pause that is neither user-requested
 * nor none takes a visible popup down and re-presents it on resume. Continuing after completion
 * starts a timer that brings the completion modal back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using static Cyvavio.ApplicationServices;
using ApplicationServices = Cyvavio.ApplicationServices;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.Utilities;

public class sb_TruckPracticeGamepadView : sb_BaseGamepad_View {

  [SerializeField] private GameObject _Phase1Prefab;
  [SerializeField] private GameObject _Phase2Prefab;
  [SerializeField] private GameObject _Phase3Prefab;
  [SerializeField] private GameObject _TrainingCompletePrefab;
  [SerializeField] private GameObject _CTAPrefab;

  /// <summary>
  /// The delays are in whole seconds, passed to WaitForSeconds. With the defaults, the first popup
  /// appears 30 s after SetupUI, and the phase 2 popup appears 20 s after the first popup closes.
  /// </summary>
  [SerializeField] private int _Phase1Delay = 30;
  [SerializeField] private int _Phase2Delay = 20;
  [SerializeField] private int _Phase3Delay = 1;
  [SerializeField] private int _PhasesCompleteDelay = 1;
  /// <summary>
  /// This is the freeplay length after the player picks continue, before the completion modal
  /// returns.
  /// </summary>
  [SerializeField] private int _TimeoutDelay = 90;

  private enum TruckOnboardingPhase {
    Phase1,
    Phase2,
    Phase3,
    Complete
  }
  /// <summary>
  /// This starts at Phase1, the enum's default value. ShowTruckNUX and ConfigureCTA both branch on
  /// it.
  /// </summary>
  private TruckOnboardingPhase _CurrentTruckOnboardingPhase;

  private Animator _CTAAnimator;
  private GameObject _CTAObject;
  /// <summary>
  /// This handle lets a pending freeplay timer be cancelled when the completion modal is shown
  /// another way.
  /// </summary>
  private Coroutine _TimeoutCoroutine;

  /// <summary>
  /// This is true while any training or completion popup is up. Pause and game-end handling only
  /// act when it is set.
  /// </summary>
  private bool _IsTrainingOverlayVisible;
  /// <summary>
  /// This is set when a pause takes a popup down, and consumed on the next resume to re-present it.
  /// </summary>
  private bool _ShouldShowTrainingOverlay;
  /// <summary>
  /// This is a one-shot latch, so a full rage meter advances phase 2 only once.
  /// </summary>
  private bool _HasHitFullRageMeterInPhase2;

  /// <summary>
  /// This stops the completion modal from being presented twice. It is cleared by quit, continue
  /// and a pause that takes the modal down.
  /// </summary>
  private bool _ShownTrainingCompleteModal;

  protected override void SetupUI() {
    base.SetupUI();

    _TopBay.AddAction(AttackBayAction);
    _BottomBay.AddAction(SupportBayAction);

    // The coroutine runs only up to its first yield here, so the CTA instance created below exists
    // before ShowTruckNUX touches it.
    StartCoroutine(InitialDisplayDelay());

    _CTAObject = (GameObject)Instantiate(_CTAPrefab);
    _CTAAnimator = _CTAObject.GetComponent<Animator>();
  }

  protected override void SetupScoreDisplay() {
    base.SetupScoreDisplay();

    GameObject scoreModuleObj = PrefabLoader.Instance.InstantiatePrefab("TruckPracticeScoreModule");

    TruckPracticeScoreButtonDisplay truckScore = scoreModuleObj.GetComponent<TruckPracticeScoreButtonDisplay>();
    truckScore.UpdateModeTitle(Localization.Get("gameMode.truckPractice.name"));
    _CurrentScoreDisplay = truckScore;

    // The module is parented without keeping world position, then stretched to fill the container
    // with full anchors and a zero sizeDelta.
    if (scoreModuleObj != null) {
      RectTransform scoreModuleRT = scoreModuleObj.GetComponent<RectTransform>();

      scoreModuleObj.transform.SetParent(_ScoreDisplayContainer.transform, 
                                         worldPositionStays:false);
      scoreModuleRT.anchorMin = Vector2.zero;
      scoreModuleRT.anchorMax = Vector2.one;
      scoreModuleRT.sizeDelta = Vector2.zero;
    }
  }

  #region Phase 1 - "Lifting and Dumping"

  /// <summary>
  /// Runs when the first popup closes. It starts the timer toward phase 2, points the CTA at a bay
  /// button and resumes the game that ShowTruckNUX paused.
  /// </summary>
  private void OnPhase1SlidesClosed(sb_TruckPracticeFTUEView vc) {
    DAS.Debug("TruckPracticeGamepadVC_OD", "1st set of Training Slides Closed");
    // The handler unsubscribes itself, so this view cannot raise it a second time.
    vc.OnCloseEvent -= this.OnPhase1SlidesClosed;
    _IsTrainingOverlayVisible = false;
    OnPhase1Trigger();
    ConfigureCTA();
    _LocalGamepad.SendResume();
  }

  private void OnPhase1Trigger() {
    StartCoroutine(Phase1TriggerDelay());
  }

  /// <summary>
  /// Waits _Phase2Delay seconds (20 by default), then moves to phase 2, which presents the second
  /// popup.
  /// </summary>
  private IEnumerator Phase1TriggerDelay() {
    yield return new WaitForSeconds(_Phase2Delay);
    Phase1Complete();
  }

  private void Phase1Complete() {
    SetOnboardingPhase(TruckOnboardingPhase.Phase2);
  }

  #endregion

  #region Phase 2

  /// <summary>
  /// Phase 2 has no timer of its own. After this popup closes, progress waits for the rage meter to
  /// fill in ReceiveRageMeterUpdate.
  /// </summary>
  private void OnPhase2SlidesClosed(sb_TruckPracticeFTUEView vc) {
    DAS.Debug("TruckPracticeGamepadVC_OD", "2nd set of Training Slides Closed");
    vc.OnCloseEvent -= this.OnPhase2SlidesClosed;
    _IsTrainingOverlayVisible = false;
    ConfigureCTA();
    SceneDirector.Instance.Context.Lobby.LocalPlayer.Gamepad.SendResume();
  }

  private void OnPhase2Trigger() {
    StartCoroutine(OnPhase2TriggerDelay());
  }

  private IEnumerator OnPhase2TriggerDelay() {
    yield return new WaitForSeconds(_Phase3Delay);
    Phase2Complete();
  }

  private void Phase2Complete() {
    SetOnboardingPhase(TruckOnboardingPhase.Phase3);
    // Re-enabled only after the phase 3 popup has been presented, having been disabled while the
    // meter was full.
    _VehicleView.RageModeButton.interactable = true;
  }

  #endregion

  #region Phase 3

  /// <summary>
  /// Points the CTA at the rage mode button. Phase 3 ends in ReceiveRageModeItemControlUpdate.
  /// </summary>
  private void OnPhase3SlidesClosed(sb_TruckPracticeFTUEView vc) {
    DAS.Debug("TruckPracticeGamepadVC_OD", "3rd set of Training Slides Closed");
    vc.OnCloseEvent -= this.OnPhase3SlidesClosed;
    _IsTrainingOverlayVisible = false;
    ConfigureCTA();
    SceneDirector.Instance.Context.Lobby.LocalPlayer.Gamepad.SendResume();
  }

  private void OnPhase3Trigger() {
    StartCoroutine(Phase3TriggerDelay());
    // The CTA animation returns to idle while the completion delay runs.
    _CTAAnimator.SetTrigger("Idle");
  }

  private IEnumerator Phase3TriggerDelay() {
    yield return new WaitForSeconds(_PhasesCompleteDelay);
    Phase3Complete();
  }

  private void Phase3Complete() {
    // Completion is recorded in the profile before the modal appears, so it is recorded even if
    // the player then quits.
    ApplicationServices.ProfileService.AddTrainingModuleAsCompleted(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE);
    // Set directly so that any later ShowTruckNUX call, such as after a pause, goes to the
    // completion modal.
    _CurrentTruckOnboardingPhase = TruckOnboardingPhase.Complete;
    ShowTrainingCompleteOverlay();
  }

  #endregion

  private IEnumerator InitialDisplayDelay() {
    DAS.Debug("TruckPracticeGamepadVC_OD", "Initial overlay coroutine triggered");
    yield return new WaitForSeconds(_Phase1Delay);
    ShowTruckNUX();
  }

  /// <summary>
  /// The overlay flag is set and the game is paused while a popup is up; the matching slides-closed
  /// handler resumes it. Once training is complete, the completion modal is shown instead.
  /// </summary>
  private void ShowTruckNUX() {
    // Each phase presents its own modal by name and subscribes that phase's close handler, which
    // removes itself when raised.
    sb_TruckPracticeFTUEView ftueView;
    switch (_CurrentTruckOnboardingPhase) {
      case TruckOnboardingPhase.Phase1:
        DAS.Debug("TruckPracticeGamepadVC_OD.ShowTruckNUX", "Presenting 1st Truck Training Modal");
        ftueView = NavigationController.PresentModal("truckpractice1_modal") as sb_TruckPracticeFTUEView;
        ftueView.OnCloseEvent += OnPhase1SlidesClosed;
        break;
      case TruckOnboardingPhase.Phase2:
        DAS.Debug("TruckPracticeGamepadVC_OD.ShowTruckNUX", "Presenting 2nd Truck Training Modal");
        ftueView = NavigationController.PresentModal("truckpractice2_modal") as sb_TruckPracticeFTUEView;
        ftueView.OnCloseEvent += OnPhase2SlidesClosed;
        break;
      case TruckOnboardingPhase.Phase3:
        DAS.Debug("TruckPracticeGamepadVC_OD.ShowTruckNUX", "Presenting 3rd Truck Training Modal");
        ftueView = NavigationController.PresentModal("truckpractice3_modal") as sb_TruckPracticeFTUEView;
        ftueView.OnCloseEvent += OnPhase3SlidesClosed;
        break;
      case TruckOnboardingPhase.Complete:
        ShowTrainingCompleteOverlay();
        return;
    }

    _IsTrainingOverlayVisible = true;

    // The CTA is hidden while a popup covers the screen. ConfigureCTA shows it again and retargets
    // it once the popup closes.
    _CTAAnimator.SetTrigger("Idle");
    _CTAObject.SetActive(false);
    _LocalGamepad.SendPause();
  }

  private void SetOnboardingPhase(TruckOnboardingPhase phase) {
    DAS.Debug("TruckPracticeGamepadVC_OD.SetOnboardingPhase", "Setting OnboardingPhase to " + phase);
    _CurrentTruckOnboardingPhase = phase;

    ShowTruckNUX();
  }

  private void ConfigureCTA() {
    DAS.Debug("TruckPracticeGamepadVC_OD.ConfigureCTA", "Setting Up Call To Action Animation");

    // This stays null in the Complete phase, so the CTA is activated but left where it was.
    Transform parentTransform = null;
    _CTAObject.SetActive(true);

    switch (_CurrentTruckOnboardingPhase) {
      case TruckOnboardingPhase.Phase1:
        var vehicle = SceneDirector.Instance.Context.Lobby.LocalPlayer.Vehicle;

        // The Freewheel model points at the bottom bay button, and every other model at the top
        // bay button.
        if (vehicle.ModelId == Cyvavio.Models.VehiclePool.MODEL_ID_FREEWHEEL) {
          parentTransform = _VehicleView.BottomBayButton.transform;
        }
        else {
          parentTransform = _VehicleView.TopBayButton.transform;
        }

        _CTAAnimator.SetTrigger("Left");
        break;
      case TruckOnboardingPhase.Phase2:
        parentTransform = _VehicleView.ThrottleControl.transform;
        _CTAAnimator.SetTrigger("Right");
        break;
      case TruckOnboardingPhase.Phase3:
        parentTransform = _VehicleView.RageModeButton.transform;
        _CTAAnimator.SetTrigger("Top");
        break;
    }

    if (parentTransform != null) {
      // The CTA is reparented without keeping world position, matched to the target's scale and
      // stretched to fill the target's rect.
      _CTAObject.transform.SetParent(parentTransform, false);
      var ctaRT = _CTAObject.GetComponent<RectTransform>();
      ctaRT.localScale = parentTransform.localScale;
      ctaRT.anchorMin = Vector2.zero;
      ctaRT.anchorMax = Vector2.one;
      ctaRT.sizeDelta = Vector2.zero;
    }
  }

  #region Event Handling

  protected override void ReceiveRageMeterUpdate() {
    // This branch is taken once: the first time the meter reaches 1 or more during phase 2. Later
    // updates, and updates in other phases, go straight to the base handler.
    if (_LocalGamepad.RageModeBSMeterValue >= 1f && _CurrentTruckOnboardingPhase == TruckOnboardingPhase.Phase2 && !_HasHitFullRageMeterInPhase2) {
      _HasHitFullRageMeterInPhase2 = true;
      _CTAObject.SetActive(false);
      _CTAAnimator.SetTrigger("Idle");

      base.ReceiveRageMeterUpdate();

      DAS.Debug("TruckPracticeGamepadVC_OD", "Triggering Phase2 Modal because Rage Mode is Enabled");

      // The rage mode button stays disabled for the _Phase3Delay wait (1 s by default), until
      // Phase2Complete enables it.
      _VehicleView.RageModeButton.interactable = false;

      OnPhase2Trigger();
    }
    else {
      base.ReceiveRageMeterUpdate();
    }
  }

  protected override void ReceiveRageModeItemControlUpdate() {
    base.ReceiveRageModeItemControlUpdate();
    // In phase 3, RageModeItemHasBeenStartedOrStopped reading false after the base update starts
    // the countdown to completion.
    if (_LocalGamepad.RageModeItemHasBeenStartedOrStopped == false 
      && _CurrentTruckOnboardingPhase == TruckOnboardingPhase.Phase3) {
      DAS.Debug("TruckPracticeGamepadVC_OD", "Triggering Phase3 Modal because Rage Mode is Complete");
      OnPhase3Trigger();
    }
  }

  protected override void PauseHandler() {
    // Only pause states other than user-requested and none take an open popup down. It reappears
    // on the next resume through _ShouldShowTrainingOverlay.
    if (_LocalGamepad.PauseData.pauseState != GamePauseState.GamePauseStateUserRequested
      && _LocalGamepad.PauseData.pauseState != GamePauseState.GamePauseStateNone 
      && _IsTrainingOverlayVisible) {
      NavigationController.DismissModal();
      _IsTrainingOverlayVisible = false;
      // Clearing this lets the completion modal be presented again after resume when training is
      // already complete.
      _ShownTrainingCompleteModal = false;
      _ShouldShowTrainingOverlay = true;
    }
    base.PauseHandler();
  }

  protected override void ReceiveGameEndEvent() {
    // On a game end that is neither normal nor none, an open popup is dismissed and, unlike after
    // a pause, not scheduled to reappear.
    if (_LocalGamepad.GameEndState != GameEndState.GameEndStateNormal 
      && _LocalGamepad.GameEndState != GameEndState.GameEndStateNone 
      && _IsTrainingOverlayVisible) {
      NavigationController.DismissModal();
      _IsTrainingOverlayVisible = false;
    }
    base.ReceiveGameEndEvent();
  }

  protected override void ReceiveGameResumeEvent() {
    base.ReceiveGameResumeEvent();
    // The flag is cleared before ShowTruckNUX, so the popup is re-presented once. ShowTruckNUX
    // pauses the game again under it.
    if (_ShouldShowTrainingOverlay) {
      _ShouldShowTrainingOverlay = false;
      ShowTruckNUX();
    } 
  }

  #endregion

  #region End of Training Modal

  private void ShowTrainingCompleteOverlay() {
    DAS.Debug("TruckPracticeGamepadVC_OD", "Displaying Training Complete Modal");

    // The phase 3 completion, the freeplay timer and a resume after a pause can all reach here,
    // and this guard keeps them from stacking modals.
    if (_ShownTrainingCompleteModal) {
      return;
    }

    _ShownTrainingCompleteModal = true;

    sb_TruckPracticeCompleteModal completeModal = NavigationController.PresentModal("truckpractice_complete") as sb_TruckPracticeCompleteModal;

    // Removing the handlers before adding them keeps each one attached at most once, even if the
    // returned instance already holds them.
    completeModal.OnQuitEvent -= OnTrainingQuitRequested;
    completeModal.OnContinueEvent -= OnTrainingContinueRequested;

    completeModal.OnQuitEvent += OnTrainingQuitRequested;
    completeModal.OnContinueEvent += OnTrainingContinueRequested;

    _LocalGamepad.SendPause();

    _IsTrainingOverlayVisible = true;

    GameAudioClient.PostUIEvent(GenericEvent.Play__Mus__Overdrive_Onboarding_Complete);

    // Cancels any running freeplay timer, so the countdown restarts only when the player next
    // picks continue.
    if (_TimeoutCoroutine != null) {
      StopCoroutine(_TimeoutCoroutine);
      _TimeoutCoroutine = null;
    }
  }

  private void OnTrainingQuitRequested(sb_TruckPracticeCompleteModal vc) {
    DAS.Debug("TruckPracticeGamepadVC_OD", "Player Selected Quit from Training Complete Modal");

    vc.OnQuitEvent -= OnTrainingQuitRequested;
    vc.OnContinueEvent -= OnTrainingContinueRequested;

    // Both flags are set before SendQuit, and the pause view is hidden while the quit proceeds.
    _RequestedQuit = true;
    PauseView.gameObject.SetActive(false);
    _LocalGamepad.SendQuit();
    _ShownTrainingCompleteModal = false;
  }

  private void OnTrainingContinueRequested(sb_TruckPracticeCompleteModal vc) {
    DAS.Debug("TruckPracticeGamepadVC_OD", "Player Selected Continue from Training Complete Modal");

    vc.OnQuitEvent -= OnTrainingQuitRequested;
    vc.OnContinueEvent -= OnTrainingContinueRequested;

    _LocalGamepad.SendResume();
    _IsTrainingOverlayVisible = false;
    _ShownTrainingCompleteModal = false;

    // With the default _TimeoutDelay of 90, the completion modal returns 90 s after each continue
    // until the player quits.
    _TimeoutCoroutine = StartCoroutine(FreeplayTimeoutCoroutine());
  }

  #endregion

  private IEnumerator FreeplayTimeoutCoroutine() {
    DAS.Debug("TruckPracticeGamepadVC_OD", "Starting End of Training Freeplay Coroutine");
    yield return new WaitForSeconds(_TimeoutDelay);
    ShowTrainingCompleteOverlay();
  }

  protected override void ViewPop() {
    // A training match pops the gamepad core navigation back to "playmode" instead of using the
    // base pop.
    if (ApplicationServices.GameConfig.Match.IsTraining) {
      GamepadCoreVC.NavigationController.Pop("playmode");
    }
    else {
      base.ViewPop();
    }
  }
}
