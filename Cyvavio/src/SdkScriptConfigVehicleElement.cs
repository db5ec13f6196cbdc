/*
 * Builds one checkbox row per known vehicle and turns the checked rows into a byte array of
 * vehicle ids for one vehicle-list property of a script config. SetUp must run first: it records
 * the two reflected properties, picks Controlled or Involved from the property's type, and fills
 * the id-to-row dictionary that Awake creates. Every toggle change calls UpdateValue, which
 * rebuilds _VehicleList from the toggles. That list is then loaded from an active script element,
 * copied back to one, or written into a fresh SdkScriptConfig by reflection.
 */
using UnityEngine;
using System.Collections.Generic;

public class SdkScriptConfigVehicleElement : MonoBehaviour {
  [SerializeField] private GameObject _VehicleSelectionElementPrefab;

  /// <summary>
  /// Keyed by vehicle id, so a stored id list can be mapped back to the row whose toggle shows it.
  /// </summary>
  private Dictionary<byte, SdkVehicleSelectionElement> _SelectionElements;

  private BaseStation.WorldVehicleData[] _VehicleData;

  private EVehicleInvolvement _InvolvementType;

  private System.Reflection.PropertyInfo _ScriptConfigType;
  public System.Reflection.PropertyInfo _PropertyInfo;

  /// <summary>
  /// Stays null until a toggle changes or SetValueFromActiveElement loads a list; otherwise it
  /// holds the ids of the checked rows.
  /// </summary>
  private byte[] _VehicleList;

  public const bool WORLD_POSITION_STAYS = true;

  public const bool MAINTAIN_LOCAL_SCALE = false;

  private void Awake() {
    _SelectionElements = new Dictionary<byte, SdkVehicleSelectionElement>();
  }

  public bool SetUp(System.Reflection.PropertyInfo i_scriptPropertyInfo, System.Reflection.PropertyInfo i_type, BaseStation.WorldVehicleData[] i_vehicleData) {
    _ScriptConfigType = i_scriptPropertyInfo;

    _PropertyInfo = i_type;

    // Only these two property types are accepted; any other type returns false after both
    // reflected properties are already stored, and no rows are built.
    if (i_type.PropertyType == typeof(BaseStation.SdkControlledVehicles)) {
      _InvolvementType = EVehicleInvolvement.Controlled;
    } else if (i_type.PropertyType == typeof(BaseStation.SdkInvolvedVehicles)) {
      _InvolvementType = EVehicleInvolvement.Involved;
    } else {
      return false;
    }


    foreach (BaseStation.WorldVehicleData vehicleData in i_vehicleData) {
      GameObject vehicleSelectGO = Instantiate(_VehicleSelectionElementPrefab);
      // Passing false as worldPositionStays keeps the prefab's local position, rotation and scale
      // under this element's transform.
      vehicleSelectGO.transform.SetParent(transform, SdkScriptConfigVehicleElement.MAINTAIN_LOCAL_SCALE);
      SdkVehicleSelectionElement selectionElement = vehicleSelectGO.GetComponent<SdkVehicleSelectionElement>();
      selectionElement.IdString = vehicleData.vehicleId.ToString();
      selectionElement.TypeString = vehicleData.vehicleTypeName;
      // Every toggle change, whether from the user or from setting IsSelected in code, rebuilds
      // _VehicleList.
      selectionElement.SelectionToggle.onValueChanged.AddListener((bool isOn) => { UpdateValue(); } );
      // Dictionary.Add throws ArgumentException if two vehicles share an id; i_vehicleData must
      // also be non-null for the foreach.
      _SelectionElements.Add(vehicleData.vehicleId, selectionElement);
    }

    return true;
  }

  public bool SetValueFromActiveElement(SdkActiveScriptElement i_activeElement) {
    switch (_InvolvementType) {
      case EVehicleInvolvement.Controlled:
        _VehicleList = i_activeElement.ControlledVehicles;
        break;
      case EVehicleInvolvement.Involved:
        _VehicleList = i_activeElement.InvolvedVehicles;
        break;
      default:
        return false;
    }

    // Each stored id must belong to a vehicle that was passed to SetUp, because the indexer throws
    // KeyNotFoundException for an unknown id. Checking a row fires the listener, so _VehicleList
    // ends up rebuilt from the toggles.
    if (_VehicleList != null) {
      foreach (var vehicle in _VehicleList) {
        _SelectionElements[vehicle].IsSelected = true;
      }
    }

    return true;
  }

  public bool SetActiveElementFromValue(SdkActiveScriptElement o_activeElement) {
    switch (_InvolvementType) {
      case EVehicleInvolvement.Controlled:
        o_activeElement.ControlledVehicles = _VehicleList;
        break;
      case EVehicleInvolvement.Involved:
        o_activeElement.InvolvedVehicles = _VehicleList;
        break;
      default:
        return false;
    }
    return true;
  }

  public bool SetConfigFromValue(BaseStation.SdkScriptConfig o_config) {

    // GetValue may return a boxed copy if the script config is a value type. The changed value
    // only reaches o_config through the SetValue call after the switch.
    var scriptConfig = _ScriptConfigType.GetValue(o_config, null);
    switch (_InvolvementType) {
      case EVehicleInvolvement.Controlled:
        BaseStation.SdkControlledVehicles controlled = new BaseStation.SdkControlledVehicles(_VehicleList);
        _PropertyInfo.SetValue(scriptConfig, controlled, null);
        break;
      case EVehicleInvolvement.Involved:
        BaseStation.SdkInvolvedVehicles involved = new BaseStation.SdkInvolvedVehicles(_VehicleList);
        _PropertyInfo.SetValue(scriptConfig, involved, null);
        break;
    }

    _ScriptConfigType.SetValue(o_config, scriptConfig, null);
    return true;
  }

  /// <summary>
  /// Entries follow dictionary enumeration order; when no toggle is checked the result is an empty
  /// array, not null.
  /// </summary>
  public void UpdateValue() {
    List<byte> vehicleData = new List<byte>();
    foreach (KeyValuePair<byte, SdkVehicleSelectionElement> selectionElement in _SelectionElements) {
      if (selectionElement.Value.IsSelected) {
        vehicleData.Add(selectionElement.Key);
      }
    }

    _VehicleList = vehicleData.ToArray();
  }

}
