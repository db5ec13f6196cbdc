namespace Cyvavio.AudioEngine.Multiplexer
{
  
  #region ENUM: CallbackErrorType
  // Error type embedded in EventError callback message
  public enum CallbackErrorType : byte
  {
    /// <summary>
    /// Zero is the default value, so an error type that was never set reads as Invalid.
    /// </summary>
    Invalid = (0 << 0),

    // The event ID was invalid
    EventFailed = (1 << 0),

    // Used a mininum threshold is set, this occurs when the system cannot play the
    // sound before that threshold is passed. For example when starting a sound that is 
    // 500MS in duration you may want to choose to not play it if the system cannot play
    // it before toHalfComplete/toComplete is falls below the threshold.
    Starvation = (1 << 1),
  }
  #endregion
}
