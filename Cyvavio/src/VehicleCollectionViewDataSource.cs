using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Models;

/// <summary>
/// The connection tool's list data: the vehicles the vehicle services discover while the list is
/// shown (the built-in vehicles and the saved ones the filter lets through), one row each, in
/// discovery order. VehicleCollectionViewCellBinding binds a row to its Vehicle.
/// </summary>
public class VehicleCollectionViewDataSource : DataSource {
  private VehiclePool _VehiclePool;

  private List<Cyvavio.Models.Vehicle> _Vehicles = new List<Cyvavio.Models.Vehicle>();
  public List<Cyvavio.Models.Vehicle> Vehicles { get { return _Vehicles; } }

  protected override void Awake() {
    // The pool exists before the base Awake loads the data.
    _VehiclePool = VehiclePool.CreateVehiclePool();
    base.Awake();
  }

  protected override void OnEnable() {
    base.OnEnable();
    _VehiclePool.ContentsChangedEvent += HandlePoolContentsChanged;
    _VehiclePool.StartDiscoveringVehicles();
  }

  protected override void OnDisable() {
    base.OnDisable();
    _VehiclePool.StopDiscoveringVehicles();
    _VehiclePool.ContentsChangedEvent -= HandlePoolContentsChanged;
  }

  private void HandlePoolContentsChanged(Cyvavio.UpdateType changeType, Cyvavio.Models.Vehicle vehicle) {
    _Vehicles = _VehiclePool.VehicleList();
    DataDidUpdate();
  }

  public override uint NumberOfItems(uint section) {
    return (uint)_Vehicles.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath) {
    return _Vehicles[(int)indexPath.Item];
  }
}
