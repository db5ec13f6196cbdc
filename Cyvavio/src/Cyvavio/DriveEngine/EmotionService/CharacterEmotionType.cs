/*
 * Lists speaker kinds for emotion events; InvalidType is 0, the default.
 */
namespace Cyvavio.DriveEngine.EmotionService
{
    public enum CharacterEmotionType : byte
    {
        InvalidType,
        Commander,
        Vehicle,
        PublicAddress,
        Caster,
    }
}
