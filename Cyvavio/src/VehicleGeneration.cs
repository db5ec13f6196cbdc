/// <summary>The vehicle lines the vehicle finder and selection screens sort cars into.</summary>
public enum VehicleGeneration {
  Drive,
  OverDrive,
  Trucks
}
