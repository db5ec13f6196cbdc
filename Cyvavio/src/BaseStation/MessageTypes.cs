/*
 * Defines fixed-layout binary records, each holding a few primitive or enum fields that can be set
 * directly, through a constructor or through Initialize. Pack writes the fields in a fixed order
 * through a BinaryWriter, and Unpack reads them back in the same order through a BinaryReader. The
 * Stream overloads and the Stream or reader constructors only wrap the stream and delegate to
 * those two methods. Pack writes no type tag and no length, so the receiving side must already
 * know which class to decode with and how many bytes (Size) to expect. Each class compares and
 * hashes exactly the fields it packs, and no state is shared between classes.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;

namespace BaseStation
{
  /// <summary>
  /// Holds one player's meter state in five fields with public setters, so one instance can be
  /// refilled with Initialize or another Unpack call instead of allocating a new one.
  /// </summary>
  public class RageModeMeterUpdateMessage
  {
    private byte _playerId;
    private bool _meterAtLimit;
    private bool _isMeterIncreasing;
    private float _rateOfChange;
    private float _meterValue;

    /// <summary>
    /// Leaves every field at its default (0, false, 0.0f), so two instances made this way compare
    /// equal and Pack writes zero for every field.
    /// </summary>
    public RageModeMeterUpdateMessage()
    {
    }

    /// <summary>
    /// Assigns through the property setters, which store the values unchanged, so this has the same
    /// effect as calling Initialize on a fresh instance.
    /// </summary>
    public RageModeMeterUpdateMessage(byte playerId, bool meterAtLimit, bool isMeterIncreasing, float rateOfChange, float meterValue)
    {
      this.playerId = playerId;
      this.meterAtLimit = meterAtLimit;
      this.isMeterIncreasing = isMeterIncreasing;
      this.rateOfChange = rateOfChange;
      this.meterValue = meterValue;
    }

    /// <summary>
    /// Reads immediately from the stream's current position; on success the stream has advanced by
    /// Size bytes, and on a short stream the exception escapes the constructor, so no instance is
    /// returned.
    /// </summary>
    public RageModeMeterUpdateMessage(Stream stream)
    {
      Unpack(stream);
    }

    /// <summary>
    /// Lets the caller share one reader across several records read back to back, with each record
    /// consuming only its own bytes.
    /// </summary>
    public RageModeMeterUpdateMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public byte playerId
    {
      get { return _playerId; }
      set { 
        _playerId = value;
      }
    }

    public bool meterAtLimit
    {
      get { return _meterAtLimit; }
      set { 
        _meterAtLimit = value;
      }
    }

    public bool isMeterIncreasing
    {
      get { return _isMeterIncreasing; }
      set { 
        _isMeterIncreasing = value;
      }
    }

    public float rateOfChange
    {
      get { return _rateOfChange; }
      set { 
        _rateOfChange = value;
      }
    }

    public float meterValue
    {
      get { return _meterValue; }
      set { 
        _meterValue = value;
      }
    }

    /// <summary>
    /// Overwrites all five fields and returns this instance, so a call can be chained, for example
    /// msg.Initialize(1, false, true, 0.5f, 10f).Pack(writer).
    /// </summary>
    public RageModeMeterUpdateMessage Initialize(byte playerId, bool meterAtLimit, bool isMeterIncreasing, float rateOfChange, float meterValue)
    {
      this.playerId = playerId;
      this.meterAtLimit = meterAtLimit;
      this.isMeterIncreasing = isMeterIncreasing;
      this.rateOfChange = rateOfChange;
      this.meterValue = meterValue;
      return this;
    }

    public void Unpack(Stream stream)
    {
      // The reader is not disposed, so the caller's stream stays open; fields are read in the
      // exact order Pack writes them, so reordering either side breaks the wire format.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads 11 bytes: playerId, two flags, then two little-endian 32-bit floats. A short stream
    /// throws EndOfStreamException and leaves the fields read so far already overwritten.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
      // ReadBoolean treats any nonzero byte as true, so an incoming byte of 2 reads as true and a
      // later Pack writes it back as 1.
      _meterAtLimit = reader.ReadBoolean();
      _isMeterIncreasing = reader.ReadBoolean();
      // Each float is rebuilt from its four bytes, so NaN and infinities arrive as NaN and
      // infinities.
      _rateOfChange = reader.ReadSingle();
      _meterValue = reader.ReadSingle();
    }

    public void Pack(Stream stream)
    {
      // The writer is neither flushed nor disposed, so the caller's stream stays open;
      // BinaryWriter writes straight through to the stream.
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// The field order here must match Unpack byte for byte, and Size must change with any field
    /// added here.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
      writer.Write(_playerId);
      // Each bool becomes a single byte, 1 for true and 0 for false, which is why Size counts one
      // byte per flag.
      writer.Write(_meterAtLimit);
      writer.Write(_isMeterIncreasing);
      // A float goes out as the four little-endian bytes of its IEEE 754 bit pattern; for example
      // 1.0f is written as 00 00 80 3F.
      writer.Write(_rateOfChange);
      writer.Write(_meterValue);
    }

    /// <summary>
    /// Sum of the packed field widths: one byte for playerId, one byte per bool, four bytes per
    /// float, 11 in all.
    /// </summary>
    public int Size
    {
      get
      {
        return 1 + 1 + 1 + 4 + 4;
      }
    }

    /// <summary>
    /// Element-wise comparison: two nulls or the same list are equal, one null is not, and lists of
    /// different length are never equal. Calls Equals on each element of a1, so a null element in
    /// a1 throws.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // The reference check comes first, so the same list or two nulls return true without Count
      // ever being read.
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for(int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i]))
          return false;
      }

      return true;
    }

    /// <summary>
    /// Two null references are equal; a null on the right only is handled by Equals returning
    /// false.
    /// </summary>
    public static bool operator ==(RageModeMeterUpdateMessage a, RageModeMeterUpdateMessage b)
    {
      // The null test uses ReferenceEquals rather than ==, so it does not call this operator again
      // and recurse.
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      // b has this class as its static type, so this calls the typed Equals overload, which
      // returns false when b is null.
      return a.Equals(b);
    }

    public static bool operator !=(RageModeMeterUpdateMessage a, RageModeMeterUpdateMessage b)
    {
      // Defined as the negation of ==, so the two operators can never disagree.
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      // obj as ... yields null for null and for any unrelated type, so both return false through
      // the typed overload; an instance of a derived class casts successfully and is compared on
      // these fields only.
      return Equals(obj as RageModeMeterUpdateMessage);
    }

    /// <summary>
    /// Floats compare with float.Equals, so NaN equals NaN here, while 0.0 and -0.0 compare as
    /// equal.
    /// </summary>
    public bool Equals(RageModeMeterUpdateMessage p)
    {
      // If parameter is null, return false.
      if (ReferenceEquals(p, null))
        return false;

      // All five fields must match; && stops at the first mismatch, so the float comparisons run
      // only when the id and both flags agree.
      return _playerId.Equals(p._playerId) &&
              _meterAtLimit.Equals(p._meterAtLimit) &&
              _isMeterIncreasing.Equals(p._isMeterIncreasing) &&
              _rateOfChange.Equals(p._rateOfChange) &&
              _meterValue.Equals(p._meterValue);
    }

    /// <summary>
    /// Combines the fields with the 17/23 multiply-add scheme, using the same fields Equals
    /// compares, so equal messages hash alike. Overflow wraps because of the unchecked block.
    /// </summary>
    public override int GetHashCode()
    {
      // Example with playerId 2 and every other field zero or false: 17*23+2 = 393, then 393*23 =
      // 9039, 9039*23 = 207897, 207897*23 = 4781631, 4781631*23 = 109977513.
      int hash = 17;
      unchecked {
      // The setters are public, so changing a field after the message has been stored in a hash
      // set or used as a dictionary key changes this value, and the stored entry can no longer be
      // found.
      hash = hash * 23 + _playerId.GetHashCode();
      hash = hash * 23 + _meterAtLimit.GetHashCode();
      hash = hash * 23 + _isMeterIncreasing.GetHashCode();
      hash = hash * 23 + _rateOfChange.GetHashCode();
      hash = hash * 23 + _meterValue.GetHashCode();
      }
      return hash;
    }
  }

  /// <summary>
  /// Two single-byte fields; a kill count above 255 cannot be sent in this format.
  /// </summary>
  public class RageModeKillCountUpdateMessage
  {
    private byte _playerId;
    private byte _killCount;

    public RageModeKillCountUpdateMessage()
    {
    }

    public RageModeKillCountUpdateMessage(byte playerId, byte killCount)
    {
      this.playerId = playerId;
      this.killCount = killCount;
    }

    public RageModeKillCountUpdateMessage(Stream stream)
    {
      Unpack(stream);
    }

    public RageModeKillCountUpdateMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public byte playerId
    {
      get { return _playerId; }
      set { 
        _playerId = value;
      }
    }

    public byte killCount
    {
      get { return _killCount; }
      set { 
        _killCount = value;
      }
    }

    /// <summary>
    /// Overwrites both fields and returns this instance for chaining.
    /// </summary>
    public RageModeKillCountUpdateMessage Initialize(byte playerId, byte killCount)
    {
      this.playerId = playerId;
      this.killCount = killCount;
      return this;
    }

    public void Unpack(Stream stream)
    {
      // Delegates to the reader overload, which consumes exactly two bytes from the stream's
      // current position.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads exactly two bytes in the order playerId, killCount, matching Pack.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
      _killCount = reader.ReadByte();
    }

    public void Pack(Stream stream)
    {
      // Writes two bytes at the stream's current position by delegating to the writer overload.
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // The order must mirror Unpack: playerId first, then killCount; swapping it would silently
      // exchange the two values, since both are single bytes.
      writer.Write(_playerId);
      writer.Write(_killCount);
    }

    /// <summary>
    /// Two one-byte fields.
    /// </summary>
    public int Size
    {
      get
      {
        return 1 + 1;
      }
    }

    /// <summary>
    /// Same element-by-element comparison as in the other message classes; it reads no field of
    /// this class.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for(int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i]))
          return false;
      }

      return true;
    }

    public static bool operator ==(RageModeKillCountUpdateMessage a, RageModeKillCountUpdateMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      // Reached only when a is not null; the typed Equals handles a null b.
      return a.Equals(b);
    }

    public static bool operator !=(RageModeKillCountUpdateMessage a, RageModeKillCountUpdateMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as RageModeKillCountUpdateMessage);
    }

    public bool Equals(RageModeKillCountUpdateMessage p)
    {
      // If parameter is null, return false.
      if (ReferenceEquals(p, null))
        return false;

      // Both bytes must match, and nothing else is compared.
      return _playerId.Equals(p._playerId) &&
              _killCount.Equals(p._killCount);
    }

    public override int GetHashCode()
    {
      // Example with playerId 2 and killCount 3: 17*23+2 = 393, then 393*23+3 = 9042.
      int hash = 17;
      unchecked {
      hash = hash * 23 + _playerId.GetHashCode();
      hash = hash * 23 + _killCount.GetHashCode();
      }
      return hash;
    }
  }

  /// <summary>
  /// The type travels as one byte, so ReproducibilityType values must fit in 0 to 255.
  /// </summary>
  public class ReproducibilityMessage
  {
    private ReproducibilityType _reproducibilityType;
    /// <summary>
    /// Travels as four little-endian bytes after the type byte.
    /// </summary>
    private uint _hashValue;

    public ReproducibilityMessage()
    {
    }

    public ReproducibilityMessage(ReproducibilityType reproducibilityType, uint hashValue)
    {
      this.reproducibilityType = reproducibilityType;
      this.hashValue = hashValue;
    }

    public ReproducibilityMessage(Stream stream)
    {
      Unpack(stream);
    }

    public ReproducibilityMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public ReproducibilityType reproducibilityType
    {
      get { return _reproducibilityType; }
      set { 
        _reproducibilityType = value;
      }
    }

    public uint hashValue
    {
      get { return _hashValue; }
      set { 
        _hashValue = value;
      }
    }

    /// <summary>
    /// Overwrites both fields and returns this instance for chaining.
    /// </summary>
    public ReproducibilityMessage Initialize(ReproducibilityType reproducibilityType, uint hashValue)
    {
      this.reproducibilityType = reproducibilityType;
      this.hashValue = hashValue;
      return this;
    }

    public void Unpack(Stream stream)
    {
      // Delegates to the reader overload, which consumes five bytes from the stream's current
      // position.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// The cast accepts any byte, including ones that match no named ReproducibilityType value; the
    /// hash follows as a little-endian uint.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _reproducibilityType = (ReproducibilityType)reader.ReadByte();
      // ReadUInt32 takes the least significant byte first, so the bytes 78 56 34 12 become
      // 0x12345678.
      _hashValue = reader.ReadUInt32();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// The enum is narrowed to a byte before writing, so any value above 255 loses its high bits
    /// and reads back as a different value.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
      writer.Write((byte)_reproducibilityType);
      // The uint overload writes four bytes, the exact counterpart of ReadUInt32 in Unpack.
      writer.Write(_hashValue);
    }

    /// <summary>
    /// One byte for the type plus four for the hash.
    /// </summary>
    public int Size
    {
      get
      {
        return 1 + 4;
      }
    }

    /// <summary>
    /// Same element-by-element comparison as in the other message classes; it reads no field of
    /// this class.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for(int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i]))
          return false;
      }

      return true;
    }

    public static bool operator ==(ReproducibilityMessage a, ReproducibilityMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(ReproducibilityMessage a, ReproducibilityMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      // Any non-ReproducibilityMessage object, or null, becomes null here and compares as unequal.
      return Equals(obj as ReproducibilityMessage);
    }

    public bool Equals(ReproducibilityMessage p)
    {
      // If parameter is null, return false.
      if (ReferenceEquals(p, null))
        return false;

      // Enum equality compares the underlying numeric values, so two unnamed values read from the
      // wire still match when their bytes match.
      return _reproducibilityType.Equals(p._reproducibilityType) &&
              _hashValue.Equals(p._hashValue);
    }

    public override int GetHashCode()
    {
      int hash = 17;
      unchecked {
      // An enum hashes through its underlying value, so equal types contribute equally, in step
      // with Equals.
      hash = hash * 23 + _reproducibilityType.GetHashCode();
      // uint.GetHashCode returns the same 32 bits as an int, so a hash value of 0xFFFFFFFF
      // contributes -1 before the wraparound arithmetic.
      hash = hash * 23 + _hashValue.GetHashCode();
      }
      return hash;
    }
  }

  /// <summary>
  /// Carries only the player id as a single byte.
  /// </summary>
  public class RequestDevTakeoverMessage
  {
    private byte _playerId;

    /// <summary>
    /// Leaves playerId at 0 until a setter, Initialize or Unpack changes it.
    /// </summary>
    public RequestDevTakeoverMessage()
    {
    }

    public RequestDevTakeoverMessage(byte playerId)
    {
      this.playerId = playerId;
    }

    public RequestDevTakeoverMessage(Stream stream)
    {
      Unpack(stream);
    }

    public RequestDevTakeoverMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public byte playerId
    {
      get { return _playerId; }
      set { 
        _playerId = value;
      }
    }

    /// <summary>
    /// Overwrites the only field and returns this instance for chaining.
    /// </summary>
    public RequestDevTakeoverMessage Initialize(byte playerId)
    {
      this.playerId = playerId;
      return this;
    }

    public void Unpack(Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // Consumes one byte; an empty stream throws EndOfStreamException and leaves playerId as it
      // was, since the assignment never runs.
      _playerId = reader.ReadByte();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // The whole record is this one byte.
      writer.Write(_playerId);
    }

    public int Size
    {
      get
      {
        // Matches the single byte Pack writes.
        return 1;
      }
    }

    /// <summary>
    /// Same element-by-element comparison as in the other message classes; it reads no field of
    /// this class.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for(int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i]))
          return false;
      }

      return true;
    }

    public static bool operator ==(RequestDevTakeoverMessage a, RequestDevTakeoverMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(RequestDevTakeoverMessage a, RequestDevTakeoverMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as RequestDevTakeoverMessage);
    }

    public bool Equals(RequestDevTakeoverMessage p)
    {
      // If parameter is null, return false.
      if (ReferenceEquals(p, null))
        return false;

      // Only the one byte is compared.
      return _playerId.Equals(p._playerId);
    }

    public override int GetHashCode()
    {
      // Example with playerId 5: 17*23+5 = 396.
      int hash = 17;
      unchecked {
      hash = hash * 23 + _playerId.GetHashCode();
      }
      return hash;
    }
  }

  /// <summary>
  /// Carries only the player id as a single byte.
  /// </summary>
  public class DevRequestFullRageMeterMessage
  {
    /// <summary>
    /// For the same id its bytes are identical to a RequestDevTakeoverMessage, so nothing in the
    /// payload tells the two apart; the receiver must know the type beforehand.
    /// </summary>
    private byte _playerId;

    public DevRequestFullRageMeterMessage()
    {
    }

    public DevRequestFullRageMeterMessage(byte playerId)
    {
      this.playerId = playerId;
    }

    public DevRequestFullRageMeterMessage(Stream stream)
    {
      Unpack(stream);
    }

    public DevRequestFullRageMeterMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public byte playerId
    {
      get { return _playerId; }
      set { 
        _playerId = value;
      }
    }

    /// <summary>
    /// Overwrites the only field and returns this instance for chaining.
    /// </summary>
    public DevRequestFullRageMeterMessage Initialize(byte playerId)
    {
      this.playerId = playerId;
      return this;
    }

    public void Unpack(Stream stream)
    {
      // Delegates to the reader overload, which consumes one byte.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // An empty stream throws EndOfStreamException and leaves playerId unchanged.
      _playerId = reader.ReadByte();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // The whole record is this one byte.
      writer.Write(_playerId);
    }

    public int Size
    {
      get
      {
        // Matches the single byte Pack writes.
        return 1;
      }
    }

    /// <summary>
    /// Same element-by-element comparison as in the other message classes; it reads no field of
    /// this class.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for(int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i]))
          return false;
      }

      return true;
    }

    public static bool operator ==(DevRequestFullRageMeterMessage a, DevRequestFullRageMeterMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(DevRequestFullRageMeterMessage a, DevRequestFullRageMeterMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      // Any other type, or null, becomes null here and compares as unequal.
      return Equals(obj as DevRequestFullRageMeterMessage);
    }

    public bool Equals(DevRequestFullRageMeterMessage p)
    {
      // If parameter is null, return false.
      if (ReferenceEquals(p, null))
        return false;

      // Only the one byte is compared.
      return _playerId.Equals(p._playerId);
    }

    public override int GetHashCode()
    {
      // Example with playerId 5: 17*23+5 = 396, the same hash a RequestDevTakeoverMessage with
      // that id produces.
      int hash = 17;
      unchecked {
      hash = hash * 23 + _playerId.GetHashCode();
      }
      return hash;
    }
  }

  /// <summary>
  /// The whole payload is the request type narrowed to one byte.
  /// </summary>
  public class RequestGameEndMessage
  {
    /// <summary>
    /// Stored as the enum type but carried on the wire as a single byte.
    /// </summary>
    private RequestGameEndMessageType _requestGameEndMessageType;

    public RequestGameEndMessage()
    {
    }

    public RequestGameEndMessage(RequestGameEndMessageType requestGameEndMessageType)
    {
      this.requestGameEndMessageType = requestGameEndMessageType;
    }

    public RequestGameEndMessage(Stream stream)
    {
      Unpack(stream);
    }

    public RequestGameEndMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public RequestGameEndMessageType requestGameEndMessageType
    {
      get { return _requestGameEndMessageType; }
      set { 
        _requestGameEndMessageType = value;
      }
    }

    /// <summary>
    /// Overwrites the only field and returns this instance for chaining.
    /// </summary>
    public RequestGameEndMessage Initialize(RequestGameEndMessageType requestGameEndMessageType)
    {
      this.requestGameEndMessageType = requestGameEndMessageType;
      return this;
    }

    public void Unpack(Stream stream)
    {
      // Delegates to the reader overload, which consumes one byte.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// The cast accepts any byte, including ones that match no named RequestGameEndMessageType
    /// value.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _requestGameEndMessageType = (RequestGameEndMessageType)reader.ReadByte();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // Values above 255 are truncated to their low byte.
      writer.Write((byte)_requestGameEndMessageType);
    }

    public int Size
    {
      get
      {
        // One byte, matching the narrowed enum that Pack writes.
        return 1;
      }
    }

    /// <summary>
    /// Same element-by-element comparison as in the other message classes; it reads no field of
    /// this class.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for(int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i]))
          return false;
      }

      return true;
    }

    public static bool operator ==(RequestGameEndMessage a, RequestGameEndMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(RequestGameEndMessage a, RequestGameEndMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as RequestGameEndMessage);
    }

    public bool Equals(RequestGameEndMessage p)
    {
      // If parameter is null, return false.
      if (ReferenceEquals(p, null))
        return false;

      // Compares the underlying enum values, so an unnamed value read from the wire still equals
      // an identical one.
      return _requestGameEndMessageType.Equals(p._requestGameEndMessageType);
    }

    public override int GetHashCode()
    {
      int hash = 17;
      unchecked {
      // The enum hashes through its underlying value, so equal values contribute equally.
      hash = hash * 23 + _requestGameEndMessageType.GetHashCode();
      }
      return hash;
    }
  }

  /// <summary>
  /// playerId travels as a full four-byte int here, unlike the one-byte player id in the other
  /// messages, so the two forms are not interchangeable on the wire.
  /// </summary>
  public class ShuffleItemsInBayMessage
  {
    /// <summary>
    /// Four bytes on the wire, so negative ids pass through unchanged.
    /// </summary>
    private int _playerId;
    /// <summary>
    /// Signed, so a packed byte of 0xFF reads back as -1 rather than 255.
    /// </summary>
    private sbyte _bayType;
    /// <summary>
    /// Four bytes on the wire; its range is not checked here.
    /// </summary>
    private int _newItemIndex;

    public ShuffleItemsInBayMessage()
    {
    }

    public ShuffleItemsInBayMessage(int playerId, sbyte bayType, int newItemIndex)
    {
      this.playerId = playerId;
      this.bayType = bayType;
      this.newItemIndex = newItemIndex;
    }

    public ShuffleItemsInBayMessage(Stream stream)
    {
      Unpack(stream);
    }

    public ShuffleItemsInBayMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public int playerId
    {
      get { return _playerId; }
      set { 
        _playerId = value;
      }
    }

    public sbyte bayType
    {
      get { return _bayType; }
      set { 
        _bayType = value;
      }
    }

    public int newItemIndex
    {
      get { return _newItemIndex; }
      set { 
        _newItemIndex = value;
      }
    }

    /// <summary>
    /// Overwrites all three fields and returns this instance for chaining.
    /// </summary>
    public ShuffleItemsInBayMessage Initialize(int playerId, sbyte bayType, int newItemIndex)
    {
      this.playerId = playerId;
      this.bayType = bayType;
      this.newItemIndex = newItemIndex;
      return this;
    }

    public void Unpack(Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      // Delegates to the reader overload, which consumes nine bytes.
      Unpack(reader);
    }

    /// <summary>
    /// Reads 9 bytes: int, signed byte, int, in that order.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadInt32();
      // ReadSByte reads the byte as two's complement, the counterpart of Write(sbyte) in Pack.
      _bayType = reader.ReadSByte();
      _newItemIndex = reader.ReadInt32();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // Example: playerId 258 is written as 02 01 00 00, least significant byte first.
      writer.Write(_playerId);
      // Written between the two ints, which is why it must also be read between them in Unpack.
      writer.Write(_bayType);
      writer.Write(_newItemIndex);
    }

    /// <summary>
    /// Example: 4 bytes for playerId, 1 for bayType, 4 for newItemIndex gives 9.
    /// </summary>
    public int Size
    {
      get
      {
        return 4 + 1 + 4;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for(int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i]))
          return false;
      }

      return true;
    }

    public static bool operator ==(ShuffleItemsInBayMessage a, ShuffleItemsInBayMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(ShuffleItemsInBayMessage a, ShuffleItemsInBayMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as ShuffleItemsInBayMessage);
    }

    public bool Equals(ShuffleItemsInBayMessage p)
    {
      // If parameter is null, return false.
      if (ReferenceEquals(p, null))
        return false;

      // All three fields must match, compared as plain integers.
      return _playerId.Equals(p._playerId) &&
              _bayType.Equals(p._bayType) &&
              _newItemIndex.Equals(p._newItemIndex);
    }

    public override int GetHashCode()
    {
      // Example with playerId 1, bayType 0 and newItemIndex 0: 17*23+1 = 392, then 392*23 = 9016,
      // then 9016*23 = 207368.
      int hash = 17;
      unchecked {
      hash = hash * 23 + _playerId.GetHashCode();
      hash = hash * 23 + _bayType.GetHashCode();
      hash = hash * 23 + _newItemIndex.GetHashCode();
      }
      return hash;
    }
  }

  /// <summary>
  /// Kings travel as signed 16-bit values; the score is a float while the team score is an unsigned
  /// 32-bit count.
  /// </summary>
  public class TagKingChangedMessage
  {
    /// <summary>
    /// Signed 16-bit, so ids range from -32768 to 32767.
    /// </summary>
    private short _oldKing;
    private short _newKing;
    private float _oldKingScore;
    /// <summary>
    /// Unsigned, so it cannot carry a negative team score.
    /// </summary>
    private uint _oldKingTeamScore;

    public TagKingChangedMessage()
    {
    }

    public TagKingChangedMessage(short oldKing, short newKing, float oldKingScore, uint oldKingTeamScore)
    {
      this.oldKing = oldKing;
      this.newKing = newKing;
      this.oldKingScore = oldKingScore;
      this.oldKingTeamScore = oldKingTeamScore;
    }

    public TagKingChangedMessage(Stream stream)
    {
      Unpack(stream);
    }

    public TagKingChangedMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public short oldKing
    {
      get { return _oldKing; }
      set { 
        _oldKing = value;
      }
    }

    public short newKing
    {
      get { return _newKing; }
      set { 
        _newKing = value;
      }
    }

    public float oldKingScore
    {
      get { return _oldKingScore; }
      set { 
        _oldKingScore = value;
      }
    }

    public uint oldKingTeamScore
    {
      get { return _oldKingTeamScore; }
      set { 
        _oldKingTeamScore = value;
      }
    }

    /// <summary>
    /// Overwrites all four fields and returns this instance for chaining.
    /// </summary>
    public TagKingChangedMessage Initialize(short oldKing, short newKing, float oldKingScore, uint oldKingTeamScore)
    {
      this.oldKing = oldKing;
      this.newKing = newKing;
      this.oldKingScore = oldKingScore;
      this.oldKingTeamScore = oldKingTeamScore;
      return this;
    }

    public void Unpack(Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      // Delegates to the reader overload, which consumes twelve bytes.
      Unpack(reader);
    }

    /// <summary>
    /// Reads 12 bytes in the order of Pack: two shorts, then a float, then a uint.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      // Both kings come first, oldKing before newKing; since both are shorts, swapping the order
      // on either side would silently exchange them instead of failing.
      _oldKing = reader.ReadInt16();
      _newKing = reader.ReadInt16();
      _oldKingScore = reader.ReadSingle();
      _oldKingTeamScore = reader.ReadUInt32();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // Example: oldKing 3 and newKing -1 are written as 03 00 FF FF.
      writer.Write(_oldKing);
      writer.Write(_newKing);
      // The float and the uint take four bytes each, after the four bytes of the two shorts.
      writer.Write(_oldKingScore);
      writer.Write(_oldKingTeamScore);
    }

    /// <summary>
    /// Example: 2 + 2 + 4 + 4 gives 12 bytes.
    /// </summary>
    public int Size
    {
      get
      {
        return 2 + 2 + 4 + 4;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for(int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i]))
          return false;
      }

      return true;
    }

    public static bool operator ==(TagKingChangedMessage a, TagKingChangedMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(TagKingChangedMessage a, TagKingChangedMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as TagKingChangedMessage);
    }

    /// <summary>
    /// oldKingScore compares with float.Equals, so NaN matches NaN.
    /// </summary>
    public bool Equals(TagKingChangedMessage p)
    {
      // If parameter is null, return false.
      if (ReferenceEquals(p, null))
        return false;

      return _oldKing.Equals(p._oldKing) &&
              _newKing.Equals(p._newKing) &&
              _oldKingScore.Equals(p._oldKingScore) &&
              _oldKingTeamScore.Equals(p._oldKingTeamScore);
    }

    public override int GetHashCode()
    {
      int hash = 17;
      unchecked {
      // Field order in the sum matters: swapping oldKing and newKing usually gives a different
      // hash, just as Equals treats them as distinct.
      hash = hash * 23 + _oldKing.GetHashCode();
      hash = hash * 23 + _newKing.GetHashCode();
      hash = hash * 23 + _oldKingScore.GetHashCode();
      hash = hash * 23 + _oldKingTeamScore.GetHashCode();
      }
      return hash;
    }
  }

  /// <summary>
  /// The vehicle model travels as a four-byte uint and the slow motion duration as a float.
  /// </summary>
  public class TakeoverMessage
  {
    private byte _playerId;
    /// <summary>
    /// Four bytes on the wire, least significant first.
    /// </summary>
    private uint _newVehicleModel;
    /// <summary>
    /// Four bytes holding the IEEE 754 pattern, so any float value, NaN included, round-trips.
    /// </summary>
    private float _slowMoDuration;

    public TakeoverMessage()
    {
    }

    public TakeoverMessage(byte playerId, uint newVehicleModel, float slowMoDuration)
    {
      this.playerId = playerId;
      this.newVehicleModel = newVehicleModel;
      this.slowMoDuration = slowMoDuration;
    }

    public TakeoverMessage(Stream stream)
    {
      Unpack(stream);
    }

    public TakeoverMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public byte playerId
    {
      get { return _playerId; }
      set { 
        _playerId = value;
      }
    }

    public uint newVehicleModel
    {
      get { return _newVehicleModel; }
      set { 
        _newVehicleModel = value;
      }
    }

    public float slowMoDuration
    {
      get { return _slowMoDuration; }
      set { 
        _slowMoDuration = value;
      }
    }

    /// <summary>
    /// Overwrites all three fields and returns this instance for chaining.
    /// </summary>
    public TakeoverMessage Initialize(byte playerId, uint newVehicleModel, float slowMoDuration)
    {
      this.playerId = playerId;
      this.newVehicleModel = newVehicleModel;
      this.slowMoDuration = slowMoDuration;
      return this;
    }

    public void Unpack(Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      // Delegates to the reader overload, which consumes nine bytes.
      Unpack(reader);
    }

    /// <summary>
    /// Reads 9 bytes: one byte, then a uint, then a float, matching Pack.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      // The read order must follow Pack, because the uint and the float are both four bytes and a
      // swap would go undetected.
      _playerId = reader.ReadByte();
      _newVehicleModel = reader.ReadUInt32();
      _slowMoDuration = reader.ReadSingle();
    }

    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // This order fixes the offsets: playerId at 0, newVehicleModel at 1, slowMoDuration at 5.
      writer.Write(_playerId);
      writer.Write(_newVehicleModel);
      writer.Write(_slowMoDuration);
    }

    /// <summary>
    /// Example: 1 + 4 + 4 gives 9 bytes.
    /// </summary>
    public int Size
    {
      get
      {
        return 1 + 4 + 4;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for(int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i]))
          return false;
      }

      return true;
    }

    public static bool operator ==(TakeoverMessage a, TakeoverMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(TakeoverMessage a, TakeoverMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as TakeoverMessage);
    }

    public bool Equals(TakeoverMessage p)
    {
      // If parameter is null, return false.
      if (ReferenceEquals(p, null))
        return false;

      // slowMoDuration compares with float.Equals, so NaN matches NaN and 0.0 matches -0.0.
      return _playerId.Equals(p._playerId) &&
              _newVehicleModel.Equals(p._newVehicleModel) &&
              _slowMoDuration.Equals(p._slowMoDuration);
    }

    public override int GetHashCode()
    {
      // Example with playerId 1, newVehicleModel 2 and slowMoDuration 0.0f: 17*23+1 = 392, then
      // 392*23+2 = 9018, then 9018*23+0 = 207414.
      int hash = 17;
      unchecked {
      hash = hash * 23 + _playerId.GetHashCode();
      hash = hash * 23 + _newVehicleModel.GetHashCode();
      hash = hash * 23 + _slowMoDuration.GetHashCode();
      }
      return hash;
    }
  }

}
