namespace Cyvavio.AudioMetaData.GameEvent
{
	/// <summary>
	/// Vehicle GameEvent
	/// </summary>
	[System.Flags]
	public enum Vehicle : uint
	{
		/// <summary>
		/// Id: 2771252268
		/// </summary>
		Gear_Shift_Down = 2771252268U,
		/// <summary>
		/// Id: 2270118823
		/// </summary>
		Gear_Shift_Up = 2270118823U,
		/// <summary>
		/// Id: 0
		/// </summary>
		Invalid = 0U,
		/// <summary>
		/// Id: 494126334
		/// </summary>
		Main_Throttle_Loop = 494126334U,
		/// <summary>
		/// Id: 3500930333
		/// </summary>
		Main_Throttle_Loop_Stop = 3500930333U,
		/// <summary>
		/// Id: 1312281418
		/// </summary>
		Main_Throttle_Volume_Duck = 1312281418U,
		/// <summary>
		/// Id: 1720262718
		/// </summary>
		Main_Throttle_Volume_Reset = 1720262718U,
	}
}
