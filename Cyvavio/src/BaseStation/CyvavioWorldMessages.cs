using BaseStation;

namespace BaseStation
{
	public enum PreGameState : byte
	{
		/// <summary>
		/// Values run 0 to 4 in declaration order.
		/// </summary>
		ReadyForScan,
		ScanningTrack,
		ReadyForLineUp,
		LiningUpCars,
		ReadyForGame
	}
}

namespace BaseStation
{
	/** This must be kept consistent with TrackPieceType and EWorldTrackPieceType */
	public enum EWorldTrackPieceType : byte
	{
		Straight = 0,
		CurveLeft,
		CurveRight,
		StartPreStartingLine,
		StartPostStartingLine,
		Intersection,
		JumpLaunch,
		JumpLanding,
		ZoneFx,
		ZoneFxReverse,
		/// <summary>
		/// InvalidPieceType is last, at 10; a piece inserted before it raises its value.
		/// </summary>
		InvalidPieceType
	}

	public enum EWorldIntersectionCode : byte
	{
	  	/// <summary>
	  	/// NoCode is 0, then Entry_0 1, Exit_0 2, Entry_1 3, Exit_1 4.
	  	/// </summary>
	  	NoCode,

		Entry_0,
		Exit_0,
		Entry_1,
		Exit_1
	}

	public enum EWorldDataRequestType : byte
	{
		Zero,
		VehicleParameterRequest,
		VehiclePositionRequest,
		TrackDataRequest,
		TrackVizStringRequest,	// ask for a copy of the published track viz string
		BroadcastRequest,
	    StopBroadcastRequest
	}
}
