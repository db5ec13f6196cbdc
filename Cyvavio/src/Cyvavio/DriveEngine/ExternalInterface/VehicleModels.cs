// The truck model ids that the truck-practice screens switch on (Vehicle.ModelId):
// sb_TruckPracticeFTUEView shows the Freewheel slides for model 15 and the X52 slides for 16 and
// 17, TruckPracticeFTUE_VC the Freewheel slides for METER and the X52 slides for XVR and XL.
namespace Cyvavio.DriveEngine.ExternalInterface
{
  public enum VehicleModels : ushort
  {
    METER = 15,
    XVR = 16,
    XL = 17,
  }
}
