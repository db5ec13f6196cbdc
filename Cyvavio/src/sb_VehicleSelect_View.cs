/*
 * Shows a vehicle picker for one lobby slot. SetLobby must come before Initialize, which looks up
 * the slot in the stored match, sets the list's data source and cell binding, and enables the tabs
 * for the vehicle classes the slot may use. The avatar shows either a commander image or a player
 * rig. Choices are reported through OnSlotVehicleSelected as (slot id, current vehicle id, new
 * vehicle id). While a transition animates, Update drives the slot cell's desaturation from the
 * canvas group alpha.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.MatchService;
using Cyvavio.DriveEngine;
using static Cyvavio.ApplicationServices;
using Cyvavio.Models;

public class sb_VehicleSelect_View : View
{

  #region SerializeFields

  [SerializeField] private OverdriveButton _CloseButton = null;
  [SerializeField] private OverdriveButton _DriveButton = null;
  [SerializeField] private OverdriveButton _OverDriveButton = null;
  [SerializeField] private OverdriveButton _TrucksButton = null;
  [SerializeField] private OverdriveImage _AvatarImage = null;
  [SerializeField] private AvatarPaperDollController _AvatarRig = null;
  [SerializeField] private ListView _VehicleListView = null;
  [SerializeField] private OverdriveTabSystem _TabGroup = null;
  #endregion


  #region PublicMembers
  #endregion


  #region PrivateMembers

  /// <summary>
  /// This sets the tab order: index 0 is OverDrive, 1 is Trucks and 2 is Drive. Tab indices and
  /// generations map through this list in both directions.
  /// </summary>
  private List<VehicleGeneration> _TabVehicleGeneration = new List<VehicleGeneration> { VehicleGeneration.OverDrive, VehicleGeneration.Trucks, VehicleGeneration.Drive };
  private byte _SlotId = 0;
  /// <summary>
  /// The slot's current vehicle; DidSelectItemCell treats 0 as no vehicle.
  /// </summary>
  public ulong VehicleId;
  private ulong _PendingVehicleId;
  private VehiclePool _VehiclePool;
  private LobbyVehiclePool _LobbyVehiclePool;
  private Match _Match;
  [SerializeField] private SlotVehicleCellBinding _SlotCellBinding;
  [SerializeField] private CanvasGroup _SlotCanvasGroup;
  /// <summary>
  /// True between the Will and Did transition callbacks, the span in which Update copies the canvas
  /// alpha into the desaturation.
  /// </summary>
  private bool _ViewIsTransitioning;

  #endregion

  protected override void WillTransitionIn() {
    _ViewIsTransitioning = true;
    // Desaturation starts at 0 when coming in and at 1 when going out; Update then follows the
    // alpha until the Did callback pins the end value.
    _SlotCellBinding.UpdateDesaturateMaterial(0f);
  }

  protected override void WillTransitionOut() {
    _ViewIsTransitioning = true;
    _SlotCellBinding.UpdateDesaturateMaterial(1f);
  }

  protected override void DidTransitionIn() {
    _ViewIsTransitioning = false;
    // maybe don't need to set desaturate material here b/c nothing can animate at this point
    _SlotCellBinding.UpdateDesaturateMaterial(1f);
  }

  protected override void DidTransitionOut() {
    _ViewIsTransitioning = false;
    // should already be set to 0 but do it anyways in case we animate out
    _SlotCellBinding.UpdateDesaturateMaterial(0f);
  }

  private void Update() {
    if (_ViewIsTransitioning) {
      // For example, a canvas alpha of 0.5 halfway through a fade gives a desaturation value of
      // 0.5.
      _SlotCellBinding.UpdateDesaturateMaterial(_SlotCanvasGroup.alpha);
    }
  }

  public void Initialize() {
    _CloseButton.onClick.AddListener(OnCloseButton);
    _TabGroup.OnTabSelected += OnTabSelectedEventHandler;

    // The slot with _SlotId must exist in the match, because the result is dereferenced straight
    // away.
    Slot slot = _Match.Slots.FirstOrDefault(s => s.SlotID == _SlotId);
    VehicleDataSource dataSource = (VehicleDataSource)_VehicleListView.DataSource;
    dataSource.SlotID = slot.SlotID;
    // The tab and data-source mode are set before the list is rebuilt below, so UpdateVehicleList
    // uses the chosen generation.
    FilterVehicleSources(slot);
    SlotVehicleCellBinding playerCellBinding = (SlotVehicleCellBinding)_VehicleListView.CellBinding;
    playerCellBinding.CommanderType = null;
    playerCellBinding.playerType = slot.PlayerType;

    playerCellBinding.Slot = slot;

    // Configure Avatar
    if (slot.IsCommander || slot.IsDrone) {
      var commanderType = CommanderType.GetCommanderType(slot.CommanderID);
      playerCellBinding.CommanderType = commanderType;
      _AvatarImage.SetSpriteFromKey(commanderType.TorsoLargeImageResourceKey, commanderType.TorsoLargePlaceholderResourceKey);
      _AvatarImage.gameObject.SetActive(true);
      _AvatarRig.gameObject.SetActive(false);
    }
    // Configure Avatar
    else if (slot.IsPlayer) {
      _AvatarRig.ConfigureAvatar(slot.Avatar, AvatarPaperDollController.AvatarRigType.Torso);
      // The negative x scale mirrors the rig horizontally.
      _AvatarRig.transform.localScale = new Vector3(-1, 1, 1);
      _AvatarRig.gameObject.SetActive(true);
      _AvatarImage.gameObject.SetActive(false);
    }

    ((VehicleDataSource)_VehicleListView.DataSource).UpdateVehicleList();

    // Removing the handler before adding it keeps repeated Initialize calls from attaching it
    // twice.
    playerCellBinding.DidSelectItemCell -= DidSelectItemCell;
    playerCellBinding.DidSelectItemCell += DidSelectItemCell;

    playerCellBinding.DidSwitchVehicle -= DidSwitchVehicle;
    playerCellBinding.DidSwitchVehicle += DidSwitchVehicle;


    Refresh();
  }

  private void FilterVehicleSources(Slot slot) {
    bool truckAllowed = Cyvavio.ApplicationServices.GameConfig.GetAllowedClassesForSlot(slot).Contains(Cyvavio.MatchService.VehicleType.Truck);
    bool driveAllowed = Cyvavio.ApplicationServices.GameConfig.GetAllowedClassesForSlot(slot).Contains(Cyvavio.MatchService.VehicleType.Drive);
    bool overdriveAllowed = Cyvavio.ApplicationServices.GameConfig.GetAllowedClassesForSlot(slot).Contains(Cyvavio.MatchService.VehicleType.OverDrive);

    _DriveButton.interactable = driveAllowed;
    _OverDriveButton.interactable = overdriveAllowed;
    _TrucksButton.interactable = truckAllowed;

    List<VehicleGeneration> sources = new List<VehicleGeneration>();
    if (overdriveAllowed) {
      sources.Add(VehicleGeneration.OverDrive);
    }

    if (truckAllowed) {
      var isTruckCommander = slot.IsCommander && CommanderType.GetCommanderType(slot.CommanderID).IsTruckCommander;
      sources.Add(VehicleGeneration.Trucks);
    }

    if (driveAllowed) {
      sources.Add(VehicleGeneration.Drive);
    }

    // A slot that already has a vehicle opens on that vehicle's generation, and anything neither
    // OverDrive nor truck opens on Drive. Otherwise the first allowed class opens, in the order
    // OverDrive, Trucks, Drive, with OverDrive if none is allowed.
    if (slot.HasVehicle) {

      if (slot.Vehicle.IsOverDrive) {
        SelectVehicleSource(VehicleGeneration.OverDrive);
      }
      else if (slot.Vehicle.IsTruck) {
        SelectVehicleSource(VehicleGeneration.Trucks);
      }
      else {
        SelectVehicleSource(VehicleGeneration.Drive);
      }
    }
    else {
      SelectVehicleSource(sources.Count > 0 ? sources[0] : VehicleGeneration.OverDrive);
    }
  }
  private void SelectVehicleSource(VehicleGeneration mode, bool previousDisallowed = false) {
    ((VehicleDataSource)_VehicleListView.DataSource).Mode = mode;
    // All three generations are in _TabVehicleGeneration, so the index is 0, 1 or 2; for example,
    // Trucks selects tab 1.
    int selectedIndex = _TabVehicleGeneration.IndexOf(mode);
    _TabGroup.SelectedIndex = selectedIndex;
  }


  #region VIEW


  #endregion


  /// <summary>
  /// Must be called before Initialize, which reads _Match and _SlotId.
  /// </summary>
  public void SetLobby(Match match, byte slotId, VehicleFinder finder) {
    _Match = match;
    _SlotId = slotId;
    ((VehicleDataSource)_VehicleListView.DataSource).VehicleFinder = finder;
  }
  // Occurs when the player has selected a new vehicle
  public event Action<byte, ulong, ulong> OnSlotVehicleSelected;
  /*
   * Events
   */
  // Occurs when user has selected a vehicle by selecting the cell rather than the change
  private void DidSelectItemCell(object obj, IndexPath indexPath) {
    // A Connected cell reports the current vehicle with 0 as the new one. An Available cell with a
    // vehicle already held reports a swap only if the ids differ. With no vehicle held, it reports
    // the cell's first id and adopts it as VehicleId.
    VehicleDataSource.VehicleAssignment assignment = (VehicleDataSource.VehicleAssignment)obj;
    if (assignment.State == VehicleDataSource.VehicleState.Connected) {
      if (OnSlotVehicleSelected != null) {
        OnSlotVehicleSelected(_SlotId, VehicleId, 0);
      }
    }
    else if (assignment.State == VehicleDataSource.VehicleState.Available) {
      // if we already have a vehicle, start the swap process immediately
      if (VehicleId != 0) {
        if (assignment.VehicleIds[0] != VehicleId) {
          if (OnSlotVehicleSelected != null) {
            OnSlotVehicleSelected(_SlotId, VehicleId, assignment.VehicleIds[0]);
          }
        }
      }
      // otherwise it will be processed after we get a Connect event for the new vehicle
      else {
        // _PendingVehicleId lives only within this branch; it is reset to 0 after being reported.
        _PendingVehicleId = assignment.VehicleIds[0];
        if (_PendingVehicleId != 0) {
          if (OnSlotVehicleSelected != null) {
            OnSlotVehicleSelected(_SlotId, VehicleId, _PendingVehicleId);
          }
          VehicleId = _PendingVehicleId;
          _PendingVehicleId = 0;
        }
      }
    }
  }
  /*
   * Events
   */
  // Occurs when user has selected a vehicle by changing it with the cycled vehicle arrows
  private void DidSwitchVehicle(object obj, IndexPath indexPath) {
    VehicleDataSource.VehicleAssignment assignment = (VehicleDataSource.VehicleAssignment)obj;
    // The vehicle id is logged in hexadecimal.
    DAS.Info("SlotVehicleSelect.DidSwitchVehicle", string.Format("slotId: {0}, vehicleId: {1:X}", _SlotId, VehicleId));
    if (OnSlotVehicleSelected != null) {
      // Unlike cell selection, this always reports, even for the same id, and leaves VehicleId
      // unchanged.
      OnSlotVehicleSelected(_SlotId, VehicleId, assignment.VehicleIds[0]);
    }
  }
  /*
   * Events
   */
  private void OnCloseButton() {
    if (OnSlotVehicleSelected != null) {
      // Don't disconnect VehicleId, report the current vehicle as the new vehicle
      OnSlotVehicleSelected(_SlotId, VehicleId, VehicleId);
    }
  }
  private void OnTabSelectedEventHandler(OverdriveTab tab) {
    // Index is nullable; a missing or out-of-range index is ignored, so a value of 3 does nothing.
    if (tab.Index != null && tab.Index >= 0 && tab.Index < _TabVehicleGeneration.Count) {
      SelectVehicleSource(_TabVehicleGeneration[(int)tab.Index]);
      Refresh();
    }
  }

  /*
   * Sync
   */
  private void Refresh() {
    // The list reloads only while the game service has lobby data; otherwise it keeps its current
    // contents.
    if (GameService.CurrentLobbyData != null) {
      _VehicleListView.ReloadData();
    }
  }
}
