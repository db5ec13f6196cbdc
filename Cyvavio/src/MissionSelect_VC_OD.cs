/*
 * Runs the mission select screen: it fills the child mission cells from the current campaign,
 * shows the player's champion slot once the final mission has stars, and scrolls the lineup to a
 * saved focus. On arrival it queues onboarding overlay scenes: a pre-story popup, then a commander
 * unlock cutscene followed by a post-story popup. The screen's canvas group is disabled while
 * these play. Choosing a mission configures the lobby, stores the scroll position in the profile
 * and segues with "Push".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class MissionSelect_VC_OD : ViewController {

  [SerializeField]
  private GameObject _ChampionSlot;
  [SerializeField]
  private AvatarPaperDollController _CurrentPaperDoll;
  [SerializeField]
  private Text _ChampionStarCountLabel;
  [SerializeField]
  private Text _ChampionNameLabel;
  [SerializeField]
  private OverdriveButton _ClientButton;

  [SerializeField]
  private Transform _MissionContentPanel;
  [SerializeField]
  private ScrollRect _MissionScrollRect;
  
  Lobby _Lobby;
  /// <summary>
  /// Seconds that ShowCutscene waits, with interaction already off, before it enqueues the unlock
  /// scene.
  /// </summary>
  const float POPUP_DELAY = 1f;
  CanvasGroup _MissionSelectCg; //used to disable the commander selection while popups are on screen
  GameObject _Popup;
  
  string _CommanderName;


  protected override void OnLoad() {
    base.OnLoad();
    _Lobby = Context.Lobby;

    _MissionSelectCg = GetComponent<CanvasGroup>();


    _ClientButton.onClick.AddListener(() => {
      PerformSegueWithIdentifier("Push_Client");
    });
  }

  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    _Lobby.RequestUpdate();
  }

  /// <summary>
  /// triggers the next scene if any in the onboardingScene.xml via SceneDirector
  /// </summary>
  protected override void DidTransitionIn() {
    SceneDirector.Instance.OnboardingDirector.SetOnboardingPhase();

    base.DidTransitionIn();
    // The pre-story popup is enqueued before ViewWasPushed runs, so it goes ahead of any unlock
    // cutscene, which also waits POPUP_DELAY before being enqueued.
    PreStoryPopUp();
    ViewWasPushed();
    // The analytics event names the commander of the mission at the profile's NextMissionIndex.
    int currentMissionId = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionIndex;
    MissionData mission = CampaignData.CurrentCampaign.GetMissionWithIndex(currentMissionId);
    DAS.Event("game.commander.unlock", string.Format("{0}", mission.Commander.CommanderId));
  }

  /// <summary>
  /// Popups appear in ORDER as seen in onboardingScene.xml via OverlayDirector.EnqueueNewScene()
  /// </summary>
  void PreStoryPopUp()
  {
    string preCutScene = SceneDirector.Instance.OverlayDirector.Situation_Commander_Next();
    string scene = "onboardingScene_PreStoryPopup";
    // The scene name joins the fixed prefix and the situation string with an underscore. It is
    // shown only once because it is recorded in CutscenesDisplayed.
    scene += "_" + preCutScene;

    if (!CampaignData.CutscenesDisplayed.Contains(scene))
    {
      _MissionSelectCg.interactable = false;
      SceneDirector.Instance.OverlayDirector.EnqueueNewScene(scene);
      CampaignData.CutscenesDisplayed.Add(scene);
      string nextMissionId = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionId;
      // Interaction is re-enabled here only when no unlock cutscene will follow. When the next
      // mission's cutscene is still unseen, ViewWasPushed starts ShowCutscene, and PostStoryPopup
      // re-enables interaction instead.
      if (nextMissionId == null || CampaignData.CutscenesDisplayed.Contains(nextMissionId))
      {
        SceneDirector.Instance.OverlayDirector.SceneEnded += PreStoryPopupEnded;
      }
    }
  }

  private void PreStoryPopupEnded()
  {
    // Unsubscribes first so the handler runs once per popup. The Unity null check on the canvas
    // group skips the update if the component has been destroyed.
    SceneDirector.Instance.OverlayDirector.SceneEnded -= PreStoryPopupEnded;
    if (_MissionSelectCg)
    {
      _MissionSelectCg.interactable = true;
    }
  }
  

  void ViewWasPushed() {
    // Cells are populated first, which may set missionSelectFocus to 1.0. A newly unlocked mission
    // then replaces that focus with its own scroll position.
    PopulateMissionCells();

    ProfileData profileData = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();

    string newMissionId = profileData.MissionData.NextMissionId;

    if (newMissionId != null)
    {
      // A mission id in CutscenesDisplayed means its unlock cutscene has been shown, so the
      // cutscene and the refocusing happen once per mission.
      if (!CampaignData.CutscenesDisplayed.Contains(newMissionId)){

        DAS.Info("MissionSelect.Overlay", newMissionId);
        StartCoroutine("ShowCutscene");
        DAS.Info("MissionSelect.ScrollPosition",
                     "New Mission UNLOCKED!  Setting Mission focus to " + newMissionId);

        profileData.missionSelectFocus =
            CampaignData.CurrentCampaign.GetMission(newMissionId).missionSelectScrollPos;
      }
      else
      {
        DAS.Debug("MissionSelect.Overlay.Suppressed", newMissionId);
      }
    }

    // A value of -1.0 marks a focus that has never been set. Otherwise the position saved at the
    // last mission selection is reused.
    if (profileData.missionSelectFocus == -1.0f)
    {
      DAS.Info("MissionSelect.ScrollPosition",
                   "No Mission focus found, setting to  " + newMissionId);

      profileData.missionSelectFocus =
          CampaignData.CurrentCampaign.GetMission(newMissionId).missionSelectScrollPos;
    }
    StartCoroutine("ScrollCommanderLineupTo", profileData.missionSelectFocus);
  }

  IEnumerator ReportScroll()
  {
    while (true)
    {
      DAS.Info("MissionSelect.ScrollPosition", _MissionScrollRect.horizontalNormalizedPosition.ToString());

      yield return new WaitForSeconds(POPUP_DELAY);
    }
  }

  IEnumerator ScrollCommanderLineupTo(float x)
  {
    // Waits until the end of the frame so the position is applied after this frame's layout and
    // rendering of the cells just set up.
    yield return new WaitForEndOfFrame();
    DAS.Info("MissionSelect.ScrollPosition",
                 "Scrolling to " + Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().missionSelectFocus);
    _MissionScrollRect.horizontalNormalizedPosition = x;
  }

  private void PopulateMissionCells()
  {
    ProfileData profileData = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();

    DAS.Info("MissionSelect.PopulateMissionCells", "Populating Mission Cells with Data");
    List<MissionData> missions = CampaignData.CurrentCampaign.GetAllMissions();

    MissionSelectCell[] missionList = _MissionContentPanel.gameObject.GetComponentsInChildren<MissionSelectCell>();

    // A mismatch is logged but not fatal. The loop below sets up only as many cells as both lists
    // have, pairing them by index.
    if (missions.Count != missionList.Length)
    {
      DAS.Error("MissionSelect.PopulateMissionCells", string.Format("Count mismatch between Mission List({0}) and Cell List({1})", missions.Count, missionList.Length));
    }

    for (int i = 0; i < missions.Count && i < missionList.Length; i++)
    {
      missionList[i].SetupCell(missions[i]);
      missionList[i].OnSelect += OnMissionSelected;
    }

    //  Create and show 'You' cell data
    MissionData finalMissionData = missions[missions.Count - 1];

    // The champion slot, with the player's avatar, the star total as earned/maximum and the
    // player's name, appears only after the last campaign mission has stars.
    if (profileData.GetStarsEarned(finalMissionData.Commander.CommanderId) > 0)
    {
      _CurrentPaperDoll.ConfigureAvatar(profileData.GetAvatarPaperDollData(), AvatarPaperDollController.AvatarRigType.FullBody);
      _ChampionSlot.SetActive(true);
      _ChampionStarCountLabel.text = string.Format("{0}/{1}", 
                                                   profileData.GetStarCount(),
                                                   profileData.GetMaxStarCount());
      _ChampionNameLabel.text = profileData.GetName();
      #region Old View Scroll Code
      // With no saved focus yet, 1.0 scrolls the lineup fully to its right end.
      if (profileData.missionSelectFocus == -1.0f)
      {
        profileData.missionSelectFocus = 1.0f;
      }
      #endregion
    }
    else
    {
      _ChampionSlot.SetActive(false);
    }
  }//end PopulateMissionCells

  void OnMissionSelected(MissionData mission)
  {
    DAS.Info("MissionSelect.OnMissionSelected", "Cell button pressed, called into OnMissionSelected");
    // If the player can't press any of the mission select buttons anymore, don't do anything with the press.
    if (!_MissionSelectCg.interactable)
    {
      return;
    }

    if (_Lobby.DoesLobbyExist)
    {
      // Lobby setup turns the prototype vehicle lineup on and sets the game type with the
      // mission's points truncated to int. It then removes existing AI and adds the mission's
      // commander as an AI with no player id.
      _Lobby.SetPrototypeVehicleLineupEnabled (true);

      int gamePoints = (int)mission.GamePoints;

      _Lobby.SetGameType(mission.GameType.GameTypeId, gamePoints);
      _Lobby.RemoveAllAI();
      _Lobby.SetCommander(mission.Commander.CommanderId, Lobby.NO_PLAYER_ID, Cyvavio.DriveEngine.GamePlayerType.Ai);
      _Lobby.CurrentMission = mission;  
    }
    else
    {
      DAS.Error("MissionSelect.OnMissionSelected", "Lobby Does NOT Exist, it should!");
    }

    MissionData.CurrentMission = mission;

    // Saving the scroll position lets ViewWasPushed return the lineup to this spot next time.
    Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().missionSelectFocus = _MissionScrollRect.horizontalNormalizedPosition;
    AdvanceToNextScreen();
  }

  public void AdvanceToNextScreen()
  {
    PerformSegueWithIdentifier("Push");
  }

  IEnumerator ShowCutscene()
  {
    // Interaction is turned off before the delay so that no mission can be chosen while the
    // cutscene is pending.
    _MissionSelectCg.interactable = false;
    yield return new WaitForSeconds(POPUP_DELAY);

    if (Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionId != null)
    {
      string scene = SceneDirector.Instance.OverlayDirector.NextCommanderUnlockScene();
      DAS.Info("MissionSelect.ShowCutscene", "Showing Cutscene " + scene);
      // Recording the next mission id before enqueuing stops ViewWasPushed from starting this
      // cutscene again. PostStoryPopup is chained to run when the overlay scene ends.
      CampaignData.CutscenesDisplayed.Add(Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionId);
      SceneDirector.Instance.OverlayDirector.EnqueueNewScene(scene);
      SceneDirector.Instance.OverlayDirector.SceneEnded += PostStoryPopup;
    }
    else
    {
      DAS.Warn("MissionSelect.ShowCutscene.EmptyMissionId", string.Empty);
    }
  }

  protected override void UnregisterCallbacks()
  {
    base.UnregisterCallbacks();
    // Removes the OnSelect handlers added by PopulateMissionCells and the PostStoryPopup
    // subscription, touching the director only when a SceneDirector instance exists.
    foreach (MissionSelectCell cell in _MissionContentPanel.gameObject.GetComponentsInChildren<MissionSelectCell>())
    {
      cell.OnSelect -= OnMissionSelected;
    }
    if ((SceneDirector.HasInstance)&&(SceneDirector.Instance.OverlayDirector != null))
    {
      SceneDirector.Instance.OverlayDirector.SceneEnded -= PostStoryPopup;
    }
  }

  void PostStoryPopup()
  {
    if (SceneDirector.Instance.OverlayDirector != null)
    {
      // Unsubscribes at once so that the post-story popup, enqueued after the unlock scene, does
      // not trigger this handler again when it ends.
      SceneDirector.Instance.OverlayDirector.SceneEnded -= PostStoryPopup;
      if (Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionId != null)
      {
        string postCutScene = SceneDirector.Instance.OverlayDirector.Situation_Commander_Next();
        string scene = "onboardingScene_PostStoryPopup_" + postCutScene;
        SceneDirector.Instance.OverlayDirector.EnqueueNewScene(scene);

        // A post-story scene seen before is marked skippable. A first showing is saved as seen, so
        // the next showing can be skipped.
        if (SceneDirector.Instance.OverlayDirector.SceneSeenBefore(scene))
        {
          SceneDirector.Instance.OverlayDirector.SetSkippable();
        }
        else
        {
          SceneDirector.Instance.OverlayDirector.SaveSeenScene(scene);
        }
      }
    }
    else
    {
      DAS.Warn("PostStoryPopup.Error","SceneDirector.Instance.OverlayDirector == null");
    }
    // Re-enables mission selection whether or not a post-story scene was queued.
    if ((_MissionSelectCg)&&(_MissionSelectCg != null))
    {
      _MissionSelectCg.interactable = true;
    }
    else
    {
      DAS.Warn("PostStoryPopup.Error", "_MissionSelectCg == null");
    }
  }
} // end class MissionSelect_VC_OD
