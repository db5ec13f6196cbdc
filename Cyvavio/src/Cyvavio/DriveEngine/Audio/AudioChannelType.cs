namespace Cyvavio.DriveEngine.Audio
{
	/// <summary>
	/// Audio channel type.
	/// </summary>
    public enum AudioChannelType : byte
	{
        /// <summary>
        /// Music is zero, so an unset channel means music, not Master. Master is last.
        /// </summary>
        Music,
        Effects,
        VoiceOver,
        VehicleThrottle,
        Master
    }
}
