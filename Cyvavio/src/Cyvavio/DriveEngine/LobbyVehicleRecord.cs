namespace Cyvavio.DriveEngine
{
	/// <summary>
	/// Lobby vehicle record.
	/// </summary>
	public struct LobbyVehicleRecord
	{
		/// <summary>
		/// The status of this vehicle.
		/// </summary>
		public ConnectionState ConnectionState;

		/// <summary>
		/// The battery state of this vehicle.
		/// </summary>
		public BatteryState BatteryState;

		/// <summary>
		/// The version of this vehicle.
		/// </summary>
		public ushort FirmwareVersion;

		/// <summary>
		/// The name of this vehicle.
		/// </summary>
		public string Name;

		/// <summary>
		/// The game player ID associated with this vehicle.
		/// </summary>
		public byte GamePlayerId;
	}
}
