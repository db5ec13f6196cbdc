/*
 * Crowd cues are numbered 0 to 3; Invalid comes last, at 4, not 0.
 */
namespace Cyvavio.DriveEngine.Audio
{
    public enum CrowdAudioEventType : byte
    {
        PreRaceStart,
        PreRaceEnd,
        PostRaceWin,
        PostRaceLose,

        Invalid
    }
}
