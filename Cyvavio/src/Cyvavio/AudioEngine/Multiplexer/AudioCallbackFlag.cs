using System;
namespace Cyvavio.AudioEngine.Multiplexer
{
  
  #region ENUM: AudioCallbackFlag
  // Flags specifying defining which async events you would like to receive
  [Flags]
  public enum AudioCallbackFlag : byte
  {
    /// <summary>
    /// Each bit is independent, so flags combine with bitwise OR and are tested with bitwise AND.
    /// </summary>
    EventNone = 0,

    EventDuration = (1 << 0),

    EventMarker = (1 << 1),

    EventComplete = (1 << 2),

    /// <summary>
    /// Includes every notification bit but not EventError, whose value sets all eight bits.
    /// </summary>
    EventAll = (EventDuration | EventMarker | EventComplete),

    // Unexpected error has occurred
    EventError = 0xFF,
  }
  #endregion
}
