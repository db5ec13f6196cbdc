/*
 * Names nine curve shapes as byte-sized values, numbered consecutively from 0 (Linear) to 8
 * (Log3).
 */
namespace Cyvavio.AudioEngine.Multiplexer
{
   
  #region // RtpcTypes
   
  public enum CurveType : byte
  {
    Linear = 0,

    SCurve = 1,

    // Inverse leaning S, from 1 to 0
    InversedSCurve = 2,
    
    Sine = 3,

    SineReciprocal = 4,

    Exp1 = 5,
    
    Exp3 = 6,

    Log1 = 7,

    Log3 = 8,
  }
  #endregion
}
