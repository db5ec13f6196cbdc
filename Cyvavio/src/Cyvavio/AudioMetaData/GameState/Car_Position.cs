namespace Cyvavio.AudioMetaData.GameState
{
	/// <summary>
	/// Car_Position GameState
	/// </summary>
	[System.Flags]
	public enum Car_Position : uint
	{
		/// <summary>
		/// Id: 0
		/// </summary>
		Invalid = 0U,
		/// <summary>
		/// Id: 1716526682
		/// </summary>
		Position_01 = 1716526682U,
		/// <summary>
		/// Id: 1716526681
		/// </summary>
		Position_02 = 1716526681U,
		/// <summary>
		/// Id: 1716526680
		/// </summary>
		Position_03 = 1716526680U,
		/// <summary>
		/// Id: 1716526687
		/// </summary>
		Position_04 = 1716526687U,
	}
}
