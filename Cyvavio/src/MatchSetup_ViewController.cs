/*
 * Drives the pre-match lobby screen, where each slot gets a player and a vehicle before the match
 * starts. Lobby updates, slot-view button events, modal closings and firmware events do not redraw
 * directly: they call Refresh or TriggerRefresh, which marks the screen dirty, and Update calls
 * UpdateUI at most once per frame. On the host, Update also runs vehicle discovery and
 * auto-assigns vehicles to waiting slots. Vehicle choices from the selection modal go to
 * OnSlotVehicleSelected, which turns the old and new vehicle IDs into remove, connect or firmware
 * requests. RegisterCallbacks and UnregisterCallbacks must stay paired, because the unregister
 * side also drops the firmware subscriptions collected while the screen was shown.
 */
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using Cyvavio.RequestService;
using Cyvavio.Bridge;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.MatchService;
using Cyvavio.Models;
using Vehicle = Cyvavio.Models.Vehicle;
using ConnectionState = Cyvavio.ConnectionState;
using MG;
using Cyvavio.Core.Utilities;

[DevFixture]
public class MatchSetup_ViewController : global::Cyvavio.Core.UI.Navigation.ViewController
{
  /// <summary>
  /// Local view of the lobby; almost every method reads its slots, host flag and mode.
  /// OnGameLobbyDataUpdated rebuilds it if it has become null.
  /// </summary>
  private Match _Match = new Match();
  /// <summary>
  /// When true, OnSlotVehicleSelected sends the connect, remove and switch requests for a changed
  /// vehicle; when false, it only restores lobby state and handles the tournament overlay.
  /// </summary>
  private bool _ShouldAutoConnectVehicle = true;
  /// <summary>
  /// Vehicles whose FirmwareUpdateEvent this screen has subscribed to. Start/StopObservingVehicle
  /// use it to subscribe at most once per vehicle, and UnregisterCallbacks empties it.
  /// </summary>
  private List<Vehicle> _ObservedVehicles = new List<Vehicle>();

  [DevButton("Enable Foxtrot Vehicles")]
  private void EnableFoxtrotVehicles()
  {
    ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Foxtrot, true);
  }

  [DevButton("Disable Foxtrot Vehicles")]
  private void DisableFoxtrotVehicles()
  {
    ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Foxtrot, false);
  }

  [DevButton()]
  private void InvitePlayer()
  {
    // Takes the second entry of the player dictionary in enumeration order, so at least two
    // players must be known.
    byte id = ApplicationServices.PlayerService.GetPlayerDataDict().ToList()[1].Value.GamePlayerId;
    // The callback only logs every lobby slot's player name and slot ID, so the result can be
    // checked in the log.
    GameManager.RequestSession.SendRequest(new InvitePlayerRequest(id, (res, suc, c, s) =>
    {
      foreach (GamePlayerData p in ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Values)
      {
        Debug.LogWarning("Player: " + ApplicationServices.PlayerService.GetPlayerName(p.GamePlayerId) + " {" + p.SlotId + "}");
      }
    }));
  }

  [DevButton]
  private void AddDrone()
  {
    uint commanderId = CommanderType.COMMANDER_ID_AUTOPILOT;
    // Asks for an autopilot-commanded drone and logs whether it succeeded and which slot it got.
    GameManager.RequestSession.SendRequest(new AddDroneRequest(commanderId, (res, slotId, success) =>
      {
        Debug.LogWarning(string.Format("MatchSetup.AddDroneRequest : {0} slotId:{1}", success, slotId));
      }));
  }

  [DevButton]
  private void SelectVehicle()
  {
    byte slotId = (byte)(0);
    byte playerId = (byte)(0);
    // Sends a vehicle selection for slot 0 with an ID of 0, then logs the lobby slots.
    GameManager.RequestSession.SendRequest(new SelectVehicleRequest(slotId, playerId, (res, suc) =>
    {
      foreach (GamePlayerData p in ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Values)
      {
        Debug.LogWarning("Player: " + ApplicationServices.PlayerService.GetPlayerName(p.GamePlayerId) + " {" + p.SlotId + "}");
      }
    }));
  }

  [DevButton]
  private void RemovePlayer(byte id)
  {
    // Unlike the other debug callbacks, this one logs each player's GamePlayerId in the braces,
    // not the slot ID.
    GameManager.RequestSession.SendRequest(new RemoveSlotRequest(id, (res, suc, s) =>
      {
        foreach (GamePlayerData p in ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Values)
        {
          Debug.LogWarning("Player: " + ApplicationServices.PlayerService.GetPlayerName(p.GamePlayerId) + " {" + p.GamePlayerId + "}");
        }
      }));
  }

  [SerializeField]
  private VehicleFinder _VehicleFinder;

  public const float SlotWidth = 400;

  public const float TeamSeparatorOriginOffset = 800;

  public const float AutoCommanderDelay = 2;

  [SerializeField]
  private GameObject _SlotPrefab;
  [SerializeField]
  private GameObject _SlotPlayerSelectPrefab;
  [SerializeField]
  private GameObject _SlotVehicleSelectPrefab;
  [SerializeField]
  private GameObject _Slot1Container;
  private MatchSetupSlotView _Slot1View;
  [SerializeField]
  private GameObject _Slot2Container;
  private MatchSetupSlotView _Slot2View;
  [SerializeField]
  private GameObject _Slot3Container;
  private MatchSetupSlotView _Slot3View;
  [SerializeField]
  private GameObject _Slot4Container;
  private MatchSetupSlotView _Slot4View;
  private MatchSetupSlotView[] _SlotViews;
  [SerializeField]
  private Toggle _TeamsToggle;
  [SerializeField]
  private GameObject _TeamSeparatorPanel;
  [SerializeField]
  private OverdriveButton _CreateGameButton;
  [SerializeField]
  private Text _StatusText;
  [SerializeField]
  private GameObject _TruckUnlockPrefab;
  [SerializeField]
  private GameObject _VersusObject;

  private SlotPlayerSelect_ViewController _SlotPlayerSelect;
  private SlotVehicleSelect_ViewController _SlotVehicleSelect;

  private bool _HasCreatedGameConfig = false;
  private bool _IsClient = false;

  private bool _UIDirty = true;

  private Cyvavio.Core.UI.Navigation.AlertView _AlertView = null;

  protected override void ViewDidLoad()
  {
    // All four slots come from the same prefab and differ only in name, container and log suffix.
    // Their order in _SlotViews is the index UpdateUI matches against _Match.Slots.
    base.ViewDidLoad();

    // Create lobby slots
    GameObject slot = GameObject.Instantiate(_SlotPrefab) as GameObject;
    slot.name = "Slot1";
    // Passing false keeps local coordinates, so the slot takes its place and size from the
    // container rather than from where it was created.
    slot.transform.SetParent(_Slot1Container.transform, false);
    slot.transform.localScale = Vector2.one;
    slot.transform.localPosition = Vector2.zero;

    _Slot1View = slot.GetComponent<MatchSetupSlotView>();
    _Slot1View.AddDasSuffix("Slot1");

    slot = GameObject.Instantiate(_SlotPrefab) as GameObject;
    slot.name = "Slot2";
    slot.transform.SetParent(_Slot2Container.transform, false);
    slot.transform.localScale = Vector2.one;
    slot.transform.localPosition = Vector2.zero;

    _Slot2View = slot.GetComponent<MatchSetupSlotView>();
    _Slot2View.AddDasSuffix("Slot2");

    slot = GameObject.Instantiate(_SlotPrefab) as GameObject;
    slot.name = "Slot3";
    slot.transform.SetParent(_Slot3Container.transform, false);
    slot.transform.localScale = Vector2.one;
    slot.transform.localPosition = Vector2.zero;

    _Slot3View = slot.GetComponent<MatchSetupSlotView>();
    _Slot3View.AddDasSuffix("Slot3");

    slot = GameObject.Instantiate(_SlotPrefab) as GameObject;
    slot.name = "Slot4";
    slot.transform.SetParent(_Slot4Container.transform, false);
    slot.transform.localScale = Vector2.one;
    slot.transform.localPosition = Vector2.zero;

    _Slot4View = slot.GetComponent<MatchSetupSlotView>();
    _Slot4View.AddDasSuffix("Slot4");

    _SlotViews = new[] {
      _Slot1View,
      _Slot2View,
      _Slot3View,
      _Slot4View
    };

    // Hook up events
    DAS.Info("MatchSetup", "ViewDidLoad");
    // Removing each handler before adding it keeps every handler attached at most once per view,
    // so one tap never fires twice.
    for (int i = 0; i < _SlotViews.Length; ++i)
    {
      MatchSetupSlotView slotView = _SlotViews[i];
      slotView.OnRemovePlayerButton -= OnSlotRemovePlayerButton;
      slotView.OnSlotPlayerButton -= OnSlotPlayerButton;
      slotView.OnSlotVehicleButton -= OnSlotVehicleButton;
      slotView.OnSlotSwitchTeamButton -= OnSlotSwitchTeamButton;

      slotView.OnSlotPlayerButton += OnSlotPlayerButton;
      slotView.OnSlotVehicleButton += OnSlotVehicleButton;
      slotView.OnSlotSwitchTeamButton += OnSlotSwitchTeamButton;
      slotView.OnRemovePlayerButton += OnSlotRemovePlayerButton;

      // Slots stay hidden until UpdateUI has lobby data to show.
      slotView.gameObject.SetActive(false);
    }

    _TeamsToggle.gameObject.SetActive(false);
    _TeamsToggle.onValueChanged.AddListener(OnTeamsToggle);

    _CreateGameButton.gameObject.SetActive(false);
    _CreateGameButton.onClick.AddListener(OnCreateGameButton);

    // Show slots - we don't do this until the game is ready
  }

  private void StartObservingVehicle(Vehicle vehicle)
  {
    // The Contains check keeps repeated calls from ConnectToVehicle and UpdateUI from adding the
    // handler more than once.
    if (!_ObservedVehicles.Contains(vehicle))
    {
      _ObservedVehicles.Add(vehicle);
      vehicle.FirmwareUpdateEvent += VehicleOnFirmwareEvent;
    }
  }

  private void StopObservingVehicle(Vehicle vehicle)
  {
    if (_ObservedVehicles.Contains(vehicle))
    {
      vehicle.FirmwareUpdateEvent -= VehicleOnFirmwareEvent;
      _ObservedVehicles.Remove(vehicle);
    }
  }

  protected override void RegisterCallbacks()
  {
    // Removed again in UnregisterCallbacks, and also inside OnGameLobbyDataUpdated just before it
    // leaves the screen.
    ApplicationServices.GameService.OnGameLobbyDataUpdated += OnGameLobbyDataUpdated;
    SceneDirector.Instance.OverlayDirector.OnSceneEnd += OnOverlayEnded;
  }

  protected override void UnregisterCallbacks()
  {
    ApplicationServices.GameService.OnGameLobbyDataUpdated -= OnGameLobbyDataUpdated;

    // The modal handlers are attached only after a modal has opened, so either field may still be
    // null here.
    if (_SlotPlayerSelect != null)
    {
      _SlotPlayerSelect.OnDisabledEvent -= _SlotPlayerSelect_OnDisabledEvent;
    }

    if (_SlotVehicleSelect != null)
    {
      _SlotVehicleSelect.OnDisabledEvent -= _SlotVehicleSelect_OnDisabledEvent;
    }

    foreach (Vehicle v in _ObservedVehicles)
    {
      v.FirmwareUpdateEvent -= VehicleOnFirmwareEvent;
    }
    _ObservedVehicles.Clear();

    // _IsClient is set in WillTransitionIn. Only a host adds clients to the slot blacklist in
    // OnSlotVehicleSelected, so only a host clears it.
    if (!_IsClient)
    {
      ApplicationServices.GameConfig.ClearSlotBlackList();
    }

    if (_AlertView != null)
    {
      // Closes a leave-lobby confirmation that is still open, so its OK button cannot call
      // LeaveLobby after the screen has gone.
      _AlertView.DismissAlertView();
    }

    SceneDirector.Instance.OverlayDirector.OnSceneEnd -= OnOverlayEnded;
  }

  private void OnGameLobbyDataUpdated()
  {
    // Local games and missing lobbies skip the config and segue checks and only ask for a refresh.
    if (Context.Lobby.DoesLobbyExist && !Context.Lobby.LobbyData.IsLocalGame)
    {
      if (_Match == null)
      {
        _Match = new Match();
      }

      // GameConfig is rebuilt when it is missing or its definition ID no longer matches the match
      // mode. A tournament takes its config from the commander slot's mission; with no commander
      // slot yet, the old config stays.
      if (ApplicationServices.GameConfig == null || ApplicationServices.GameConfig.GameDefinitionID != _Match.GameModeID)
      {
        if (_Match.IsTournament)
        {
          Slot commanderSlot = _Match.Slots.FirstOrDefault(s => s.IsCommander == true);
          if (commanderSlot != null)
          {
            uint commanderID = commanderSlot.CommanderID;
            MissionData Mission = MissionData.GetMissionDataForCommanderID(commanderID);
            ApplicationServices.GameConfig = GameConfig.GetGameConfigForMission(Mission);
          }
        }
        else
        {
          ApplicationServices.GameConfig = GameConfig.GetGameConfigForGameMode(_Match.GameModeID);
        }
      }

      if (Context.Lobby.LobbyData.FailedReason != GameLobbyFailedReason.NoReason)
      {
        // Unsubscribing before the segue keeps later lobby updates from starting a second segue
        // while this screen is leaving. It also skips the refresh below.
        ApplicationServices.GameService.OnGameLobbyDataUpdated -= OnGameLobbyDataUpdated;
        PerformSegueWithIdentifier("Pop");
        return;
      }
      else if (Context.Lobby.LobbyData.HostState >= HostPreGameLobbyState.GameReady)
      {
        ApplicationServices.GameService.OnGameLobbyDataUpdated -= OnGameLobbyDataUpdated;
        PerformSegueWithIdentifier("Push");
        return;
      }
    }

    TriggerRefresh(0.2f);
  }

  /// <summary>
  /// The discovery logic below runs only on the host, because only the host assigns vehicles to
  /// slots automatically.
  /// </summary>
  private void Update()
  {
    if (_Match.IsHost)
    {
      // NotReadyToPlay is true when any non-host player slot has not yet reported ready. Example:
      // host plus one remote player who is not ready gives true, so auto-assign waits and
      // discovery stops unless a modal is open.
      bool NextSlotExists = ApplicationServices.GameConfig.GetNextSlotToAutoConnect() != null;
      bool AlertIsOpen = PresentedViewController != null;
      bool NotReadyToPlay = ApplicationServices.GameConfig.Match.Slots.Any(s => s.IsPlayer && !s.IsHost && !s.GamePlayerData.IsReadyToStartGame());

      // While any modal is presented (for example the vehicle picker), discovery keeps running so
      // the modal can list nearby vehicles. No auto-assignment is done then.
      if (AlertIsOpen)
      {
        _VehicleFinder.StartDiscovering();
      }
      else if (NextSlotExists && !NotReadyToPlay)
      {
        _VehicleFinder.StartDiscovering();
        ApplicationServices.GameConfig.AutoAssignVehicleToNextSlot(_VehicleFinder.Vehicles);
      }
      else
      {
        _VehicleFinder.StopDiscovering();
      }
    }

    // Many Refresh calls within a frame collapse into a single UpdateUI here.
    if (_UIDirty)
    {
      UpdateUI();
      _UIDirty = false;
    }
  }

  private void OnCreateGameButton()
  {
    // Turned off first so a second tap cannot start the game twice. UpdateUI may show the button
    // again later, but does not set it interactable.
    _CreateGameButton.interactable = false;
    Context.Lobby.ReadyForStart();
    if (Context.Lobby.LobbyData.IsLocalGame)
    {
      ApplicationServices.PlayerService.SendStopScaningForGuests();
      // In a local game no lobby update moves the host state forward, so the host sets GameReady
      // itself, but only if it has not already reached it.
      if (Context.Lobby.LobbyData.HostState < HostPreGameLobbyState.GameReady)
      {
        ApplicationServices.GameService.SetHostState(HostPreGameLobbyState.GameReady);
      }
    }

    Dictionary<byte, VehicleDataUpdated> localVehs = ApplicationServices.ProfileService.GetLocalProfile().VehicleDataDict;
    // Increments each slot's vehicle type use count in the local profile, starting at 1 if the
    // type has no entry yet. Example: timesSelected 4 is stored as 5. Every slot is read through
    // Slot.Vehicle here.
    for (int i = 0; i < _Match.Slots.Count; ++i)
    {
      VehicleDataUpdated veh;
      if (localVehs.TryGetValue(_Match.Slots[i].Vehicle.TypeId, out veh))
      {
        ulong timesSelected = veh.timesSelected + 1;
        ApplicationServices.ProfileService.SetTimesSelected(_Match.Slots[i].Vehicle.TypeId, timesSelected);
      }
      else
      {
        ApplicationServices.ProfileService.SetTimesSelected(_Match.Slots[i].Vehicle.TypeId, 1);
      }

    }

    PerformSegueWithIdentifier("Push");
  }

  private void OnTeamsToggle(bool enabled)
  {
    bool active = _Match.IsTeamsEnabled;
    DAS.Info("MatchSetupTest", String.Format("Teams({0})", active));
    // UpdateUI sets isOn to match the match state, and that fires this listener. The comparison
    // keeps that echo from sending a request, so only a real change reaches the game service.
    if (active != enabled)
    {
      if (enabled)
      {
        List<PlayerTeam> teamAssignments = new List<PlayerTeam>();
        List<Slot> slots = _Match.Slots;
        for (int i = 0; i < slots.Count; ++i)
        {
          // The first half of the slots, rounded up, goes to team 0 and the rest to team 1.
          // Example: 3 slots gives (3+1)/2 = 2, so indexes 0 and 1 join team 0 and index 2 joins
          // team 1. With 4 slots it is two and two.
          teamAssignments.Add(new PlayerTeam(slots[i].ClientID, (byte)(i < (slots.Count + 1) / 2 ? 0 : 1)));
        }

        ApplicationServices.GameService.SendEnableTeams(teamAssignments);
      }
      else
      {
        ApplicationServices.GameService.SendDisableTeams();
      }
    }
  }

  private void OnSlotPlayerButton(byte slotId)
  {
    // The log text mentions drones, but any slot that GameConfig rejects ends here.
    if (!ApplicationServices.GameConfig.CanModifyPlayerForSlot(slotId))
    {
      DAS.Info("MatchSetup.OnSlotPlayerButton", string.Format("can not remove drone"));
      return;
    }
    DAS.Info("MatchSetup.OnSlotPlayerButton", "editing slotId " + slotId);

    // A new picker is created on every tap. SlotId is set before presenting so the picker opens on
    // the right slot.
    GameObject gameObject = GameObject.Instantiate(_SlotPlayerSelectPrefab) as GameObject;
    _SlotPlayerSelect = gameObject.GetComponent<SlotPlayerSelect_ViewController>();
    _SlotPlayerSelect.SlotId = slotId;
    PresentModalViewController(_SlotPlayerSelect);
    _SlotPlayerSelect.OnDisabledEvent += _SlotPlayerSelect_OnDisabledEvent;
  }

  private void _SlotPlayerSelect_OnDisabledEvent(Cyvavio.Core.UI.Navigation.ViewController disabledViewController)
  {
    // Detaches from the sender rather than the field, so the handler comes off the modal that
    // actually closed even if the field now points to a newer one.
    disabledViewController.OnDisabledEvent -= _SlotPlayerSelect_OnDisabledEvent;
    Refresh();
  }

  private void OnSlotVehicleButton(byte slotId)
  {
    Slot slot = _Match.GetSlot(slotId);

    // When the match has no slot for this ID, the tap is handled as a player tap, so a player is
    // chosen before any vehicle.
    if (slot == null)
    {
      OnSlotPlayerButton(slotId);
      return;
    }

    if (!ApplicationServices.GameConfig.CanSelectVehicleForSlot(slotId))
    {
      DAS.Info("MatchSetup.OnSlotVehicleButton", "can not edit slot");
      return;
    }

    // Taps are ignored while the slot's vehicle is still connecting, so no second picker can
    // change it meanwhile.
    if (slot.HasVehicle && (slot.Vehicle.ConnectionState == ConnectionState.Connecting))
    {
      return;
    }

    DAS.Info("MatchSetup.OnSlotVehicleButton", "editing slotId " + slotId);

    NavigationController.NavigationBarHidden = true;

    // Puts this device back into the InLobby state while the picker is open. OnSlotVehicleSelected
    // restores LobbyReady afterwards.
    if (_Match.IsHost)
    {
      ApplicationServices.GameService.SetHostState(HostPreGameLobbyState.InLobby);
    }
    else
    {
      ApplicationServices.GameService.SetClientState(ClientLobbyState.InLobby);
    }

    GameObject gameObject = GameObject.Instantiate(_SlotVehicleSelectPrefab) as GameObject;
    _SlotVehicleSelect = gameObject.GetComponent<SlotVehicleSelect_ViewController>();

    _SlotVehicleSelect.SetLobby(_Match, slotId, _VehicleFinder);
    // Discovery starts at once so the picker fills with vehicles. It is stopped again when the
    // picker closes.
    _VehicleFinder.StartDiscovering();

    if (_Match.Slots.Any(s => s.SlotID == slotId))
    {
      // slot already has vehicleID - show it
      _SlotVehicleSelect.VehicleId = _Match.Slots.First(s => s.SlotID == slotId).VehicleUUID;
    }

    // Subscribed before presenting so a selection cannot be missed.
    _SlotVehicleSelect.OnSlotVehicleSelected += OnSlotVehicleSelected;
    PresentModalViewController(_SlotVehicleSelect);

    _SlotVehicleSelect.OnDisabledEvent += _SlotVehicleSelect_OnDisabledEvent;
  }

  private void _SlotVehicleSelect_OnDisabledEvent(Cyvavio.Core.UI.Navigation.ViewController disabledViewController)
  {
    disabledViewController.OnDisabledEvent -= _SlotVehicleSelect_OnDisabledEvent;
    // Stops the discovery started for the picker. On the host, Update may start it again if a slot
    // is waiting for auto-assignment.
    _VehicleFinder.StopDiscovering();
    Refresh();
  }

  private void OnSlotSwitchTeamButton(byte slotId)
  {
    DAS.Info("MatchSetup", string.Format("OnSlotSwitchTeamsSelected, slotId: " + slotId));

    Slot slot = _Match.GetSlot(slotId);
    // Flips between teams 0 and 1; any team ID other than 0 becomes 0. The match must have a slot
    // with this ID.
    ApplicationServices.GameService.ChangePlayerTeamAssignment(slot.ClientID, (byte)(slot.TeamID == 0 ? 1 : 0));
  }

  private void OnSlotPlayerSelected()
  {
    DAS.Info("MatchSetup", string.Format("OnSlotPlayerSelected()"));
    NavigationController.NavigationBarHidden = false;
    // Restores the navigation bar hidden for the picker and hides the player picker.
    _SlotPlayerSelect.gameObject.SetActive(false);
  }

  private void OnSlotRemovePlayerButton(byte slotId)
  {
    // Sent with no callback; the result is not checked here.
    GameManager.RequestSession.SendRequest(new RemoveSlotRequest(slotId, null));
  }

  private void OnSlotVehicleSelected(byte slotId, ulong oldVehicleId, ulong newVehicleId)
  {
    DAS.Info("MatchSetup.OnSlotVehicleSelected", String.Format("({0}, {1:X} -> {2:X})", slotId, oldVehicleId, newVehicleId));
    NavigationController.NavigationBarHidden = false;

    if (_Match.IsHost)
    {
      // Exclude vehicle on first add/final remove here because we don't know who went away
      ApplicationServices.GameConfig.BlackListSlot(_Match.GetSlot(slotId).ClientID);
    }

    // The picker is closed and the lobby state restored before the ID checks, so every exit below
    // leaves the screen ready.
    _SlotVehicleSelect.DismissViewController();
    _SlotVehicleSelect.OnSlotVehicleSelected -= OnSlotVehicleSelected;
    if (_Match.IsHost)
    {
      ApplicationServices.GameService.SetHostState(HostPreGameLobbyState.LobbyReady);
    }
    else
    {
      ApplicationServices.GameService.SetClientState(ClientLobbyState.LobbyReady);
    }

    // Both IDs zero means no vehicle was ever chosen, so nothing is sent and the tournament
    // overlay check below is also skipped.
    if (oldVehicleId == 0 && newVehicleId == 0)
    {
      return;
    }

    if (_ShouldAutoConnectVehicle)
    {
      if (oldVehicleId == 0 && newVehicleId != 0)
      {
        // New vehicle added, connect
        if (CheckForTruckUnlock(newVehicleId))
        {
          return;
        }
        Vehicle vehicle = Vehicle.VehicleForUuId(newVehicleId);
        // Only vehicles that are disconnected or unknown are connected, so a vehicle already
        // connected or connecting gets no second request.
        if (vehicle.ConnectionState == ConnectionState.Disconnected || vehicle.ConnectionState == ConnectionState.Unknown)
        {
          DAS.Info("MatchSetup.OnSlotVehicleSelected", String.Format("RequestConnect({0}, {1:X})", slotId, newVehicleId));
          ConnectToVehicle(slotId, newVehicleId);
        }
      }
      else if (oldVehicleId != 0 && newVehicleId == 0)
      {
        // Old vehicle removed, disconnect
        DAS.Info("MatchSetup.OnSlotVehicleSelected", String.Format("RequestDisonnect({0}, {1:X})", slotId, oldVehicleId));

        // Blacklisted again through GameConfig's own match before the vehicle is removed. Unlike
        // the earlier call, this one also runs on clients.
        ApplicationServices.GameConfig.BlackListSlot(ApplicationServices.GameConfig.Match.GetSlot(slotId).ClientID);
        GameManager.RequestSession.SendRequest(new RemoveVehicleRequest(slotId, oldVehicleId, null));
      }
      else if (oldVehicleId != newVehicleId)
      {
        // Vehicle changed, remove old vehicle and add new vehicle
        if (CheckForTruckUnlock(newVehicleId))
        {
          return;
        }
        DAS.Info("MatchSetup.OnSlotVehicleSelected", String.Format("SwitchVehicles({0}, {1:X} -> {2:X})", slotId, oldVehicleId, newVehicleId));

        // The connect waits for the removal's success callback. If removal fails, no connect is
        // sent and the slot keeps its old vehicle.
        GameManager.RequestSession.SendRequest(new RemoveVehicleRequest(slotId, oldVehicleId, new Action<Response, bool>((res, suc) =>
          {
            if (suc)
            {
              ConnectToVehicle(slotId, newVehicleId); //new potential vehicle
            }
          })));
      }
      else
      {
        // Same non-zero ID on both sides: nothing is sent and both connection states are only
        // logged.
        Vehicle newVehicle = Vehicle.VehicleForUuId(newVehicleId);
        Vehicle oldVehicle = Vehicle.VehicleForUuId(oldVehicleId);

        DAS.Warn("MatchSetup.OnSlotVehicleSelected.UNHANDLED_STATE",
          String.Format("({0}, {1:X} {2} -> {3:X} {4})",
                        slotId, oldVehicleId, oldVehicle.ConnectionState, newVehicleId, newVehicle.ConnectionState));
      }
    }

    if (_Match.IsTournament && _Match.IsHost)
    {
      // At the first tournament mission (index 0), the host sees the onboarding overlay for this
      // scene once; recording it as seen stops it showing again.
      int missionIndex = ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionIndex;
      if (missionIndex == 0)
      {
        string kScene = "onboardingScene_VehicleSelect_CrashBot";
        if (SceneDirector.Instance.OverlayDirector.SceneSeenBefore(kScene) == false)
        {
          SceneDirector.Instance.OverlayDirector.SetNextOverlay();
          SceneDirector.Instance.OverlayDirector.SaveSeenScene(kScene);
        }
      }
    }
  }

  private void ConnectToVehicle(byte slotid, ulong uuid)
  {
    // The callback runs later and reads _Match then, not when the request was sent.
    GameManager.RequestSession.SendRequest(new SelectVehicleRequest(slotid, uuid, new Action<Response, bool>((res, suc) =>
      {
        // Only the host watches firmware and starts updates; clients follow the host.
        if (suc && _Match.IsHost)
        {
          Vehicle veh = Vehicle.VehicleForUuId(uuid);
          StartObservingVehicle(veh);

          // An update already running is left alone rather than started twice.
          if (!veh.FirmwareUpdating)
          {
            _Match.GetSlot(slotid).UpdateVehicleFirmware();
          }
        }
      })));
  }

  /**
   * Update UI
   **/

  private void VehicleOnFirmwareEvent(ulong uuid, bool updating, float progress)
  {
    DAS.Info("MatchSetup_ViewController.VehicleOnFirmwareEvent", "UUID: " + uuid + ", UPDATING: " + updating + ", PROGRESS: " + progress);

    // An event that reports updating as false plays the completion sound; every event, with or
    // without the sound, asks for a refresh.
    if (!updating)
    {
      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Firmware_Update_Complete);
    }

    TriggerRefresh(0.2f);
  }

  protected override void Refresh()
  {
    // Only marks the screen dirty; Update calls UpdateUI on the next frame.
    _UIDirty = true;
  }

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();

    (NavigationController.NavigationBar as OverDriveNavigationBar).BladeHidden = false;

    // Saved here so UnregisterCallbacks, which runs when the screen leaves, knows whether this
    // device was the host.
    _IsClient = !_Match.IsHost;
    //if we're going to enter into Add/ConnectVehicle modes
    //we need to let the simulation know that the device is not ready for start game.

    if (_Match.IsHost)
    {
      ApplicationServices.GameService.SetHostState(HostPreGameLobbyState.LobbyReady);
    }
    else
    {
      ApplicationServices.GameService.SetClientState(ClientLobbyState.LobbyReady);
    }

    // Announces the vehicle selection step through the emotion service when the screen appears.
    ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.ChooseYourVehicle, false, null, null);

    Refresh();
  }

  void LeaveLobby()
  {
    // Calls the base back handling directly, not this class's override, so confirming the alert
    // does not show the same alert again.
    base.NavigationControllerBackPressed(NavigationController);
  }

  protected override void DidTransitionIn()
  {
    base.DidTransitionIn();
    // Tournament hosts get a mode explanation overlay at certain mission indexes; everyone else
    // has any running overlay scene ended.
    if (_Match.IsTournament && _Match.IsHost)
    {
      switch (ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionIndex)
      {
      case 10:
        ShowOverlayIfNeeded("modeExplain_TimeTrial", "Rev");
        break;
      case 14://explain KOTH
        ShowOverlayIfNeeded("modeExplain_KingOfTheHill", "Sniper");
        break;
      }
    }
    else
    {
      SceneDirector.Instance.OverlayDirector.KillCurrentScene();
    }
  }

  public override void NavigationControllerBackPressed(global::Cyvavio.Core.UI.Navigation.NavigationController navigationController)
  {
    // The host leaves at once; a client is asked to confirm only when remote players are in the
    // match.
    if (_Match.IsHost)
    {
      base.NavigationControllerBackPressed(navigationController);
    }
    else
    {
      if (_Match.HasRemotePlayers)
      {
        // Kept in a field so UnregisterCallbacks can close the alert if the screen leaves first.
        _AlertView = AlertView.CreateInstance("carSelect.clientExitMatchAlert.title", "carSelect.clientExitMatchAlert.message");
        _AlertView.SetButtonOne("cyvavioButton.ok", LeaveLobby);
        _AlertView.SetCancelButton("cyvavioButton.cancel", null);
        _AlertView.ShowAlertView(gameObject);
      }
      else
      {
        LeaveLobby();
      }
    }
  }

  /// <summary>
  /// Returns true only when it presents the truck unlock modal; the caller then does not connect
  /// the vehicle. Clients and non-truck vehicles always get false.
  /// </summary>
  private bool CheckForTruckUnlock(ulong vehicleId)
  {
    if (!_Match.IsHost)
    {
      return false;
    }
    Vehicle vehicle = Vehicle.VehicleForUuId(vehicleId);
    if (vehicle.VehicleClass == VehicleClass.Truck)
    {
      bool IsTruckUnlocked = ApplicationServices.ProfileService.GetLocalProfile().IsTrainingModuleCompleted(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE);

      // Unlock Truck
      if (_Match.GameModeID != GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE && _Match.GameModeID != GameType.GAME_DEFINITION_ID_PRACTICE_MODE && !IsTruckUnlocked)
      {
        DAS.Event("MatchSetup.TruckUnlock", "ModalDisplayed");
        TruckUnlockModal TruckUnlockModal = PresentModalViewController(_TruckUnlockPrefab) as TruckUnlockModal;
        TruckUnlockModal.OnUnlockEvent += UnlockTruck;

        return true;
      }
      // Ice Truck First Time Experience
      else if (vehicle.ModelId == VehiclePool.MODEL_ID_X52ICE)
      {
        // One-time popup for this model, tracked by a preference: a missing key counts the same as
        // 0. It returns false, so the connection still goes ahead.
        if (!CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.HasUnlockedx52Ice) || CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasUnlockedx52Ice) == 0)
        {
          DAS.Event("MatchSetup.X52IceUnlock", "ModalDisplayed");
          List<string> displayArgs = new List<string>();
          displayArgs.Add(GenericOk_PopUp.kDisplayTextArgsKey + Localization.Get("truckUnlock.ice.copy"));
          displayArgs.Add(ComplexOk_PopUp.kTitleTextArgsKey + Localization.Get("truckUnlock.ice.title"));
          PopUp.sInstance.Create<X52IceConnected_PopUp>(true, displayArgs.ToArray());
          CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasUnlockedx52Ice, 1);
          return false;
        }
      }
    }

    return false;
  }

  private void UnlockTruck(TruckUnlockModal vc)
  {
    // Detaches first, then closes the modal and leaves for game mode selection.
    vc.OnUnlockEvent -= UnlockTruck;

    DismissViewController();
    PerformSegueWithIdentifier("Exit_GameModeSelect_Pop");
  }

  private void UpdateUI()
  {
    DAS.Info("MatchSetup", "Refresh - " + (_Match.LobbyExists ? "slots: " + _Match.Slots.Count : (" no lobby")));

    // The check stops UpdateUI once the screen's game object has been destroyed.
    if (gameObject == null)
    {
      return;
    }

    // Turned back on every pass; the firmware checks below turn it off again while an update
    // blocks the slot.
    NavigationController.NavigationBar.BackButton.interactable = true;
    for (int i = 0; i < _SlotViews.Length; ++i)
    {
      // Moves each slot container to the end, in order, so the four are back in slot order before
      // the separator and empty-slot indexes below are applied.
      _SlotViews[i].transform.parent.SetAsLastSibling();
    }

    if (!_Match.IsHost)
    {
      // Create Game Config as Non-Host for Tournament
      if (!_HasCreatedGameConfig && _Match.IsTournament)
      {
        if (_Match.Slots.Any(s => s.IsCommander))
        {
          uint commanderID = _Match.Slots.First(s => s.IsCommander).CommanderID;
          MissionData Mission = MissionData.GetMissionDataForCommanderID(commanderID);
          ApplicationServices.GameConfig = GameConfig.GetGameConfigForMission(Mission);
          _HasCreatedGameConfig = true;
        }
      }
    }
    else
    {
      List<Slot> Slots = _Match.Slots;
      bool IsNotTournamentandCannotEnableTeams = ApplicationServices.GameConfig.CanEnableTeams == false && _Match.IsTournament == false;
      bool IsTeamable = true;
      // IsTeamable stays true only when every slot shares one TeamID; zero or one slot also
      // counts. Example: [0,0,1] gives false and [1,1] gives true.
      for (int i = 0; i < Slots.Count - 1; i++)
      {
        if (Slots[i].TeamID != Slots[i + 1].TeamID)
        {
          IsTeamable = false;
          break;
        }
      }

      // Teams are turned off when the config cannot use them outside a tournament, or when
      // everyone is on one team.
      if (IsNotTournamentandCannotEnableTeams || IsTeamable == true)
      {
        if (_Match.IsTeamsEnabled)
        {
          GameManager.RequestSession.SendRequest(new SetTeamModeRequest(false, null));
        }
      }
    }

    // If there is no lobby - hide everything and show a status string saying so
    if (!_Match.LobbyExists)
    {
      // Both the slot view and its container are hidden, so no empty frames stay on screen.
      foreach (var slot in _SlotViews)
      {
        slot.gameObject.SetActive(false);
        slot.transform.parent.gameObject.SetActive(false);
      }
      _TeamsToggle.gameObject.SetActive(false);
      _CreateGameButton.gameObject.SetActive(false);
      _StatusText.text = "#matchSetup.noLobby";
    }
    else
    {
      List<Slot> slots = _Match.Slots;

      if (ApplicationServices.GameConfig != null)
      {
        if (ApplicationServices.GameConfig.ShouldShowVersusPanel)
        {
          _TeamSeparatorPanel.gameObject.SetActive(true);
          _TeamSeparatorPanel.transform.SetSiblingIndex(ApplicationServices.GameConfig.VersusDivideIndex);
          _VersusObject.SetActive(ApplicationServices.GameConfig.ShouldShowVersusVS);
        }
        else
        {
          _TeamSeparatorPanel.gameObject.SetActive(false);
          _VersusObject.SetActive(false);
        }
      }
      else
      {
        _TeamSeparatorPanel.gameObject.SetActive(false);
        _VersusObject.SetActive(false);
      }

      // Counts the cells that will be shown: one per slot, plus the host's empty "add" cell when
      // the config allows it and fewer than 4 slots exist. Example: 2 slots on a host with
      // ShowUnoccupiedSlot gives 3.
      int teamBlockCount = 0;
      if (ApplicationServices.GameConfig != null)
      {
        int SlotCount = ApplicationServices.GameConfig.Match.Slots.Count;
        teamBlockCount += SlotCount;
        if (ApplicationServices.GameConfig.Match.IsHost
          && ApplicationServices.GameConfig.ShowUnoccupiedSlot
          && SlotCount < 4)
        {
          ++teamBlockCount;
        }
      }

      // Setup all slot UI
      for (int i = 0; i < _SlotViews.Length; ++i)
      {
        var slotView = _SlotViews[i];

        // Clients show exactly the filled slots. The host shows them plus one extra index for the
        // empty cell. Example: a host with 2 slots uses indexes 0–1 for players, 2 for the empty
        // cell, and hides 3.
        if (i >= slots.Count && !_Match.IsHost || i > slots.Count && _Match.IsHost)
        {
          slotView.gameObject.SetActive(false);

          bool showVersusPanel = ApplicationServices.GameConfig != null && ApplicationServices.GameConfig.ShouldShowVersusPanel;
          // A hidden slot keeps its container active when the versus panel is shown and the cell
          // count is odd.
          slotView.transform.parent.gameObject.SetActive(showVersusPanel && (teamBlockCount % 2) == 1);
        }
        else if (i == slots.Count && _Match.IsHost)
        {
          if (ApplicationServices.GameConfig != null && ApplicationServices.GameConfig.ShowUnoccupiedSlot)
          {
            slotView.gameObject.SetActive(true);
            slotView.transform.parent.gameObject.SetActive(true);
            // Slot.InvalidID marks the empty cell. A tap on it opens the player picker, because
            // OnSlotVehicleButton hands unknown slots to OnSlotPlayerButton.
            slotView.ConfigureActions(Slot.InvalidID);
            slotView.SetState(MatchSetupSlotView.SlotState.Empty, Slot.InvalidID);
            slotView.UpdateCell(false, string.Empty, ImageLoaderHelper.GetItemDetailImageResourceKey("ui_icon_upgrade_placeholder"), false, string.Empty, string.Empty, 0, false, false, false, false);
            // The empty cell moves to the index the config asks for, after the containers were
            // reordered above.
            slotView.transform.parent.SetSiblingIndex(ApplicationServices.GameConfig.UnoccupiedSlotIndex);
          }
          else
          {
            slotView.gameObject.SetActive(false);
            slotView.transform.parent.gameObject.SetActive(false);
          }
        }
        else if (i < slots.Count)
        {
          Slot slot = slots[i];
          slotView.gameObject.SetActive(true);
          slotView.transform.parent.gameObject.SetActive(true);
          slotView.ConfigureActions(slot.SlotID);

          // Reset on every pass, so it is true only while one of the conditions below still holds.
          slotView.BlockUIForFirmware = false;

          if (slot.HasVehicle)
          {
            Vehicle vehicle = Vehicle.VehicleForUuId(slot.VehicleUUID);
            // Subscribing on every refresh is fine because StartObservingVehicle adds each vehicle
            // only once.
            StartObservingVehicle(vehicle);

            if (_Match.IsHost)
            {
              // When new match is created, set all car firmware to be ready to enter match
              // Host initiates firmware updates
              if (!vehicle.FirmwareUpdating &&
                  vehicle.ConnectionState == ConnectionState.Connected)
              {
                slot.UpdateVehicleFirmware();
              }
              else
              {
                slotView.BlockUIForFirmware = true;
                NavigationController.NavigationBar.BackButton.interactable = false;
              }
            }
            // Clients follow the host's updates
            else if (_Match.LocalSlot.SlotID == slot.SlotID && vehicle.FirmwareUpdating)
            {
              slotView.BlockUIForFirmware = true;
              NavigationController.NavigationBar.BackButton.interactable = false;
            }
          }

          string vehicleImageResource = string.Empty;
          string vehicleImagePlaceholderResource = string.Empty;
          if (slot.HasVehicle)
          {
            vehicleImageResource = MetaGameServices.GetVehicleImageResourceKey(slot.VehicleTypeID, VehicleImageType.Left, VehicleImageSize.Small);
            vehicleImagePlaceholderResource = MetaGameServices.GetVehicleLogoResourceKey(slot.VehicleTypeID);
          }
          string torsoImageResource = string.Empty;
          string torsoImagePlaceholderResource = string.Empty;
          string displayName = "PLAYERNAME";

          if (slot.IsCommander || slot.IsDrone)
          {
            CommanderType commanderType = CommanderType.GetCommanderType(slot.CommanderID);
            torsoImageResource = commanderType.TorsoLargeImageResourceKey;
            torsoImagePlaceholderResource = commanderType.TorsoLargePlaceholderResourceKey;
            displayName = commanderType.Name;
            DAS.Info("MatchSetup.Refresh", string.Format("slot: {1}{0}, commanderId: {2}, name: {3}, vehicleId: {4:X}", (slot.IsDrone) ? " [DRONE] " : "", slot.SlotID, slot.CommanderID, displayName, slot.VehicleUUID));
          }
          else if (slot.IsPlayer)
          {
            torsoImageResource = string.Empty;
            displayName = slot.Name;
            DAS.Info("MatchSetup.Refresh", string.Format("slot: {0}, clientId: {1:X}, name: {2}, vehicleId: {3:X}", slot.SlotID, slot.ClientID, displayName, slot.VehicleUUID));
          }

          // Slots that are drones, or whose team has no other member, get no team control. The
          // host sees it on its own slot and non-player slots, not on remote players'. A client
          // sees it only on its own slot.
          bool hasTeam = _Match.IsTeamsEnabled && !slot.IsDrone && slots.Count(s => s.TeamID == slot.TeamID) > 1 && (_Match.IsHost && (!slot.IsPlayer || slot == _Match.LocalSlot) || _Match.LocalSlot.SlotID == slot.SlotID);

          slotView.SetPlayer(false, displayName, torsoImageResource, torsoImagePlaceholderResource);
          if (slot.HasVehicle)
          {
            Vehicle vehicle = Vehicle.VehicleForUuId(slot.VehicleUUID);
            int vehicleLevel = 0;
            // With the BalanceCars mutator active the level shown is 0, since levels do not apply
            // then.
            if (!ApplicationServices.GameService.CurrentLobbyData.IsMutatorActive(MutatorType.BalanceCars))
            {
              vehicleLevel = slot.VehicleLevel;
            }
            // Low battery is tested as a single flag in the battery state, so other flags set with
            // it do not matter.
            slotView.SetVehicle(vehicleImagePlaceholderResource, vehicleImageResource, vehicleLevel, (vehicle.BatteryState & Cyvavio.BatteryState.LowBattery) == Cyvavio.BatteryState.LowBattery);
          }
          slotView.SetTeamsEnabled(hasTeam && _Match.IsOpenPlay);

          MatchSetupSlotView.SlotState slotState;
          // Looked up even for slots without a vehicle, hence the null check before
          // FirmwareUpdating.
          Vehicle slotVehicle = Vehicle.VehicleForUuId(slot.VehicleUUID);
          if (slotVehicle != null && slotVehicle.FirmwareUpdating)
          {
            DAS.Info("MatchSetup_ViewController.Refresh", "Vehicle is updating firmware: " + slotVehicle.FirmwareProgress);
            slotState = MatchSetupSlotView.SlotState.Updating;
            slotView.SetFirmwareProgress(slotVehicle.FirmwareProgress);
          }
          else if (slot.HasVehicle && slot.Vehicle.ConnectionState == ConnectionState.Connected)
          {
            slotState = MatchSetupSlotView.SlotState.Ready;
            // The host also removes any connected vehicle whose type the config does not allow for
            // this slot, for example after a mode change.
            if (_Match.IsHost && !ApplicationServices.GameConfig.GetAllowedVehiclesForSlot(slot).Contains(slot.VehicleTypeID))
            {
              GameManager.RequestSession.SendRequest(new RemoveVehicleRequest(slot.SlotID, slot.VehicleUUID, null));
            }
          }
          else if (slot.HasVehicle && slot.Vehicle.ConnectionState != ConnectionState.Connected)
          {
            slotState = MatchSetupSlotView.SlotState.Connecting;
          }
          else
          {
            // An occupant with no vehicle shows as Occupied; only a slot with no player, commander
            // or drone shows as Empty.
            if ((!slot.HasVehicle && (slot.IsPlayer || slot.IsCommander || slot.IsDrone)))
            {
              slotState = MatchSetupSlotView.SlotState.Occupied;
            }
            else
            {
              slotState = MatchSetupSlotView.SlotState.Empty;
            }
          }
          slotView.SetState(slotState, slot.SlotID);
        }
      }

      // Setup game mode specific UI
      List<Slot> lobbySlots = _Match.Slots;
      // hide everything
      if (_Match.IsHost)
      {
        _TeamsToggle.gameObject.SetActive(ApplicationServices.GameConfig.CanEnableTeams);
        // Setting isOn fires OnTeamsToggle, which sends nothing because the value equals the
        // current match state.
        _TeamsToggle.isOn = _Match.IsTeamsEnabled;

        // The start button appears only when the match is ready, all firmware is ready and the
        // config is valid; otherwise a status line says what is still missing.
        if (_Match.IsReady && _Match.VehiclesFirmwareReady && ApplicationServices.GameConfig.IsValid)
        {
          _StatusText.gameObject.SetActive(false);
          _CreateGameButton.gameObject.SetActive(true);
        }
        else
        {
          _CreateGameButton.gameObject.SetActive(false);
          // Game mode 14 needs at least 3 slots, with the drone on a truck. A missing drone slot
          // counts as not yet on a truck.
          bool hasRequiredCommanders = _Match.GameModeID == GameType.GAME_DEFINITION_ID_TAKEOVER;
          // The hints are checked in order: the local vehicle first, then the slot count in the
          // takeover mode, then the drone's truck.
          if (!_Match.LocalSlot.HasVehicle)
          {
            _StatusText.text = "#matchSetup.feedbackVehicle";
          }
          else if (hasRequiredCommanders && lobbySlots.Count < 3)
          {
            _StatusText.text = "#matchSetup.feedbackCommanders";
          }
          else
          {
            bool needsTruck = false;
            if (hasRequiredCommanders)
            {
              Slot drone = lobbySlots.FirstOrDefault(s => s.IsDrone);
              needsTruck = drone == null || !drone.HasVehicle || !drone.Vehicle.IsTruck;
            }
            if (needsTruck)
            {
              // Invite a truck
              _StatusText.text = "#matchSetup.feedbackTruck";
            }
            else
            {
              _StatusText.text = "#matchSetup.feedbackPlayer";
            }
          }

          _StatusText.gameObject.SetActive(true);
        }
      }
      else
      {
        // Client logic - just sit and wait here
        _CreateGameButton.gameObject.SetActive(false);

        // A client can never start the game; its status line asks for a vehicle until it has one,
        // then shows the guest waiting text.
        if (!_Match.LocalSlot.HasVehicle)
        {
          _StatusText.text = "#matchSetup.feedbackVehicle";
        }
        else
        {
          _StatusText.text = "#carSelect.guestText";
        }
        _StatusText.gameObject.SetActive(true);
      }
    }
  }

  private void OnOverlayEnded(string scene)
  {
    // we ended on VehicleSelect_Cam
    if (scene == "onboardingScene_VehicleSelect_Cam")
    {
      string overlayName = "onboardingScene_IntroAddPlayerLocked";
      SceneDirector.Instance.OverlayDirector.StartNewScene(overlayName);
      SceneDirector.Instance.OverlayDirector.SaveSeenScene(overlayName);
    }
  }

  private void ShowOverlayIfNeeded(string overlaySceneName, string commander)
  {
    string currentCommander = SceneDirector.Instance.OverlayDirector.Situation_Commander_Current();

    // Starts the overlay only if it has not been seen before and the current commander matches,
    // then records it so it plays once.
    if (SceneDirector.Instance.OverlayDirector.SceneSeenBefore(overlaySceneName) == false && currentCommander == commander)
    {
      SceneDirector.Instance.OverlayDirector.StartNewScene(overlaySceneName);
      SceneDirector.Instance.OverlayDirector.SaveSeenScene(overlaySceneName);
    }
  }
}
