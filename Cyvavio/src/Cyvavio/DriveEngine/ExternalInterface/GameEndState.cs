namespace Cyvavio.DriveEngine.ExternalInterface
{
  /// <summary>
  /// The reason for the game ending
  /// </summary>
  public enum GameEndState : byte
  {
    /// <summary>
    /// The values are explicit bytes. None is zero and also covers a timeout, so an unset end state
    /// cannot be told apart from one. Server and User pairs differ only in who reported the
    /// disconnect. Normal is 7, not 0.
    /// </summary>
    GameEndStateNone                     = 0x00, /// No end (or timeout)
    GameEndStateCrashed                  = 0x01, /// Crashed
    GameEndStateServerVehicleDisconnected= 0x02, /// Server - Vehicle disconnected
    GameEndStateServerDeviceDisconnected = 0x03, /// Server - Device disconnected
    GameEndStateUserVehicleDisconnected  = 0x04, /// User - Vehicle disconnected
    GameEndStateUserDeviceDisconnected   = 0x05, /// User - Device disconnected
    GameEndStateEmptyTeam                = 0x06, /// Empty team
    GameEndStateNormal                   = 0x07, /// Normal end
  }
}
