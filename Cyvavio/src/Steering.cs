/// <summary>
/// Steering amount and direction, starting at zero with the Stop direction.
/// </summary>
public class Steering
{
    public float mSteering;
    public BaseStation.SteeringDirection mSteeringDirection;

    public Steering()
    {
        mSteering = 0;
        mSteeringDirection = BaseStation.SteeringDirection.Stop;
    }
}
