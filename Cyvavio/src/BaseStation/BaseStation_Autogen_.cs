/*
 * Defines binary message records: each class holds a few fields, writes them in a fixed order with
 * Pack and reads them back in the same order with Unpack. Size reports how many bytes Pack will
 * write. The Stream and BinaryReader constructors just call Unpack, so each one reads one record
 * from wherever the reader currently stands. Variable-length fields carry a one-byte or two-byte
 * length prefix, and their property setters reject values too long for that prefix. Each class
 * also defines value equality over its fields and a hash that agrees with it.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BaseStation
{
  /// <summary>
  /// Two-byte record: playerId, then numDeaths, each one byte.
  /// </summary>
  public class DeathMessage
  {
    private System.Byte _playerId;
    private System.Byte _numDeaths;

    public DeathMessage()
    {
    }

    /// <summary>
    /// Goes through the property setters rather than the fields; here they do no checks, but in
    /// classes whose setters enforce length limits the same pattern makes construction throw on bad
    /// input.
    /// </summary>
    public DeathMessage(System.Byte playerId, System.Byte numDeaths)
    {
      this.playerId = playerId;
      this.numDeaths = numDeaths;
    }

    /// <summary>
    /// Reads at once; BinaryReader.ReadByte throws EndOfStreamException if fewer than the two bytes
    /// this record needs remain.
    /// </summary>
    public DeathMessage(Stream stream)
    {
      Unpack(stream);
    }

    public DeathMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public System.Byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }

    public System.Byte numDeaths
    {
      get { return _numDeaths; }
      set { _numDeaths = value; }
    }
    
    /// <summary>
    /// Returns this, so a reused instance can be refilled and passed on in one expression.
    /// </summary>
    public DeathMessage Initialize(System.Byte playerId, System.Byte numDeaths)
    {
      this.playerId = playerId;
      this.numDeaths = numDeaths;
      return this;
    }

    public void Unpack(Stream stream)
    {
      // The reader is not disposed, which leaves the caller's stream open after the read so
      // further records can follow.
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // There are no field tags on the wire, so this order must match Pack exactly: playerId
      // first, then numDeaths.
      _playerId = reader.ReadByte();
      _numDeaths = reader.ReadByte();
    }
    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// BinaryWriter writes each byte field as exactly one byte, giving the two bytes that Size
    /// reports.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
writer.Write(_playerId);
      writer.Write(_numDeaths);
    }

    public int Size
    {
      get
      {
        // Constant because both fields are single bytes; it must stay equal to what Pack writes.
        return 2;
      }
    }
    /// <summary>
    /// Compares element by element with Equals. The same reference, including both null, gives
    /// true; one null or different counts gives false. A null element on the left would throw.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    /// <summary>
    /// A null left side equals only a null right side; otherwise the call goes to
    /// Equals(DeathMessage), which returns false for a null right side.
    /// </summary>
    public static bool operator ==(DeathMessage a, DeathMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(DeathMessage a, DeathMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      // The as-cast turns an object of any other type into null, so comparing with a different
      // type returns false instead of throwing.
      return Equals(obj as DeathMessage);
    }

    public bool Equals(DeathMessage p)
    {
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      return
        _playerId.Equals(p._playerId) && 
        _numDeaths.Equals(p._numDeaths);
    }

    /// <summary>
    /// Folds each field into 17 with multiplier 23; a byte's hash is its value, so playerId 1 and
    /// numDeaths 2 give (17*23+1)*23+2 = 9018. The same fields feed Equals, so equal messages hash
    /// equally.
    /// </summary>
    public override int GetHashCode()
    {
      int result = 17;
      result = result * 23 + _playerId.GetHashCode();
      result = result * 23 + _numDeaths.GetHashCode();
      return result;
    }
  }

  /// <summary>
  /// Same two-byte layout as DeathMessage, playerId then numLaps, so the bytes alone do not tell
  /// these two record kinds apart.
  /// </summary>
  public class LapMessage
  {
    private System.Byte _playerId;
    private System.Byte _numLaps;

    public LapMessage()
    {
    }

    public LapMessage(System.Byte playerId, System.Byte numLaps)
    {
      this.playerId = playerId;
      this.numLaps = numLaps;
    }

    public LapMessage(Stream stream)
    {
      Unpack(stream);
    }

    public LapMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public System.Byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }

    public System.Byte numLaps
    {
      get { return _numLaps; }
      set { _numLaps = value; }
    }
    
    /// <summary>
    /// Uses the setters and returns this, matching the two-argument constructor.
    /// </summary>
    public LapMessage Initialize(System.Byte playerId, System.Byte numLaps)
    {
      this.playerId = playerId;
      this.numLaps = numLaps;
      return this;
    }

    public void Unpack(Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // Order mirrors Pack: playerId byte, then numLaps byte.
      _playerId = reader.ReadByte();
      _numLaps = reader.ReadByte();
    }
    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
writer.Write(_playerId);
      writer.Write(_numLaps);
    }

    public int Size
    {
      get
      {
        return 2;
      }
    }
    /// <summary>
    /// Same element-wise comparison as in the other classes: reference-equal or both null gives
    /// true, one null or a count mismatch gives false.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    /// <summary>
    /// Null-safe on the left; a non-null left side hands off to the typed Equals.
    /// </summary>
    public static bool operator ==(LapMessage a, LapMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(LapMessage a, LapMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as LapMessage);
    }

    public bool Equals(LapMessage p)
    {
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      return
        _playerId.Equals(p._playerId) && 
        _numLaps.Equals(p._numLaps);
    }

    /// <summary>
    /// With playerId 3 and numLaps 0 this gives (17*23+3)*23+0 = 9062.
    /// </summary>
    public override int GetHashCode()
    {
      int result = 17;
      result = result * 23 + _playerId.GetHashCode();
      result = result * 23 + _numLaps.GetHashCode();
      return result;
    }
  }

  /// <summary>
  /// Five-byte record: a playerId byte followed by a four-byte IEEE single for totalTime.
  /// </summary>
  public class TimeMessage
  {
    private System.Byte _playerId;
    private Single _totalTime;

    public TimeMessage()
    {
    }

    /// <summary>
    /// Any float value is accepted, including NaN and infinities; nothing checks the range.
    /// </summary>
    public TimeMessage(System.Byte playerId, Single totalTime)
    {
      this.playerId = playerId;
      this.totalTime = totalTime;
    }

    public TimeMessage(Stream stream)
    {
      Unpack(stream);
    }

    public TimeMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public System.Byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }

    public Single totalTime
    {
      get { return _totalTime; }
      set { _totalTime = value; }
    }
    
    public TimeMessage Initialize(System.Byte playerId, Single totalTime)
    {
      this.playerId = playerId;
      this.totalTime = totalTime;
      return this;
    }

    public void Unpack(Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
      // ReadSingle takes four bytes in little-endian order, which matches what
      // BinaryWriter.Write(Single) produces.
      _totalTime = reader.ReadSingle();
    }
    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
writer.Write(_playerId);
      writer.Write(_totalTime);
    }

    public int Size
    {
      get
      {
        // One byte for playerId plus four bytes for the single.
        return 5;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    public static bool operator ==(TimeMessage a, TimeMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(TimeMessage a, TimeMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as TimeMessage);
    }

    /// <summary>
    /// Single.Equals treats NaN as equal to NaN, unlike ==, so a message holding NaN still equals
    /// itself; 0.0 and -0.0 also compare equal.
    /// </summary>
    public bool Equals(TimeMessage p)
    {
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      return
        _playerId.Equals(p._playerId) && 
        _totalTime.Equals(p._totalTime);
    }

    /// <summary>
    /// The float's hash is combined after playerId, with the same 17 and 23 pattern as the other
    /// records.
    /// </summary>
    public override int GetHashCode()
    {
      int result = 17;
      result = result * 23 + _playerId.GetHashCode();
      result = result * 23 + _totalTime.GetHashCode();
      return result;
    }
  }

  /// <summary>
  /// One-byte record carrying only medalId.
  /// </summary>
  public class MedalAwardedMessage
  {
    private System.Byte _medalId;

    public MedalAwardedMessage()
    {
    }

    public MedalAwardedMessage(System.Byte medalId)
    {
      this.medalId = medalId;
    }

    public MedalAwardedMessage(Stream stream)
    {
      Unpack(stream);
    }

    public MedalAwardedMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public System.Byte medalId
    {
      get { return _medalId; }
      set { _medalId = value; }
    }
    
    /// <summary>
    /// Returns this so the call can be chained.
    /// </summary>
    public MedalAwardedMessage Initialize(System.Byte medalId)
    {
      this.medalId = medalId;
      return this;
    }

    public void Unpack(Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // A single ReadByte; an empty stream throws EndOfStreamException and leaves the field
      // unchanged.
      _medalId = reader.ReadByte();
    }
    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
writer.Write(_medalId);
    }

    public int Size
    {
      get
      {
        return 1;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    public static bool operator ==(MedalAwardedMessage a, MedalAwardedMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(MedalAwardedMessage a, MedalAwardedMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as MedalAwardedMessage);
    }

    public bool Equals(MedalAwardedMessage p)
    {
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      return
        _medalId.Equals(p._medalId);
    }

    /// <summary>
    /// With medalId 5 the hash is 17*23+5 = 396.
    /// </summary>
    public override int GetHashCode()
    {
      int result = 17;
      result = result * 23 + _medalId.GetHashCode();
      return result;
    }
  }

  /// <summary>
  /// Wire layout, in order: a count byte, that many four-byte integers, a gen1Code byte, a boolean
  /// byte, a byte giving the UTF-8 length of trackString, then those bytes.
  /// </summary>
  public class ModularTrackDetectionCompletedMessage
  {
    /// <summary>
    /// Capped at 255 entries by its setter, because the count travels as one byte.
    /// </summary>
    private System.Int32[] _roadPieceIds;
    private Gen1TrackCode _gen1Code;
    private System.Boolean _trackHasErrors;
    private System.String _trackString;

    public ModularTrackDetectionCompletedMessage()
    {
    }

    /// <summary>
    /// Runs both setter checks, so an array of more than 255 entries or a string over 255 UTF-8
    /// bytes throws ArgumentException from the constructor.
    /// </summary>
    public ModularTrackDetectionCompletedMessage(System.Int32[] roadPieceIds, Gen1TrackCode gen1Code, System.Boolean trackHasErrors, System.String trackString)
    {
      this.roadPieceIds = roadPieceIds;
      this.gen1Code = gen1Code;
      this.trackHasErrors = trackHasErrors;
      this.trackString = trackString;
    }

    public ModularTrackDetectionCompletedMessage(Stream stream)
    {
      Unpack(stream);
    }

    public ModularTrackDetectionCompletedMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public System.Int32[] roadPieceIds
    {
      get { return _roadPieceIds; }
      set
      {
        // LongLength is checked against the one-byte count; null passes the check and Pack writes
        // it as an empty array.
        if (value != null && value.LongLength > 255)
        {
          throw new System.ArgumentException("roadPieceIds variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _roadPieceIds = value;
      }
    }

    public Gen1TrackCode gen1Code
    {
      get { return _gen1Code; }
      set { _gen1Code = value; }
    }

    public System.Boolean trackHasErrors
    {
      get { return _trackHasErrors; }
      set { _trackHasErrors = value; }
    }

    public System.String trackString
    {
      get { return _trackString; }
      set
      {
        // The limit is in UTF-8 bytes, not characters: 200 characters that each encode to two
        // bytes make 400 bytes and are rejected. Null and empty strings skip the count.
        if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
        {
          throw new System.ArgumentException("trackString string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _trackString = value;
      }
    }
    
    /// <summary>
    /// Fields are set in order through the setters, so if trackString is rejected the earlier
    /// fields have already been overwritten when the exception leaves.
    /// </summary>
    public ModularTrackDetectionCompletedMessage Initialize(System.Int32[] roadPieceIds, Gen1TrackCode gen1Code, System.Boolean trackHasErrors, System.String trackString)
    {
      this.roadPieceIds = roadPieceIds;
      this.gen1Code = gen1Code;
      this.trackHasErrors = trackHasErrors;
      this.trackString = trackString;
      return this;
    }

    public void Unpack(Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // The count byte decides how many four-byte integers follow; a count of 0 gives an empty
      // array, never null. These assignments bypass the setters, but a byte count cannot exceed
      // their limit anyway.
      int roadPieceIdsLength = reader.ReadByte();
      _roadPieceIds = new System.Int32[roadPieceIdsLength];
      for (int i = 0; i < roadPieceIdsLength; i++)
      {
        _roadPieceIds[i] = reader.ReadInt32();
      }

      // An enum cast accepts any byte, including values that match no named Gen1TrackCode member.
      _gen1Code = (Gen1TrackCode)reader.ReadByte();
      // ReadBoolean treats any nonzero byte as true.
      _trackHasErrors = reader.ReadBoolean();

      int trackStringLength = reader.ReadByte();
      // ReadBytes returns fewer bytes instead of throwing when the stream ends early, so a cut-off
      // string decodes shorter than its prefix says.
      byte[] trackStringTemp = reader.ReadBytes(trackStringLength);
      // A length of zero decodes to an empty string, so a null trackString that is packed and
      // unpacked comes back as "", which Equals treats as different from null.
      _trackString = System.Text.Encoding.UTF8.GetString(trackStringTemp);
    }
    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // A null array is written as count 0, the same as an empty one; after Unpack it reads back
      // as an empty array.
      if (_roadPieceIds != null)
      {
        // The byte cast depends on the setter's 255 limit to keep the count exact.
        writer.Write((byte)_roadPieceIds.Length);
        for (int i = 0; i < _roadPieceIds.Length; i++)
        {
          writer.Write(_roadPieceIds[i]);
        }
      }
      else
      {
        writer.Write((byte)0);
      }

      // The enum is written through a byte cast, so exactly one byte goes out, matching the single
      // ReadByte in Unpack.
      writer.Write((byte)_gen1Code);
      writer.Write(_trackHasErrors);

      if (_trackString != null)
      {
        // The prefix counts encoded bytes, not characters, which agrees with the setter's check
        // and with Size.
        byte[] trackStringTemp = System.Text.Encoding.UTF8.GetBytes(_trackString);
        writer.Write((byte)trackStringTemp.Length);
        writer.Write(trackStringTemp);
      }
      else
      {
        // A null string is sent as length 0 with no bytes after it.
        writer.Write((byte)0);
      }
    }

    public int Size
    {
      get
      {
        // Mirrors Pack field by field: three road pieces and trackString "ab" give 1 + 12 + 1 + 1
        // + 1 + 2 = 18 bytes.
        int result = 0;
        result += (1); // roadPieceIds length
        if (roadPieceIds != null) { result += (roadPieceIds.Length * 4); } // roadPieceIds
        result += (1); // gen1Code
        result += (1); // trackHasErrors
        result += (1); // trackString length
        if (trackString != null) { result += System.Text.Encoding.UTF8.GetByteCount(trackString); } // trackString
        return result;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    public static bool operator ==(ModularTrackDetectionCompletedMessage a, ModularTrackDetectionCompletedMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(ModularTrackDetectionCompletedMessage a, ModularTrackDetectionCompletedMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as ModularTrackDetectionCompletedMessage);
    }

    public bool Equals(ModularTrackDetectionCompletedMessage p)
    {
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      // The arrays are compared by contents through ArrayEquals, so two separate arrays with the
      // same ids match, but a null array and an empty one do not.
      return
        ArrayEquals(_roadPieceIds, p._roadPieceIds) && 
        _gen1Code.Equals(p._gen1Code) && 
        _trackHasErrors.Equals(p._trackHasErrors) && 
        string.Equals(_trackString, p._trackString);
    }

    /// <summary>
    /// Only gen1Code and trackHasErrors are folded in. Both also take part in Equals, so equal
    /// messages still hash equally.
    /// </summary>
    public override int GetHashCode()
    {
      int result = 17;
      result = result * 23 + _gen1Code.GetHashCode();
      result = result * 23 + _trackHasErrors.GetHashCode();
      return result;
    }
  }

  /// <summary>
  /// One-byte record holding a PreGameState value.
  /// </summary>
  public class PreGameStateMessage
  {
    private PreGameState _state;

    public PreGameStateMessage()
    {
    }

    public PreGameStateMessage(PreGameState state)
    {
      this.state = state;
    }

    public PreGameStateMessage(Stream stream)
    {
      Unpack(stream);
    }

    public PreGameStateMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public PreGameState state
    {
      get { return _state; }
      set { _state = value; }
    }
    
    public PreGameStateMessage Initialize(PreGameState state)
    {
      this.state = state;
      return this;
    }

    public void Unpack(Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // The cast does not check that the byte names a defined PreGameState member.
      _state = (PreGameState)reader.ReadByte();
    }
    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
// The byte cast fixes the wire size at one byte whatever the enum's underlying type, matching the
// single ReadByte in Unpack.
writer.Write((byte)_state);
    }

    public int Size
    {
      get
      {
        // One byte for the state.
        return 1;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    public static bool operator ==(PreGameStateMessage a, PreGameStateMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(PreGameStateMessage a, PreGameStateMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as PreGameStateMessage);
    }

    public bool Equals(PreGameStateMessage p)
    {
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      // Compares the enum values directly; there is no other field.
      return
        _state.Equals(p._state);
    }

    public override int GetHashCode()
    {
      int result = 17;
      result = result * 23 + _state.GetHashCode();
      return result;
    }
  }

  /// <summary>
  /// Carries an opaque byte buffer behind a two-byte length prefix.
  /// </summary>
  public class ProfileTransactionMessage
  {
    private System.Byte[] _transactionBuffer;

    public ProfileTransactionMessage()
    {
    }

    public ProfileTransactionMessage(System.Byte[] transactionBuffer)
    {
      this.transactionBuffer = transactionBuffer;
    }

    public ProfileTransactionMessage(Stream stream)
    {
      Unpack(stream);
    }

    public ProfileTransactionMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public System.Byte[] transactionBuffer
    {
      get { return _transactionBuffer; }
      set
      {
        // 65535 is the largest value of the ushort length prefix that Pack writes.
        if (value != null && value.LongLength > 65535)
        {
          throw new System.ArgumentException("transactionBuffer variable-length array is too long. Must be less than or equal to 65535.", "value");
        }
        _transactionBuffer = value;
      }
    }
    
    /// <summary>
    /// Goes through the setter, so a buffer over 65535 bytes throws ArgumentException here.
    /// </summary>
    public ProfileTransactionMessage Initialize(System.Byte[] transactionBuffer)
    {
      this.transactionBuffer = transactionBuffer;
      return this;
    }

    public void Unpack(Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // ReadUInt16 reads the little-endian length; the loop then reads that many single bytes and
      // throws EndOfStreamException if the stream runs out partway.
      int transactionBufferLength = reader.ReadUInt16();
      _transactionBuffer = new System.Byte[transactionBufferLength];
      for (int i = 0; i < transactionBufferLength; i++)
      {
        _transactionBuffer[i] = reader.ReadByte();
      }
    }
    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // Null is written as length 0, the same as an empty buffer, and comes back from Unpack as an
      // empty array.
      if (_transactionBuffer != null)
      {
        // The ushort cast depends on the setter's limit to keep the length exact.
        writer.Write((ushort)_transactionBuffer.Length);
        for (int i = 0; i < _transactionBuffer.Length; i++)
        {
          writer.Write(_transactionBuffer[i]);
        }
      }
      else
      {
        writer.Write((ushort)0);
      }
    }

    public int Size
    {
      get
      {
        // Two bytes of prefix plus the buffer length: a three-byte buffer gives 5, and a null
        // buffer gives 2.
        int result = 0;
        result += (2); // transactionBuffer length
        if (transactionBuffer != null) { result += (transactionBuffer.Length); } // transactionBuffer
        return result;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    public static bool operator ==(ProfileTransactionMessage a, ProfileTransactionMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(ProfileTransactionMessage a, ProfileTransactionMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as ProfileTransactionMessage);
    }

    public bool Equals(ProfileTransactionMessage p)
    {
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      // Compares the buffers by contents; a null buffer and an empty one are not equal.
      return
        ArrayEquals(_transactionBuffer, p._transactionBuffer);
    }

    public override int GetHashCode()
    {
      // Every instance hashes to 17, which stays consistent with Equals because equal messages
      // always share it.
      int result = 17;
      return result;
    }
  }

  /// <summary>
  /// Ten-byte record: playerId byte, hasItemStarted byte, then two four-byte singles for
  /// meterDecreaseRateOfChange and meterValue.
  /// </summary>
  public class RageModeItemControlMessage
  {
    private System.Byte _playerId;
    private System.Boolean _hasItemStarted;
    private Single _meterDecreaseRateOfChange;
    private Single _meterValue;

    public RageModeItemControlMessage()
    {
    }

    /// <summary>
    /// No range checks: any float is stored as given, negative values and NaN included.
    /// </summary>
    public RageModeItemControlMessage(System.Byte playerId, System.Boolean hasItemStarted, Single meterDecreaseRateOfChange, Single meterValue)
    {
      this.playerId = playerId;
      this.hasItemStarted = hasItemStarted;
      this.meterDecreaseRateOfChange = meterDecreaseRateOfChange;
      this.meterValue = meterValue;
    }

    public RageModeItemControlMessage(Stream stream)
    {
      Unpack(stream);
    }

    public RageModeItemControlMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public System.Byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }

    public System.Boolean hasItemStarted
    {
      get { return _hasItemStarted; }
      set { _hasItemStarted = value; }
    }

    public Single meterDecreaseRateOfChange
    {
      get { return _meterDecreaseRateOfChange; }
      set { _meterDecreaseRateOfChange = value; }
    }

    public Single meterValue
    {
      get { return _meterValue; }
      set { _meterValue = value; }
    }
    
    public RageModeItemControlMessage Initialize(System.Byte playerId, System.Boolean hasItemStarted, Single meterDecreaseRateOfChange, Single meterValue)
    {
      this.playerId = playerId;
      this.hasItemStarted = hasItemStarted;
      this.meterDecreaseRateOfChange = meterDecreaseRateOfChange;
      this.meterValue = meterValue;
      return this;
    }

    public void Unpack(Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // Order must mirror Pack: playerId, hasItemStarted, meterDecreaseRateOfChange, meterValue.
      _playerId = reader.ReadByte();
      _hasItemStarted = reader.ReadBoolean();
      _meterDecreaseRateOfChange = reader.ReadSingle();
      _meterValue = reader.ReadSingle();
    }
    public void Pack(Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
writer.Write(_playerId);
      // BinaryWriter writes a boolean as one byte, 1 for true and 0 for false, which ReadBoolean
      // reads back.
      writer.Write(_hasItemStarted);
      writer.Write(_meterDecreaseRateOfChange);
      writer.Write(_meterValue);
    }

    public int Size
    {
      get
      {
        // 1 + 1 + 4 + 4 = 10 bytes, matching the four writes in Pack.
        return 10;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < a1.Count; ++i)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    public static bool operator ==(RageModeItemControlMessage a, RageModeItemControlMessage b)
    {
      if (ReferenceEquals(a, null))
        return ReferenceEquals(b, null);

      return a.Equals(b);
    }

    public static bool operator !=(RageModeItemControlMessage a, RageModeItemControlMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as RageModeItemControlMessage);
    }

    public bool Equals(RageModeItemControlMessage p)
    {
      if (ReferenceEquals(p, null))
      {
        return false;
      }

      // Both floats use Single.Equals, so NaN meter values still compare equal and -0.0 equals
      // 0.0.
      return
        _playerId.Equals(p._playerId) && 
        _hasItemStarted.Equals(p._hasItemStarted) && 
        _meterDecreaseRateOfChange.Equals(p._meterDecreaseRateOfChange) && 
        _meterValue.Equals(p._meterValue);
    }

    public override int GetHashCode()
    {
      // All four fields are folded in order with the 17 and 23 pattern, the same fields that
      // Equals compares.
      int result = 17;
      result = result * 23 + _playerId.GetHashCode();
      result = result * 23 + _hasItemStarted.GetHashCode();
      result = result * 23 + _meterDecreaseRateOfChange.GetHashCode();
      result = result * 23 + _meterValue.GetHashCode();
      return result;
    }
  }
}
