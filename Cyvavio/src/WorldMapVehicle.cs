using UnityEngine;
using BaseStation;

/// <summary>
/// One vehicle drawn on the world map (on the WorldMap's vehicle prefab). WorldMap makes one per
/// WorldVehicleData the engine lists, keyed by its mfgId, hands it its data once and then each pose
/// of the pose batches; WorldMap itself moves and turns the object from the pose.
/// </summary>
public class WorldMapVehicle : MonoBehaviour {

  public WorldVehicleData VehicleData { get; private set; }
  public WorldVehiclePose Pose { get; private set; }

  public void SetVehicleData(WorldVehicleData vehicleData) {
    VehicleData = vehicleData;
    gameObject.name = vehicleData.vehicleTypeName;
  }

  public void UpdatePose(WorldVehiclePose pose) {
    Pose = pose;
  }
}
