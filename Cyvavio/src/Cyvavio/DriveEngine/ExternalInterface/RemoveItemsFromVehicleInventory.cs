/*
 * Serializes a one-byte vehicle type id followed by up to 65535 Item entries. The list is prefixed
 * by a two-byte little-endian count, and each entry is read and written by Item's own reader
 * constructor and Pack. The items setter enforces the 65535 limit so Pack's ushort cast never
 * truncates. Size estimates the packed length from the entry count. Equality compares the id and
 * the entries, while the hash uses only the id.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class RemoveItemsFromVehicleInventory {
  private byte _vehicleTypeId;
  private Item[] _items;
  
  public RemoveItemsFromVehicleInventory() {}
  public RemoveItemsFromVehicleInventory(byte vehicleTypeId, Item[] items) {
    this.vehicleTypeId = vehicleTypeId;
    this.items = items;
  }
  
  public RemoveItemsFromVehicleInventory(Stream stream)  {
    Unpack(stream);
  }
  
  public RemoveItemsFromVehicleInventory(BinaryReader reader)  {
    Unpack(reader);
  }
  
  
  public byte  vehicleTypeId {
    get { return _vehicleTypeId; }
    set { _vehicleTypeId = value; }
  }
  
  public Item[]  items {
    get { return _items; }
    // The check runs once at assignment; since an array's length is fixed after that, the ushort
    // count written by Pack stays exact.
    set { if (value != null && value.LongLength > 65535) throw new System.ArgumentException("items variable-length array is too long. Must be less than or equal to 65535.", "value");
      _items = value; }
  }
  
  
  
  public RemoveItemsFromVehicleInventory Initialize(byte vehicleTypeId, Item[] items) {
    this.vehicleTypeId = vehicleTypeId;
    this.items = items;
    return this;
  }
  
  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }
  
  public void Unpack(BinaryReader reader) {
    _vehicleTypeId = reader.ReadByte();
    // The count is a little-endian ushort, so bytes 01 03 00 followed by three Item records yield
    // id 1 and three items.
    Int32 itemsLength = (Int32)(reader.ReadUInt16());
    _items = new Item[itemsLength];
    for (int itemsIndex = 0; itemsIndex < itemsLength; itemsIndex++) {
      _items[itemsIndex] = new Item(reader);
    }
    
  }
  
  public void Pack (Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }
  
  public void Pack(BinaryWriter writer) {
    writer.Write(_vehicleTypeId);
    if (_items != null) {
      writer.Write((ushort)_items.Length);
      for (int itemsIndex = 0; itemsIndex < _items.Length; itemsIndex++) {
        // Packing stops with an exception at the first null entry, after the id, the count and any
        // earlier entries have already been written to the stream.
        if (_items[itemsIndex] == null) throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
        _items[itemsIndex].Pack(writer);
      }
    }
    else {
      // A null array is written as a two-byte zero, and reading it back gives an empty array
      // rather than null.
      writer.Write((ushort)0);
    }
  }
  
  public int Size {
    get {
      int size = 0;
      size += 1;
      // items variable-length array
      size += 2;
      if (items != null) {
        // Each item is counted as 8 bytes, so id plus three items gives 1 + 2 + 3*8 = 27.
        size += items.Length * 8;
      }
      return size;
    }
  }
  
  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (object.ReferenceEquals(a1, a2)) return true;
    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) return false;
    if (a1.Count != a2.Count) return false;
    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i])) return false;
    }
    return true;
  }
  
  public static bool operator ==(RemoveItemsFromVehicleInventory a, RemoveItemsFromVehicleInventory b) {
    if (object.ReferenceEquals(a, null)) return object.ReferenceEquals(b, null);
    return a.Equals(b);
  }
  
  public static bool operator !=(RemoveItemsFromVehicleInventory a, RemoveItemsFromVehicleInventory b) {
    return !(a == b);
  }
  
  public override bool Equals(object obj) {
    return this.Equals(obj as RemoveItemsFromVehicleInventory);
  }
  
  public bool Equals(RemoveItemsFromVehicleInventory p) {
    if (object.ReferenceEquals(p, null)) return false;
    // Entries are compared with their own Equals. A null array differs from an empty one, even
    // though both pack identically.
    return (
      this._vehicleTypeId.Equals(p._vehicleTypeId) && 
      ArrayEquals(this._items, p._items)
      );
  }
  
  public override int GetHashCode() {
    int a = 17;
    // Only the byte id is hashed, so id 1 gives 17*23 + 1 = 392 whatever the items are.
    a = a * 23 + this._vehicleTypeId.GetHashCode();
    return a;
  }
}
}
