// The vehicle-services value types that Cyvavio/Bridge/VehicleServices.cs passes to and from the
// DriveEngine plug-in (read by Vehicle.cs, VehiclePool.cs, VehicleServices.cs).
// The enums cross the native boundary as 4-byte ints; the plug-in answers 0 for success.
using System;
using System.Runtime.InteropServices;

namespace Cyvavio
{
  public enum OperationStatus : int
  {
    Success = 0,
    Failure,
  }

  /// <summary>
  /// Numbered as the engine's VehicleConnectionState (Unavailable 0 ... Connected 3), which GameService casts into it.
  /// </summary>
  public enum ConnectionState : int
  {
    Unavailable = 0,
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    // A state not known; the match setup screens and Lobby test for it.
    Invalid,
    Unknown = Invalid,
  }

  /// <summary>
  /// Cast to ConnectionState by Vehicle.SetDesiredConnectionState, so the values match it.
  /// </summary>
  public enum DesiredConnectionState : int
  {
    Disconnected = ConnectionState.Disconnected,
    Connected = ConnectionState.Connected,
  }

  /// <summary>
  /// Read as flags (Vehicle.IsLowBattery, IsCharging). Numbered as the engine's VehicleBatteryState (Low 1, Full 2,
  /// OnCharger 4), which GameService casts into it.
  /// </summary>
  [Flags]
  public enum BatteryState : int
  {
    None = 0,
    LowBattery = 1 << 0,
    Full = 1 << 1,
    Charging = 1 << 2,
    // The name the garage's detail screen reads the charging flag by.
    OnCharger = Charging,
  }

  public enum Proximity : int
  {
    Unknown = 0,
    Immediate,
    Near,
    Far,
  }

  public enum UpdateType : int
  {
    Appeared = 0,
    Disappeared,
    // The name BatteryCheck_VehicleHandler reads an appearance by.
    Add = Appeared,
  }

  public enum FirmwareUpdateStatus : int
  {
    Success = 0,
    Failure,
  }

  /// <summary>
  /// Passed to the plug-in as raw flag bits.
  /// </summary>
  [Flags]
  public enum FirmwareUpdateOptions : uint
  {
    None = 0,
    NoDisconnect = 1 << 0,
    Force = 1 << 1,
    Bootloader = 1 << 2,
  }
}

namespace Cyvavio.Bridge
{
  /// <summary>
  /// What a car advertises, as the plug-in lays it out (read with Marshal.PtrToStructure).
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct AdvertisementData
  {
    public ushort FirmwareVersion;
    public int RSSI;
    public Proximity Proximity;
    public BatteryState BatteryState;
    public ConnectionState ConnectionState;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string UTF8Name;
  }
}
