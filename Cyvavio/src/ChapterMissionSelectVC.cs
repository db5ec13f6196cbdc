/*
 * Shows the missions of the profile's selected chapter as a horizontal row of commander cells,
 * lets the player pick one, and starts it. OnLoad caches the profile and lobby and sets the title.
 * WillTransitionIn subscribes to star selection, asks the lobby to update, and builds the cells
 * through _LoadChapter, which makes the first selection. DidTransitionIn sizes the progress bar
 * and hands the chapter's mission ids, minus the campaign's first mission, to the cutscene
 * controller. _SelectCell moves the shared star widget onto the chosen cell and sends a game-mode
 * request, and no other cell can be chosen until that request's callback runs; the challenge
 * button then configures the lobby and pushes the challenge segue on success.
 */
using Cyvavio;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using Cyvavio.Models;
using Cyvavio.Bridge;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using DG.Tweening;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class ChapterMissionSelectVC : ViewController 
{
	[SerializeField] private RectTransform _ProgressRect;
	[SerializeField] private RectTransform _MissionRect;
	[SerializeField] private GameObject _MissionCellPrefab;
	[SerializeField] private GameObject _BranchPrefab;
	[SerializeField] private OverdriveButton _InfoButton;
	[SerializeField] private GameObject _MissionDetailPrefab;
	[SerializeField] private StarsEarnedComponent _StarsEarnedComponent;
	[SerializeField] private UnityEngine.UI.Text _StarObjectiveText;
	[SerializeField] private CutSceneController _CutSceneController;
	[SerializeField] private OverdriveButton _ChallengeButton;
	[SerializeField] private OverdriveImage _TutorialGlow;
	[SerializeField] private Text _CommanderName;
	private MissionSelectCommanderCell _SelectedCell;
    private ProfileData _LocalProfile;
	private Lobby _Lobby;
	/// <summary>
	/// Applies when _MissionRect has this many direct children or fewer. A branch container counts
	/// as one child.
	/// </summary>
	private const int MISSION_COUNT_PADDING_THRESHOLD = 3;
	private const int LARGE_PADDING = 300;
	private bool _HighlightingButton = false;
	/// <summary>
	/// Holds the chapter's mission ids, filled by _LoadChapter and read by the dev buttons and the
	/// cutscene start. Because it is a set, loading the chapter again adds no duplicates.
	/// </summary>
	private HashSet<string> _MissionIds = new HashSet<string>();
	/// <summary>
	/// Set when _SelectCell sends a game-mode request and cleared in that request's callback,
	/// whether or not it succeeded. While it is set, every selection is ignored.
	/// </summary>
	private bool _PendingRequest = false;

	/// <summary>
	/// Cleared by _LoadChapter when any mission in the chapter is unavailable. SetProgressBar then
	/// measures the bar from the selected cell instead of using a zero width delta.
	/// </summary>
	private bool _FullProgress = true;
    
    /// <summary>
    /// Read by the mission detail modal. It needs a selected cell, which _LoadChapter always tries
    /// to set while the view transitions in.
    /// </summary>
    public MissionData SelectedMission
    {
        get
        {
            return _SelectedCell.Mission;
        }
    }

	/// <summary>
	/// Sends "commanderId stars" to the console function, e.g. commander 7 with 3 stars sends "7
	/// 3". For a positive count it also records the selected mission as completed in the local
	/// profile.
	/// </summary>
	[DevButton]
	private void SetCommanderStars(int stars)
	{
		ConsoleVarMenu.CallConsoleFunction("ProfileStarOneCommander", string.Format("{0} {1}", _SelectedCell.Mission.Commander.CommanderId, stars));
		if(stars > 0)
		{
			ApplicationServices.ProfileService.GetLocalProfile().MissionData.UpdateCompletedMission(_SelectedCell.Mission.MissionId, CampaignData.CurrentCampaign);
		}
	}

	
	/// <summary>
	/// Does the same as SetCommanderStars for every id in _MissionIds. Once DidTransitionIn has
	/// run, the campaign's first mission is no longer in the set and is skipped.
	/// </summary>
	[DevButton]
	private void SetAllCommandersInChapter(int stars)
	{
		foreach(string missionId in _MissionIds)
		{
			uint commanderId = CampaignData.CurrentCampaign.GetMission(missionId).Commander.CommanderId;
			ConsoleVarMenu.CallConsoleFunction("ProfileStarOneCommander", string.Format("{0} {1}", commanderId, stars));
			
			if(stars > 0)
			{
				ApplicationServices.ProfileService.GetLocalProfile().MissionData.UpdateCompletedMission(missionId, CampaignData.CurrentCampaign);
			}
		}
	}

	/// <summary>
	/// Exits early for the cell that is already selected and while a game-mode request is pending.
	/// Otherwise it swaps the selection flags, updates the name label, places the star widget, and
	/// sends a new game-mode request.
	/// </summary>
	private void _SelectCell(MissionSelectCommanderCell cell, int index, bool initialSelect=false) 
	{
		if (_SelectedCell == cell || _PendingRequest)
		{
			return;
		}
        
        if (_SelectedCell != null)
        {
            _SelectedCell.IsSelected = false;
        }
        
        _SelectedCell = cell;
        _SelectedCell.IsSelected = true;
		_CommanderName.text = cell.CommanderName;	
        
        // The single star component is reparented under whichever cell is selected, at a fixed
        // offset above it. Its scale is reset because SetParent keeps the world transform.
        RectTransform starObjectRect = _StarsEarnedComponent.transform as RectTransform;
		starObjectRect.SetParent(cell.gameObject.transform);
		starObjectRect.anchoredPosition = new Vector2(0f, 23f);
		starObjectRect.localScale = Vector3.one;

		// Default to the next unearned star on the initial viewing of the mission
		_StarsEarnedComponent.SetStars(_SelectedCell.Mission.StarsEarned);
		// Clamps to the last star index: 0 earned selects star 0, 2 earned selects 2, and 3 earned
		// also selects 2.
		int initialSelectionIndex = (_SelectedCell.Mission.StarsEarned <= 2 ? _SelectedCell.Mission.StarsEarned : 2);
		_StarsEarnedComponent.SelectStar(initialSelectionIndex);

		// The initial selection made during loading plays no flavor voice-over; only taps do.
		if(!initialSelect)
		{
			_CutSceneController.StartCommanderFlavorVO(_SelectedCell.Mission);
		}

		int gamepoints = (int) _SelectedCell.Mission.GamePoints;
		// Set before sending so a tap on another cell while the request runs is dropped by the
		// early return above.
		_PendingRequest = true;
		Cyvavio.RequestService.Request gameModeRequest = new Cyvavio.RequestService.GameModeRequest(_SelectedCell.Mission.GameType, gamepoints, callback: delegate (Cyvavio.RequestService.Response response, bool success, GameType gameType)
		{
			_PendingRequest = false;
		});
		
		GameManager.RequestSession.SendRequest(gameModeRequest);
	}

	/// <summary>
	/// SetParent keeps world-space scale, so the local scale is forced back to 1 to match the new
	/// parent.
	/// </summary>
	private void _SetParent(Transform child, Transform parent)
	{
		child.SetParent(parent);
		child.transform.localScale = new Vector3(1, 1, 1);
	}

    /// <summary>
    /// SelectedChapter indexes the profile's chapters. ChapterSelectVC writes it before its segue.
    /// The title is the localized chapter word plus the chapter name, upper-cased.
    /// </summary>
    protected override void OnLoad()
    {
        _LocalProfile = ApplicationServices.ProfileService.GetLocalProfile();
		_Lobby = Context.Lobby;

        ChapterData currentChapter = _LocalProfile.Chapters[(int)_LocalProfile.SelectedChapter]; 
		Title = (Localization.Get("missionSelect.chapter") + " " + currentChapter.Name).ToUpper();
    }

    protected override void WillTransitionIn()
    {
        base.WillTransitionIn();
		
		(NavigationController.NavigationBar as OverDriveNavigationBar).BladeHidden = false;
		
		// Removed in UnregisterCallbacks rather than in RegisterCallbacks' counterpart pair.
		_StarsEarnedComponent.OnSelectedIndexChange += OnSelectedIndexChanged;
		
		_Lobby.RequestUpdate();

		_LoadChapter();
    }

    protected override void DidTransitionIn()
    {
        base.DidTransitionIn();
        
        SceneDirector.Instance.OnboardingDirector.SetOnboardingPhase();
        
		SetProgressBar();
		TriggerRefresh(0.2f);

		// Element 0 of the campaign's missions is left out here. ChapterSelectVC passes that
		// mission id to its own cutscene controller.
		_MissionIds.Remove(CampaignData.CurrentCampaign.GetAllMissions()[0].MissionId);

		// Only the challenge button is handed to the cutscene controller.
		List<OverdriveButton> listButtons = new List<OverdriveButton>();
		listButtons.Add(_ChallengeButton);

		_CutSceneController.StartCutScenes(_MissionIds, listButtons);
	}

	public override void NavigationControllerBackPressed(NavigationController navController)
	{
		base.NavigationControllerBackPressed(NavigationController);
		// Plays after the base back handling. It reads _SelectedCell, so it relies on a cell
		// having been selected.
		_CutSceneController.StartCommanderFlavorExitVO(_SelectedCell.Mission);
	}

    protected override void RegisterCallbacks()
    {
        base.RegisterCallbacks();
        
        _InfoButton.onClick.AddListener(() => 
		{
			PresentModalViewController(_MissionDetailPrefab);
		});

		_ChallengeButton.onClick.AddListener(() => {
            if (_SelectedCell != null)
            {
                StartMission();
            }
        });
        
        SceneDirector.Instance.OverlayDirector.OnSceneStart += SceneStarted;
        SceneDirector.Instance.OverlayDirector.OnSceneEnd += SceneEnded;
        // OnNoDialog plays the selected commander's flavor voice-over in place of a cutscene
        // dialog.
        _CutSceneController.OnNoDialog += OnNoDialog;
    }

    protected override void UnregisterCallbacks()
    {
        base.UnregisterCallbacks();
        
        _StarsEarnedComponent.OnSelectedIndexChange -= OnSelectedIndexChanged;
        _InfoButton.onClick.RemoveAllListeners();
        _ChallengeButton.onClick.RemoveAllListeners();
        
        SceneDirector.Instance.OverlayDirector.OnSceneStart -= SceneStarted;
        SceneDirector.Instance.OverlayDirector.OnSceneEnd -= SceneEnded;
        _CutSceneController.OnNoDialog -= OnNoDialog;
    }


	private void OnNoDialog()
	{
		_CutSceneController.StartCommanderFlavorVO(_SelectedCell.Mission);
	}

	/// <summary>
	/// Only this one onboarding scene turns the glow on. The tween fades to alpha 0.25 over 0.7 s
	/// and yoyos endlessly until SceneEnded kills it.
	/// </summary>
	private void SceneStarted(string scene)
	{
		if (scene == "onboardingScene_PostStoryPopup_CrashBot_2" ) 
		{
			_HighlightingButton = true;
			
			_TutorialGlow.gameObject.SetActive(true);
			_TutorialGlow.DOFade(0.25f, 0.7f).SetLoops(-1, LoopType.Yoyo);
		}
	}

	/// <summary>
	/// The end of any scene turns off a glow that is running, not just the end of the scene that
	/// started it.
	/// </summary>
	private void SceneEnded(string scene)
	{
		if (_HighlightingButton) 
		{
			_HighlightingButton = false;
			
			_TutorialGlow.DOKill();
			_TutorialGlow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// With full progress the width delta is 0. Otherwise it is the selected cell's x minus this
	/// view's width; e.g. a cell at x 400 in a 1200-wide view gives -800. The size tweens there
	/// over 0.5 s.
	/// </summary>
	private void SetProgressBar()
	{
		float width = 0;
		if(!_FullProgress)
		{
			GameObject cell = _SelectedCell.gameObject;
			// A cell inside a branch sits at a position relative to its branch container, so the
			// container's position is used instead.
			if (_SelectedCell.Mission.IsInBranchWithNext || _SelectedCell.Mission.IsInBranchWithPrev)
			{
				cell = _SelectedCell.transform.parent.gameObject;
			}
			RectTransform selectedRectTransform = cell.transform as RectTransform;
			width = selectedRectTransform.anchoredPosition.x - (transform as RectTransform).rect.width;

		}
		_ProgressRect.DOSizeDelta(new Vector2 (width, _ProgressRect.sizeDelta.y ), 0.5f);
	}

	private void OnSelectedIndexChanged(int index) 
	{
		_StarObjectiveText.text = GetStarText(_SelectedCell.Mission, index);
	}

	/// <summary>
	/// Looks up the description key of the commander's star at index and fills the localized format
	/// with values the key expects. Unknown keys are localized with no arguments.
	/// </summary>
	private string GetStarText(MissionData mission, int index)
	{
		CommanderType commander = mission.Commander;
		string namingKey = commander.Stars[index].description;
		string toReturn = string.Empty;
		
		switch(namingKey)
		{
			case "star_desc_wingame":
				toReturn = string.Format(Localization.Get(namingKey), commander.Name, TextHelper.GameGoalString(mission.GameType, mission.GamePoints, true));
				break; 
			case "star_desc_prefcar":
				string vehicleName = Vehicle.GetVehicleStringKey(commander.PreferenceVehicleId);
				toReturn = string.Format(Localization.Get(namingKey), commander.Name, vehicleName);
				break;
			case "star_desc_no_deaths":
				toReturn = string.Format(Localization.Get(namingKey), commander.Name);
				break;
			default:
				toReturn = Localization.Get(namingKey);
				break;
		}
		
		return toReturn;
	}

	/// <summary>
	/// Stores the mission in the static MissionData.CurrentMission and builds a fresh GameConfig
	/// for it that uses the shared request session.
	/// </summary>
	private void StartMission()
	{
		DAS.Info("MissionSelect.OnMissionSelected", "Cell button pressed, called into OnMissionSelected");

		MissionData.CurrentMission = _SelectedCell.Mission;

		// Disabled before the lobby call so repeated taps don't configure twice; it is
		// re-enabled here on failure.
		_ChallengeButton.interactable = false;
		ApplicationServices.GameConfig = GameConfig.GetGameConfigForMission(_SelectedCell.Mission);
        ApplicationServices.GameConfig.Session = GameManager.RequestSession;
		ApplicationServices.GameConfig.ConfigureLobby(callback: delegate(bool success)
		{
			if(success)
			{
				// The lobby is told the mission only after configuration succeeds, right before
				// the push segue.
				_Lobby.CurrentMission = _SelectedCell.Mission;
				PerformSegueWithIdentifier("ChallengeV2_Push");
			}
			else
			{
				_ChallengeButton.interactable = true;
			}
		});
	}

	/// <summary>
	/// Pushes the challenge segue on a successful response; on failure it does nothing.
	/// </summary>
	private void HandleAllConfig(Cyvavio.RequestService.Response response, bool success, uint commanderid, byte slotid)
	{
		if(success)
		{
			PerformSegueWithIdentifier("ChallengeV2_Push");
		}
	}

	/// <summary>
	/// Makes one cell per mission in order, then selects one. If the profile's next mission lies in
	/// this chapter, the cell with NextMissionId is selected. Otherwise the last available mission
	/// is selected, or the first cell if none is available.
	/// </summary>
	private void _LoadChapter()
	{
        ProfileData localProfile = ApplicationServices.ProfileService.GetLocalProfile();
		
		// Load the selected chapter
		ChapterData currentChapter = localProfile.Chapters[(int)localProfile.SelectedChapter];        

		MissionSelectCommanderCell equipCellScript = null;
		GameObject missionCell;
		GameObject prevMissionCell = null;
		int startingIndex = 0;

		for (int i = 0; i < currentChapter.Missions.Count; ++i)
		{
			// A per-iteration copy, because a C# for-loop variable is shared by all lambdas that
			// capture it.
			int currentIndex = i;
			MissionData mission = currentChapter.Missions[currentIndex];
			
			missionCell = GameObject.Instantiate(_MissionCellPrefab) as GameObject;
			MissionSelectCommanderCell cellScript = missionCell.GetComponent<MissionSelectCommanderCell>();

			// only add IDs for missions we actually have
			_MissionIds.Add(mission.MissionId);

			// Set Info
			cellScript.CommanderAvatar.SetSpriteFromKey(mission.Commander.TorsoLargeImageResourceKey, mission.Commander.TorsoLargePlaceholderResourceKey);
			cellScript.IsDefeated = mission.IsDefeated;
			cellScript.IsAvailable = mission.IsAvailable;
			cellScript.Chapter = currentChapter;
			cellScript.Mission = mission;
			cellScript.SetStars(mission.StarsEarned);
			cellScript.IsSelected = false;
			cellScript.CommanderName = mission.Commander.Name;
			
			// This test depends only on the profile and chapter, not on the loop's mission, so it
			// gives the same answer on every iteration.
			if (CampaignData.CurrentCampaign.GetMissionWithIndex(localProfile.MissionData.NextMissionIndex).Chapter == currentChapter.Index)
			{
				// If their next scheduled mission is within this chapter, select the cell they would be starting their next mission in
				if (localProfile.MissionData.NextMissionId == mission.MissionId) 
				{
					equipCellScript = cellScript;
					startingIndex = currentIndex;
				}
			}
			else if (equipCellScript == null || cellScript.IsAvailable) 
			{
				// otherwise, select the last mission they can currently do
				equipCellScript = cellScript;
				startingIndex = currentIndex;
			}
			
			// toggle progress bar
			if(!mission.IsAvailable)
			{
				_FullProgress = false;
			}
			
			cellScript.RingTexture.gameObject.GetComponent<OverdriveButton>().onClick.AddListener(() => _SelectCell(cellScript, currentIndex, false));

			// Add to the chapter view
			if (mission.IsInBranchWithPrev)
			{
				GameObject branchObj = GameObject.Instantiate(_BranchPrefab) as GameObject;
				
				_SetParent(branchObj.transform, _MissionRect);
				_SetParent(prevMissionCell.transform, branchObj.transform);
				_SetParent(missionCell.transform, branchObj.transform);
			}
			else if ( !mission.IsInBranchWithNext)
			{
				_SetParent(missionCell.transform, _MissionRect);
			}

			prevMissionCell = missionCell;
		}

		// Passing true skips the flavor voice-over. The initial selection still sends a game-mode
		// request.
		_SelectCell(equipCellScript, startingIndex, true);

		// Add padding if there are less than the required amount of missions
		if (_MissionRect.childCount <= MISSION_COUNT_PADDING_THRESHOLD)
		{
			_MissionRect.GetComponent<HorizontalLayoutGroup>().padding.right = LARGE_PADDING;
		}
	}

	protected override void Refresh()
	{
		SetProgressBar();
	}
}
