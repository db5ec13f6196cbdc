/*
 * Commander emotion events count up from InvalidEvent at 0; End, the last member, is 11, one past
 * PreGameTaunt.
 */
namespace Cyvavio.DriveEngine.EmotionService
{
    public enum CommanderEmotionEvent : byte
    {
        InvalidEvent,
        VehicleAcknowledge,
        Deselected,
        Disabled,
        FiringWeapon,
        GenericHappy,
        GenericUpset,
        Highlighted,
        TakingFire,
        Taunt,
        PreGameTaunt,
        End
    }
}
