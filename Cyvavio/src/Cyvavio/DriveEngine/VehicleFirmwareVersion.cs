using System;
namespace Cyvavio.DriveEngine
{
	/// <summary>
	/// Vehicle firmware version.
	/// </summary>
	[Flags]
	public enum VehicleFirmwareVersion : ushort
	{
		/// <summary>
		/// Invalid vehicle firmware version.
		/// </summary>
		Invalid = 0x101,

		/// <summary>
		/// Bootloader mode.
		/// </summary>
		Bootloader = 0x0001,

		/// <summary>
		/// Incompatible or otherwise bad build.
		/// </summary>
		BadBuild = 0x1111,

		/// <summary>
		/// Min drive.
		/// </summary>
		Minimum = 0x2001,

        /// <summary>
        /// Developer 
        /// </summary>
        Developer = 0x0D3B,
        
        /// <summary>
        /// JTAG
        /// </summary>
        JTAG = 0x0D3F,

        /// <summary>
        /// First factory drive version
        /// </summary>
        FactoryMinDrive = 0x2031,

        /// <summary>
        /// Last factory drive version
        /// </summary>
        FactoryMaxDrive = 0x2032,

        /// <summary>
        /// Drive 2.0.x
        /// </summary>
        Drive20x = 0x2062,

		/// <summary>
		/// Min overdrive.
		/// </summary>
		FactoryMinOverdrive = 0x2522,

        
        /// <summary>
        /// Min overdrive 1.0.0 for big bang
        /// </summary>
        FactoryBigBang = 0x2524,
        
        /// <summary>
        /// Min overdrive for trucks
        /// </summary>
        FactoryTrucks = 0x2527,
        
		/// <summary>
		/// Desired overdrive.
		/// </summary>
		OverDrive100 = 0x2667
	}
}
