/*
 * Lists item sound events, mostly Play and Stop pairs, numbered implicitly after Invalid at 0.
 */
namespace Cyvavio.DriveEngine.Audio.Soundboard
{
  public enum ItemEventType : byte
  {
    Invalid,

    PlayCharge,
    StopCharge,

    PlayFire,
    StopFire,

    PlayDamage,
    StopDamage,

    PlayEquipped,
    PlayNotReady,

    PlayReflectiveDamage,
    PlayBlockedDamage
  }
}
