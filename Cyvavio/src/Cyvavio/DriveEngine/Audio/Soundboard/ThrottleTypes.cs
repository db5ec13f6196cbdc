/*
 * ThrottleAction lists throttle sound cues, numbered 0 to 7; ThrottleMode gives the throttle's
 * running state, with Off at 0.
 */
namespace Cyvavio.DriveEngine.Audio.Soundboard
{
  public enum ThrottleAction : byte
  {
    StartingLine,
    SingleCurve,
    EnterMultiCurve,
    ExitMultiCurve,
    Jump,
    LaneChange,
    Weapon_Start,
    Weapon_Stop,
  }

  public enum ThrottleMode : byte
  {
    Off,
    Revving,
    Driving,
    Paused
  }
}
