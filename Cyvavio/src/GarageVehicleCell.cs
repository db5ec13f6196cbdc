/*
 * Fills one garage grid cell for a vehicle type with its display name and, when the resource
 * exists in the cache, its small left-facing image. VehicleTypeId is public so a click handler can
 * read which type the cell shows.
 */
using Cyvavio.Models;
using UnityEngine;
using UnityEngine.UI;

public class GarageVehicleCell : Cyvavio.MainThreadBehaviour
{
  [SerializeField]
  private Text VehicleNameText;
  [SerializeField]
  private Text WeaponUpgradeText;
  [SerializeField]
  private Text ItemUpgradeText;
  [SerializeField]
  private OverdriveImage VehicleImage;

  public byte VehicleTypeId;
  public Button VehicleCellButton;

  public void Setup(byte vehicleTypeId)
  {
    var name = Vehicle.GetVehicleDisplayName(vehicleTypeId);

    VehicleTypeId = vehicleTypeId;
    var key = Cyvavio.Bridge.MetaGameServices.GetVehicleImageResourceKey(VehicleTypeId,
                                                                      Cyvavio.Bridge.VehicleImageType.Left,
                                                                      Cyvavio.Bridge.VehicleImageSize.Small);

    if (!ResourceCache.sInstance.DoesResourceObjectExist(key))
    {
      DAS.Warn("GarageVehicleCell.Setup", "Unable to load sprite: " + key);

      // Clearing the colour hides the image, while the name text still shows.
      VehicleImage.color = Color.clear;
    }
    else
    {
      VehicleImage.SetSpriteFromKey(key);
    }

    VehicleNameText.text = name;
  }
}
