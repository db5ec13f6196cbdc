/*
 * Records whether a power zone effect applies, with opponent and item ids.
 */
using Cyvavio.DriveEngine.ExternalInterface;

public class PowerZoneData
{
    //Player data
    public bool isUnderEffect;
    public uint opponentId;
    public uint itemId;
    
    public PowerZoneData()
    {
            
    }
}
//EndofFile
