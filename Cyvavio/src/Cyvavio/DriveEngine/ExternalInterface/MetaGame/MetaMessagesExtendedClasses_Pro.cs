/*
 * Message classes that convert game data to and from a compact binary form using BinaryReader and
 * BinaryWriter. Each class follows the same pattern. Constructors and Initialize assign through
 * validating setters, Unpack reads fields in a fixed order, Pack writes them in that same order,
 * and Size returns the exact number of bytes Pack will emit. Variable-length arrays carry a count
 * prefix: one byte with a limit of 255, or an unsigned 16-bit value with a limit of 65535. Strings
 * carry a one-byte UTF-8 length prefix. The container classes hand each element to that element
 * type's reader constructor and Pack, so a single reader or writer moves through the whole nested
 * sequence in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cyvavio.DriveEngine.ExternalInterface.MetaGame {

  public class MapFileList {
    /// <summary>
    /// Wire form is a one-byte count followed by each name as a one-byte length and its UTF-8
    /// bytes.
    /// </summary>
    private string[] _mapFileNames;

    /// <summary>
    /// Leaves the array null; Pack then writes a single zero count byte, and Size reports 1.
    /// </summary>
    public MapFileList() {
    }

    /// <summary>
    /// Goes through the property setter, so an array of more than 255 entries throws
    /// ArgumentException here.
    /// </summary>
    public MapFileList(string[] mapFileNames) {
      this.mapFileNames = mapFileNames;
    }

    public MapFileList(Stream stream) {
      Unpack(stream);
    }

    public MapFileList(BinaryReader reader) {
      Unpack(reader);
    }

    public string[] mapFileNames {
      get {
        return _mapFileNames;
      }
      set {
        // The limit of 255 matches the one-byte count Pack writes; null is accepted and packs the
        // same as an empty list.
        if (value != null && value.LongLength > 255L) {
          throw new ArgumentException("mapFileNames variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _mapFileNames = value;
      }
    }

    /// <summary>
    /// Returns this so an instance can be filled and used in one expression; it applies the same
    /// validation as the setter.
    /// </summary>
    public MapFileList Initialize(string[] mapFileNames) {
      this.mapFileNames = mapFileNames;
      return this;
    }

    public void Unpack(Stream stream) {
      // The reader is not disposed, so the caller's stream stays open after the list is read.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
      // The count comes from a single byte, so at most 255 names. Assigning the field directly
      // bypasses the setter, and that cannot break the setter's limit. ReadByte throws
      // EndOfStreamException if the stream ends before this byte or a later length byte.
      int count = reader.ReadByte();
      _mapFileNames = new string[count];
      for (int i = 0; i < count; i++) {
        // Each name has its own one-byte length, so at most 255 UTF-8 bytes. A zero length yields
        // an empty string, so a null entry written by Pack reads back as empty rather than null.
        int length = reader.ReadByte();
        byte[] bytes = reader.ReadBytes(length);
        _mapFileNames[i] = Encoding.UTF8.GetString(bytes);
      }
    }

    public void Pack(Stream stream) {
      // The writer is not disposed, so the caller's stream stays open for further writes.
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      if (_mapFileNames != null) {
        // The setter keeps Length at 255 or below, so this byte cast preserves the count.
        writer.Write((byte)_mapFileNames.Length);
        for (int i = 0; i < _mapFileNames.Length; i++) {
          if (_mapFileNames[i] != null) {
            byte[] bytes = Encoding.UTF8.GetBytes(_mapFileNames[i]);
            writer.Write((byte)bytes.Length);
            writer.Write(bytes);
          }
          else {
            // A null entry still takes one slot, written as length zero, so the number of entries
            // read back matches the count.
            writer.Write((byte)0);
          }
        }
      }
      else {
        // A null array is encoded exactly like an empty one.
        writer.Write((byte)0);
      }
    }

    /// <summary>
    /// Mirrors Pack byte for byte: one count byte, plus one length byte and the UTF-8 byte count
    /// for each entry. For {"ab", null} it returns 1 + (1+2) + (1+0) = 5.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size++;
        if (mapFileNames != null) {
          for (int i = 0; i < mapFileNames.Length; i++) {
            size++;
            if (mapFileNames[i] != null) {
              size += Encoding.UTF8.GetByteCount(mapFileNames[i]);
            }
          }
        }
        return size;
      }
    }

    /// <summary>
    /// Two lists are equal when they are the same reference, or when both are non-null with the
    /// same Count and elements that match pairwise in order by Equals. A null on only one side
    /// gives false. Strings compare by value, so two separately unpacked lists of the same names
    /// are equal.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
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
    /// Tests the left side for null first, so null == null is true and a null left operand never
    /// reaches Equals.
    /// </summary>
    public static bool operator ==(MapFileList lhs, MapFileList rhs) {
      if (ReferenceEquals(lhs, null)) {
        return ReferenceEquals(rhs, null);
      }
      return lhs.Equals(rhs);
    }

    public static bool operator !=(MapFileList lhs, MapFileList rhs) {
      return !(lhs == rhs);
    }

    /// <summary>
    /// The as cast turns an object of any other type into null, and the typed overload answers null
    /// with false.
    /// </summary>
    public override bool Equals(object obj) {
      return Equals(obj as MapFileList);
    }

    public bool Equals(MapFileList p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      // Compares the backing fields through ArrayEquals, so an instance holding null and one
      // holding an empty array are not equal, even though both pack identically.
      return ArrayEquals(this._mapFileNames, p._mapFileNames);
    }

    /// <summary>
    /// Returns 17 for every instance without reading the content, so equal lists always share a
    /// hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      return hash;
    }
  }

  /// <summary>
  /// Encoded as a fixed 12-byte header (three unsigned 16-bit values, one unsigned 32-bit value and
  /// two one-byte flags), followed by three strings, each prefixed with its UTF-8 byte length in
  /// one byte.
  /// </summary>
  public class Medal {
    private ushort _Id;
    private ushort _sortOrder;
    private ushort _soundId;
    private uint _reward;
    private bool _isTrophy;
    private bool _isEnabled;
    private string _name;
    private string _image;
    private string _description;

    public Medal() {
    }

    /// <summary>
    /// Assigns through the properties, so a string longer than 255 UTF-8 bytes makes the
    /// constructor throw ArgumentException.
    /// </summary>
    public Medal(ushort Id, ushort sortOrder, ushort soundId, uint reward, bool isTrophy, bool isEnabled, string name, string image, string description) {
      this.Id = Id;
      this.sortOrder = sortOrder;
      this.soundId = soundId;
      this.reward = reward;
      this.isTrophy = isTrophy;
      this.isEnabled = isEnabled;
      this.name = name;
      this.image = image;
      this.description = description;
    }

    public Medal(Stream stream) {
      Unpack(stream);
    }

    public Medal(BinaryReader reader) {
      Unpack(reader);
    }

    public ushort Id {
      get {
        return _Id;
      }
      set {
        _Id = value;
      }
    }

    public ushort sortOrder {
      get {
        return _sortOrder;
      }
      set {
        _sortOrder = value;
      }
    }

    public ushort soundId {
      get {
        return _soundId;
      }
      set {
        _soundId = value;
      }
    }

    public uint reward {
      get {
        return _reward;
      }
      set {
        _reward = value;
      }
    }

    public bool isTrophy {
      get {
        return _isTrophy;
      }
      set {
        _isTrophy = value;
      }
    }

    public bool isEnabled {
      get {
        return _isEnabled;
      }
      set {
        _isEnabled = value;
      }
    }

    public string name {
      get {
        return _name;
      }
      set {
        // The limit counts UTF-8 bytes, not characters, because Pack stores the byte count in one
        // byte. For example, 128 characters of two bytes each come to 256 bytes and are rejected.
        // Null and empty strings skip the check.
        if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _name = value;
      }
    }

    public string image {
      get {
        return _image;
      }
      set {
        // Same 255-byte limit as name, for the same one-byte length prefix.
        if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("image string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _image = value;
      }
    }

    public string description {
      get {
        return _description;
      }
      set {
        if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("description string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _description = value;
      }
    }

    /// <summary>
    /// Assigns in parameter order through the validating setters. If a later string such as image
    /// throws, Id through name have already been changed on this instance.
    /// </summary>
    public Medal Initialize(ushort Id, ushort sortOrder, ushort soundId, uint reward, bool isTrophy, bool isEnabled, string name, string image, string description) {
      this.Id = Id;
      this.sortOrder = sortOrder;
      this.soundId = soundId;
      this.reward = reward;
      this.isTrophy = isTrophy;
      this.isEnabled = isEnabled;
      this.name = name;
      this.image = image;
      this.description = description;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads fields in exactly the order Pack writes them. The numeric fields are little-endian,
    /// and each flag is one byte where any nonzero value reads as true.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _Id = reader.ReadUInt16();
      _sortOrder = reader.ReadUInt16();
      _soundId = reader.ReadUInt16();
      _reward = reader.ReadUInt32();
      _isTrophy = reader.ReadBoolean();
      _isEnabled = reader.ReadBoolean();
      // The strings bypass the setters; a one-byte length already keeps each within the 255-byte
      // limit. A zero length gives an empty string, never null.
      int nameLength = reader.ReadByte();
      byte[] nameBytes = reader.ReadBytes(nameLength);
      _name = Encoding.UTF8.GetString(nameBytes);
      int imageLength = reader.ReadByte();
      byte[] imageBytes = reader.ReadBytes(imageLength);
      _image = Encoding.UTF8.GetString(imageBytes);
      int descriptionLength = reader.ReadByte();
      byte[] descriptionBytes = reader.ReadBytes(descriptionLength);
      _description = Encoding.UTF8.GetString(descriptionBytes);
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      // BinaryWriter emits the ushort and uint fields little-endian and each bool as a single
      // byte, 1 or 0.
      writer.Write(_Id);
      writer.Write(_sortOrder);
      writer.Write(_soundId);
      writer.Write(_reward);
      writer.Write(_isTrophy);
      writer.Write(_isEnabled);
      // A null name writes only a zero length byte, so after a round trip the field holds an empty
      // string.
      if (_name != null) {
        byte[] nameBytes = Encoding.UTF8.GetBytes(_name);
        writer.Write((byte)nameBytes.Length);
        writer.Write(nameBytes);
      }
      else {
        writer.Write((byte)0);
      }
      if (_image != null) {
        byte[] imageBytes = Encoding.UTF8.GetBytes(_image);
        writer.Write((byte)imageBytes.Length);
        writer.Write(imageBytes);
      }
      else {
        writer.Write((byte)0);
      }
      if (_description != null) {
        byte[] descriptionBytes = Encoding.UTF8.GetBytes(_description);
        writer.Write((byte)descriptionBytes.Length);
        writer.Write(descriptionBytes);
      }
      else {
        writer.Write((byte)0);
      }
    }

    /// <summary>
    /// Returns 12 fixed bytes, plus one length byte per string, plus each string's UTF-8 byte
    /// count. With name "Gold" and image and description null, it gives 12 + (1+4) + 1 + 1 = 19.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 2;
        size += 2;
        size += 2;
        size += 4;
        size++;
        size++;
        size++;
        if (name != null) {
          size += Encoding.UTF8.GetByteCount(name);
        }
        size++;
        if (image != null) {
          size += Encoding.UTF8.GetByteCount(image);
        }
        size++;
        if (description != null) {
          size += Encoding.UTF8.GetByteCount(description);
        }
        return size;
      }
    }

    /// <summary>
    /// Same element-wise comparison as in the other message classes; Medal's own Equals compares
    /// scalar fields and does not call it.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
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
    /// Null-safe in the same way as the other operators: null equals only null.
    /// </summary>
    public static bool operator ==(Medal lhs, Medal rhs) {
      if (ReferenceEquals(lhs, null)) {
        return ReferenceEquals(rhs, null);
      }
      return lhs.Equals(rhs);
    }

    public static bool operator !=(Medal lhs, Medal rhs) {
      return !(lhs == rhs);
    }

    public override bool Equals(object obj) {
      return Equals(obj as Medal);
    }

    public bool Equals(Medal p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      // Compares all nine fields. Strings use ordinal string.Equals, so a null and an empty string
      // differ even though both pack as a zero length.
      return _Id.Equals(p._Id) && _sortOrder.Equals(p._sortOrder) && _soundId.Equals(p._soundId) && _reward.Equals(p._reward) && _isTrophy.Equals(p._isTrophy) && _isEnabled.Equals(p._isEnabled) && string.Equals(_name, p._name) && string.Equals(_image, p._image) && string.Equals(_description, p._description);
    }

    /// <summary>
    /// Combines only the six numeric and flag fields in order, using multiplier 23. The strings are
    /// left out, which still gives equal medals equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + _Id.GetHashCode();
      hash = hash * 23 + _sortOrder.GetHashCode();
      hash = hash * 23 + _soundId.GetHashCode();
      hash = hash * 23 + _reward.GetHashCode();
      hash = hash * 23 + _isTrophy.GetHashCode();
      hash = hash * 23 + _isEnabled.GetHashCode();
      return hash;
    }
  }

  /// <summary>
  /// Carries up to 255 Commander entries behind a one-byte count; each entry encodes itself through
  /// Commander's Pack and reader constructor.
  /// </summary>
  public class UpdateCommanderInfo {
    private Commander[] _commanders;

    public UpdateCommanderInfo() {
    }

    public UpdateCommanderInfo(Commander[] commanders) {
      this.commanders = commanders;
    }

    public UpdateCommanderInfo(Stream stream) {
      Unpack(stream);
    }

    public UpdateCommanderInfo(BinaryReader reader) {
      Unpack(reader);
    }

    public Commander[] commanders {
      get {
        return _commanders;
      }
      set {
        // The 255 cap matches the one-byte count Pack writes.
        if (value != null && value.LongLength > 255L) {
          throw new ArgumentException("commanders variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _commanders = value;
      }
    }

    public UpdateCommanderInfo Initialize(Commander[] commanders) {
      this.commanders = commanders;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Each Commander is built from the same reader in turn. Every entry must consume exactly its
    /// own bytes so the next one starts at the right position.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      int count = reader.ReadByte();
      _commanders = new Commander[count];
      for (int i = 0; i < count; i++) {
        _commanders[i] = new Commander(reader);
      }
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      if (_commanders != null) {
        writer.Write((byte)_commanders.Length);
        for (int i = 0; i < _commanders.Length; i++) {
          // A null entry throws after the count and any earlier entries have already been written,
          // which leaves a partial message in the writer.
          if (_commanders[i] == null) {
            throw new InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _commanders[i].Pack(writer);
        }
      }
      else {
        writer.Write((byte)0);
      }
    }

    /// <summary>
    /// Returns one count byte plus each entry's own Size. Like Pack, it throws
    /// InvalidOperationException on a null entry, so reading Size first catches that case before
    /// anything is written.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size++;
        if (commanders != null) {
          for (int i = 0; i < commanders.Length; i++) {
            if (commanders[i] == null) {
              throw new InvalidOperationException("Messages may not have null members.");
            }
            size += commanders[i].Size;
          }
        }
        return size;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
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

    public static bool operator ==(UpdateCommanderInfo lhs, UpdateCommanderInfo rhs) {
      if (ReferenceEquals(lhs, null)) {
        return ReferenceEquals(rhs, null);
      }
      return lhs.Equals(rhs);
    }

    public static bool operator !=(UpdateCommanderInfo lhs, UpdateCommanderInfo rhs) {
      return !(lhs == rhs);
    }

    public override bool Equals(object obj) {
      return Equals(obj as UpdateCommanderInfo);
    }

    public bool Equals(UpdateCommanderInfo p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      // Entries compare through Commander's Equals, so this result depends on how that type
      // defines equality.
      return ArrayEquals(this._commanders, p._commanders);
    }

    /// <summary>
    /// Fixed hash of 17 regardless of content; equal instances therefore always hash alike.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      return hash;
    }
  }

  /// <summary>
  /// Same container layout as the commander update: a one-byte count, then each Achievement packed
  /// in sequence.
  /// </summary>
  public class UpdateAchievements {
    private Achievement[] _achievements;

    public UpdateAchievements() {
    }

    public UpdateAchievements(Achievement[] achievements) {
      this.achievements = achievements;
    }

    public UpdateAchievements(Stream stream) {
      Unpack(stream);
    }

    public UpdateAchievements(BinaryReader reader) {
      Unpack(reader);
    }

    public Achievement[] achievements {
      get {
        return _achievements;
      }
      set {
        // The one-byte count written by Pack can hold at most 255, hence this cap.
        if (value != null && value.LongLength > 255L) {
          throw new ArgumentException("achievements variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _achievements = value;
      }
    }

    public UpdateAchievements Initialize(Achievement[] achievements) {
      this.achievements = achievements;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// The array is rebuilt from the stream, replacing any entries set earlier; each Achievement
    /// reads its own fields from the shared reader.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      int count = reader.ReadByte();
      _achievements = new Achievement[count];
      for (int i = 0; i < count; i++) {
        _achievements[i] = new Achievement(reader);
      }
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      if (_achievements != null) {
        writer.Write((byte)_achievements.Length);
        for (int i = 0; i < _achievements.Length; i++) {
          // Throwing here stops packing midway, after the count and any preceding achievements
          // have reached the writer.
          if (_achievements[i] == null) {
            throw new InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _achievements[i].Pack(writer);
        }
      }
      else {
        writer.Write((byte)0);
      }
    }

    /// <summary>
    /// Counts one byte for the count plus each achievement's Size. For an empty or null array it
    /// returns 1, matching the single zero byte Pack writes.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size++;
        if (achievements != null) {
          for (int i = 0; i < achievements.Length; i++) {
            if (achievements[i] == null) {
              throw new InvalidOperationException("Messages may not have null members.");
            }
            size += achievements[i].Size;
          }
        }
        return size;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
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

    public static bool operator ==(UpdateAchievements lhs, UpdateAchievements rhs) {
      if (ReferenceEquals(lhs, null)) {
        return ReferenceEquals(rhs, null);
      }
      return lhs.Equals(rhs);
    }

    public static bool operator !=(UpdateAchievements lhs, UpdateAchievements rhs) {
      return !(lhs == rhs);
    }

    public override bool Equals(object obj) {
      return Equals(obj as UpdateAchievements);
    }

    public bool Equals(UpdateAchievements p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      // Element-wise comparison through Achievement's Equals; a null array and an empty one are
      // not equal.
      return ArrayEquals(this._achievements, p._achievements);
    }

    /// <summary>
    /// Constant hash, independent of the array contents.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      return hash;
    }
  }

  /// <summary>
  /// Same container pattern, but with an unsigned 16-bit count, allowing up to 65535 GameItem
  /// entries.
  /// </summary>
  public class UpdateGameItems {
    private GameItem[] _gameItems;

    public UpdateGameItems() {
    }

    public UpdateGameItems(GameItem[] gameItems) {
      this.gameItems = gameItems;
    }

    public UpdateGameItems(Stream stream) {
      Unpack(stream);
    }

    public UpdateGameItems(BinaryReader reader) {
      Unpack(reader);
    }

    public GameItem[] gameItems {
      get {
        return _gameItems;
      }
      set {
        // 65535 is the largest value the ushort count written by Pack can hold.
        if (value != null && value.LongLength > 65535L) {
          throw new ArgumentException("gameItems variable-length array is too long. Must be less than or equal to 65535.", "value");
        }
        _gameItems = value;
      }
    }

    public UpdateGameItems Initialize(GameItem[] gameItems) {
      this.gameItems = gameItems;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
      // ReadUInt16 takes the count from two little-endian bytes; for example, bytes 0x02 0x01 give
      // 258 entries.
      int count = reader.ReadUInt16();
      _gameItems = new GameItem[count];
      for (int i = 0; i < count; i++) {
        _gameItems[i] = new GameItem(reader);
      }
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      if (_gameItems != null) {
        // The setter's 65535 cap keeps this ushort cast from losing entries.
        writer.Write((ushort)_gameItems.Length);
        for (int i = 0; i < _gameItems.Length; i++) {
          if (_gameItems[i] == null) {
            throw new InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _gameItems[i].Pack(writer);
        }
      }
      else {
        // A null array packs as a two-byte zero count.
        writer.Write((ushort)0);
      }
    }

    /// <summary>
    /// Starts at 2 for the ushort count and adds each item's Size. For three items of 10 bytes
    /// each, it returns 2 + 30 = 32.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 2;
        if (gameItems != null) {
          for (int i = 0; i < gameItems.Length; i++) {
            if (gameItems[i] == null) {
              throw new InvalidOperationException("Messages may not have null members.");
            }
            size += gameItems[i].Size;
          }
        }
        return size;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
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

    public static bool operator ==(UpdateGameItems lhs, UpdateGameItems rhs) {
      if (ReferenceEquals(lhs, null)) {
        return ReferenceEquals(rhs, null);
      }
      return lhs.Equals(rhs);
    }

    public static bool operator !=(UpdateGameItems lhs, UpdateGameItems rhs) {
      return !(lhs == rhs);
    }

    public override bool Equals(object obj) {
      return Equals(obj as UpdateGameItems);
    }

    public bool Equals(UpdateGameItems p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      // Items are compared pairwise with GameItem's Equals, in array order.
      return ArrayEquals(this._gameItems, p._gameItems);
    }

    /// <summary>
    /// Fixed hash of 17; equality is decided by Equals alone.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      return hash;
    }
  }

  /// <summary>
  /// Two-byte-count container for up to 65535 GameUpgrade entries, packed one after another.
  /// </summary>
  public class UpdateGameUpgrades {
    private GameUpgrade[] _gameUpgrades;

    public UpdateGameUpgrades() {
    }

    public UpdateGameUpgrades(GameUpgrade[] gameUpgrades) {
      this.gameUpgrades = gameUpgrades;
    }

    public UpdateGameUpgrades(Stream stream) {
      Unpack(stream);
    }

    public UpdateGameUpgrades(BinaryReader reader) {
      Unpack(reader);
    }

    public GameUpgrade[] gameUpgrades {
      get {
        return _gameUpgrades;
      }
      set {
        // The cap matches the unsigned 16-bit count Pack writes ahead of the entries.
        if (value != null && value.LongLength > 65535L) {
          throw new ArgumentException("gameUpgrades variable-length array is too long. Must be less than or equal to 65535.", "value");
        }
        _gameUpgrades = value;
      }
    }

    public UpdateGameUpgrades Initialize(GameUpgrade[] gameUpgrades) {
      this.gameUpgrades = gameUpgrades;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
      // The two-byte count decides how many GameUpgrade readers run; each must consume exactly its
      // own bytes for the following entry to line up.
      int count = reader.ReadUInt16();
      _gameUpgrades = new GameUpgrade[count];
      for (int i = 0; i < count; i++) {
        _gameUpgrades[i] = new GameUpgrade(reader);
      }
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      if (_gameUpgrades != null) {
        writer.Write((ushort)_gameUpgrades.Length);
        for (int i = 0; i < _gameUpgrades.Length; i++) {
          // A null upgrade throws after the count and earlier upgrades have already been written.
          if (_gameUpgrades[i] == null) {
            throw new InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _gameUpgrades[i].Pack(writer);
        }
      }
      else {
        writer.Write((ushort)0);
      }
    }

    /// <summary>
    /// Two count bytes plus each upgrade's Size. It throws on a null entry, just as Pack does.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 2;
        if (gameUpgrades != null) {
          for (int i = 0; i < gameUpgrades.Length; i++) {
            if (gameUpgrades[i] == null) {
              throw new InvalidOperationException("Messages may not have null members.");
            }
            size += gameUpgrades[i].Size;
          }
        }
        return size;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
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

    public static bool operator ==(UpdateGameUpgrades lhs, UpdateGameUpgrades rhs) {
      if (ReferenceEquals(lhs, null)) {
        return ReferenceEquals(rhs, null);
      }
      return lhs.Equals(rhs);
    }

    public static bool operator !=(UpdateGameUpgrades lhs, UpdateGameUpgrades rhs) {
      return !(lhs == rhs);
    }

    public override bool Equals(object obj) {
      return Equals(obj as UpdateGameUpgrades);
    }

    public bool Equals(UpdateGameUpgrades p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      return ArrayEquals(this._gameUpgrades, p._gameUpgrades);
    }

    /// <summary>
    /// Constant hash regardless of the upgrades held.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      return hash;
    }
  }

  /// <summary>
  /// Two-byte-count container for up to 65535 LootDropBox entries.
  /// </summary>
  public class UpdateLootDrops {
    private LootDropBox[] _lootDrops;

    public UpdateLootDrops() {
    }

    public UpdateLootDrops(LootDropBox[] lootDrops) {
      this.lootDrops = lootDrops;
    }

    public UpdateLootDrops(Stream stream) {
      Unpack(stream);
    }

    public UpdateLootDrops(BinaryReader reader) {
      Unpack(reader);
    }

    public LootDropBox[] lootDrops {
      get {
        return _lootDrops;
      }
      set {
        // Limited to 65535 so the ushort count Pack writes stays exact.
        if (value != null && value.LongLength > 65535L) {
          throw new ArgumentException("lootDrops variable-length array is too long. Must be less than or equal to 65535.", "value");
        }
        _lootDrops = value;
      }
    }

    public UpdateLootDrops Initialize(LootDropBox[] lootDrops) {
      this.lootDrops = lootDrops;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader) {
      // Replaces the array with one sized by the two-byte count, then builds each LootDropBox from
      // the shared reader in turn.
      int count = reader.ReadUInt16();
      _lootDrops = new LootDropBox[count];
      for (int i = 0; i < count; i++) {
        _lootDrops[i] = new LootDropBox(reader);
      }
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      if (_lootDrops != null) {
        writer.Write((ushort)_lootDrops.Length);
        for (int i = 0; i < _lootDrops.Length; i++) {
          // Stops packing on a null entry; the count and any earlier boxes are already in the
          // writer at that point.
          if (_lootDrops[i] == null) {
            throw new InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _lootDrops[i].Pack(writer);
        }
      }
      else {
        writer.Write((ushort)0);
      }
    }

    /// <summary>
    /// Two count bytes plus the sum of each box's Size; with no boxes or a null array it returns 2.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 2;
        if (lootDrops != null) {
          for (int i = 0; i < lootDrops.Length; i++) {
            if (lootDrops[i] == null) {
              throw new InvalidOperationException("Messages may not have null members.");
            }
            size += lootDrops[i].Size;
          }
        }
        return size;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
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

    public static bool operator ==(UpdateLootDrops lhs, UpdateLootDrops rhs) {
      if (ReferenceEquals(lhs, null)) {
        return ReferenceEquals(rhs, null);
      }
      return lhs.Equals(rhs);
    }

    public static bool operator !=(UpdateLootDrops lhs, UpdateLootDrops rhs) {
      return !(lhs == rhs);
    }

    public override bool Equals(object obj) {
      return Equals(obj as UpdateLootDrops);
    }

    public bool Equals(UpdateLootDrops p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      // Boxes are compared pairwise, in order, through LootDropBox's Equals.
      return ArrayEquals(this._lootDrops, p._lootDrops);
    }

    /// <summary>
    /// Returns 17 for every instance, so equal instances always share a hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      return hash;
    }
  }
}
