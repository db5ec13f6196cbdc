using System;
using Cyvavio.Core.UI;
using Cyvavio.Models;
using Cyvavio.UI;
using UnityEngine.UI;

/// <summary>
/// A vehicle select row: the select button reports DidSelectVehicleCell, the info button
/// OnInfoButton, and the switch button, shown only for a connected vehicle, OnSwitchButton. The
/// firmware meter shows while the vehicle updates its firmware.
/// </summary>
public class VehicleSelect_VehicleListViewCell : ListViewCell
{
  public Button SelectButton;
  public Button InfoButton;
  public Button SwitchButton;
  public Image FirmwareProgressMeter;
}

public class VehicleSelect_VehicleCellBinding : ListViewCellBinding
{
  public event Action<Vehicle, IndexPath> DidSelectVehicleCell;
  public event Action<Vehicle> OnInfoButton;
  public event Action<Vehicle, IndexPath> OnSwitchButton;

  public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
  {
    VehicleSelect_VehicleListViewCell vehicleCell = (VehicleSelect_VehicleListViewCell)cell;
    Vehicle vehicle = (Vehicle)_DataSource.ObjectAtIndexPath(indexPath);

    vehicleCell.SwitchButton.gameObject.SetActive(vehicle.ConnectionState == Cyvavio.ConnectionState.Connected);
    vehicleCell.FirmwareProgressMeter.gameObject.SetActive(vehicle.FirmwareUpdating);

    // Listeners are replaced on every bind so a reused cell reports only its current vehicle.
    vehicleCell.SelectButton.onClick.RemoveAllListeners();
    vehicleCell.SelectButton.onClick.AddListener(() => {
      if (DidSelectVehicleCell != null) {
        DidSelectVehicleCell(vehicle, indexPath);
      }
    });
    vehicleCell.InfoButton.onClick.RemoveAllListeners();
    vehicleCell.InfoButton.onClick.AddListener(() => {
      if (OnInfoButton != null) {
        OnInfoButton(vehicle);
      }
    });
    vehicleCell.SwitchButton.onClick.RemoveAllListeners();
    vehicleCell.SwitchButton.onClick.AddListener(() => {
      if (OnSwitchButton != null) {
        OnSwitchButton(vehicle, indexPath);
      }
    });
  }
}
