/*
 * Converts five game-event messages between objects and a compact little-endian binary form. Each
 * class keeps its values in private fields and fills them through a constructor, Initialize or
 * Unpack. Pack writes the fields back in exactly the order Unpack reads them, and Size reports how
 * many bytes Pack will produce. Equals, == and != compare messages by value, and GetHashCode
 * hashes them. GameCompleted alone carries variable-length arrays, each sent as a one-byte count
 * followed by its elements, and the packed bytes of every message carry no type tag, so a receiver
 * must already know which message it is reading.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
namespace Cyvavio.DriveEngine.ExternalInterface {
  /// <summary>
  /// Holds one player's end-of-game results: eleven scalars, then eight count-prefixed arrays, then
  /// two trailing scalars. The StructLayout attribute only shapes interop marshaling; the byte
  /// format comes from Pack and Unpack, which write each field explicitly.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public class GameCompleted {
    private byte _playerId;
    private float _damageDealt;
    private float _damageReceived;
    private ushort _deaths;
    private ushort _kills;
    private ushort _points;
    private byte _rank;
    private byte _teamRank;
    private float _totalTimeInMatch;
    private byte _laps;
    private uint _starPoints;
    /// <summary>
    /// medalIds and medalCount are separate arrays, and so are bountyIds and bountyValues, each
    /// with its own count on the wire; nothing in this class requires a pair to have the same
    /// length.
    /// </summary>
    private uint[] _medalIds;
    private uint[] _medalCount;
    private ushort[] _achievements;
    private uint[] _bountyIds;
    private uint[] _bountyValues;
    private uint[] _starCommanderIds;
    private uint[] _starTypes;
    private uint[] _commanderUnlocks;
    private byte _looseLootDropsAwarded;
    private uint _coinValue;
    /// <summary>
    /// Leaves every number at zero and every array null, and Pack writes a null array as count 0.
    /// </summary>
    public GameCompleted() {
    }
    /// <summary>
    /// Assigns through the properties, not the fields, so any array longer than 255 elements throws
    /// ArgumentException here.
    /// </summary>
    public GameCompleted(byte playerId, float damageDealt, float damageReceived, ushort deaths, ushort kills, ushort points, byte rank, byte teamRank, float totalTimeInMatch, byte laps, uint starPoints, uint[] medalIds, uint[] medalCount, ushort[] achievements, uint[] bountyIds, uint[] bountyValues, uint[] starCommanderIds, uint[] starTypes, uint[] commanderUnlocks, byte looseLootDropsAwarded, uint coinValue) {
      this.playerId = playerId;
      this.damageDealt = damageDealt;
      this.damageReceived = damageReceived;
      this.deaths = deaths;
      this.kills = kills;
      this.points = points;
      this.rank = rank;
      this.teamRank = teamRank;
      this.totalTimeInMatch = totalTimeInMatch;
      this.laps = laps;
      this.starPoints = starPoints;
      this.medalIds = medalIds;
      this.medalCount = medalCount;
      this.achievements = achievements;
      this.bountyIds = bountyIds;
      this.bountyValues = bountyValues;
      this.starCommanderIds = starCommanderIds;
      this.starTypes = starTypes;
      this.commanderUnlocks = commanderUnlocks;
      this.looseLootDropsAwarded = looseLootDropsAwarded;
      this.coinValue = coinValue;
    }
    /// <summary>
    /// Reads the whole message from the stream's current position; see Unpack for the field order
    /// and what happens on a short stream.
    /// </summary>
    public GameCompleted(Stream stream) {
      Unpack(stream);
    }
    
    /// <summary>
    /// Reading from a shared reader lets several messages be parsed in sequence, each starting
    /// where the previous one stopped.
    /// </summary>
    public GameCompleted(BinaryReader reader) {
      Unpack(reader);
    }
    public byte playerId {
      get { return _playerId; } 
      set { _playerId = value; }
    }
    public float damageDealt {
      get { return _damageDealt; } 
      set { _damageDealt = value; }
    }
    public float damageReceived {
      get { return _damageReceived; } 
      set { _damageReceived = value; }
    }
    public ushort deaths {
      get { return _deaths; } 
      set { _deaths = value; }
    }
    public ushort kills {
      get { return _kills; } 
      set { _kills = value; }
    }
    public ushort points {
      get { return _points; } 
      set { _points = value; }
    }
    public byte rank {
      get { return _rank; } 
      set { _rank = value; }
    }
    public byte teamRank {
      get { return _teamRank; } 
      set { _teamRank = value; }
    }
    public float totalTimeInMatch {
      get { return _totalTimeInMatch; } 
      set { _totalTimeInMatch = value; }
    }
    public byte laps {
      get { return _laps; } 
      set { _laps = value; }
    }
    public uint starPoints {
      get { return _starPoints; } 
      set { _starPoints = value; }
    }
    /// <summary>
    /// The array is stored by reference, not copied, so later element changes made through the
    /// caller's array show up in Pack, Size and Equals; its length cannot change, so the 255 check
    /// stays valid.
    /// </summary>
    public uint[] medalIds { 
      get { return _medalIds; }
      set { 
        // The cap is 255 because Pack writes the length as a single byte; a 256-element array
        // would be written as count 0 and misalign every field after it. Null passes the check.
        if (value != null && value.LongLength > 255L) {
          throw new System.ArgumentException("medalIds variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _medalIds = value; 
      }
    } 
    public uint[] medalCount { 
      get { return _medalCount; }
      set { 
        if (value != null && value.LongLength > 255L) {
          throw new System.ArgumentException("medalCount variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _medalCount = value; 
      }
    } 
    /// <summary>
    /// Elements here are ushort, two bytes each on the wire, unlike the four-byte elements of the
    /// other seven arrays.
    /// </summary>
    public ushort[] achievements { 
      get { return _achievements; }
      set { 
        if (value != null && value.LongLength > 255L) {
          throw new System.ArgumentException("achievements variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _achievements = value; 
      }
    } 
    public uint[] bountyIds { 
      get { return _bountyIds; }
      set { 
        if (value != null && value.LongLength > 255L) {
          throw new System.ArgumentException("bountyIds variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _bountyIds = value; 
      }
    } 
    public uint[] bountyValues { 
      get { return _bountyValues; }
      set { 
        if (value != null && value.LongLength > 255L) {
          throw new System.ArgumentException("bountyValues variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _bountyValues = value; 
      }
    } 
    public uint[] starCommanderIds { 
      get { return _starCommanderIds; }
      set { 
        if (value != null && value.LongLength > 255L) {
          throw new System.ArgumentException("starCommanderIds variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _starCommanderIds = value; 
      }
    } 
    public uint[] starTypes { 
      get { return _starTypes; }
      set { 
        if (value != null && value.LongLength > 255L) {
          throw new System.ArgumentException("starTypes variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _starTypes = value; 
      }
    } 
    public uint[] commanderUnlocks { 
      get { return _commanderUnlocks; }
      set { 
        if (value != null && value.LongLength > 255L) {
          throw new System.ArgumentException("commanderUnlocks variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _commanderUnlocks = value; 
      }
    } 
    public byte looseLootDropsAwarded {
      get { return _looseLootDropsAwarded; } 
      set { _looseLootDropsAwarded = value; }
    }
    public uint coinValue {
      get { return _coinValue; } 
      set { _coinValue = value; }
    }
    /// <summary>
    /// Applies the same assignments as the all-field constructor to an existing instance and
    /// returns it for chaining, so one object can be reused. If an array setter throws, the fields
    /// assigned before it already hold their new values.
    /// </summary>
    public GameCompleted Initialize(byte playerId, float damageDealt, float damageReceived, ushort deaths, ushort kills, ushort points, byte rank, byte teamRank, float totalTimeInMatch, byte laps, uint starPoints, uint[] medalIds, uint[] medalCount, ushort[] achievements, uint[] bountyIds, uint[] bountyValues, uint[] starCommanderIds, uint[] starTypes, uint[] commanderUnlocks, byte looseLootDropsAwarded, uint coinValue) {
      this.playerId = playerId;
      this.damageDealt = damageDealt;
      this.damageReceived = damageReceived;
      this.deaths = deaths;
      this.kills = kills;
      this.points = points;
      this.rank = rank;
      this.teamRank = teamRank;
      this.totalTimeInMatch = totalTimeInMatch;
      this.laps = laps;
      this.starPoints = starPoints;
      this.medalIds = medalIds;
      this.medalCount = medalCount;
      this.achievements = achievements;
      this.bountyIds = bountyIds;
      this.bountyValues = bountyValues;
      this.starCommanderIds = starCommanderIds;
      this.starTypes = starTypes;
      this.commanderUnlocks = commanderUnlocks;
      this.looseLootDropsAwarded = looseLootDropsAwarded;
      this.coinValue = coinValue;
      return this;
    }
    public void Unpack(Stream stream) {
      // The reader is not disposed, which leaves the caller's stream open; disposing a
      // BinaryReader would also close the stream.
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads the fields in the exact order Pack writes them, in BinaryReader's little-endian
    /// encoding, so a change to the order in one method must be mirrored in the other. If the
    /// stream ends early, BinaryReader throws EndOfStreamException, and fields read before that
    /// point keep their new values.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      {
        _playerId = reader.ReadByte();
      }
      {
        _damageDealt = reader.ReadSingle();
      }
      {
        _damageReceived = reader.ReadSingle();
      }
      {
        _deaths = reader.ReadUInt16();
      }
      {
        _kills = reader.ReadUInt16();
      }
      {
        _points = reader.ReadUInt16();
      }
      {
        _rank = reader.ReadByte();
      }
      {
        _teamRank = reader.ReadByte();
      }
      {
        _totalTimeInMatch = reader.ReadSingle();
      }
      {
        _laps = reader.ReadByte();
      }
      {
        _starPoints = reader.ReadUInt32();
      }
      {
        // Each field sits in its own block so that every array section can declare its own cnt.
        // The count is one unsigned byte, so an array holds at most 255 elements, and a count of 0
        // gives an empty array, never null. For example, a count byte of 3 followed by 12 bytes
        // gives a three-element array.
        uint cnt = reader.ReadByte();
        _medalIds = new uint[cnt];
        for (int i=0; i < cnt; i++) {
          _medalIds[i] = reader.ReadUInt32();
        }
      }
      {
        uint cnt = reader.ReadByte();
        _medalCount = new uint[cnt];
        for (int i=0; i < cnt; i++) {
          _medalCount[i] = reader.ReadUInt32();
        }
      }
      {
        // The achievements count is followed by two bytes per element, so a count of 4 consumes 8
        // more bytes.
        uint cnt = reader.ReadByte();
        _achievements = new ushort[cnt];
        for (int i=0; i < cnt; i++) {
          _achievements[i] = reader.ReadUInt16();
        }
      }
      {
        uint cnt = reader.ReadByte();
        _bountyIds = new uint[cnt];
        for (int i=0; i < cnt; i++) {
          _bountyIds[i] = reader.ReadUInt32();
        }
      }
      {
        uint cnt = reader.ReadByte();
        _bountyValues = new uint[cnt];
        for (int i=0; i < cnt; i++) {
          _bountyValues[i] = reader.ReadUInt32();
        }
      }
      {
        uint cnt = reader.ReadByte();
        _starCommanderIds = new uint[cnt];
        for (int i=0; i < cnt; i++) {
          _starCommanderIds[i] = reader.ReadUInt32();
        }
      }
      {
        uint cnt = reader.ReadByte();
        _starTypes = new uint[cnt];
        for (int i=0; i < cnt; i++) {
          _starTypes[i] = reader.ReadUInt32();
        }
      }
      {
        uint cnt = reader.ReadByte();
        _commanderUnlocks = new uint[cnt];
        for (int i=0; i < cnt; i++) {
          _commanderUnlocks[i] = reader.ReadUInt32();
        }
      }
      {
        // These two scalars follow all eight arrays, so their byte offset depends on every earlier
        // count and can only be reached by parsing what precedes them.
        _looseLootDropsAwarded = reader.ReadByte();
      }
      {
        _coinValue = reader.ReadUInt32();
      }
    }
    public void Pack(Stream stream) {
      // The writer is not disposed, so the caller's stream stays open after packing.
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// Writes the fields in the order Unpack reads them, little-endian, for exactly Size bytes in
    /// total. The arrays are taken from the private fields, whose lengths are held to 255 by the
    /// setters or by Unpack's one-byte count.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_damageDealt);
      writer.Write(_damageReceived);
      writer.Write(_deaths);
      writer.Write(_kills);
      writer.Write(_points);
      writer.Write(_rank);
      writer.Write(_teamRank);
      writer.Write(_totalTimeInMatch);
      writer.Write(_laps);
      writer.Write(_starPoints);
      // A null array is written as count 0, so a Pack/Unpack round trip returns it as an empty
      // array, which Equals does not treat as equal to null.
      if (_medalIds != null) {
        // The byte cast keeps only the low eight bits; the 255 cap keeps it lossless.
        writer.Write((byte)_medalIds.Length);
        for (int i=0; i<_medalIds.Length; i++) {
          writer.Write(_medalIds[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      if (_medalCount != null) {
        writer.Write((byte)_medalCount.Length);
        for (int i=0; i<_medalCount.Length; i++) {
          writer.Write(_medalCount[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      // The count is still one byte, but each element written after it is a two-byte ushort.
      if (_achievements != null) {
        writer.Write((byte)_achievements.Length);
        for (int i=0; i<_achievements.Length; i++) {
          writer.Write(_achievements[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      if (_bountyIds != null) {
        writer.Write((byte)_bountyIds.Length);
        for (int i=0; i<_bountyIds.Length; i++) {
          writer.Write(_bountyIds[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      if (_bountyValues != null) {
        writer.Write((byte)_bountyValues.Length);
        for (int i=0; i<_bountyValues.Length; i++) {
          writer.Write(_bountyValues[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      if (_starCommanderIds != null) {
        writer.Write((byte)_starCommanderIds.Length);
        for (int i=0; i<_starCommanderIds.Length; i++) {
          writer.Write(_starCommanderIds[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      if (_starTypes != null) {
        writer.Write((byte)_starTypes.Length);
        for (int i=0; i<_starTypes.Length; i++) {
          writer.Write(_starTypes[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      if (_commanderUnlocks != null) {
        writer.Write((byte)_commanderUnlocks.Length);
        for (int i=0; i<_commanderUnlocks.Length; i++) {
          writer.Write(_commanderUnlocks[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      // The trailing byte and uint are written last, after every array, matching Unpack's order.
      writer.Write(_looseLootDropsAwarded);
      writer.Write(_coinValue);
    }
    /// <summary>
    /// Counts the bytes Pack writes: 39 fixed bytes (26 for the leading scalars, 8 count bytes, and
    /// 5 for the trailing byte and uint), plus 4 per element of the uint arrays and 2 per
    /// achievements element. For example, three medalIds and two achievements with all other arrays
    /// null give 39 + 12 + 4 = 55. The largest possible value is 39 + 7 × 255 × 4 + 255 × 2 = 7689.
    /// </summary>
    public int Size { 
      get { 
        int size = 0;
        {
          size += sizeof(byte);
        }
        size += sizeof(float);
        size += sizeof(float);
        size += sizeof(ushort);
        size += sizeof(ushort);
        size += sizeof(ushort);
        size += sizeof(byte);
        size += sizeof(byte);
        size += sizeof(float);
        size += sizeof(byte);
        size += sizeof(uint);
        // A count byte is added for every array, null or not, because Pack writes count 0 for
        // null.
        size += sizeof(byte);
        if (medalIds != null) {
          size += medalIds.Length * 4;
        }
        size += sizeof(byte);
        if (medalCount != null) {
          size += medalCount.Length * 4;
        }
        size += sizeof(byte);
        if (achievements != null) {
          size += achievements.Length * 2;
        }
        size += sizeof(byte);
        if (bountyIds != null) {
          size += bountyIds.Length * 4;
        }
        size += sizeof(byte);
        if (bountyValues != null) {
          size += bountyValues.Length * 4;
        }
        size += sizeof(byte);
        if (starCommanderIds != null) {
          size += starCommanderIds.Length * 4;
        }
        size += sizeof(byte);
        if (starTypes != null) {
          size += starTypes.Length * 4;
        }
        size += sizeof(byte);
        if (commanderUnlocks != null) {
          size += commanderUnlocks.Length * 4;
        }
        size += sizeof(byte);
        size += sizeof(uint);
        return size;
      } 
    }
    /// <summary>
    /// Element-wise comparison used by Equals: the same reference, including two nulls, is equal;
    /// one null is not; otherwise the counts must match and each pair must match by Equals. A null
    /// list never equals an empty one.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i=0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    /// <summary>
    /// Tests a null left operand here so Equals is never called on a null reference; two nulls
    /// compare equal, and a null against a non-null compares unequal.
    /// </summary>
    public static bool operator ==(GameCompleted a, GameCompleted b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);      
    }
    public static bool operator !=(GameCompleted a, GameCompleted b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals (obj as GameCompleted); }
    /// <summary>
    /// Value equality over every field, with array contents compared through ArrayEquals. The
    /// floats use float.Equals, under which NaN equals NaN and 0.0 equals -0.0.
    /// </summary>
    public bool Equals(GameCompleted p)     {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      return 
        _playerId.Equals(p._playerId) && 
        _damageDealt.Equals(p._damageDealt) && 
        _damageReceived.Equals(p._damageReceived) && 
        _deaths.Equals(p._deaths) && 
        _kills.Equals(p._kills) && 
        _points.Equals(p._points) && 
        _rank.Equals(p._rank) && 
        _teamRank.Equals(p._teamRank) && 
        _totalTimeInMatch.Equals(p._totalTimeInMatch) && 
        _laps.Equals(p._laps) && 
        _starPoints.Equals(p._starPoints) && 
        ArrayEquals(_medalIds, p._medalIds) && 
        ArrayEquals(_medalCount, p._medalCount) && 
        ArrayEquals(_achievements, p._achievements) && 
        ArrayEquals(_bountyIds, p._bountyIds) && 
        ArrayEquals(_bountyValues, p._bountyValues) && 
        ArrayEquals(_starCommanderIds, p._starCommanderIds) && 
        ArrayEquals(_starTypes, p._starTypes) && 
        ArrayEquals(_commanderUnlocks, p._commanderUnlocks) && 
        _looseLootDropsAwarded.Equals(p._looseLootDropsAwarded) && 
        _coinValue.Equals(p._coinValue);
    }
    /// <summary>
    /// Mixes only the scalar fields and leaves the arrays out. Equal messages still hash alike
    /// because Equals requires equal scalars, but messages that differ only in their arrays share a
    /// hash. The running value can exceed int range and wraps in C#'s default unchecked arithmetic.
    /// </summary>
    public override int GetHashCode()       {
      int hash = 17;
      hash = hash * 23 + _playerId.GetHashCode();
      hash = hash * 23 + _damageDealt.GetHashCode();
      hash = hash * 23 + _damageReceived.GetHashCode();
      hash = hash * 23 + _deaths.GetHashCode();
      hash = hash * 23 + _kills.GetHashCode();
      hash = hash * 23 + _points.GetHashCode();
      hash = hash * 23 + _rank.GetHashCode();
      hash = hash * 23 + _teamRank.GetHashCode();
      hash = hash * 23 + _totalTimeInMatch.GetHashCode();
      hash = hash * 23 + _laps.GetHashCode();
      hash = hash * 23 + _starPoints.GetHashCode();
      hash = hash * 23 + _looseLootDropsAwarded.GetHashCode();
      hash = hash * 23 + _coinValue.GetHashCode();
      return hash;
    }
  }
  /// <summary>
  /// Carries one cutscene event. Its packed form is a single byte, identical in shape to
  /// CutsceneEventEnd's, so only the surrounding protocol tells a begin from an end.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public class CutsceneEventBegin {
    private BaseStation.CutsceneEvent _cutsceneEvent;
    public CutsceneEventBegin() {
    }
    /// <summary>
    /// Assigns through the property, which stores the value as given.
    /// </summary>
    public CutsceneEventBegin(BaseStation.CutsceneEvent cutsceneEvent) {
      this.cutsceneEvent = cutsceneEvent;
    }
    public CutsceneEventBegin(Stream stream) {
      Unpack(stream);
    }
    
    public CutsceneEventBegin(BinaryReader reader) {
      Unpack(reader);
    }
    public BaseStation.CutsceneEvent cutsceneEvent {
      get { return _cutsceneEvent; } 
      set { _cutsceneEvent = value; }
    }
    public CutsceneEventBegin Initialize(BaseStation.CutsceneEvent cutsceneEvent) {
      this.cutsceneEvent = cutsceneEvent;
      return this;
    }
    /// <summary>
    /// The reader is not disposed, so the caller's stream stays open.
    /// </summary>
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(BinaryReader reader) {
      {
        // Casting the raw byte to the enum does not check that it names a defined member, so an
        // unrecognised byte still produces a value instead of an error.
        _cutsceneEvent = (BaseStation.CutsceneEvent)reader.ReadByte();
      }
    }
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      // Sent as one byte, so only enum values from 0 to 255 survive a round trip unchanged.
      writer.Write((byte)_cutsceneEvent);
    }
    /// <summary>
    /// Always 1: the single enum byte that Pack writes.
    /// </summary>
    public int Size { 
      get { 
        int size = 0;
        {
          size += sizeof(byte);
        }
        return size;
      } 
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i=0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    public static bool operator ==(CutsceneEventBegin a, CutsceneEventBegin b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);      
    }
    public static bool operator !=(CutsceneEventBegin a, CutsceneEventBegin b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals (obj as CutsceneEventBegin); }
    /// <summary>
    /// Equal when the two cutscene events are equal, which for an enum means equal underlying
    /// values.
    /// </summary>
    public bool Equals(CutsceneEventBegin p)     {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      return 
        _cutsceneEvent.Equals(p._cutsceneEvent);
    }
    /// <summary>
    /// Seeded with 17 and scaled by 23 like the other messages, so the result is 391 plus the
    /// enum's hash.
    /// </summary>
    public override int GetHashCode()       {
      int hash = 17;
      hash = hash * 23 + _cutsceneEvent.GetHashCode();
      return hash;
    }
  }
  /// <summary>
  /// Same one-byte layout and behaviour as CutsceneEventBegin; the class used to read the byte is
  /// the only thing that marks it as an end.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public class CutsceneEventEnd {
    private BaseStation.CutsceneEvent _cutsceneEvent;
    public CutsceneEventEnd() {
    }
    public CutsceneEventEnd(BaseStation.CutsceneEvent cutsceneEvent) {
      this.cutsceneEvent = cutsceneEvent;
    }
    public CutsceneEventEnd(Stream stream) {
      Unpack(stream);
    }
    
    public CutsceneEventEnd(BinaryReader reader) {
      Unpack(reader);
    }
    public BaseStation.CutsceneEvent cutsceneEvent {
      get { return _cutsceneEvent; } 
      set { _cutsceneEvent = value; }
    }
    public CutsceneEventEnd Initialize(BaseStation.CutsceneEvent cutsceneEvent) {
      this.cutsceneEvent = cutsceneEvent;
      return this;
    }
    /// <summary>
    /// The reader is not disposed, so the caller's stream stays open.
    /// </summary>
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(BinaryReader reader) {
      {
        // Any byte value is accepted and cast to the enum, whether or not it names a defined
        // member.
        _cutsceneEvent = (BaseStation.CutsceneEvent)reader.ReadByte();
      }
    }
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      // Sent as one byte, so only enum values from 0 to 255 survive a round trip unchanged.
      writer.Write((byte)_cutsceneEvent);
    }
    /// <summary>
    /// Always 1, the single enum byte.
    /// </summary>
    public int Size { 
      get { 
        int size = 0;
        {
          size += sizeof(byte);
        }
        return size;
      } 
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i=0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    public static bool operator ==(CutsceneEventEnd a, CutsceneEventEnd b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);      
    }
    public static bool operator !=(CutsceneEventEnd a, CutsceneEventEnd b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals (obj as CutsceneEventEnd); }
    public bool Equals(CutsceneEventEnd p)     {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      return 
        _cutsceneEvent.Equals(p._cutsceneEvent);
    }
    /// <summary>
    /// Result is 391 plus the enum's hash, the same formula CutsceneEventBegin uses.
    /// </summary>
    public override int GetHashCode()       {
      int hash = 17;
      hash = hash * 23 + _cutsceneEvent.GetHashCode();
      return hash;
    }
  }
  /// <summary>
  /// Reports movement of a player's rage-mode meter: its direction, its rate and its current value,
  /// packed as 10 bytes.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public class RageModeMeterUpdated {
    private byte _playerId;
    private bool _isIncreasing;
    private float _rateOfChange;
    private float _bsRageModeMeterValue;
    public RageModeMeterUpdated() {
    }
    /// <summary>
    /// Plain assignments; none of these properties validates its value.
    /// </summary>
    public RageModeMeterUpdated(byte playerId, bool isIncreasing, float rateOfChange, float bsRageModeMeterValue) {
      this.playerId = playerId;
      this.isIncreasing = isIncreasing;
      this.rateOfChange = rateOfChange;
      this.bsRageModeMeterValue = bsRageModeMeterValue;
    }
    public RageModeMeterUpdated(Stream stream) {
      Unpack(stream);
    }
    
    public RageModeMeterUpdated(BinaryReader reader) {
      Unpack(reader);
    }
    public byte playerId {
      get { return _playerId; } 
      set { _playerId = value; }
    }
    public bool isIncreasing {
      get { return _isIncreasing; } 
      set { _isIncreasing = value; }
    }
    public float rateOfChange {
      get { return _rateOfChange; } 
      set { _rateOfChange = value; }
    }
    public float bsRageModeMeterValue {
      get { return _bsRageModeMeterValue; } 
      set { _bsRageModeMeterValue = value; }
    }
    public RageModeMeterUpdated Initialize(byte playerId, bool isIncreasing, float rateOfChange, float bsRageModeMeterValue) {
      this.playerId = playerId;
      this.isIncreasing = isIncreasing;
      this.rateOfChange = rateOfChange;
      this.bsRageModeMeterValue = bsRageModeMeterValue;
      return this;
    }
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads a one-byte id, then a one-byte flag where any nonzero byte reads as true, then two
    /// little-endian floats, matching Pack's order.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      {
        _playerId = reader.ReadByte();
      }
      {
        _isIncreasing = reader.ReadBoolean();
      }
      {
        _rateOfChange = reader.ReadSingle();
      }
      {
        _bsRageModeMeterValue = reader.ReadSingle();
      }
    }
    /// <summary>
    /// The writer is not disposed, so the caller's stream stays open.
    /// </summary>
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      writer.Write(_playerId);
      // BinaryWriter writes a bool as one byte, 1 for true and 0 for false, which is why Size
      // counts it as sizeof(byte).
      writer.Write(_isIncreasing);
      writer.Write(_rateOfChange);
      writer.Write(_bsRageModeMeterValue);
    }
    /// <summary>
    /// Always 1 + 1 + 4 + 4 = 10 bytes; the bool counts as one byte to match its encoding on the
    /// wire.
    /// </summary>
    public int Size { 
      get { 
        int size = 0;
        {
          size += sizeof(byte);
        }
        size += sizeof(byte);
        size += sizeof(float);
        size += sizeof(float);
        return size;
      } 
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i=0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    public static bool operator ==(RageModeMeterUpdated a, RageModeMeterUpdated b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);      
    }
    public static bool operator !=(RageModeMeterUpdated a, RageModeMeterUpdated b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals (obj as RageModeMeterUpdated); }
    /// <summary>
    /// Compares all four fields; the floats use float.Equals, so two NaN rates compare equal.
    /// </summary>
    public bool Equals(RageModeMeterUpdated p)     {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      return 
        _playerId.Equals(p._playerId) && 
        _isIncreasing.Equals(p._isIncreasing) && 
        _rateOfChange.Equals(p._rateOfChange) && 
        _bsRageModeMeterValue.Equals(p._bsRageModeMeterValue);
    }
    /// <summary>
    /// Every field is mixed in, so equal messages hash alike and any differing field usually
    /// changes the hash.
    /// </summary>
    public override int GetHashCode()       {
      int hash = 17;
      hash = hash * 23 + _playerId.GetHashCode();
      hash = hash * 23 + _isIncreasing.GetHashCode();
      hash = hash * 23 + _rateOfChange.GetHashCode();
      hash = hash * 23 + _bsRageModeMeterValue.GetHashCode();
      return hash;
    }
  }
  /// <summary>
  /// Has the same 10-byte shape as RageModeMeterUpdated (id, flag and two floats), so the two
  /// cannot be told apart from their bytes alone.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public class RageModeItemControlUpdated {
    private byte _playerId;
    private bool _hasItemBeenStarted;
    private float _rateOfChangeForMeterDecrease;
    private float _bsRageModeMeterValue;
    public RageModeItemControlUpdated() {
    }
    public RageModeItemControlUpdated(byte playerId, bool hasItemBeenStarted, float rateOfChangeForMeterDecrease, float bsRageModeMeterValue) {
      this.playerId = playerId;
      this.hasItemBeenStarted = hasItemBeenStarted;
      this.rateOfChangeForMeterDecrease = rateOfChangeForMeterDecrease;
      this.bsRageModeMeterValue = bsRageModeMeterValue;
    }
    public RageModeItemControlUpdated(Stream stream) {
      Unpack(stream);
    }
    
    public RageModeItemControlUpdated(BinaryReader reader) {
      Unpack(reader);
    }
    public byte playerId {
      get { return _playerId; } 
      set { _playerId = value; }
    }
    public bool hasItemBeenStarted {
      get { return _hasItemBeenStarted; } 
      set { _hasItemBeenStarted = value; }
    }
    public float rateOfChangeForMeterDecrease {
      get { return _rateOfChangeForMeterDecrease; } 
      set { _rateOfChangeForMeterDecrease = value; }
    }
    public float bsRageModeMeterValue {
      get { return _bsRageModeMeterValue; } 
      set { _bsRageModeMeterValue = value; }
    }
    /// <summary>
    /// Reassigns all four fields of an existing instance and returns it, so one object can be
    /// reused across updates.
    /// </summary>
    public RageModeItemControlUpdated Initialize(byte playerId, bool hasItemBeenStarted, float rateOfChangeForMeterDecrease, float bsRageModeMeterValue) {
      this.playerId = playerId;
      this.hasItemBeenStarted = hasItemBeenStarted;
      this.rateOfChangeForMeterDecrease = rateOfChangeForMeterDecrease;
      this.bsRageModeMeterValue = bsRageModeMeterValue;
      return this;
    }
    public void Unpack(Stream stream) {
      var reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads the id byte, the flag byte (nonzero means true) and then two little-endian floats, in
    /// the order Pack writes them; a short stream throws EndOfStreamException and leaves the fields
    /// already read updated.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      {
        _playerId = reader.ReadByte();
      }
      {
        _hasItemBeenStarted = reader.ReadBoolean();
      }
      {
        _rateOfChangeForMeterDecrease = reader.ReadSingle();
      }
      {
        _bsRageModeMeterValue = reader.ReadSingle();
      }
    }
    /// <summary>
    /// The writer is not disposed, so the caller's stream stays open.
    /// </summary>
    public void Pack(Stream stream) {
      var writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      writer.Write(_playerId);
      // The flag is written as a single byte, 1 or 0.
      writer.Write(_hasItemBeenStarted);
      writer.Write(_rateOfChangeForMeterDecrease);
      writer.Write(_bsRageModeMeterValue);
    }
    /// <summary>
    /// Always 10 bytes: one for the id, one for the flag and four for each float.
    /// </summary>
    public int Size { 
      get { 
        int size = 0;
        {
          size += sizeof(byte);
        }
        size += sizeof(byte);
        size += sizeof(float);
        size += sizeof(float);
        return size;
      } 
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i=0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
    public static bool operator ==(RageModeItemControlUpdated a, RageModeItemControlUpdated b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);      
    }
    public static bool operator !=(RageModeItemControlUpdated a, RageModeItemControlUpdated b) { return !(a == b); }
    public override bool Equals(object obj) { return Equals (obj as RageModeItemControlUpdated); }
    /// <summary>
    /// All four fields must match; the float comparisons follow float.Equals, so NaN equals NaN.
    /// </summary>
    public bool Equals(RageModeItemControlUpdated p)     {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      return 
        _playerId.Equals(p._playerId) && 
        _hasItemBeenStarted.Equals(p._hasItemBeenStarted) && 
        _rateOfChangeForMeterDecrease.Equals(p._rateOfChangeForMeterDecrease) && 
        _bsRageModeMeterValue.Equals(p._bsRageModeMeterValue);
    }
    /// <summary>
    /// Uses the same 17 and 23 scheme over all four fields, so equal messages hash alike.
    /// </summary>
    public override int GetHashCode()       {
      int hash = 17;
      hash = hash * 23 + _playerId.GetHashCode();
      hash = hash * 23 + _hasItemBeenStarted.GetHashCode();
      hash = hash * 23 + _rateOfChangeForMeterDecrease.GetHashCode();
      hash = hash * 23 + _bsRageModeMeterValue.GetHashCode();
      return hash;
    }
  }
}
