/*
 * Situation kinds are numbered 0 to 3, with InvalidType at 0.
 */
namespace Cyvavio.DriveEngine.EmotionService
{
    public enum EmotionSituationType : byte
    {
        InvalidType,
        AudioSwitchState,
        Caster,
        OnPreviousSpecificMinigame
    }
}
