/*
 * Shows every model id from VehiclePool.ModelIds as a grid cell and opens a detail view for the
 * clicked cell, stretched over this view. Vehicle discovery runs only while the view is enabled,
 * on a pool created in Awake. The back button and the Escape key both load the OverDevHome scene.
 * UnlockLocalProfileItems is static and separate: it gives the local profile one of every game
 * item and upgrade it holds none of.
 */
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Models;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Item = Cyvavio.DriveEngine.ExternalInterface.Item;

public class GarageView : Cyvavio.MainThreadBehaviour
{
  [SerializeField]
  private GameObject VehicleCellObject;
  [SerializeField]
  private GameObject GridContainer;
  [SerializeField]
  private Button BackButton;
  [SerializeField]
  private GameObject VehicleDetailViewObject;

  private GameObject GarageDetailViewObject;
  private VehiclePool _VehiclePool;

  private List<Cyvavio.Models.Vehicle> Vehicles;

  protected override void Awake()
  {
    base.Awake();
    // Awake runs before OnEnable, so the pool exists by the time OnEnable starts discovery.
    _VehiclePool = VehiclePool.CreateVehiclePool();
  }

  private void OnEnable()
  {
    _VehiclePool.StartDiscoveringVehicles();
  }

  private void OnDisable()
  {
    _VehiclePool.StopDiscoveringVehicles();
  }

  // Use this for initialization
  private void Start()
  {
    foreach (var model in VehiclePool.ModelIds)
    {
      var cell = Instantiate(VehicleCellObject);
      cell.transform.SetParent(GridContainer.transform);
      cell.transform.localScale = GridContainer.transform.localScale;

      var garageVehicleCell = cell.GetComponent<GarageVehicleCell>();
      garageVehicleCell.Setup(model);
      // The lambda ignores which cell was clicked; VehicleCellClicked reads that from the event
      // system's current selection.
      garageVehicleCell.VehicleCellButton.onClick.AddListener(() => VehicleCellClicked());
    }

    BackButton.onClick.AddListener(() => BackButtonPressed());
  }

  protected override void Update()
  {
    base.Update();

    if (Input.GetKeyDown(KeyCode.Escape))
    {
      BackButtonPressed();
    }
  }

  void BackButtonPressed()
  {
    SceneManager.LoadSceneAsync("OverDevHome");
  }

  void VehicleCellClicked()
  {
    var cell = EventSystem.current.currentSelectedGameObject;
    // The selected object must be the cell root that carries GarageVehicleCell, or GetComponent
    // finds nothing here.
    var garageVehicleCell = cell.GetComponent<GarageVehicleCell>();

    var cellObj = Instantiate(VehicleDetailViewObject);
    cellObj.transform.SetParent(gameObject.transform);
    var rect = cellObj.transform as RectTransform;
    // Anchors spanning 0 to 1 with zero offsets make the detail view fill this view exactly. The
    // scale is reset because SetParent kept the world scale.
    rect.anchorMin = Vector2.zero;
    rect.anchorMax = new Vector2(1, 1);
    rect.offsetMin = Vector2.zero;
    rect.offsetMax = Vector2.zero;
    rect.localScale = new Vector3(1, 1, 1);

    var detail = cellObj.GetComponent<ProtoGarageVehicleDetail>();
    detail.InitDetailView(garageVehicleCell.VehicleTypeId);
  }

  public static void UnlockLocalProfileItems()
  {
    var gameItems = GameItem.GetGameItemDict();
    var gameUpgrades = GameUpgradeGen2.GetAllUpgrades();

    var profileService = Cyvavio.ApplicationServices.ProfileService;
    var localProfile = profileService.GetLocalProfile();

    var currentItems = localProfile.ItemInventoryCountDict;
    var currentUpgrades = localProfile.UpgradeInventoryCountDict;

    var itemsToAdd = new List<Cyvavio.DriveEngine.ExternalInterface.Item>();
    var upgradesToAdd = new List<Cyvavio.DriveEngine.ExternalInterface.Upgrade>();

    foreach (var gameItemKey in gameItems.Keys)
    {
      var currentItemValue = 0;
      // A key missing from the profile and a key with count zero both come out as 0 here, so both
      // get unlocked.
      currentItems.TryGetValue(gameItemKey, out currentItemValue);

      if (currentItemValue == 0)
      {
        DAS.Debug("ItemUnlockButton", "UNLOCKING item " + gameItemKey);
        itemsToAdd.Add(new Cyvavio.DriveEngine.ExternalInterface.Item(gameItemKey, 1));
      }
      else
      {
        DAS.Debug("ItemUnlockButton", "found item " + gameItemKey);
      }
    }

    foreach (var gameUpgradeKey in gameUpgrades.Keys)
    {
      var currentUpgradeValue = 0;
      // Upgrade counts are keyed by uint, so the key is cast for the lookup and again for the new
      // Upgrade.
      currentUpgrades.TryGetValue((uint)gameUpgradeKey, out currentUpgradeValue);

      if (currentUpgradeValue == 0)
      {
        DAS.Debug("ItemUnlockButton", "UNLOCKING upgrade " + gameUpgradeKey);

        upgradesToAdd.Add(new Upgrade((uint)gameUpgradeKey, 1));
      }
      else
      {
        DAS.Debug("ItemUnlockButton", "found upgrade " + gameUpgradeKey);
      }
    }

    // Each service call gets only the missing entries, each with count 1. With five game items of
    // which two are owned, three items are added and the owned counts stay as they were. An empty
    // list skips the call.
    if (itemsToAdd.Count > 0)
    {
      profileService.AddItemsToInventory(itemsToAdd);
    }

    if (upgradesToAdd.Count > 0)
    {
      profileService.AddUpgradesToInventory(upgradesToAdd);
    }
  }
}
