/*
 * Declares 32-bit unsigned identifier sets for switch states: commander result, fuel level, health
 * band, voice line, rage mode vehicle, reactive AI difficulty and weapon type. Each has Invalid =
 * 0 as its unset member. The values do not encode order or amount, so Health_25 does not equal 25.
 */
namespace Cyvavio.AudioMetaData.SwitchState
{
  [System.Flags]
  public enum Commander_Result : uint
  {
    Commander_Lose = 2466443551u,
    Commander_Win = 758630182u,
    Invalid = 0u,
  }

  [System.Flags]
  public enum Fx_Piece_Fuel_Level : uint
  {
    Four = 2863728729u,
    Invalid = 0u,
    One = 1064933119u,
    Three = 912956111u,
    Two = 678209053u,
  }

  [System.Flags]
  public enum Health : uint
  {
    Health_100 = 2436253723u,
    Health_25 = 893196725u,
    Health_33 = 909974304u,
    Health_50 = 1010640053u,
    Health_66 = 960307194u,
    Invalid = 0u,
  }

  [System.Flags]
  public enum Multiplayer_Vo_Sync : uint
  {
    Invalid = 0u,
    Line_Five = 2137984194u,
    Line_Four = 2088636938u,
    Line_One = 4151498458u,
    Line_Three = 3247494370u,
    Line_Two = 4270368892u,
  }

  /// <summary>
  /// The two vehicle values match Vehicle.Freewheel and Vehicle.X52 in GameState, so casting
  /// between the enums keeps them.
  /// </summary>
  [System.Flags]
  public enum Ragemode_Vehicle : uint
  {
    Freewheel = 353986508u,
    Invalid = 0u,
    X52 = 3865265154u,
  }

  [System.Flags]
  public enum Reactive_Ai : uint
  {
    Easy = 529018163u,
    Hard = 3599861390u,
    Invalid = 0u,
  }

  [System.Flags]
  public enum Weapon_Type : uint
  {
    Invalid = 0u,
    Multi_Shot_Ballistic = 1701770119u,
    Multi_Shot_Energy = 3602075666u,
    Single_Shot_Aoe = 2308909276u,
    Single_Shot_Aoe_Energy = 3081567531u,
    Single_Shot_Ballistic = 2396096496u,
    Single_Shot_Energy = 2489806327u,
  }
}
