namespace Cyvavio.DriveEngine
{
	/// <summary>
	/// State of the vehicle wrt platform/engine/build
	/// </summary>
	public enum VehicleAssignmentState : byte
	{
		/// <summary>
		/// Vehicle is connected and can be assigned to an engine.
		/// </summary>
		Available = 0,

		/// <summary>
		/// A request was made to assign the vehicle to an engine, vehicle is not connected.
		/// </summary>
		Requesting = 1,

		/// <summary>
		/// Vehicle is assigned to an engine to run the game.
		/// </summary>
		Assigned = 2,

		/// <summary>
		/// Vehicle is not available to be assigned. There also may be a 
		/// reason it is unavailable available to be assigned.
		/// </summary>
		Unavailable = 3,
	}
}
