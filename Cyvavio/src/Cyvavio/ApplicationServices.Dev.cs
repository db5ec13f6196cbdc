using System;
using UnityEngine;

namespace Cyvavio {
  /// <summary>
  /// What the developer settings screens ask of the app besides its version, device id and test
  /// crashes (ApplicationServices.Diagnostics.cs): recovering the vehicles' Bluetooth link.
  /// </summary>
  public static partial class ApplicationServices {
    /// <summary>Has the vehicle services drop the vehicles they lost, so discovery finds them anew.</summary>
    public static void RecoverBLE() {
      Cyvavio.Bridge.VehicleServices.RefreshExpiredVehicles();
    }
  }
}
