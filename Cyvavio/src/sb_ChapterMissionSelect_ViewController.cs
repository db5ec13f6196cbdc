/*
 * Builds the mission-select screen for the profile's selected chapter. _LoadChapter creates one
 * commander cell per mission, groups branched missions under a branch object and picks a cell to
 * select first. Selecting a cell moves the shared star component onto that cell, shows the
 * commander name and sends a game mode request, and further selections are ignored until it
 * answers. The star component's index-change event fills the objective text for the chosen star,
 * and the challenge button configures the lobby for the selected mission before segueing to game
 * configuration. WillTransitionIn has to run before DidTransitionIn, because the progress bar
 * reads the cell selected during loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Models;
using Cyvavio.RequestService;
using DG.Tweening;
using Cyvavio.Core.Utilities;

public class sb_ChapterMissionSelect_ViewController : ViewController {

  #region IBDK

  [SerializeField]
  private RectTransform _ProgressRect;

  [SerializeField]
  private RectTransform _MissionRect;

  [SerializeField]
  private GameObject _MissionCellPrefab;

  [SerializeField]
  private GameObject _BranchPrefab;

  [SerializeField]
  private OverdriveButton _InfoButton;

  [SerializeField]
  private GameObject _MissionDetailPrefab;

  [SerializeField]
  private StarsEarnedComponent _StarsEarnedComponent;

  [SerializeField]
  private Text _StarObjectiveText;

  [SerializeField]
  private CutSceneController _CutSceneController;

  [SerializeField]
  private OverdriveButton _ChallengeButton;

  [SerializeField]
  private OverdriveImage _TutorialGlow;

  [SerializeField]
  private Text _CommanderName;

  #endregion

  /// <summary>
  /// Currently selected cell, set only through _SelectCell; the dev buttons, the star text, the
  /// progress bar and StartMission all read its mission.
  /// </summary>
  MissionSelectCommanderCell _SelectedCell = null;

  ProfileData _LocalProfile = null;
  Lobby _Lobby;
  /// <summary>
  /// When the mission container has at most this many direct children (a branch object counts as
  /// one), its layout gets LARGE_PADDING on the right.
  /// </summary>
  const int MISSION_COUNT_PADDING_THRESHOLD = 3;
  const int LARGE_PADDING = 300;
  bool _HighlightingButton = false;
  /// <summary>
  /// True from sending a GameModeRequest until its callback runs, whether or not it succeeded;
  /// _SelectCell ignores clicks while it is set.
  /// </summary>
  bool _PendingRequest = false;

  /// <summary>
  /// Cleared in _LoadChapter when any mission is unavailable; nothing in this class sets it back to
  /// true.
  /// </summary>
  private bool _FullProgress = true;                            // whether to show full progress (true) - or just correct amount (false).
  /// <summary>
  /// Filled in _LoadChapter; DidTransitionIn removes the campaign's first mission from it, so
  /// SetAllCommandersInChapter skips that mission.
  /// </summary>
  private HashSet<string> _MissionIds = new HashSet<string>();  // list of the mission ids in this chapter

  /// <summary>
  /// Dev shortcut: builds the game config from the campaign's current mission rather than the
  /// selected cell, but on success still sets the lobby mission to the selected cell's mission.
  /// </summary>
  [DevButton]
  private void ConfigureToNewCampaign() {

    Cyvavio.ApplicationServices.GameConfig = GameConfig.GetGameConfigForMission(Cyvavio.ApplicationServices.CampaignService.CurrentCampaign.CurrentMission);
    Cyvavio.ApplicationServices.GameConfig.Session = GameManager.RequestSession;
    Cyvavio.ApplicationServices.GameConfig.ConfigureLobby((success) => {
      if (success) {
        Debug.LogWarning("Successful");
        _Lobby.CurrentMission = _SelectedCell.Mission;
        NavigationController.Segue("gameconfig_storyboard");
      }
      else {
        Debug.LogWarning("Failed to configure");
      }
    });
  }

  /// <summary>
  /// Dev shortcut that replaces the campaign save data with a single entry holding an empty chapter
  /// array, then saves it.
  /// </summary>
  [DevButton]
  private void SaveNewCampaignData() {
    var profile = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().CampaignProfileData;
    profile.campaignSaveData = new CampaignSaveData[1];
    profile.campaignSaveData[0] = new CampaignSaveData("robintc2", new CampaignChapterData[0] { } );
    Cyvavio.ApplicationServices.ProfileService.SaveProfileCampaignData(profile);
  }

  public MissionData SelectedMission {
    get { return _SelectedCell.Mission; }
  }

  /// <summary>
  /// Dev shortcut: passes "commanderId stars" to the console function, and marks the selected
  /// mission completed only when stars is positive.
  /// </summary>
  [DevButton]
  private void SetCommanderStars(int stars) {
    ConsoleVarMenu.CallConsoleFunction("ProfileStarOneCommander", string.Format("{0} {1}", _SelectedCell.Mission.Commander.CommanderId, stars));

    if (stars > 0) {
      Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().MissionData.UpdateCompletedMission(_SelectedCell.Mission.MissionId, CampaignData.CurrentCampaign);
    }
  }

  /// <summary>
  /// Applies SetCommanderStars' steps to every id in _MissionIds, looking each commander up through
  /// the current campaign.
  /// </summary>
  [DevButton]
  private void SetAllCommandersInChapter(int stars) {
    foreach (var missionId in _MissionIds) {
      var commanderId = CampaignData.CurrentCampaign.GetMission(missionId).Commander.CommanderId;
      ConsoleVarMenu.CallConsoleFunction("ProfileStarOneCommander", string.Format("{0} {1}", commanderId, stars));

      if (stars > 0) {
        Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().MissionData.UpdateCompletedMission(missionId, CampaignData.CurrentCampaign);
      }
    }
  }

  /// <summary>
  /// Reached from each cell's ring button and once from _LoadChapter with the initial cell;
  /// deselects the old cell before marking the new one.
  /// </summary>
  private void _SelectCell(MissionSelectCommanderCell cell, int index, bool initialSelect = false) {

    // selecting the same cell we already have
    if (_SelectedCell == cell || _PendingRequest)
      return;

    if (_SelectedCell != null)
      _SelectedCell.IsSelected = false;

    _SelectedCell = cell;
    _SelectedCell.IsSelected = true;

    _CommanderName.text = cell.CommanderName;

    // clean stars from board
    Transform selectedStarsParent = _StarsEarnedComponent.transform;

    // There is one stars component, reparented to whichever cell is selected, so only that cell
    // shows it, anchored 23 units up.
    selectedStarsParent.SetParent(cell.gameObject.transform);
    RectTransform rect = selectedStarsParent as RectTransform;
    rect.anchoredPosition = new Vector2(0, 1f * 23);
    selectedStarsParent.localScale = Vector3.one;
    _StarsEarnedComponent.SetStars(_SelectedCell.Mission.StarsEarned);
    // The highlighted star index is capped at 2: 0 or 1 stars earned selects that same index,
    // while 2 or 3 both select index 2.
    int yellowStar = _SelectedCell.Mission.StarsEarned <= 2 ? _SelectedCell.Mission.StarsEarned : 2;
    _StarsEarnedComponent.SelectStar(yellowStar);

    int gamePoints = (int)_SelectedCell.Mission.GamePoints;

    // send the request
    _PendingRequest = true;
    // The callback ignores the response and result and only clears _PendingRequest, so a failed
    // request also unlocks selection.
    Request gameModeRequest = new GameModeRequest(_SelectedCell.Mission.GameType, gamePoints, (Response res, bool success, GameType gm) => {
      _PendingRequest = false;
    });

    GameManager.RequestSession.SendRequest(gameModeRequest);
  }

  /// <summary>
  /// Resets the scale to 1 after reparenting.
  /// </summary>
  private void _SetParent(Transform child, Transform parent) {
    child.SetParent(parent);
    child.transform.localScale = new Vector3(1, 1, 1);
  }

  protected override void WillTransitionIn() {

    _LocalProfile = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();
    _Lobby = SceneDirector.Instance.Context.Lobby;

    // SelectedChapter is read with .Value, so it has to be set beforehand; the chapter select
    // screen sets it before segueing here.
    var chapter = _LocalProfile.Chapters[(int)_LocalProfile.SelectedChapter.Value];
    Title = (Localization.Get("missionSelect.chapter") + " " + chapter.Name).ToUpper();
    // Re-enables the challenge button, which StartMission disables.
    _ChallengeButton.interactable = true;
    // Subscribed before _LoadChapter, so an index change raised during the initial selection
    // reaches OnSelectedIndexChanged; removed in UnregisterCallbacks.
    _StarsEarnedComponent.OnSelectedIndexChange += OnSelectedIndexChanged;

    _Lobby.RequestUpdate();

    _LoadChapter();
    RegisterCallbacks();

  }

  protected override void WillTransitionOut() {
    UnregisterCallbacks();

  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    SceneDirector.Instance.OnboardingDirector.SetOnboardingPhase();
    // Needs _SelectedCell from WillTransitionIn's _LoadChapter whenever _FullProgress is false;
    // Refresh calls it a second time.
    SetProgressBar();
    Refresh();

    _MissionIds.Remove(CampaignData.CurrentCampaign.GetAllMissions()[0].MissionId);

    List<OverdriveButton> buttons = new List<OverdriveButton>();
    buttons.Add(_ChallengeButton);

  }

  private void OnNavigationControllerBackPressed() {
    NavigationController.Pop();
  }

  // Register for various events.
  private void RegisterCallbacks() {

    _InfoButton.onClick.AddListener(() => {
      NavigationController.PresentModal("missiondetail");
    });

    // Presses are ignored while no cell is selected.
    _ChallengeButton.onClick.AddListener(() => {
      if (_SelectedCell != null)
        StartMission();
    });

    NavigationBarBackPressed += OnNavigationControllerBackPressed;
  }

  private void UnregisterCallbacks() {
    NavigationBarBackPressed -= OnNavigationControllerBackPressed;
    _StarsEarnedComponent.OnSelectedIndexChange -= OnSelectedIndexChanged;
  }


  private void OnNoDialog() {
  }

  /// <summary>
  /// During this onboarding scene, the tutorial glow fades to 0.25 alpha and back over 0.7 seconds,
  /// looping until SceneEnded stops it.
  /// </summary>
  private void SceneStarted(string scene) {

    if (scene == "onboardingScene_PostStoryPopup_CrashBot_2") {
      _HighlightingButton = true;
      _TutorialGlow.gameObject.SetActive(true);
      _TutorialGlow.DOFade(0.25f, 0.7f).SetLoops(-1, LoopType.Yoyo);
    }
  }

  private void SceneEnded(string scene) {

    // Only undoes the glow if SceneStarted turned it on; the tween is killed before the object is
    // hidden.
    if (_HighlightingButton) {
      _HighlightingButton = false;
      _TutorialGlow.DOKill();
      _TutorialGlow.gameObject.SetActive(false);
    }
  }


  private void SetProgressBar() {
    float width = 0;

    // With full progress the width stays 0. Otherwise it is the selected cell's x minus this
    // view's width, using the branch container's position for branched missions: x 400 in a
    // 1000-wide view gives -600.
    if (!_FullProgress) {
      GameObject tempGameObject = _SelectedCell.gameObject;
      if (_SelectedCell.Mission.IsInBranchWithNext || _SelectedCell.Mission.IsInBranchWithPrev) {
        tempGameObject = _SelectedCell.transform.parent.gameObject;
      }
      RectTransform cellPos = tempGameObject.transform as RectTransform;

      float selectedX = cellPos.anchoredPosition.x;
      width = selectedX - (this.transform as RectTransform).rect.width;
    }

    // Animates the width over 0.5 seconds and keeps the current height.
    _ProgressRect.DOSizeDelta(new Vector2(width, _ProgressRect.sizeDelta.y), 0.5f);

  }

  private void OnSelectedIndexChanged(int index) {
    _StarObjectiveText.text = GetStarText(_SelectedCell.Mission, index);
  }

  private string GetStarText(MissionData mission, int index) {
    CommanderType commander = mission.Commander;
    // The star's description serves both as the localization key and as the switch value that
    // chooses the format arguments.
    string s = commander.Stars[index].description;
    string starText = string.Empty;

    switch (s) {
    case "star_desc_wingame":
      // Fills the commander name and a goal string built from the mission's game type and points.
      starText = string.Format(Localization.Get(s), commander.Name, Cyvavio.UI.TextHelper.GameGoalString(mission.GameType, mission.GamePoints, true));
      break;
    case "star_desc_prefcar":
      string vehicleDescription = Vehicle.GetVehicleStringKey(commander.PreferenceVehicleId);
      starText = string.Format(Localization.Get(s), commander.Name, vehicleDescription);
      break;
    case "star_desc_no_deaths":
      starText = string.Format(Localization.Get(s), commander.Name);
      break;
    default:
      // Any other key is localized without arguments.
      starText = Localization.Get(s);
      break;
    }

    return starText;
  }

  private void StartMission() {
    DAS.Info("MissionSelect.OnMissionSelected", "Cell button pressed, called into OnMissionSelected");
    // Sets the static current mission, then disables the challenge button so repeated presses do
    // nothing; if configuration fails there is no segue and the button stays disabled until
    // WillTransitionIn.
    MissionData.CurrentMission = _SelectedCell.Mission;

    _ChallengeButton.interactable = false;
    Cyvavio.ApplicationServices.GameConfig = GameConfig.GetGameConfigForMission(_SelectedCell.Mission);
    Cyvavio.ApplicationServices.GameConfig.Session = GameManager.RequestSession;
    Cyvavio.ApplicationServices.GameConfig.ConfigureLobby((success) => {
      if (success) {
        _Lobby.CurrentMission = _SelectedCell.Mission;
        NavigationController.Segue("gameconfig_storyboard");
      }
    });

  }

  /// <summary>
  /// Goes to game configuration when success is true; otherwise it does nothing.
  /// </summary>
  void HandleAllConfig(Response response, bool success, uint commanderid, byte slotid) {
    if (success) {
      // go to the game
      NavigationController.Segue("gameconfig_storyboard");
    }
  }

  /// <summary>
  /// Builds the selected chapter's mission cells in order, records their ids, decides _FullProgress
  /// and selects one cell.
  /// </summary>
  private void _LoadChapter() {

    ProfileData profile = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();

    // load the chapter
    ChapterData chapter = profile.Chapters[(int)profile.SelectedChapter];

    // for each mission chunk, load the chunk
    MissionSelectCommanderCell closestCell = null;
    GameObject prevGameObject = null;
    int selectedIndex = 0;

    for (int i = 0; i < chapter.Missions.Count; i++) {

      int currentIndex = i; // closure capture gotcha
      var mission = chapter.Missions[currentIndex];
      var cellGameObject = GameObject.Instantiate(_MissionCellPrefab) as GameObject;
      MissionSelectCommanderCell cellScript = cellGameObject.GetComponent<MissionSelectCommanderCell>();

      _MissionIds.Add(mission.MissionId);

      cellScript.CommanderAvatar.SetSpriteFromKey(mission.Commander.TorsoLargeImageResourceKey, mission.Commander.TorsoLargePlaceholderResourceKey);
      cellScript.IsDefeated = mission.IsDefeated;
      cellScript.IsAvailable = mission.IsAvailable;
      cellScript.Chapter = chapter;
      cellScript.Mission = mission;
      cellScript.SetStars(mission.StarsEarned);
      cellScript.IsSelected = false;
      cellScript.CommanderName = mission.Commander.Name;

      // If the profile's next mission lies in this chapter, the cell whose id equals NextMissionId
      // is chosen. Otherwise the first cell is taken and then replaced by each later available
      // one, so the last available mission wins, or the first mission if none is available.
      if (CampaignData.CurrentCampaign.GetMissionWithIndex(profile.MissionData.NextMissionIndex).Chapter == chapter.Index) {
        if (profile.MissionData.NextMissionId == mission.MissionId) {

          closestCell = cellScript;
          selectedIndex = currentIndex;
        }
      }
      else {
          if (closestCell == null || cellScript.IsAvailable) {
          closestCell = cellScript;
          selectedIndex = currentIndex;
        }

      }

      if (!mission.IsAvailable) {
        _FullProgress = false;
      }

      // currentIndex is a per-iteration copy, so each listener captures its own index.
      cellScript.RingTexture.gameObject.GetComponent<OverdriveButton>().onClick.AddListener(() => _SelectCell(cellScript, currentIndex));

      // A mission branching with the previous one gets a new branch object under the mission
      // container, and both the previous and current cells move into it. A cell that only branches
      // with the next one stays unparented until that next iteration.
      if (mission.IsInBranchWithPrev) {

        GameObject branch = GameObject.Instantiate(_BranchPrefab) as GameObject;
        _SetParent(branch.transform, _MissionRect);
        _SetParent(prevGameObject.transform, branch.transform);
        _SetParent(cellGameObject.transform, branch.transform);

      }
      else if (!mission.IsInBranchWithNext) {

        _SetParent(cellGameObject.transform, _MissionRect);
      }
      prevGameObject = cellGameObject;
    }

    // select the last active story point
    _SelectCell(closestCell, selectedIndex, true);

    //Adjusting Childern Alignment
    if (_MissionRect.childCount <= MISSION_COUNT_PADDING_THRESHOLD) {
      // For example, two cells plus one branch make three children, so the right padding becomes
      // 300.
      _MissionRect.GetComponent<HorizontalLayoutGroup>().padding.right = LARGE_PADDING;
    }
  }

  /// <summary>
  /// Only recomputes the progress bar.
  /// </summary>
  private void Refresh() {
    SetProgressBar();
  }
}
