/*
 * Gives the outcome of a play request; FailedToPlay is 0, the default.
 */
namespace Cyvavio.DriveEngine.EmotionService
{
    public enum CallbackStatusType : byte
    {
        FailedToPlay,
        InterruptedPlay,
        SuccessfulPlay
    }
}
