using System;
namespace Cyvavio.DriveEngine
{
	/// <summary>
	/// Type of player in the game
	/// </summary>
	public enum GamePlayerType : byte
	{
		/// <summary>
		/// Drone and Autopilot share the value 3. Converting 3 back to a name yields only one of
		/// them, and a switch cannot have a case for both.
		/// </summary>
		Host = 0,
		Ai = 1,
		Remote = 2,
		Drone = 3,
		Autopilot = 3,
	}
}
