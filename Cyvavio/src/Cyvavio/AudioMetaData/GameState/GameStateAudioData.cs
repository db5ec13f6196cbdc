/*
 * Defines numeric IDs for audio game-state groups and their states. StateGroupType picks a group,
 * and Player_Count and Player_Id hold the states for the two groups of the same name. Invalid is
 * 0, the value of any unset field.
 */
namespace Cyvavio.AudioMetaData.GameState
{
  //
  // Game State Enums
  //
  [System.FlagsAttribute]
  public enum Player_Count : uint
  {
    Invalid = 0,
    Player_Count_01 = 816848244u,
    Player_Count_02 = 816848247u,
    Player_Count_03 = 816848246u,
    Player_Count_04 = 816848241u
  }

  [System.FlagsAttribute]
  public enum Player_Id : uint
  {
    Invalid = 0,
    Player_Id_01 = 477712616u,
    Player_Id_02 = 477712619u,
    Player_Id_03 = 477712618u,
    Player_Id_04 = 477712621u
  }

  [System.FlagsAttribute]
  public enum StateGroupType : uint
  {
    Invalid = 0,
    Car_Position = 1396013881u,
    Crowdstate = 4103027579u,
    Debugstates = 3738937872u,
    Game_Version = 3768042614u,
    Gamemix = 1578494731u,
    Musicstate = 1021618141u,
    Player_Count = 370023974u,
    Player_Id = 64983850u
  }
}
