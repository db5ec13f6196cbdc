/**
 * Automatically generated file. DO NOT MODIFY!
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {

/// <summary>
/// Carries a list of Upgrade values, packed as a two-byte little-endian count followed by each
/// upgrade's own bytes. The setter caps the array at 65535 entries so the count fits the ushort
/// written by Pack, and Unpack reads the count and then builds that many upgrades in order from the
/// same reader. A null array packs as a zero count and so unpacks as an empty array rather than
/// null.
/// </summary>
public class UpgradesInventoryUpdated  {
  private Upgrade[] _upgrades;

  public UpgradesInventoryUpdated() {
  }

  public UpgradesInventoryUpdated(Upgrade[] upgrades) {
    this.upgrades = upgrades;
  }

  public UpgradesInventoryUpdated(Stream stream) {
    Unpack(stream);
  }

  public UpgradesInventoryUpdated(BinaryReader reader) {
    Unpack(reader);
  }

  public Upgrade[] upgrades {
    get { return _upgrades; }
    set {
      // Null is allowed and means no upgrades; only the length is checked here, not the entries.
      if (value != null && value.LongLength > 65535) {
        throw new System.ArgumentException("upgrades variable-length array is too long. Must be less than or equal to 65535.", "value");
      }
      _upgrades = value;
    }
  }

  // initialize instance variables to values
    public UpgradesInventoryUpdated Initialize(Upgrade[]  upgrades) {
    // Runs through the setter, so the 65535 cap still applies, then returns this for chaining.
    this.upgrades = upgrades;
    return this;
  }

  public void Unpack(Stream stream) {
    var reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
   // ReadUInt16 keeps the count within 0..65535, matching the setter's cap.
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
   if (_upgrades != null) {
    // The setter and Unpack both keep Length at or below 65535, so the ushort cast does not
    // truncate.
    writer.Write((ushort) _upgrades.Length);
    for (int upgrades_index=0; upgrades_index < _upgrades.Length; upgrades_index++) {
        if (_upgrades[upgrades_index] == null) {
         // Thrown after the count and the earlier upgrades have already gone to the writer.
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
      size += 2;
      if (upgrades != null) {
      // Eight bytes per upgrade plus the two-byte count, so four upgrades give 2 + 4 * 8 = 34.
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

  public static bool operator ==(UpgradesInventoryUpdated a, UpgradesInventoryUpdated b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(UpgradesInventoryUpdated a, UpgradesInventoryUpdated b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    return Equals (obj as UpgradesInventoryUpdated);
  }

  public bool Equals(UpgradesInventoryUpdated p)
  {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
        return false;
    }

        // Null and empty arrays compare unequal here, though both pack to the same two zero bytes.
        return (ArrayEquals(_upgrades, p._upgrades));
  }

  public override int GetHashCode()
  {
    // The upgrades are not hashed, so every instance hashes to 17.
    int hash = 17;
    return hash;
  }
} // end class UpgradesInventoryUpdated
} // end namespace Cyvavio.DriveEngine.ExternalInterface
