/// <summary>
/// ScoreData extended with the rate of score gained per second.
/// </summary>
public class TagScoreData : ScoreData
{
    public float scorePerSecond;

    public TagScoreData()
    {

    }
}
//EndofFile
