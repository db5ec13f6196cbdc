/*
 * Holds a list of unsigned 32-bit item ids and converts it to and from a binary form: a two-byte
 * little-endian count, then each id as four little-endian bytes. Callers fill an instance through
 * a constructor, Initialize or the itemIds property and call Pack to write it. Building from a
 * stream or reader runs Unpack instead. Size predicts how many bytes Pack will write, and equality
 * compares the ids in order.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Cyvavio.DriveEngine.ExternalInterface {
  public class NewItemsUpdated {
    /// <summary>
    /// Stays null until it is set; Pack writes null as a zero count, and Unpack always leaves an
    /// array, which may be empty.
    /// </summary>
    private uint[] _itemIds = default(uint[]);

    public NewItemsUpdated() {
    }

    public NewItemsUpdated(
        uint[] itemIds) {
      this.itemIds = itemIds;
    }

    public NewItemsUpdated(System.IO.Stream stream) {
      Unpack(stream);
    }

    public NewItemsUpdated(System.IO.BinaryReader reader) {
      Unpack(reader);
    }

    public uint[] itemIds {
      get { return _itemIds; }
      set {
        // The 65535 cap matches the ushort count that Pack writes; a longer array would not fit
        // that two-byte prefix.
        if (value != null && ((Array)value).LongLength > 65535) {
          throw new System.ArgumentException("itemIds variable-length array is too long. Must be less than or equal to 65535.", "value");
        }
        _itemIds = value;
      }
    }
    /// <summary>
    /// Uses the same length check as the setter and returns this, so one instance can be refilled
    /// and passed on in a single expression.
    /// </summary>
    public NewItemsUpdated Initialize(
        uint[] itemIds) {
      this.itemIds = itemIds;
      return this;
    }

    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader) {
        // The count comes from a ushort, so it is at most 65535 and the array is allocated
        // directly without going through the setter.
        int itemIds_length = reader.ReadUInt16();
        _itemIds = new uint[itemIds_length];
        for (int i = 0; i < itemIds_length; i++) {
          _itemIds[i] = 
              reader.ReadUInt32();
        }
    }

    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer) {
      if (_itemIds != null) {
        writer.Write((ushort)_itemIds.Length);
        for (int i = 0; i < _itemIds.Length; i++) {
        writer.Write(_itemIds[i]);
        }
      }
      else {
        writer.Write((ushort)0);
      }
    }

    /// <summary>
    /// Example: three ids give 2 + 3 * 4 = 14 bytes, and null gives 2, which matches the zero count
    /// that Pack writes.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 2;
        if (itemIds != null) {
          size += itemIds.Length * 4;
        }
        return size;
      }
    }

    /// <summary>
    /// Compares the lists element by element with Equals. A null list and an empty one compare
    /// unequal, even though Pack writes both as the same zero count.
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

    public static bool operator ==(NewItemsUpdated a, NewItemsUpdated b) {
      // If both are null, or both are same instance, return true.
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }

      return a.Equals(b);
    }

    public static bool operator !=(NewItemsUpdated a, NewItemsUpdated b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as NewItemsUpdated);
    }

    public bool Equals(NewItemsUpdated p) {
      // If parameter is null, return false.
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      // Return true if the fields match.
      return ArrayEquals(_itemIds, p._itemIds);
    }

    /// <summary>
    /// Returns 17 for every instance, so instances that Equals finds equal always share a hash.
    /// </summary>
    public override int GetHashCode() {
      var result = 17;
      return result;
    }
  } // NewItemsUpdated
} // Cyvavio.DriveEngine.ExternalInterface
