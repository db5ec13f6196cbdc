/*
 * Snapshot values count up from Baseline at 0, so Invalid comes last at 10 and equals the number
 * of real snapshots.
 */
namespace Cyvavio.DriveEngine.Audio
{
	/// <summary>
	/// Mixer snapshot type.
	/// </summary>
    public enum MixerSnapshotType : byte
    {
        Baseline,
        Focus_Crowd,
        Focus_Music,
        Focus_Throttle,
        InGame_Cinematic,
        Pause,
        RageMode,
        Takeover,
        Turning_Point,
        Vehicle_Disabled,

        Invalid
    }
}
