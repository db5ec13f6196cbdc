/**
 * Automatically generated file. DO NOT MODIFY!
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface {

/// <summary>
/// Carries one vehicle type id together with a list of Item values. The packed form is the id as
/// eight little-endian bytes, then a two-byte item count, then each item's own bytes, and Unpack
/// reads them back in that same order. The setter caps the list at 65535 entries so the count fits
/// its ushort. A null list packs as a zero count and unpacks as an empty array.
/// </summary>
public class VehicleItemsUpdated  {
  private ulong _vehicleTypeId;
  private Item[] _items;

  public VehicleItemsUpdated() {
  }

  public VehicleItemsUpdated(ulong vehicleTypeId, Item[] items) {
    // The items go through the property setter, so an array over 65535 entries throws here.
    this.vehicleTypeId = vehicleTypeId;
    this.items = items;
  }

  public VehicleItemsUpdated(Stream stream) {
    Unpack(stream);
  }

  public VehicleItemsUpdated(BinaryReader reader) {
    Unpack(reader);
  }

  public ulong vehicleTypeId {
    get { return _vehicleTypeId; }
    set {
      _vehicleTypeId = value;
    }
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
    public VehicleItemsUpdated Initialize(ulong  vehicleTypeId, Item[]  items) {
    this.vehicleTypeId = vehicleTypeId;
    this.items = items;
    return this;
  }

  public void Unpack(Stream stream) {
    var reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
   // The id comes first, so the count is read from the bytes after it, and then that many items
   // are read in order.
   _vehicleTypeId = reader.ReadUInt64();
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
   // The id is written before the count, mirroring the read order in Unpack.
   writer.Write(_vehicleTypeId);
   if (_items != null) {
    writer.Write((ushort) _items.Length);
    for (int items_index=0; items_index < _items.Length; items_index++) {
        if (_items[items_index] == null) {
         // Thrown after the id, the count and the earlier items are already written to the writer.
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
      // Eight bytes for the id and two for the count, plus eight per item, so two items give 8 + 2
      // + 2 * 8 = 26.
      size += 8;
      size += 2;
      if (items != null) {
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

  public static bool operator ==(VehicleItemsUpdated a, VehicleItemsUpdated b)
  {
    // If both are null, or both are same instance, return true.
    if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
    }

    return a.Equals(b);
  }

  public static bool operator !=(VehicleItemsUpdated a, VehicleItemsUpdated b)
  {
    return !(a == b);
  }

  public override bool Equals(object obj)
  {
    return Equals (obj as VehicleItemsUpdated);
  }

  public bool Equals(VehicleItemsUpdated p)
  {
    // If parameter is null, return false.
    if (ReferenceEquals(p, null)) {
        return false;
    }

        // The id is compared first; the item arrays are compared only when the ids match, and a
        // null array does not equal an empty one.
        return (_vehicleTypeId.Equals(p._vehicleTypeId)) && (ArrayEquals(_items, p._items));
  }

  public override int GetHashCode()
  {
    int hash = 17;
    // Only the id is hashed, so instances that differ only in their items share a hash and Equals
    // alone tells them apart.
    hash = hash * 23 + _vehicleTypeId.GetHashCode();
    return hash;
  }
} // end class VehicleItemsUpdated
} // end namespace Cyvavio.DriveEngine.ExternalInterface
