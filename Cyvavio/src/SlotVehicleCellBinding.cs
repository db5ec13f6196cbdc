/*
 * Binds one vehicle-type row of a slot's vehicle picker to its list cell: it shows the vehicle art
 * and logo, firmware or battery warnings, a level badge and a select button whose label comes from
 * the assignment state. Whether the vehicle can be picked is decided from the player type, the
 * commander, the match game mode and tournament restrictions, and then from the assignment state.
 * Cells that end up unavailable share one desaturating material and are tracked by item index, so
 * that UpdateDesaturateMaterial can later change their opacity together. Button clicks are
 * forwarded through DidSelectItemCell and DidSwitchVehicle with the row's assignment and index
 * path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.Models;
using Cyvavio.Bridge;
using Cyvavio.Core.Utilities;

public class SlotVehicleCellBinding : ListViewCellBinding
{
  [SerializeField]
  private Material _Desaturate;
  [SerializeField]
  private Sprite _UnselectedSprite;
  [SerializeField]
  private Sprite _PressedSprite;
  /// <summary>
  /// Holds the image of each currently desaturated cell, keyed by item index. Binding adds or
  /// removes an entry, and unbinding removes it.
  /// </summary>
  public Dictionary<int, OverdriveImage> _VehicleImages = new Dictionary<int, OverdriveImage>();

  public CommanderType CommanderType;
  public Cyvavio.DriveEngine.Core.PlayerType playerType;
  public Cyvavio.MatchService.Slot Slot;

  public event Action<object, IndexPath> DidSelectItemCell;
  public event Action<object, IndexPath> DidSwitchVehicle;

  public Material DesaturatedMaterial
  {
    get { return _Desaturate; }
  }

  protected override void OnLoad()
  {
    base.OnLoad();

    _VehicleImages.Clear();

    // Replaces the serialized reference with a copy, so the SetFloat calls made while binding
    // change this instance's material and not the shared asset.
    _Desaturate = new Material(_Desaturate);
  }

  public void UpdateDesaturateMaterial(float externalOpacity)
  {
    // Only images of unavailable cells are in the dictionary, so only those get the new opacity.
    List<OverdriveImage> images = _VehicleImages.Values.ToList();
    if (images.Count == 0)
      return;

    // Clones the material of the first image and assigns that one clone to every tracked image, so
    // a single _ExternalOpacity value applies to all of them.
    Material material = Instantiate<Material>(images[0].material);
    material.SetFloat("_ExternalOpacity", externalOpacity);
    for (int i = 0; i < images.Count; ++i)
    {
      images[i].material = material;
    }
  }

  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {

    object objectAtIndexPath = _DataSource.ObjectAtIndexPath(indexPath);
    if (objectAtIndexPath == null)
    {
      DAS.Warn("SlotVehicleCellBinding.OnBindListViewCell", "Failed to get vehicle item at index.  Object is null.");
      return;
    }

    SlotVehicleCell cell = listCell as SlotVehicleCell;
    cell.DASSuffix(indexPath.ToString());

    // The object from _DataSource is cast directly, so any other type there throws here.
    VehicleDataSource.VehicleAssignment availability = (VehicleDataSource.VehicleAssignment)objectAtIndexPath;

    // Set Vehicle Image
    cell.VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey((byte)availability.VehicleTypeId, VehicleImageType.Left, VehicleImageSize.Small), null);
    cell.VehicleNameImage.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey((byte)availability.VehicleTypeId), null);

    // Check vehicle state
    cell.IconBattery.SetActive(false);
    cell.IconFirmware.SetActive(false);
    // Only the first vehicle ID is checked. A firmware mismatch takes priority, so the battery
    // icon shows only when the firmware is compatible.
    if (availability.VehicleIds.Count > 0)
    {
      Cyvavio.Models.Vehicle vehicle = Cyvavio.Models.Vehicle.VehicleForUuId(availability.VehicleIds[0]);
      if (!vehicle.IsCompatibleWithCurrentFirmware())
      {
        cell.IconFirmware.SetActive(true);
      }
      else if ((vehicle.BatteryState & Cyvavio.BatteryState.LowBattery) == Cyvavio.BatteryState.LowBattery)
      {
        cell.IconBattery.SetActive(true);
      }
    }

    string label = string.Empty;
    bool isAvailable = true;
    bool isTruck = Cyvavio.MatchService.Vehicle.GetIsTruck((byte)availability.VehicleTypeId);
    // A type that reports both truck and drive counts as a truck only. Anything that is neither is
    // treated as OverDrive.
    bool isDrive = Cyvavio.MatchService.Vehicle.GetIsDrive((byte)availability.VehicleTypeId) && !isTruck;
    bool isOverDrive = !isDrive && !isTruck;
    bool isCommander = true;

    // If this is an AI player who is commanding a vehicle, this will retrieve the CommanderType.IsTruckCommander
    if (CommanderType != null && playerType == Cyvavio.DriveEngine.Core.PlayerType.AI)
    {
      isCommander = CommanderType.IsTruckCommander;
    }

    // Restrictions from the tutorial, field builder and tournaments
    bool vehicleSelectionRestricted = false;
    bool isDrone = playerType == Cyvavio.DriveEngine.Core.PlayerType.Drone;
    bool isRC = playerType == Cyvavio.DriveEngine.Core.PlayerType.RC;
    bool tutorial = Cyvavio.ApplicationServices.GameConfig.Match.GameModeID == 14u;
    bool fieldBuilder = Cyvavio.ApplicationServices.GameConfig.Match.GameModeID == 15u;
    bool drive = isDrone ? false : tutorial;
    bool tournament = Cyvavio.ApplicationServices.GameConfig.Match.IsTournament;
    bool overDrive = fieldBuilder ? isRC : false;

    // Vehicle types disabled by tournament restrictions.
    bool vehicleTypeDisabled = tournament && Cyvavio.ApplicationServices.GameConfig.RestrictedVehicles.Count > 0 && Cyvavio.ApplicationServices.GameConfig.RestrictedVehicles.ContainsKey((byte)availability.VehicleTypeId) && Cyvavio.ApplicationServices.GameConfig.RestrictedVehicles[(byte)availability.VehicleTypeId] == GameConfig.RestrictionTypes.Disable;
    // Worked case: an AI player whose CommanderType has IsTruckCommander false makes isCommander
    // false, so every truck row becomes restricted. A Drone player restricts drive and OverDrive
    // rows instead.
    bool truckVehicle = isTruck && (!isCommander || drive);
    bool driveVehicle = isDrive && (isDrone || overDrive);
    bool overDriveVehicle = isOverDrive && (vehicleTypeDisabled || isDrone || overDrive);
    if (truckVehicle || driveVehicle || overDriveVehicle)
    {
      vehicleSelectionRestricted = true;
      isAvailable = false;
    }
    // The locked text appears only for OverDrive rows that are restricted during a tournament.
    cell.LockedText.gameObject.SetActive(overDriveVehicle && tournament);
    cell.SwitchVehicleButton.gameObject.SetActive(availability.CanSwitch);

    // States not listed here keep the restriction result from above and the initial label.
    switch (availability.State)
    {
      case VehicleDataSource.VehicleState.Available:
        label = "slotVehicleSelect.select";
        break;
      case VehicleDataSource.VehicleState.Connected:
        label = "slotVehicleSelect.disconnect";
        break;
      case VehicleDataSource.VehicleState.Reserved:
        label = "slotVehicleSelect.reserved";
        isAvailable = false;
        break;
      case VehicleDataSource.VehicleState.Unavailable:
        isAvailable = false;
        vehicleSelectionRestricted = true;
        label = "slotVehicleSelect.unavailable";
        break;
    }

    if (isAvailable)
    {
      cell.VehicleImage.material = null;
      // Cells are reused, so a cell that was desaturated for an earlier item is cleared and
      // dropped from tracking.
      _VehicleImages.Remove((int)indexPath.Item);
    }
    else
    {
      cell.VehicleImage.material = _Desaturate;
      // These values are written to the shared _Desaturate copy, so they affect every unavailable
      // cell at once.
      cell.VehicleImage.material.SetFloat("_Opacity", 0.7f);
      cell.VehicleImage.material.SetFloat("_Desaturation", 1f);
      _VehicleImages[(int)indexPath.Item] = cell.VehicleImage;
    }

    // Display the commander level, if applicable.
    uint level = 0;
    if (playerType == Cyvavio.DriveEngine.Core.PlayerType.AI)
    {
      // For a Drone player, or with no matching branch, level stays 0 and the badge is hidden. For
      // example, a level of 3 renders as the localized prefix followed by " 3".
      level = CommanderType.VehicleLevel;
    }
    else if (playerType == Cyvavio.DriveEngine.Core.PlayerType.RC)
    {
      level = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetVehicleLevel((byte)availability.VehicleTypeId);
    }

    if (level == 0)
    {
      cell.LevelText.gameObject.SetActive(false);
      cell.LevelTextBackground.SetActive(false);
    }
    else
    {
      cell.LevelText.gameObject.SetActive(true);
      cell.LevelTextBackground.SetActive(true);
      cell.LevelText.text = Localization.Get("vehicleSelect.vehicleCell.level") + " " + level;
    }

    // A restricted vehicle hides the select button. A reserved one keeps the button visible, but
    // the whole cell is non-interactable.
    cell.SelectButton.gameObject.SetActive(!vehicleSelectionRestricted);
    cell.CanvasGroup.interactable = isAvailable;

    cell.SelectButtonText.text = Localization.Get(label);

    IndexPath indexPathRef = indexPath;
    // Listeners are cleared before adding one, because a reused cell would otherwise fire a
    // handler for every earlier binding.
    cell.SelectButton.onClick.RemoveAllListeners();
    cell.SelectButton.onClick.AddListener(() =>
      {
        if (DidSelectItemCell != null)
        {
          DidSelectItemCell(availability, indexPathRef);
          // The event manager is notified only when a selection handler is subscribed.
          EventManager.Instance.LVC_IsSelected(name);
        }
      });

    cell.SwitchVehicleButton.onClick.RemoveAllListeners();
    cell.SwitchVehicleButton.onClick.AddListener(() =>
      {
        if (DidSwitchVehicle != null)
        {
          DidSwitchVehicle(availability, indexPathRef);
        }
      });
  }

  public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    SlotVehicleCell cell = listCell as SlotVehicleCell;
    // The cell's image is no longer tracked for opacity updates. The switch button's listener is
    // left as is and is replaced on the next bind.
    _VehicleImages.Remove((int)indexPath.Item);
    cell.SelectButton.onClick.RemoveAllListeners();
  }
}
