/*
 * Runs the training menu and the results pop-up. On each transition in, it refreshes the list
 * data, subscribes to cell selection (unsubscribing on transition out), wires the three Continue
 * buttons and calls CheckShowPopUp. CheckShowPopUp reads the static
 * _sTrainingModulesCompletedCache to pick the results panel, the emotion event and whether to hide
 * the navigation bar. Picking a cell builds a GameConfig, configures the lobby and, on success,
 * selects the game type and segues to the game. Closing a pop-up clears the cache.
 */
using Cyvavio.Audio;
using Cyvavio.UI;
using System.Collections;
using System.Collections.Generic;
using Cyvavio.DriveEngine.EmotionService;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.Core.Utilities;


public class TrainingModule_VC : ViewController {

  public const uint _BASICS_ID = 19;
  public const uint _WEAPONS_ID = 4;
  public const uint _SPECIALS_ID = 3;
  public const uint _ENDLESS_ID = 17;

  private const string _GO_TO_GAME_SEGUE = "Push_Game";

  [SerializeField]
  private ListView _TrainingListView;
  [SerializeField]
  private GameObject _ClickHoleObject;

  [SerializeField]
  private GameObject _BasicsResultsGameObj;
  [SerializeField]
  private GameObject _SpecialsResultsGameObj;
  [SerializeField]
  private GameObject _WeaponsResultsGameObj;

  [SerializeField]
  private OverdriveButton _BasicsResultsContinueButton;
  [SerializeField]
  private OverdriveButton _SpecialsResultsContinueButton;
  [SerializeField]
  private OverdriveButton _WeaponsResultsContinueButton;

  /// <summary>
  /// Game definition id compared against the module constants here and by TrainingModuleCell. Null
  /// means no results panel, no glow and no nav-bar hiding.
  /// </summary>
  public static uint? _sTrainingModulesCompletedCache;

  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    // Data binding 
    ((TrainingListDatasource)_TrainingListView.DataSource).UpdateData();
    ((TrainingCellBinding)_TrainingListView.CellBinding).DidSelectItemCell += ReceivedDidSelectTrainingCell;

    _BasicsResultsContinueButton.onClick.AddListener(ClosePopUp);
    _SpecialsResultsContinueButton.onClick.AddListener(ClosePopUp);
    _WeaponsResultsContinueButton.onClick.AddListener(ClosePopUp);

    // The click-hole overlay shows only if it was never seen and onboarding is not past its final
    // rank or mission. The seen flag is set right after it is read, so later entries keep the
    // overlay hidden.
    _ClickHoleObject.SetActive(!Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().HasSeenTraining(ProfileData.TrainingOverlays.ClickHoleTrainingModuleBasics) && !SceneDirector.Instance.OnboardingDirector.IsPastFinalRankOrFinalMission());
    Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().SetHasSeenTraining(ProfileData.TrainingOverlays.ClickHoleTrainingModuleBasics, true);

    // Disable scroll
    _TrainingListView.ScrollRect.enabled = false;

    CheckShowPopUp();
  }

  protected override void WillTransitionOut() {
    base.WillTransitionOut();
    ((TrainingCellBinding)_TrainingListView.CellBinding).DidSelectItemCell -= ReceivedDidSelectTrainingCell;
  }

  // On Close - View
  private void ClosePopUp() {
    // Clearing the cache before CheckShowPopUp hides all three result panels and posts no emotion
    // event.
    _sTrainingModulesCompletedCache = null;
    CheckShowPopUp();
    NavigationController.NavigationBarHidden = false;
  }

  private void ReceivedDidSelectTrainingCell(object trainingObj, IndexPath path) {
    GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
    TrainingData training = (TrainingData)trainingObj;
    DAS.Event("ui.training.select", Localization.Get(training.Name));
    HandleTrainingCellClicked(training);
  }

  private void HandleTrainingCellClicked(TrainingData training) {
    // The shared config is replaced before the lobby is set up. The game type is sent and the
    // segue runs only inside the success callback, so a failed lobby leaves the user on this
    // screen.
    Cyvavio.ApplicationServices.GameConfig = GameConfig.GetGameConfigForTraining(training);
    Cyvavio.ApplicationServices.GameConfig.Session = GameManager.RequestSession;
    Cyvavio.ApplicationServices.GameConfig.ConfigureLobby(delegate (bool success) {
      if (success) {
        Cyvavio.ApplicationServices.GameService.SendSelectGameType(training.GameDefId, (int)training.GameLimit);
        Cyvavio.ApplicationServices.GameConfig.Match.IsTraining = true;
        PerformSegueWithIdentifier(_GO_TO_GAME_SEGUE);
      }
    }
    );
  }

  private void CheckShowPopUp() {
    // At most one panel is active, because each compares the cache against a different id. The
    // endless id activates none of them.
    _BasicsResultsGameObj.SetActive(_sTrainingModulesCompletedCache != null && _sTrainingModulesCompletedCache.Value == _BASICS_ID);
    _WeaponsResultsGameObj.SetActive(_sTrainingModulesCompletedCache != null && _sTrainingModulesCompletedCache.Value == _WEAPONS_ID);
    _SpecialsResultsGameObj.SetActive(_sTrainingModulesCompletedCache != null && _sTrainingModulesCompletedCache.Value == _SPECIALS_ID);

    string previousMinigameCharacterEvent = null;
    if (_sTrainingModulesCompletedCache != null && _sTrainingModulesCompletedCache.Value == _BASICS_ID) {
      previousMinigameCharacterEvent = "CrashBot";

    } else if (_sTrainingModulesCompletedCache != null && _sTrainingModulesCompletedCache.Value == _WEAPONS_ID) {
      previousMinigameCharacterEvent = "Cam";
    } else if (_sTrainingModulesCompletedCache != null && _sTrainingModulesCompletedCache.Value == _SPECIALS_ID) {
      previousMinigameCharacterEvent = "Brick";
    }

    if (previousMinigameCharacterEvent != null) {
      // Example: a cache of _WEAPONS_ID picks "Cam", and one PaOnboardingComplete event is posted
      // with that single situation.
      EmotionSituation especificEmotionSituation = new EmotionSituation(EmotionSituationType.OnPreviousSpecificMinigame, "Commander", previousMinigameCharacterEvent);
      EmotionSituation[] situations = new EmotionSituation[]{ especificEmotionSituation };
      Cyvavio.ApplicationServices.EmotionService.PostCasterEmotionEvent(CasterEmotionEvent.PaOnboardingComplete, true, situations);
    }

    // Null and the endless id keep the bar visible. Any other id, including one with no panel,
    // hides it after a 0.1 second delay.
    if (_sTrainingModulesCompletedCache != null && _sTrainingModulesCompletedCache.Value != _ENDLESS_ID) {
      StartCoroutine(SlowHideNavBar());
    }
  }

  private IEnumerator SlowHideNavBar() {
    yield return new WaitForSeconds(0.1f);
    NavigationController.NavigationBar.gameObject.SetActive(false);
  }
}
