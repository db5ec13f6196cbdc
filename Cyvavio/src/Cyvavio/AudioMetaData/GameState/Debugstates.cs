namespace Cyvavio.AudioMetaData.GameState
{
	/// <summary>
	/// Debugstates GameState
	/// </summary>
	[System.Flags]
	public enum Debugstates : uint
	{
		/// <summary>
		/// Id: 2091107748
		/// </summary>
		Debugsoundsonly = 2091107748U,
		/// <summary>
		/// Id: 0
		/// </summary>
		Invalid = 0U,
		/// <summary>
		/// Id: 1160234136
		/// </summary>
		Normal = 1160234136U,
	}
}
