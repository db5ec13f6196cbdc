namespace Cyvavio.AudioMetaData.GameState
{
	/// <summary>
	/// Game_Version GameState
	/// </summary>
	[System.Flags]
	public enum Game_Version : uint
	{
		/// <summary>
		/// Id: 2412658343
		/// </summary>
		Foxtrot = 2412658343U,
		/// <summary>
		/// Id: 0
		/// </summary>
		Invalid = 0U,
		/// <summary>
		/// Id: 2988571309
		/// </summary>
		Overdrive = 2988571309U,
	}
}
