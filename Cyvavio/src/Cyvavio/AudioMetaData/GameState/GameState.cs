/*
 * Declares 32-bit unsigned identifier sets for game state: game mode, lap count, point target and
 * vehicle. Each member binds a readable name to a fixed uint value, and each enum has Invalid = 0
 * as its unset member. Code that converts or compares these enums works on the numbers, so a
 * member's value, not its name or position, is what identifies it.
 */
namespace Cyvavio.AudioMetaData.GameState
{
  [System.Flags]
  public enum Game_Mode : uint
  {
    Battle = 2937832959u,
    Battle_Race = 3016147961u,
    Hyperspeed = 2170365554u,
    Invalid = 0u,
    King_Of_The_Hill = 3934895070u,
    Not_In_Game = 71679443u,
    Practice_Mode = 1404239804u,
    Pure_Race = 594083533u,
    Take_Over = 4006757465u,
    Time_Trial = 1745866835u,
  }

  /// <summary>
  /// Names give the lap count in three digits, but the values are not the counts themselves, so
  /// Laps_010 does not equal 10.
  /// </summary>
  [System.Flags]
  public enum Number_Of_Laps : uint
  {
    Invalid = 0u,
    Laps_005 = 1263097935u,
    Laps_010 = 1279875645u,
    Laps_012 = 1279875647u,
    Laps_015 = 1279875640u,
    Laps_018 = 1279875637u,
    Laps_020 = 1229542756u,
    Laps_025 = 1229542753u,
    Laps_030 = 1246320343u,
    Laps_035 = 1246320338u,
    Laps_040 = 1195987486u,
    Laps_045 = 1195987483u,
    Laps_050 = 1212765169u,
    Laps_100 = 2974562195u,
  }

  [System.Flags]
  public enum Number_Of_Points : uint
  {
    Invalid = 0u,
    Points_002 = 76820291u,
    Points_003 = 76820290u,
    Points_004 = 76820293u,
    Points_005 = 76820292u,
    Points_006 = 76820295u,
    Points_007 = 76820294u,
    Points_010 = 60042734u,
    Points_011 = 60042735u,
    Points_013 = 60042733u,
    Points_015 = 60042731u,
    Points_025 = 43265150u,
    Points_030 = 26487432u,
    Points_060 = 110375591u,
    Points_100 = 4270974808u,
    Points_120 = 9562814u,
    Points_180 = 4136753888u,
  }

  /// <summary>
  /// Freewheel and X52 carry the same values as the matching members of
  /// SwitchState.Ragemode_Vehicle, so a cast between the two enums keeps those two vehicles.
  /// </summary>
  [System.Flags]
  public enum Vehicle : uint
  {
    Bigbang = 133009899u,
    Dynamo = 4156400771u,
    Freewheel = 353986508u,
    Gen1 = 1223176938u,
    Ghost = 4023194814u,
    Groundshock = 1862613966u,
    Guardian = 84881332u,
    Invalid = 0u,
    Mammoth = 1186926180u,
    Nuke = 700239502u,
    Skull = 4159160880u,
    Thermo = 2072662432u,
    X52 = 3865265154u,
    X52_Ice = 3077814794u,
  }
}
