namespace Cyvavio.AudioMetaData.GameState
{
	/// <summary>
	/// Gamemix GameState
	/// </summary>
	[System.Flags]
	public enum Gamemix : uint
	{
		/// <summary>
		/// Id: 156481456
		/// </summary>
		Baseline = 156481456U,
		/// <summary>
		/// Id: 145654053
		/// </summary>
		Focus_Crowd = 145654053U,
		/// <summary>
		/// Id: 2216252227
		/// </summary>
		Focus_Music = 2216252227U,
		/// <summary>
		/// Id: 3912833498
		/// </summary>
		Focus_Throttle = 3912833498U,
		/// <summary>
		/// Id: 2337039588
		/// </summary>
		Ingame_Cinematic = 2337039588U,
		/// <summary>
		/// Id: 0
		/// </summary>
		Invalid = 0U,
		/// <summary>
		/// Id: 3092587493
		/// </summary>
		Pause = 3092587493U,
		/// <summary>
		/// Id: 1064953943
		/// </summary>
		Ragemode = 1064953943U,
		/// <summary>
		/// Id: 2523921050
		/// </summary>
		Takeover = 2523921050U,
		/// <summary>
		/// Id: 1282153591
		/// </summary>
		Turning_Point = 1282153591U,
		/// <summary>
		/// Id: 2456343106
		/// </summary>
		Vehicle_Disabled = 2456343106U,
	}
}
