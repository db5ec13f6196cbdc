/// <summary>
/// ScoreData extended with the total elapsed time and the lap count.
/// </summary>
public class TimeTrialScoreData : ScoreData
{
    public float totalTime;
    public uint numLaps;

    public TimeTrialScoreData()
    {

    }
}
//EndofFile
