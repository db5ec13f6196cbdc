/// <summary>
/// Base score record for one player, extended by the tag and time-trial scores.
/// </summary>
public class ScoreData
{
    public uint score;
    public uint playerId;

    public ScoreData()
    {

    }
}
//EndofFile
