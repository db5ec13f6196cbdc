/*
 * Holds one lobby status message and converts it to and from a little-endian binary form with
 * BinaryReader and BinaryWriter. The form starts with a fixed 26-byte header of scalars. Twelve
 * arrays follow, each written as a one-byte count and then its elements, and the message ends with
 * a UTF-8 road map file name behind a one-byte byte count. Pack, Unpack and Size each walk the
 * fields in the same order, so a field added, removed or retyped in one of them must change in all
 * three. The property setters cap every array and the name at 255 so the count fits its byte,
 * while Unpack writes the fields directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cyvavio.DriveEngine.ExternalInterface {
  /// <summary>
  /// Instances are plain mutable holders with no locking, so one instance should not be packed on
  /// one thread while another thread sets its properties.
  /// </summary>
  public class GameLobbyUpdate {
    private UInt32 _numObjects;
    private UInt64 _gameId;
    private Cyvavio.DriveEngine.GameService.GameLobbyState _gameLobbyState;
    private Cyvavio.DriveEngine.GameService.HostPreGameLobbyState _hostState;
    private Cyvavio.DriveEngine.GameService.GameLobbyFailedReason _failedReason;
    private Cyvavio.DriveEngine.GameService.GameLobbyType _lobbyType;
    private UInt32 _gameDefinitionId;
    private UInt32 _valueToReach;
    private bool _isLocal;
    private bool _teamSelectionEnabled;
    /// <summary>
    /// Each array below has its own count on the wire. Nothing in this class ties their lengths to
    /// each other or to _numObjects, so parallel arrays of different lengths pack and unpack
    /// without complaint.
    /// </summary>
    private UInt64[] _vehicleIds;
    private Cyvavio.DriveEngine.VehicleAssignmentState[] _assignmentStates;
    private Cyvavio.DriveEngine.VehicleConnectionState[] _connectionStates;
    private Cyvavio.DriveEngine.VehicleBatteryState[] _batteryStates;
    private byte[] _firmwareStates;
    private byte[] _vehicleLevels;
    private byte[] _gamePlayerIds;
    private byte[] _slotIds;
    private UInt32[] _clientLobbyStates;
    private Cyvavio.DriveEngine.NetworkService.ConnectionType[] _connectionTypes;
    private sbyte[] _teamIds;
    private MG.MutatorData[] _activeMutators;
    private string _roadMapFileName;

    /// <summary>
    /// Leaves every array and the name null, which Pack writes as zero-length sections, so an empty
    /// instance packs to the 39-byte minimum: 26 header bytes plus 13 count bytes.
    /// </summary>
    public GameLobbyUpdate() {
    }

    public GameLobbyUpdate
      (uint numObjects,
      ulong gameId,
      Cyvavio.DriveEngine.GameService.GameLobbyState gameLobbyState,
      Cyvavio.DriveEngine.GameService.HostPreGameLobbyState hostState,
      Cyvavio.DriveEngine.GameService.GameLobbyFailedReason failedReason,
      Cyvavio.DriveEngine.GameService.GameLobbyType lobbyType,
      uint gameDefinitionId,
      uint valueToReach,
      bool isLocal,
      bool teamSelectionEnabled,
      ulong[] vehicleIds,
      Cyvavio.DriveEngine.VehicleAssignmentState[] assignmentStates,
      Cyvavio.DriveEngine.VehicleConnectionState[] connectionStates,
      Cyvavio.DriveEngine.VehicleBatteryState[] batteryStates,
      byte[] firmwareStates,
      byte[] vehicleLevels,
      byte[] gamePlayerIds,
      byte[] slotIds,
      uint[] clientLobbyStates,
      Cyvavio.DriveEngine.NetworkService.ConnectionType[] connectionTypes,
      sbyte[] teamIds,
      MG.MutatorData[] activeMutators,
      string roadMapFileName
      )
    {
      // Assigning through the properties, not the fields, makes the constructor apply the setters'
      // 255 limits, so an oversized argument throws ArgumentException from here.
      this.numObjects = numObjects;
      this.gameId = gameId;
      this.gameLobbyState = gameLobbyState;
      this.hostState = hostState;
      this.failedReason = failedReason;
      this.lobbyType = lobbyType;
      this.gameDefinitionId = gameDefinitionId;
      this.valueToReach = valueToReach;
      this.isLocal = isLocal;
      this.teamSelectionEnabled = teamSelectionEnabled;
      this.vehicleIds = vehicleIds;
      this.assignmentStates = assignmentStates;
      this.connectionStates = connectionStates;
      this.batteryStates = batteryStates;
      this.firmwareStates = firmwareStates;
      this.vehicleLevels = vehicleLevels;
      this.gamePlayerIds = gamePlayerIds;
      this.slotIds = slotIds;
      this.clientLobbyStates = clientLobbyStates;
      this.connectionTypes = connectionTypes;
      this.teamIds = teamIds;
      this.activeMutators = activeMutators;
      this.roadMapFileName = roadMapFileName;
    }

    public GameLobbyUpdate(System.IO.Stream stream) {
      // The message starts at the stream's current position, and the stream is left just past the
      // road map name.
      Unpack(stream);
    }

    public GameLobbyUpdate(System.IO.BinaryReader reader) {
      // Reads from the reader's current position, so several messages can be read one after
      // another from a shared reader.
      Unpack(reader);
    }

    public UInt32 numObjects {
      get { return _numObjects; }
      set { _numObjects = value; }
    }
    public UInt64 gameId {
      get { return _gameId; }
      set { _gameId = value; }
    }
    public Cyvavio.DriveEngine.GameService.GameLobbyState gameLobbyState {
      get { return _gameLobbyState; }
      set { _gameLobbyState = value; }
    }
    public Cyvavio.DriveEngine.GameService.HostPreGameLobbyState hostState {
      get { return _hostState; }
      set { _hostState = value; }
    }
    public Cyvavio.DriveEngine.GameService.GameLobbyFailedReason failedReason {
      get { return _failedReason; }
      set { _failedReason = value; }
    }
    public Cyvavio.DriveEngine.GameService.GameLobbyType lobbyType {
      get { return _lobbyType; }
      set { _lobbyType = value; }
    }
    public UInt32 gameDefinitionId {
      get { return _gameDefinitionId; }
      set { _gameDefinitionId = value; }
    }
    public UInt32 valueToReach {
      get { return _valueToReach; }
      set { _valueToReach = value; }
    }
    public bool isLocal {
      get { return _isLocal; }
      set { _isLocal = value; }
    }
    public bool teamSelectionEnabled {
      get { return _teamSelectionEnabled; }
      set { _teamSelectionEnabled = value; }
    }

    public UInt64[] vehicleIds
    {
      get { return _vehicleIds; }
      // The limit is 255 and not 256 because Pack stores the count as a single byte. Null passes,
      // because Pack writes it as a zero count.
      set { if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("vehicleIds variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _vehicleIds = value; }
    }


    public Cyvavio.DriveEngine.VehicleAssignmentState[] assignmentStates
    {
      get { return _assignmentStates; }
      set { if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("assignmentStates variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _assignmentStates = value; }
    }


    public Cyvavio.DriveEngine.VehicleConnectionState[] connectionStates
    {
      get { return _connectionStates; }
      set { if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("connectionStates variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _connectionStates = value; }
    }


    public Cyvavio.DriveEngine.VehicleBatteryState[] batteryStates
    {
      get { return _batteryStates; }
      set { if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("batteryStates variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _batteryStates = value; }
    }


    public byte[] firmwareStates
    {
      get { return _firmwareStates; }
      set { if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("firmwareStates variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _firmwareStates = value; }
    }


    public byte[] vehicleLevels
    {
      get { return _vehicleLevels; }
      set { if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("vehicleLevels variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _vehicleLevels = value; }
    }


    public byte[] gamePlayerIds
    {
      get { return _gamePlayerIds; }
      set { if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("gamePlayerIds variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _gamePlayerIds = value; }
    }


    public byte[] slotIds
    {
      get { return _slotIds; }
      set { if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("slotIds variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _slotIds = value; }
    }


    public UInt32[] clientLobbyStates
    {
      get { return _clientLobbyStates; }
      set { if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("clientLobbyStates variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _clientLobbyStates = value; }
    }


    public Cyvavio.DriveEngine.NetworkService.ConnectionType[] connectionTypes
    {
      get { return _connectionTypes; }
      set { if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("connectionTypes variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _connectionTypes = value; }
    }

    /// <summary>
    /// Same 255-entry rule as the other arrays. Length and LongLength agree for arrays of this
    /// size, so the check behaves identically.
    /// </summary>
    public sbyte[] teamIds {
      get { return _teamIds; }
      set {
        if (value != null && value.Length > 255) {
          throw new System.ArgumentException(
            "teamIds variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _teamIds = value;
      }
    }


    public MG.MutatorData[] activeMutators
    {
      get { return _activeMutators; }
      set {
        if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("activeMutators variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _activeMutators = value;
      }
    }
    public string roadMapFileName
    {
      get { return _roadMapFileName; }
      set {
        // The limit applies to the UTF-8 encoding, not to the character count. For example, 200
        // characters that each take two bytes encode to 400 bytes and are rejected, while 255
        // ASCII characters pass. Null and empty are both accepted and both pack as a zero count.
        if(!String.IsNullOrEmpty(value)) {
          var encoding = UTF8Encoding.UTF8;
          var numBytes = encoding.GetByteCount( value );
          if (numBytes > 255) {
            throw new System.ArgumentException("roadMapFileName string is too long. Must decode to less than or equal to 255 bytes.", "value");
          }
        }
      _roadMapFileName = value; }
    }

    /// <summary>
    /// Does the same as the full constructor but works on an existing instance and returns it, so a
    /// reused object can be refilled and passed on in one expression. A setter that throws part way
    /// leaves the earlier fields already overwritten.
    /// </summary>
    public GameLobbyUpdate Initialize
      (uint numObjects,
      ulong gameId,
      Cyvavio.DriveEngine.GameService.GameLobbyState gameLobbyState,
      Cyvavio.DriveEngine.GameService.HostPreGameLobbyState hostState,
      Cyvavio.DriveEngine.GameService.GameLobbyFailedReason failedReason,
      Cyvavio.DriveEngine.GameService.GameLobbyType lobbyType,
      uint gameDefinitionId,
      uint valueToReach,
      bool isLocal,
      bool teamSelectionEnabled,
      ulong[] vehicleIds,
      Cyvavio.DriveEngine.VehicleAssignmentState[] assignmentStates,
      Cyvavio.DriveEngine.VehicleConnectionState[] connectionStates,
      Cyvavio.DriveEngine.VehicleBatteryState[] batteryStates,
      byte[] firmwareStates,
      byte[] vehicleLevels,
      byte[] gamePlayerIds,
      byte[] slotIds,
      uint[] clientLobbyStates,
      Cyvavio.DriveEngine.NetworkService.ConnectionType[] connectionTypes,
      sbyte[] teamIds,
      MG.MutatorData[] activeMutators,
      string roadMapFileName
      )
    {
      // Goes through the setters in declaration order, so the 255 limits are checked one property
      // at a time.
      this.numObjects = numObjects;
      this.gameId = gameId;
      this.gameLobbyState = gameLobbyState;
      this.hostState = hostState;
      this.failedReason = failedReason;
      this.lobbyType = lobbyType;
      this.gameDefinitionId = gameDefinitionId;
      this.valueToReach = valueToReach;
      this.isLocal = isLocal;
      this.teamSelectionEnabled = teamSelectionEnabled;
      this.vehicleIds = vehicleIds;
      this.assignmentStates = assignmentStates;
      this.connectionStates = connectionStates;
      this.batteryStates = batteryStates;
      this.firmwareStates = firmwareStates;
      this.vehicleLevels = vehicleLevels;
      this.gamePlayerIds = gamePlayerIds;
      this.slotIds = slotIds;
      this.clientLobbyStates = clientLobbyStates;
      this.connectionTypes = connectionTypes;
      this.teamIds = teamIds;
      this.activeMutators = activeMutators;
      this.roadMapFileName = roadMapFileName;
      return this;
    }

    public void Unpack(System.IO.Stream stream) {
      // A new reader is made on each call and is not disposed, so the stream stays open for the
      // caller.
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader) {

      // The read order and widths must match Pack exactly: 4 + 8 + 1 + 1 + 1 + 1 + 4 + 4 + 1 + 1 =
      // 26 header bytes before the first array count. A wrong width here shifts every later field.
      _numObjects = reader.ReadUInt32();

      _gameId = reader.ReadUInt64();

      // Each enum comes from one raw byte with no range check, so a byte outside the enum's
      // defined members still becomes an enum value.
      _gameLobbyState = (Cyvavio.DriveEngine.GameService.GameLobbyState)reader.ReadByte();

      _hostState = (Cyvavio.DriveEngine.GameService.HostPreGameLobbyState)reader.ReadByte();

      _failedReason = (Cyvavio.DriveEngine.GameService.GameLobbyFailedReason)reader.ReadByte();

      _lobbyType = (Cyvavio.DriveEngine.GameService.GameLobbyType)reader.ReadByte();

      _gameDefinitionId = reader.ReadUInt32();

      _valueToReach = reader.ReadUInt32();

      // ReadBoolean treats any nonzero byte as true.
      _isLocal = reader.ReadBoolean();

      _teamSelectionEnabled = reader.ReadBoolean();

      // Unpack fills the fields directly, without the setters. The one-byte count already bounds
      // every array to 255 entries. A count of zero gives an empty array, never null, so a message
      // packed with null arrays comes back with empty ones.
      var vehicleIdsLength = reader.ReadByte();
      _vehicleIds = new ulong[vehicleIdsLength];
      for (int i = 0; i < vehicleIdsLength; i++) {
        // Each element takes 8 bytes, so this section covers 1 + 8 × count bytes. For a count of 3
        // that is 25 bytes.
        _vehicleIds[i] = reader.ReadUInt64();
      }

      var assignmentStatesLength = reader.ReadByte();
      _assignmentStates = new Cyvavio.DriveEngine.VehicleAssignmentState[assignmentStatesLength];
      for (int i = 0; i < assignmentStatesLength; i++) {
        _assignmentStates[i] = (Cyvavio.DriveEngine.VehicleAssignmentState)reader.ReadByte();
      }

      var connectionStatesLength = reader.ReadByte();
      _connectionStates = new Cyvavio.DriveEngine.VehicleConnectionState[connectionStatesLength];
      for (int i = 0; i < connectionStatesLength; i++) {
        _connectionStates[i] = (Cyvavio.DriveEngine.VehicleConnectionState)reader.ReadByte();
      }

      var batteryStatesLength = reader.ReadByte();
      _batteryStates = new Cyvavio.DriveEngine.VehicleBatteryState[batteryStatesLength];
      for (int i = 0; i < batteryStatesLength; i++) {
        _batteryStates[i] = (Cyvavio.DriveEngine.VehicleBatteryState)reader.ReadByte();
      }

      var firmwareStatesLength = reader.ReadByte();
      _firmwareStates = new byte[firmwareStatesLength];
      for (int i = 0; i < firmwareStatesLength; i++) {
        _firmwareStates[i] = reader.ReadByte();
      }

      var vehicleLevelsLength = reader.ReadByte();
      _vehicleLevels = new byte[vehicleLevelsLength];
      for (int i = 0; i < vehicleLevelsLength; i++) {
        _vehicleLevels[i] = reader.ReadByte();
      }

      var gamePlayerIdsLength = reader.ReadByte();
      _gamePlayerIds = new byte[gamePlayerIdsLength];
      for (int i = 0; i < gamePlayerIdsLength; i++) {
        _gamePlayerIds[i] = reader.ReadByte();
      }

      var slotIdsLength = reader.ReadByte();
      _slotIds = new byte[slotIdsLength];
      for (int i = 0; i < slotIdsLength; i++) {
        _slotIds[i] = reader.ReadByte();
      }

      var clientLobbyStatesLength = reader.ReadByte();
      _clientLobbyStates = new uint[clientLobbyStatesLength];
      for (int i = 0; i < clientLobbyStatesLength; i++) {
        // Four bytes per element, unlike the one-byte arrays around it.
        _clientLobbyStates[i] = reader.ReadUInt32();
      }

      var connectionTypesLength = reader.ReadByte();
      _connectionTypes = new Cyvavio.DriveEngine.NetworkService.ConnectionType[connectionTypesLength];
      for (int i = 0; i < connectionTypesLength; i++) {
        _connectionTypes[i] = (Cyvavio.DriveEngine.NetworkService.ConnectionType)reader.ReadByte();
      }

      var teamIdsLength = reader.ReadByte();
      _teamIds = new sbyte[teamIdsLength];
      for (int i = 0; i < teamIdsLength; i++) {
        // Team ids are read as signed bytes, so a stored 0xFF comes back as -1.
        _teamIds[i] = reader.ReadSByte();
      }

      var activeMutatorsLength = reader.ReadByte();
      _activeMutators = new MG.MutatorData[activeMutatorsLength];
      for (int i = 0; i < activeMutatorsLength; i++) {
        // Each mutator reads its own bytes from the shared reader, so its encoding sets where the
        // road map name begins.
        _activeMutators[i] = new MG.MutatorData(reader);
      }

      // The count is in bytes, not characters. A count of zero decodes to an empty string, so a
      // name packed as null comes back as an empty string.
      var roadMapFileNameSize = reader.ReadByte();
      // ReadBytes returns fewer bytes than asked for if the stream ends early, and the shorter
      // name is decoded without an error.
      var roadMapFileNameBytes = reader.ReadBytes(roadMapFileNameSize);
      _roadMapFileName = UTF8Encoding.UTF8.GetString(roadMapFileNameBytes);
    }

    public void Pack(System.IO.Stream stream) {
      // The writer is not disposed or flushed here, and the stream stays open for the caller.
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Writes the same 26-byte header that Unpack reads. BinaryWriter stores multi-byte integers
    /// little-endian and each bool as one byte, 0 or 1.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {

      writer.Write(_numObjects);

      writer.Write(_gameId);

      // Enum values are narrowed to one byte, matching the single-byte reads in Unpack.
      writer.Write((byte)_gameLobbyState);

      writer.Write((byte)_hostState);

      writer.Write((byte)_failedReason);

      writer.Write((byte)_lobbyType);

      writer.Write(_gameDefinitionId);

      writer.Write(_valueToReach);

      writer.Write(_isLocal);

      writer.Write(_teamSelectionEnabled);

      // The setters keep every array at 255 entries or fewer, so the byte cast of the length never
      // wraps. A null array and an empty one both produce a lone zero byte, so the wire cannot
      // tell them apart.
      if (_vehicleIds != null) {
        writer.Write((byte)_vehicleIds.Length);
        for (int i = 0; i < _vehicleIds.Length; i++) {
          // Each element goes out as an 8-byte unsigned integer through the ulong overload of
          // Write.
          writer.Write(_vehicleIds[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }

      if (_assignmentStates != null) {
        writer.Write((byte)_assignmentStates.Length);
        for (int i = 0; i < _assignmentStates.Length; i++) {
          // The per-element byte casts here and for the other enum arrays mirror the ReadByte
          // casts in Unpack.
          writer.Write((byte)_assignmentStates[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }

      if (_connectionStates != null) {
        writer.Write((byte)_connectionStates.Length);
        for (int i = 0; i < _connectionStates.Length; i++) {
          writer.Write((byte)_connectionStates[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }

      if (_batteryStates != null) {
        writer.Write((byte)_batteryStates.Length);
        for (int i = 0; i < _batteryStates.Length; i++) {
          writer.Write((byte)_batteryStates[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }

      if (_firmwareStates != null) {
        writer.Write((byte)_firmwareStates.Length);
        for (int i = 0; i < _firmwareStates.Length; i++) {
          writer.Write(_firmwareStates[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }

      if (_vehicleLevels != null) {
        writer.Write((byte)_vehicleLevels.Length);
        for (int i = 0; i < _vehicleLevels.Length; i++) {
          writer.Write(_vehicleLevels[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }

      if (_gamePlayerIds != null) {
        writer.Write((byte)_gamePlayerIds.Length);
        for (int i = 0; i < _gamePlayerIds.Length; i++) {
          writer.Write(_gamePlayerIds[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }

      if (_slotIds != null) {
        writer.Write((byte)_slotIds.Length);
        for (int i = 0; i < _slotIds.Length; i++) {
          writer.Write(_slotIds[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }

      if (_clientLobbyStates != null) {
        writer.Write((byte)_clientLobbyStates.Length);
        for (int i = 0; i < _clientLobbyStates.Length; i++) {
          // Written as 4-byte unsigned integers, matching ReadUInt32 in Unpack.
          writer.Write(_clientLobbyStates[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }

      if (_connectionTypes != null) {
        writer.Write((byte)_connectionTypes.Length);
        for (int i = 0; i < _connectionTypes.Length; i++) {
          writer.Write((byte)_connectionTypes[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }

      if (_teamIds != null) {
        writer.Write((byte)_teamIds.Length);
        for (int i = 0; i < _teamIds.Length; i++) {
          // Written through the sbyte overload, one byte each, so -1 goes out as 0xFF.
          writer.Write(_teamIds[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }

      if (_activeMutators != null) {
        writer.Write((byte)_activeMutators.Length);
        for (int i = 0; i < _activeMutators.Length; i++) {
          // The count byte and any earlier mutators are already written when a null entry is
          // found, so the exception leaves a partial message in the stream.
          if (_activeMutators[i] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          // Each mutator writes itself with the same writer, so its own Pack must stay in step
          // with the MutatorData(reader) constructor used by Unpack.
          _activeMutators[i].Pack(writer);
        }
      }
      else {
        writer.Write((byte)0);
      }
      // An empty string takes this branch too, and GetBytes returns zero bytes, so null and empty
      // both pack as a zero count.
      if (_roadMapFileName != null) {
        var encoding = UTF8Encoding.UTF8;
        var roadMapFileNameBytes = encoding.GetBytes(_roadMapFileName);
        // The cast is in range because the setter rejects names over 255 encoded bytes. The count
        // is written before the bytes, because Unpack reads it first to know how many bytes to
        // take.
        writer.Write((byte)roadMapFileNameBytes.Length);
        writer.Write(roadMapFileNameBytes);
      }
      else {
        writer.Write((byte)0);
      }
    }

    /// <summary>
    /// Computes the exact number of bytes Pack would write without writing anything, adding the
    /// same widths in the same order. For example, two vehicles with two entries in every array, no
    /// mutators and the 5-byte name "a.map" give 26 + 13 + 16 + 8 + 9 × 2 + 5 = 86.
    /// </summary>
    public int Size {
      get {
        int result = 0;
        // These ten additions are the fixed header: UInt32, UInt64, four enum bytes, two UInt32s
        // and two bools.
        result += 4;
        result += 8;
        result += 1;
        result += 1;
        result += 1;
        result += 1;
        result += 4;
        result += 4;
        result += 1;
        result += 1;

        // Every array section starts with one count byte, even when the array is null, because
        // Pack then writes a zero count.
        result += 1;
        if (vehicleIds != null) {
          // Eight bytes per vehicle id. The null test uses the property and the sum uses the
          // field, but both read the same field.
          result += _vehicleIds.Length * 8;
        }

        result += 1;
        if (assignmentStates != null) {
          result += _assignmentStates.Length;
        }

        result += 1;
        if (connectionStates != null) {
          result += _connectionStates.Length;
        }

        result += 1;
        if (batteryStates != null) {
          result += _batteryStates.Length;
        }

        result += 1;
        if (firmwareStates != null) {
          result += _firmwareStates.Length;
        }

        result += 1;
        if (vehicleLevels != null) {
          result += _vehicleLevels.Length;
        }

        result += 1;
        if (gamePlayerIds != null) {
          result += _gamePlayerIds.Length;
        }

        result += 1;
        if (slotIds != null) {
          result += _slotIds.Length;
        }

        result += 1;
        if (_clientLobbyStates != null) {
          // Four bytes per element, matching the UInt32 writes in Pack.
          result += (_clientLobbyStates.Length * 4);
        }

        result += 1;
        if (_connectionTypes != null) {
          result += (_connectionTypes.Length);
        }

        result += 1;
        if (_teamIds != null) {
          result += (_teamIds.Length);
        }

        // The mutator count byte is added before the loop, and each entry then adds its own Size,
        // so this total is only right if MutatorData.Size matches what MutatorData.Pack writes.
        result += 1;
        if (activeMutators != null) {
          for (int i = 0; i < _activeMutators.Length; i++) {
            if (_activeMutators[i] == null) {
              // Throws the same way Pack does on a null entry, so Size cannot report a length for
              // a message that would fail to pack.
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            result += _activeMutators[i].Size;
          }
        }

        result += 1;
        if (roadMapFileName != null) {
          // The byte count of the UTF-8 encoding, not the string's character count, because that
          // is what Pack writes after the count byte.
          result += UTF8Encoding.UTF8.GetByteCount(_roadMapFileName);
        }

        return result;
      }
    }
  
    /// <summary>
    /// Compares two lists element by element with each element's Equals. The same instance or two
    /// nulls count as equal. One null, or different counts, count as unequal. This means a null
    /// array and an empty array compare unequal even though they pack identically.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2))
        return true;

      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;

      if (a1.Count != a2.Count)
        return false;
    
      for(int i = 0; i < a1.Count; i++) {
        // For MutatorData elements this relies on that type's own Equals override. Without one,
        // the comparison falls back to reference identity.
        if (!a1[i].Equals(a2[i]))
          return false;
      }
    
      return true;
    }


    public static bool operator ==(GameLobbyUpdate a, GameLobbyUpdate b) {
      // If both are null, or both are same instance, return true.
      if (ReferenceEquals(a, null)) {
        // A null left side equals only a null right side. Otherwise comparison goes through
        // Equals, which returns false for a null right side.
        return ReferenceEquals(b, null);
      }

      return a.Equals(b);
    }

    public static bool operator !=(GameLobbyUpdate a, GameLobbyUpdate b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      // The as cast turns an object of any other type into null, which the typed overload then
      // reports as unequal.
      return Equals(obj as GameLobbyUpdate);
    }

    public bool Equals(GameLobbyUpdate p) {
      // If parameter is null, return false.
      if (ReferenceEquals(p, null)) {
        return false;
      }

      // Compares the scalars first, then each array's contents and the name with ordinal string
      // equality. Because Unpack turns null into empty arrays and an empty name, an instance
      // holding nulls does not equal its own unpacked copy.
      return
        (_numObjects.Equals(p._numObjects)) &&
        (_gameId.Equals(p._gameId)) &&
        (_gameLobbyState.Equals(p._gameLobbyState)) &&
        (_hostState.Equals(p._hostState)) &&
        (_failedReason.Equals(p._failedReason)) &&
        (_lobbyType.Equals(p._lobbyType)) &&
        (_gameDefinitionId.Equals(p._gameDefinitionId)) &&
        (_valueToReach.Equals(p._valueToReach)) &&
        (_isLocal.Equals(p._isLocal)) &&
        (_teamSelectionEnabled.Equals(p._teamSelectionEnabled)) &&
        ArrayEquals(_vehicleIds, p._vehicleIds) &&
        ArrayEquals(_assignmentStates, p._assignmentStates) &&
        ArrayEquals(_connectionStates, p._connectionStates) &&
        ArrayEquals(_batteryStates, p._batteryStates) &&
        ArrayEquals(_firmwareStates, p._firmwareStates) &&
        ArrayEquals(_vehicleLevels, p._vehicleLevels) &&
        ArrayEquals(_gamePlayerIds, p._gamePlayerIds) &&
        ArrayEquals(_slotIds, p._slotIds) &&
        ArrayEquals(_clientLobbyStates, p._clientLobbyStates) &&
        ArrayEquals(_connectionTypes, p._connectionTypes) &&
        ArrayEquals(_teamIds, p._teamIds) &&
        ArrayEquals(_activeMutators, p._activeMutators) &&
        (string.Equals(_roadMapFileName, p._roadMapFileName));
    }

    /// <summary>
    /// Combines only the ten header scalars with the multiply-by-23 scheme, starting from 17. The
    /// first step gives 17 × 23 + the first field's hash = 391 + that hash. Arrays and the name are
    /// left out, so instances that differ only there share a hash. That still fits Equals, since
    /// equal instances always have equal scalars. Overflow wraps silently in the default unchecked
    /// context.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + _numObjects.GetHashCode();
      hash = hash * 23 + _gameId.GetHashCode();
      hash = hash * 23 + _gameLobbyState.GetHashCode();
      hash = hash * 23 + _hostState.GetHashCode();
      hash = hash * 23 + _failedReason.GetHashCode();
      hash = hash * 23 + _lobbyType.GetHashCode();
      hash = hash * 23 + _gameDefinitionId.GetHashCode();
      hash = hash * 23 + _valueToReach.GetHashCode();
      hash = hash * 23 + _isLocal.GetHashCode();
      hash = hash * 23 + _teamSelectionEnabled.GetHashCode();
      return hash;
    }
  }
}
