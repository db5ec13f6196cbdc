/*
 * Music transitions take implicit values in declaration order, with Stop at 0. End sits last at
 * 24, the count of real transitions, so inserting a member shifts every later value.
 */
namespace Cyvavio.DriveEngine.Audio
{
    public enum MusicTransitionType : byte
    {
        Stop,
        Silence,
        Lobby,
        Garage,
        Options,
        PreGame_Apollo,
        PreGame_Breach,
        PreGame_Gaston,
        PreGame_Oblivion,
        PreGame_Sniper,
        PreGame_Vice,
        PreGame,
        PreGameEnd,
        InGame,
        InGame_Calm,
        InGameTurningPoint,
        InGameTurningPoint2,
        InGameTurningPointMiniBoss,
        InGameTurningPointFinalBoss,
        PostRaceWin,
        PostRaceLose,
        RageMode,
        RageMode_Freewheel,
        RageMode_X52,

        End,
    }
}
