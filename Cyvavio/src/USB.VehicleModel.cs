// The car model ids that sb_FTUE_CarsOnChargerViewController compares Vehicle.ModelId with; the
// same values as OnboardingPromptCharge_VC_OD's GroundshockModelId (8) and SkullModelId (9).
namespace USB
{
  public enum VehicleModel : byte
  {
    Groundshock = 8,
    Skull = 9,
  }
}
