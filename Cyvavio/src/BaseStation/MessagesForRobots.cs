/*
 * Byte-backed enums for track codes, charger events, cutscene requests, responses and events, and
 * tutorial course phases, plus vehicle classes and game mutators in the MG namespace. No member is
 * given a value other than an optional zero, so each value is its position counted from zero.
 */
namespace BaseStation
{
	public enum Gen1TrackCode : byte
	{
		/// <summary>
		/// Zero is reserved for an invalid track, so the three layouts below take the values 1 to
		/// 3.
		/// </summary>
		Invalid = 0,
		Oval,
		Bottleneck,
		CrossRoads
	}

	public enum GetToChargerEvent : byte
	{
	     /// <summary>
	     /// This type has no empty member, so a default-initialized value reads as NeedsCharging.
	     /// </summary>
	     NeedsCharging,
	     ChargeStarted,
	     ChargeFailed,
	     ChargeFinished
	};

    public enum CutsceneRequestType : byte
    {
        CutsceneBegin,
        CutsceneEnd
    }

    public enum CutsceneResponseType : byte
    {
        CutseneEventEnded
    }

    public enum CutsceneEvent : byte
    {
        NoEvent = 0,
        CutsceneGamePhase,
        Tutorial_Vehicle_Delocalized,
        Tutorial_Phase_Will_Resume,
        Crashbot_Recovery,
        Crashbot_VO_CB_CrashbotIfCanDrive,
        Crashbot_VO_A5H_ConcentrateOnLanes,
        Crashbot_VO_A5H_TiltDevice,
        Crashbot_VO_CB_CrashbotCanSteer,
        Crashbot_CB_In_RightLane,
        Crashbot_VO_CB_KeepUp,
        Crashbot_VO_A5H_Throttle,
        Crashbot_VO_A5H_ThrottleUp,
        Crashbot_VO_CB_CrashbotNotBad,
        Crashbot_VO_CB_CrashbotGetBehindOpponent,
        Crashbot_VO_CB_CrashbotWatchFallBack,
        Crashbot_VO_A5H_CrashbotThrotttleBehindCrashbot,
        Crashbot_VO_CB_SpecialBoost,
        Crashbot_VO_CB_PushedTooFar,
        Crashbot_VO_CB_LetCamDown,
        Crashbot_VO_A5H_CrashbotCongrats,
        Cam_Weapons_Skull,
        Cam_Weapons_Reminder_Skull,
        Cam_Weapons_Groundshock,
        Cam_Weapons_Reminder_Groundshock,
        Cam_PlayerFiring,
        Cam_FirstCamDisable,
        Cam_SecondCamDisable,
        Cam_FirstPlayerDisable,
        Brick_Start,
        Brick_CarsInPosition,
        Brick_TractorBeaming,
        Brick_WithinRange,
        Brick_Disabled,
        Brick_ReminderTractorBeam,
        Brick_ReminderFiringPre,
        Brick_ReminderFiringPost,
        MainFrame_HulkMode,
        Gaston_Boosting,
        /// <summary>
        /// Counting from NoEvent = 0 puts this last member at 39, so all 40 values fit the byte
        /// base type, and inserting an earlier member renumbers every event after it.
        /// </summary>
        Gaston_OffTrack
    }

    public enum CrashCoursePhase : byte
    {
        NoPhase = 0,
        Throttle,
        SteeringAndGetBehind,
        SupportItem,
        Weapon,
        OpenPlay,
        Completed
    }
}


namespace MG
{
	public enum VehicleClass : byte
	{
		Car,
		Truck,
	    Base
	};

	public  enum MutatorType : byte
	{
		/// <summary>
		/// BalanceCars is 0 and is what a default MutatorType holds, and DamageImmunity ends the
		/// list at 10.
		/// </summary>
		BalanceCars,
		NoSpecialItems,
		NoWeapons,
		GetToCharger,
		RaulShuffle,
		OneShotKill,
		TimeLimit,
		MusicalChairs,
		PacifistAI,
		AICrashing,
		DamageImmunity
	};
}
