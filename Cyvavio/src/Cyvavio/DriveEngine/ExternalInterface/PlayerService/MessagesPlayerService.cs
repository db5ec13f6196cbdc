using System;

using Cyvavio.DriveEngine.GameService;

namespace Cyvavio.DriveEngine.ExternalInterface.PlayerService
{
	/// <summary>
	/// NoConnection is the empty set, so test it by equality; HasFlag with 0 is always true.
	/// </summary>
	[Flags]
	public enum ConnectionFlags : byte
	{
		NoConnection = 0,	/* Vehicle must have arrows disabled when on charger (checks for off charger) */
		VirtualWifi  = (1 << 0),	/* V - Wifi connection - does disable arrows */
		VirtualNet   = (1 << 1),	/* V - Net connection - houston only - does not disable arrows */
		Wifi    = (1 << 2),	/* N - TCP Socket Based Wifi - does not disable arrows */
		BLE     = (1 << 3),	/* N - BLE Connection - does disable arrows */
		/// <summary>
		/// Combines bits 4 and 8, so its value is 12.
		/// </summary>
		Wifi_and_BLE = (Wifi | BLE),
	}

	public enum PlayerConnectionState : byte
	{
		Available = 0,
		Unavailable,
		Connecting,
		Connected,
		Disconnected,
	}
}
