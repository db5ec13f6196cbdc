/**
 * Automatically generated file. DO NOT MODIFY!
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {

/// <summary>
/// Carries a list of Item values, packed as a two-byte little-endian count followed by each item's
/// own bytes. The property setter caps the array at 65535 entries so the count fits the ushort that
/// Pack writes, and Unpack reads that count and then builds that many items in turn from the same
/// reader. A null array packs as a count of zero and so unpacks as an empty array, not null.
/// </summary>
public class ItemsInventoryUpdated  {
  private Item[] _items;

  public ItemsInventoryUpdated() {
  }

  public ItemsInventoryUpdated(Item[] items) {
    this.items = items;
  }

  public ItemsInventoryUpdated(Stream stream) {
    Unpack(stream);
  }

  public ItemsInventoryUpdated(BinaryReader reader) {
    Unpack(reader);
  }

  public Item[] items {
    get { return _items; }
    set {
      // Null is allowed and packs as an empty list; only the length is checked, not the entries.
      if (value != null && value.LongLength > 65535) {
        throw new System.ArgumentException("items variable-length array is too long. Must be less than or equal to 65535.", "value");
      }
      _items = value;
    }
  }

  // initialize instance variables to values
    public ItemsInventoryUpdated Initialize(Item[]  items) {
    this.items = items;
    return this;
  }

  public void Unpack(Stream stream) {
    var reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
   // ReadUInt16 limits the count to 0..65535, matching the setter's cap; items must be read in the
   // same order Pack wrote them.
   int items_length = reader.ReadUInt16();
   _items = new Item[items_length];
   for (int items_index=0; items_index < items_length; items_index++) {
    _items[items_index] = new Item(reader);
   }
  }

  public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
   if (_items != null) {
    // The cast cannot truncate, because both the setter and Unpack keep Length at or below 65535.
    writer.Write((ushort) _items.Length);
    for (int items_index=0; items_index < _items.Length; items_index++) {
        if (_items[items_index] == null) {
         // Thrown after the count and the earlier items are already written, so the writer is left
         // holding a partial message.
         throw new System.InvalidOperationException ("Arrays in messages may not have null entries.");
        }

    _items[items_index].Pack(writer);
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
      if (items != null) {
      // Eight bytes are counted per item on top of the two-byte count, so three items give 2 + 3 *
      // 8 = 26.
      size += items.Length * 8;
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

  public static bool operator ==(ItemsInventoryUpdated a, ItemsInventoryUpdated b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(ItemsInventoryUpdated a, ItemsInventoryUpdated b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    return Equals (obj as ItemsInventoryUpdated);
  }

  public bool Equals(ItemsInventoryUpdated p)
  {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
        return false;
    }

        // A null array and an empty one compare unequal here, even though both pack to the same
        // bytes.
        return (ArrayEquals(_items, p._items));
  }

  public override int GetHashCode()
  {
    // The items are not mixed into the hash, so every instance hashes to 17 and equal instances
    // always share a hash.
    int hash = 17;
    return hash;
  }
} // end class ItemsInventoryUpdated
} // end namespace Cyvavio.DriveEngine.ExternalInterface
