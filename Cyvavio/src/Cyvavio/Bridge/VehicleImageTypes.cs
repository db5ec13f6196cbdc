namespace Cyvavio.Bridge
{
	/// <summary>
	/// Size of a vehicle image.
	/// </summary>
	internal enum VehicleImageSize : int
	{
		/// <summary>
		/// Large is zero, so a default-initialised size asks for the large image.
		/// </summary>
		Large = 0,
		Small = 1,
		Tiny = 2,
	}

	/// <summary>
	/// Facing side of a vehicle image.
	/// </summary>
	internal enum VehicleImageType : int
	{
		/// <summary>
		/// Left is zero and is the default facing.
		/// </summary>
		Left = 0,
		Right = 1,
	}
}
