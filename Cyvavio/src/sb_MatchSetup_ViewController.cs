/*
 * Drives the pre-game lobby screen. Up to four slot views show each participant's name, vehicle,
 * team and firmware state, and the host uses the screen to edit teams, mutators and vehicles
 * before starting. WillTransitionIn builds the slot views and subscribes to lobby and player
 * updates. Those updates, the picker callbacks and firmware events only call Refresh, which sets a
 * dirty flag that Update turns into at most one UpdateUI pass per frame. Vehicle choices return
 * through OnSlotVehicleSelected, which sends remove and select requests; for the host, vehicles
 * that connect are observed and have their firmware updated. WillTransitionOut undoes the
 * subscriptions, and the screen leaves either by popping or by segueing to "trackscan".
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyvavio.AudioMetaData;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI.Components;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Audio;
using Cyvavio.Bridge;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.MatchService;
using Cyvavio.Models;
using Vehicle = Cyvavio.Models.Vehicle;
using ConnectionState = Cyvavio.ConnectionState;
using Animation = Cyvavio.Core.UI.Navigation.Animation;
using Cyvavio.RequestService;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using MG;
using Cyvavio.Core.Utilities;

/// <summary>
/// Screen controller for match setup; its dev buttons send single lobby requests and log the
/// resulting slot list.
/// </summary>
[DevFixture]
public class sb_MatchSetup_ViewController : OverdriveViewController {
	/// <summary>
	/// Discovers nearby vehicles for the vehicle picker and for host auto-assignment; Update starts
	/// and stops it every frame on the host.
	/// </summary>
	[SerializeField]
	private VehicleFinder _VehicleFinder;

	[DevButton("First ZFX")]
	void MarkFirstZFXInstance() {
		// Sets the JustUnlockedFXZ preference to 1; nothing else in this class reads it.
		CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.JustUnlockedFXZ, 1);
	}

    [DevButton("Enable Foxtrot Vehicles")]
    void EnableFoxtrotVehicles() {
      FeatureGate.SetFeatureEnabled(FeatureType.Foxtrot, true);
    }

	[DevButton("Disable Foxtrot Vehicles")]
	void DisableFoxtrotVehicles() {
      FeatureGate.SetFeatureEnabled(FeatureType.Foxtrot, false);
	}

	[DevButton("Enable Nuke Phantom")]
	void EnableNukePhantom() {
	  FeatureGate.SetFeatureEnabled(FeatureType.Nuke_Ghost, true);
	}

	[DevButton("Disable Nuke Phantom")]
	void DisableNukePhantom() {
	  FeatureGate.SetFeatureEnabled(FeatureType.Nuke_Ghost, false);
	}

	[DevButton()]
	void InvitePlayer() {
    // Takes the second entry of the player dictionary as a list, so at least two known players are
    // needed or the indexer throws.
    var id = (PlayerService.GetPlayerDataDict().ToList())[1].Value.GamePlayerId;

		// The callback only logs each lobby slot's player name and slot id; the response values
		// are ignored.
		var invite_player_request = new InvitePlayerRequest(id, (Response res, bool suc, byte c, byte s) => {
        foreach (var Slot in GameService.CurrentLobbyData.SlotPlayers.Values) { Debug.LogWarning("Player: " + PlayerService.GetPlayerName(Slot.GamePlayerId) + " {" + Slot.SlotId + "}"); }
		});
		GameManager.RequestSession.SendRequest(invite_player_request);
	}

	[DevButton]
	void AddDrone() {
	  // Asks the server to add a drone driven by the autopilot commander and logs the slot it
	  // received.
	  var commanderId = CommanderType.COMMANDER_ID_AUTOPILOT;
	  var req = new AddDroneRequest(commanderId, (Response res, byte slotId, bool success) => {
	    Debug.LogWarning("MatchSetup.AddDroneRequest : " + success + " slotId:" + slotId);
	  });
	  GameManager.RequestSession.SendRequest(req);
	}

	[DevButton()]
	void SelectVehicle() {
    // Both bytes are passed to SelectVehicleRequest, whose second argument is a vehicle uuid in
    // ConnectToVehicle, so this sends a request for slot 0 with a uuid of 0.
    byte fromSlot = 0;
    byte toSlot = 0;

		var select_vehicle_request = new SelectVehicleRequest(fromSlot, toSlot, (Response res, bool suc) => {
        foreach (var Slot in GameService.CurrentLobbyData.SlotPlayers.Values) { Debug.LogWarning("Player: " + PlayerService.GetPlayerName(Slot.GamePlayerId) + " {" + Slot.SlotId + "}"); }
		});
		GameManager.RequestSession.SendRequest(select_vehicle_request);
	}

	[DevButton]
	void RemovePlayer(byte id) {
		// Removes the given slot; the callback logs the remaining slots, printing the player id
		// inside the braces.
		var remove_player_request = new RemoveSlotRequest(id, (Response res, bool suc, byte s) => {
        foreach (var Slot in GameService.CurrentLobbyData.SlotPlayers.Values) { Debug.LogWarning("Player: " + PlayerService.GetPlayerName(Slot.GamePlayerId) + " {" + Slot.GamePlayerId + "}"); }
		});
		GameManager.RequestSession.SendRequest(remove_player_request);
	}

    /// <summary>
    /// Created here and only replaced in OnGameLobbyDataUpdated if it becomes null; every
    /// host/client and slot decision in this class reads it.
    /// </summary>
    private Match _Match = new Match();

    public const float SlotWidth = 400.0f;
    public const float TeamSeparatorOriginOffset = 800.0f;
    public const float AutoCommanderDelay = 2.0f;
    [SerializeField] private GameObject _SlotPrefab;
    [SerializeField] private GameObject _SlotPlayerSelectPrefab;
    [SerializeField] private GameObject _SlotVehicleSelectPrefab;
    [SerializeField] private GameObject _Slot1Container;
    /// <summary>
    /// The four slot views are created in WillTransitionIn, one inside each container, and then
    /// collected into _SlotViews in slot order.
    /// </summary>
    private MatchSetupSlotView _Slot1View;
    [SerializeField] private GameObject _Slot2Container;
    private MatchSetupSlotView _Slot2View;
    [SerializeField] private GameObject _Slot3Container;
    private MatchSetupSlotView _Slot3View;
    [SerializeField] private GameObject _Slot4Container;
    private MatchSetupSlotView _Slot4View;
    /// <summary>
    /// Index i is drawn from _Match.Slots[i] in UpdateUI, so the screen never shows more than four
    /// slots.
    /// </summary>
    private MatchSetupSlotView[] _SlotViews;
    [SerializeField] private Toggle _TeamsToggle;
    [SerializeField] private Toggle _BalanceCarsToggle;
    [SerializeField] private GameObject _TeamSeparatorPanel;
    [SerializeField] private GameObject _VersusIconImage;
    [SerializeField] private CyvavioButton _CreateGameButton;
    [SerializeField] private Text _StatusText;
    [SerializeField] private GameObject _TruckUnlockPrefab;
    [SerializeField] private GameObject _VersusObject;
    /// <summary>
    /// Starts true and is never changed in this class, so OnSlotVehicleSelected always sends the
    /// connect, disconnect or switch requests.
    /// </summary>
    private bool _ShouldAutoConnectVehicle = true;
    /// <summary>
    /// Guards the client-side tournament config so that GetGameConfigForMission runs once per
    /// controller, on the first refresh that sees a commander slot.
    /// </summary>
    private bool _HasCreatedGameConfig = false;
    /// <summary>
    /// Captured on transition in; UnregisterCallbacks clears the GameConfig slot blacklist only
    /// when this is false, i.e. on the host.
    /// </summary>
    private bool _IsClient;
    private sb_NavBar _Navbar;
    /// <summary>
    /// True while the player or vehicle picker is open; UpdateUI hides the back button while it is
    /// set.
    /// </summary>
    private bool _ModalOpen = false;
    /// <summary>
    /// Vehicles whose FirmwareUpdateEvent this screen handles, kept so every handler can be removed
    /// in UnregisterCallbacks.
    /// </summary>
    private List<Vehicle> _ObservedVehicles = new List<Vehicle>();

    /// <summary>
    /// Starts true so the first Update draws the UI even before any event arrives.
    /// </summary>
    private bool _UIDirty = true;

    /// <summary>
    /// Set while leaving so that UpdateUI stops showing or hiding the navbar back button.
    /// </summary>
    private bool _IsTransitioningOut = false;

    /// <summary>
    /// Only with in-game dev features on: loads the saved parade settings, folds each entry into
    /// one ParadeConfig, sends it to the game service, and makes the navbar's parade button open
    /// the editor modal on that same config object.
    /// </summary>
    private void SetupParadeConfig(sb_NavBar navbar) {
      var inGameDevFeaturesEnabled  = Cyvavio.DriveEngineContext.sInstance.AreDevFeaturesEnabled();

      if (inGameDevFeaturesEnabled) {
        ParadeJSONData.Load();
        var pc_list = ParadeJSONData.ParadeDataList;
        var pc = new ParadeConfig();
        foreach (var pc_item in pc_list) {
          // Entries are applied in list order, so a later entry for the same parade id overwrites
          // an earlier one.
          ParadeUIData.UpdateData(pc, pc_item.paradeId, pc_item.inputText);
        }
        GameService.SendParadeConfig(
            pc.speedPrimary,
            pc.speedSecondary,
            pc.vertAccel,
            pc.lanePrimary,
            pc.laneSecondary,
            pc.horzSpeed,
            pc.secondaryTrigger,
            pc.secondaryDist
        );

        navbar.OnParadeModalDisplayed = () => {
          var pm = NavigationController.PresentModal("paradeconfig") as sb_ParadeModalView;
          pm.gameMode = GameType.GetGameType(GameType.GAME_DEFINITION_ID_PARADE);
          pm.paradeConfig = pc;
        };
      }
    }

    protected override void WillTransitionIn() {
			_IsTransitioningOut = false;
			// Callbacks are registered before the slot views exist, so UpdateUI could in principle
			// run only after this method ends; Update is what actually draws.
			RegisterCallbacks();

      // Cached for UpdateUI, which shows or hides its back button, and for the parade setup below.
      _Navbar = NavigationController.ForegroundView.GetSubview("navbar") as sb_NavBar;

      SetupParadeConfig(_Navbar);

      GameObject slot;
      // Each slot is parented without keeping world position and then reset to unit scale at the
      // container origin, so it fills its container exactly.
      slot = GameObject.Instantiate(_SlotPrefab);
      slot.name = "Slot1";
      slot.transform.SetParent(_Slot1Container.transform, false);
      slot.transform.localScale = Vector2.one;
      slot.transform.localPosition = Vector2.zero;
      _Slot1View = slot.GetComponent<MatchSetupSlotView>();

      slot = GameObject.Instantiate(_SlotPrefab);
      slot.name = "Slot2";
      slot.transform.SetParent(_Slot2Container.transform, false);
      slot.transform.localScale = Vector2.one;
      slot.transform.localPosition = Vector2.zero;
      _Slot2View = slot.GetComponent<MatchSetupSlotView>();

      slot = GameObject.Instantiate(_SlotPrefab);
      slot.name = "Slot3";
      slot.transform.SetParent(_Slot3Container.transform, false);
      slot.transform.localScale = Vector2.one;
      slot.transform.localPosition = Vector2.zero;
      _Slot3View = slot.GetComponent<MatchSetupSlotView>();

      slot = GameObject.Instantiate(_SlotPrefab);
      slot.name = "Slot4";
      slot.transform.SetParent(_Slot4Container.transform, false);
      slot.transform.localScale = Vector2.one;
      slot.transform.localPosition = Vector2.zero;
      _Slot4View = slot.GetComponent<MatchSetupSlotView>();

      _SlotViews = new[] { _Slot1View, _Slot2View, _Slot3View, _Slot4View };
      DAS.Info("MatchSetup", "ViewDidLoad");

      // Removing each handler before adding it keeps every handler attached at most once per view;
      // the views start inactive until UpdateUI decides which ones to show.
      for (int i = 0; i < _SlotViews.Length; i++) {
        var v = _SlotViews[i];
        v.OnRemovePlayerButton -= OnSlotRemovePlayerButton;
        v.OnSlotPlayerButton -= OnSlotPlayerButton;
        v.OnSlotVehicleButton -= OnSlotVehicleButton;
        v.OnSlotSwitchTeamButton -= OnSlotSwitchTeamButton;
        v.OnSlotPlayerButton += OnSlotPlayerButton;
        v.OnSlotVehicleButton += OnSlotVehicleButton;
        v.OnSlotSwitchTeamButton += OnSlotSwitchTeamButton;
        v.OnRemovePlayerButton += OnSlotRemovePlayerButton;
        v.gameObject.SetActive(false);
      }

      // The toggles and create button stay hidden until UpdateUI knows whether this device is host
      // and what the game config allows.
      _TeamsToggle.gameObject.SetActive(false);
      _TeamsToggle.onValueChanged.AddListener(OnTeamsToggle);

      _BalanceCarsToggle.gameObject.SetActive(false);
      _BalanceCarsToggle.onValueChanged.AddListener(OnBalanceCarsToggle);

      _CreateGameButton.gameObject.SetActive(false);
      _CreateGameButton.onClick.AddListener(OnCreateGameButton);

      Navbar.BladeHidden = false;

      // Host and client report LobbyReady to the game service here; OnSlotVehicleButton drops back
      // to InLobby while a vehicle is being picked.
      _IsClient = !_Match.IsHost;

      if (_Match.IsHost) {
        GameService.SetHostState(Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.LobbyReady);
      } else {
        GameService.SetClientState(Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady);
      }

      // Marks the UI dirty; the actual layout happens in the next Update.
      Refresh();
    }

    protected override void WillTransitionOut() {
			_IsTransitioningOut = true;
      UnregisterCallbacks();
    }

    protected override void DidTransitionIn() {
		base.DidTransitionIn();

        // Plays the public-address "choose your vehicle" emotion event each time the screen
        // finishes appearing.
        Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.ChooseYourVehicle);

        // The takeover tutorial slides appear only for the host of a takeover match with content
        // unlock enabled, and only while the HasSeenTakeoverNux preference is missing or 0.
        if (FeatureGate.IsFeatureEnabled(FeatureType.Content_Unlock) && _Match.IsHost && _Match.GameModeID == GameType.GAME_DEFINITION_ID_TAKEOVER) {
          if (!CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.HasSeenTakeoverNux) || CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasSeenTakeoverNux, 0) == 0) {
            ViewController takeoverNux = NavigationController.PresentModal("takeover_slides");
            // The preference is written when the modal is left, not when it opens, so closing the
            // app mid-slides shows them again next time.
            takeoverNux.OnViewLeft += (ViewController src) => {
              CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasSeenTakeoverNux, 1);
            };
          }
        }
    }

    /// <summary>
    /// The host leaves immediately. A client is asked to confirm only when the match has remote
    /// players; otherwise it leaves directly.
    /// </summary>
    private void OnNavigationBarBackPressed() {
      if (_Match.IsHost) {
        NavigationController.Pop();
        return;
      }

      if (_Match.HasRemotePlayers) {
        AlertDescription desc = new AlertDescription() {
          ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel,
          Title = Localization.Get("carSelect.clientExitMatchAlert.title"),
          Message = Localization.Get("carSelect.clientExitMatchAlert.message") };
        NavigationController.ShowAlert(desc, (AlertView alertView, AlertButtonFlag result) => {
          if (result == AlertButtonFlag.OK) {
            LeaveLobby();
          }
        });
      } else {
        LeaveLobby();
      }
    }

    private void RegisterCallbacks()
    {
      // Both lobby changes and player-service changes go through the same handler, since either
      // can alter what the slots show.
      GameService.OnGameLobbyDataUpdated += OnGameLobbyDataUpdated;
      PlayerService.OnPlayerServiceUpdated += OnGameLobbyDataUpdated;

      NavigationBarBackPressed = OnNavigationBarBackPressed;
    }

    private void UnregisterCallbacks() {
      GameService.OnGameLobbyDataUpdated -= OnGameLobbyDataUpdated;
      PlayerService.OnPlayerServiceUpdated -= OnGameLobbyDataUpdated;

      NavigationBarBackPressed -= OnNavigationBarBackPressed;

      // Detaches firmware handlers from every vehicle observed during this visit, so no vehicle
      // keeps calling into this screen after it leaves.
      foreach (Vehicle vehicle in _ObservedVehicles) {
        vehicle.FirmwareUpdateEvent -= VehicleOnFirmwareEvent;
      }
      _ObservedVehicles.Clear();

      if (!_IsClient) {
        Cyvavio.ApplicationServices.GameConfig.ClearSlotBlackList();
      }
    }

    /// <summary>
    /// Contains is checked first, so a vehicle seen on every UI pass gets a single handler;
    /// UpdateUI calls this for every slot that has a vehicle.
    /// </summary>
    private void StartObservingVehicle(Vehicle vehicle) {
      if (!this._ObservedVehicles.Contains(vehicle)) {
        this._ObservedVehicles.Add(vehicle);
        vehicle.FirmwareUpdateEvent += VehicleOnFirmwareEvent;
      }
    }

    private void StopObservingVehicle(Vehicle vehicle) {
      if (this._ObservedVehicles.Contains(vehicle)) {
        vehicle.FirmwareUpdateEvent -= VehicleOnFirmwareEvent;
        this._ObservedVehicles.Remove(vehicle);
      }
    }

    /// <summary>
    /// For a remote (non-local) lobby, rebuilds the game config when it is missing or its
    /// definition id differs from the match's mode. It then leaves on failure, or moves to track
    /// scan once the host is at GameReady; every path except those two exits ends in Refresh.
    /// </summary>
    private void OnGameLobbyDataUpdated() {
      if (SceneDirector.Instance.Context.Lobby.DoesLobbyExist &&
          !SceneDirector.Instance.Context.Lobby.LobbyData.IsLocalGame) {
        if (_Match == null) {
          _Match = new Match();
        }

        if (Cyvavio.ApplicationServices.GameConfig == null || Cyvavio.ApplicationServices.GameConfig.GameDefinitionID != _Match.GameModeID) {
          // A tournament uses the mission config, and only once a commander slot exists; until
          // then the config is left unchanged.
          if (_Match.IsTournament) {
            var hostSlot = _Match.Slots.FirstOrDefault(s => s.IsCommander);
            if (hostSlot != null) {
              Cyvavio.ApplicationServices.GameConfig = GameConfig.GetGameConfigForMission();
            }
          } else {
            Cyvavio.ApplicationServices.GameConfig = GameConfig.GetGameConfigForGameMode(_Match.GameModeID);
          }
        }

        // Any nonzero FailedReason pops the screen; only the GameService subscription is removed
        // here, and the PlayerService one stays until WillTransitionOut.
        if (SceneDirector.Instance.Context.Lobby.LobbyData.FailedReason != 0) {
          GameService.OnGameLobbyDataUpdated -= OnGameLobbyDataUpdated;
          NavigationController.Pop();
          return;
        }

        // Host states compare by order, so any state at or past GameReady sends this client (or
        // host) to track scanning.
        if (SceneDirector.Instance.Context.Lobby.LobbyData.HostState >= Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.GameReady) {
          GameService.OnGameLobbyDataUpdated -= OnGameLobbyDataUpdated;
          NavigationController.Segue("trackscan");
          return;
        }
      }
      Refresh();
    }

    private void OnCreateGameButton() {
      // The button is disabled first, so a second tap during the transition cannot start the game
      // twice.
      _CreateGameButton.interactable = false;

      SceneDirector.Instance.Context.Lobby.ReadyForStart();

      // A local game stops guest scanning and raises the host state to GameReady, but never lowers
      // a state that is already past it.
      if (SceneDirector.Instance.Context.Lobby.LobbyData.IsLocalGame) {
        PlayerService.SendStopScaningForGuests();

        if (SceneDirector.Instance.Context.Lobby.LobbyData.HostState <
            Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.GameReady) {
          GameService.SetHostState(Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.GameReady);
        }
      }

      // Increments the selection count per slot vehicle type in the local profile, e.g. a stored
      // timesSelected of 4 becomes 5 and an unseen type starts at 1; every slot's Vehicle is read,
      // so each slot needs one here.
      var vehicle_data_dict = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().VehicleDataDict;
      for (var i = 0; i < _Match.Slots.Count; i++) {
        VehicleDataUpdated existing;
        if (vehicle_data_dict.TryGetValue(_Match.Slots[i].Vehicle.TypeId, out existing))
        {
          var times_selected = existing.timesSelected + (ulong)1;
          Cyvavio.ApplicationServices.ProfileService.SetTimesSelected(_Match.Slots[i].Vehicle.TypeId, times_selected);
        }
        else
        {
          Cyvavio.ApplicationServices.ProfileService.SetTimesSelected(_Match.Slots[i].Vehicle.TypeId, (ulong)1);
        }
      }

      NavigationController.Segue("trackscan");
    }

    /// <summary>
    /// Sends a request only when the toggle differs from the match's current team setting, so a
    /// toggle set from UpdateUI to the same value sends nothing.
    /// </summary>
    private void OnTeamsToggle(bool enabled) {
      bool currentSettingTeams = _Match.IsTeamsEnabled;
      DAS.Info("MatchSetupTest", string.Format("Teams({0})", currentSettingTeams));

      GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Selecttiny);
      if (currentSettingTeams != enabled) {
        if (enabled) {
          var team_list = new List<PlayerTeam>();

          var slotList = _Match.Slots;
          for (int i = 0; i < slotList.Count; i++) {
            // Splits slots by index: the first (Count+1)/2 go to team 0. For 3 slots, (3+1)/2 = 2,
            // so slots 0 and 1 get team 0 and slot 2 gets team 1; for 4 slots the split is 2 and
            // 2.
            team_list.Add(new PlayerTeam(slotList[i].ClientID, (byte)((i < (slotList.Count + 1) / 2) ?  0 : 1)));
          }

          GameService.SendEnableTeams(team_list);
        } else {
          GameService.SendDisableTeams();
        }
      }
    }

    private void OnBalanceCarsToggle(bool enabled) {
      // Reads the BalanceCars mutator's data from a fresh MutatorsJSONData and sends it with the
      // on/off flag; the toggle's displayed state is later reset from the lobby's active mutators
      // in UpdateUI.
      var mut_json = new MutatorsJSONData();
      var mut_configs = mut_json.MutatorDataDict[MG.MutatorType.BalanceCars].mutatorData.data;

      var req = new ModifierRequest((ushort) MutatorType.BalanceCars, enabled, mut_configs);

      GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Selecttiny);
      GameManager.RequestSession.SendRequest(req);
    }

    private void OnSlotPlayerButton(byte slotId) {
      // GameConfig decides which slots may change occupant; a refused slot just logs and returns.
      if (!Cyvavio.ApplicationServices.GameConfig.CanModifyPlayerForSlot(slotId)) {
        DAS.Info("MatchSetup.OnSlotPlayerButton", string.Format("can not remove drone"));
        return;
      }

      DAS.Info("MatchSetup.OnSlotPlayerButton", "editing slotId " + slotId);

      _ModalOpen = true;

      // The player picker is added as a subview of the foreground view; closing it clears
      // _ModalOpen and redraws, so the back button returns.
      var playerSelectView = NavigationController.ForegroundView.AddSubview(
                               "playerselect", Animation.FadeIn, true) as sb_PlayerSelect_View;
      playerSelectView.SlotId = slotId;
      playerSelectView.OnPlayerSelectClosed += () => {
        _ModalOpen = false;
        Refresh();
      };
    }

    private void OnSlotVehicleButton(byte slotId) {
      // A slot with no match data opens the player picker instead, because a vehicle needs an
      // occupant first.
      var slot = _Match.GetSlot(slotId);
      if (slot == null) {
        OnSlotPlayerButton(slotId);
        return;
      }

      if (!Cyvavio.ApplicationServices.GameConfig.CanSelectVehicleForSlot(slotId)) {
        DAS.Info("MatchSetup.OnSlotVehicleButton", "can not edit slot");
        return;
      }

      // A vehicle still connecting cannot be swapped; the tap is ignored.
      if (slot.HasVehicle) {
        if (slot.Vehicle.ConnectionState == ConnectionState.Connecting) {
          return;
        }
      }

      DAS.Info("MatchSetup.OnSlotVehicleButton", "editing slotId " + slotId);

      _ModalOpen = true;

      // While picking, the lobby state is dropped to InLobby; OnSlotVehicleSelected restores
      // LobbyReady.
      if (_Match.IsHost) {
        GameService.SetHostState(Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.InLobby);
      } else {
        GameService.SetClientState(Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby);
      }

      _VehicleFinder.StartDiscovering();

      var vehicleSelectView = NavigationController.ForegroundView.AddSubview(
                                "vehicleselect", Animation.FadeIn, true) as sb_VehicleSelect_View;
      // Preselects the slot's current vehicle when the slot is in the match list; SetLobby must
      // run before Initialize so the picker knows the match, slot and finder.
      if(_Match.Slots.Any(s => s.SlotID == slotId)) {
        vehicleSelectView.VehicleId = _Match.Slots.First(s => s.SlotID == slotId).VehicleUUID;
      }
      vehicleSelectView.SetLobby(_Match, slotId, _VehicleFinder);
      vehicleSelectView.Initialize();
      vehicleSelectView.OnSlotVehicleSelected += OnSlotVehicleSelected;
    }

    private void OnSlotSwitchTeamButton(byte slotId) {
      DAS.Info("MatchSetup", string.Format("OnSlotSwitchTeamsSelected, slotId: " + slotId));

      var slot = _Match.GetSlot(slotId);
      // Flips team 0 to 1 and any other team id to 0.
      GameService.ChangePlayerTeamAssignment(slot.ClientID, (slot.TeamID == 0) ? (byte)1 : (byte)0);
    }

    private void OnSlotPlayerSelected() {
      DAS.Info("MatchSetup", string.Format("OnSlotPlayerSelected()"));
      _ModalOpen = false;
    }

    private void OnSlotRemovePlayerButton(byte slotId) {
      // Sends the removal without a callback; the resulting lobby update triggers the redraw.
      var request = new RemoveSlotRequest(slotId);
      GameManager.RequestSession.SendRequest(request);
    }

    /// <summary>
    /// Handles the picker's result. A uuid of 0 means "no vehicle", so the four cases are none to
    /// none (nothing sent), none to some (connect), some to none (disconnect) and some to other
    /// (remove, then connect on success).
    /// </summary>
    private void OnSlotVehicleSelected(byte slotId, ulong oldVehicleId, ulong newVehicleId) {
      // Discovery stops here, but the next Update may restart it on the host when slots remain to
      // auto-connect.
      _VehicleFinder.StopDiscovering();
      Refresh();

      DAS.Info("MatchSetup.OnSlotVehicleSelected", string.Format("({0}, {1:X} -> {2:X})", slotId, oldVehicleId, newVehicleId));

      _ModalOpen = false;

      // The host adds the slot's client to the GameConfig blacklist; UnregisterCallbacks clears
      // that list when the host leaves the screen.
      if (_Match.IsHost) {
        Cyvavio.ApplicationServices.GameConfig.BlackListSlot(_Match.GetSlot(slotId).ClientID);
      }

      // The picker subview is still registered here, so the handler is removed from it before the
      // subview is faded out.
      var vehicleSelectView = NavigationController.ForegroundView.GetSubview("vehicleselect") as sb_VehicleSelect_View;
      vehicleSelectView.OnSlotVehicleSelected -= OnSlotVehicleSelected;
      NavigationController.ForegroundView.RemoveSubview("vehicleselect", Animation.FadeOut);

      if (_Match.IsHost) {
        GameService.SetHostState(Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.LobbyReady);
      } else {
        GameService.SetClientState(Cyvavio.DriveEngine.GameService.ClientLobbyState.LobbyReady);
      }

      // Ending with no vehicle on either side needs no request, only the state restore above.
      if (oldVehicleId == 0 && newVehicleId == 0) {
        return;
      }

      if (_ShouldAutoConnectVehicle) {
        if (oldVehicleId == 0 && newVehicleId != 0) {
          // Check if the chosen vehicle is a truck and whether we should block selection
          if (CheckForTruckUnlock(newVehicleId)) {
            return;
          }

          var vehicle = Vehicle.VehicleForUuId(newVehicleId);
          // Only a vehicle that is disconnected or invalid is connected; one already connecting or
          // connected is left as it is.
          if (vehicle.ConnectionState == Cyvavio.ConnectionState.Disconnected || vehicle.ConnectionState == Cyvavio.ConnectionState.Invalid) {
            DAS.Info("MatchSetup.OnSlotVehicleSelected", string.Format("RequestConnect({0}, {1:X})", slotId, newVehicleId));
            ConnectToVehicle(slotId, newVehicleId);
          }
        } else if (oldVehicleId != 0 && newVehicleId == 0) {
          DAS.Info("MatchSetup.OnSlotVehicleSelected", string.Format("RequestDisonnect({0}, {1:X})", slotId, oldVehicleId));
          // Blacklists through the GameConfig's match rather than _Match before asking the server
          // to remove the old vehicle.
          Cyvavio.ApplicationServices.GameConfig.BlackListSlot(Cyvavio.ApplicationServices.GameConfig.Match.GetSlot(slotId).ClientID);
          var disconnectRequest = new RemoveVehicleRequest(slotId, oldVehicleId);
          GameManager.RequestSession.SendRequest(disconnectRequest);
        } else if (oldVehicleId != newVehicleId) {
          // Check if the chosen vehicle is a truck and whether we should block selection
          if (CheckForTruckUnlock(newVehicleId)) {
            return;
          }

          DAS.Info("MatchSetup.OnSlotVehicleSelected", string.Format("SwitchVehicles({0}, {1:X} -> {2:X})", slotId, oldVehicleId, newVehicleId));
          // The new vehicle is connected only after the server confirms that the old one was
          // removed from the slot; a failed removal leaves the old vehicle in place.
          var oldVehicleRequest = new RemoveVehicleRequest(slotId, oldVehicleId, (Response res, bool suc) => {
            if (suc)
              ConnectToVehicle(slotId, newVehicleId);
          });
          GameManager.RequestSession.SendRequest(oldVehicleRequest);
        }
      }
    }

    /// <summary>
    /// Connects to the vehicle and sets up UI and firmware updating if we are host.
    /// </summary>
    /// <param name="slotid">The slot we are connecting to</param>
    /// <param name="uuid">Vehicle to connect to</param>
    private void ConnectToVehicle(byte slotid, ulong uuid) {
      // Connect to the vehicle
      var connectRequest = new SelectVehicleRequest(slotid, uuid, (Response res, bool suc) => {
        // On the host, a successful selection starts observing the vehicle's firmware events and
        // starts its firmware update unless one is already running.
        if (suc && _Match.IsHost) {
          Vehicle v = Vehicle.VehicleForUuId(uuid);
          StartObservingVehicle(v);

          if (!v.FirmwareUpdating) {
            var connectedSlot = _Match.GetSlot(slotid);
            connectedSlot.UpdateVehicleFirmware();
          }
        }
      });
      GameManager.RequestSession.SendRequest(connectRequest);
    }

    /// <summary>
    /// Vehicle firmware update even handler.  Will notify the player when firmware update is complete so they know it is safe to move their car.
    /// </summary>
    /// <param name="updating">If switching to an updating state</param>
    private void VehicleOnFirmwareEvent(ulong uuid, bool updating, float progress) {
      // Plays the completion sound whenever updating is false, and in every case redraws so the
      // slot's progress and blocked state change.
      DAS.Info("sb_MatchSetup_ViewController.VehicleOnFirmwareEvent", "UUID: " + uuid + ", UPDATING: " + updating + ", PROGRESS: " + progress);
      if (!updating) {
        GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Firmware_Update_Complete);
      }

      Refresh();
    }

    private void Refresh() {
      // Only flags the UI; any number of calls before the next frame lead to one UpdateUI.
      _UIDirty = true;
    }

    private void LeaveLobby() {
      // Leaving is a plain pop; the transition out runs UnregisterCallbacks.
      NavigationController.Pop();
    }

    /// <summary>
    /// Determine if this vehicle is a truck and if the unlock criteria has been met for it
    /// If this vehicle is a truck that cannot be unlocked yet or a truck that the player has never detected it then we will display a modal
    /// and return true to block the player from continuing to connect this vehicle.
    /// </summary>
    /// <param name="vehicleId">VehicleUUID</param>
    /// <returns>true if this vehicle is a truck that is not yet unlocked so we should block selecting it</returns>
    private bool CheckForTruckUnlock(ulong vehicleId) {
      // should only be relevant to host
      if (!_Match.IsHost) {
        // Clients never block a selection here.
        return false;
      }

      var vehicle = Vehicle.VehicleForUuId(vehicleId);
      if (vehicle.VehicleClass == VehicleClass.Truck) {
        var truckTrainingDone = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().IsTrainingModuleCompleted(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE);
        // A truck is blocked unless the mode is truck practice or practice mode, the truck
        // practice module is completed, or content unlock is enabled; the method returns true at
        // once, whatever the player later picks in the alert.
        if (_Match.GameModeID != GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE &&
            _Match.GameModeID != GameType.GAME_DEFINITION_ID_PRACTICE_MODE &&
            !truckTrainingDone &&
            !FeatureGate.IsFeatureEnabled(FeatureType.Content_Unlock)) {
         DAS.Event("MatchSetup.TruckUnlock", "ModalDisplayed", null);
         var desc = new AlertDescription();
         desc.Identifier = "truckslocked";
         desc.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;
         desc.Title = Localization.Get("truckDetect.modal.Title");
         desc.Message = Localization.Get("truckDetect.modal.Copy");
         NavigationController.ShowAlert(desc, (AlertView alertView, AlertButtonFlag result) => {
           // OK pops back to game mode selection; Cancel just closes the alert and leaves the slot
           // without the truck.
           if (result == AlertButtonFlag.OK) {
             NavigationController.Pop("gamemodeselect");
           }});
         return true;

        // special case to show unlock message for x-52 ice
        }  else if (vehicle.ModelId == VehiclePool.MODEL_ID_X52ICE) {

          // The X-52 Ice notice is reached only for a truck that passed the lock check, and it
          // shows once: after the preference is set to 1 it is skipped, and the selection
          // continues either way.
          var firstRun = !CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.HasUnlockedx52Ice) || CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasUnlockedx52Ice,0) == 0;
          if (firstRun) {
          DAS.Event("MatchSetup.X52IceUnlock", "ModalDisplayed", null);

          // Present pop-up
          var list = new List<string>();
          list.Add(GenericOk_PopUp.kDisplayTextArgsKey + Localization.Get("truckUnlock.ice.copy"));
          list.Add(ComplexOk_PopUp.kTitleTextArgsKey + Localization.Get("truckUnlock.ice.title"));
          PopUp.sInstance.Create<X52IceConnected_PopUp>(true, list.ToArray());
          CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasUnlockedx52Ice, 1);
          return false;
          }
      }
      }

      return false;
    }

    /// <summary>
    /// Update called every frame.  If MatchSetup needs to be refreshed, it will do so here.
    /// </summary>
    private void Update() {
      // Only the host manages discovery. An open picker always scans, pending auto-connect slots
      // scan and assign once every remote player is ready, and otherwise scanning stops.
      if (_Match.IsHost) {
        bool hasSlotsToAutoConnect = (Cyvavio.ApplicationServices.GameConfig.GetNextSlotToAutoConnect() != null);
        bool isVehicleSelectOpen = (NavigationController.ForegroundView.GetSubview("vehicleselect") != null);

        // check if any players haven't selected a vehicle
        bool waitingForPlayers = Cyvavio.ApplicationServices.GameConfig.Match.Slots.Any(s => s.IsPlayer && !s.IsHost && !s.GamePlayerData.IsReadyToStartGame());

        // Only scan if truly needed
        if (isVehicleSelectOpen) {
          _VehicleFinder.StartDiscovering();
        } else if (hasSlotsToAutoConnect && !waitingForPlayers) {
          _VehicleFinder.StartDiscovering();
          Cyvavio.ApplicationServices.GameConfig.AutoAssignVehicleToNextSlot(_VehicleFinder.Vehicles);
        } else {
          _VehicleFinder.StopDiscovering();
        }
      }

      // The flag is cleared after UpdateUI, so a Refresh raised inside UpdateUI itself is lost,
      // while one raised later redraws on the next frame.
      if (_UIDirty) {
        UpdateUI();
        _UIDirty = false;
      }
    }

    private void UpdateVersusPosition() {
      // Each UI pass starts a new coroutine.
      StartCoroutine(VersusCoroutine());
    }

    private IEnumerator VersusCoroutine() {
      // Waits one frame, then copies only the separator's x, so the versus object lines up with
      // where the separator sits after the sibling change made in UpdateUI.
      yield return null;

      _VersusObject.transform.position = new Vector3(_TeamSeparatorPanel.transform.position.x, _VersusObject.transform.position.y, _VersusObject.transform.position.z);
    }

    private void UpdateUI() {
      DAS.Info("MatchSetup", "Refresh - " + (_Match.LobbyExists ? "slots: " + _Match.Slots.Count : " no lobby"));

      // Rebuilds every visible part of the screen from _Match and GameConfig; while doing so, the
      // host may also send team-mode and vehicle-removal requests.
      if (this.gameObject == null) {
        return;
      }

      // Cleared when any shown vehicle blocks its slot for firmware; the back button is hidden at
      // the end while it is false.
      var shouldScanForMore = true;

      // Moving each container to the end in order 1 to 4 restores their relative order before the
      // separator and the unoccupied slot are given their own sibling indices below.
      for (int j = 0; j < _SlotViews.Length; j++) {
        _SlotViews[j].transform.parent.SetAsLastSibling();
      }

      if (!_Match.IsHost) {
        if (!_HasCreatedGameConfig && _Match.IsTournament) {
          if (_Match.Slots.Any(s => s.IsCommander)) {
            Cyvavio.ApplicationServices.GameConfig = GameConfig.GetGameConfigForMission();
            _HasCreatedGameConfig = true;
          }
        }
      } else if (_Match.IsHost) {
        // The host turns team mode off when the config cannot enable teams outside a tournament,
        // or when every slot has the same team id.
        bool turnOffTeamMode = !Cyvavio.ApplicationServices.GameConfig.CanEnableTeams && !_Match.IsTournament;

        var playerSlots = _Match.Slots;
        bool allOnSameTeam = true;
        // With zero or one slot the loop never runs, so allOnSameTeam stays true and team mode is
        // switched off if it is on.
        for (int i = 0; i < playerSlots.Count - 1; i++) {
          if (playerSlots[i].TeamID != playerSlots[i + 1].TeamID) {
            allOnSameTeam = false;
            break;
          }
        }

        if (turnOffTeamMode || allOnSameTeam) {
          if (_Match.IsTeamsEnabled) {
            var teamModeRequest = new SetTeamModeRequest(false);
            GameManager.RequestSession.SendRequest(teamModeRequest);
          }
        }
      }

      // With no lobby, every slot and control is hidden and the status text shows the no-lobby
      // key.
      if (!_Match.LobbyExists) {
        foreach (var v in _SlotViews) {
          v.gameObject.SetActive(false);
          v.transform.parent.gameObject.SetActive(false);
        }

        _TeamsToggle.gameObject.SetActive(false);
        _BalanceCarsToggle.gameObject.SetActive(false);
        _CreateGameButton.gameObject.SetActive(false);
        _StatusText.text = "#matchSetup.noLobby";
      } else {
        var playerSlots = _Match.Slots;

        if (Cyvavio.ApplicationServices.GameConfig != null && Cyvavio.ApplicationServices.GameConfig.ShouldShowVersusPanel) {
          _TeamSeparatorPanel.gameObject.SetActive(true);
          _VersusIconImage.gameObject.SetActive(true);

          _TeamSeparatorPanel.transform.SetSiblingIndex(Cyvavio.ApplicationServices.GameConfig.VersusDivideIndex);
          _VersusObject.SetActive(Cyvavio.ApplicationServices.GameConfig.ShouldShowVersusVS);
        } else {
          _TeamSeparatorPanel.gameObject.SetActive(false);
          _VersusIconImage.gameObject.SetActive(false);
          _VersusObject.SetActive(false);
        }

        // Counts occupied slots, plus one for the host's empty "add" slot when the config shows it
        // and fewer than four are used. For example, 2 players with that slot shown gives 3.
        var numOccupiedSlots = 0;
        if (Cyvavio.ApplicationServices.GameConfig != null) {
          var occupiedSlots = Cyvavio.ApplicationServices.GameConfig.Match.Slots.Count;
          numOccupiedSlots += occupiedSlots;
          if (Cyvavio.ApplicationServices.GameConfig.Match.IsHost && Cyvavio.ApplicationServices.GameConfig.ShowUnoccupiedSlot) {
            if (occupiedSlots < 4) {
              numOccupiedSlots++;
            }
          }
        }

        for (int i = 0; i < _SlotViews.Length; i++) {
          var v = _SlotViews[i];

          // && binds tighter than ||, so a client hides every index at or past the slot count,
          // while the host hides only those past it, because index Count is the host's add slot.
          if (i >= playerSlots.Count && !_Match.IsHost || i > playerSlots.Count && _Match.IsHost) {
            v.gameObject.SetActive(false);
            var isVersusMode = (Cyvavio.ApplicationServices.GameConfig != null && Cyvavio.ApplicationServices.GameConfig.ShouldShowVersusPanel);
            // In versus mode a hidden slot keeps its container active when the count above is odd;
            // for 3 counted slots, container 4 stays as a blank spacer.
            v.transform.parent.gameObject.SetActive(isVersusMode && ((numOccupiedSlots % 2) == 1));
          } else if (i == playerSlots.Count && _Match.IsHost) {
            if (Cyvavio.ApplicationServices.GameConfig != null && Cyvavio.ApplicationServices.GameConfig.ShowUnoccupiedSlot) {
              v.gameObject.SetActive(true);
              v.transform.parent.gameObject.SetActive(true);

              // The add slot uses Slot.InvalidID, and it is then placed at the sibling index
              // chosen by the config.
              v.ConfigureActions(Cyvavio.MatchService.Slot.InvalidID);
              v.SetState(MatchSetupSlotView.SlotState.Empty, Cyvavio.MatchService.Slot.InvalidID);
              v.UpdateCell(false, string.Empty, "ItemDetailImages/ui_icon_upgrade_placeholder", false, string.Empty, string.Empty, 0, false, false, false, false);

              v.transform.parent.SetSiblingIndex(Cyvavio.ApplicationServices.GameConfig.UnoccupiedSlotIndex);
            } else {
              v.gameObject.SetActive(false);
              v.transform.parent.gameObject.SetActive(false);
            }
          } else if (i < playerSlots.Count) {
            var slot = playerSlots[i];
            v.gameObject.SetActive(true);
            v.transform.parent.gameObject.SetActive(true);

            v.ConfigureActions(slot.SlotID);

            v.BlockUIForFirmware = false;
            // On the host, a connected vehicle that is not updating starts a firmware update on
            // every pass; any other vehicle blocks its slot and the back button. A client blocks
            // only its own slot, and only while it is updating.
            if (slot.HasVehicle) {
              Vehicle vehicle = Vehicle.VehicleForUuId(slot.VehicleUUID);
              this.StartObservingVehicle(vehicle);
              if (_Match.IsHost) {
                if (!vehicle.FirmwareUpdating && vehicle.ConnectionState == Cyvavio.ConnectionState.Connected) {
                  slot.UpdateVehicleFirmware();
                } else {
                  v.BlockUIForFirmware = true;
                  shouldScanForMore = false;
                }
              } else {
                if (_Match.LocalSlot.SlotID == slot.SlotID) {
                  if (vehicle.FirmwareUpdating) {
                    v.BlockUIForFirmware = true;
                    shouldScanForMore = false;
                  }
                }
              }
            }

            // Get car and commadnerimage assets
            var vehicleImage = "";
            var vehicleLogoImage = "";
            if (slot.HasVehicle) {
              vehicleImage = MetaGameServices.GetVehicleImageResourceKey(slot.VehicleTypeID, VehicleImageType.Left, VehicleImageSize.Small);
              vehicleLogoImage = MetaGameServices.GetVehicleLogoResourceKey(slot.VehicleTypeID);
            }

            var commanderImage = string.Empty;
            var commanderImagePlaceholder = string.Empty;
            string playerName = "PLAYERNAME";
            // Commander and drone slots take their name and torso art from the commander type;
            // only commanders show a tier. A slot that is none of these keeps the placeholder
            // name.
            if (slot.IsCommander || slot.IsDrone) {
              var commander = CommanderType.GetCommanderType(slot.CommanderID);

              if (slot.IsCommander) {
                v.ShowTier(commander.Tier);
              } else {
                v.HideTier();
              }

              commanderImage = commander.TorsoLargeImageResourceKey;
              commanderImagePlaceholder = commander.TorsoLargePlaceholderResourceKey;
              playerName = commander.Name;
              DAS.Info("MatchSetup.Refresh", string.Format("slot: {0}, {1}commanderId: {1}, name: {2}, vehicleId: {3:X}", slot.IsDrone ? " [DRONE] " : string.Empty, slot.SlotID, slot.CommanderID, playerName, slot.VehicleUUID));
            } else if (slot.IsPlayer) {
              v.HideTier();
              commanderImage = string.Empty;
              playerName = slot.Name;
              DAS.Info("MatchSetup.Refresh", string.Format("slot: {0}, clientId: {1:X}, name: {2}, vehicleId: {3:X}", slot.SlotID, slot.ClientID, playerName, slot.VehicleUUID));
            }

            // The switch-team control needs teams on, a slot that is not a drone, and at least one
            // other member on its team. The host may switch non-player slots and its own slot, and
            // a client may switch only its own.
            bool showTeamSwitch = _Match.IsTeamsEnabled && !slot.IsDrone && playerSlots.Count(s => (s.TeamID == slot.TeamID)) > 1 &&
                                  ((_Match.IsHost && (!slot.IsPlayer || slot == _Match.LocalSlot)) || _Match.LocalSlot.SlotID == slot.SlotID);

            // Set player info
            v.SetPlayer(_Match.IsTeamsEnabled, playerName, commanderImage, commanderImagePlaceholder);

            // Set vehicle info
            if (slot.HasVehicle) {
              var vehicle = Vehicle.VehicleForUuId(slot.VehicleUUID);

              var vehicleLevel = 0;
              // With the BalanceCars mutator active the level shown is 0, so vehicles appear
              // equal.
              if (!GameService.CurrentLobbyData.IsMutatorActive(MutatorType.BalanceCars)) {
                vehicleLevel = slot.VehicleLevel;
              }

              // Charging is read as a bit flag of the battery state, so other bits set alongside
              // it still count as charging.
              v.SetVehicle(vehicleLogoImage, vehicleImage, vehicleLevel, (vehicle.BatteryState & Cyvavio.BatteryState.Charging) == Cyvavio.BatteryState.Charging);
            }

            // Team switching is also limited to open play, on top of the conditions computed
            // above.
            v.SetTeamsEnabled(showTeamSwitch && _Match.IsOpenPlay);

            var vehicleModelId = Vehicle.VehicleForUuId(slot.VehicleUUID);
            // Firmware progress takes precedence, then a connected vehicle (Ready), then one not
            // yet connected (Connecting), then an occupant without a vehicle (Occupied), and
            // otherwise Empty.
            if (vehicleModelId != null && vehicleModelId.FirmwareUpdating) {
              DAS.Info("sb_MatchSetup_ViewController.Refresh", "Vehicle is updating firmware: " + vehicleModelId.FirmwareProgress);
              MatchSetupSlotView.SlotState state = MatchSetupSlotView.SlotState.Updating;
              v.SetFirmwareProgress(vehicleModelId.FirmwareProgress);
              v.SetState(state, slot.SlotID);
            } else if (slot.HasVehicle && slot.Vehicle.ConnectionState == ConnectionState.Connected) {
              MatchSetupSlotView.SlotState state = MatchSetupSlotView.SlotState.Ready;
              // A connected vehicle whose type the config does not allow for this slot is removed
              // by the host, though the slot still shows Ready until the lobby update arrives.
              if (_Match.IsHost && !Cyvavio.ApplicationServices.GameConfig.GetAllowedVehiclesForSlot(slot).Contains(slot.VehicleTypeID)) {
                var disconnectRequest = new RemoveVehicleRequest(slot.SlotID, slot.VehicleUUID);
                GameManager.RequestSession.SendRequest(disconnectRequest);
              }

              v.SetState(state, slot.SlotID);
            } else if (slot.HasVehicle && slot.Vehicle.ConnectionState != ConnectionState.Connected) {
              MatchSetupSlotView.SlotState state = MatchSetupSlotView.SlotState.Connecting;
              v.SetState(state, slot.SlotID);
            } else {
              if (slot.HasVehicle == false &&
                  (slot.IsPlayer || slot.IsCommander || slot.IsDrone)) {
                MatchSetupSlotView.SlotState state = MatchSetupSlotView.SlotState.Occupied;
                v.SetState(state, slot.SlotID);
              } else {
                MatchSetupSlotView.SlotState state = MatchSetupSlotView.SlotState.Empty;
                v.SetState(state, slot.SlotID);
              }
            }
          }
        }

        var slotList = _Match.Slots;
        if (_Match.IsHost) {
          // The Teams toggle follows the config's CanEnableTeams, and its value is set from the
          // match, which also calls OnTeamsToggle, but that sends nothing when the value is
          // unchanged.
          _TeamsToggle.gameObject.SetActive(Cyvavio.ApplicationServices.GameConfig.CanEnableTeams);
          _TeamsToggle.isOn = _Match.IsTeamsEnabled;

          // The BalanceCars toggle is only shown and synced when content unlock is enabled.
          if (FeatureGate.IsFeatureEnabled(FeatureType.Content_Unlock)) {
            _BalanceCarsToggle.gameObject.SetActive(Cyvavio.ApplicationServices.GameConfig.CanBalanceCars);
            _BalanceCarsToggle.isOn = SceneDirector.Instance.Context.Lobby.LobbyData.IsMutatorActive(MutatorType.BalanceCars);
          }

          // The create button replaces the status text only once the match is ready, all vehicle
          // firmware is ready and the config is valid.
          if (_Match.IsReady && _Match.VehiclesFirmwareReady && Cyvavio.ApplicationServices.GameConfig.IsValid) {
            _StatusText.gameObject.SetActive(false);
            _CreateGameButton.gameObject.SetActive(true);
          } else {
            _CreateGameButton.gameObject.SetActive(false);

            var hasTrainGun = _Match.GameModeID == GameType.GAME_DEFINITION_ID_TAKEOVER;
            var hasMonsterVault = _Match.GameModeID == GameType.GAME_DEFINITION_ID_KOTH;
            var droneSlot = slotList.FirstOrDefault(s => s.IsDrone);
            // Status messages are checked in order: the host has no vehicle, then takeover or KOTH
            // with fewer than three slots, then takeover without a drone on a truck, and otherwise
            // the message for waiting on players.
            if (!_Match.LocalSlot.HasVehicle) {
              _StatusText.text = "#matchSetup.feedbackVehicle";
            } else if ((hasTrainGun && slotList.Count < 3) ||
                       (hasMonsterVault && slotList.Count < 3)) {
              _StatusText.text = "#matchSetup.feedbackCommanders";
            } else if (hasTrainGun && (droneSlot == null || (droneSlot.HasVehicle == false) ||
                       (droneSlot.Vehicle.IsTruck == false))) {
              _StatusText.text = "#matchSetup.feedbackTruck";
            } else {
              _StatusText.text = "#matchSetup.feedbackPlayer";
            }

            _StatusText.gameObject.SetActive(true);
          }
        } else {
          // Clients never get the create button, only a prompt to pick a vehicle or a text telling
          // them to wait for the host.
          _CreateGameButton.gameObject.SetActive(false);

          if (!_Match.LocalSlot.HasVehicle) {
            _StatusText.text = "#matchSetup.feedbackVehicle";
          } else {
            _StatusText.text = "#carSelect.guestText";
          }

          _StatusText.gameObject.SetActive(true);
        }
      }

      UpdateVersusPosition();

      // While leaving, the back button is left alone. Otherwise it shows only when no slot is
      // blocked by firmware and no picker is open; the second condition is the exact opposite of
      // the first.
      if (!_IsTransitioningOut) {
        if (shouldScanForMore && !_ModalOpen) {
          _Navbar.ShowBackButton();
        } else if (!shouldScanForMore || _ModalOpen) {
          _Navbar.HideBackButton();
        }
      }
    }
}
