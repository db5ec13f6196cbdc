/*
 * Truck detail view: three bay roots that receive item tiles made from the template prefab, texts
 * for available points, and the upgrade modal prefab.
 */
using Cyvavio.UI;
using UnityEngine;

public class GarageVehicleDetailView_Trucks : GarageVehicleDetailView
{
  public GameObject TopBayRootGameObj;
  public GameObject BottomBayRootGameObj;
  public GameObject SpecialBayRootGameObj;
  public GameObject ItemElementTemplatePrefab;

  public OverdriveImage NotificationIconImage;
  public OverdriveText PointsAvailableTitleText;
  public OverdriveText PointsAvailableText;

  public GameObject GarageVehicleUpgradeModalPrefab;

}
