namespace Cyvavio {
  /// <summary>
  /// What the developer settings screens ask of the app beyond ApplicationServices.home (version,
  /// device id, test crashes): recovering the vehicles' Bluetooth link.
  /// </summary>
  public static partial class ApplicationServices {
    /// <summary>Has the vehicle services drop the vehicles they lost, so discovery finds them anew.</summary>
    public static void RecoverBLE() {
      Cyvavio.Bridge.VehicleServices.RefreshExpiredVehicles();
    }
  }
}
