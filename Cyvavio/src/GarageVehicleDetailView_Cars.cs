/*
 * Car detail view with fields the controller fills: nickname, nearby vehicle count, charge status,
 * and summaries of equipped items and upgrades, plus buttons for items, upgrades and the store.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;

public class GarageVehicleDetailView_Cars : GarageVehicleDetailView
{
  public OverdriveButton ItemsButton;
  public OverdriveButton UpgradesButton;

  public Text EquippedItemsText;
  public OverdriveImage PrimaryItemImage;

  public Text EquippedUpgradesText;
  public OverdriveImage PrimaryUpgradeImage;

  public Text NickName;

  public OverdriveImage VehicleProgBar;

  public Text NearbyVehicleCount;
  public OverdriveImage NearbyVehicleImage;
  /// <summary>
  /// The controller shows this only when more than one pooled vehicle has this model.
  /// </summary>
  public GameObject NearbyVehicleButton;

  public Text ConnectStatus;
  public OverdriveImage ConnectImage;

  public OverdriveButton StoreButton;
}
