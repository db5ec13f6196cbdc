/**
 * Automatically generated file. DO NOT MODIFY!
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {

/// <summary>
/// Carries a list of Mission values, packed as a one-byte count followed by each mission's own
/// bytes. The setter caps the array at 255 entries so the count fits in a byte, and Unpack reads
/// that byte and then builds that many missions in order from the same reader. Size adds each
/// mission's own Size instead of a fixed width per entry. A null array packs as a zero count and so
/// unpacks as an empty array.
/// </summary>
public class MissionsListUpdated  {
  private Mission[] _missions;

  public MissionsListUpdated() {
  }

  public MissionsListUpdated(Mission[] missions) {
    this.missions = missions;
  }

  public MissionsListUpdated(Stream stream) {
    Unpack(stream);
  }

  public MissionsListUpdated(BinaryReader reader) {
    Unpack(reader);
  }

  public Mission[] missions {
    get { return _missions; }
    set {
      // 255 is the largest count one byte can hold; a null array is allowed and packs as zero.
      if (value != null && value.LongLength > 255) {
        throw new System.ArgumentException("missions variable-length array is too long. Must be less than or equal to 255.", "value");
      }
      _missions = value;
    }
  }

  // initialize instance variables to values
    public MissionsListUpdated Initialize(Mission[]  missions) {
    this.missions = missions;
    return this;
  }

  public void Unpack(Stream stream) {
    var reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
   // ReadByte gives 0..255, the same range the setter allows.
   int missions_length = reader.ReadByte();
   _missions = new Mission[missions_length];
   for (int missions_index=0; missions_index < missions_length; missions_index++) {
    _missions[missions_index] = new Mission(reader);
   }
  }

  public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
   if (_missions != null) {
    // The setter has already kept Length at or below 255, so the byte cast keeps the true count.
    writer.Write((byte) _missions.Length);
    for (int missions_index=0; missions_index < _missions.Length; missions_index++) {
        if (_missions[missions_index] == null) {
         // Thrown after the count and the earlier missions are already written to the writer.
         throw new System.InvalidOperationException ("Arrays in messages may not have null entries.");
        }

    _missions[missions_index].Pack(writer);
    }
   }
   else {
    writer.Write((byte) 0);
   }
  }
  public int Size {
    get {
      int size = 0;
      // One byte for the count; for example, two missions of sizes 10 and 12 give 1 + 10 + 12 =
      // 23.
      size += 1;
      if (missions != null) {
      for (int missions_index=0; missions_index < missions.Length; missions_index++) {
        if (missions[missions_index] == null) {
         // A null entry makes Size throw, just as Pack does, instead of counting it as zero.
         throw new System.InvalidOperationException ("Messages may not have null members.");
        }

      size += missions[missions_index].Size;
      }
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

  public static bool operator ==(MissionsListUpdated a, MissionsListUpdated b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(MissionsListUpdated a, MissionsListUpdated b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    return Equals (obj as MissionsListUpdated);
  }

  public bool Equals(MissionsListUpdated p)
  {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
        return false;
    }

        // A null array and an empty one compare unequal, although both pack to a single zero byte.
        return (ArrayEquals(_missions, p._missions));
  }

  public override int GetHashCode()
  {
    // The missions are left out of the hash, so every instance hashes to 17.
    int hash = 17;
    return hash;
  }
} // end class MissionsListUpdated
} // end namespace Cyvavio.DriveEngine.ExternalInterface
