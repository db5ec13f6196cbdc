/// <summary>
/// Truck model ids by name, for the garage's truck badge count: the three truck type ids that
/// Cyvavio.MatchService.Vehicle.TruckTypeIds lists (15, 16, 17), in that order.
/// </summary>
public enum VehicleModelId : byte
{
  BigRig_01 = 15,
  MonsterTruck_01 = 16,
  DozerTruck_01 = 17
}
