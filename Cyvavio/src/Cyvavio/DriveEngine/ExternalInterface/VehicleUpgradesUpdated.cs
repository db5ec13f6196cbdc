/**
 * Automatically generated file. DO NOT MODIFY!
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {

/// <summary>
/// Carries one vehicle type id together with a list of Upgrade values. The packed form is the id as
/// eight little-endian bytes, then a two-byte upgrade count, then each upgrade's own bytes, and
/// Unpack reads them back in that same order. The setter caps the list at 65535 entries so the
/// count fits its ushort. A null list packs as a zero count and so unpacks as an empty array.
/// </summary>
public class VehicleUpgradesUpdated  {
  private ulong _vehicleTypeId;
  private Upgrade[] _upgrades;

  public VehicleUpgradesUpdated() {
  }

  public VehicleUpgradesUpdated(ulong vehicleTypeId, Upgrade[] upgrades) {
    this.vehicleTypeId = vehicleTypeId;
    // The upgrades go through the property setter, so an array over 65535 entries throws here.
    this.upgrades = upgrades;
  }

  public VehicleUpgradesUpdated(Stream stream) {
    Unpack(stream);
  }

  public VehicleUpgradesUpdated(BinaryReader reader) {
    Unpack(reader);
  }

  public ulong vehicleTypeId {
    get { return _vehicleTypeId; }
    set {
      _vehicleTypeId = value;
    }
  }

  public Upgrade[] upgrades {
    get { return _upgrades; }
    set {
      // Null is allowed and means no upgrades; only the length is checked, not the entries.
      if (value != null && value.LongLength > 65535) {
        throw new System.ArgumentException("upgrades variable-length array is too long. Must be less than or equal to 65535.", "value");
      }
      _upgrades = value;
    }
  }

  // initialize instance variables to values
    public VehicleUpgradesUpdated Initialize(ulong  vehicleTypeId, Upgrade[]  upgrades) {
    this.vehicleTypeId = vehicleTypeId;
    // Runs the same setter checks as the constructor and then returns this for chaining.
    this.upgrades = upgrades;
    return this;
  }

  public void Unpack(Stream stream) {
    var reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
   // The id comes first, so the two-byte count is read from the bytes after it and then that many
   // upgrades follow in order.
   _vehicleTypeId = reader.ReadUInt64();
   int upgrades_length = reader.ReadUInt16();
   _upgrades = new Upgrade[upgrades_length];
   for (int upgrades_index=0; upgrades_index < upgrades_length; upgrades_index++) {
    _upgrades[upgrades_index] = new Upgrade(reader);
   }
  }

  public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
   // The id is written before the count, mirroring Unpack's read order.
   writer.Write(_vehicleTypeId);
   if (_upgrades != null) {
    // The setter and Unpack both keep Length at or below 65535, so the ushort cast keeps the true
    // count.
    writer.Write((ushort) _upgrades.Length);
    for (int upgrades_index=0; upgrades_index < _upgrades.Length; upgrades_index++) {
        if (_upgrades[upgrades_index] == null) {
         // Thrown after the id, the count and the earlier upgrades have already been written.
         throw new System.InvalidOperationException ("Arrays in messages may not have null entries.");
        }

    _upgrades[upgrades_index].Pack(writer);
    }
   }
   else {
    writer.Write((ushort) 0);
   }
  }
  public int Size {
    get {
      int size = 0;
      // Eight bytes for the id and two for the count, plus eight per upgrade, so three upgrades
      // give 8 + 2 + 3 * 8 = 34.
      size += 8;
      size += 2;
      if (upgrades != null) {
      size += upgrades.Length * 8;
      }
      return size;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
  {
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

  public static bool operator ==(VehicleUpgradesUpdated a, VehicleUpgradesUpdated b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(VehicleUpgradesUpdated a, VehicleUpgradesUpdated b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    return Equals (obj as VehicleUpgradesUpdated);
  }

  public bool Equals(VehicleUpgradesUpdated p)
  {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
        return false;
    }

        // The arrays are compared only when the ids match, and a null array does not equal an
        // empty one.
        return (_vehicleTypeId.Equals(p._vehicleTypeId)) && (ArrayEquals(_upgrades, p._upgrades));
  }

  public override int GetHashCode()
  {
    int hash = 17;
    // Only the id is hashed, so instances that differ only in their upgrades share a hash and
    // Equals alone tells them apart.
    hash = hash * 23 + _vehicleTypeId.GetHashCode();
    return hash;
  }
} // end class VehicleUpgradesUpdated
} // end namespace Cyvavio.DriveEngine.ExternalInterface
