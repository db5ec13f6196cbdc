namespace Cyvavio.DriveEngine.Core
{
	/// <summary>
	/// A play mode is the computed mode a game is running in from
	/// the combination of a players desires and the build's demands.
	/// </summary>
	public enum PlayMode : byte
	{
		/// <summary>
		/// A game with no restrictions, timing or matchmaking.
		/// 
		/// It can be a partial game (missing players), but still
		/// results in the same inputs to be sent to the game.
		/// </summary>
		OpenPlay = 0,

		/// <summary>
		/// The App will synchronize peers and all players to the 
		/// same start question so the game starts almost exactly together
		/// and with the same current events, i.e supplimental cards
		/// or mutators.
		/// </summary>
		Tournament = 1,		
	}
}
