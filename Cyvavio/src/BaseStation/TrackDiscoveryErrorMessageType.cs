namespace BaseStation
{
	// -------------------------------------------
	// TrackDiscovery Responses
	//
	public enum TrackDiscoveryErrorMessageType : byte
	{
		/// <summary>
		/// NoError is 0; the GameModeUnsupported members run from 5 to 10.
		/// </summary>
		NoError = 0,
		NoStartPiece,
		MoreThanOneStartPiece,
		JumpPieceWrongDirection,
		UnconnectedIntersectionBranches,
		GameModeUnsupportedVinylTrack,		// only supporting tracks with default/original electric tape
		GameModeUnsupportedJump,			// does not support any jump pieces
		GameModeUnsupportedIntersection,	// does not support any intersection pieces
		GameModeUnsupportedPowerZoneFoxtrot,	// does not support cosmos power tiles with Foxtrot
		GameModeUnsupportedPowerZoneCombat,		// does not support any power pieces with Lightcube
		GameModeUnsupportedPowerZoneDriving,	// does not support any power pieces with Drive baseline
		ExtraCar,
		Invalid,
	};
}
