using Cyvavio.DriveEngine.ExternalInterface;

/// <summary>
/// Per-player takeover event data for the vehicle model taken over.
/// </summary>
public class TakeoverData
{
    //Player data
    public byte playerId;
    public byte vehicleModelId;
    public float slowdownDuration; //determines how much time the target will slow down when taken over
                                   //0 means no slow down
    public TakeoverData()
    {
            
    }
}
//EndofFile
