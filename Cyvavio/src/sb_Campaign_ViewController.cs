/*
 * Runs the campaign commander-select screen. On entry it may present a vehicle gate modal when
 * hosting is not allowed. It also subscribes to the cell binding's mission and chapter events and
 * the data source's resize event, shows the total stars and selects the last unlocked mission.
 * Selecting an unlocked mission builds a GameConfig for it and enables Go only after lobby
 * configuration succeeds; Go then segues to game config. When a cell finishes shrinking, the list
 * scrolls to the selected index and then activates, zooms and shows the panel for that cell. Three
 * DevButton methods overwrite local campaign progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cyvavio;
using Cyvavio.Core.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Audio;
using Cyvavio.DriveEngine;
using static Cyvavio.ApplicationServices;
using Cyvavio.Core.Utilities;

public class sb_Campaign_ViewController : ViewController 
{
	[SerializeField]	private Cyvavio.UI.OverdriveButton	_GoButton;
	[SerializeField]	private Cyvavio.UI.OverdriveButton	_AboutButton;
	[SerializeField]	private sb_CampaignCellBinding	_CampaignCellBinding;
	[SerializeField]	private sb_CampaignDataSource	_CampaignDataSource;
	[SerializeField]	private OverdriveText _TotalStarsText;
	[SerializeField]	private ListView _CommanderListView;
	/// <summary>
	/// The same offset is passed to ScrollToIndex and AnimateToIndex, so the selected cell lands in
	/// the same place either way.
	/// </summary>
	[SerializeField]	private float _CommanderScrollOffset;
	[SerializeField]	private int   _ScrollAnimationMilliseconds;
	[SerializeField]	private CyvavioButtonEventOverride_DynamicDownload _DynamicDownloadButtonOverride;

	/// <summary>
	/// -1 means nothing has been selected yet; it is clamped with Math.Max(0, ...) before each
	/// scroll.
	/// </summary>
	private int _SelectedIndex = -1;
	private CampaignMission _SelectedMission;
	/// <summary>
	/// Set in WillTransitionIn and read by HandleMissionSelected to turn a commander's project name
	/// into a manifest index.
	/// </summary>
	private DynamicDownloadManifestScriptableObject _DynamicDownloadManifest = null;

	/// <summary>
	/// Kept so HandleChapterSelected can remove the previous locked view before it adds another.
	/// </summary>
	private ContentLockedView _ContentLockedView;

	//Debug - star n mission from entered Commander
	[DevButton]
	private void NStarSelectedCommander(uint n)
	{
		// Works on a mutable copy of the local profile's campaign data; nothing reaches the
		// profile until the GetClad calls at the end.
		MutableCampaignProfileData campaignProfileData = CampaignProfileData.GetMutable(ApplicationServices.ProfileService.GetLocalProfile().CampaignProfileData);
		MutableCampaignSaveData profileSave;
		// If the current campaign has no save entry yet, an empty one is created and stored under
		// its identifier.
		if(campaignProfileData.CampaignSaveData.ContainsKey(ApplicationServices.CampaignService.CurrentCampaign.Identifier))
		{
			profileSave = campaignProfileData.CampaignSaveData[ApplicationServices.CampaignService.CurrentCampaign.Identifier];
		}
		else
		{
			profileSave = new MutableCampaignSaveData();
			campaignProfileData.CampaignSaveData[ApplicationServices.CampaignService.CurrentCampaign.Identifier] = profileSave;
		}

		// Mathf.Min caps n at 3, and n, being unsigned, is never below 0; for example, n = 5
		// becomes 3.
		n = (uint)UnityEngine.Mathf.Min(3, UnityEngine.Mathf.Max(n, 0));

		string currentChapterId = _SelectedMission.Chapter.ChapterId;
		if(!profileSave.CampaignChapters.ContainsKey(currentChapterId))
		{
			profileSave.CampaignChapters[currentChapterId] = new MutableCampaignChapter();
		}

		// A new mission record replaces any existing one, so earlier completions for this
		// commander are dropped rather than merged.
		MutableCampaignMission currentMission = new MutableCampaignMission();
		profileSave.CampaignChapters[currentChapterId].CampaignMissions[_SelectedMission.CommanderId.ToString()] = currentMission;
		currentMission.CompletedTasks.Clear();
		for(int i=0; i<n; i++)
		{
			// Tasks are completed in list order, so n = 2 marks the first two directed tasks.
			string completedTask = _SelectedMission.DirectedTaskNames[i];
			currentMission.CompletedTasks.Add(completedTask);
		}

		//player prefs
		ApplicationServices.ProfileService.GetLocalProfile().CampaignProfileData = CampaignProfileData.GetClad(campaignProfileData);
		// The in-memory profile and the saved data each get their own GetClad conversion of the
		// same mutable data.
		ApplicationServices.ProfileService.SaveProfileCampaignData(CampaignProfileData.GetClad(campaignProfileData));
	}

	//Debug - star n mission in each commander of current campaign
	[DevButton]
	private void NStarAllInCurrentChapter(uint n)
	{
		MutableCampaignProfileData campaignProfileData = CampaignProfileData.GetMutable(ApplicationServices.ProfileService.GetLocalProfile().CampaignProfileData);
		MutableCampaignSaveData profileSave;
		if(campaignProfileData.CampaignSaveData.ContainsKey(ApplicationServices.CampaignService.CurrentCampaign.Identifier))
		{
			profileSave = campaignProfileData.CampaignSaveData[ApplicationServices.CampaignService.CurrentCampaign.Identifier];
		}
		else
		{
			profileSave = new MutableCampaignSaveData();
			campaignProfileData.CampaignSaveData[ApplicationServices.CampaignService.CurrentCampaign.Identifier] = profileSave;
		}

		n = (uint)UnityEngine.Mathf.Min(3, UnityEngine.Mathf.Max(n, 0));

		string currentChapterId = _SelectedMission.Chapter.ChapterId;
		if(!profileSave.CampaignChapters.ContainsKey(currentChapterId))
		{
			profileSave.CampaignChapters[currentChapterId] = new MutableCampaignChapter();
		}
		// This applies the same overwrite as NStarSelectedCommander to every mission in the
		// selected mission's chapter.
		for(int j=0; j<_SelectedMission.Chapter.Missions.Length; j++)
		{
			MutableCampaignMission currentMission = new MutableCampaignMission();
			profileSave.CampaignChapters[currentChapterId].CampaignMissions[_SelectedMission.Chapter.Missions[j].CommanderId.ToString()] = currentMission;
			currentMission.CompletedTasks.Clear();
			for(int i=0; i<n; i++)
			{
				string completedTask = _SelectedMission.Chapter.Missions[j].DirectedTaskNames[i];
				currentMission.CompletedTasks.Add(completedTask);
			}
		}

		//player prefs
		ApplicationServices.ProfileService.GetLocalProfile().CampaignProfileData = CampaignProfileData.GetClad(campaignProfileData);
		ApplicationServices.ProfileService.SaveProfileCampaignData(CampaignProfileData.GetClad(campaignProfileData));
	}

	//Debug - star n mission in each commander of all campaigns
	[DevButton]
	private void NStarAllCommanders(uint n)
	{
		MutableCampaignProfileData campaignProfileData = CampaignProfileData.GetMutable(ApplicationServices.ProfileService.GetLocalProfile().CampaignProfileData);
		MutableCampaignSaveData profileSave;
		if(campaignProfileData.CampaignSaveData.ContainsKey(ApplicationServices.CampaignService.CurrentCampaign.Identifier))
		{
			profileSave = campaignProfileData.CampaignSaveData[ApplicationServices.CampaignService.CurrentCampaign.Identifier];
		}
		else
		{
			profileSave = new MutableCampaignSaveData();
			campaignProfileData.CampaignSaveData[ApplicationServices.CampaignService.CurrentCampaign.Identifier] = profileSave;
		}

		n = (uint)UnityEngine.Mathf.Min(3, UnityEngine.Mathf.Max(n, 0));

		// Walks each chapter of the current campaign and creates missing chapter entries before
		// overwriting every mission in it.
		for(int i=0; i<ApplicationServices.CampaignService.CurrentCampaign.Chapters.Length; i++)
		{
			string currentChapterId = ApplicationServices.CampaignService.CurrentCampaign.Chapters[i].ChapterId;
			if(!profileSave.CampaignChapters.ContainsKey(currentChapterId))
			{
				profileSave.CampaignChapters[currentChapterId] = new MutableCampaignChapter();
			}
			for(int j=0; j<ApplicationServices.CampaignService.CurrentCampaign.Chapters[i].Missions.Length; j++)
			{
				MutableCampaignMission currentMission = new MutableCampaignMission();
				profileSave.CampaignChapters[currentChapterId].CampaignMissions[ApplicationServices.CampaignService.CurrentCampaign.Chapters[i].Missions[j].CommanderId.ToString()] = currentMission;
				currentMission.CompletedTasks.Clear();
				for(int k=0; k<n; k++)
				{
					string completedTask = ApplicationServices.CampaignService.CurrentCampaign.Chapters[i].Missions[j].DirectedTaskNames[k];
					currentMission.CompletedTasks.Add(completedTask);
				}
			}
		}

		//player prefs
		ApplicationServices.ProfileService.GetLocalProfile().CampaignProfileData = CampaignProfileData.GetClad(campaignProfileData);
		ApplicationServices.ProfileService.SaveProfileCampaignData(CampaignProfileData.GetClad(campaignProfileData));
	}

	protected override void WillTransitionIn()
	{
		// When hosting is not allowed, any modal is dismissed and the vehicle gate modal is shown;
		// the rest of the setup still runs beneath it.
		if( !ApplicationServices.ContentUnlockService.CanHostGames() )
		{
			NavigationController.DismissModal();
			var vgModal = NavigationController.PresentModal("ff_vehicle_gate_modal") as sb_FoxtrotVehicleGate_Modal;
			vgModal.OnVehicleGateCompleteEvent += OnVehicleGateSuccess;
			vgModal.OnVehicleGateClosedEvent += OnVehicleGateClosed;
		}

		// Go stays disabled until a mission's lobby configuration reports success in
		// HandleMissionSelected.
		_GoButton.interactable = false;

		//Get the Dynamic Download Manifest for this main asset bundle
		_DynamicDownloadManifest = DynamicDownloadManifestScriptableObject.Instance;

		ApplicationServices.CampaignService.SetCampaignGame( ApplicationServices.CampaignService.CurrentCampaign.Identifier );

		CampaignMission currentMission = ApplicationServices.CampaignService.CurrentCampaign.LastUnlockedMission;
		// The list is force-initialized before the handlers are attached and before SelectCell at
		// the end of this method.
		_CommanderListView.ForceInitialize();

		// Handlers are attached before the closing SelectCell, so any event that call raises
		// reaches this controller.
		_CampaignCellBinding.OnMissionSelected += HandleMissionSelected;
		_CampaignCellBinding.OnChapterSelected += HandleChapterSelected;
		_CampaignDataSource.OnChangeCellSizeComplete += HandleChangeCellSizeComplete;

		_GoButton.onClick.AddListener(SegueToGameConfig);

		// Shows earned over total, for example 14/45.
		_TotalStarsText.text = ApplicationServices.CampaignService.TotalStarsEarned.ToString() + "/" + ApplicationServices.CampaignService.TotalStarsInCampaign.ToString();

		_CampaignCellBinding.SelectCell( currentMission, true );
	}

	protected override void DidTransitionIn()
	{
		// The game modes that the last won mission unlocked are celebrated once, over the campaign it returns to.
		List<CelebrationUnlockData> unlocks = ApplicationServices.CampaignService.GameModesUnlocked.Select(mode => new CelebrationUnlockData { IconKey = string.Empty, Text = Localization.Get(GameType.GetGameType(mode).Name) }).ToList();
		// The list is built before GameModesUnlocked is cleared, so the modal still gets the
		// entries, and a later entry finds nothing to celebrate.
		if( unlocks.Count > 0 )
		{
			ApplicationServices.CampaignService.GameModesUnlocked.Clear();
			CelebrationUnlockModal celebration = NavigationController.PresentModal("unlock_celebration_modal") as CelebrationUnlockModal;
			celebration.ShowUnlocks( unlocks, 3f );
		}
	}

	public void OnVehicleGateSuccess(sb_FoxtrotVehicleGate_Modal vc)
	{
		// Both gate handlers unsubscribe both events, so the modal keeps no handler on this
		// controller whichever way it ends.
		vc.OnVehicleGateCompleteEvent -= OnVehicleGateSuccess;
		vc.OnVehicleGateClosedEvent -= OnVehicleGateClosed;
	}

	public void OnVehicleGateClosed(sb_FoxtrotVehicleGate_Modal vc)
	{
		vc.OnVehicleGateCompleteEvent -= OnVehicleGateSuccess;
		vc.OnVehicleGateClosedEvent -= OnVehicleGateClosed;
		//We know we don't have the requisite number of vehicles - pop us the heck out of here!
		NavigationController.Goto("[root]:home");
	}

	protected override void WillTransitionOut()
	{
		// The badged-commander pref is deleted, if present, every time this screen is left.
		if( CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.CampaignBadgedCommander) )
		{
			CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.CampaignBadgedCommander);
		}
	}

	private CampaignMission GetCurrentMission()
	{
		return ApplicationServices.CampaignService.CurrentCampaign.CurrentMission;
	}

	private void SegueToGameConfig()
	{
		NavigationController.Segue("gameconfig_storyboard");
	}

	private void PlayIntroAudio()
	{
		// CommanderId is narrowed to ushort for the emotion event; the intro passes true as a
		// third argument, while the taunt does not.
		Cyvavio.ApplicationServices.EmotionService.PostCommanderEmotionEvent((ushort) _SelectedMission.CommanderId, Cyvavio.DriveEngine.EmotionService.CommanderEmotionEvent.Highlighted, true);
	}

	private void PlayTauntAudio()
	{
		Cyvavio.ApplicationServices.EmotionService.PostCommanderEmotionEvent((ushort) _SelectedMission.CommanderId, Cyvavio.DriveEngine.EmotionService.CommanderEmotionEvent.Deselected);
	}

	private void HandleChangeCellSizeComplete( int index, bool growing, bool initial )
	{
		//We only want to handle logic on shrink - the grow is a signal that we have completed setting up our cells
		if( !growing )
		{
			//Set our new size to false
			_CampaignCellBinding.TrySetActiveForCell( index, false );

			// _SelectedIndex is read when the animation finishes, not when it starts, so a
			// selection made during the scroll decides which cell is activated and zoomed.
			_CommanderListView.AnimateToIndex( Math.Max(0, _SelectedIndex), _ScrollAnimationMilliseconds, () => {

				//Enable our cell
				_CampaignCellBinding.TrySetActiveForCell( _SelectedIndex, true );

				//Set the position of our cell
				_CampaignCellBinding.SetZoom( _SelectedIndex );

				//Show our panel
				_CampaignDataSource.ShowPanelForCell(_SelectedIndex);

			}, _CommanderScrollOffset );
		}
		else
		{
			//Setting the Listening state for the cell to false
			_CampaignCellBinding.ListIsAnimating = false;
		}
	}

	private void HandleMissionSelected( CampaignMission mission, int index )
	{
		// A locked mission only opens the mission detail subview; selection, config and the Go
		// button are left unchanged.
		if( !mission.IsUnlocked )
		{
			sb_MissionDetail_View modal = NavigationController.ForegroundView.AddSubview("missiondetail") as sb_MissionDetail_View;
			modal.Initialize( mission.CommanderId );
			return;
		}

		//If this is the first one we've selected - instantly move to this position
		if( _CampaignCellBinding.SelectedIndex < 0 )
		{
			//Ensure our index is at the value we expect
			_CommanderListView.ScrollToIndex( Math.Max(0, index), _CommanderScrollOffset );
		}

		// The old and new missions are compared before the field is overwritten, so selecting the
		// same mission again skips the intro audio.
		bool commanderChanged = _SelectedMission != mission;
		_SelectedMission = mission;

		string commanderIconKey = CommanderType.GetCommanderType(_SelectedMission.CommanderId).FullBodyImageResourceKey;
		// The commander's full-body image key is mapped to a project name, and then to the
		// manifest index that the download button override depends on.
		string ramsProjectDependancy = ResourceCache.sInstance.GetRamsProjectDependancyFromKey(commanderIconKey);
		_DynamicDownloadButtonOverride.SetContentPackDependancyByIndex(_DynamicDownloadManifest.GetProjectIndexFromProjectName(ramsProjectDependancy));
		// The dynamic download override is off for the first chapter (Index 0) and on for every
		// other chapter.
		_DynamicDownloadButtonOverride.enabled = _SelectedMission.Chapter.Index == 0 ? false : true;

		// The tutorial flag is sent on every unlocked selection, true or false, so it follows the
		// latest commander.
		if( ApplicationServices.TrainingOverlayService.ShouldShowIconForCommander( mission.CommanderId ) )
		{
			Cyvavio.ApplicationServices.GameService.SendSetIsTutorial( true );
		}
		else
		{
			Cyvavio.ApplicationServices.GameService.SendSetIsTutorial( false );
		}

		//Intro audio only should be played if the Commander has changed
		if(commanderChanged)
		{
			//Play Intro Audio
			PlayIntroAudio();
		}

		// Every selection replaces the global GameConfig with one built for this mission, which
		// takes the current request session.
		ApplicationServices.GameConfig = GameConfig.GetGameConfigForMission( mission );
		ApplicationServices.GameConfig.Session = GameManager.RequestSession;

		// Go is enabled, and the campaign mission set, only inside this success branch; a failed
		// configuration leaves both as they were.
		ApplicationServices.GameConfig.ConfigureLobby( (bool success) => {

			if( success )
			{
				//Update our campaign that we have selected a mission
				ApplicationServices.CampaignService.SetCampaignMission( mission );

				_GoButton.interactable = true;
			}
		});

		//Set our new index to the current index to disallow unwanted calls
		_SelectedIndex = index;
	}

	private void HandleChapterSelected( CampaignChapter chapter )
	{
		//Play the lock sound effect
		GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Content_Locked);

		//Create our message based on missing Stars or a lock requirement
		int starsNeededForUnlock = (int)(chapter.UnlockStars - ApplicationServices.CampaignService.TotalStarsEarned);
		bool moreStarsNeeded = starsNeededForUnlock > 0;

		// The chapter before the locked one is read at Index - 1, so chapter.Index must be at
		// least 1; zero stars on that chapter's last mission counts as commanders still to beat.
		CampaignChapter currentChapter = ApplicationServices.CampaignService.CurrentCampaign.Chapters[chapter.Index - 1];
		CampaignMission finalMission = currentChapter.Missions[currentChapter.Missions.Length - 1];
		bool moreCommandersToBeat = finalMission.StarsEarned == 0;

		//Create our message
		string messageString = string.Empty;
		// The commanders check wins over the stars check, and when neither holds the message stays
		// empty.
		if( moreCommandersToBeat )
		{
			//Prioritize our message. We want to know about the Commanders 
			messageString = Localization.Get("chapter.locked.beatAllCommanders");
		}
		else if( moreStarsNeeded )
		{
			messageString = string.Format(Localization.Get("chapter.locked.details"), starsNeededForUnlock);
		}

		//Remove our previous ContentLockedView - just to be safe
		NavigationController.ForegroundView.RemoveSubview( _ContentLockedView );

		//Present our modal
		_ContentLockedView = NavigationController.ForegroundView.AddSubview("locked_content", Cyvavio.Core.UI.Navigation.Animation.FadeIn) as ContentLockedView;
		// The click handler captures moreCommandersToBeat and moreStarsNeeded from this call,
		// removes the view _ContentLockedView refers to at click time, then selects either the
		// last unlocked mission or the first mission across chapters with fewer than three stars.
		_ContentLockedView.Initialize( messageString );

		//Set our button behaviour to remove the view
		_ContentLockedView.OnButtonClicked += () => {

			//Remove our ContentLockedView
			NavigationController.ForegroundView.RemoveSubview( _ContentLockedView, Cyvavio.Core.UI.Navigation.Animation.FadeOut );

			//Depending on what status this selection was
			if( moreCommandersToBeat )
			{
				//Select our highest unlocked, unselected Commander
				_CampaignCellBinding.SelectCell( ApplicationServices.CampaignService.CurrentCampaign.LastUnlockedMission, true );
			}
			else if( moreStarsNeeded )
			{
				//Loop through our chapters
				for( int i = 0; i < ApplicationServices.CampaignService.CurrentCampaign.Chapters.Length; i++ )
				{
					//Loop through our currentChapter's missions
					for( int x = 0; x < ApplicationServices.CampaignService.CurrentCampaign.Chapters[i].Missions.Length; x++ )
					{
						//Get our current mission
						CampaignMission currentMission = ApplicationServices.CampaignService.CurrentCampaign.Chapters[i].Missions[x];

						//If this mission doesn't have all three stars
						if( currentMission.StarsEarned < 3 )
						{
							//Select this mission
							_CampaignCellBinding.SelectCell( currentMission, true );

							//Based on our premise we can stop this function and return
							return;
						}
					}
				}
			}
		};
	}
}
