/*
 * Enums for slot connection state, vehicle type flags and slot player kinds. VehicleType is a
 * [Flags] set, so Drive | Car gives 5 and None = 0 means no bits are set.
 */
using Cyvavio.DriveEngine.GameService;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.PlayerService;

using ConnectionFlags = Cyvavio.DriveEngine.ExternalInterface.PlayerService.ConnectionFlags;

namespace Cyvavio.MatchService
{
	public enum ConnectionState
	{
		Available = 0,
		Unavailable,
		Connecting,
		Connected,
		Disconnected,
	}

	[System.Flags]
	public enum VehicleType
	{
		None = 0,
		Drive = 1 << 0,
		OverDrive = 1 << 1,

		Car = 1 << 2,
		Truck = 1 << 3
	}

	public enum SlotPlayerType
	{
		Human,
		Commander,
		TruckCommander,
		Drone
	}
}
