/*
 * Holds a list of unsigned 32-bit upgrade ids and moves it to and from bytes. The layout is a
 * little-endian ushort count followed by four bytes per id. Pack and Unpack read and write the
 * same layout, and each Stream overload wraps the stream in a BinaryReader or BinaryWriter and
 * passes it on. Size gives the byte length ahead of packing, and two instances are equal when
 * their id lists match in order.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Cyvavio.DriveEngine.ExternalInterface {
  public class NewUpgradesUpdated {
    /// <summary>
    /// A null value packs as a zero count, but after Unpack the field always holds an array,
    /// possibly empty.
    /// </summary>
    private uint[] _upgradeIds = default(uint[]);

    public NewUpgradesUpdated() {
    }

    public NewUpgradesUpdated(
        uint[] upgradeIds) {
      this.upgradeIds = upgradeIds;
    }

    public NewUpgradesUpdated(System.IO.Stream stream) {
      Unpack(stream);
    }

    public NewUpgradesUpdated(System.IO.BinaryReader reader) {
      Unpack(reader);
    }

    public uint[] upgradeIds {
      get { return _upgradeIds; }
      set {
        // Limited to 65535 elements because the count is written as a two-byte ushort.
        if (value != null && ((Array)value).LongLength > 65535) {
          throw new System.ArgumentException("upgradeIds variable-length array is too long. Must be less than or equal to 65535.", "value");
        }
        _upgradeIds = value;
      }
    }
    /// <summary>
    /// Validates through the property like the constructor does, then returns this for chaining.
    /// </summary>
    public NewUpgradesUpdated Initialize(
        uint[] upgradeIds) {
      this.upgradeIds = upgradeIds;
      return this;
    }

    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader) {
        // The length prefix is two bytes, so at most 65535 ids follow. The stream must supply four
        // bytes for each, or BinaryReader throws EndOfStreamException.
        int upgradeIds_length = reader.ReadUInt16();
        _upgradeIds = new uint[upgradeIds_length];
        for (int i = 0; i < upgradeIds_length; i++) {
          _upgradeIds[i] = 
              reader.ReadUInt32();
        }
    }

    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer) {
      // A null array and an empty array produce identical output, a single zero count.
      if (_upgradeIds != null) {
        writer.Write((ushort)_upgradeIds.Length);
        for (int i = 0; i < _upgradeIds.Length; i++) {
        writer.Write(_upgradeIds[i]);
        }
      }
      else {
        writer.Write((ushort)0);
      }
    }

    /// <summary>
    /// Two bytes for the count plus four per id. For example, five ids take 2 + 20 = 22 bytes.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 2;
        if (upgradeIds != null) {
          size += upgradeIds.Length * 4;
        }
        return size;
      }
    }

    /// <summary>
    /// Returns true for the same reference or for equal counts with pairwise equal elements. It
    /// returns false when exactly one list is null, so null differs from an empty array here.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (System.Object.ReferenceEquals(a1, a2)) {
        return true;
      }

      if (System.Object.ReferenceEquals (a1, null) || System.Object.ReferenceEquals (a2, null)) {
        return false;
      }

      if (a1.Count != a2.Count) {
        return false;
      }

      for (int i = 0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Two nulls are equal; otherwise the work goes to Equals, which returns false when only b is
    /// null.
    /// </summary>
    public static bool operator ==(NewUpgradesUpdated a, NewUpgradesUpdated b) {
      // If both are null, or both are same instance, return true.
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }

      return a.Equals(b);
    }

    public static bool operator !=(NewUpgradesUpdated a, NewUpgradesUpdated b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as NewUpgradesUpdated);
    }

    public bool Equals(NewUpgradesUpdated p) {
      // If parameter is null, return false.
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      // Return true if the fields match.
      return ArrayEquals(_upgradeIds, p._upgradeIds);
    }

    /// <summary>
    /// A constant hash, which stays consistent with Equals because any two instances hash alike.
    /// </summary>
    public override int GetHashCode() {
      var result = 17;
      return result;
    }
  } // NewUpgradesUpdated
} // Cyvavio.DriveEngine.ExternalInterface
