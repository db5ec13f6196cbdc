// The car model ids that sb_FTUE_CarsOnChargerViewController compares Vehicle.ModelId with. No file
// of the project holds them; written from that caller, with the values of its twin
// OnboardingPromptCharge_VC_OD (GroundshockModelId 8, SkullModelId 9).
namespace USB
{
  public enum VehicleModel : byte
  {
    Groundshock = 8,
    Skull = 9,
  }
}
