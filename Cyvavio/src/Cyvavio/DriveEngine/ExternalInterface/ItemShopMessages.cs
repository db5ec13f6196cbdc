/*
 * Converts item-shop messages between objects and a compact binary layout, read with BinaryReader
 * and written with BinaryWriter. ItemShopItem is the leaf record. ItemShopSlot wraps one item,
 * CommanderPickItem wraps a slot, and CurrentShopItemsCallback carries up to 255 slots plus a
 * commander pick, while RequestCurrentItems, BuyItem, BuyCommanderItem and BuyItemCallback are the
 * smaller request and reply bodies. Each Pack writes its fields in a fixed order and hands nested
 * records to their own Pack, and Unpack must read them back in that same order. Strings and arrays
 * carry a one-byte length prefix, which is why the setters cap them at 255, and Size predicts the
 * packed byte count by summing the same pieces.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
  using System;
  using System.IO;
  using System.Text;
  using System.Collections.Generic;

  /// <summary>
  /// Leaf record of the wire format: a 4-byte id, a length-prefixed UTF-8 name, a 1-byte type and a
  /// 4-byte cost, in that order.
  /// </summary>
  public class ItemShopItem {
    private uint _itemId;
    private string _name;
    private ItemShopType _itemType;
    private uint _cost;

    /// <summary>
    /// Leaves name null. Pack writes a null name as length zero, and Unpack of that data yields an
    /// empty string, so a round trip of a default instance does not compare equal to the original.
    /// </summary>
    public ItemShopItem() {
    }

    /// <summary>
    /// Assigns through the setters, so an over-long name throws here just as it would on a later
    /// assignment.
    /// </summary>
    public ItemShopItem(uint itemId, string name, ItemShopType itemType, uint cost) {
      this.itemId = itemId;
      this.name = name;
      this.itemType = itemType;
      this.cost = cost;
    }

    /// <summary>
    /// The stream and reader constructors bypass the setters and fill every field straight from the
    /// data, so here each field is set only by Unpack.
    /// </summary>
    public ItemShopItem(Stream stream) {
      Unpack(stream);
    }

    public ItemShopItem(BinaryReader reader) {
      Unpack(reader);
    }

    //
    // Properties
    //
    public uint itemId {
      get { return _itemId; }
      set { _itemId = value; }
    }

    public string name {
      get { return _name; }
      set {
        // The 255-byte limit matches the single length byte Pack writes ahead of the UTF-8 bytes.
        // The check counts encoded bytes, not characters, so a name of 100 three-byte characters
        // (300 bytes) is rejected even though it has only 100 characters.
        if (value != null && !String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _name = value;
      }
    }

    public ItemShopType itemType {
      get { return _itemType; }
      set { _itemType = value; }
    }

    public uint cost {
      get { return _cost; }
      set { _cost = value; }
    }

    /// <summary>
    /// Assigns through the properties so the name length check runs, and returns this so the call
    /// can be chained after construction.
    /// </summary>
    public ItemShopItem Initialize(uint itemId, string name, ItemShopType itemType, uint cost) {
      this.itemId = itemId;
      this.name = name;
      this.itemType = itemType;
      this.cost = cost;
      return this;
    }

    /// <summary>
    /// The reader is not disposed, so the caller's stream stays open and is left positioned just
    /// past this record.
    /// </summary>
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Fields are assigned directly, bypassing the setters. A short stream makes ReadUInt32 or
    /// ReadByte throw EndOfStreamException, while ReadBytes returns fewer bytes than asked without
    /// throwing.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _itemId = reader.ReadUInt32();
      // Read a string encoded as a byte count followed by a UTF-8 byte array.
      int nameNumBytes = reader.ReadByte();
      byte[] nameBytes = reader.ReadBytes(nameNumBytes);
      _name = System.Text.Encoding.UTF8.GetString(nameBytes);
      // The byte is cast without a range check, so any value from 0 to 255 becomes an
      // ItemShopType.
      _itemType = (ItemShopType)(reader.ReadByte());
      _cost = reader.ReadUInt32();
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Field order here must stay identical to Unpack. BinaryWriter writes the uint values in
    /// little-endian order, which is also how BinaryReader reads them.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      writer.Write(_itemId);
      // Write a string encoded as a byte count followed by a UTF-8 byte array.
      if (_name != null) {
        Byte [] nameBytes = System.Text.Encoding.UTF8.GetBytes(_name);
        // The cast to byte depends on the setter's 255-byte cap. A null name is written as length
        // zero with no bytes following.
        writer.Write((byte)nameBytes.Length);
        writer.Write(nameBytes);
      } else {
        writer.Write((byte)0);
      }
      // Written as a single byte, the same width that Unpack reads back.
      writer.Write((byte)_itemType);
      writer.Write(_cost);
    }

    /// <summary>
    /// Returns the number of bytes Pack writes: 4 for the id, 1 for the name length, the name's
    /// UTF-8 bytes, 1 for the type and 4 for the cost. For the name "Sword" that is 4 + 1 + 5 + 1 +
    /// 4 = 15, and for a null name it is 10.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 4;
        size += 1; // name byte count.
        if (name != null) { size += System.Text.Encoding.UTF8.GetByteCount(name); }
        size += 1;
        size += 4;
        return size;
      }
    }

    #region IMessagePack
    // Auto-generated helper methods to assist with nested array comparison.
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // The same reference, including both null, counts as equal. Otherwise a single null or
      // differing counts give false, and the remaining case compares elements pairwise with
      // Equals.
      if (System.Object.ReferenceEquals(a1, a2)) {
        return true;
      }
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    #endregion //IMessagePack

    #region IEquatable
    /// <summary>
    /// Two nulls are equal, and a null left side never equals a non-null right side. Every other
    /// case defers to Equals.
    /// </summary>
    public static bool operator ==(ItemShopItem a, ItemShopItem b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ItemShopItem a, ItemShopItem b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as ItemShopItem);
    }

    /// <summary>
    /// Compares all four fields. Names use String.Equals, so a null name and an empty name differ.
    /// </summary>
    public bool Equals(ItemShopItem p) {
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }
      return (_itemId.Equals(p._itemId) &&
              String.Equals(_name, p._name) &&
              _itemType.Equals(p._itemType) &&
              _cost.Equals(p._cost));
    }

    /// <summary>
    /// Hashes every compared field except name, so equal objects still hash equal, while items that
    /// differ only in name collide. The multiply-and-add relies on int wrap-around in an unchecked
    /// context.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash =  hash * 23 + _itemId.GetHashCode();
      hash =  hash * 23 + _itemType.GetHashCode();
      hash =  hash * 23 + _cost.GetHashCode();
      return hash;
    }
    #endregion //IEquatable
  }

  /// <summary>
  /// Shop slot: a length-prefixed UTF-8 slot id, then the nested ItemShopItem bytes, then a 1-byte
  /// purchased flag.
  /// </summary>
  public class ItemShopSlot {
    private string _slotId;
    private ItemShopItem _item;
    private bool _hasBeenPurchased;

    /// <summary>
    /// Creates an empty item, because Pack, Size, Equals and GetHashCode all dereference _item.
    /// slotId stays null.
    /// </summary>
    public ItemShopSlot() {
      item = new ItemShopItem();
    }

    public ItemShopSlot(string slotId, ItemShopItem item, bool hasBeenPurchased) {
      this.slotId = slotId;
      this.item = item;
      this.hasBeenPurchased = hasBeenPurchased;
    }

    public ItemShopSlot(Stream stream) {
      Unpack(stream);
    }

    public ItemShopSlot(BinaryReader reader) {
      Unpack(reader);
    }

    //
    // Properties
    //
    public string slotId {
      get { return _slotId; }
      set {
        // Uses the same 255-byte cap as ItemShopItem.name, matching the one-byte length prefix.
        if (value != null && !String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("slotId string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _slotId = value;
      }
    }

    public ItemShopItem item {
      get { return _item; }
      set {
        // Null is refused because Pack, Size, Equals and GetHashCode use _item without a null
        // check.
        if (value == null) {
          throw new System.ArgumentNullException("item cannot be null.", "value");
        }
        _item = value;
      }
    }

    public bool hasBeenPurchased {
      get { return _hasBeenPurchased; }
      set { _hasBeenPurchased = value; }
    }

    public ItemShopSlot Initialize(string slotId, ItemShopItem item, bool hasBeenPurchased) {
      this.slotId = slotId;
      this.item = item;
      this.hasBeenPurchased = hasBeenPurchased;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads the slot id, then lets a new ItemShopItem consume its own bytes from the same reader,
    /// then reads the flag. The reader's position carries over from one step to the next.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      // Read a string encoded as a byte count followed by a UTF-8 byte array.
      int slotIdNumBytes = reader.ReadByte();
      byte[] slotIdBytes = reader.ReadBytes(slotIdNumBytes);
      _slotId = System.Text.Encoding.UTF8.GetString(slotIdBytes);
      _item = new ItemShopItem(reader);
      _hasBeenPurchased = reader.ReadBoolean();
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Mirrors Unpack: id, nested item, flag. A null slot id is written as length zero and reads
    /// back as an empty string.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      // Write a string encoded as a byte count followed by a UTF-8 byte array.
      if (_slotId != null) {
        Byte [] slotIdBytes = System.Text.Encoding.UTF8.GetBytes(_slotId);
        writer.Write((byte)slotIdBytes.Length);
        writer.Write(slotIdBytes);
      } else {
        writer.Write((byte)0);
      }
      _item.Pack(writer);
      // BinaryWriter writes a bool as one byte, matching ReadBoolean and the 1 counted in Size.
      writer.Write(_hasBeenPurchased);
    }

    /// <summary>
    /// Sums 1 length byte, the id's UTF-8 bytes, the item's Size and 1 flag byte. With the slot id
    /// "a1" and an item of Size 15 this gives 1 + 2 + 15 + 1 = 19.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 1; // slotId byte count.
        if (slotId != null) { size += System.Text.Encoding.UTF8.GetByteCount(slotId); }
        size += _item.Size;
        size += 1;
        return size;
      }
    }

    #region IMessagePack
    // Auto-generated helper methods to assist with nested array comparison.
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (System.Object.ReferenceEquals(a1, a2)) {
        return true;
      }
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    #endregion //IMessagePack

    #region IEquatable
    public static bool operator ==(ItemShopSlot a, ItemShopSlot b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ItemShopSlot a, ItemShopSlot b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as ItemShopSlot);
    }

    /// <summary>
    /// Delegates to ItemShopItem.Equals for the nested item, so two slots holding distinct but
    /// field-equal items are equal.
    /// </summary>
    public bool Equals(ItemShopSlot p) {
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }
      return (String.Equals(_slotId, p._slotId) &&
              _item.Equals(p._item) &&
              _hasBeenPurchased.Equals(p._hasBeenPurchased));
    }

    /// <summary>
    /// Leaves out slotId, which still keeps equal slots hashing equal.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash =  hash * 23 + _item.GetHashCode();
      hash =  hash * 23 + _hasBeenPurchased.GetHashCode();
      return hash;
    }
    #endregion //IEquatable
  }

  /// <summary>
  /// Pairs a 4-byte commander id with a full ItemShopSlot. It is packed as the id followed directly
  /// by the slot's bytes.
  /// </summary>
  public class CommanderPickItem {
    private uint _commanderId;
    private ItemShopSlot _slot;

    /// <summary>
    /// Builds a default slot, which in turn builds a default item, so the nested chain is non-null
    /// from the start.
    /// </summary>
    public CommanderPickItem() {
      slot = new ItemShopSlot();
    }

    public CommanderPickItem(uint commanderId, ItemShopSlot slot) {
      this.commanderId = commanderId;
      this.slot = slot;
    }

    public CommanderPickItem(Stream stream) {
      Unpack(stream);
    }

    public CommanderPickItem(BinaryReader reader) {
      Unpack(reader);
    }

    //
    // Properties
    //
    public uint commanderId {
      get { return _commanderId; }
      set { _commanderId = value; }
    }

    public ItemShopSlot slot {
      get { return _slot; }
      set {
        // Null is refused because Pack, Size, Equals and GetHashCode all call into _slot.
        if (value == null) {
          throw new System.ArgumentNullException("slot cannot be null.", "value");
        }
        _slot = value;
      }
    }

    public CommanderPickItem Initialize(uint commanderId, ItemShopSlot slot) {
      this.commanderId = commanderId;
      this.slot = slot;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// The nested slot constructor consumes the slot's bytes, including its item, from the same
    /// reader.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _commanderId = reader.ReadUInt32();
      _slot = new ItemShopSlot(reader);
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      writer.Write(_commanderId);
      _slot.Pack(writer);
    }

    /// <summary>
    /// Adds 4 bytes of id to the slot's Size. With the 19-byte slot above this gives 23.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 4;
        size += _slot.Size;
        return size;
      }
    }

    #region IMessagePack
    // Auto-generated helper methods to assist with nested array comparison.
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (System.Object.ReferenceEquals(a1, a2)) {
        return true;
      }
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    #endregion //IMessagePack

    #region IEquatable
    public static bool operator ==(CommanderPickItem a, CommanderPickItem b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(CommanderPickItem a, CommanderPickItem b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as CommanderPickItem);
    }

    public bool Equals(CommanderPickItem p) {
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }
      return (_commanderId.Equals(p._commanderId) &&
              _slot.Equals(p._slot));
    }

    public override int GetHashCode() {
      int hash = 17;
      hash =  hash * 23 + _commanderId.GetHashCode();
      hash =  hash * 23 + _slot.GetHashCode();
      return hash;
    }
    #endregion //IEquatable
  }

  /// <summary>
  /// Shop listing reply: a count byte and that many slots, a commander flag, the commander pick, an
  /// 8-byte refresh time and a 2-byte signed index.
  /// </summary>
  public class CurrentShopItemsCallback {
    private ItemShopSlot[] _slots;
    private bool _hasCommanderItem;
    private CommanderPickItem _commanderPickItem;
    private ulong _timeTilRefresh;
    private short _lastRerollIndex;

    /// <summary>
    /// Leaves slots null, which Pack writes and Size counts as zero slots. The commander pick is
    /// created because it is always packed.
    /// </summary>
    public CurrentShopItemsCallback() {
      commanderPickItem = new CommanderPickItem();
    }

    public CurrentShopItemsCallback(ItemShopSlot[] slots, bool hasCommanderItem, CommanderPickItem commanderPickItem, ulong timeTilRefresh, short lastRerollIndex) {
      this.slots = slots;
      this.hasCommanderItem = hasCommanderItem;
      this.commanderPickItem = commanderPickItem;
      this.timeTilRefresh = timeTilRefresh;
      this.lastRerollIndex = lastRerollIndex;
    }

    public CurrentShopItemsCallback(Stream stream) {
      Unpack(stream);
    }

    public CurrentShopItemsCallback(BinaryReader reader) {
      Unpack(reader);
    }

    //
    // Properties
    //
    public ItemShopSlot[] slots {
      get { return _slots; }
      set {
        // The count is written as one byte, so more than 255 slots could not be described. Null is
        // allowed and is treated as empty.
        if (value != null && value.LongLength > 255L) {
          throw new System.ArgumentException("slots variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _slots = value;
      }
    }

    public bool hasCommanderItem {
      get { return _hasCommanderItem; }
      set { _hasCommanderItem = value; }
    }

    public CommanderPickItem commanderPickItem {
      get { return _commanderPickItem; }
      set {
        if (value == null) {
          throw new System.ArgumentNullException("commanderPickItem cannot be null.", "value");
        }
        _commanderPickItem = value;
      }
    }

    public ulong timeTilRefresh {
      get { return _timeTilRefresh; }
      set { _timeTilRefresh = value; }
    }

    public short lastRerollIndex {
      get { return _lastRerollIndex; }
      set { _lastRerollIndex = value; }
    }

    /// <summary>
    /// Assigns through the properties, so the 255-slot limit and the non-null pick are checked, and
    /// returns this for chaining.
    /// </summary>
    public CurrentShopItemsCallback Initialize(ItemShopSlot[] slots, bool hasCommanderItem, CommanderPickItem commanderPickItem, ulong timeTilRefresh, short lastRerollIndex) {
      this.slots = slots;
      this.hasCommanderItem = hasCommanderItem;
      this.commanderPickItem = commanderPickItem;
      this.timeTilRefresh = timeTilRefresh;
      this.lastRerollIndex = lastRerollIndex;
      return this;
    }

    /// <summary>
    /// The reader is left undisposed, so the caller's stream remains open for further reads.
    /// </summary>
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads the count byte, allocates exactly that many slots and unpacks each in order from the
    /// shared reader. A count of zero yields an empty array, not null, so a null slots value does
    /// not survive a round trip.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      int slotsLength = (int)(reader.ReadByte());
      _slots = new ItemShopSlot[slotsLength];
      for (int n1 = 0; n1 < slotsLength; n1++) {
        _slots[n1] = new ItemShopSlot(reader);
      }
      _hasCommanderItem = reader.ReadBoolean();
      // The commander pick is always present on the wire, whatever hasCommanderItem says.
      _commanderPickItem = new CommanderPickItem(reader);
      _timeTilRefresh = reader.ReadUInt64();
      _lastRerollIndex = reader.ReadInt16();
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      // Writes the count first, then each slot's bytes back to back with no separator.
      if (_slots != null) {
        writer.Write((byte)_slots.Length);
        for (int n2 = 0; n2 < _slots.Length; n2++) {
          // A null entry stops packing with an exception after the count and any earlier slots
          // have already been written to the stream.
          if (_slots[n2] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _slots[n2].Pack(writer);
        }
      } else {
        writer.Write((byte)0);
      }
      // The flag and the pick are written unconditionally, mirroring Unpack, so the pick's bytes
      // are present even when the flag is false.
      writer.Write(_hasCommanderItem);
      _commanderPickItem.Pack(writer);
      writer.Write(_timeTilRefresh);
      writer.Write(_lastRerollIndex);
    }

    /// <summary>
    /// Sums 1 count byte, each slot's Size, 1 flag byte, the pick's Size, 8 for the ulong and 2 for
    /// the short. For a default instance the pick is 4 + (1 + 0 + 10 + 1) = 16, so the total is 1 +
    /// 0 + 1 + 16 + 8 + 2 = 28.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 1; // byte count
        if (slots != null) {
          for (int n3 = 0; n3 < slots.Length; n3++) {
            // Throws on a null entry, as Pack does, rather than skipping it.
            if (slots[n3] == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            size += slots[n3].Size;
          }
        }
        size += 1;
        size += commanderPickItem.Size;
        size += 8;
        size += 2;
        return size;
      }
    }

    #region IMessagePack
    // Auto-generated helper methods to assist with nested array comparison.
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (System.Object.ReferenceEquals(a1, a2)) {
        return true;
      }
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    #endregion //IMessagePack

    #region IEquatable
    public static bool operator ==(CurrentShopItemsCallback a, CurrentShopItemsCallback b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(CurrentShopItemsCallback a, CurrentShopItemsCallback b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as CurrentShopItemsCallback);
    }

    /// <summary>
    /// Slots are compared with ArrayEquals, element by element through ItemShopSlot.Equals, so a
    /// null array and an empty array are not equal.
    /// </summary>
    public bool Equals(CurrentShopItemsCallback p) {
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }
      return (ArrayEquals(_slots, p._slots) &&
              _hasCommanderItem.Equals(p._hasCommanderItem) &&
              _commanderPickItem.Equals(p._commanderPickItem) &&
              _timeTilRefresh.Equals(p._timeTilRefresh) &&
              _lastRerollIndex.Equals(p._lastRerollIndex));
    }

    /// <summary>
    /// Skips slots, so equal objects still hash equal, but listings that differ only in their slots
    /// collide.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash =  hash * 23 + _hasCommanderItem.GetHashCode();
      hash =  hash * 23 + _commanderPickItem.GetHashCode();
      hash =  hash * 23 + _timeTilRefresh.GetHashCode();
      hash =  hash * 23 + _lastRerollIndex.GetHashCode();
      return hash;
    }
    #endregion //IEquatable
  }

  /// <summary>
  /// Fixed-size request: a 4-byte commander id, a 1-byte flag and an 8-byte timestamp.
  /// </summary>
  public class RequestCurrentItems {
    private uint _commanderId;
    private bool _useCurrentTime;
    private ulong _secondsTimeStamp;

    public RequestCurrentItems() {
    }

    public RequestCurrentItems(uint commanderId, bool useCurrentTime, ulong secondsTimeStamp) {
      this.commanderId = commanderId;
      this.useCurrentTime = useCurrentTime;
      this.secondsTimeStamp = secondsTimeStamp;
    }

    public RequestCurrentItems(Stream stream) {
      Unpack(stream);
    }

    public RequestCurrentItems(BinaryReader reader) {
      Unpack(reader);
    }

    //
    // Properties
    //
    public uint commanderId {
      get { return _commanderId; }
      set { _commanderId = value; }
    }

    public bool useCurrentTime {
      get { return _useCurrentTime; }
      set { _useCurrentTime = value; }
    }

    public ulong secondsTimeStamp {
      get { return _secondsTimeStamp; }
      set { _secondsTimeStamp = value; }
    }

    public RequestCurrentItems Initialize(uint commanderId, bool useCurrentTime, ulong secondsTimeStamp) {
      this.commanderId = commanderId;
      this.useCurrentTime = useCurrentTime;
      this.secondsTimeStamp = secondsTimeStamp;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// There are no variable-length parts, so every instance reads and writes exactly 13 bytes in
    /// this order.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _commanderId = reader.ReadUInt32();
      _useCurrentTime = reader.ReadBoolean();
      _secondsTimeStamp = reader.ReadUInt64();
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      writer.Write(_commanderId);
      writer.Write(_useCurrentTime);
      writer.Write(_secondsTimeStamp);
    }

    /// <summary>
    /// Constant because no field varies in width: 4 + 1 + 8 = 13.
    /// </summary>
    public int Size {
      get {
        return 13;
      }
    }

    #region IMessagePack
    // Auto-generated helper methods to assist with nested array comparison.
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (System.Object.ReferenceEquals(a1, a2)) {
        return true;
      }
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    #endregion //IMessagePack

    #region IEquatable
    public static bool operator ==(RequestCurrentItems a, RequestCurrentItems b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(RequestCurrentItems a, RequestCurrentItems b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as RequestCurrentItems);
    }

    public bool Equals(RequestCurrentItems p) {
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }
      return (_commanderId.Equals(p._commanderId) &&
              _useCurrentTime.Equals(p._useCurrentTime) &&
              _secondsTimeStamp.Equals(p._secondsTimeStamp));
    }

    public override int GetHashCode() {
      int hash = 17;
      hash =  hash * 23 + _commanderId.GetHashCode();
      hash =  hash * 23 + _useCurrentTime.GetHashCode();
      hash =  hash * 23 + _secondsTimeStamp.GetHashCode();
      return hash;
    }
    #endregion //IEquatable
  }

  /// <summary>
  /// Wraps one ItemShopSlot. Its bytes are exactly the slot's bytes, with nothing added.
  /// </summary>
  public class BuyItem {
    private ItemShopSlot _slot;

    /// <summary>
    /// Creates a default slot so that Pack and Size have an object to call on.
    /// </summary>
    public BuyItem() {
      slot = new ItemShopSlot();
    }

    public BuyItem(ItemShopSlot slot) {
      this.slot = slot;
    }

    public BuyItem(Stream stream) {
      Unpack(stream);
    }

    public BuyItem(BinaryReader reader) {
      Unpack(reader);
    }

    //
    // Properties
    //
    public ItemShopSlot slot {
      get { return _slot; }
      set {
        if (value == null) {
          throw new System.ArgumentNullException("slot cannot be null.", "value");
        }
        _slot = value;
      }
    }

    public BuyItem Initialize(ItemShopSlot slot) {
      this.slot = slot;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
      _slot = new ItemShopSlot(reader);
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Adds no header of its own, so the output is byte-for-byte what the slot alone would write.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      _slot.Pack(writer);
    }

    /// <summary>
    /// Equals the slot's Size, since nothing else is written.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += _slot.Size;
        return size;
      }
    }

    #region IMessagePack
    // Auto-generated helper methods to assist with nested array comparison.
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (System.Object.ReferenceEquals(a1, a2)) {
        return true;
      }
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    #endregion //IMessagePack

    #region IEquatable
    public static bool operator ==(BuyItem a, BuyItem b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(BuyItem a, BuyItem b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as BuyItem);
    }

    public bool Equals(BuyItem p) {
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }
      // Equality and hashing both defer entirely to the slot.
      return (_slot.Equals(p._slot));
    }

    public override int GetHashCode() {
      int hash = 17;
      hash =  hash * 23 + _slot.GetHashCode();
      return hash;
    }
    #endregion //IEquatable
  }

  /// <summary>
  /// Wraps one ItemShopItem with no slot around it. Its packed bytes are exactly the item's bytes.
  /// </summary>
  public class BuyCommanderItem {
    private ItemShopItem _item;

    /// <summary>
    /// Creates a default item so that Pack and Size never meet a null.
    /// </summary>
    public BuyCommanderItem() {
      item = new ItemShopItem();
    }

    public BuyCommanderItem(ItemShopItem item) {
      this.item = item;
    }

    public BuyCommanderItem(Stream stream) {
      Unpack(stream);
    }

    public BuyCommanderItem(BinaryReader reader) {
      Unpack(reader);
    }

    //
    // Properties
    //
    public ItemShopItem item {
      get { return _item; }
      set {
        if (value == null) {
          throw new System.ArgumentNullException("item cannot be null.", "value");
        }
        _item = value;
      }
    }

    public BuyCommanderItem Initialize(ItemShopItem item) {
      this.item = item;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// The nested item reads its own fields, so this record consumes exactly ItemShopItem.Size
    /// bytes.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _item = new ItemShopItem(reader);
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      _item.Pack(writer);
    }

    public int Size {
      get {
        int size = 0;
        size += _item.Size;
        return size;
      }
    }

    #region IMessagePack
    // Auto-generated helper methods to assist with nested array comparison.
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (System.Object.ReferenceEquals(a1, a2)) {
        return true;
      }
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    #endregion //IMessagePack

    #region IEquatable
    public static bool operator ==(BuyCommanderItem a, BuyCommanderItem b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(BuyCommanderItem a, BuyCommanderItem b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as BuyCommanderItem);
    }

    public bool Equals(BuyCommanderItem p) {
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }
      return (_item.Equals(p._item));
    }

    public override int GetHashCode() {
      int hash = 17;
      hash =  hash * 23 + _item.GetHashCode();
      return hash;
    }
    #endregion //IEquatable
  }

  /// <summary>
  /// Reply carrying a 1-byte success flag followed by a length-prefixed UTF-8 slot id.
  /// </summary>
  public class BuyItemCallback {
    private bool _success;
    private string _slotId;

    public BuyItemCallback() {
    }

    public BuyItemCallback(bool success, string slotId) {
      this.success = success;
      this.slotId = slotId;
    }

    public BuyItemCallback(Stream stream) {
      Unpack(stream);
    }

    public BuyItemCallback(BinaryReader reader) {
      Unpack(reader);
    }

    //
    // Properties
    //
    public bool success {
      get { return _success; }
      set { _success = value; }
    }

    public string slotId {
      get { return _slotId; }
      set {
        // Capped at 255 UTF-8 bytes to fit the one-byte length prefix.
        if (value != null && !String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("slotId string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _slotId = value;
      }
    }

    public BuyItemCallback Initialize(bool success, string slotId) {
      this.success = success;
      this.slotId = slotId;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads the flag first and then the id, the same order Pack writes them. A zero length yields
    /// an empty string.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _success = reader.ReadBoolean();
      // Read a string encoded as a byte count followed by a UTF-8 byte array.
      int slotIdNumBytes = reader.ReadByte();
      byte[] slotIdBytes = reader.ReadBytes(slotIdNumBytes);
      _slotId = System.Text.Encoding.UTF8.GetString(slotIdBytes);
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      writer.Write(_success);
      // Write a string encoded as a byte count followed by a UTF-8 byte array.
      if (_slotId != null) {
        Byte [] slotIdBytes = System.Text.Encoding.UTF8.GetBytes(_slotId);
        writer.Write((byte)slotIdBytes.Length);
        writer.Write(slotIdBytes);
      } else {
        writer.Write((byte)0);
      }
    }

    /// <summary>
    /// Sums 1 flag byte, 1 length byte and the id's UTF-8 bytes. For the slot id "a1" that is 4,
    /// and for a null id it is 2.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 1;
        size += 1; // slotId byte count.
        if (slotId != null) { size += System.Text.Encoding.UTF8.GetByteCount(slotId); }
        return size;
      }
    }

    #region IMessagePack
    // Auto-generated helper methods to assist with nested array comparison.
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (System.Object.ReferenceEquals(a1, a2)) {
        return true;
      }
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    #endregion //IMessagePack

    #region IEquatable
    public static bool operator ==(BuyItemCallback a, BuyItemCallback b) {
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(BuyItemCallback a, BuyItemCallback b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as BuyItemCallback);
    }

    public bool Equals(BuyItemCallback p) {
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }
      return (_success.Equals(p._success) &&
              String.Equals(_slotId, p._slotId));
    }

    /// <summary>
    /// Hashes only the flag, so all replies with the same flag collide, while equal replies still
    /// hash equal.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash =  hash * 23 + _success.GetHashCode();
      return hash;
    }
    #endregion //IEquatable
  }
}
