using System;
namespace Cyvavio.DriveEngine
{
	/// <summary>
	/// Vehicle battery state.
	/// </summary>
	[Flags]
	public enum VehicleBatteryState : byte
	{
		/// <summary>
		/// No known issue with the battery.
		/// </summary>
		Normal = 0x00,

		/// <summary>
		/// The battery is low.
		/// </summary>
		Low	   = 0x01,

		/// <summary>
		/// The battery is full.
		/// </summary>
		Full   = 0x02,

		/// <summary>
		/// The battery is being charged.
		/// </summary>
		OnCharger = 0x04,
	}
}
