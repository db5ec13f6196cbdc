/*
 * Vehicle reactions: InvalidEvent is 0, Select is 1, Deselect is 2 and End is 3.
 */
namespace Cyvavio.DriveEngine.EmotionService
{
    public enum VehicleEmotionEvent : byte
    {
        InvalidEvent,
        Select,
        Deselect,
        End
    }
}
