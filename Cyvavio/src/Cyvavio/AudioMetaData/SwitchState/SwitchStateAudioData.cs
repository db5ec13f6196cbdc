/*
 * Lists the switch groups, and the switch values within each group, as fixed 32-bit unsigned IDs.
 * SwitchGroupType names a group, and each of its 14 members matches a value enum of the same name
 * here, so a caller pairs a group ID with a member of the matching enum. GenericSwitch holds only
 * Invalid. Every enum starts at Invalid = 0, the value of an unset field, and only the numbers
 * matter to anything that receives them.
 */
namespace Cyvavio.AudioMetaData.SwitchState
{
  public enum GenericSwitch : uint
  {
    Invalid = 0,
  }

  [System.FlagsAttribute]
  public enum A5H_Commander_Ref : uint
  {
    Invalid = 0,
    Cam = 983016354u,
    Charge = 4285247397u,
    Crush = 2911913962u,
    Dom = 546651175u,
    Fuzz = 2678292266u,
    Gearswitch = 3811002100u,
    Hobbs = 3567068065u,
    Letty = 2430088917u,
    Metro = 2725633440u,
    No_Commander = 3007687811u,
    Rev = 980603520u,
    Sever = 274470268u,
    Tej = 913095702u,
    Unavailable = 3917726265u,
    Vice = 3269509914u
  }

  /// <summary>
  /// Commander, A5H_Commander_Ref and Commander_Level_Two carry identical members and values, so a
  /// cast from one to another keeps the same member; for example, Dom stays 546651175.
  /// </summary>
  [System.FlagsAttribute]
  public enum Commander : uint
  {
    Invalid = 0,
    Cam = 983016354u,
    Charge = 4285247397u,
    Crush = 2911913962u,
    Dom = 546651175u,
    Fuzz = 2678292266u,
    Gearswitch = 3811002100u,
    Hobbs = 3567068065u,
    Letty = 2430088917u,
    Metro = 2725633440u,
    No_Commander = 3007687811u,
    Rev = 980603520u,
    Sever = 274470268u,
    Tej = 913095702u,
    Unavailable = 3917726265u,
    Vice = 3269509914u
  }

  [System.FlagsAttribute]
  public enum Commander_Level_Two : uint
  {
    Invalid = 0,
    Cam = 983016354u,
    Charge = 4285247397u,
    Crush = 2911913962u,
    Dom = 546651175u,
    Fuzz = 2678292266u,
    Gearswitch = 3811002100u,
    Hobbs = 3567068065u,
    Letty = 2430088917u,
    Metro = 2725633440u,
    No_Commander = 3007687811u,
    Rev = 980603520u,
    Sever = 274470268u,
    Tej = 913095702u,
    Unavailable = 3917726265u,
    Vice = 3269509914u
  }

  [System.FlagsAttribute]
  public enum Game_Mode : uint
  {
    Invalid = 0,
    Battle = 2937832959u,
    General = 133642231u,
    Kingofthehill = 2826065597u,
    Race = 1875627670u,
    Takeover = 2523921050u,
    Timetrial = 1306180606u
  }

  [System.FlagsAttribute]
  public enum Game_Result : uint
  {
    Invalid = 0,
    Player_Lose = 3845628650u,
    Player_Win = 1002342001u
  }

  [System.FlagsAttribute]
  public enum Game_Type : uint
  {
    Invalid = 0,
    Coop_Openplay = 3848504431u,
    Coop_Tournament = 2244852496u,
    Single_Player = 1879880223u
  }

  [System.FlagsAttribute]
  public enum Gearshift_Down : uint
  {
    Invalid = 0,
    Gear_1 = 1307359308u,
    Gear_2 = 1307359311u,
    Gear_3 = 1307359310u,
    Gear_4 = 1307359305u
  }

  /// <summary>
  /// Gearshift_Up reuses the values of Gearshift_Down, so Gear_3 is 1307359310 in both; only the
  /// group ID (1913131100 for up, 1855662523 for down) tells an up-shift from a down-shift.
  /// </summary>
  [System.FlagsAttribute]
  public enum Gearshift_Up : uint
  {
    Invalid = 0,
    Gear_1 = 1307359308u,
    Gear_2 = 1307359311u,
    Gear_3 = 1307359310u,
    Gear_4 = 1307359305u
  }

  [System.FlagsAttribute]
  public enum Multiplayer_Slot : uint
  {
    Invalid = 0,
    /// <summary>
    /// This value, 813950217, is also the SwitchGroupType.Commander group ID, so the number alone
    /// does not say whether it is a slot or a group.
    /// </summary>
    Commander = 813950217u,
    First = 998496889u,
    Fourth = 4215888597u,
    Second = 3476314365u,
    Third = 931160808u
  }

  [System.FlagsAttribute]
  public enum Playerteams : uint
  {
    Invalid = 0,
    Team1 = 226046159u,
    Team2 = 226046156u
  }

  [System.FlagsAttribute]
  public enum Rage_Mode : uint
  {
    Invalid = 0,
    Off = 930712164u,
    On = 1651971902u
  }

  [System.FlagsAttribute]
  public enum Rev_Engine_Dev : uint
  {
    Invalid = 0,
    Audi_R8 = 674979971u,
    De_Tomaso_Pantera = 3691526650u,
    Dodge_Challenger_Sixpack = 1813815792u,
    Dodge_Viper = 256359939u,
    Ferarri_430 = 4141523914u,
    Ford_Mustang = 2340167918u,
    Mazda_Rx8 = 1274035673u,
    Pontiac_Grand_Prix = 4237139124u,
    Truck = 3443641262u
  }

  [System.FlagsAttribute]
  public enum Vehicle : uint
  {
    Invalid = 0,
    Bigbang = 133009899u,
    Dynamo = 4156400771u,
    Freewheel = 353986508u,
    Gen1 = 1223176938u,
    Ghost = 4023194814u,
    Groundshock = 1862613966u,
    Guardian = 84881332u,
    Mammoth = 1186926180u,
    Nuke = 700239502u,
    Skull = 4159160880u,
    Thermo = 2072662432u,
    X52 = 3865265154u,
    X52_Ice = 3077814794u
  }

  [System.FlagsAttribute]
  public enum Weapon_Level : uint
  {
    Invalid = 0,
    /// <summary>
    /// L01 to L03 descend by one (4085345674, 4085345673, 4085345672), so sorting by value runs
    /// opposite to level order.
    /// </summary>
    L01 = 4085345674u,
    L02 = 4085345673u,
    L03 = 4085345672u
  }

  /// <summary>
  /// Adding a switch group needs both a member here and a value enum of the same name, to keep the
  /// one-to-one pairing that every other group follows.
  /// </summary>
  [System.FlagsAttribute]
  public enum SwitchGroupType : uint
  {
    Invalid = 0,
    A5H_Commander_Ref = 2738321352u,
    Commander = 813950217u,
    Commander_Level_Two = 120216597u,
    Game_Mode = 1071299879u,
    Game_Result = 1482113741u,
    Game_Type = 1548652522u,
    Gearshift_Down = 1855662523u,
    Gearshift_Up = 1913131100u,
    Multiplayer_Slot = 1945104998u,
    Playerteams = 1168505316u,
    Rage_Mode = 3187759460u,
    Rev_Engine_Dev = 1062457961u,
    Vehicle = 2025709351u,
    Weapon_Level = 404966370u
  }
}
