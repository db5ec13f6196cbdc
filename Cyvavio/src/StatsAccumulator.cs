/*
 * Accumulates a stream of numbers. It keeps sum, count, min and max, plus a running mean and a
 * running sum of squared deviations updated per sample. Mean, population variance and standard
 * deviation therefore need no stored history.
 */
using UnityEngine;

public class StatsAccumulator {

  public StatsAccumulator() {
    Clear();
  }

  protected double _Val, _Max, _Min, _Num;
  protected double _Ak, _Akm1, _Qk;

  /// <summary>
  /// Mutates and returns the left operand itself. Example: adding 2 then 4 gives mean 2 then 3, and
  /// _Qk 0 then (4-2)*(4-3)=2, so Variance is 2/2=1.
  /// </summary>
  public static StatsAccumulator operator +(StatsAccumulator rhs, double v) {
    rhs._Val += v;
    rhs._Num++;

    if (v > rhs._Max)
      rhs._Max = v;
    if (v < rhs._Min)
      rhs._Min = v;

    rhs._Akm1 = rhs._Ak;
    rhs._Ak = rhs._Akm1 + (v - rhs._Akm1) / rhs._Num;
    rhs._Qk = rhs._Qk + (v - rhs._Akm1) * (v - rhs._Ak);

    return rhs;
  }

  public double Val { get { return _Val; } }

  public double Mean { get { return _Ak; } }

  public float Std { get { return Mathf.Sqrt((float)(_Qk / _Num)); } }

  public double Variance { get { return _Qk / _Num; } }

  public double Min { get { return _Min; } }

  public double Max { get { return _Max; } }

  /// <summary>
  /// With no samples, Min and Max hold the Clear sentinels double.MaxValue and double.MinValue;
  /// these two return 0 instead.
  /// </summary>
  public double MinSafe { get { return _Num <= 0.0 ? 0.0 : _Min; } }

  public double MaxSafe { get { return _Num <= 0.0 ? 0.0 : _Max; } }

  public double NumDbl { get { return _Num; } }

  public int Num { get { return (int)Mathf.Round((float)_Num); } }

  public int IntVal { get { return (int)Mathf.Round((float)_Val); } }

  public int IntMax { get { return (int)Mathf.Round((float)_Max); } }

  public int IntMin { get { return (int)Mathf.Round((float)_Min); } }

  public void Clear() {
    _Val = 0.0;
    _Max = double.MinValue;
    _Min = double.MaxValue;
    _Num = 0;
    _Ak = 0.0;
    _Akm1 = 0.0;
    _Qk = 0.0;
  }
}
