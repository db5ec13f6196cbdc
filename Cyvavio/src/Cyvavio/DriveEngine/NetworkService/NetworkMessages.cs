/*
 * Defines small message classes that turn their fields into a compact binary layout and back. Each
 * class writes its fields in declaration order through a BinaryWriter in Pack and reads them back
 * in the same order in Unpack, so sender and receiver must agree on that order exactly. Strings
 * and arrays are preceded by a single length byte, which is why their setters reject more than 255
 * bytes or elements. Size reports how many bytes Pack emits, and the equality members compare
 * field values rather than references. The classes share no state and no class calls another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cyvavio.DriveEngine.GameService;

namespace Cyvavio.DriveEngine.NetworkService
{
  /// <summary>
  /// Pairs a one-byte player id with a 64-bit vehicle id; the wire form is always 9 bytes, the id
  /// byte first and then the 8-byte value.
  /// </summary>
  public class PlayerAndVehicle
  {
    private Byte _playerId;
    private UInt64 _vehicleUUID;



    /// <summary>
    /// Leaves both fields at zero until Initialize, the property setters or Unpack assign them.
    /// </summary>
    public PlayerAndVehicle()
    {
    }

    public PlayerAndVehicle(Byte playerId, UInt64 vehicleUUID)
    {
      this.playerId = playerId;
      this.vehicleUUID = vehicleUUID;
    }

    /// <summary>
    /// Reads the fields straight from the stream's current position, so the stream must already sit
    /// at the start of this message.
    /// </summary>
    public PlayerAndVehicle(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public PlayerAndVehicle(BinaryReader reader)
    {
      Unpack(reader);
    }

    public Byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }

    public UInt64 vehicleUUID
    {
      get { return _vehicleUUID; }
      set { _vehicleUUID = value; }
    }



    /// <summary>
    /// Returns the same instance, so an object can be reused and filled in one expression, e.g. new
    /// PlayerAndVehicle().Initialize(3, 42).
    /// </summary>
    public PlayerAndVehicle Initialize(Byte playerId, UInt64 vehicleUUID)
    {
      this.playerId = playerId;
      this.vehicleUUID = vehicleUUID;
      return this;
    }

    /// <summary>
    /// Wraps the stream in a new BinaryReader on each call and does not dispose it, so the caller's
    /// stream stays open for the next message.
    /// </summary>
    public void Unpack(System.IO.Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Must mirror Pack's order: one byte, then an 8-byte unsigned value. If fewer than 9 bytes
    /// remain, ReadUInt64 throws EndOfStreamException and leaves the instance partly updated.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
      _vehicleUUID = reader.ReadUInt64();
    }

    public void Pack(System.IO.Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// BinaryWriter writes multi-byte values little-endian: playerId 3 with vehicleUUID 258
    /// produces 03 02 01 00 00 00 00 00 00.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
      writer.Write(_playerId);
      writer.Write(_vehicleUUID);
    }

    /// <summary>
    /// The constant 9 is 1 byte for the player id plus 8 bytes for the 64-bit vehicle id.
    /// </summary>
    public int Size
    {
      get
      {
        // fixed size items
        int ret = 9;
        return ret;
      }
    }

    /// <summary>
    /// Compares two lists element by element. The same reference, including two nulls, counts as
    /// equal; exactly one null, or different counts, as unequal. Otherwise each pair at the same
    /// index is checked with Equals, so {1,2} and {1,2} match but {1,2} and {2,1} do not.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i=0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Checks the left operand for null first, so null == null is true without calling Equals; a
    /// non-null left side defers to the typed Equals, which returns false for a null right side.
    /// </summary>
    public static bool operator ==(PlayerAndVehicle a, PlayerAndVehicle b)
    {
      if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(PlayerAndVehicle a, PlayerAndVehicle b)
    {
      return !(a == b);
    }

    /// <summary>
    /// The 'as' cast turns an object of any other type into null, which the typed overload then
    /// reports as unequal.
    /// </summary>
    public override bool Equals(System.Object obj)
    {
      return Equals(obj as PlayerAndVehicle);
    }

    public bool Equals(PlayerAndVehicle p)
    {
      if (ReferenceEquals(p, null))
        return false;

      return true
        && _playerId.Equals(p._playerId)
        && _vehicleUUID.Equals(p._vehicleUUID)

      ;
    }

    /// <summary>
    /// Starts at 17 and, for each field, multiplies by 23 and adds that field's hash; int overflow
    /// wraps in the default unchecked context. Equal objects hash equally because the same fields
    /// feed both Equals and this hash.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 17;
      hash = hash * 23 + _playerId.GetHashCode();
      hash = hash * 23 + _vehicleUUID.GetHashCode();
      return hash;
    }
  }



  /// <summary>
  /// Pairs a player id with a team id, both single bytes, so the wire form is always exactly 2
  /// bytes.
  /// </summary>
  public class PlayerAndTeam
  {
    private Byte _playerId;
    private Byte _teamId;



    public PlayerAndTeam()
    {
    }

    public PlayerAndTeam(Byte playerId, Byte teamId)
    {
      this.playerId = playerId;
      this.teamId = teamId;
    }

    public PlayerAndTeam(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public PlayerAndTeam(BinaryReader reader)
    {
      Unpack(reader);
    }

    public Byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }

    public Byte teamId
    {
      get { return _teamId; }
      set { _teamId = value; }
    }



    public PlayerAndTeam Initialize(Byte playerId, Byte teamId)
    {
      this.playerId = playerId;
      this.teamId = teamId;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads the player byte before the team byte, so the bytes 05 01 decode as player 5 on team 1.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
      _teamId = reader.ReadByte();
    }

    public void Pack(System.IO.Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      writer.Write(_playerId);
      writer.Write(_teamId);
    }

    /// <summary>
    /// The constant 2 is one byte for each of the two fields.
    /// </summary>
    public int Size
    {
      get
      {
        // fixed size items
        int ret = 2;
        return ret;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i=0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }

    public static bool operator ==(PlayerAndTeam a, PlayerAndTeam b)
    {
      if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(PlayerAndTeam a, PlayerAndTeam b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as PlayerAndTeam);
    }

    public bool Equals(PlayerAndTeam p)
    {
      if (ReferenceEquals(p, null))
        return false;

      return true
        && _playerId.Equals(p._playerId)
        && _teamId.Equals(p._teamId)

      ;
    }

    /// <summary>
    /// Byte.GetHashCode returns the byte's value, so player 1 on team 2 hashes to (17*23+1)*23+2 =
    /// 392*23+2 = 9018.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 17;
      hash = hash * 23 + _playerId.GetHashCode();
      hash = hash * 23 + _teamId.GetHashCode();
      return hash;
    }
  }



  /// <summary>
  /// Carries one ClientLobbyState value, sent as a single byte.
  /// </summary>
  public class LobbyState
  {
    private ClientLobbyState _lobbyState;



    public LobbyState()
    {
    }

    public LobbyState(ClientLobbyState lobbyState)
    {
      this.lobbyState = lobbyState;
    }

    public LobbyState(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public LobbyState(BinaryReader reader)
    {
      Unpack(reader);
    }

    public ClientLobbyState lobbyState
    {
      get { return _lobbyState; }
      set { _lobbyState = value; }
    }



    public LobbyState Initialize(ClientLobbyState lobbyState)
    {
      this.lobbyState = lobbyState;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // The cast from byte to enum does not check that the value is a defined member, so any byte
      // from 0 to 255 is accepted and stored as is.
      _lobbyState = (ClientLobbyState)(reader.ReadByte());
    }

    public void Pack(System.IO.Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // Writes only the low byte of the enum value, which matches the single byte Unpack reads
      // back.
      writer.Write((Byte)_lobbyState);
    }

    /// <summary>
    /// One byte, because the enum travels as a single byte.
    /// </summary>
    public int Size
    {
      get
      {
        // fixed size items
        int ret = 1;
        return ret;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i=0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }

    public static bool operator ==(LobbyState a, LobbyState b)
    {
      if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(LobbyState a, LobbyState b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as LobbyState);
    }

    public bool Equals(LobbyState p)
    {
      if (ReferenceEquals(p, null))
        return false;

      // Enum Equals compares the underlying numeric values of the two states.
      return true
        && _lobbyState.Equals(p._lobbyState)

      ;
    }

    public override int GetHashCode()
    {
      int hash = 17;
      hash = hash * 23 + _lobbyState.GetHashCode();
      return hash;
    }
  }



  /// <summary>
  /// Carries a sound name and an EmotionRequestType. On the wire it is one length byte, that many
  /// UTF-8 bytes, then one byte for the request type.
  /// </summary>
  public class PlayerEmotion
  {
    private string _soundToPlay;
    private EmotionRequestType _requestType;



    public PlayerEmotion()
    {
    }

    public PlayerEmotion(string soundToPlay, EmotionRequestType requestType)
    {
      this.soundToPlay = soundToPlay;
      this.requestType = requestType;
    }

    public PlayerEmotion(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public PlayerEmotion(BinaryReader reader)
    {
      Unpack(reader);
    }

    public string soundToPlay
    {
      get { return _soundToPlay; }
      set {
        // Limits the UTF-8 byte count, not the character count, because the length prefix counts
        // bytes: 200 characters that each take two bytes encode to 400 bytes and throw here. Null
        // and empty strings are accepted.
        if (!string.IsNullOrEmpty(value) && 
          System.Text.Encoding.UTF8.GetByteCount(value) > 255)
          throw new System.ArgumentException("soundToPlay string is too long. Must decode to less than or equal to 255 bytes.", "value");
        _soundToPlay = value; 
      }
    }

    public EmotionRequestType requestType
    {
      get { return _requestType; }
      set { _requestType = value; }
    }



    public PlayerEmotion Initialize(string soundToPlay, EmotionRequestType requestType)
    {
      this.soundToPlay = soundToPlay;
      this.requestType = requestType;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads a length byte and then that many bytes. ReadBytes returns fewer bytes at end of stream
    /// without throwing, so a truncated message decodes a shorter string, and the following
    /// ReadByte then throws EndOfStreamException. A null string that was packed as length zero
    /// comes back as an empty string, not null.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      int _soundToPlaySize = reader.ReadByte();
      byte[] _soundToPlayBuffer = reader.ReadBytes(_soundToPlaySize);
      _soundToPlay = System.Text.Encoding.UTF8.GetString(_soundToPlayBuffer);
      _requestType = (EmotionRequestType)(reader.ReadByte());
    }

    public void Pack(System.IO.Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // Null is written as length zero, the same bytes an empty string produces.
      if (_soundToPlay != null)
      {
        byte[] _soundToPlayBuffer = System.Text.Encoding.UTF8.GetBytes(_soundToPlay);
        // The cast cannot lose bytes because the setter keeps the encoded length at or below 255.
        // Example: "hi" with request type 2 packs as 02 68 69 02.
        writer.Write((Byte)_soundToPlayBuffer.Length);
        writer.Write(_soundToPlayBuffer);
      }
      else
      {
        writer.Write((Byte)0);
      }
      writer.Write((Byte)_requestType);
    }

    /// <summary>
    /// One length byte, plus the UTF-8 byte count of the string if it is not null, plus one byte
    /// for the request type; for "hi" that is 1 + 2 + 1 = 4, matching Pack.
    /// </summary>
    public int Size
    {
      get
      {
        int ret = 0;
        // fixed size items
        ret += 1;
        // variable size items
        if (soundToPlay != null)
          ret += System.Text.Encoding.UTF8.GetByteCount(soundToPlay);
        ret += 1;
        return ret;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i=0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }

    public static bool operator ==(PlayerEmotion a, PlayerEmotion b)
    {
      if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(PlayerEmotion a, PlayerEmotion b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as PlayerEmotion);
    }

    public bool Equals(PlayerEmotion p)
    {
      if (ReferenceEquals(p, null))
        return false;

      // The static string.Equals treats two nulls as equal and compares ordinally. A null sound
      // and an empty one count as unequal here even though both pack to the same bytes.
      return true
        && string.Equals(_soundToPlay, p._soundToPlay)
        && _requestType.Equals(p._requestType)

      ;
    }

    /// <summary>
    /// Only the request type feeds the hash. Objects that Equals reports equal share that field, so
    /// their hashes still match.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 17;
      hash = hash * 23 + _requestType.GetHashCode();
      return hash;
    }
  }



  /// <summary>
  /// Carries a single unsigned 64-bit time value; the wire form is exactly 8 bytes, little-endian.
  /// </summary>
  public class PingRequest
  {
    private UInt64 _currentTime;



    public PingRequest()
    {
    }

    public PingRequest(UInt64 currentTime)
    {
      this.currentTime = currentTime;
    }

    public PingRequest(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public PingRequest(BinaryReader reader)
    {
      Unpack(reader);
    }

    public UInt64 currentTime
    {
      get { return _currentTime; }
      set { _currentTime = value; }
    }



    public PingRequest Initialize(UInt64 currentTime)
    {
      this.currentTime = currentTime;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Needs 8 bytes in the stream; fewer make ReadUInt64 throw EndOfStreamException.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _currentTime = reader.ReadUInt64();
    }

    public void Pack(System.IO.Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      writer.Write(_currentTime);
    }

    /// <summary>
    /// 8 bytes for the single 64-bit field.
    /// </summary>
    public int Size
    {
      get
      {
        // fixed size items
        int ret = 8;
        return ret;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i=0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }

    public static bool operator ==(PingRequest a, PingRequest b)
    {
      if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(PingRequest a, PingRequest b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as PingRequest);
    }

    public bool Equals(PingRequest p)
    {
      if (ReferenceEquals(p, null))
        return false;

      return true
        && _currentTime.Equals(p._currentTime)

      ;
    }

    public override int GetHashCode()
    {
      int hash = 17;
      hash = hash * 23 + _currentTime.GetHashCode();
      return hash;
    }
  }



  /// <summary>
  /// Has the same 8-byte layout as PingRequest, and the payload carries no type tag, so the same
  /// bytes decode as either class; the reader must know from elsewhere which one it holds.
  /// </summary>
  public class PingResponse
  {
    private UInt64 _originalTime;



    public PingResponse()
    {
    }

    public PingResponse(UInt64 originalTime)
    {
      this.originalTime = originalTime;
    }

    public PingResponse(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public PingResponse(BinaryReader reader)
    {
      Unpack(reader);
    }

    public UInt64 originalTime
    {
      get { return _originalTime; }
      set { _originalTime = value; }
    }



    public PingResponse Initialize(UInt64 originalTime)
    {
      this.originalTime = originalTime;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads exactly 8 bytes into originalTime, in the same order Pack writes them.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _originalTime = reader.ReadUInt64();
    }

    public void Pack(System.IO.Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      writer.Write(_originalTime);
    }

    /// <summary>
    /// 8 bytes for the single 64-bit field.
    /// </summary>
    public int Size
    {
      get
      {
        // fixed size items
        int ret = 8;
        return ret;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i=0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }

    public static bool operator ==(PingResponse a, PingResponse b)
    {
      if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(PingResponse a, PingResponse b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as PingResponse);
    }

    public bool Equals(PingResponse p)
    {
      if (ReferenceEquals(p, null))
        return false;

      return true
        && _originalTime.Equals(p._originalTime)

      ;
    }

    public override int GetHashCode()
    {
      int hash = 17;
      hash = hash * 23 + _originalTime.GetHashCode();
      return hash;
    }
  }



  /// <summary>
  /// Describes a player's vehicle: player id, level, vehicle id, experience, and two lists of
  /// 32-bit values. On the wire the four fixed fields take 18 bytes; each list follows as one count
  /// byte and 4 bytes per element, items before upgrades.
  /// </summary>
  public class VehicleLoadout
  {
    private Byte _playerId;
    private Byte _vehicleLevel;
    private UInt64 _vehicleUuid;
    private UInt64 _vehicleXp;
    /// <summary>
    /// May be null; Pack writes a null list with the same zero count as an empty one.
    /// </summary>
    private UInt32[] _items;
    private UInt32[] _upgrades;



    public VehicleLoadout()
    {
    }

    /// <summary>
    /// Assigns through the property setters, so the 255-element limit on both arrays also holds
    /// when constructing.
    /// </summary>
    public VehicleLoadout(Byte playerId, Byte vehicleLevel, UInt64 vehicleUuid, UInt64 vehicleXp, UInt32[] items, UInt32[] upgrades)
    {
      this.playerId = playerId;
      this.vehicleLevel = vehicleLevel;
      this.vehicleUuid = vehicleUuid;
      this.vehicleXp = vehicleXp;
      this.items = items;
      this.upgrades = upgrades;
    }

    public VehicleLoadout(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public VehicleLoadout(BinaryReader reader)
    {
      Unpack(reader);
    }

    public Byte playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }

    public Byte vehicleLevel
    {
      get { return _vehicleLevel; }
      set { _vehicleLevel = value; }
    }

    public UInt64 vehicleUuid
    {
      get { return _vehicleUuid; }
      set { _vehicleUuid = value; }
    }

    public UInt64 vehicleXp
    {
      get { return _vehicleXp; }
      set { _vehicleXp = value; }
    }

    public UInt32[] items
    {
      get { return _items; }
      // Checks the length before storing. The array is stored by reference, so later changes the
      // caller makes to it show up in this message and in what Pack writes.
      set {
        if (value != null && 
          value.LongLength > 255)
          throw new System.ArgumentException("items variable-length array is too long. Must be less than or equal to 255.", "value");
        _items = value; 
      }
    }

    public UInt32[] upgrades
    {
      get { return _upgrades; }
      set {
        if (value != null && 
          value.LongLength > 255)
          throw new System.ArgumentException("upgrades variable-length array is too long. Must be less than or equal to 255.", "value");
        _upgrades = value; 
      }
    }



    public VehicleLoadout Initialize(Byte playerId, Byte vehicleLevel, UInt64 vehicleUuid, UInt64 vehicleXp, UInt32[] items, UInt32[] upgrades)
    {
      this.playerId = playerId;
      this.vehicleLevel = vehicleLevel;
      this.vehicleUuid = vehicleUuid;
      this.vehicleXp = vehicleXp;
      this.items = items;
      this.upgrades = upgrades;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Each count is a single byte, so at most 255 elements are read per list. Assigning the fields
    /// directly skips the setters, but a byte count cannot exceed their limit. The arrays are
    /// always allocated, so after Unpack neither list is null; a zero count gives an empty array.
    /// </summary>
    public void Unpack(BinaryReader reader)
    {
      _playerId = reader.ReadByte();
      _vehicleLevel = reader.ReadByte();
      _vehicleUuid = reader.ReadUInt64();
      _vehicleXp = reader.ReadUInt64();
      int _itemsSize = reader.ReadByte();
      _items = new UInt32[_itemsSize];
      for (int _itemsIndex=0; _itemsIndex < _itemsSize; _itemsIndex++)
      {
        _items[_itemsIndex] = reader.ReadUInt32();
      }
      int _upgradesSize = reader.ReadByte();
      _upgrades = new UInt32[_upgradesSize];
      for (int _upgradesIndex=0; _upgradesIndex < _upgradesSize; _upgradesIndex++)
      {
        _upgrades[_upgradesIndex] = reader.ReadUInt32();
      }
    }

    public void Pack(System.IO.Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// The byte casts on the array lengths are exact because the setters cap both arrays at 255.
    /// Example: items {7} with upgrades null writes, after the 18 fixed bytes, 01 07 00 00 00 00.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
      writer.Write(_playerId);
      writer.Write(_vehicleLevel);
      writer.Write(_vehicleUuid);
      writer.Write(_vehicleXp);
      if (_items != null)
      {
        writer.Write((Byte)_items.Length);
      foreach(var item in _items){
       	writer.Write(item);
      }
      }
      else
      {
        writer.Write((Byte)0);
      }
      if (_upgrades != null)
      {
        writer.Write((Byte)_upgrades.Length);
      foreach(var item in _upgrades){
       	writer.Write(item);
      }
      }
      else
      {
        writer.Write((Byte)0);
      }
    }

    /// <summary>
    /// 18 fixed bytes (1 + 1 + 8 + 8), then for each list one count byte plus 4 bytes per element;
    /// 2 items and 1 upgrade give 18 + 1 + 8 + 1 + 4 = 32.
    /// </summary>
    public int Size
    {
      get
      {
        int ret = 0;
        // fixed size items
        ret += 1;
        ret += 1;
        ret += 8;
        ret += 8;
        // variable size items
        ret += 1;
        if (items != null)
          ret += items.Length * 4;
        ret += 1;
        if (upgrades != null)
          ret += upgrades.Length * 4;
        return ret;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i=0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }

    public static bool operator ==(VehicleLoadout a, VehicleLoadout b)
    {
      if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(VehicleLoadout a, VehicleLoadout b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as VehicleLoadout);
    }

    public bool Equals(VehicleLoadout p)
    {
      if (ReferenceEquals(p, null))
        return false;

      // Arrays are compared element by element through ArrayEquals. A null list and an empty list
      // count as unequal here although they pack the same way.
      return true
        && _playerId.Equals(p._playerId)
        && _vehicleLevel.Equals(p._vehicleLevel)
        && _vehicleUuid.Equals(p._vehicleUuid)
        && _vehicleXp.Equals(p._vehicleXp)
        && ArrayEquals<UInt32>(_items, p._items)
        && ArrayEquals<UInt32>(_upgrades, p._upgrades)

      ;
    }

    /// <summary>
    /// Only the four fixed fields feed the hash, so loadouts that differ only in items or upgrades
    /// get the same hash; that stays consistent with Equals.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 17;
      hash = hash * 23 + _playerId.GetHashCode();
      hash = hash * 23 + _vehicleLevel.GetHashCode();
      hash = hash * 23 + _vehicleUuid.GetHashCode();
      hash = hash * 23 + _vehicleXp.GetHashCode();
      return hash;
    }
  }



  /// <summary>
  /// Carries a list of up to 255 unsigned 64-bit event ids, written as one count byte followed by 8
  /// bytes per id.
  /// </summary>
  public class LobbyClientReadyToStart
  {
    private UInt64[] _directedTaskEventIds;



    public LobbyClientReadyToStart()
    {
    }

    public LobbyClientReadyToStart(UInt64[] directedTaskEventIds)
    {
      this.directedTaskEventIds = directedTaskEventIds;
    }

    public LobbyClientReadyToStart(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public LobbyClientReadyToStart(BinaryReader reader)
    {
      Unpack(reader);
    }

    public UInt64[] directedTaskEventIds
    {
      get { return _directedTaskEventIds; }
      set {
        if (value != null && 
          value.LongLength > 255)
          throw new System.ArgumentException("directedTaskEventIds variable-length array is too long. Must be less than or equal to 255.", "value");
        _directedTaskEventIds = value; 
      }
    }



    public LobbyClientReadyToStart Initialize(UInt64[] directedTaskEventIds)
    {
      this.directedTaskEventIds = directedTaskEventIds;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // A leading byte of 02 followed by 16 bytes decodes into two ids. The array is always
      // allocated, empty when the count is zero.
      int _directedTaskEventIdsSize = reader.ReadByte();
      _directedTaskEventIds = new UInt64[_directedTaskEventIdsSize];
      for (int _directedTaskEventIdsIndex=0; _directedTaskEventIdsIndex < _directedTaskEventIdsSize; _directedTaskEventIdsIndex++)
      {
        _directedTaskEventIds[_directedTaskEventIdsIndex] = reader.ReadUInt64();
      }
    }

    public void Pack(System.IO.Stream stream)
    {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// A null list is written as count zero, the same as an empty list; the byte cast is exact
    /// because the setter caps the array at 255 elements.
    /// </summary>
    public void Pack(BinaryWriter writer)
    {
      if (_directedTaskEventIds != null)
      {
        writer.Write((Byte)_directedTaskEventIds.Length);
      foreach(var item in _directedTaskEventIds){
       	writer.Write(item);
      }
      }
      else
      {
        writer.Write((Byte)0);
      }
    }

    /// <summary>
    /// One count byte plus 8 bytes per id; 3 ids give 1 + 24 = 25.
    /// </summary>
    public int Size
    {
      get
      {
        int ret = 0;
        // variable size items
        ret += 1;
        if (directedTaskEventIds != null)
          ret += directedTaskEventIds.Length * 8;
        return ret;
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i=0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }

    public static bool operator ==(LobbyClientReadyToStart a, LobbyClientReadyToStart b)
    {
      if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(LobbyClientReadyToStart a, LobbyClientReadyToStart b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      return Equals(obj as LobbyClientReadyToStart);
    }

    public bool Equals(LobbyClientReadyToStart p)
    {
      if (ReferenceEquals(p, null))
        return false;

      // The array is compared element by element, so two messages with the same ids in the same
      // order are equal even if they hold different array objects.
      return true
        && ArrayEquals<UInt64>(_directedTaskEventIds, p._directedTaskEventIds)

      ;
    }

    /// <summary>
    /// Returns 17 for every instance, which stays consistent with Equals because equal objects
    /// always get the same value.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 17;
      return hash;
    }
  }

}
