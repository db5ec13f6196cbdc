/*
 * Maps vehicle model ids to one of two SKU strings and orders model ids for display. The two
 * static lists hold the SKU-to-vehicle pairing, and both GetSkuForBasekitVehicle and VehicleSorter
 * read them. BasekitVehicles instead follows the running SKU. VehicleSorter ranks ids by up to
 * three keys in turn, and ModelVehicleSorter applies it to Vehicle objects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyvavio;
using Cyvavio.Models;

public class BaseKitService
{
  public static string overdriveSku = "overdrive";
  public static string foxtrotSku = "foxtrot";

  /// <summary>
  /// An id in neither list, or in both, gets overdriveSku, because the overdrive check runs first
  /// and is also the fallback.
  /// </summary>
  public static string GetSkuForBasekitVehicle(byte typeId)
  {
    if (OverdriveVehicles.Contains(typeId))
    {
      return overdriveSku; 
    }
    if (FoxtrotVehicles.Contains(typeId))
    {
      return foxtrotSku;
    }

    return overdriveSku;
  }

  public static string CurrentSku { get { return ApplicationServices.Sku; } }

  /// <summary>
  /// Builds a fresh list on each read; a SKU that matches neither string yields an empty list.
  /// </summary>
  public static List<byte> BasekitVehicles
  {
    get
    {
      List<byte> list = new List<byte>(); 

      if (CurrentSku == overdriveSku)
      {
        list.Add(VehiclePool.MODEL_ID_GROUNDSHOCK);
        list.Add(VehiclePool.MODEL_ID_SKULL);
      }
      else if (CurrentSku == foxtrotSku)
      {
        list.Add(VehiclePool.MODEL_ID_DYNAMO);
        list.Add(VehiclePool.MODEL_ID_MAMMOTH);
      }

      return list;
    }
  }

  public static List<byte> FoxtrotVehicles = new List<byte>() { VehiclePool.MODEL_ID_DYNAMO, VehiclePool.MODEL_ID_MAMMOTH };
  public static List<byte> OverdriveVehicles = new List<byte>() { VehiclePool.MODEL_ID_GROUNDSHOCK, VehiclePool.MODEL_ID_SKULL };

  public class VehicleSorter : IComparer<byte>
  {
    private VehicleFinder _Finder;
    private VehicleGeneration _Mode;
    private bool _UseAvailability;

    public VehicleSorter()
    {
      _UseAvailability = false;
    }

    public VehicleSorter(VehicleFinder finder, VehicleGeneration mode)
    {
      _Finder = finder;
      _Mode = mode;
      _UseAvailability = true;
    }

    public int Compare(byte x, byte y) 
    {
      int compareValue = 0;

      // First key: an id counts as available when the finder's entry for _Mode lists a vehicle
      // with that id in Connected or Disconnected state. CompareTo runs y against x, so available
      // ids sort first.
      if (_UseAvailability)
      {
        bool xHasConnectedVehicles = false;
        bool yHasConnectedVehicles = false;
        if (_Finder.VehiclesDict[_Mode].ContainsKey(x))
        {
          xHasConnectedVehicles = _Finder.VehiclesDict[_Mode][x].Any(v => v.ConnectionState == ConnectionState.Disconnected || v.ConnectionState == ConnectionState.Connected);
        }
        if (_Finder.VehiclesDict[_Mode].ContainsKey(y))
        {
          yHasConnectedVehicles = _Finder.VehiclesDict[_Mode][y].Any(v => v.ConnectionState == ConnectionState.Disconnected || v.ConnectionState == ConnectionState.Connected);
        }
        compareValue = yHasConnectedVehicles.CompareTo(xHasConnectedVehicles);
      }

      if (compareValue != 0)
      {
        return compareValue;
      }

      bool isFoxtrot = ApplicationServices.Sku == BaseKitService.foxtrotSku;
      bool XisFoxtrot = BaseKitService.FoxtrotVehicles.Contains(x);
      bool YisFoxtrot = BaseKitService.FoxtrotVehicles.Contains(y);
      
      // two tests at two levels
      // comare XisBasekit to YisBasekit 
      bool XisBasekit = isFoxtrot == XisFoxtrot;
      // Second key: ids in the running SKU's group come first, and under the overdrive SKU any id
      // outside FoxtrotVehicles counts. With the foxtrot SKU, x = MODEL_ID_DYNAMO and a y outside
      // both lists give false.CompareTo(true) = -1, so x sorts first. Remaining ties go to
      // ascending id.
      compareValue = (isFoxtrot == YisFoxtrot).CompareTo(XisBasekit); 
      if (compareValue != 0) {
        return compareValue;
      }

      // neither are BaseKit, default to TypeId sort
      compareValue = x.CompareTo(y);
      return compareValue;
    }
  }

  /// <summary>
  /// The parameterless VehicleSorter skips the connection-state key.
  /// </summary>
  public class ModelVehicleSorter : IComparer<Vehicle>
  {
    private readonly VehicleSorter _VehicleSorter;
    public ModelVehicleSorter()
    {
      _VehicleSorter = new VehicleSorter();
    }

    public int Compare(Vehicle x, Vehicle y)
    {
      return _VehicleSorter.Compare(x.ModelId, y.ModelId);
    }
  }
}
