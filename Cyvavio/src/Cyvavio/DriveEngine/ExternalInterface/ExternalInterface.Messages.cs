/*
 * Defines small message types that each turn themselves into compact little-endian bytes with
 * BinaryWriter and read themselves back with BinaryReader. Every type follows one pattern: setters
 * validate, Initialize reassigns the values and returns the instance, Unpack reads fields in a
 * fixed order, Pack writes them in that same order, and Size predicts how many bytes Pack
 * produces. Strings travel as a one-byte length followed by UTF-8 bytes, which is why their
 * setters cap them at 255 bytes. SetMissionState nests a Mission and hands its packing, unpacking
 * and sizing to it. Equality compares field values, and each == operator deals with null before
 * calling Equals.
 */
#pragma warning disable 162
#pragma warning disable 219

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cyvavio.DriveEngine.ExternalInterface;

namespace Cyvavio.DriveEngine.ExternalInterface {

/// <summary>
/// Pairs a mission identifier string with a MissionState; on the wire this is one length byte, the
/// UTF-8 id bytes, then one state byte.
/// </summary>
public class Mission {
  private string _missionId;
  private MissionState _state;

  public Mission() {
  }

  public Mission(string missionId, MissionState state) {
    this.missionId = missionId;
    this.state = state;
  }

  /// <summary>
  /// The Stream and BinaryReader constructors fill the fields straight from the data through
  /// Unpack, so the setter's length check does not run.
  /// </summary>
  public Mission(Stream stream) {
    Unpack(stream);
  }

  public Mission(BinaryReader reader) {
    Unpack(reader);
  }

  public string missionId
  {
    get { return _missionId; }
    set {
      // The limit counts UTF-8 bytes, not characters, because Pack stores the length in one byte;
      // 100 characters that each take three bytes come to 300 bytes and are rejected. Null and
      // empty values pass.
      if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
        throw new ArgumentException("missionId string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _missionId = value;
    }
  }

  public MissionState state
  {
    get { return _state; }
    set {
      _state = value;
    }
  }

  /// <summary>
  /// Goes through the setters, so the same length check applies, and returns this so a reused
  /// instance can be reset and passed on in one expression.
  /// </summary>
  public Mission Initialize(string missionId, MissionState state) {
    this.missionId = missionId;
    this.state = state;
    return this;
  }

  /// <summary>
  /// Wraps the stream in a new reader on each call and hands off to the reader overload, so both
  /// entry points decode identically.
  /// </summary>
  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// Must read in exactly the order Pack writes. For example, the bytes 03 61 62 63 02 give the id
  /// "abc" and the state whose underlying value is 2.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    int ___missionIdLength = (int)reader.ReadByte();
    byte[] bytes___missionId = reader.ReadBytes(___missionIdLength);
    _missionId = System.Text.Encoding.UTF8.GetString(bytes___missionId);
    // The state is read as a single byte and cast, so any byte value is accepted whether or not
    // MissionState names it.
    _state = (MissionState)reader.ReadByte();
  }

  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
    // A null id is written as length 0, so unpacking returns an empty string instead of null, and
    // the result no longer equals the object that was packed.
    if (_missionId != null) {
      byte[] bytes___missionId = System.Text.Encoding.UTF8.GetBytes(_missionId);
      writer.Write((byte)bytes___missionId.Length);
      writer.Write(bytes___missionId);
    }
    else {
      writer.Write((byte)0);
    }
    writer.Write((byte)_state);
  }

  /// <summary>
  /// Follows Pack byte for byte. For id "abc" it is 1 + 3 + 1 = 5; a null id gives 2.
  /// </summary>
  public int Size {
    get {
      int __size = 0;
      __size += 1; // _missionIdLength
      if (missionId != null) {
        __size += System.Text.Encoding.UTF8.GetByteCount(missionId);
      }
      __size += 1; // _state
      return __size;
    }
  }

  /// <summary>
  /// Returns true when both lists are the same reference, including both null, or when they have
  /// the same count and each pair of elements is equal by Equals.
  /// </summary>
  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2))
      return true;

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }

    return true;
  }

  /// <summary>
  /// A null left side equals only a null right side; otherwise the typed Equals decides.
  /// </summary>
  public static bool operator ==(Mission a, Mission b) {
    if (ReferenceEquals(a, null))
      return ReferenceEquals(b, null);

    return a.Equals(b);
  }

  public static bool operator !=(Mission a, Mission b) {
    return !(a == b);
  }

  /// <summary>
  /// The as cast turns an object of any other type into null, which the typed Equals reports as
  /// unequal.
  /// </summary>
  public override bool Equals(object obj) {
    return Equals(obj as Mission);
  }

  public bool Equals(Mission p) {
    if (ReferenceEquals(p, null))
      return false;

    return String.Equals(_missionId, p._missionId)
    && _state.Equals(p._state);
  }

  /// <summary>
  /// Only the state feeds the hash. That stays consistent with Equals, because equal missions have
  /// equal states, but missions that differ only in id share a hash.
  /// </summary>
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _state.GetHashCode();
    return hash;
  }
}


/// <summary>
/// Holds two unsigned 32-bit values, id then count, packed as 8 bytes with no length prefix.
/// </summary>
public class Item {
  private uint _id;
  private uint _count;

  public Item() {
  }

  public Item(uint id, uint count) {
    this.id = id;
    this.count = count;
  }

  public Item(Stream stream) {
    Unpack(stream);
  }

  public Item(BinaryReader reader) {
    Unpack(reader);
  }

  public uint id
  {
    get { return _id; }
    set {
      _id = value;
    }
  }

  public uint count
  {
    get { return _count; }
    set {
      _count = value;
    }
  }

  public Item Initialize(uint id, uint count) {
    this.id = id;
    this.count = count;
    return this;
  }

  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// Reads id and then count as 4-byte little-endian values, the order in which Pack writes them.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    _id = reader.ReadUInt32();
    _count = reader.ReadUInt32();
  }

  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
    writer.Write(_id);
    writer.Write(_count);
  }

  /// <summary>
  /// Fixed at 8 because both fields are 4-byte uints and nothing in the type has a variable length.
  /// </summary>
  public int Size {
    get {
      return 8;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2))
      return true;

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }

    return true;
  }

  public static bool operator ==(Item a, Item b) {
    if (ReferenceEquals(a, null))
      return ReferenceEquals(b, null);

    return a.Equals(b);
  }

  public static bool operator !=(Item a, Item b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as Item);
  }

  public bool Equals(Item p) {
    if (ReferenceEquals(p, null))
      return false;

    return _id.Equals(p._id)
    && _count.Equals(p._count);
  }

  /// <summary>
  /// Mixes both fields so that items equal under Equals always produce the same hash.
  /// </summary>
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _id.GetHashCode();
    hash = hash * 23 + _count.GetHashCode();
    return hash;
  }
}


/// <summary>
/// Same layout and rules as Item: id then count as two 4-byte unsigned values, 8 bytes in total.
/// </summary>
public class Upgrade {
  private uint _id;
  private uint _count;

  public Upgrade() {
  }

  public Upgrade(uint id, uint count) {
    this.id = id;
    this.count = count;
  }

  public Upgrade(Stream stream) {
    Unpack(stream);
  }

  public Upgrade(BinaryReader reader) {
    Unpack(reader);
  }

  public uint id
  {
    get { return _id; }
    set {
      _id = value;
    }
  }

  public uint count
  {
    get { return _count; }
    set {
      _count = value;
    }
  }

  public Upgrade Initialize(uint id, uint count) {
    this.id = id;
    this.count = count;
    return this;
  }

  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
    _id = reader.ReadUInt32();
    _count = reader.ReadUInt32();
  }

  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
    writer.Write(_id);
    writer.Write(_count);
  }

  public int Size {
    get {
      return 8;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2))
      return true;

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }

    return true;
  }

  public static bool operator ==(Upgrade a, Upgrade b) {
    if (ReferenceEquals(a, null))
      return ReferenceEquals(b, null);

    return a.Equals(b);
  }

  public static bool operator !=(Upgrade a, Upgrade b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as Upgrade);
  }

  /// <summary>
  /// Both id and count must match; reference identity plays no part.
  /// </summary>
  public bool Equals(Upgrade p) {
    if (ReferenceEquals(p, null))
      return false;

    return _id.Equals(p._id)
    && _count.Equals(p._count);
  }

  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _id.GetHashCode();
    hash = hash * 23 + _count.GetHashCode();
    return hash;
  }
}


/// <summary>
/// Carries two flags, each written by BinaryWriter as one byte of 1 or 0, so 2 bytes in total.
/// </summary>
public class PlayerSettings {
  private bool _fireAssistEnabled;
  private bool _hyperSpeedEnabled;

  public PlayerSettings() {
  }

  public PlayerSettings(bool fireAssistEnabled, bool hyperSpeedEnabled) {
    this.fireAssistEnabled = fireAssistEnabled;
    this.hyperSpeedEnabled = hyperSpeedEnabled;
  }

  public PlayerSettings(Stream stream) {
    Unpack(stream);
  }

  public PlayerSettings(BinaryReader reader) {
    Unpack(reader);
  }

  public bool fireAssistEnabled
  {
    get { return _fireAssistEnabled; }
    set {
      _fireAssistEnabled = value;
    }
  }

  public bool hyperSpeedEnabled
  {
    get { return _hyperSpeedEnabled; }
    set {
      _hyperSpeedEnabled = value;
    }
  }

  public PlayerSettings Initialize(bool fireAssistEnabled, bool hyperSpeedEnabled) {
    this.fireAssistEnabled = fireAssistEnabled;
    this.hyperSpeedEnabled = hyperSpeedEnabled;
    return this;
  }

  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// ReadBoolean treats any nonzero byte as true, so a byte of 5 also unpacks as enabled.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    _fireAssistEnabled = reader.ReadBoolean();
    _hyperSpeedEnabled = reader.ReadBoolean();
  }

  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
    writer.Write(_fireAssistEnabled);
    writer.Write(_hyperSpeedEnabled);
  }

  public int Size {
    get {
      return 2;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2))
      return true;

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }

    return true;
  }

  public static bool operator ==(PlayerSettings a, PlayerSettings b) {
    if (ReferenceEquals(a, null))
      return ReferenceEquals(b, null);

    return a.Equals(b);
  }

  public static bool operator !=(PlayerSettings a, PlayerSettings b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as PlayerSettings);
  }

  public bool Equals(PlayerSettings p) {
    if (ReferenceEquals(p, null))
      return false;

    return _fireAssistEnabled.Equals(p._fireAssistEnabled)
    && _hyperSpeedEnabled.Equals(p._hyperSpeedEnabled);
  }

  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _fireAssistEnabled.GetHashCode();
    hash = hash * 23 + _hyperSpeedEnabled.GetHashCode();
    return hash;
  }
}


/// <summary>
/// Wraps one Mission; its wire form is exactly that Mission's bytes with nothing added before or
/// after.
/// </summary>
public class SetMissionState {
  private Mission _misson;

  /// <summary>
  /// Starts with an empty Mission instead of null, so Pack, Size and Equals work on a default
  /// instance.
  /// </summary>
  public SetMissionState() {
    misson = new Mission();
  }

  public SetMissionState(Mission misson) {
    this.misson = misson;
  }

  public SetMissionState(Stream stream) {
    Unpack(stream);
  }

  public SetMissionState(BinaryReader reader) {
    Unpack(reader);
  }

  /// <summary>
  /// Rejects null because Pack, Size, Equals and GetHashCode all use the mission without checking
  /// it first.
  /// </summary>
  public Mission misson
  {
    get { return _misson; }
    set {
      if (value == null) {
        throw new ArgumentNullException("misson cannot be null.", "value");
      }
      _misson = value;
    }
  }

  public SetMissionState Initialize(Mission misson) {
    this.misson = misson;
    return this;
  }

  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// Builds a new Mission from the reader, replacing any existing instance instead of updating it.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    _misson = new Mission(reader);
  }

  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
    _misson.Pack(writer);
  }

  public int Size {
    get {
      int __size = 0;
      // Hands sizing entirely to the mission; a mission with id "abc" makes this 5.
      __size += misson.Size;
      return __size;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2))
      return true;

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }

    return true;
  }

  public static bool operator ==(SetMissionState a, SetMissionState b) {
    if (ReferenceEquals(a, null))
      return ReferenceEquals(b, null);

    return a.Equals(b);
  }

  public static bool operator !=(SetMissionState a, SetMissionState b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SetMissionState);
  }

  public bool Equals(SetMissionState p) {
    if (ReferenceEquals(p, null))
      return false;

    // Compares the missions' contents through Mission.Equals, not their references.
    return _misson.Equals(p._misson);
  }

  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _misson.GetHashCode();
    return hash;
  }
}


/// <summary>
/// Carries a single name string, sent as a one-byte length followed by its UTF-8 bytes.
/// </summary>
public class SetName {
  private string _name;

  public SetName() {
  }

  public SetName(string name) {
    this.name = name;
  }

  public SetName(Stream stream) {
    Unpack(stream);
  }

  public SetName(BinaryReader reader) {
    Unpack(reader);
  }

  public string name
  {
    get { return _name; }
    set {
      // Uses the same 255-byte limit as the mission id, because Pack writes the length as a single
      // byte.
      if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
        throw new ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _name = value;
    }
  }

  public SetName Initialize(string name) {
    this.name = name;
    return this;
  }

  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// A length byte of 0 produces an empty string, so unpacking never yields a null name.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    int ___nameLength = (int)reader.ReadByte();
    byte[] bytes___name = reader.ReadBytes(___nameLength);
    _name = System.Text.Encoding.UTF8.GetString(bytes___name);
  }

  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
    if (_name != null) {
      byte[] bytes___name = System.Text.Encoding.UTF8.GetBytes(_name);
      writer.Write((byte)bytes___name.Length);
      writer.Write(bytes___name);
    }
    else {
      writer.Write((byte)0);
    }
  }

  /// <summary>
  /// For "Ann" this is 1 + 3 = 4; a null name still costs the 1 length byte.
  /// </summary>
  public int Size {
    get {
      int __size = 0;
      __size += 1; // _nameLength
      if (name != null) {
        __size += System.Text.Encoding.UTF8.GetByteCount(name);
      }
      return __size;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2))
      return true;

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }

    return true;
  }

  public static bool operator ==(SetName a, SetName b) {
    if (ReferenceEquals(a, null))
      return ReferenceEquals(b, null);

    return a.Equals(b);
  }

  public static bool operator !=(SetName a, SetName b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SetName);
  }

  public bool Equals(SetName p) {
    if (ReferenceEquals(p, null))
      return false;

    return String.Equals(_name, p._name);
  }

  /// <summary>
  /// Returns 17 for every instance. This never conflicts with Equals, but it places all SetName
  /// values in the same hash bucket.
  /// </summary>
  public override int GetHashCode() {
    int hash = 17;
    return hash;
  }
}


/// <summary>
/// Carries one unsigned 64-bit points value, packed as 8 little-endian bytes.
/// </summary>
public class AddPoints {
  private ulong _points;

  public AddPoints() {
  }

  public AddPoints(ulong points) {
    this.points = points;
  }

  public AddPoints(Stream stream) {
    Unpack(stream);
  }

  public AddPoints(BinaryReader reader) {
    Unpack(reader);
  }

  public ulong points
  {
    get { return _points; }
    set {
      _points = value;
    }
  }

  public AddPoints Initialize(ulong points) {
    this.points = points;
    return this;
  }

  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(BinaryReader reader) {
    _points = reader.ReadUInt64();
  }

  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
    writer.Write(_points);
  }

  public int Size {
    get {
      return 8;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2))
      return true;

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }

    return true;
  }

  public static bool operator ==(AddPoints a, AddPoints b) {
    if (ReferenceEquals(a, null))
      return ReferenceEquals(b, null);

    return a.Equals(b);
  }

  public static bool operator !=(AddPoints a, AddPoints b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as AddPoints);
  }

  public bool Equals(AddPoints p) {
    if (ReferenceEquals(p, null))
      return false;

    return _points.Equals(p._points);
  }

  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _points.GetHashCode();
    return hash;
  }
}

} // ExternalInterface
