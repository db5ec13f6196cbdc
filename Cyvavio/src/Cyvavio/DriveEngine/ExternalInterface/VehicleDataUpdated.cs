/**
 * Automatically generated file. DO NOT MODIFY!
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {

/// <summary>
/// Carries nine fixed-width numbers for one vehicle and packs them in a fixed order and layout:
/// each ulong takes eight bytes and each uint four, little-endian, with no length prefix or header.
/// Pack and Unpack must list the fields in the same order, and Size must add up the same widths, so
/// a change to one field's type or position has to be made in all three. The setters do no
/// validation, so any value, zero included, is accepted.
/// </summary>
public class VehicleDataUpdated  {
  /// <summary>
  /// The field order here matches the order used on the wire by Pack and Unpack.
  /// </summary>
  private ulong _vehicleTypeId;
  private ulong _xp;
  private uint _level;
  private uint _xpForCurrentLevel;
  private uint _xpForNextLevel;
  private uint _upgradeCapacity;
  private ulong _distanceDriven;
  private uint _powerPointsForCurrentLevel;
  private ulong _timesSelected;

  public VehicleDataUpdated() {
  }

  public VehicleDataUpdated(ulong vehicleTypeId, ulong xp, uint level, uint xpForCurrentLevel, uint xpForNextLevel, uint upgradeCapacity, ulong distanceDriven, uint powerPointsForCurrentLevel, ulong timesSelected) {
    // No setter checks its value, so this constructor cannot throw.
    this.vehicleTypeId = vehicleTypeId;
    this.xp = xp;
    this.level = level;
    this.xpForCurrentLevel = xpForCurrentLevel;
    this.xpForNextLevel = xpForNextLevel;
    this.upgradeCapacity = upgradeCapacity;
    this.distanceDriven = distanceDriven;
    this.powerPointsForCurrentLevel = powerPointsForCurrentLevel;
    this.timesSelected = timesSelected;
  }

  public VehicleDataUpdated(Stream stream) {
    // All nine fields are read from the stream; missing bytes surface as the reader's
    // end-of-stream exception.
    Unpack(stream);
  }

  public VehicleDataUpdated(BinaryReader reader) {
    Unpack(reader);
  }

  public ulong vehicleTypeId {
    get { return _vehicleTypeId; }
    set {
      _vehicleTypeId = value;
    }
  }

  public ulong xp {
    get { return _xp; }
    set {
      _xp = value;
    }
  }

  public uint level {
    get { return _level; }
    set {
      _level = value;
    }
  }

  public uint xpForCurrentLevel {
    get { return _xpForCurrentLevel; }
    set {
      _xpForCurrentLevel = value;
    }
  }

  public uint xpForNextLevel {
    get { return _xpForNextLevel; }
    set {
      _xpForNextLevel = value;
    }
  }

  public uint upgradeCapacity {
    get { return _upgradeCapacity; }
    set {
      _upgradeCapacity = value;
    }
  }

  public ulong distanceDriven {
    get { return _distanceDriven; }
    set {
      _distanceDriven = value;
    }
  }

  public uint powerPointsForCurrentLevel {
    get { return _powerPointsForCurrentLevel; }
    set {
      _powerPointsForCurrentLevel = value;
    }
  }

  public ulong timesSelected {
    get { return _timesSelected; }
    set {
      _timesSelected = value;
    }
  }

  // initialize instance variables to values
    public VehicleDataUpdated Initialize(ulong  vehicleTypeId, ulong  xp, uint  level, uint  xpForCurrentLevel, uint  xpForNextLevel, uint  upgradeCapacity, ulong  distanceDriven, uint  powerPointsForCurrentLevel, ulong  timesSelected) {
    // Same assignments as the full constructor, but made on an existing instance, which is
    // returned for chaining.
    this.vehicleTypeId = vehicleTypeId;
    this.xp = xp;
    this.level = level;
    this.xpForCurrentLevel = xpForCurrentLevel;
    this.xpForNextLevel = xpForNextLevel;
    this.upgradeCapacity = upgradeCapacity;
    this.distanceDriven = distanceDriven;
    this.powerPointsForCurrentLevel = powerPointsForCurrentLevel;
    this.timesSelected = timesSelected;
    return this;
  }

  public void Unpack(Stream stream) {
    var reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
   // Fields are read back in wire order; reading them in a different order from Pack would give
   // every later field the wrong bytes.
   _vehicleTypeId = reader.ReadUInt64();
   _xp = reader.ReadUInt64();
   _level = reader.ReadUInt32();
   _xpForCurrentLevel = reader.ReadUInt32();
   _xpForNextLevel = reader.ReadUInt32();
   _upgradeCapacity = reader.ReadUInt32();
   _distanceDriven = reader.ReadUInt64();
   _powerPointsForCurrentLevel = reader.ReadUInt32();
   _timesSelected = reader.ReadUInt64();
  }

  public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
   // Each Write overload is picked by the field's type, so a ulong writes eight bytes and a uint
   // four.
   writer.Write(_vehicleTypeId);
   writer.Write(_xp);
   writer.Write(_level);
   writer.Write(_xpForCurrentLevel);
   writer.Write(_xpForNextLevel);
   writer.Write(_upgradeCapacity);
   writer.Write(_distanceDriven);
   writer.Write(_powerPointsForCurrentLevel);
   writer.Write(_timesSelected);
  }
  public int Size {
    get {
      int size = 0;
      // The widths in wire order give 8 + 8 + 4 + 4 + 4 + 4 + 8 + 4 + 8 = 52 bytes, the same for
      // every instance.
      size += 8;
      size += 8;
      size += 4;
      size += 4;
      size += 4;
      size += 4;
      size += 8;
      size += 4;
      size += 8;
      return size;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
  {
    // Same list or both null gives true, one null or differing counts gives false, and otherwise
    // elements are compared in order with the first list's Equals.
    if (ReferenceEquals(a1, a2))
        return true;

    if (ReferenceEquals(a1, null) ||
        ReferenceEquals(a2, null))
        return false;

    if (a1.Count != a2.Count)
        return false;

    for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i]))
            return false;
    }

    return true;
  }

  public static bool operator ==(VehicleDataUpdated a, VehicleDataUpdated b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
    }

    // a is non-null here, and Equals returns false for a null b.
    return a.Equals(b);
  }

  public static bool operator !=(VehicleDataUpdated a, VehicleDataUpdated b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    // The as cast yields null for any other type, so such comparisons return false.
    return Equals (obj as VehicleDataUpdated);
  }

  public bool Equals(VehicleDataUpdated p)
  {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
        return false;
    }

        // Equal only when all nine fields match; the && chain stops at the first field that
        // differs.
        return (_vehicleTypeId.Equals(p._vehicleTypeId)) && (_xp.Equals(p._xp)) && (_level.Equals(p._level)) && (_xpForCurrentLevel.Equals(p._xpForCurrentLevel)) && (_xpForNextLevel.Equals(p._xpForNextLevel)) && (_upgradeCapacity.Equals(p._upgradeCapacity)) && (_distanceDriven.Equals(p._distanceDriven)) && (_powerPointsForCurrentLevel.Equals(p._powerPointsForCurrentLevel)) && (_timesSelected.Equals(p._timesSelected));
  }

  public override int GetHashCode()
  {
    int hash = 17;
    // Each step multiplies the running value by 23 and adds the next field's hash; for example, a
    // vehicleTypeId of 5 gives 17 * 23 + 5 = 396 after this step, and int overflow in later steps
    // wraps in the default unchecked context.
    hash = hash * 23 + _vehicleTypeId.GetHashCode();
    hash = hash * 23 + _xp.GetHashCode();
    hash = hash * 23 + _level.GetHashCode();
    hash = hash * 23 + _xpForCurrentLevel.GetHashCode();
    hash = hash * 23 + _xpForNextLevel.GetHashCode();
    hash = hash * 23 + _upgradeCapacity.GetHashCode();
    hash = hash * 23 + _distanceDriven.GetHashCode();
    hash = hash * 23 + _powerPointsForCurrentLevel.GetHashCode();
    hash = hash * 23 + _timesSelected.GetHashCode();
    return hash;
  }
} // end class VehicleDataUpdated
} // end namespace Cyvavio.DriveEngine.ExternalInterface
