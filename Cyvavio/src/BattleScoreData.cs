/// <summary>
/// Score record that adds the id of a killer to the fields it takes from ScoreData.
/// </summary>
public class BattleScoreData : ScoreData
{
    public uint killerId;
}
