/*
 * Decides which game modes, features and hosting rights the local player has unlocked through
 * campaign progress. Initialize must run first: it reads a bundled JSON file mapping commander
 * names to game mode ids, filling a commander-to-modes map and a set of every mode named anywhere
 * in it. Lock checks then walk the current campaign for the mission with a matching commander and
 * treat the mode as locked until that mission is completed. Profiles with legacy tournament
 * progress are exempt from the mode lock, unlock list and badge queries, and badges are kept in
 * preferences as a comma-separated list of mode ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvavio;
using static Cyvavio.ApplicationServices;
using System.IO;
using Cyvavio.DriveEngine;
using Cyvavio.Util;

public class ContentUnlockService : IService {
	/// <summary>
	/// Zero-based chapter and mission positions of the missions that gate feature unlocks;
	/// GetMissionForIndices bounds-checks them against the loaded campaign.
	/// </summary>
	private const int UNLOCK1_CHAPTER_INDEX = 0;
	private const int UNLOCK1_MISSION_INDEX = 3;
	private const int UNLOCK2_CHAPTER_INDEX = 1;
	private const int UNLOCK2_MISSION_INDEX = 2;
	private Dictionary<uint, uint[]> _CommanderIdToGameModeMap = new Dictionary<uint, uint[]>();
	/// <summary>
	/// Union of every mode id in the unlock file; a mode outside it can never be locked, which lets
	/// IsGameModeLocked skip the campaign walk.
	/// </summary>
	private HashSet<uint> _GameModesPotentiallyLocked = new HashSet<uint>();


	public ContentUnlockService() {

	}
	public void Initialize() {
		LoadUnlockJson();
	}

	public void MarkHasPassedVehicleGate() {
		CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasPassedFFVehicleGate, 1);
	}

	public bool HasPassedVehicleGate() {
		// Both the key check and the value 1 are required, so an unset preference reads as not
		// passed.
		return CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.HasPassedFFVehicleGate) && CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasPassedFFVehicleGate, 0) == 1;
	}

	public bool CanHostGames() {
		string sku = BaseKitService.CurrentSku;
		if (HasPassedVehicleGate()) {
			return true;
		}
		// On the foxtrot SKU without the gate flag, hosting needs at least one base-kit vehicle
		// that the local profile has selected at least once; other SKUs may always host.
		if (sku == BaseKitService.foxtrotSku) {
			var vehicleDict = ApplicationServices.ProfileService.GetLocalProfile ().VehicleDataDict;
			return BaseKitService.BasekitVehicles.Any(modelId => {
				return vehicleDict.ContainsKey(modelId) && (vehicleDict[modelId]).timesSelected != 0;
			});
		}
		return true;
	}

	public bool IsOpenPlayLocked() {
		return false;
	}

	public uint[]  GetUnlockedGameModesForCommander(uint commanderId) {
		// Exempt profiles get an empty array; otherwise the stored array itself is returned, not a
		// copy.
		if (IsLegacyProfileExempt()) {
			return new uint[0];
		}
		if (_CommanderIdToGameModeMap.ContainsKey(commanderId)) {
			return _CommanderIdToGameModeMap[commanderId];
		}
		return new uint[0];
	}

	public CampaignMission GetCampaignToUnlockGameMode(uint gameModeId) {
		// Returns the first campaign mission, in chapter then mission order, whose commander
		// unlocks the mode, or null if no such commander or mission exists.
		foreach (uint commanderId in _CommanderIdToGameModeMap.Keys) {
			if (_CommanderIdToGameModeMap[commanderId].Contains(gameModeId)) {
				for (int chapterIndex = 0; chapterIndex < ApplicationServices.CampaignService.CurrentCampaign.Chapters.Length; chapterIndex ++) {
					for (int missionIndex = 0; missionIndex < ApplicationServices.CampaignService.CurrentCampaign.Chapters[chapterIndex].Missions.Length; missionIndex ++)  {
						if (ApplicationServices.CampaignService.CurrentCampaign.Chapters[chapterIndex].Missions[missionIndex].CommanderId == commanderId) {
							return ApplicationServices.CampaignService.CurrentCampaign.Chapters[chapterIndex].Missions[missionIndex];
						}
					}
				}
			}
		}
		return null;
	}

	public bool IsLegacyProfileExempt() {
		// A profile counts as legacy if it has any recorded tournament attempt or a nonzero
		// completed-missions value.
		return ApplicationServices.ProfileService.GetLocalProfile().GetLegacyTournamentAttempts() > 0 || ApplicationServices.ProfileService.GetLocalProfile().GetLegacyTournamentMissionsCompleted() != 0;
	}

	private CampaignMission GetMissionForIndices(int chapterIndex, int missionIndex) {
		// With Campaign_Refactor off the campaign service loads no campaign: no mission either.
		if (!ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Campaign_Refactor)) {
			return null;
		}
		// Indices at or past the end yield null instead of throwing; the unlock checks below read
		// a null mission as unlocked.
		if (ApplicationServices.CampaignService.CurrentCampaign.Chapters.Length <= chapterIndex) {
			return null;
		}
		if (ApplicationServices.CampaignService.CurrentCampaign.Chapters[chapterIndex].Missions.Length <= missionIndex) {
			return null;
		}
		return ApplicationServices.CampaignService.CurrentCampaign.Chapters[chapterIndex].Missions[missionIndex];
	}

	public CampaignMission FXZUnlockMission { get {
		return GetMissionForIndices(UNLOCK1_CHAPTER_INDEX, UNLOCK1_MISSION_INDEX);
	}}

	public CampaignMission WeaponsMission { get {
		return GetMissionForIndices(UNLOCK1_CHAPTER_INDEX, UNLOCK1_MISSION_INDEX);
	}}

	public CampaignMission SpecialMission { get  {
		return GetMissionForIndices(UNLOCK2_CHAPTER_INDEX, UNLOCK2_MISSION_INDEX);
	}}

	public bool IsFXZUnlocked() {
		CampaignMission mission = FXZUnlockMission;
		// No mission at that position, or the campaign feature off, counts as unlocked.
		if (mission == null) {
			return true;
		}
		return mission.IsCompleted;
	}

	public bool IsDirectedTaskViewUnlocked() {
		CampaignMission mission = GetMissionForIndices(UNLOCK1_CHAPTER_INDEX, UNLOCK1_MISSION_INDEX);
		if (mission == null) {
			return true;
		}
		return mission.IsCompleted;
	}

	public bool IsGameModeLocked(uint gameModeId) {
		if (IsLegacyProfileExempt()) {
			return false;
		}
		if (!_GameModesPotentiallyLocked.Contains(gameModeId)) {
			return false;
		}
		// The first mission whose commander lists the mode decides: locked until that mission is
		// completed. If no mission uses such a commander, the mode stays unlocked.
		for (int chapterIndex = 0; chapterIndex < ApplicationServices.CampaignService.CurrentCampaign.Chapters.Length; chapterIndex ++) {
			for (int missionIndex = 0; missionIndex < ApplicationServices.CampaignService.CurrentCampaign.Chapters[chapterIndex].Missions.Length; missionIndex ++) {
				CampaignMission mission = ApplicationServices.CampaignService.CurrentCampaign.Chapters[chapterIndex].Missions[missionIndex];
				uint commanderId = mission.CommanderId;
				if (_CommanderIdToGameModeMap.ContainsKey(commanderId) && _CommanderIdToGameModeMap[commanderId].Contains(gameModeId)) {
					if (mission.IsCompleted) {
						return false;
					}
					return true;
				}
			}
		}
		return false;
	}

	public bool HasUnlockedGameModes() {
		if (IsLegacyProfileExempt()) {
			return false;
		}
		if (CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.CommaSeparatedUnlockedGameModeBadges)) {
			string gameBadgeString = CyvavioPrefs.GetString(CyvavioPrefs.Prefs.CommaSeparatedUnlockedGameModeBadges, string.Empty);
			string[] gameBadgeStringArray = gameBadgeString.Split(new string[] {","}, StringSplitOptions.RemoveEmptyEntries);
			// RemoveEmptyEntries makes an empty or comma-only string count as no badges.
			return gameBadgeStringArray.ToArray().Length > 0;
		}
		return false;
	}

	public bool IsGameModeBadged(uint gameMode) {
		if (IsLegacyProfileExempt()) {
			return false;
		}
		if (CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.CommaSeparatedUnlockedGameModeBadges)) {
			string gameBadgeString = CyvavioPrefs.GetString(CyvavioPrefs.Prefs.CommaSeparatedUnlockedGameModeBadges, string.Empty);
			// Entries are compared as numbers, so "07" and "7" both match mode 7.
			uint[] gameBadgeStringArray = gameBadgeString.Split(new string[] {","}, StringSplitOptions.RemoveEmptyEntries).Select(uint.Parse).ToArray();
			return gameBadgeStringArray.Contains(gameMode);
		}
		return false;
	}

	public void RemoveGameModeBadge(uint gameMode) {
		if (CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.CommaSeparatedUnlockedGameModeBadges)) {
			string gameBadgeString = CyvavioPrefs.GetString(CyvavioPrefs.Prefs.CommaSeparatedUnlockedGameModeBadges, string.Empty);
			uint[] gameBadgeStringArray = gameBadgeString.Split(new string[] {","}, StringSplitOptions.RemoveEmptyEntries).Select(uint.Parse).ToArray();

			// The preference is rewritten only when the mode is present; for example "3,7,9" with
			// mode 7 becomes "3,9", and removing the last id stores an empty string.
			if (gameBadgeStringArray.Any(gameId => gameId == gameMode)) {
				gameBadgeStringArray = gameBadgeStringArray.Where(gameId => gameId != gameMode).ToArray();

				gameBadgeString = string.Empty;
				for (int i = 0; i < gameBadgeStringArray.Length; i ++) {
					gameBadgeString += gameBadgeStringArray[i];

					if (i < gameBadgeStringArray.Length - 1) {
						gameBadgeString += ",";	
					}
				}
				CyvavioPrefs.SetString(CyvavioPrefs.Prefs.CommaSeparatedUnlockedGameModeBadges, gameBadgeString);
			}
		}
	}

	private void LoadUnlockJson() {
		// Clearing first lets a repeated Initialize rebuild the maps instead of merging old
		// entries.
		_CommanderIdToGameModeMap.Clear();
		_GameModesPotentiallyLocked.Clear();
		string campaignPath = "basestation/config/campaign/";
		string commanderUnlockJson = Platform.GetPathForResource(campaignPath + "campaignUnlocks.json");
		string jsonToParse = File.ReadAllText(commanderUnlockJson);
		JSONObject jsonObj = new JSONObject(jsonToParse);
		List<string> keys = jsonObj.keys;
		for (int i = 0; i < keys.Count; i ++) {
			string commanderString = keys[i];
			// Each key is a commander name converted to an id; if two names convert to the same
			// id, the later key's list replaces the earlier one.
			uint commanderId = CommanderType.GetCommanderIdFromCommanderString(commanderString);
			List<JSONObject> gameModesList = jsonObj.GetField(commanderString).list;
			List<uint> gameModeIds = new List<uint>();
			for (int j = 0; j < gameModesList.Count; j ++) {
				// Each number's n value is truncated to uint and recorded both as potentially
				// locked and against this commander.
				_GameModesPotentiallyLocked.Add((uint)gameModesList[j].n);
				gameModeIds.Add((uint)gameModesList[j].n);
			}
			_CommanderIdToGameModeMap[commanderId] = gameModeIds.ToArray();
		}
	}
}
