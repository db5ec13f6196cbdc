/*
 * Fills a vehicle dropdown with vehicle type names, so that each option's index is that vehicle's
 * id. On enable it subscribes to base-station messages and, until a vehicle list has arrived,
 * sends a vehicle parameter request. A worldVehicleParams reply replaces all the options. Other
 * panels read the selection through GetSelectedVehicleId and the Dropdown property.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Cyvavio;
using BaseStation;

////Attach as a component of the dropdown object.
//Don't forget to cache this component, it is expensive.
[RequireComponent(typeof(Dropdown))]
public class SdkVehicleSelectionDropdown : MonoBehaviour {
  private Dropdown _VehicleDropDown;
  private bool _IsInitialized = false;

  private WorldVehicleData[] _VehicleData;

  public Dropdown Dropdown
  {
    get
    {
      // Caches the component on first access, so callers can use Dropdown before OnEnable has run.
      if (_VehicleDropDown == null)
      {
        _VehicleDropDown = GetComponent<Dropdown>();
      }
      return _VehicleDropDown;
    }
  }

  protected virtual void OnEnable() {
    RegisterEventCallbacks();
    // _IsInitialized is set only when a vehicle list arrives, so every enable before that sends
    // the request again.
    if (!_IsInitialized)
    {
        InitializeDropDown();
    }
  }

  protected virtual void OnDisable() {
    UnRegisterEventCallbacks();
  }

  private void RegisterEventCallbacks() {
    ApplicationServices.GameService.OnBsMessageReceived += ReceiveBsMessageEvent;
  }

  private void UnRegisterEventCallbacks() {
    ApplicationServices.GameService.OnBsMessageReceived -= ReceiveBsMessageEvent;
  }

  private void ReceiveBsMessageEvent(BaseStation.BsMessageContents msgContents) {
    if(msgContents.GetTag() == BsMessageContents.Tag.worldMessage)
    {
      WorldMessage worldMessage = msgContents.worldMessage;
      WorldMessageContents.Tag messageTag = worldMessage.messageContents.GetTag();
      // Only vehicle parameter messages change the options.
      if(messageTag != WorldMessageContents.Tag.worldVehicleParams)
        return;

      _VehicleData = worldMessage.messageContents.worldVehicleParams.worldVehicleData;
      _VehicleDropDown.ClearOptions();

      // Names are placed by vehicle id, not by arrival order, so ids 1 then 0 give options [type
      // of 0, type of 1]. For every entry to be filled and in range, the ids must run from 0 to
      // the vehicle count minus 1.
      string[] vehicleTypes = new string[_VehicleData.Length];
      foreach(var vType in _VehicleData)
      {
        vehicleTypes[vType.vehicleId] = vType.vehicleTypeName;
      }

      _VehicleDropDown.AddOptions(new List<string>(vehicleTypes));
      _IsInitialized = true;
     }
  }

  private void InitializeDropDown()
  {
    _VehicleDropDown = GetComponent<Dropdown>();
    RequestVehicleList();
  }

  private void RequestVehicleList() {
    WorldDataRequest worldDataRequest = new WorldDataRequest();
    worldDataRequest.requestType = EWorldDataRequestType.VehicleParameterRequest;

    WorldMessage worldMessage = new WorldMessage ();
    worldMessage.messageContents.dataRequest = worldDataRequest;

    BsMessageContents baseStationMessage = new BsMessageContents();
    baseStationMessage.worldMessage = worldMessage;

    ApplicationServices.GameService.SendBsMessage(baseStationMessage);
  }

  public uint GetSelectedVehicleId() {
    // Returns the option index as the vehicle id, which matches how the options were filled.
    return (uint)_VehicleDropDown.value;
  }

}
