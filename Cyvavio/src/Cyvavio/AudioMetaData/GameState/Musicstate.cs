namespace Cyvavio.AudioMetaData.GameState
{
	/// <summary>
	/// Musicstate GameState
	/// </summary>
	[System.Flags]
	public enum Musicstate : uint
	{
		/// <summary>
		/// Id: 311707310
		/// </summary>
		Garage = 311707310U,
		/// <summary>
		/// Id: 0
		/// </summary>
		Invalid = 0U,
		/// <summary>
		/// Id: 290285391
		/// </summary>
		Lobby = 290285391U,
		/// <summary>
		/// Id: 4141130937
		/// </summary>
		Options = 4141130937U,
		/// <summary>
		/// Id: 848655319
		/// </summary>
		Pr_Apollo = 848655319U,
		/// <summary>
		/// Id: 151732141
		/// </summary>
		Pr_Breach = 151732141U,
		/// <summary>
		/// Id: 3052758740
		/// </summary>
		Pr_Gaston = 3052758740U,
		/// <summary>
		/// Id: 3890880936
		/// </summary>
		Pr_Oblivion = 3890880936U,
		/// <summary>
		/// Id: 3918339327
		/// </summary>
		Pr_Sniper = 3918339327U,
		/// <summary>
		/// Id: 322633155
		/// </summary>
		Pr_Truck = 322633155U,
		/// <summary>
		/// Id: 3708957773
		/// </summary>
		Pr_Vice = 3708957773U,
		/// <summary>
		/// Id: 2462483455
		/// </summary>
		Prerace = 2462483455U,
		/// <summary>
		/// Id: 2257862950
		/// </summary>
		Preraceend = 2257862950U,
		/// <summary>
		/// Id: 1875627670
		/// </summary>
		Race = 1875627670U,
		/// <summary>
		/// Id: 1726340652
		/// </summary>
		Race_Calm = 1726340652U,
		/// <summary>
		/// Id: 1416812097
		/// </summary>
		Racelose = 1416812097U,
		/// <summary>
		/// Id: 2590673468
		/// </summary>
		Racewin = 2590673468U,
		/// <summary>
		/// Id: 1064953943
		/// </summary>
		Ragemode = 1064953943U,
		/// <summary>
		/// Id: 2144245185
		/// </summary>
		Ragemode_Freewheel = 2144245185U,
		/// <summary>
		/// Id: 2924863063
		/// </summary>
		Ragemode_X52 = 2924863063U,
		/// <summary>
		/// Id: 3160623154
		/// </summary>
		Silent = 3160623154U,
		/// <summary>
		/// Id: 3211808071
		/// </summary>
		Tp_Finalboss = 3211808071U,
		/// <summary>
		/// Id: 3952552950
		/// </summary>
		Tp_Miniboss = 3952552950U,
		/// <summary>
		/// Id: 2210863460
		/// </summary>
		Trucks_Lobby = 2210863460U,
		/// <summary>
		/// Id: 205380710
		/// </summary>
		Turningpoint = 205380710U,
		/// <summary>
		/// Id: 2875323552
		/// </summary>
		Turningpoint2 = 2875323552U,
	}
}
