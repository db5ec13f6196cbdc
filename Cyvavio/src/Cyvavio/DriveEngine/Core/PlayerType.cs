namespace Cyvavio.DriveEngine.Core
{
	/// <summary>
	/// Who controls a player.
	/// </summary>
	public enum PlayerType : byte
	{
		/// <summary>
		/// RC is zero, so an unset player type is read as human-controlled.
		/// </summary>
		RC = 0,
		AI = 1,
		Drone = 2,
	}
}
