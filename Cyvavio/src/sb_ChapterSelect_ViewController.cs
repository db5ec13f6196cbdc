/*
 * Shows the chapter list and scrolls it to the profile's current chapter once it lays out. When a
 * chapter is picked, its index is stored in the local profile and the view segues to mission
 * select. Back navigation asks for confirmation when the match has remote players, and an
 * onboarding scene can make the first visible chapter cell glow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.RequestService;
using DG.Tweening;
using Cyvavio.Core.UI;
using Cyvavio.Core.Utilities;

public class sb_ChapterSelect_ViewController : ViewController {

  #region IBDK

  [SerializeField]
  private ListView _ChapterList;

  [SerializeField]
  private ChapterSelectCellBinding _ChapterSelectCellBinding;

  [SerializeField]
  private CutSceneController _CutSceneController;

  #endregion


  bool _HighlightingButton = false;


  /// <summary>
  /// The chapter-selected and layout handlers are added each time the view transitions in.
  /// </summary>
  protected override void WillTransitionIn() {

    ((ChapterSelectCellBinding)_ChapterList.CellBinding).DidSelectChapter += _DidSelectChapter;
    _ChapterList.OnLayoutListView += HandleDidLayoutListView;
    RegisterCallbacks();
  }

  /// <summary>
  /// Scrolls to the profile's current chapter each time the list lays out.
  /// </summary>
  void HandleDidLayoutListView() {
    ProfileData profile = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();
    ScrollTo((uint)profile.GetCurrentChapter());
  }

  protected override void DidTransitionIn() {
    SceneDirector.Instance.OnboardingDirector.SetOnboardingPhase();
    HashSet<string> rootMissions = new HashSet<string>() { CampaignData.CurrentCampaign.GetAllMissions()[0].MissionId };
  }

  private void OnNavigationBarBackPressed() {
    // A newly created Match is checked for remote players; if there are any, the view pops only
    // after OK, and Cancel keeps it.
    Cyvavio.MatchService.Match m = new Cyvavio.MatchService.Match();
    if (m.HasRemotePlayers) {
      AlertDescription alertDescription = new AlertDescription();
      alertDescription.Title = Localization.Get("carSelect.clientExitMatchAlert.title");
      alertDescription.Message = Localization.Get("lobbyTeardown.hostDisband.message");
      alertDescription.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;
      AlertView alert = NavigationController.ShowAlert(alertDescription, (view, result) => {
        if (result == AlertButtonFlag.OK) {
          NavigationController.Pop();
        }
      });
      // Button captions are given as localization keys.
      alert.SetOKText("cyvavioButton.ok");
      alert.SetCancelText("cyvavioButton.cancel");
    }
    else {
      NavigationController.Pop();
    }
  }

  protected override void WillTransitionOut() {
    UnregisterCallbacks();
  }

  private void RegisterCallbacks() {
    NavigationBarBackPressed += OnNavigationBarBackPressed;
  }

  private void UnregisterCallbacks() {
    NavigationBarBackPressed -= OnNavigationBarBackPressed;
  }

  private void SceneStarted(string scene) {
    if (scene == "onboardingScene_PostStoryPopup_CrashBot") {
      _HighlightingButton = true;

      //Highlight the first visable chapter's tutorial glow
      OverdriveImage highlightHint = (_ChapterList.VisibleCellAtIndexPath(new IndexPath(0, 0)) as ChapterSelectCell).TutorialGlow;
      // The glow belongs to the first visible cell, index (0, 0), and fades to 0.25 alpha and back
      // over 0.7 seconds until SceneEnded.
      highlightHint.gameObject.SetActive(true);
      highlightHint.DOFade(0.25f, 0.7f).SetLoops(-1, LoopType.Yoyo);
    }
  }

  private void SceneEnded(string scene) {
    if (_HighlightingButton) {
      _HighlightingButton = false;

      //Stop highlight glow
      OverdriveImage highlightHint = (_ChapterList.VisibleCellAtIndexPath(new IndexPath(0, 0)) as ChapterSelectCell).TutorialGlow;
      // Kills the looping fade on the same first visible cell before hiding it.
      highlightHint.DOKill();
      highlightHint.gameObject.SetActive(false);
    }
  }

  private void  _DidSelectChapter(ChapterData chapter, uint index) {
    // The mission select screen reads this index through SelectedChapter.Value.
    Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().SelectedChapter = index;
    NavigationController.Segue("missionselect");
  }

  public void ScrollTo(uint index) {
    // The chapters sit in section 0, with index as the row.
    _ChapterList.ScrollToIndex(new IndexPath(0, index));
  }
}
