/// <summary>
/// Holds one player's result row: ids, rank, name, team, linked data, dummy-slot flag.
/// </summary>
public struct ResultPlayerData
{
  public uint GamePlayerId;
  public uint Rank;
  public string Name;
  public int TeamId;
  public GamePlayerData GamePlayer;
  public PlayerData PlayerData;
  public bool DummySlot;
}
