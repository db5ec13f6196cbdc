/*
 * Base view shared by the car and truck detail screens: a logo, the vehicle image, a level display
 * and an XP button.
 */
using Cyvavio.Models;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;

public class GarageVehicleDetailView : View {

  public OverdriveImage VehicleLogoImage;
  public OverdriveImage VehicleImage;
  public VehicleLevelView VehicleLevelView;
  public Button AddXPButton;
}
