/*
 * Shows the chapter list and opens the chosen chapter. Selection and layout events are subscribed
 * on WillTransitionIn. Each layout scrolls to the profile's current chapter. On appearing, it
 * disables the unlocked cell buttons gathered by the binding and starts cutscenes for the
 * campaign's first mission with those buttons. Choosing a chapter stores its row as
 * SelectedChapter, which ChapterMissionSelectVC reads to pick its chapter, then performs the
 * "_Push" segue.
 */
using System.Collections.Generic;
using Cyvavio;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Bridge;
using Cyvavio.RequestService;
using DG.Tweening;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;


public class ChapterSelectVC : ViewController
{
	[SerializeField] private ListView _ChapterList;
	[SerializeField] private ChapterSelectCellBinding _ChapterSelectCellBinding;
	[SerializeField] private CutSceneController _CutSceneController;

	private bool _HighlightingButton = false;

    protected override void WillTransitionIn()
    {
        base.WillTransitionIn();
        
        ((ChapterSelectCellBinding)_ChapterList.CellBinding).DidSelectChapter += _DidSelectChapter;
        // Both subscriptions made here are removed in UnregisterCallbacks.
        _ChapterList.OnLayoutListView += HandleDidLayoutListView;
    }

    protected override void DidTransitionIn()
    {
        base.DidTransitionIn();
        
        SceneDirector.Instance.OnboardingDirector.SetOnboardingPhase();

		// Only the campaign's first mission is passed to the cutscene controller.
		HashSet<string> MissionIds = new HashSet<string>();
		MissionIds.Add(CampaignData.CurrentCampaign.GetAllMissions()[0].MissionId);

		// The buttons are disabled before the cutscenes start, and the same list is handed to
		// StartCutScenes.
		if (_ChapterSelectCellBinding.ButtonToActivateAfterCutscene != null)
		{
			for (int i = 0; i < _ChapterSelectCellBinding.ButtonToActivateAfterCutscene.Count; i++) 
			{
				_ChapterSelectCellBinding.ButtonToActivateAfterCutscene [i].interactable = false;
			}
		}

		_CutSceneController.StartCutScenes(MissionIds, _ChapterSelectCellBinding.ButtonToActivateAfterCutscene);

		
	}

    protected override void RegisterCallbacks()
    {
        base.RegisterCallbacks();
        
		SceneDirector.Instance.OverlayDirector.OnSceneStart += SceneStarted;
		SceneDirector.Instance.OverlayDirector.OnSceneEnd += SceneEnded;
    }
	
    protected override void UnregisterCallbacks()
    {
        base.UnregisterCallbacks();
        
        SceneDirector.Instance.OverlayDirector.OnSceneStart -= SceneStarted;
        SceneDirector.Instance.OverlayDirector.OnSceneEnd -= SceneEnded;
        ((ChapterSelectCellBinding)_ChapterList.CellBinding).DidSelectChapter -= _DidSelectChapter;
        _ChapterList.OnLayoutListView -= HandleDidLayoutListView;
    }

	public override void NavigationControllerBackPressed(NavigationController navigationController)
	{
		// A newly constructed Match is queried for remote players to decide whether leaving needs
		// confirmation.
		Cyvavio.MatchService.Match currentMatch = new Cyvavio.MatchService.Match();
		
		if(currentMatch.HasRemotePlayers)
		{
			AlertView exitMatchAlert = AlertView.CreateInstance("carSelect.clientExitMatchAlert.title", "lobbyTeardown.hostDisband.message");
			// Only OK goes back. Cancel closes the alert with no callback.
			exitMatchAlert.SetButtonOne("cyvavioButton.ok", () => {
				base.NavigationControllerBackPressed(NavigationController);
			});
			exitMatchAlert.SetCancelButton("cyvavioButton.cancel", null);
			exitMatchAlert.ShowAlertView(gameObject);
		}
		else
		{
			base.NavigationControllerBackPressed(NavigationController);
		}
	}

	private void SceneStarted(string scene)
	{
		// Only this onboarding scene makes the first row's glow pulse. SceneEnded stops it at the
		// next scene end.
		if (scene == "onboardingScene_PostStoryPopup_CrashBot" ) 
		{
			_HighlightingButton = true;

			OverdriveImage tutGlow = (_ChapterList.VisibleCellAtIndexPath(new IndexPath(0, 0)) as ChapterSelectCell).TutorialGlow;

			tutGlow.gameObject.SetActive(true);
			tutGlow.DOFade(0.25f, 0.7f).SetLoops(-1, LoopType.Yoyo);
		}
	}

	private void SceneEnded(string scene)
	{
		if (_HighlightingButton) 
		{
			_HighlightingButton = false;

			OverdriveImage tutGlow = (_ChapterList.VisibleCellAtIndexPath(new IndexPath(0, 0)) as ChapterSelectCell).TutorialGlow;

			tutGlow.DOKill();
			tutGlow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs on every layout of the list, so the view returns to the current chapter's row after
	/// each one.
	/// </summary>
	private void HandleDidLayoutListView()
	{
        ScrollTo((uint)ApplicationServices.ProfileService.GetLocalProfile().GetCurrentChapter());
	}

	
    /// <summary>
    /// The index is the tapped row, as passed by the binding's click listener.
    /// </summary>
    private void _DidSelectChapter(ChapterData chapter, uint index)
    {
		ApplicationServices.ProfileService.GetLocalProfile().SelectedChapter = index;
		PerformSegueWithIdentifier("_Push");
    }

    public void ScrollTo(uint index)
    {
        _ChapterList.ScrollToIndex(new IndexPath(0, index));
    }
}
