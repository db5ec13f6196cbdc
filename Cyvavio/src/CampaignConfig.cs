/*
 * Configures the lobby and slot rules for a campaign mission on top of GameConfig. The constructor
 * takes the game definition from the mission when one is given. ConfigureLobby later reads the
 * mission's score and commander id, so it needs a non-null mission. Slots are limited to humans
 * and commanders, teams and car balancing are off, and the host may only edit other players'
 * slots.
 */
using System.Collections.Generic;
using Cyvavio.RequestService;
using System.Linq;
using Cyvavio.MatchService;
using Cyvavio.Models;


public class CampaignConfig : GameConfig {
	protected CampaignMission _Mission;
	public bool IsFTUE;


	public CampaignConfig(CampaignMission mission) {
		if (mission != null) {
			_GameDefinitionID = mission.GameType.GameTypeId;
		}
		_Mission = mission;
	}

	protected override bool IsTournamentGame {
		get { return true; }
	}

	// Disable RHF Gimmick Cars Outside of RHF missions
	public override bool IsHumansOnly {
		get {
			return true;
		}
	}

	public override bool CanBalanceCars {
		get { return false; }
	}

	// Disable changing cars during mission 
	public override bool CanModifyPlayerForSlot(byte slotid) {
		Slot slot = Match.GetSlot(slotid);
		if (slot != null) {
			// Unlike the base rule, commander slots are excluded, so the host may change only
			// another human's slot; an unknown slot id falls through to true.
			return Match.IsHost && (slot.IsPlayer && slot.SlotID != Match.LocalSlot.SlotID);
		}
		return true;
	}

	// Only show human and commander slots
	public override List<SlotPlayerType> AllowedPlayerTypes {
		get {
			List<SlotPlayerType> types = new List<SlotPlayerType>();
			types.Add(SlotPlayerType.Human);
			types.Add(SlotPlayerType.Commander);
			return types;
		}
	}

	public override bool CanEnableTeams {
		get { return false; }
	}

	public override bool ShouldShowVersusPanel {
		get { return true; }
	}

	// For single token games we don't want an open slot (don't let people claim "No_Vehicle"
	public override int UnoccupiedSlotIndex {
		get {
			return 0;
		}
	}

	public override void ConfigureLobby(System.Action<bool> callback = null) {
		GameModeRequest gm = new GameModeRequest(GameType.GetGameType(_GameDefinitionID), (int)_Mission.Score, null);
		RemoveCommandersRequest removeCommanders = new RemoveCommandersRequest(null);
		AddCommanderRequest addCommander = new AddCommanderRequest(_Mission.CommanderId, delegate(Response res, bool suc, uint commander, byte slot) {
			if (callback != null) {
				callback.Invoke(suc);
			}
		});

		// The group sets the mode with the mission score and clears commanders. When it completes,
		// whatever its success, the mission's commander is added, and the caller's callback
		// reports that add's success.
		GroupRequest group = new GroupRequest(new List<Request> { gm, removeCommanders }, delegate(Response res, bool success) {
			_Session.SendRequest(addCommander);
		});

		List<Slot> slots = Match.Slots;

		foreach (Slot slot in slots) {
			// Vehicle type 0 is treated as no vehicle, so empty slots are never queued for
			// removal.
			if (!GetAllowedVehiclesForSlot(slot).Contains(slot.VehicleTypeID) && slot.VehicleTypeID != 0) {
				RemoveVehicleRequest remVeh = new RemoveVehicleRequest(slot.SlotID, slot.VehicleUUID, null);
				group.AddRequest(remVeh);
			}
		}

		_Session.SendRequest(group);
	}
}
