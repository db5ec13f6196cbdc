namespace Cyvavio.AudioMetaData.GameState
{
	/// <summary>
	/// Crowdstate GameState
	/// </summary>
	[System.Flags]
	public enum Crowdstate : uint
	{
		/// <summary>
		/// Id: 0
		/// </summary>
		Invalid = 0U,
		/// <summary>
		/// Id: 187881823
		/// </summary>
		Postracelose = 187881823U,
		/// <summary>
		/// Id: 2764577126
		/// </summary>
		Postracewin = 2764577126U,
		/// <summary>
		/// Id: 3594052030
		/// </summary>
		Pregame = 3594052030U,
		/// <summary>
		/// Id: 4063207773
		/// </summary>
		Pregameend = 4063207773U,
		/// <summary>
		/// Id: 1064953943
		/// </summary>
		Ragemode = 1064953943U,
		/// <summary>
		/// Id: 3160623154
		/// </summary>
		Silent = 3160623154U,
		/// <summary>
		/// Id: 205380710
		/// </summary>
		Turningpoint = 205380710U,
	}
}
