/*
 * Lists public-address announcement events as byte values assigned implicitly in declaration
 * order, starting with InvalidEvent at 0 and ending with End at 68. Because the numbers come from
 * position, inserting, removing or reordering a member renumbers everything after it, while adding
 * one just before End leaves earlier values unchanged. Several events come in families that differ
 * only by suffix.
 */
namespace Cyvavio.DriveEngine.EmotionService
{
    public enum PublicAddressEmotionEvent : byte
    {
        InvalidEvent,
        Welcome,
        Multiplayer_Preview,
        ChooseYourVehicle,
        CantJoinVehicle,
        NoVehiclesFound,
        VehicleNeedsUpdate,
        NotEnoughVehicles,
        MatchIntro,
        MatchIntro_Alt,
        TrackCalibration,
        TrackCalibrationVerified,
        TrackCalibrationNotVerified,
        TrackCalibrationIncomplete,
        ChallengeBeginsIn,
        ChallengeBeginsCountdown,
        Pregame_Commander_Taunt,
        ChallengeUpdateYouInLead,
        ChallengeUpdateYouLostLead,
        ChallengeUpdateYourTeamInLead,
        ChallengeUpdateYourTeamLostLead,
        KingOfTheHill_YouLead,
        KingOfTheHill_YouLostLead,
        KingOfTheHill_YourTeamLead,
        KingOfTheHill_YourTeamLostLead,
        KingOfTheHill_NoKing,
        Takeover_Gained_Commander,
        Takeover_Gained_Player,
        TakeOver_MatchBegin,
        TimeTrialRoundComplete,
        TimeTrialRoundReadyVehicle,
        MatchWinning,
        VehicleOffTrackShort,
        VehicleOffTrackLong,
        VehicleLowBattery,
        /// <summary>
        /// Each results event comes as a _WinMusic and _LoseMusic pair; the three pairs (plain,
        /// TeamTournament and TeamsOpenPlay) take values 35 to 40.
        /// </summary>
        GameCompletedResults_WinMusic,
        GameCompletedResults_LoseMusic,
        GameCompletedResultsTeamTournament_WinMusic,
        GameCompletedResultsTeamTournament_LoseMusic,
        GameCompletedResultsTeamsOpenPlay_WinMusic,
        GameCompletedResultsTeamsOpenPlay_LoseMusic,
        MatchOutro,
        VehicleLeveledUp,
        TimeTrialVO_AI_1,
        TimeTrialVO_AI_2,
        TimeTrialVO_AI_3,
        TimeTrialVO_Player_1,
        TimeTrialVO_Player_2,
        TimeTrialVO_Player_3,
        GameBegin,
        Mutators_BalanceCars,
        Mutators_NotSoSpecial,
        Mutators_NoHarm,
        Mutators_GetToCharger,
        Mutators_ShuffleWeapons,
        Mutators_OneShot,
        Mutators_TimeLimit,
        Mutators_GetToCharger_Switch,
        /// <summary>
        /// The _Begin_ and _Remain_ cues mirror each other at 10, 5 and 2, and only _Remain_ has
        /// the extra 30s member.
        /// </summary>
        Mutators_TimeLimit_Begin_10,
        Mutators_TimeLimit_Begin_5,
        Mutators_TimeLimit_Begin_2,
        Mutators_TimeLimit_Remain_10,
        Mutators_TimeLimit_Remain_5,
        Mutators_TimeLimit_Remain_2,
        Mutators_TimeLimit_Remain_30s,
        Garage_PointsAvailable_Truck,
        Garage_PointsAvailable_Vehicle,
        Garage_PowerUp_Ready,

        End
    }
}
