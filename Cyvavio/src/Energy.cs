using System.Text;
#if UNITY_EDITOR
using UnityEngine;
#endif

public class Energy
{
    public float Percent;
    public float VelocityRatePercentPerSeconds;
    public bool IsReceivingDamage;
    public float MaxFirstSlice;
    public float MaxSecondSlice;

    public float RelativeMaxFillAmount = 1f;

    public override string ToString()
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append("Percent: " + Percent);
        stringBuilder.Append("VelocityChangePerSecond: " + VelocityRatePercentPerSeconds);
        stringBuilder.Append("IsReceivingDamage: " + IsReceivingDamage);
        return stringBuilder.ToString();
    }
}
