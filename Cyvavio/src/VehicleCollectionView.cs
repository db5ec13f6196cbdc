/*
 * Defines the vehicle list cell, which only exposes its serialized parts, and the binding that
 * fills a cell from the vehicle the data source returns for its index path. Binding sets the name,
 * RSSI and connection-state text and colors the background by state. It also loads the model's
 * small left-facing image and attaches a click handler that raises OnCellSelected with that
 * vehicle. Unbinding clears the handler.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Bridge;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The View for a vehicle list cell.
/// </summary>
public class VehicleCollectionViewCell : ListViewCell {
  [SerializeField]
  private OverdriveImage _VehicleImage;

  [SerializeField]
  private Text _VehicleName;

  [SerializeField]
  private Text _VehicleRSSI;

  [SerializeField]
  private Text _VehicleState;

  /// <summary>
  /// The binding still writes this image's color on every bind, so it must stay assigned in the
  /// prefab.
  /// </summary>
  [Obsolete]
  [SerializeField]
  private OverdriveImage _BackgroundImage;  

  [SerializeField]
  private Button _Button;

  public OverdriveImage VehicleImage {
    get { return _VehicleImage; }
  }
  public Text VehicleName {
    get { return _VehicleName; }
  }
  public Text VehicleRSSI {
    get { return _VehicleRSSI; }
  }
  public Text VehicleState {
    get { return _VehicleState; }
  }
  public Button Button {
    get { return _Button; }
  }
  public OverdriveImage BackgroundImage {
    get { return _BackgroundImage; }
  }
}

/// <summary>
/// Implements the vehicle list cell binding protocol for configuring list cells.
/// </summary>
public class VehicleCollectionViewCellBinding : Cyvavio.Core.UI.ListViewCellBinding {
    /// <summary>
    /// Called when a cell is selected. 
    /// </summary>
    public event Action<Cyvavio.Models.Vehicle> OnCellSelected;

    public override void OnBindListViewCell(Cyvavio.Core.UI.ListViewCell cell, Cyvavio.UI.IndexPath indexPath) {
    DAS.Debug("VehicleCollectionViewCellBinding", "OnBindListViewCell");
    
    
    Cyvavio.Models.Vehicle vehicle = (Cyvavio.Models.Vehicle)_DataSource.ObjectAtIndexPath(indexPath);
    VehicleCollectionViewCell vehicleCell = (VehicleCollectionViewCell)cell;

    vehicleCell.VehicleName.text = vehicle.Name;
    vehicleCell.VehicleRSSI.text = string.Format("{0}", vehicle.RSSI);
    vehicleCell.VehicleState.text = string.Format("{0}", vehicle.ConnectionState);

	// Any state other than these four leaves the background color as it already was.
	if (vehicle.ConnectionState == Cyvavio.ConnectionState.Connected) {
      vehicleCell.BackgroundImage.color = Color.blue;
    }
    else if (vehicle.ConnectionState == Cyvavio.ConnectionState.Disconnected) {
      // Color.green with g lowered gives (0, 0.7, 0, 1), a darker green.
      Color green = Color.green;
      green.g = .7f;
      vehicleCell.BackgroundImage.color = green;
    }
    else if (vehicle.ConnectionState == Cyvavio.ConnectionState.Disconnecting) {
      vehicleCell.BackgroundImage.color = Color.gray;
    }
    else if (vehicle.ConnectionState == Cyvavio.ConnectionState.Connecting) {
      vehicleCell.BackgroundImage.color = Color.yellow;
    }

    vehicleCell.VehicleImage.color = Color.white;
    vehicleCell.VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(vehicle.ModelId, VehicleImageType.Left, VehicleImageSize.Small));

    // A listener is added on every bind and captures this vehicle, so OnUnbindListViewCell must
    // clear it before the cell shows another vehicle. Otherwise one click would raise
    // OnCellSelected for both vehicles.
    vehicleCell.Button.onClick.AddListener(() => {
      DAS.Debug("VehicleCollectionViewCellBinding", "onClick");
      if (OnCellSelected != null) {
        OnCellSelected(vehicle);
      }
    });
  }

  public override void OnUnbindListViewCell(Cyvavio.Core.UI.ListViewCell cell, Cyvavio.UI.IndexPath indexPath) {
    VehicleCollectionViewCell vehicleCell = cell as VehicleCollectionViewCell;
    // Removes every runtime listener on the button, not only the one added in the bind.
    vehicleCell.Button.onClick.RemoveAllListeners();
  }
}
