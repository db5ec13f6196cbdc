/*
 * Training menu: sb_Training_ViewController lists training modules and starts one when a cell is
 * selected, and sb_TrainingComplete_View is a completion popup it can add. The public static
 * _sTrainingModulesCompletedCache, which holds a game definition id, links the two. On each
 * transition in, the controller reads it to choose which completion view to add, which caster
 * emotion event to post and whether to hide the navbar back button. The popup's continue button
 * clears the cache, removes the popup and shows the back button again.
 */
using Cyvavio;
using UnityEngine;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;
using Cyvavio.Audio;

using Cyvavio.DriveEngine;

public class sb_TrainingComplete_View : View {

  [SerializeField]
  private OverdriveButton _ContinueButton;

  protected override void WillTransitionIn() {
    ((System.Action)(() => {
      base.WillTransitionIn();
      _ContinueButton.onClick.AddListener(()=>{
      // Cleared first so that a later CheckShowPopUp does not add this popup again.
      sb_Training_ViewController._sTrainingModulesCompletedCache = null;
      // The navbar is a sibling subview named "navbar", and CheckShowPopUp hid its back button
      // while a completion was pending.
      sb_NavBar _Navbar = (Parent.GetSubview("navbar") as sb_NavBar);
      Parent.RemoveSubview(this, null);
      _Navbar.ShowBackButton();
      });
    }))();
  }
}

public class sb_Training_ViewController : ViewController {
  [SerializeField]
  private ListView _TrainingListView;

  /// <summary>
  /// Null means no completion is pending; otherwise the value is a game definition id that
  /// CheckShowPopUp compares against GameType constants.
  /// </summary>
  public static uint? _sTrainingModulesCompletedCache;
  
  [SerializeField]
  private GameObject _ClickHoleObject;

  /// <summary>
  /// Initializes the TrainingView
  /// </summary>
  protected override void WillTransitionIn() {
    ((TrainingListDatasource)(object)_TrainingListView.DataSource).UpdateData();

    ((TrainingCellBinding)(object)_TrainingListView.CellBinding).DidSelectItemCell += ReceivedDidSelectTrainingCell;

    // The overlay shows only if the profile has not seen the basics click-hole overlay and
    // onboarding is not past its final rank or mission. The flag is then set whether or not the
    // overlay showed.
    _ClickHoleObject.SetActive(!ApplicationServices.ProfileService.GetLocalProfile().HasSeenTraining(ProfileData.TrainingOverlays.ClickHoleTrainingModuleBasics)
      && !SceneDirector.Instance.OnboardingDirector.IsPastFinalRankOrFinalMission());
    ApplicationServices.ProfileService.GetLocalProfile().SetHasSeenTraining(ProfileData.TrainingOverlays.ClickHoleTrainingModuleBasics, true);

    _TrainingListView.ScrollRect.enabled = false;

    CheckShowPopUp();
  }

  /// <summary>
  /// Removes the handler added in WillTransitionIn so that repeated transitions do not stack
  /// subscriptions.
  /// </summary>
  protected override void WillTransitionOut() {
    ((TrainingCellBinding)(object)_TrainingListView.CellBinding).DidSelectItemCell -= ReceivedDidSelectTrainingCell;
  }

  private void ClosePopUp() {
    _sTrainingModulesCompletedCache = null;
    CheckShowPopUp();
    sb_NavBar _Navbar = (NavigationController.ForegroundView.GetSubview("navbar") as sb_NavBar);
    _Navbar.ShowBackButton();
  }


  private void ReceivedDidSelectTrainingCell(object trainingObj, IndexPath path) {
    GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
    // A selection object that is not TrainingData throws InvalidCastException here.
    TrainingData training = (TrainingData)trainingObj;
    DAS.Event("ui.training.select", Localization.Get(training.Name), null);

    HandleTrainingCellClicked(training);
  }

  private void HandleTrainingCellClicked(TrainingData training) {
    // Configure the game
    ApplicationServices.GameConfig = GameConfig.GetGameConfigForTraining(training);
    ApplicationServices.GameConfig.Session = GameManager.RequestSession;

    // Lobby setup reports back through a callback. Only on success does it send the game type,
    // flag the match as training and segue, so a failure leaves this view in place. The callback
    // reads GameConfig back through ApplicationServices, so it is assigned above first.
    ApplicationServices.GameConfig.ConfigureLobby((bool success) => {
      if (success) {

        ApplicationServices.GameService.SendSelectGameType(training.GameDefId, (int)training.GameLimit);
        ApplicationServices.GameConfig.Match.IsTraining = true;

        NavigationController.Segue("gameconfig_storyboard");
      }
    });
  }

  // ShowCompletedPopUp
  private void CheckShowPopUp() {



    // Comparisons on the nullable cache are false when it is null. Tutorial adds the basics view,
    // battle cam adds the weapons view and battle brick adds the specials view; any other id adds
    // none.
    if (_sTrainingModulesCompletedCache != null) {
      if (_sTrainingModulesCompletedCache == GameType.GAME_DEFINITION_ID_TUTORIAL) {
        NavigationController.ForegroundView.
          AddSubview("training_basics_complete_view", null, true);
      }
      else if (_sTrainingModulesCompletedCache == GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM) {
        NavigationController.ForegroundView.
          AddSubview("training_weapons_complete_view", null, true);

      }
      else if (_sTrainingModulesCompletedCache == GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK) {
        NavigationController.ForegroundView.
          AddSubview("training_specials_complete_view", null, true);
      }
    }

    // The same three ids name the trigger for the caster situation: tutorial gives "CrashBot",
    // battle cam "Cam" and battle brick "Brick". Any other id posts nothing.
    string TriggerTainingName = null;
    if (_sTrainingModulesCompletedCache != null && _sTrainingModulesCompletedCache == GameType.GAME_DEFINITION_ID_TUTORIAL) {
      TriggerTainingName = "CrashBot";
    }
    else if (_sTrainingModulesCompletedCache != null && _sTrainingModulesCompletedCache == GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM) {
      TriggerTainingName = "Cam";
    }
    else if (_sTrainingModulesCompletedCache != null && _sTrainingModulesCompletedCache == GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK) {
      TriggerTainingName = "Brick";
    }

    if (TriggerTainingName != null) {
      Cyvavio.DriveEngine.EmotionService.EmotionSituation casterSituation = new Cyvavio.DriveEngine.EmotionService.EmotionSituation(
                                                                Cyvavio.DriveEngine.EmotionService.EmotionSituationType.Caster,
                                                                "Commander",
                                                                TriggerTainingName);

      Cyvavio.DriveEngine.EmotionService.EmotionSituation[] curSituations = { casterSituation };
      ApplicationServices.EmotionService.PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.PaOnboardingComplete,
                                                          true,
                                                          curSituations,
                                                          null);

    }

    // The back button is hidden for any pending id except practice mode, including ids that add no
    // popup.
    if (_sTrainingModulesCompletedCache != null && _sTrainingModulesCompletedCache != GameType.GAME_DEFINITION_ID_PRACTICE_MODE) {
      sb_NavBar _Navbar = (NavigationController.ForegroundView.GetSubview("navbar") as sb_NavBar);
      _Navbar.HideBackButton();
    }
  }
}
