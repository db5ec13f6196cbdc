/*
 * Holds one player's vertical and horizontal speed curve arrays and a danger throttle value.
 */
using Cyvavio.DriveEngine.ExternalInterface;

public class SpeedCurveData
{
    //Player data
    public byte playerId;
    
    public float[] vertCurve;
    public float[] horCurve;
    public float dangerThrottle;
    
    public SpeedCurveData()
    {
            
    }

    public override string ToString()
    {
        // The arrays print through their default ToString, so the output shows the array type name
        // instead of the curve values.
        return string.Format("[SpeedCurveData] PlayerId: {0} VertCurve: {1} HorCurve: {2} DangerThrottle: {3}"
            , playerId
            , vertCurve
            , horCurve
            , dangerThrottle);
    }
}
//EndofFile
