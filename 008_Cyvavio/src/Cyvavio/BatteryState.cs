using System;

namespace Cyvavio {
  /// <summary>
  /// A vehicle's battery flags as the engine reports them (the bits of Cyvavio.DriveEngine.VehicleBatteryState):
  /// low, full, on the charger. Low and Charging are the names some callers use for the same bits.
  /// </summary>
  [Flags]
  public enum BatteryState : int {
    Normal = 0x00,
    LowBattery = 0x01,
    Full = 0x02,
    OnCharger = 0x04,
    Low = LowBattery,
    Charging = OnCharger
  }
}
