/*
 * Carries one 32-bit item id and converts it to and from four little-endian bytes. The Stream
 * overloads wrap the stream in a fresh reader or writer and defer to the BinaryReader/BinaryWriter
 * overloads, so both paths use the same layout. Equality and the hash depend only on the id.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Cyvavio.DriveEngine.ExternalInterface {
public class ItemNoLongerNew {
  private uint _itemId;
  
  /// <summary>
  /// A new message starts with id 0, which packs as four zero bytes.
  /// </summary>
  public ItemNoLongerNew() {_itemId = 0;}
  public ItemNoLongerNew(uint itemId) {
    this.itemId = itemId;
  }
  
  /// <summary>
  /// Reading starts at the stream's current position and advances it by four bytes. If fewer bytes
  /// remain, the reader throws EndOfStreamException.
  /// </summary>
  public ItemNoLongerNew(Stream stream)  {
    Unpack(stream);
  }
  
  public ItemNoLongerNew(BinaryReader reader)  {
    Unpack(reader);
  }
  
  
  public uint  itemId {
    get { return _itemId; }
    set { _itemId = value; }
  }
  
  
  
  public ItemNoLongerNew Initialize(uint itemId) {
    this.itemId = itemId;
    return this;
  }
  
  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }
  
  public void Unpack(BinaryReader reader) {
    _itemId = reader.ReadUInt32();
    
  }
  
  public void Pack (Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }
  
  public void Pack(BinaryWriter writer) {
    writer.Write(_itemId);
  }
  
  public int Size {
    get {
      int size = 0;
      // The message has a fixed size because the uint id always packs to exactly four bytes.
      size += 4;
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
  
  public static bool operator ==(ItemNoLongerNew a, ItemNoLongerNew b) {
    if (object.ReferenceEquals(a, null)) return object.ReferenceEquals(b, null);
    return a.Equals(b);
  }
  
  public static bool operator !=(ItemNoLongerNew a, ItemNoLongerNew b) {
    return !(a == b);
  }
  
  public override bool Equals(object obj) {
    return this.Equals(obj as ItemNoLongerNew);
  }
  
  public bool Equals(ItemNoLongerNew p) {
    if (object.ReferenceEquals(p, null)) return false;
    return (
      this._itemId.Equals(p._itemId)
      );
  }
  
  public override int GetHashCode() {
    int a = 17;
    // uint hashes to its own bits, so id 5 gives 17*23 + 5 = 396.
    a = a * 23 + this._itemId.GetHashCode();
    return a;
  }
}
}
