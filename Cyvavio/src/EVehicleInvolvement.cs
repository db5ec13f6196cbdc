/// <summary>
/// Which vehicle list of a script config an SdkScriptConfigVehicleElement fills: controlled or involved vehicles.
/// </summary>
public enum EVehicleInvolvement {
  Controlled,
  Involved
}
