namespace Cyvavio.DriveEngine
{
	/// <summary>
	/// State of the vehicle wrt vehicle and platform.
	/// </summary>
	public enum VehicleConnectionState : byte
	{
		/// <summary>
		/// The connection state is unavailable.
		/// 
		/// There is probably a notification for the user.
		/// </summary>
		Unavailable = 0,

		/// <summary>
		/// The vehicle is not connected to the device.
		/// </summary>
		Disconnected = 1,

		/// <summary>
		/// A connection to the vehicle is being attempted.
		/// </summary>
		Connecting = 2,

		/// <summary>
		/// The vehicle is connected to the device.
		/// </summary>
		Connected = 3,

		/// <summary>
		/// This follows Connected. A car updating firmware is not reported as Connected, so code
		/// checking == Connected treats it as unavailable.
		/// </summary>
		UpdatingFirmware = 4,
	}
}
