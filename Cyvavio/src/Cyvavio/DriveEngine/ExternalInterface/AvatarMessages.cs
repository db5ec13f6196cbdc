/*
 * Defines binary messages that carry an avatar paper doll, or arrays of Item or Upgrade values,
 * some tagged with a one-byte vehicle type id. Each type can be built from values, through
 * validating properties or Initialize, or read from a Stream or BinaryReader. Pack writes the
 * fields in a fixed order and Unpack reads them back in that same order, so the two must always
 * change together. Arrays go on the wire as a count prefix followed by each element's own packed
 * bytes; the prefix is a ushort in most types and a single byte in EquipItemsToVehicleInventory.
 * Equality compares fields by value, with arrays compared element by element.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
    using System;
    using System.IO;
    using System.Collections.Generic;
    using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
  
  /**
   * The paper doll for the carat's avatar in 3D view
   */
  public class SetAvatarPaperDoll {
    /// <summary>
    /// Every constructor sets this, through the setter or through Unpack, so it is never null once
    /// an instance exists; Pack, Equals and GetHashCode use it without a null check.
    /// </summary>
    private AvatarPaperDoll _avatarPaperDoll;
    public SetAvatarPaperDoll() {
      // Starts with a fresh paper doll rather than null, which keeps the field's non-null rule for
      // the default constructor.
      avatarPaperDoll = new AvatarPaperDoll();
    }
    public SetAvatarPaperDoll(AvatarPaperDoll avatarPaperDoll) {
      this.avatarPaperDoll = avatarPaperDoll;
    }
    /// <summary>
    /// Reads the message from the stream's current position; Unpack(BinaryReader) holds the actual
    /// layout.
    /// </summary>
    public SetAvatarPaperDoll(Stream stream) {
      Unpack(stream);
    }
    public SetAvatarPaperDoll(BinaryReader reader) {
      Unpack(reader);
    }
    public AvatarPaperDoll avatarPaperDoll {
      get {
        return _avatarPaperDoll;
      }
      set {
        // Because null is rejected here, the methods below can call into the field without
        // guarding against it.
        if(value == null) {
          throw new System.ArgumentNullException("avatarPaperDoll cannot be null.", "value");
        }
        _avatarPaperDoll = value;
      }
    }
    /// <summary>
    /// Applies the same null check as the property and returns this, so calls can chain, as in new
    /// SetAvatarPaperDoll().Initialize(doll).Pack(stream).
    /// </summary>
    public SetAvatarPaperDoll Initialize(AvatarPaperDoll avatarPaperDoll) {
      this.avatarPaperDoll = avatarPaperDoll;
      return this;
    }
    /// <summary>
    /// Wraps the stream in a BinaryReader for this one read; the message's bytes must start at the
    /// stream's current position.
    /// </summary>
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Assigns the field directly, skipping the setter; a new AvatarPaperDoll is built from the
    /// reader, so the previous object is replaced, not updated in place.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _avatarPaperDoll = new AvatarPaperDoll(reader);
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// The whole message is the paper doll's own packed form, with no header or length prefix, so a
    /// round trip depends on AvatarPaperDoll reading back exactly what it writes.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      _avatarPaperDoll.Pack(writer);
    }
    /// <summary>
    /// A fixed 14 that does not look at the paper doll, so it reports 14 whatever the doll holds.
    /// </summary>
    public int Size {
      get {
        return 14;
      }
    }
    
    /// <summary>
    /// The same reference or two nulls match, a single null does not, lengths must agree, and then
    /// each pair is compared with Equals called on the element from a1. Example: [1, 2] against [1,
    /// 3] passes the length check and fails at index 1.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if(object.ReferenceEquals(a1, a2))
        return true;
      if(object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
        return false;
      if(a1.Count != a2.Count)
        return false;
      for(int i = 0; i < a1.Count; ++i) {
        if(!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }
    /// <summary>
    /// When a is not null, the whole decision goes to Equals(SetAvatarPaperDoll), which answers
    /// false for a null b.
    /// </summary>
    public static bool operator ==(SetAvatarPaperDoll a, SetAvatarPaperDoll b) {
      // If both are null, or both are same instance, return true.
      if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(SetAvatarPaperDoll a, SetAvatarPaperDoll b) {
      return !(a == b);
    }
    /// <summary>
    /// The as cast turns an object of any other type into null, which the typed overload answers
    /// with false.
    /// </summary>
    public override bool Equals(object obj) {
      return Equals(obj as SetAvatarPaperDoll);
    }
    public bool Equals(SetAvatarPaperDoll p) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }
      // The result is whatever AvatarPaperDoll.Equals decides for the two dolls; no other field
      // takes part.
      return (_avatarPaperDoll.Equals(p._avatarPaperDoll));
    }
    /// <summary>
    /// Folds the doll's hash into a seed of 17 with multiplier 23; unchecked keeps the arithmetic
    /// wrapping on overflow even if checked arithmetic is enabled for the build.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        result = result * 23 + _avatarPaperDoll.GetHashCode();
        return result;
      }
    }
  }
  
  
  }
  
  namespace Cyvavio.DriveEngine.ExternalInterface {
    using System;
    using System.IO;
    using System.Collections.Generic;
  
  /**
   * Adds items to the avatar's inventory
   */
  public class AddItemsToInventory {
    /// <summary>
    /// Null is allowed: Pack writes it as a zero count, while Unpack always leaves a real array,
    /// possibly empty.
    /// </summary>
    private Item[] _items;
    /// <summary>
    /// Leaves items null; packing such a message writes only the two-byte zero count.
    /// </summary>
    public AddItemsToInventory() {
    }
    public AddItemsToInventory(Item[] items) {
      this.items = items;
    }
    public AddItemsToInventory(Stream stream) {
      Unpack(stream);
    }
    public AddItemsToInventory(BinaryReader reader) {
      Unpack(reader);
    }
    public Item[] items {
      get {
        return _items;
      }
      set {
        if (value != null) {
          // 65535 is the largest ushort, the type Pack uses for the count, so any array accepted
          // here fits the prefix. Example: 65536 items cast to ushort would become a count of 0
          // while all the items were still written.
          if(value.LongLength > 65535L) {
            throw new System.ArgumentException("items variable-length array is too long. Must be less than or equal to 65535.", "value");
          }
        }
        _items = value;
      }
    }
    /// <summary>
    /// Goes through the items setter, so the length limit applies; returns this for chaining.
    /// </summary>
    public AddItemsToInventory Initialize(
        Item[] items)
    {
      this.items = items;
      return this;
    }
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads a ushort count in BinaryReader's little-endian order, then that many Items, each built
    /// from the same reader in turn, so each Item must consume exactly its own bytes for the next
    /// to start in the right place. The field is replaced before the loop, so if the stream ends
    /// partway the exception leaves a partly filled array with null slots at the end.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      ushort _items_count = reader.ReadUInt16();
      _items = new Item[_items_count];
      for (int _items_index = 0; _items_index < _items_count; _items_index++) {
        _items[_items_index] = new Item(reader);
      }
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// Mirror of Unpack: the count, then each Item in index order. Example: two items write 02 00
    /// followed by both items' bytes; a null array writes just 00 00.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      if (_items != null) {
        writer.Write((ushort)(_items.Length));
        for (int _items_index = 0; _items_index < _items.Length; _items_index++) {
          // The exception stops packing, but the count and any earlier items are already in the
          // writer, so the output is left incomplete.
          if (_items[_items_index] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _items[_items_index].Pack(writer);
        }
      }
      else {
        writer.Write((ushort)0);
      }
    }
    /// <summary>
    /// Counts 2 bytes for the prefix plus a flat 8 per entry without asking any Item for its size.
    /// Example: 3 items give 2 + 3 × 8 = 26; a null array gives 2.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 2;
        if (items != null) {
          size += items.Length * 8;
        }
        return size;
      }
    }
    
    /// <summary>
    /// Equals below uses this for the items array; the rules match the copy in SetAvatarPaperDoll.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if(object.ReferenceEquals(a1, a2))
        return true;
      if(object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
        return false;
      if(a1.Count != a2.Count)
        return false;
      for(int i = 0; i < a1.Count; ++i) {
        if(!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }
    public static bool operator ==(AddItemsToInventory a, AddItemsToInventory b) {
      // If both are null, or both are same instance, return true.
      if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(AddItemsToInventory a, AddItemsToInventory b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as AddItemsToInventory);
    }
    public bool Equals(AddItemsToInventory p) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }

      // ArrayEquals treats a null array and an empty one as different, so a message with null
      // items does not equal the copy read back from its packed bytes, which holds an empty array.
      return (
          ArrayEquals(_items, p._items)
      );
    }
    /// <summary>
    /// Returns 17 for every instance because the items are not hashed, so any two instances, equal
    /// or not, share a hash.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        return result;
      }
    }
  }
  
  
  }
  
  namespace Cyvavio.DriveEngine.ExternalInterface {
    using System;
    using System.IO;
    using System.Collections.Generic;
  
  /**
   * Adds upgrades to the avatar's inventory
   */
  public class AddUpgradesToInventory {
    /// <summary>
    /// Same role and wire layout as the items array in AddItemsToInventory, with Upgrade elements:
    /// a ushort count, then each Upgrade's bytes.
    /// </summary>
    private Upgrade[] _upgrades;
    public AddUpgradesToInventory() {
    }
    public AddUpgradesToInventory(Upgrade[] upgrades) {
      this.upgrades = upgrades;
    }
    public AddUpgradesToInventory(Stream stream) {
      Unpack(stream);
    }
    public AddUpgradesToInventory(BinaryReader reader) {
      Unpack(reader);
    }
    public Upgrade[] upgrades {
      get {
        return _upgrades;
      }
      set {
        if (value != null) {
          // Same ushort ceiling as the count prefix Pack writes, so an accepted array never wraps
          // the count.
          if(value.LongLength > 65535L) {
            throw new System.ArgumentException("upgrades variable-length array is too long. Must be less than or equal to 65535.", "value");
          }
        }
        _upgrades = value;
      }
    }
    /// <summary>
    /// Routes through the setter, keeping the length check, and returns this for chaining.
    /// </summary>
    public AddUpgradesToInventory Initialize(
        Upgrade[] upgrades)
    {
      this.upgrades = upgrades;
      return this;
    }
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads the count, then each Upgrade from the same reader in turn; if the stream ends early
    /// the reader throws and the field holds an array whose later slots are still null.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      ushort _upgrades_count = reader.ReadUInt16();
      _upgrades = new Upgrade[_upgrades_count];
      for (int _upgrades_index = 0; _upgrades_index < _upgrades_count; _upgrades_index++) {
        _upgrades[_upgrades_index] = new Upgrade(reader);
      }
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// A null array packs as a zero count, the same bytes as an empty array, so both come back from
    /// Unpack as an empty array.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      if (_upgrades != null) {
        writer.Write((ushort)(_upgrades.Length));
        for (int _upgrades_index = 0; _upgrades_index < _upgrades.Length; _upgrades_index++) {
          // Packing halts here with an exception, after the count and earlier upgrades have
          // already been written.
          if (_upgrades[_upgrades_index] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _upgrades[_upgrades_index].Pack(writer);
        }
      }
      else {
        writer.Write((ushort)0);
      }
    }
    /// <summary>
    /// Two bytes for the count and a flat 8 per upgrade; 10 upgrades give 2 + 80 = 82.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 2;
        if (upgrades != null) {
          size += upgrades.Length * 8;
        }
        return size;
      }
    }
    
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if(object.ReferenceEquals(a1, a2))
        return true;
      if(object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
        return false;
      if(a1.Count != a2.Count)
        return false;
      for(int i = 0; i < a1.Count; ++i) {
        if(!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }
    public static bool operator ==(AddUpgradesToInventory a, AddUpgradesToInventory b) {
      // If both are null, or both are same instance, return true.
      if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(AddUpgradesToInventory a, AddUpgradesToInventory b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as AddUpgradesToInventory);
    }
    public bool Equals(AddUpgradesToInventory p) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }

      // Null and empty upgrade arrays compare unequal here even though they pack to the same
      // bytes.
      return (
          ArrayEquals(_upgrades, p._upgrades)
      );
    }
    /// <summary>
    /// Constant for every instance; Equals alone separates messages by their upgrades.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        return result;
      }
    }
  }
  
  
  }
  
  namespace Cyvavio.DriveEngine.ExternalInterface {
    using System;
    using System.IO;
    using System.Collections.Generic;
  
  /**
   * Removes items from the avatar's inventory
   */
  public class RemoveItemsFromInventory {
    /// <summary>
    /// Same layout as AddItemsToInventory: a ushort count, then each Item's packed bytes; null
    /// packs as a zero count.
    /// </summary>
    private Item[] _items;
    public RemoveItemsFromInventory() {
    }
    public RemoveItemsFromInventory(Item[] items) {
      this.items = items;
    }
    public RemoveItemsFromInventory(Stream stream) {
      Unpack(stream);
    }
    public RemoveItemsFromInventory(BinaryReader reader) {
      Unpack(reader);
    }
    public Item[] items {
      get {
        return _items;
      }
      set {
        if (value != null) {
          // Keeps the array within what the ushort count prefix can express.
          if(value.LongLength > 65535L) {
            throw new System.ArgumentException("items variable-length array is too long. Must be less than or equal to 65535.", "value");
          }
        }
        _items = value;
      }
    }
    /// <summary>
    /// Uses the setter's length check and returns this for chaining.
    /// </summary>
    public RemoveItemsFromInventory Initialize(
        Item[] items)
    {
      this.items = items;
      return this;
    }
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// The count is read first and sizes the array; each Item then reads its own bytes from the
    /// shared reader, in order.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      ushort _items_count = reader.ReadUInt16();
      _items = new Item[_items_count];
      for (int _items_index = 0; _items_index < _items_count; _items_index++) {
        _items[_items_index] = new Item(reader);
      }
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// Writes the count, then the items in index order, matching Unpack; a null entry throws after
    /// earlier bytes are written.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      if (_items != null) {
        writer.Write((ushort)(_items.Length));
        for (int _items_index = 0; _items_index < _items.Length; _items_index++) {
          if (_items[_items_index] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _items[_items_index].Pack(writer);
        }
      }
      else {
        writer.Write((ushort)0);
      }
    }
    /// <summary>
    /// One item gives 2 + 8 = 10; an empty or null array gives 2.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 2;
        if (items != null) {
          size += items.Length * 8;
        }
        return size;
      }
    }
    
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if(object.ReferenceEquals(a1, a2))
        return true;
      if(object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
        return false;
      if(a1.Count != a2.Count)
        return false;
      for(int i = 0; i < a1.Count; ++i) {
        if(!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }
    public static bool operator ==(RemoveItemsFromInventory a, RemoveItemsFromInventory b) {
      // If both are null, or both are same instance, return true.
      if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(RemoveItemsFromInventory a, RemoveItemsFromInventory b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as RemoveItemsFromInventory);
    }
    public bool Equals(RemoveItemsFromInventory p) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }

      // True only if both arrays are null or both hold pairwise-equal items in the same order.
      return (
          ArrayEquals(_items, p._items)
      );
    }
    /// <summary>
    /// Does not depend on the items, so every instance hashes to 17.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        return result;
      }
    }
  }
  
  
  }
  
  namespace Cyvavio.DriveEngine.ExternalInterface {
    using System;
    using System.IO;
    using System.Collections.Generic;
  
  /**
   * Removes upgrades from the avatar's inventory
   */
  public class RemoveUpgradesFromInventory {
    /// <summary>
    /// Null is accepted and packs as a zero count; Unpack always replaces it with a real array.
    /// </summary>
    private Upgrade[] _upgrades;
    public RemoveUpgradesFromInventory() {
    }
    public RemoveUpgradesFromInventory(Upgrade[] upgrades) {
      this.upgrades = upgrades;
    }
    public RemoveUpgradesFromInventory(Stream stream) {
      Unpack(stream);
    }
    public RemoveUpgradesFromInventory(BinaryReader reader) {
      Unpack(reader);
    }
    public Upgrade[] upgrades {
      get {
        return _upgrades;
      }
      set {
        if (value != null) {
          // Limit tied to the ushort count prefix written by Pack.
          if(value.LongLength > 65535L) {
            throw new System.ArgumentException("upgrades variable-length array is too long. Must be less than or equal to 65535.", "value");
          }
        }
        _upgrades = value;
      }
    }
    /// <summary>
    /// Same validation as the property; returns this for chaining.
    /// </summary>
    public RemoveUpgradesFromInventory Initialize(
        Upgrade[] upgrades)
    {
      this.upgrades = upgrades;
      return this;
    }
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads a ushort count, then that many Upgrades from the same reader, each starting where the
    /// previous one stopped.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      ushort _upgrades_count = reader.ReadUInt16();
      _upgrades = new Upgrade[_upgrades_count];
      for (int _upgrades_index = 0; _upgrades_index < _upgrades_count; _upgrades_index++) {
        _upgrades[_upgrades_index] = new Upgrade(reader);
      }
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// Count first, then each upgrade, in the order Unpack reads them.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      if (_upgrades != null) {
        writer.Write((ushort)(_upgrades.Length));
        for (int _upgrades_index = 0; _upgrades_index < _upgrades.Length; _upgrades_index++) {
          if (_upgrades[_upgrades_index] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _upgrades[_upgrades_index].Pack(writer);
        }
      }
      else {
        writer.Write((ushort)0);
      }
    }
    /// <summary>
    /// A flat 8 bytes per upgrade plus 2 for the count; 4 upgrades give 34.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 2;
        if (upgrades != null) {
          size += upgrades.Length * 8;
        }
        return size;
      }
    }
    
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if(object.ReferenceEquals(a1, a2))
        return true;
      if(object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
        return false;
      if(a1.Count != a2.Count)
        return false;
      for(int i = 0; i < a1.Count; ++i) {
        if(!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }
    public static bool operator ==(RemoveUpgradesFromInventory a, RemoveUpgradesFromInventory b) {
      // If both are null, or both are same instance, return true.
      if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(RemoveUpgradesFromInventory a, RemoveUpgradesFromInventory b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as RemoveUpgradesFromInventory);
    }
    public bool Equals(RemoveUpgradesFromInventory p) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }

      // Element-by-element comparison; order matters, so the same upgrades in another order
      // compare unequal.
      return (
          ArrayEquals(_upgrades, p._upgrades)
      );
    }
    /// <summary>
    /// A constant hash that ignores the upgrades.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        return result;
      }
    }
  }
  
  
  }
  
  namespace Cyvavio.DriveEngine.ExternalInterface {
    using System;
    using System.IO;
    using System.Collections.Generic;

  /**
   * Adds items to a vehicle's inventory
   */
  public class AddItemsToVehicleInventory {
    /// <summary>
    /// Any byte value is accepted; it goes first on the wire, ahead of the item count.
    /// </summary>
    private byte _vehicleTypeId;
    /// <summary>
    /// Null allowed, limited by its setter to what a ushort count can express.
    /// </summary>
    private Item[] _items;
    public AddItemsToVehicleInventory() {
    }
    /// <summary>
    /// Both values go through their setters, so the items length check applies.
    /// </summary>
    public AddItemsToVehicleInventory(byte vehicleTypeId, Item[] items) {
      this.vehicleTypeId = vehicleTypeId;
      this.items = items;
    }
    public AddItemsToVehicleInventory(Stream stream) {
      Unpack(stream);
    }
    public AddItemsToVehicleInventory(BinaryReader reader) {
      Unpack(reader);
    }
    public byte vehicleTypeId {
      get {
        return _vehicleTypeId;
      }
      set {
        _vehicleTypeId = value;
      }
    }
    public Item[] items {
      get {
        return _items;
      }
      set {
        if (value != null) {
          // Bound to the ushort count written after the vehicle type id.
          if(value.LongLength > 65535L) {
            throw new System.ArgumentException("items variable-length array is too long. Must be less than or equal to 65535.", "value");
          }
        }
        _items = value;
      }
    }
    /// <summary>
    /// Sets the id, then the items, through their setters; returns this for chaining.
    /// </summary>
    public AddItemsToVehicleInventory Initialize(
        byte vehicleTypeId,
        Item[] items)
    {
      this.vehicleTypeId = vehicleTypeId;
      this.items = items;
      return this;
    }
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Layout: one byte vehicle type id, a ushort item count, then the items; the id has to be read
    /// first to match Pack.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _vehicleTypeId = reader.ReadByte();
      ushort _items_count = reader.ReadUInt16();
      _items = new Item[_items_count];
      for (int _items_index = 0; _items_index < _items_count; _items_index++) {
        _items[_items_index] = new Item(reader);
      }
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      // The id must precede the count; moving it would shift every byte Unpack expects.
      writer.Write(_vehicleTypeId);
      if (_items != null) {
        writer.Write((ushort)(_items.Length));
        for (int _items_index = 0; _items_index < _items.Length; _items_index++) {
          if (_items[_items_index] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _items[_items_index].Pack(writer);
        }
      }
      else {
        // A null array still writes a two-byte zero count after the id, so the message is 3 bytes
        // long.
        writer.Write((ushort)0);
      }
    }
    /// <summary>
    /// One byte for the id, 2 for the count and 8 per item; 3 items give 1 + 2 + 24 = 27.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 1;
        size += 2;
        if (items != null) {
          size += items.Length * 8;
        }
        return size;
      }
    }
    
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if(object.ReferenceEquals(a1, a2))
        return true;
      if(object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
        return false;
      if(a1.Count != a2.Count)
        return false;
      for(int i = 0; i < a1.Count; ++i) {
        if(!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }
    public static bool operator ==(AddItemsToVehicleInventory a, AddItemsToVehicleInventory b) {
      // If both are null, or both are same instance, return true.
      if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(AddItemsToVehicleInventory a, AddItemsToVehicleInventory b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as AddItemsToVehicleInventory);
    }
    public bool Equals(AddItemsToVehicleInventory p) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }

      // Both the id and the item array must match; the id is checked first and a mismatch
      // short-circuits the array comparison.
      return (
          _vehicleTypeId.Equals(p._vehicleTypeId) && 
          ArrayEquals(_items, p._items)
      );
    }
    /// <summary>
    /// Only the id feeds the hash, so equal messages, which must share an id, share a hash; the
    /// seed part is 17 × 23 = 391 plus the id's hash.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        result = result * 23 + _vehicleTypeId.GetHashCode();
        return result;
      }
    }
  }
  
  
  }
  
  namespace Cyvavio.DriveEngine.ExternalInterface {
    using System;
    using System.IO;
    using System.Collections.Generic;
  
  /**
   * adds upgrades to a vehicle's inventory
   */
  public class AddUpgradesToVehicleInventory {
    /// <summary>
    /// Written first, ahead of the upgrade count, and read back first by Unpack.
    /// </summary>
    private byte _vehicleTypeId;
    /// <summary>
    /// Null allowed; its setter caps the length at the ushort count limit.
    /// </summary>
    private Upgrade[] _upgrades;
    public AddUpgradesToVehicleInventory() {
    }
    public AddUpgradesToVehicleInventory(byte vehicleTypeId, Upgrade[] upgrades) {
      this.vehicleTypeId = vehicleTypeId;
      this.upgrades = upgrades;
    }
    public AddUpgradesToVehicleInventory(Stream stream) {
      Unpack(stream);
    }
    public AddUpgradesToVehicleInventory(BinaryReader reader) {
      Unpack(reader);
    }
    public byte vehicleTypeId {
      get {
        return _vehicleTypeId;
      }
      set {
        _vehicleTypeId = value;
      }
    }
    public Upgrade[] upgrades {
      get {
        return _upgrades;
      }
      set {
        if (value != null) {
          // Bound to the ushort count written after the id byte.
          if(value.LongLength > 65535L) {
            throw new System.ArgumentException("upgrades variable-length array is too long. Must be less than or equal to 65535.", "value");
          }
        }
        _upgrades = value;
      }
    }
    public AddUpgradesToVehicleInventory Initialize(
        byte vehicleTypeId,
        Upgrade[] upgrades)
    {
      this.vehicleTypeId = vehicleTypeId;
      this.upgrades = upgrades;
      return this;
    }
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads the id byte, the ushort count, then each Upgrade in turn, matching the order Pack
    /// writes them.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _vehicleTypeId = reader.ReadByte();
      ushort _upgrades_count = reader.ReadUInt16();
      _upgrades = new Upgrade[_upgrades_count];
      for (int _upgrades_index = 0; _upgrades_index < _upgrades_count; _upgrades_index++) {
        _upgrades[_upgrades_index] = new Upgrade(reader);
      }
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      // Id first, then count and upgrades; this order is the message's layout.
      writer.Write(_vehicleTypeId);
      if (_upgrades != null) {
        writer.Write((ushort)(_upgrades.Length));
        for (int _upgrades_index = 0; _upgrades_index < _upgrades.Length; _upgrades_index++) {
          if (_upgrades[_upgrades_index] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _upgrades[_upgrades_index].Pack(writer);
        }
      }
      else {
        // A null array still writes a zero count, so this message is then 3 bytes long.
        writer.Write((ushort)0);
      }
    }
    /// <summary>
    /// 1 + 2 + 8 per upgrade; 2 upgrades give 19.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 1;
        size += 2;
        if (upgrades != null) {
          size += upgrades.Length * 8;
        }
        return size;
      }
    }
    
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if(object.ReferenceEquals(a1, a2))
        return true;
      if(object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
        return false;
      if(a1.Count != a2.Count)
        return false;
      for(int i = 0; i < a1.Count; ++i) {
        if(!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }
    public static bool operator ==(AddUpgradesToVehicleInventory a, AddUpgradesToVehicleInventory b) {
      // If both are null, or both are same instance, return true.
      if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(AddUpgradesToVehicleInventory a, AddUpgradesToVehicleInventory b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as AddUpgradesToVehicleInventory);
    }
    public bool Equals(AddUpgradesToVehicleInventory p) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }

      // The id must match before the upgrade arrays are compared.
      return (
          _vehicleTypeId.Equals(p._vehicleTypeId) && 
          ArrayEquals(_upgrades, p._upgrades)
      );
    }
    /// <summary>
    /// Hashes only the id, leaving the upgrade array to Equals.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        result = result * 23 + _vehicleTypeId.GetHashCode();
        return result;
      }
    }
  }
  
  
  }
  
  namespace Cyvavio.DriveEngine.ExternalInterface {
    using System;
    using System.IO;
    using System.Collections.Generic;
  
  /**
   * equip items to a vehicle's inventory
   */
  public class EquipItemsToVehicleInventory {
    /// <summary>
    /// Written first on the wire, ahead of a one-byte item count.
    /// </summary>
    private byte _vehicleTypeId;
    /// <summary>
    /// Null allowed; its setter caps the length at 255 to fit a byte count.
    /// </summary>
    private Item[] _items;
    public EquipItemsToVehicleInventory() {
    }
    public EquipItemsToVehicleInventory(byte vehicleTypeId, Item[] items) {
      this.vehicleTypeId = vehicleTypeId;
      this.items = items;
    }
    public EquipItemsToVehicleInventory(Stream stream) {
      Unpack(stream);
    }
    public EquipItemsToVehicleInventory(BinaryReader reader) {
      Unpack(reader);
    }
    public byte vehicleTypeId {
      get {
        return _vehicleTypeId;
      }
      set {
        _vehicleTypeId = value;
      }
    }
    public Item[] items {
      get {
        return _items;
      }
      set {
        if (value != null) {
          // The cap is 255 here because Pack writes this count as a single byte; 256 items would
          // wrap to a count of 0.
          if(value.LongLength > 255L) {
            throw new System.ArgumentException("items variable-length array is too long. Must be less than or equal to 255.", "value");
          }
        }
        _items = value;
      }
    }
    /// <summary>
    /// Goes through both setters, so the 255 cap applies; returns this for chaining.
    /// </summary>
    public EquipItemsToVehicleInventory Initialize(
        byte vehicleTypeId,
        Item[] items)
    {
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
      // The count is one byte here, unlike the ushort in the other item messages, so this layout
      // cannot be read by AddItemsToVehicleInventory's Unpack or the reverse.
      byte _items_count = reader.ReadByte();
      _items = new Item[_items_count];
      for (int _items_index = 0; _items_index < _items_count; _items_index++) {
        _items[_items_index] = new Item(reader);
      }
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      writer.Write(_vehicleTypeId);
      if (_items != null) {
        // The byte cast is safe only because the setter keeps the length at or below 255.
        writer.Write((byte)(_items.Length));
        for (int _items_index = 0; _items_index < _items.Length; _items_index++) {
          if (_items[_items_index] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _items[_items_index].Pack(writer);
        }
      }
      else {
        // A null array writes a one-byte zero count, so the whole message is 2 bytes.
        writer.Write((byte)0);
      }
    }
    /// <summary>
    /// 1 byte id, 1 byte count and 8 per item; 3 items give 26, one byte fewer than
    /// AddItemsToVehicleInventory for the same items.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 1;
        size += 1;
        if (items != null) {
          size += items.Length * 8;
        }
        return size;
      }
    }
    
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if(object.ReferenceEquals(a1, a2))
        return true;
      if(object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
        return false;
      if(a1.Count != a2.Count)
        return false;
      for(int i = 0; i < a1.Count; ++i) {
        if(!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }
    public static bool operator ==(EquipItemsToVehicleInventory a, EquipItemsToVehicleInventory b) {
      // If both are null, or both are same instance, return true.
      if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }
    public static bool operator !=(EquipItemsToVehicleInventory a, EquipItemsToVehicleInventory b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as EquipItemsToVehicleInventory);
    }
    public bool Equals(EquipItemsToVehicleInventory p) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }

      // The id is compared first, then the items in order, with null and empty arrays counted as
      // different.
      return (
          _vehicleTypeId.Equals(p._vehicleTypeId) && 
          ArrayEquals(_items, p._items)
      );
    }
    /// <summary>
    /// Only the id is hashed; two messages with the same id share a hash whatever their items.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int result = 17;
        result = result * 23 + _vehicleTypeId.GetHashCode();
        return result;
      }
    }
  }
}
