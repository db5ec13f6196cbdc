/*
 * Orders vehicles for selection by a chain of tie-breakers. Vehicles without the low-battery flag
 * come first, then the slot commander's preferred model, then trucks, then OverDrive vehicles,
 * then the rest, and finally vehicles on a charger before those off it. Each step is consulted
 * only when the previous one ties, and a lower result sorts earlier in an ascending sort.
 */
using Cyvavio.Models;
using Cyvavio.MatchService;
using System.Collections.Generic;
using Vehicle = Cyvavio.Models.Vehicle;

public class VehicleComparer : IComparer<Vehicle>
{
  public VehicleComparer()
  {
  }

  /// <summary>
  /// Read whenever battery states tie, so it must be set before sorting.
  /// </summary>
  public Slot Slot { get; set; }

  private int CompareBatteryState(Vehicle a, Vehicle b)
  {
    bool aLow = ((a.BatteryState & Cyvavio.BatteryState.LowBattery) == Cyvavio.BatteryState.LowBattery);
    bool bLow = ((b.BatteryState & Cyvavio.BatteryState.LowBattery) == Cyvavio.BatteryState.LowBattery);
    return aLow.CompareTo(bLow);
  }

  /// <summary>
  /// Negating the match makes the preferred model compare as false, which orders before true; a
  /// slot without a commander always ties here.
  /// </summary>
  private int CompareCommanderPreference(Vehicle a, Vehicle b)
  {
    if (Slot.IsCommander)
    {
      CommanderType commander = CommanderType.GetCommanderType(Slot.CommanderID);
      byte preferedVehicleId = commander.PreferenceVehicleId;
      bool aPreffered = !(a.ModelId == preferedVehicleId);
      bool bPreffered = !(b.ModelId == preferedVehicleId);
      return aPreffered.CompareTo(bPreffered);
    }
    return 0;
  }

  /// <summary>
  /// A lower rank sorts first: truck 0, OverDrive 1, anything else 2. OverDrive is checked first,
  /// so a vehicle with both flags ranks 1.
  /// </summary>
  private int GetVehiclePrecedence(Vehicle a)
  {
    var aMatchVehicle = new Cyvavio.MatchService.Vehicle(a.UuId);
    if (aMatchVehicle.IsOverDrive)
    {
      return 1;
    }
    else if (aMatchVehicle.IsTruck)
    {
      return 0;
    }
    return 2;
  }

  private int CompareVehicleCategory(Vehicle a, Vehicle b)
  {
    int aRank = GetVehiclePrecedence(a);
    int bRank = GetVehiclePrecedence(b);
    return aRank.CompareTo(bRank);
  }

  private int CompareOnCharger(Vehicle a, Vehicle b)
  {
    return (!a.IsOnCharger()).CompareTo(!b.IsOnCharger());
  }

  public int Compare(Vehicle a, Vehicle b)
  {
    int batteryCompare = CompareBatteryState(a, b);
    if (batteryCompare == 0)
    {
      int preferedCompare = CompareCommanderPreference(a, b);
      if (preferedCompare == 0)
      {
        int categoryCompare = CompareVehicleCategory(a, b);
        if (categoryCompare == 0)
        {
          return CompareOnCharger(a, b);
        }
        else
        {
          return categoryCompare;
        }
      }
      else
      {
        return preferedCompare;
      }
    }
    else
    {
      return batteryCompare;
    }
  }
}
