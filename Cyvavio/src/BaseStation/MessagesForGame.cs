/*
 * Byte-backed enums for game-end requests, pause reasons, game-state messages, item-bay events and
 * reproducibility kinds. Each one opens with an explicit zero member, so a default-initialized
 * field of any of these types reads as that empty value.
 */
namespace BaseStation
{
	// -------------------------------------------
	// See "Determine who ends the game" design doc 
	// for a description of who can end the game
	//
	public enum RequestGameEndMessageType : byte
	{
	   Zero = 0,
	   NormalEnd,
	   NormalEndOneStar,
	   NormalEndThreeStars,
	   NormalEndFakeData,
	}

    public enum GamePausedReason : byte
    {
        /// <summary>
        /// The later reasons count up from here, so UserRequested is 1 and TrackUnrecognized is 6.
        /// </summary>
        NoReason = 0,
        UserRequested,
        VehicleDisconnected,
        AiVehicleDisconnected,
        UserDisconnected,
        UserInactive,
        TrackUnrecognized,
    }

    public enum GameStateMessageType : byte
    {
        NoMessage = 0,
        Generic,
        LapCompleted,
        OneMinuteLeft,
        TimeLeft,
        StatesLooping,
        DemoStateChanged,
        GameStateChanged,
        GameEndCrashed,
        GameEndServerVehicleDisconnected,
        GameEndServerDeviceDisconnected,
        GameEndUserVehicleDisconnected,
        GameEndUserDeviceDisconnected,
        GameEndGoalReached,
        GameEndTimeExpired,
        GameEndEmptyTeam,
        GameStatsRequest,
        SpeedInputEnabled,
        SpeedInputDisabled,
        BasestationReadyForCleanup,

        /// <summary>
        /// Counting from NoMessage = 0 gives this member the value 20, one past
        /// BasestationReadyForCleanup at 19, and any member added after it takes 21 onward.
        /// </summary>
        BasestationEnd, // only for logging
    }

    public enum ItemMessageType : byte
    {
        Zero = 0,
        ItemReady,
        ItemChargeUpStarted,
        ItemInUseStarted,
        ItemInUseDisabled,
        ItemRechargeStarted,
        ItemSwitchStarted,
        ItemSwitchCanceled,
        ItemBayEnabled,
        ItemBayDisabled,
        ItemBayUsable,
        ItemBayNotUsable,
        ItemsEnabled,
        ItemsDisabled,
    }

    public enum ReproducibilityType : byte
    {
        Zero = 0,
        VehicleState,
        Planner,
        PlannerLoaded,
    }
}
