/*
 * Base lobby configuration for a game mode: subclasses override the virtual rules for which
 * players, vehicle types and classes each slot may have, and the static factories pick the
 * subclass for a game mode, mission or training module. Each instance owns its own Match and sends
 * every request through the Session its caller assigns, so Session must be set before
 * ConfigureLobby or auto-assignment runs. ConfigureLobby creates a lobby when none exists, then
 * sends one grouped request that sets the mode and removes disallowed slots and vehicles.
 * AutoAssignVehicleToNextSlot, when hosting, connects one suitable disconnected vehicle at a time
 * to the next commander slot lacking one.
 */
using System.Collections.Generic;
using Cyvavio;
using Cyvavio.RequestService;
using System.Linq;
using Cyvavio.MatchService;
using Cyvavio.Models;
using System;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine;

public abstract class GameConfig {
	public enum RestrictionTypes {
		None,
		Hide,
		Disable
	}

	private Match _Match = new Cyvavio.MatchService.Match();
	protected Request.RequestSession _Session;
	/// <summary>
	/// Vehicle uuid mapped to the time its select request failed; entries are skipped for 15
	/// seconds, then dropped in AutoAssignVehicleToNextSlot.
	/// </summary>
	private Dictionary<ulong, DateTime> _VehicleBlackList = new Dictionary<ulong, DateTime>();
	/// <summary>
	/// Holds client ids, not slot ids: GetNextSlotToAutoConnect matches it against each slot's
	/// ClientID.
	/// </summary>
	protected HashSet<byte> _SlotBlackList = new HashSet<byte>();
	public GameConfigFailureReason FailureReason;
	/// <summary>
	/// True while a select request is in flight, so only one auto-assignment is outstanding at a
	/// time.
	/// </summary>
	private bool _VehicleConnectPending;

	public Match Match { get { return _Match; } }
	public Request.RequestSession Session { get { return _Session; } set { _Session = value; } }

	public abstract bool CanEnableTeams { get; }
	public abstract bool ShouldShowVersusPanel { get; }
	public virtual bool ShouldShowVersusVS { get { return ShouldShowVersusPanel; } }
	/// <summary>
	/// Balancing is allowed for every mode except pure race unless a subclass overrides it.
	/// </summary>
	public virtual bool CanBalanceCars { get { return _GameDefinitionID != GameType.GAME_DEFINITION_ID_PURERACE; } }

	public virtual HashSet<byte> GetAllowedVehiclesForSlot(Slot slot) {
		// The base ignores the slot and allows every drive, overdrive and truck type id.
		HashSet<byte> types = new HashSet<byte>();
		foreach (byte id in Cyvavio.MatchService.Vehicle.DriveTypeIds) {
			types.Add(id);
		}

		foreach (byte id in Cyvavio.MatchService.Vehicle.OverDriveTypeIds) {
			types.Add(id);
		}

		foreach (byte id in Cyvavio.MatchService.Vehicle.TruckTypeIds) {
			types.Add(id);
		}

		return types;
	}

	/// <summary>
	/// Gets all the restricted vehicles for this game config.
	/// </summary>
	/// <value>The restricted vehicles.</value>
	public virtual Dictionary<byte, RestrictionTypes> RestrictedVehicles {
		get {			
			// Built fresh on every read. Dictionary.Add throws on a repeated key, so the three id
			// lists must not share an id.
			Dictionary<byte, RestrictionTypes> types = new Dictionary<byte, RestrictionTypes>();

			foreach (byte id in Cyvavio.MatchService.Vehicle.DriveTypeIds) {
				types.Add(id, RestrictionTypes.None);
			}

			foreach (byte id in Cyvavio.MatchService.Vehicle.OverDriveTypeIds) {
				bool foxtrotEnabled = FeatureGate.IsFeatureEnabled(FeatureType.Foxtrot);
				// Ids skipped here have no entry: AutoAssignVehicleToNextSlot keeps only keys
				// marked None, so a gated-off overdrive is never auto-assigned.
				if (!foxtrotEnabled && (id == VehiclePool.MODEL_ID_MAMMOTH || id == VehiclePool.MODEL_ID_DYNAMO)) {
					continue;
				}

				bool nukeGhostEnabled = FeatureGate.IsFeatureEnabled(FeatureType.Nuke_Ghost);
				if (!nukeGhostEnabled && id == VehiclePool.MODEL_ID_NUKE_PHANTOM) {
					continue;
				}

				types.Add(id, RestrictionTypes.None);
			}

			foreach (byte id in Cyvavio.MatchService.Vehicle.TruckTypeIds) {
				if (id == VehiclePool.MODEL_ID_X52ICE) { // Ice truck blow up truck
					// Only the host gets the ice truck hidden until the seen preference is set to
					// nonzero; other clients see it as None.
					if (!CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.HasSeenx52Ice) || CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasSeenx52Ice, 0) == 0) {
						if (Match.IsHost) {
							types.Add(id, RestrictionTypes.Hide);
							continue;
						}
					}
				}

				types.Add(id, RestrictionTypes.None);
			}

			return types;
		}
	}

	public virtual HashSet<Cyvavio.MatchService.VehicleType> GetAllowedClassesForSlot(Slot slot) {
		HashSet<Cyvavio.MatchService.VehicleType> types = new HashSet<Cyvavio.MatchService.VehicleType>() {
			Cyvavio.MatchService.VehicleType.Drive,
			Cyvavio.MatchService.VehicleType.OverDrive
		};

		// Trucks are added for truck commanders, players and drones; an ordinary commander slot
		// gets only drive and overdrive.
		if ((slot.IsCommander && CommanderType.GetCommanderType(slot.CommanderID).IsTruckCommander) || slot.IsPlayer || slot.IsDrone) {
			types.Add(Cyvavio.MatchService.VehicleType.Truck);
		}

		return types;
	}

	public virtual int UnoccupiedSlotIndex {
		get {
			List<Slot> slots = Match.Slots;
			// One past the last slot position, so with 4 slots this gives 5.
			return slots.Count + 1;
		}
	}

	public virtual bool ShowUnoccupiedSlot {
		get { return true; }
	}

	public virtual bool IsValid {
		get { return true; }
	}

	public virtual bool IsHumansOnly {
		get {
			return false;
		}
	}

	public virtual bool IsAIOnly {
		get {
			return false;
		}
	}

	public virtual bool CanSelectVehicleForSlot(byte slotid) {
		Slot slot = Match.GetSlot(slotid);
		if (slot != null) {
			// The host may pick for commander or drone slots, and anyone may pick for their own
			// slot; an unknown slot id gives false.
			return (Match.IsHost && (slot.IsCommander || slot.IsDrone) || Match.LocalSlot.SlotID == slotid);
		}
		return false;
	}

	public virtual bool CanModifyPlayerForSlot(byte slotid) {
		Slot slot = Match.GetSlot(slotid);
		if (slot != null) {
			// Unlike vehicle selection, an unknown slot id returns true here.
			return Match.IsHost && (slot.IsCommander || (slot.IsPlayer && slot.SlotID != Match.LocalSlot.SlotID));
		}
		return true;
	}

	protected virtual bool IsTournamentGame {
		get { return false; }
	}

	public void ClearSlotBlackList() {
		_SlotBlackList.Clear();
	}

	public void BlackListSlot(byte clientId) {
		if (!_SlotBlackList.Contains(clientId)) {
			_SlotBlackList.Add(clientId);
		}
	}

	public void AutoAssignVehicleToNextSlot(List<Cyvavio.Models.Vehicle> vehs) {
		if (!Match.IsHost) {
			// Users can't make these modifications
			return;
		}

		var validVehs = vehs.Where(v => v.ConnectionState == Cyvavio.ConnectionState.Disconnected).ToList();

		// Expire blacklisted vehicles 
		foreach (ulong uuid in _VehicleBlackList.Keys.ToList()) {
			TimeSpan diff = DateTime.Now - _VehicleBlackList[uuid];
			// Duration makes the age absolute, so an entry expires once at least 15000 ms separate
			// now and the failure time in either direction.
			if (diff.Duration().TotalMilliseconds >= 15000) {
				_VehicleBlackList.Remove(uuid);
			}
		}

		validVehs = validVehs.Where(v => !_VehicleBlackList.ContainsKey(v.UuId)).ToList();

		// Auto assign vehicles to slots
		if (!_VehicleConnectPending && validVehs.Count > 0) {
			Slot toConnect = GetNextSlotToAutoConnect();
			if (toConnect != null) {
				HashSet<byte> allowed = GetAllowedVehiclesForSlot(toConnect);
				// Candidates must be allowed for the slot, licensed for it and, when the
				// restriction map is non-empty, marked None; Hide and Disable ids are excluded
				// just like ids missing from the map.
				allowed.IntersectWith(toConnect.VehiclesLicensedFor);

				if (RestrictedVehicles.Count > 0) {
					allowed.IntersectWith(RestrictedVehicles.Keys.Where(element => RestrictedVehicles[element] == RestrictionTypes.None));
				}

				validVehs = validVehs.Where(v => allowed.Contains(v.ModelId)).ToList();

				if (validVehs.Count == 0) {
					return;
				}

				// Set before sending and cleared in the callback whatever the outcome. A failed
				// uuid is blacklisted first, so the next call tries another vehicle.
				_VehicleConnectPending = true;
				VehicleComparer cmp = new VehicleComparer();
				cmp.Slot = toConnect;
				// VehicleComparer is seeded with the target slot, and the first vehicle after
				// sorting is chosen.
				validVehs.Sort(cmp);
				ulong uuid = validVehs[0].UuId;

				SelectVehicleRequest req = new SelectVehicleRequest(toConnect.SlotID, uuid, delegate(Response res, bool suc) {
					if (!suc) {
						_VehicleBlackList.Add(uuid, DateTime.Now);
					}
					_VehicleConnectPending = false;
				});
				_Session.SendRequest(req);
			}
		}
	}

	public virtual Slot GetNextSlotToAutoConnect() {
		if (Match.Slots.Any(s => s.IsPlayer && !s.HasVehicle)) {
			//Don't automatically connect a commander vehicle when a player exists and has no vehicle.
			return null;
		}

		// Returns the first commander slot without a vehicle whose client id is not blacklisted,
		// or null.
		return Match.Slots.Where(s => !_SlotBlackList.Contains(s.ClientID)).FirstOrDefault(s => s.IsCommander && !s.HasVehicle);
	}

	public virtual int VersusDivideIndex {
		get {
			List<Slot> slots = Match.Slots;
			// Index of the first slot with a valid team; for example team ids invalid, invalid, 1,
			// 2 give 2. With no team slots the divide is Count + 1, past every slot.
			Slot firstTeamSlot = slots.FirstOrDefault(s => s.TeamID != Team.TeamIdInvalid);
			int index = 0;
			if (firstTeamSlot == null) {
				index = slots.Count + 1;
			} else {
				index = slots.IndexOf(firstTeamSlot);
			}

			return index;
		}
	}

	public GameType GameType {
		get {
			return GameType.GetGameType(_GameDefinitionID);
		}
	}

	/// <summary>
	/// Set by subclass constructors and the static factories; GameType and both ID properties
	/// derive from it.
	/// </summary>
	protected virtual uint _GameDefinitionID { get; set; }

	public uint GameDefinitionIDForUI {
		get { return GameType.GetUIGameTypeID(_GameDefinitionID); }
	}

	public uint GameDefinitionID {
		get { return _GameDefinitionID; }
	}

	public virtual List<SlotPlayerType> AllowedPlayerTypes {
		get {
			List<SlotPlayerType> types = new List<SlotPlayerType>();
			types.Add(SlotPlayerType.Human);
			types.Add(SlotPlayerType.Commander);
			types.Add(SlotPlayerType.TruckCommander);
			return types;
		}
	}

	public virtual void ConfigureLobby(Action<bool> callback) {
		if (ApplicationServices.GameService.CurrentLobbyData == null) {
			// The create request gets the negation of IsTournamentGame. A failed create reports
			// false to the callback and skips configuration.
			CreateLobbyRequest createLob = new CreateLobbyRequest(!IsTournamentGame, delegate(Response res, bool success) {
				if (success) {
					SetLobbyConfiguration(callback);
				} else if (callback != null) {
					callback.Invoke(false);
				}
			});
			_Session.SendRequest(createLob);
		} else {
			SetLobbyConfiguration(callback);
		}
	}

	private void SetLobbyConfiguration(Action<bool> callback) {
		GameModeRequest gm = new GameModeRequest(GameType.GetGameType(_GameDefinitionID), null);

		GroupRequest req = new GroupRequest(new List<Request> { gm }, delegate(Response res, bool success) {
			if (callback != null) {
				callback.Invoke(success);
			}
		});

		List<Slot> slots = Match.Slots;

		// Walks backwards so RemoveAt does not shift slots not yet visited; removed slots are also
		// dropped from the list used by the vehicle pass below.
		for (int i = slots.Count - 1; i >= 0; i--) {
			Slot slot = slots[i];
			if (!AllowedPlayerTypes.Contains(slot.SlotPlayerType)) {
				RemoveSlotRequest removeSlot = new RemoveSlotRequest(slot.SlotID, null);
				req.AddRequest(removeSlot);
				slots.RemoveAt(i);

			}

			if (_Match.IsTeamsEnabled && !CanEnableTeams) {
				SetTeamModeRequest setTeam = new SetTeamModeRequest(CanEnableTeams, null);
				req.AddRequest(setTeam);
			}
		}

		foreach (Slot slot in slots) {
			if (slot.VehicleTypeID != 0) {
				bool isInvalid = !GetAllowedVehiclesForSlot(slot).Contains(slot.VehicleTypeID);
				// A player's truck is removed until the truck practice module is completed, even
				// when trucks are otherwise allowed.
				bool trainingCompleted = ApplicationServices.ProfileService.GetLocalProfile().IsTrainingModuleCompleted(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE);
				bool invalidTruck = slot.IsPlayer && slot.Vehicle.IsTruck && !trainingCompleted;
				if (isInvalid || invalidTruck) {
					RemoveVehicleRequest removeVehicle = new RemoveVehicleRequest(slot.SlotID, slot.VehicleUUID, null);
					req.AddRequest(removeVehicle);
				}
			}
		}

		// The mode change and all removals go in one group, and the group's success is what the
		// callback receives.
		_Session.SendRequest(req);
	}

	public static GameConfig GetGameConfigForGameMode(uint gameModeID) {
		switch (gameModeID) {
			case GameType.GAME_DEFINITION_ID_TAKEOVER:
				return new TakeoverConfig();
			case GameType.GAME_DEFINITION_ID_TIME_TRIAL:
				return new TimeTrialConfig();
			case GameType.GAME_DEFINITION_ID_KOTH:
				return new KingOfTheHillConfig();
			case GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE:
				return new TruckPracticeConfig();
			case GameType.GAME_DEFINITION_ID_CRASHCOURSE:
				return new CrashCourseConfig();
		}

		// Any id not listed falls back to open play with that id stored.
		GameConfig cfg = new OpenPlayConfig();
		cfg._GameDefinitionID = gameModeID;
		return cfg;
	}

	public static GameConfig GetGameConfigForMission(MissionData mission) {
		// Chapter 0 missions use the onboarding tournament config.
		if (mission.Chapter == 0) {
			return new OnboardingTournamentConfig(mission);
		}
		return new TournamentConfig(mission);
	}

	public static GameConfig GetGameConfigForMission(CampaignMission mission) {
		return new CampaignConfig(mission);
	}

	public static GameConfig GetGameConfigForMission() {
		return new CampaignConfig(null);
	}


  public static GameConfig GetGameConfigForTraining(TrainingData training) {
    uint gameId = training.GameDefId;
    switch (gameId) {
      case GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE:
        return new TruckPracticeConfig();
      case GameType.GAME_DEFINITION_ID_CRASHCOURSE:
        return new CrashCourseConfig();
      case GameType.GAME_DEFINITION_ID_PRACTICE_MODE:
        return new PracticeModuleConfig(training);
      case GameType.GAME_DEFINITION_ID_PURERACE:
      case GameType.GAME_DEFINITION_ID_TUTORIAL:
      case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK:
      case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM:
        return new TrainingModuleConfig(training);
    }
    // Unlisted training ids fall back to open play using the training's game id.
    GameConfig cfg = new OpenPlayConfig();
    cfg._GameDefinitionID = training.GameDefId;
    return cfg;
  }
	public virtual bool ShouldAnnounceWinner { get { return true; } }
}
