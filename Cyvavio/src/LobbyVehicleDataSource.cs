using System.Collections.Generic;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine;
using Cyvavio.Models;
using Cyvavio.UI;

/// <summary>
/// Vehicle select list: one row per vehicle the lobby's vehicle pool shows (VisibleVehicles,
/// placeholders included), rebuilt by UpdateVehicleList. With AutoUpdateVehicles set, a change of
/// the pool's contents rebuilds it too; vehicle select clears it and calls UpdateVehicleList itself.
/// The garage detail opened from vehicle select reads the pool through VehiclePool.
/// </summary>
public class LobbyVehicleDataSource : DataSource
{
  public bool AutoUpdateVehicles = true;

  private LobbyVehiclePool _VehiclePool;
  private List<Vehicle> _Vehicles = new List<Vehicle>();

  public LobbyVehiclePool VehiclePool
  {
    get { return _VehiclePool; }
    set
    {
      if (_VehiclePool == value)
      {
        return;
      }
      if (_VehiclePool != null)
      {
        _VehiclePool.ContentsChangedEvent -= HandleVehiclePoolContentsChanged;
      }
      _VehiclePool = value;
      if (_VehiclePool != null)
      {
        _VehiclePool.ContentsChangedEvent += HandleVehiclePoolContentsChanged;
      }
    }
  }

  public override uint NumberOfItems(uint section)
  {
    return (uint)_Vehicles.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    return _Vehicles[(int)indexPath.Item];
  }

  public void UpdateVehicleList()
  {
    _Vehicles = (_VehiclePool != null) ? _VehiclePool.VisibleVehicles() : new List<Vehicle>();
    DataDidUpdate();
  }

  /// <summary>
  /// False when the vehicle is not in the list as last built.
  /// </summary>
  public bool TryGetIndexPathForVehicleId(ulong vehicleId, out IndexPath indexPath)
  {
    int index = _Vehicles.FindIndex(v => v.UuId == vehicleId);
    indexPath = new IndexPath(0, (uint)(index < 0 ? 0 : index));
    return index >= 0;
  }

  private void HandleVehiclePoolContentsChanged(Cyvavio.UpdateType changeType, Vehicle vehicle)
  {
    if (AutoUpdateVehicles)
    {
      UpdateVehicleList();
    }
  }

  protected override void OnDestroy()
  {
    VehiclePool = null;
    base.OnDestroy();
  }
}
