/*
 * Loads campaign definitions from JSON resources into campaigns, chapters and missions, then
 * tracks campaign play against the local profile's saved progress. A campaign game runs in this
 * order: SetCampaignGame picks the first mission, OnGameStarted records the task names already
 * completed and activates the mission's directed tasks, and OnDirectedTaskCompleted records each
 * active task that fires. OnDirectedTaskPostGame then deactivates those tasks, picks out the newly
 * earned ones, awards coins, saves results and handles commander, game mode and tier unlocks.
 * Initialization, event hookup and SetCampaignGame act only when the Campaign_Refactor feature is
 * enabled. Star counts, defeated commanders and completed tasks are read from the profile save
 * data whose campaign id matches CurrentCampaign.
 */
using System;
using Cyvavio.Core.Utilities;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.RequestService;
using System.Linq;
using System.Collections.Generic;
using System.IO;

public class CampaignService : IService {
	private Dictionary<string, Campaign> _CampaignsDict = new Dictionary<string, Campaign>();
	/// <summary>
	/// Directed tasks of the current mission while a campaign game runs, or null when none are
	/// active; completion events are matched against it.
	/// </summary>
	private DirectedTaskMeta[] _ActiveTasks;
	private List<DirectedTaskMeta> _TasksCompleted = new List<DirectedTaskMeta>();
	/// <summary>
	/// The part of _TasksCompleted whose names were not already in the profile before the game;
	/// coin rewards are summed from this list.
	/// </summary>
	private List<DirectedTaskMeta> _NewTasksCompleted = new List<DirectedTaskMeta>();
	/// <summary>
	/// Completed task names collected from save data at game start; it is appended to and never
	/// cleared here, and repeated names do not change the Contains checks made on it.
	/// </summary>
	private List<string> _CompletedMissionIds = new List<string>();
	private Dictionary<uint, string> _CommanderStringDict = new Dictionary<uint, string>();
	private List<uint> _GameModesUnlocked = new List<uint>();
	private bool _IsDataRequestCompleted = false;

	/// <summary>
	/// Loads the campaign definitions and requests profile campaign data. Fills
	/// IsDataRequestCompleted when that data arrives, and hooks task completion events. The
	/// post-game handler is hooked separately in RegisterForGamepadEvents.
	/// </summary>
	public void Initialize() {
		if (ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Campaign_Refactor)) {
			LoadCampaignJson();
			GetCampaignProfileData();

			ApplicationServices.ProfileService.OnLocalProfileCampaignDataUpdated += OnReceiveCampaignData;

			ApplicationServices.DirectedTaskService.OnDirectedTaskComplete += OnDirectedTaskCompleted;
			TierIndexUnlocked = 0;
			IsTierUnlockedThisGame = false;
		}
	}

	public void Uninitialize() {
		if (ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Campaign_Refactor)) {
			// Removing a handler that was never added leaves a C# event unchanged, so the
			// post-game unsubscribe below is harmless if RegisterForGamepadEvents never ran.
			ApplicationServices.ProfileService.OnLocalProfileCampaignDataUpdated -= OnReceiveCampaignData;

			ApplicationServices.DirectedTaskService.OnDirectedTaskComplete -= OnDirectedTaskCompleted;
			ApplicationServices.DirectedTaskService.OnDirectedTaskPostGameEvent -= OnDirectedTaskPostGame;
			_IsDataRequestCompleted = false;
		}
	}

	/// <summary>
	/// Returns the first value the dictionary enumerates. With no campaign loaded, indexing the
	/// empty list throws.
	/// </summary>
	public Campaign CurrentCampaign { get { return _CampaignsDict.Values.ToList<Campaign>()[0]; } }
	public bool IsDataRequestCompleted { get { return _IsDataRequestCompleted; } }

	public List<uint> GameModesUnlocked { get { return _GameModesUnlocked; } }

	/// <summary>
	/// Tears down the current game and asks for a new lobby. Only on a successful response does it
	/// remove the locked-content view, start a campaign game and navigate to the campaign screen; a
	/// failed response does nothing.
	/// </summary>
	public void LoadCampaignView(ContentLockedView contentLockedView) {
		SceneDirector.Instance.Context.Lobby.DestroyGame ();
		var request = new CreateLobbyRequest (false, (Response res, bool success) => {
			if (success) {
				GameManager.NavigationController.ForegroundView.RemoveSubview (contentLockedView, Animation.FadeOut);
				ApplicationServices.CampaignService.SetCampaignGame(ApplicationServices.CampaignService.CurrentCampaign.Identifier);
				GameManager.NavigationController.Goto ("[root]:home/imf_playmode/[campaign_storyboard]:campaign");
			}
		});
		GameManager.RequestSession.SendRequest (request);
	}

	public void RegisterForGamepadEvents() {
		if (ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Campaign_Refactor)) {
			// Without a local gamepad, game start is not hooked, so OnGameStarted never activates
			// mission tasks, but the post-game handler is still registered.
			if (ApplicationServices.GameService.LocalGamepad != null) {
				ApplicationServices.GameService.LocalGamepad.OnUserPromptGameStartEvent += OnGameStarted;
			}

			ApplicationServices.DirectedTaskService.OnDirectedTaskPostGameEvent += OnDirectedTaskPostGame;
		}
	}

	public void UnregisterForGamepadEvents() {
		if (ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Campaign_Refactor)) {
			if (ApplicationServices.GameService.LocalGamepad != null) {
				ApplicationServices.GameService.LocalGamepad.OnUserPromptGameStartEvent -= OnGameStarted;
			}

			ApplicationServices.DirectedTaskService.OnDirectedTaskPostGameEvent -= OnDirectedTaskPostGame;
		}
	}

	private void OnReceiveCampaignData() 
	{
		_IsDataRequestCompleted = true;
	}

	private void GetCampaignProfileData() {
		ApplicationServices.ProfileService.RequestProfileCampaignData();
	}

	public void SetCampaignGame(string campaignId) {
		if (!ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Campaign_Refactor)) {
			return;
		}

		// An unknown id leaves IsCampaignGame and the current mission unchanged.
		if (!_CampaignsDict.ContainsKey(campaignId)) {
			DAS.Warn("CampaignService.SetCampaignGame", string.Format("Campaign with id '{0}' could not be found.", campaignId));
			return;
		}

		// The chapter and mission are set on CurrentCampaign, starting at the first mission of its
		// first chapter; an empty chapter or mission array throws here.
		IsCampaignGame = true;
		CurrentCampaign.CurrentChapter = CurrentCampaign.Chapters [0];
		CurrentCampaign.CurrentMission = CurrentCampaign.CurrentChapter.Missions [0];
	}

	public void SetCampaignMission(CampaignMission mission) {
		CurrentCampaign.CurrentMission = mission;
	}

	public void ClearCampaignGame() {
		IsCampaignGame = false;
	}

	// Gets the commander types whom are selectable by this user.
	// This list can be used to determine which campaign chapters are 'locked'
	public IEnumerable<CommanderType> OutrankedCommanders {
		// Keeps commanders with a nonzero DisplayOrder whose open play unlock rank is not above
		// the profile's rank. For example, at rank 4 a commander needing rank 4 is kept and one
		// needing rank 5 is dropped.
		get {
			var localProfile = ApplicationServices.ProfileService.GetLocalProfile();
			return CommanderType.GetCommanderTypes().Values.Where(
				commander => commander.DisplayOrder != 0 && 
				!(commander.OpenPlayUnlockRank > localProfile.GetRank()));
		}
	}

	public IEnumerable<CommanderType> SelectableCommanders {
		get {
			return CommanderType.GetCommanderTypes().Values.Where(
				commander => commander.DisplayOrder != 0);
		}
	}

	public IEnumerable<CommanderType> DefeatedCommanders {
		get {
			// The HashSet keeps each commander once even if several save entries parse to the same
			// id.
			HashSet<CommanderType> defeatedCommanders = new HashSet<CommanderType>();

			var saveData = CurrentCampaignSaveData;
			if (saveData != null) {
				for (int chapterIdx = 0; chapterIdx < saveData.chapters.Length; ++chapterIdx) {
					for (int missionIdx = 0; missionIdx < saveData.chapters[chapterIdx].missions.Length; ++missionIdx) {
						// A mission counts as defeated once it has at least one completed task.
						// Its missionId is parsed as a commander id, so a non-numeric id throws.
						if (saveData.chapters[chapterIdx].missions[missionIdx].completedTasks.Length > 0) {
							defeatedCommanders.Add(CommanderType.GetCommanderType(uint.Parse(saveData.chapters[chapterIdx].missions[missionIdx].missionId)));
						}
					}
				}
			}

			return defeatedCommanders;
		}
	}

	public uint CoinsAwarded {
        // Rewards are summed as long and then cast to uint. For example, new tasks worth 50 and 25
        // give 75.
        get { return (uint)_NewTasksCompleted.Sum(t => (long)t.coinReward); }
    }

	public uint TotalStarsEarned {
		// Counts every completed task name across all chapters of the saved progress, one star per
		// name.
		get { return (uint)GetCompletedTaskIds().Count; }
	}

	public uint TotalStarsInCampaign {
		get { 
			uint count = 0;
			// Each directed task of each mission is one possible star. For example, two chapters
			// whose missions list 3, 3 and 3 tasks give 9.
			for (int chapters = 0; chapters < CurrentCampaign.Chapters.Length; ++chapters) {
				for (int missions = 0; missions < CurrentCampaign.Chapters[chapters].Missions.Length; ++missions) {
					count += (uint)CurrentCampaign.Chapters[chapters].Missions[missions].DirectedTaskNames.Length;
				}
			}
			return count; 
		}
	}

	public string[] TasksCompletedThisGame { get { return _TasksCompleted.Select(t => t.name).ToArray(); } }

	public uint StarsEarnedThisGame { get { return (uint)_TasksCompleted.Count; } }
	public uint NewStarsEarnedThisGame { get { return (uint)_NewTasksCompleted.Count; } }
	/// <summary>
	/// Returns positions in the current mission's task list, not task ids. For example, tasks [a,
	/// b, c] with b and c completed this game give [1, 2].
	/// </summary>
	public int[] StarIndicesCompletedThisGame { get {
			List<int> taskIndexList = new List<int>();
			List<string> taskNames = _TasksCompleted.Select(t => t.name).ToList();
			var currentMission = CurrentCampaign.CurrentMission;
			for (int i = 0; i < currentMission.DirectedTaskNames.Length; i++) {
				string task = currentMission.DirectedTaskNames[i];
				if (taskNames.Contains (task)) {
					taskIndexList.Add (i);
				}
			}
			return taskIndexList.ToArray ();
		} }

	private CampaignSaveData CurrentCampaignSaveData {
		get
		{
			// With Campaign_Refactor off no campaign is loaded, nor its save data asked for: none.
			if (!ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Campaign_Refactor)) {
				return null;
			}
			var saveData = ApplicationServices.ProfileService.GetLocalProfile ().CampaignProfileData.campaignSaveData;
			// Returns null when the profile has no entry for the current campaign's id.
			return saveData.FirstOrDefault(arg => arg.campaignId == ApplicationServices.CampaignService.CurrentCampaign.Identifier);
		}
	}

	public CampaignMission UnlockedCampaignMission {
		get;
		private set;
	}
	public uint TierIndexUnlocked { get; private set; }
	public bool IsTierUnlockedThisGame { get; private set; }
	public bool IsCampaignGame { get; private set; }

	private CampaignMissionData GetProfileMission(CampaignMission mission) {
		var saveData = CurrentCampaignSaveData;
		if (saveData != null) {
			for (int chapters = 0; chapters < saveData.chapters.Length; ++chapters) {
				// Chapters are matched by id, and missions by parsing missionId to a uint and
				// comparing it with the mission's CommanderId.
				if (saveData.chapters[chapters].chapterId == mission.Chapter.ChapterId) {
					for (int missions = 0; missions < saveData.chapters [chapters].missions.Length; ++missions) {
						if(uint.Parse(saveData.chapters[chapters].missions[missions].missionId) == mission.CommanderId) {
							return saveData.chapters[chapters].missions[missions];
						}
					}
					// The search stops after the first chapter with a matching id, so a mission
					// missing there yields null even if a later chapter shares that id.
					break;
				}
			}
		}
		return null;
	}
		
	public List<string> GetCompletedTasksForMission(CampaignMission mission) {
		var ret = new List<string>();
		var profileMission = GetProfileMission(mission);
		if (profileMission != null) {
			// The returned list is a new copy, so changing it leaves the save data untouched.
			ret.AddRange(profileMission.completedTasks);
		}
		return ret;
	}

	public List<string> GetCompletedTaskIds() {
		var ret = new List<string>();
		var saveData = CurrentCampaignSaveData;
		if (saveData != null) {
			for (int chapters = 0; chapters < saveData.chapters.Length; ++chapters) {
				for (int missions = 0; missions < saveData.chapters[chapters].missions.Length; ++missions) {
					ret.AddRange(saveData.chapters[chapters].missions[missions].completedTasks);
				}
			}
		}

		return ret;
	}

	public string GetCommanderStringForId(uint id) {
		if (_CommanderStringDict.ContainsKey (id)) {
			return _CommanderStringDict [id];
		}
		return string.Empty;
	}

	// This method is used for decoupling services from each other.
	// At time of writing, DirectedTaskService and ProfileService wouldn't know about each other if they were autonomous,
	// but are tightly coupled together in this method. Neither will know what this method does, and that is how it should be.
	private void OnGameStarted() {
		// Collect overall number of completed tasks
		var saveData = ApplicationServices.ProfileService.GetLocalProfile().CampaignProfileData.campaignSaveData;
		// This reads save data directly rather than through CurrentCampaignSaveData, so it does
		// not check the feature gate itself; it only runs when the gated setup hooked it.
		CampaignSaveData currentCampaignSaveData = saveData.FirstOrDefault(arg => arg.campaignId == ApplicationServices.CampaignService.CurrentCampaign.Identifier);

		if (currentCampaignSaveData != null) {
			for (int chapters = 0; chapters < currentCampaignSaveData.chapters.Length; ++chapters) {
				for (int missions = 0; missions < currentCampaignSaveData.chapters [chapters].missions.Length; ++missions) {
					_CompletedMissionIds.AddRange (currentCampaignSaveData.chapters [chapters].missions [missions].completedTasks);
				}
			}
		}

		// Any tasks left active from an earlier game are released before the current mission's
		// tasks are activated. Both calls return early when this is not a campaign game.
		DeactivateCurrentMissionTasks();
		ActivateCurrentMissionTasks();
		// Per-game results are reset only after activation, so a completion event arriving later
		// is recorded into the fresh lists.
		_TasksCompleted.Clear();
		_NewTasksCompleted.Clear();
		_GameModesUnlocked.Clear();
		UnlockedCampaignMission = null;
		TierIndexUnlocked = 0;
		IsTierUnlockedThisGame = false;
	}

	// This method is used for decoupling services from each other.
	// At time of writing, DirectedTaskService and ProfileService wouldn't know about each other if they were autonomous,
	// but are tightly coupled together in this method. Neither will know what this method does, and that is how it should be.
	private void OnDirectedTaskPostGame() {
		DeactivateCurrentMissionTasks();
		if (IsCampaignGame) {
			// Properly display the recently completed tasks
			_NewTasksCompleted.Clear();

			// A task is new when its name was not among the names collected at game start. For
			// example, completing a and b when a was saved earlier makes only b new.
			for (int completed = 0; completed < _TasksCompleted.Count; completed++) {
                if (!_CompletedMissionIds.Contains(_TasksCompleted[completed].name))
                    _NewTasksCompleted.Add(_TasksCompleted[completed]); // this task is new!
			}

			// The mission just played is captured before the save, and its commander is treated as
			// the one defeated.
			uint oldCommander = ApplicationServices.CampaignService.CurrentCampaign.CurrentMission.CommanderId;

			bool commanderUnlocked = false;
			// The unlock check reads LastUnlockedMission before SaveCampaignResults runs. It needs
			// the played mission to be the last unlocked one, to have no stars yet, and to have at
			// least one task completed this game.
			if (ApplicationServices.CampaignService.CurrentCampaign.LastUnlockedMission.StarsEarned == 0 
				&& ApplicationServices.CampaignService.CurrentCampaign.LastUnlockedMission == ApplicationServices.CampaignService.CurrentCampaign.CurrentMission
				&& _TasksCompleted.Count > 0) {
				commanderUnlocked = true;
			}

			ApplicationServices.ProfileService.AddCoins (CoinsAwarded);
			ApplicationServices.ProfileService.SaveCampaignResults(ApplicationServices.CampaignService.CurrentCampaign.CurrentMission, _TasksCompleted);

			if (commanderUnlocked) {
				// The new commander is read after the save, so it comes from whatever
				// LastUnlockedMission is at that point.
				int newCommmander = (int)ApplicationServices.CampaignService.CurrentCampaign.LastUnlockedMission.CommanderId;
				CheckForZFXUnlock(ApplicationServices.CampaignService.CurrentCampaign.CurrentMission);
				if (!ApplicationServices.ContentUnlockService.IsLegacyProfileExempt()) {
					uint[] gameModes = ApplicationServices.ContentUnlockService.GetUnlockedGameModesForCommander(oldCommander);
					string prefModes = string.Empty;
					// _GameModesUnlocked keeps only this game's modes; the union with stored
					// badges below affects just the analytics events and the saved preference.
					_GameModesUnlocked = gameModes.ToList();

					if (CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.CommaSeparatedUnlockedGameModeBadges)) {
						var modes = CyvavioPrefs.GetString(CyvavioPrefs.Prefs.CommaSeparatedUnlockedGameModeBadges, "");
						// Union removes duplicates and RemoveEmptyEntries skips an empty stored
						// string. For example, unlocked [3, 5] with stored "5,7" gives [3, 5, 7],
						// which is written back as "3,5,7"; a non-numeric stored entry makes
						// uint.Parse throw.
						gameModes = gameModes.Union(modes.Split(new string[] { ",", }, System.StringSplitOptions.RemoveEmptyEntries)
							 .Select(uint.Parse))
							.ToArray();
					}
					for (int modeIndex = 0; modeIndex < gameModes.Length; modeIndex++)
					{
						// One unlock event is sent for every mode in the merged list, including
						// modes that were already stored.
						DAS.Event("game.gamemode.unlock", gameModes[modeIndex].ToString(), new Dictionary<string, string>() { { "$data", GameType.GetGameType(gameModes[modeIndex]).Name } });
						prefModes += gameModes[modeIndex].ToString();
						if (modeIndex < gameModes.Length - 1) {
							prefModes += ",";
						}
					}
					CyvavioPrefs.SetString(CyvavioPrefs.Prefs.CommaSeparatedUnlockedGameModeBadges, prefModes);
				}
				CheckForUnlockedTier(oldCommander, (uint)newCommmander);
				DAS.Event("game.campaign_commander.unlock", newCommmander.ToString(), new Dictionary<string, string>(){ { "$data", CommanderType.GetCommanderType((uint)newCommmander).Name } });
				CyvavioPrefs.SetInt (CyvavioPrefs.Prefs.CampaignBadgedCommander, newCommmander);
				UnlockedCampaignMission = ApplicationServices.CampaignService.CurrentCampaign.LastUnlockedMission;
			}
		}
	}

	private void CheckForUnlockedTier(uint oldCommander, uint newCommander) {
		var defeatedCommander = CommanderType.GetCommanderType (oldCommander);
		var unlockedCommander = CommanderType.GetCommanderType (newCommander);

		// A tier counts as unlocked only when the two commanders' tiers differ.
		IsTierUnlockedThisGame = (defeatedCommander.Tier != unlockedCommander.Tier);

		if(IsTierUnlockedThisGame) {
			DAS.Event("game.tier.unlock", unlockedCommander.Tier.ToString(), new Dictionary<string, string>{{ "$data", Localization.Get(CommanderType.BADGE_RESOURCE_KEYS[unlockedCommander.Tier - 1])}});
			// Tiers are stored one-based and the index zero-based. For example, moving from tier 1
			// to tier 2 sends the badge key at index 1 and sets TierIndexUnlocked to 1.
			TierIndexUnlocked =  (uint) UnityEngine.Mathf.Max(0, unlockedCommander.Tier - 1);
		}
	}

	private void CheckForZFXUnlock(CampaignMission mission) {
		// Compares the mission with the unlock mission by reference; on a match it sets a
		// preference flag that other code can read.
		if(mission == ApplicationServices.ContentUnlockService.FXZUnlockMission) {
			DAS.Event("game.powerzone.unlock", mission.CommanderId.ToString(), null);
			CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.JustUnlockedFXZ, 1);

		}
	}

	private void OnDirectedTaskCompleted(ulong id) {
		DirectedTaskMeta completedTask = null;
		if (_ActiveTasks != null) {
			// Only events whose id belongs to an active mission task are recorded; events for any
			// other task are ignored.
			completedTask = _ActiveTasks.FirstOrDefault (t => t.eventId == id);
			if (completedTask != null) {
				_TasksCompleted.Add (completedTask);
			}
		}
	}

	private void ActivateCurrentMissionTasks() {
		if (!IsCampaignGame) {
			return;
		}

		// The array is sized to the mission's task names, and each named task is looked up and
		// activated by its event id.
		_ActiveTasks = new DirectedTaskMeta[CurrentCampaign.CurrentMission.DirectedTaskNames.Length];
		for (int i = 0; i < CurrentCampaign.CurrentMission.DirectedTaskNames.Length; ++i) {
			string missionTask = CurrentCampaign.CurrentMission.DirectedTaskNames [i];
			_ActiveTasks[i] = ApplicationServices.DirectedTaskService.GetDirectedTaskByName(missionTask);
			ApplicationServices.DirectedTaskService.ActivateDirectedTask(_ActiveTasks[i].eventId);
		}
	}

	private void DeactivateCurrentMissionTasks() {
		if (_ActiveTasks == null || !IsCampaignGame) {
			return;
		}

		for (int i = 0; i < _ActiveTasks.Length; ++i) {
			ApplicationServices.DirectedTaskService.DeactivateDirectedTask(_ActiveTasks[i].eventId);
		}
		// Clearing the array makes a second call a no-op and stops later completion events from
		// matching.
		_ActiveTasks = null;
	}

	private void LoadCampaignJson() {
		string campaignFolder = "basestation/config/campaign/";
		string campaignListPath = Cyvavio.DriveEngine.Platform.GetPathForResource (campaignFolder + "campaignFileList.json");
		var p = File.ReadAllText (campaignListPath);
		var listObj = new JSONObject (p, -2, false, false);
		// The list file names each campaign file under files.campaigns; each one is read from the
		// same folder.
		var files = listObj.GetField ("files").GetField ("campaigns").list;

		for (int file = 0; file < files.Count; ++file) {
			var campaignName = files [file].str;
			string campaignPath = Cyvavio.DriveEngine.Platform.GetPathForResource (campaignFolder + campaignName);
			var campaignStr = File.ReadAllText (campaignPath);

			var campaign = new JSONObject (campaignStr, -2, false, false);
			var campaignId = campaign.GetField ("id").str;

			var newCampaign = new Campaign (campaignId);
			var chaptersObj = campaign.GetField ("chapters").list;

			var chapters = new CampaignChapter[chaptersObj.Count];

			for (int chapter = 0; chapter < chaptersObj.Count; ++chapter) {
				var chapterJo = chaptersObj [chapter];
				// The chapter object is created before its missions so that each mission can be
				// given it, and its fields are filled in after the mission loop.
				chapters [chapter] = new CampaignChapter ();
				var chapterId = chapterJo.GetField ("id").str;
				var chapterName = chapterJo.GetField ("name").str;
				var starsRequired = (uint)chapterJo.GetField ("unlock_stars").n;
				var chapterMissionsObj = chapterJo.GetField ("missions").list;
				var chapterMissions = new CampaignMission[chapterMissionsObj.Count];
				for (int mission = 0; mission < chapterMissionsObj.Count; ++mission) {
					var commanderString = chapterMissionsObj [mission].GetField ("id").str;
					var commanderId = CommanderType.GetCommanderIdFromCommanderString(commanderString);
					// Keyed by commander id; if several missions use the same commander, the last
					// one read sets the string.
					_CommanderStringDict [commanderId] = commanderString;
					var starsRequiredToUnlockNext = (uint)chapterMissionsObj [mission].GetField ("unlock_stars_prev").n;
					var type = GameType.GetGameType(((uint)chapterMissionsObj [mission].GetField ("game_mode").n));
					var missionScore = (uint)chapterMissionsObj [mission].GetField ("score").n;
					var directedTasks = chapterMissionsObj[mission].GetField("tasks").list.Select (jo => jo.str).ToArray();
					chapterMissions [mission] = new CampaignMission (type, missionScore, commanderId, directedTasks, starsRequiredToUnlockNext, chapters[chapter]);
					// Index records the mission's position within its chapter, just as the
					// chapter's own Index records its position in the campaign.
					chapterMissions [mission].Index = mission;
				}
				chapters [chapter].UnlockStars = starsRequired;
				chapters [chapter].ChapterName = chapterName;
				chapters [chapter].ChapterId = chapterId;
				chapters [chapter].Missions = chapterMissions;
				chapters [chapter].Index = chapter;
				chapters [chapter].Campaign = newCampaign;
			} 
			newCampaign.Chapters = chapters;

			// Add throws if two campaign files share an id.
			_CampaignsDict.Add (campaignId, newCampaign);
		}
	}
}
