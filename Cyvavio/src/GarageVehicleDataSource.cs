/*
 * Supplies the garage vehicle list for one tab, filtered by the VehicleTypes kind chosen in the
 * inspector. UpdateData rebuilds the list from VehiclePool and the local profile's drive
 * statistics. It also sets the DriveCarsEnabled and AnyCarsDriven flags, which
 * GarageHome_ViewController reads to decide which tabs to show. GetNumberOfItems and
 * GetItemAtIndex serve the list view from whatever the last UpdateData produced, so the list is
 * empty until UpdateData runs.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvavio;
using UnityEngine;
using Cyvavio.Core.UI;
using Cyvavio.Models;

using ApplicationServices = Cyvavio.ApplicationServices;
using System;

public class GarageVehicleDataSource : DataSource
{
  #region Public Types

  public enum VehicleTypes
  {
    All,
    None,
    DriveCars,
    OverDriveCars,
    OverdriveTrucks,
    AllCars,
    CarsDrivenBefore
  }

  #endregion

  #region Inspector Fields

  [SerializeField]
  private VehicleTypes _VehilcleTypeToShow;

  #endregion

  #region Private Fields

  private List<Vehicle> _VehicleList = new List<Vehicle>();
  private bool _DriveCarsEnabled = false;
  private bool _AnyCarsDriven = false;
  /// <summary>
  /// True after the first completed UpdateData.
  /// </summary>
  private bool _IsUpdated = false;

  #endregion

  #region Public Properties

  public VehicleTypes VehilcleTypeToShow
  {
    get
    {
      return _VehilcleTypeToShow;
    }
    set
    {
      _VehilcleTypeToShow = value;
    }
  }

  public bool DriveCarsEnabled
  {
    get
    {
      return _DriveCarsEnabled;
    }
  }
  public bool AnyCarsDriven {
    get
    {
      return _AnyCarsDriven;
    }
  }

  public List<Vehicle> VehicleList {
    get {
      return _VehicleList;
    }
  }

  public bool IsUpdated
  {
    get { return _IsUpdated;}
  }

  #endregion

  #region Public Methods

  public override int GetNumberOfItems()
  {
    return _VehicleList.Count;
  }

  public override object GetItemAtIndex(int index)
  {
    // An index past the end returns null rather than throwing.
    if (index >= _VehicleList.Count)
    {
      return null;
    }

    return _VehicleList[index];
  }

  public void UpdateData()
  {
    Dictionary<byte, Cyvavio.DriveEngine.ExternalInterface.VehicleDataUpdated> vehicleDataDict = ApplicationServices.ProfileService.GetLocalProfile().VehicleDataDict;

    _VehicleList.Clear();

    // Only model ids that also have a placeholder vehicle can be listed. The drive statistics
    // default to zero when the profile has no entry for the model.
    foreach (var modelId in VehiclePool.ModelIds)
    {
      Cyvavio.DriveEngine.ExternalInterface.VehicleDataUpdated vehicleData = null;
      bool isValid = false;
      Vehicle vehicle;
      ulong distanceDriven = 0;
      ulong driveTimes = 0;
      if (vehicleDataDict.TryGetValue(modelId, out vehicleData)) {
        distanceDriven = vehicleData.distanceDriven;
        driveTimes = vehicleData.timesSelected;
      }

      if (VehiclePool.PlaceholderVehicles.TryGetValue(modelId, out vehicle)) {
        switch (_VehilcleTypeToShow) {
        case VehicleTypes.All:
          isValid = true;
          break;
        case VehicleTypes.DriveCars:
          isValid = !Vehicle.IsOverDriveModelId(modelId) && !(vehicle.VehicleClass == MG.VehicleClass.Truck);
          break;
        case VehicleTypes.OverDriveCars:
          isValid = Vehicle.IsOverDriveModelId(modelId) && !(vehicle.VehicleClass == MG.VehicleClass.Truck);
          // foxtrot
          if (modelId == VehiclePool.MODEL_ID_DYNAMO || modelId == VehiclePool.MODEL_ID_MAMMOTH) {
            // These two models stay hidden unless the Foxtrot feature is enabled, even when they
            // pass the overdrive car check.
            if (!ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Foxtrot)) {
              isValid = false;
            }
          }
          // nuke ghost
          if (modelId == VehiclePool.MODEL_ID_NUKE_PHANTOM && !ApplicationServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Nuke_Ghost)) {
            isValid = false;
          }
          break;
        case VehicleTypes.OverdriveTrucks:
          isValid = Vehicle.IsOverDriveModelId(modelId) && (vehicle.VehicleClass == MG.VehicleClass.Truck);
          if (modelId == VehiclePool.MODEL_ID_X52ICE) {
            // This truck replaces the general check entirely: it is listed only once the profile
            // shows it selected at least once.
            isValid = driveTimes != 0;
          }
          break;
        case VehicleTypes.AllCars:
          isValid = (vehicle.VehicleClass == MG.VehicleClass.Car);
          break;
        case VehicleTypes.CarsDrivenBefore:
          List<byte> basekitVehicles = BaseKitService.BasekitVehicles;

          // A car qualifies if it has been driven any distance or belongs to the base kit.
          isValid = distanceDriven > 0 || basekitVehicles.Contains(modelId);

          break;
        }

        if (isValid) {
          // Driven-before vehicles are inserted in descending order of distance. With listed
          // distances 500 and 200, a vehicle with 300 goes to index 1. Ties go after existing
          // entries because the comparison is strict.
          if (_VehilcleTypeToShow == VehicleTypes.CarsDrivenBefore) {
            bool inserted = false;
            for (int i = 0; i < _VehicleList.Count; ++i) {
              inserted = false;
              ulong distance = 0;
              if (vehicleDataDict.TryGetValue(_VehicleList[i].ModelId, out vehicleData)) {
                distance = vehicleData.distanceDriven;
              }
              if (distanceDriven > distance) {
                _VehicleList.Insert(i, vehicle);
                inserted = true;
                break;
              }
            }

            if (!inserted) {
              _VehicleList.Add(vehicle);
            }
          } else {
            _VehicleList.Add(vehicle);
          }
        }
      }

      // These checks look at the whole inventory, not at modelId. Any item or upgrade usable by a
      // drive-type vehicle enables the drive cars tab.
      var anyDriveItems = ApplicationServices.ProfileService.GetLocalProfile().ItemInventoryCountDict.Keys.Any(itemId => {
        GameItem item = GameItem.GetItem(itemId);
        return  item.EligibleVehicles.Intersect(Cyvavio.MatchService.Vehicle.DriveTypeIds).ToList().Count > 0;
      });

      var anyDriveUpgrades = ApplicationServices.ProfileService.GetLocalProfile().UpgradeInventoryCountDict.Keys.Any(itemId => {
        GameUpgradeGen2 item = GameUpgradeGen2.GetUpgrade(itemId);
        return item.EligibleVehicles.Intersect(Cyvavio.MatchService.Vehicle.DriveTypeIds).ToList().Count > 0;
      });

      if ( ( (!Vehicle.IsOverDriveModelId(modelId) && distanceDriven > 0) 
          || anyDriveItems || anyDriveUpgrades) ) // if its a car and you've driven it its valid
      {
        // The flags are only ever set to true in this method, so once set they stay true for this
        // instance across later UpdateData calls.
        _DriveCarsEnabled = true;
      }
      if (distanceDriven > 0) {
        _AnyCarsDriven = true;
      }
    }

    // The final sort with ModelVehicleSorter decides the order the list view shows, and it runs
    // after the distance-ordered inserts.
    _VehicleList.Sort(new BaseKitService.ModelVehicleSorter());

    _IsUpdated = true;
  }

  #endregion

}
