/*
 * Lets the user pick a vehicle for one match slot from a list filtered by vehicle class. SetLobby
 * has to be called before the view transitions in, because WillTransitionIn looks up the slot in
 * _Match by _SlotId, configures the list's data source and cell binding, shows a commander image
 * or a player avatar, and chooses which class tab opens. Cell selection, vehicle switches and the
 * close button all report through OnSlotVehicleSelected with the slot id, the current vehicle id
 * and a new vehicle id. Refresh reloads the list and shows or hides a label explaining the
 * restrictions for the current class, game mode and slot kind.
 */
using Cyvavio;
using System;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System.Collections.Generic;
using UnityEngine;
using AppServices = Cyvavio.ApplicationServices;
using Cyvavio.Models;
using Cyvavio.MatchService;
using Cyvavio.DriveEngine;
using System.Linq;
using Cyvavio.Core.Utilities;

public class SlotVehicleSelect_ViewController : Cyvavio.Core.UI.Navigation.ViewController
{
  [SerializeField] OverdriveButton _CloseButton;
  [SerializeField] OverdriveButton _DriveButton;
  [SerializeField] OverdriveButton _OverDriveButton;
  [SerializeField] OverdriveButton _TrucksButton;
  [SerializeField] OverdriveText _DriveText;
  [SerializeField] OverdriveText _OverDriveText;
  [SerializeField] OverdriveText _TrucksText;
  [SerializeField] AvatarPaperDollController _AvatarRig;
  [SerializeField] OverdriveImage _AvatarImage;
  [SerializeField] OverdriveText _PlayerNameText;

  [SerializeField] OverdriveText _TruckersRequiredLabel;

  [SerializeField] ListView _VehicleListView;
  [SerializeField] OverdriveImage _HighlightFrame;
  [SerializeField] MatchSetup_TabController _TabController;

  /// <summary>
  /// Gray used for the text of class buttons the slot may not use.
  /// </summary>
  Color disabledTextColor = new Color( 0.47f, 0.47f, 0.47f, 1.0f );

  /// <summary>
  /// Compared against _Match.GameModeID in Refresh to choose the label text.
  /// </summary>
  const uint ChampionshipModeId = 14;
  const uint TimeTrialModeId = 15;

  byte _SlotId;

  /// <summary>
  /// Holds the picked vehicle only inside DidSelectItemCell and is reset to 0 once it has been
  /// reported.
  /// </summary>
  ulong _PendingVehicleId;

  /// <summary>
  /// 0 means the slot has no vehicle yet; DidSelectItemCell then stores the first pick here, while
  /// later picks are only reported and leave this value unchanged.
  /// </summary>
  public ulong VehicleId = 0; //initial vehicle

  VehiclePool _VehiclePool;
  LobbyVehiclePool _LobbyVehiclePool;

  Match _Match;

  /// <summary>
  /// Arguments are the slot id, the vehicle id currently held here, and the requested vehicle id.
  /// </summary>
  public event Action<byte, ulong, ulong>         OnSlotVehicleSelected;

  protected override void ViewDidLoad()
  {
    base.ViewDidLoad();

    // Button listeners are added once here, unlike the cell binding handlers, which are
    // re-attached on every transition in.
    _CloseButton.onClick.AddListener(OnCloseButton);
    _DriveButton.onClick.AddListener(OnDriveButton);
    _OverDriveButton.onClick.AddListener(OnOverDriveButton);
    _TrucksButton.onClick.AddListener(OnTrucksButton);
  }

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();

    // Relies on SetLobby having set _Match and _SlotId.
    Slot slot = _Match.Slots.FirstOrDefault(s => s.SlotID == _SlotId);

    VehicleDataSource dataSource = ((VehicleDataSource)_VehicleListView.DataSource);
    dataSource.SlotID = slot.SlotID;

    // Sets which class buttons are usable and picks the starting tab before the list is rebuilt
    // below.
    FilterVehicleSources(slot);

    var cellBinding = (SlotVehicleCellBinding)_VehicleListView.CellBinding;

    if (slot != null)
    {
      _HighlightFrame.color = ColorHelper.PlayerColor(slot.TeamID);
    }

    // Cleared first so a player slot doesn't keep the commander type left from an earlier slot.
    cellBinding.CommanderType = null;
    cellBinding.playerType = slot.PlayerType;
    cellBinding.Slot = slot;

    // Commander and drone slots show a static torso image; player slots show the paper-doll rig,
    // mirrored by the -1 x scale.
    if (slot.IsCommander || slot.IsDrone)
    {
      CommanderType type = CommanderType.GetCommanderType(slot.CommanderID);
      cellBinding.CommanderType = type;
      // For some reason these images are actually right side up small torso images (they don't have flipped mirror images)
      _AvatarImage.SetSpriteFromKey(type.TorsoLargeImageResourceKey, type.TorsoLargePlaceholderResourceKey);
      _AvatarImage.gameObject.SetActive(true);
      _AvatarRig.gameObject.SetActive(false);

      _PlayerNameText.text = type.Name;
    }
    else if (slot.IsPlayer)
    {
      _AvatarRig.ConfigureAvatar(slot.Avatar, AvatarPaperDollController.AvatarRigType.Torso);
		_AvatarRig.transform.localScale = new Vector3(-1,1,1);
      _AvatarRig.gameObject.SetActive(true);
      _AvatarImage.gameObject.SetActive(false);

      _PlayerNameText.text = slot.Name;
    }

    ((VehicleDataSource)_VehicleListView.DataSource).UpdateVehicleList();

    // Removing before adding keeps each handler attached once even though this runs on every
    // transition in.
    cellBinding.DidSelectItemCell -= DidSelectItemCell;
    cellBinding.DidSelectItemCell += DidSelectItemCell;

    cellBinding.DidSwitchVehicle -= DidSwitchVehicle;
    cellBinding.DidSwitchVehicle += DidSwitchVehicle;

    Refresh();
  }

  void FilterVehicleSources(Slot slot)
  {
    // The allowed class list is fetched once per class; each flag then drives a button's
    // interactivity, its text color and the tab order.
    bool allowTruck = AppServices.GameConfig.GetAllowedClassesForSlot(slot).Contains(Cyvavio.MatchService.VehicleType.Truck);
    bool allowDrive = AppServices.GameConfig.GetAllowedClassesForSlot(slot).Contains(Cyvavio.MatchService.VehicleType.Drive);
    bool allowOverDrive = AppServices.GameConfig.GetAllowedClassesForSlot(slot).Contains(Cyvavio.MatchService.VehicleType.OverDrive);

    _DriveButton.interactable = allowDrive;
    _OverDriveButton.interactable = allowOverDrive;
    _TrucksButton.interactable = allowTruck;

    _DriveText.color = allowDrive ? Color.white : disabledTextColor;
    _OverDriveText.color = allowOverDrive ? Color.white : disabledTextColor;
    _TrucksText.color = allowTruck ? Color.white : disabledTextColor;

    // Default order is OverDrive, Trucks, Drive, and a truck commander's slot moves Trucks to the
    // front; e.g. all classes allowed for a truck commander gives Trucks, OverDrive, Drive, so
    // Trucks opens.
    List<VehicleGeneration> allowedButtons = new List<VehicleGeneration>();

    if (allowOverDrive) allowedButtons.Add(VehicleGeneration.OverDrive);

    if (allowTruck)
    {
      if(slot.IsCommander && CommanderType.GetCommanderType(slot.CommanderID).IsTruckCommander)
      {
        allowedButtons.Insert(0,VehicleGeneration.Trucks);
      }
      else
      {
        allowedButtons.Add(VehicleGeneration.Trucks);
      }
    }
    if (allowDrive) allowedButtons.Add(VehicleGeneration.Drive);

    // A slot with a vehicle opens on that vehicle's class whether or not the class is allowed;
    // otherwise the first allowed class opens, or OverDrive when none is allowed.
    if (slot.HasVehicle)
    {
      if(slot.Vehicle.IsOverDrive)
        SelectVehicleSource(VehicleGeneration.OverDrive);
      else if(slot.Vehicle.IsTruck)
        SelectVehicleSource(VehicleGeneration.Trucks);
      else
        SelectVehicleSource(VehicleGeneration.Drive);
    }
    else
      SelectVehicleSource(allowedButtons.Count > 0 ? allowedButtons[0]:VehicleGeneration.OverDrive);
  }

  /// <summary>
  /// Sets up the vehicle source list view so we can correctly pick a vehicle for the slot. This determines where the vehicles come form.
  /// </summary>
  /// <param name="mode"></param>
  /// <param name="previousDisallowed"></param>
  void SelectVehicleSource(VehicleGeneration mode, bool previousDisallowed = false)
  {
    ((VehicleDataSource)_VehicleListView.DataSource).Mode = mode;

    // Tab indices follow the tab controller's order, OverDrive 0, Trucks 1, Drive 2; any other
    // mode changes the data source but leaves the tabs as they are.
    switch (mode)
    {
      case VehicleGeneration.OverDrive:
        _TabController.Initialize(0);
        break;
      case VehicleGeneration.Trucks:
        _TabController.Initialize(1);
        break;
      case VehicleGeneration.Drive:
        _TabController.Initialize(2);
        break;
    }
  }

  /// <summary>
  /// The finder goes to the data source that builds the vehicle list.
  /// </summary>
  public void SetLobby(Match match, byte slotId, VehicleFinder finder)
  {
    _Match = match;
    _SlotId = slotId;
    ((VehicleDataSource)_VehicleListView.DataSource).VehicleFinder = finder;
  }

  #region actions

  void DidSelectItemCell(object obj, IndexPath indexPath)
  {
    // The cell object is a VehicleAssignment, and only its first vehicle id is used below.
    var assignment = (VehicleDataSource.VehicleAssignment)obj;

    if (assignment.State == VehicleDataSource.VehicleState.Connected) // Can't support Disconnected here..
    {
      // They already have this vehicle so get out of here. Remove the slot association.
      if (OnSlotVehicleSelected != null)
      {
        OnSlotVehicleSelected(_SlotId, VehicleId, 0);
      }
    }
    else if (assignment.State == VehicleDataSource.VehicleState.Available)
    {
      // With a vehicle already set, picking that same vehicle again reports nothing.
      if (VehicleId != 0)
      {
        // If we selected a vehicle instantly change it
        // If there's a new vehicle
        if (assignment.VehicleIds[0] != VehicleId)
        {
          // Switch to new vehicle
          if (OnSlotVehicleSelected != null)
          {
            OnSlotVehicleSelected(_SlotId, VehicleId, assignment.VehicleIds[0]);
          }
        }
      }
      else
      {
        _PendingVehicleId = assignment.VehicleIds[0];
        // A first vehicle id of 0 reports nothing and leaves VehicleId at 0.
        if (_PendingVehicleId != 0)
        {
          // Select a new vehicle for a slot that didn't have one
          if (OnSlotVehicleSelected != null)
          {
            OnSlotVehicleSelected(_SlotId, VehicleId, _PendingVehicleId);
          }
          VehicleId = _PendingVehicleId;
          _PendingVehicleId = 0;
        }
      }
    }
  }

  void DidSwitchVehicle(object obj, IndexPath indexPath)
  {
    var assignment = (VehicleDataSource.VehicleAssignment)obj;
    
    // The vehicle id is logged in hexadecimal, e.g. 255 as FF.
    DAS.Info("SlotVehicleSelect.DidSwitchVehicle", string.Format("slotId: {0}, vehicleId: {1:X}", _SlotId, VehicleId));
    
    // Switch to new vehicle
    if (OnSlotVehicleSelected != null)
    {
      // Unlike DidSelectItemCell, this reports even when the new id equals the current one, and it
      // never changes VehicleId.
      OnSlotVehicleSelected(_SlotId, VehicleId, assignment.VehicleIds[0]);
    }
  }

  void OnCloseButton()
  {
    // No-op
    if (OnSlotVehicleSelected != null)
    {
      // Current and new ids are equal, so no vehicle change is requested.
      OnSlotVehicleSelected(this._SlotId, VehicleId, VehicleId);
    }
  }

  void OnDriveButton()
  {
    SelectVehicleSource(VehicleGeneration.Drive);
    // Each class button only switches the data source mode and tab; the list and the label follow
    // through the refresh.
    TriggerRefresh(0.2f);
  }

  void OnOverDriveButton()
  {
    SelectVehicleSource(VehicleGeneration.OverDrive);
    TriggerRefresh(0.2f);
  }

  void OnTrucksButton()
  {
    SelectVehicleSource(VehicleGeneration.Trucks);
    TriggerRefresh(0.2f);
  }

  #endregion

  protected override void Refresh()
  {
    // The list reloads only while lobby data exists; the label below is updated either way.
    if (AppServices.GameService.CurrentLobbyData != null)
    {
      _VehicleListView.ReloadData();
    }

    var cellBinding = (SlotVehicleCellBinding)_VehicleListView.CellBinding;
    var dataSource = ((VehicleDataSource)_VehicleListView.DataSource);

    // Label rules are checked top to bottom and the first match wins, so on Trucks a championship
    // player slot shows the takeover text even in a tournament.
    switch (dataSource.Mode)
    {
      case VehicleGeneration.Trucks:
      {
        // Special case here because we always allow trucks and they are always takeovers
        if(_Match.GameModeID == ChampionshipModeId && cellBinding.Slot.IsPlayer)
        {
          _TruckersRequiredLabel.text = Localization.Get("slotVehicleSelect.realPlayer.takeover");
          _TruckersRequiredLabel.gameObject.SetActive(true);
        }
        else if (_Match.GameModeID == ChampionshipModeId && cellBinding.Slot.IsCommander)
        {
          _TruckersRequiredLabel.text = Localization.Get("slotVehicleSelect.AI.takeover");
          _TruckersRequiredLabel.gameObject.SetActive(true);
        }
        else if (_Match.IsTournament && cellBinding.Slot.IsPlayer)
        {
          _TruckersRequiredLabel.text = Localization.Get("slotVehicleSelect.realPlayer.tournament");
          _TruckersRequiredLabel.gameObject.SetActive(true);
        }
        else if (_Match.IsTournament && cellBinding.Slot.IsCommander)
        {
          _TruckersRequiredLabel.text = Localization.Get("slotVehicleSelect.AI.tournament");
          _TruckersRequiredLabel.gameObject.SetActive(true);
        }
        else if (cellBinding.CommanderType != null && !cellBinding.CommanderType.IsTruckCommander && !cellBinding.Slot.IsDrone)
        {
          _TruckersRequiredLabel.text = Localization.Get("slotVehicleSelect.truckerRequired");
          _TruckersRequiredLabel.gameObject.SetActive(true);
        }
        else
        {
          _TruckersRequiredLabel.gameObject.SetActive(false);
        }
        break;
      }
      case VehicleGeneration.Drive:
      {
        // Drive and OverDrive share the championship-drone and time-trial-player checks; only
        // Drive adds the tournament texts.
        if(_Match.GameModeID == ChampionshipModeId && cellBinding.Slot.IsDrone)
        {
          _TruckersRequiredLabel.text = Localization.Get("slotVehicleSelect.autopilot.takeover");
          _TruckersRequiredLabel.gameObject.SetActive(true);
        }
        else if(_Match.GameModeID == TimeTrialModeId && cellBinding.Slot.IsPlayer)
        {
          _TruckersRequiredLabel.text = Localization.Get("slotVehicleSelect.realPlayer.truckPractice");
          _TruckersRequiredLabel.gameObject.SetActive(true);
        }
        else if (_Match.IsTournament && cellBinding.Slot.IsPlayer)
        {
          _TruckersRequiredLabel.text = Localization.Get("slotVehicleSelect.realPlayer.tournament");
          _TruckersRequiredLabel.gameObject.SetActive(true);
        }
        else if (_Match.IsTournament && cellBinding.Slot.IsCommander)
        {
          _TruckersRequiredLabel.text = Localization.Get("slotVehicleSelect.AI.tournament");
          _TruckersRequiredLabel.gameObject.SetActive(true);
        }
        else
        {
          _TruckersRequiredLabel.gameObject.SetActive(false);
        }
        break;
      }
      case VehicleGeneration.OverDrive:
      {
        if(_Match.GameModeID == ChampionshipModeId && cellBinding.Slot.IsDrone)
        {
          _TruckersRequiredLabel.text = Localization.Get("slotVehicleSelect.autopilot.takeover");
          _TruckersRequiredLabel.gameObject.SetActive(true);
        }
        else if(_Match.GameModeID == TimeTrialModeId && cellBinding.Slot.IsPlayer)
        {
          _TruckersRequiredLabel.text = Localization.Get("slotVehicleSelect.realPlayer.truckPractice");
          _TruckersRequiredLabel.gameObject.SetActive(true);
        }
        else
        {
          _TruckersRequiredLabel.gameObject.SetActive(false);
        }
        break;
      }
      // Any other mode hides the label.
      default:
      {
        _TruckersRequiredLabel.gameObject.SetActive(false);
        break;
      }
    }
  }
}
