// The Cyvavio.AudioEngine.Multiplexer messages that the engine message unions carry (FromEngineMessage,
// PlayerMessage, AudioMessageUnion, the base-station unions), laid out like the area's other CLAD
// messages (AudioCallbackDuration.cs beside this file).
using System;
using System.IO;

namespace Cyvavio.AudioEngine.Multiplexer {
/// <summary>
/// Plays an audio event on a game object; callbackId names the callback that AudioCallback answers.
/// </summary>
public class PostAudioEvent {
  /// <summary>
  /// Enum fields in these messages go on the wire as 32-bit unsigned values, so every enum value
  /// sent must fit in a uint.
  /// </summary>
  private Cyvavio.AudioMetaData.GameEvent.GenericEvent _audioEvent;
  public Cyvavio.AudioMetaData.GameEvent.GenericEvent audioEvent { get { return _audioEvent; } set { _audioEvent = value; } }
  private Cyvavio.AudioMetaData.GameObjectType _gameObject;
  public Cyvavio.AudioMetaData.GameObjectType gameObject { get { return _gameObject; } set { _gameObject = value; } }
  private AudioCallbackFlag _callbackFlag;
  public AudioCallbackFlag callbackFlag { get { return _callbackFlag; } set { _callbackFlag = value; } }
  private ushort _callbackId;
  public ushort callbackId { get { return _callbackId; } set { _callbackId = value; } }
  public PostAudioEvent() {
  }
  public PostAudioEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent audioEvent, Cyvavio.AudioMetaData.GameObjectType gameObject, AudioCallbackFlag callbackFlag, ushort callbackId) {
    this.audioEvent = audioEvent;
    this.gameObject = gameObject;
    this.callbackFlag = callbackFlag;
    this.callbackId = callbackId;
  }
  public PostAudioEvent(Stream stream) {
    Unpack(stream);
  }
  public PostAudioEvent(BinaryReader reader) {
    Unpack(reader);
  }
  public void Unpack(Stream stream) {
    // A fresh BinaryReader wraps the stream on each call and is not disposed, so the stream stays
    // open for the caller. The same holds for every Stream overload in this file.
    Unpack(new BinaryReader(stream));
  }
  /// <summary>
  /// Reads 11 bytes in the order Pack writes them: 4 for the event, 4 for the game object, 1 for
  /// the flag and 2 for the callback id. Changing the order on one side without the other shifts
  /// every later field.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    _audioEvent = (Cyvavio.AudioMetaData.GameEvent.GenericEvent)reader.ReadUInt32();
    _gameObject = (Cyvavio.AudioMetaData.GameObjectType)reader.ReadUInt32();
    // The flag is a single byte on the wire, so only flag values 0 to 255 survive a Pack and
    // Unpack round trip.
    _callbackFlag = (AudioCallbackFlag)reader.ReadByte();
    _callbackId = reader.ReadUInt16();
  }
  public void Pack(Stream stream) {
    Pack(new BinaryWriter(stream));
  }
  public void Pack(BinaryWriter writer) {
    writer.Write((uint)_audioEvent);
    writer.Write((uint)_gameObject);
    writer.Write((byte)_callbackFlag);
    writer.Write(_callbackId);
  }
  /// <summary>
  /// Sums to 4 + 4 + 1 + 2 = 11, matching the bytes Pack writes.
  /// </summary>
  public int Size {
    get {
      int size = 0;
      size += 4; // audioEvent
      size += 4; // gameObject
      size += 1; // callbackFlag
      size += 2; // callbackId
      return size;
    }
  }
  /// <summary>
  /// Compares all four fields by value. This class defines no == operator, so == between two
  /// instances still compares references.
  /// </summary>
  public override bool Equals(object obj) {
    PostAudioEvent p = obj as PostAudioEvent;
    if (ReferenceEquals(p, null)) {
      return false;
    }
    return _audioEvent.Equals(p._audioEvent)
      && _gameObject.Equals(p._gameObject)
      && _callbackFlag.Equals(p._callbackFlag)
      && _callbackId.Equals(p._callbackId);
  }
  /// <summary>
  /// Hashes the same four fields that Equals compares, so messages that are equal also hash alike.
  /// </summary>
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _audioEvent.GetHashCode();
    hash = hash * 23 + _gameObject.GetHashCode();
    hash = hash * 23 + _callbackFlag.GetHashCode();
    hash = hash * 23 + _callbackId.GetHashCode();
    return hash;
  }
} // end PostAudioEvent

/// <summary>
/// Stops every event playing on a game object.
/// </summary>
public class StopAllAudioEvents {
  private Cyvavio.AudioMetaData.GameObjectType _gameObject;
  public Cyvavio.AudioMetaData.GameObjectType gameObject { get { return _gameObject; } set { _gameObject = value; } }
  public StopAllAudioEvents() {
  }
  public StopAllAudioEvents(Cyvavio.AudioMetaData.GameObjectType gameObject) {
    this.gameObject = gameObject;
  }
  public StopAllAudioEvents(Stream stream) {
    Unpack(stream);
  }
  public StopAllAudioEvents(BinaryReader reader) {
    Unpack(reader);
  }
  public void Unpack(Stream stream) {
    Unpack(new BinaryReader(stream));
  }
  /// <summary>
  /// The whole body is one 4-byte game object value.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    _gameObject = (Cyvavio.AudioMetaData.GameObjectType)reader.ReadUInt32();
  }
  public void Pack(Stream stream) {
    Pack(new BinaryWriter(stream));
  }
  public void Pack(BinaryWriter writer) {
    writer.Write((uint)_gameObject);
  }
  /// <summary>
  /// Always 4, since the message carries only the game object.
  /// </summary>
  public int Size {
    get {
      int size = 0;
      size += 4; // gameObject
      return size;
    }
  }
  /// <summary>
  /// Equal when the game objects match. As with the other classes here, == stays a reference
  /// comparison.
  /// </summary>
  public override bool Equals(object obj) {
    StopAllAudioEvents p = obj as StopAllAudioEvents;
    if (ReferenceEquals(p, null)) {
      return false;
    }
    return _gameObject.Equals(p._gameObject);
  }
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _gameObject.GetHashCode();
    return hash;
  }
} // end StopAllAudioEvents

/// <summary>
/// Sets the state of a state group.
/// </summary>
public class PostAudioGameState {
  private Cyvavio.AudioMetaData.GameState.StateGroupType _gameStateGroup;
  public Cyvavio.AudioMetaData.GameState.StateGroupType gameStateGroup { get { return _gameStateGroup; } set { _gameStateGroup = value; } }
  private Cyvavio.AudioMetaData.GameState.GenericState _gameState;
  public Cyvavio.AudioMetaData.GameState.GenericState gameState { get { return _gameState; } set { _gameState = value; } }
  public PostAudioGameState() {
  }
  public PostAudioGameState(Cyvavio.AudioMetaData.GameState.StateGroupType gameStateGroup, Cyvavio.AudioMetaData.GameState.GenericState gameState) {
    this.gameStateGroup = gameStateGroup;
    this.gameState = gameState;
  }
  public PostAudioGameState(Stream stream) {
    Unpack(stream);
  }
  public PostAudioGameState(BinaryReader reader) {
    Unpack(reader);
  }
  public void Unpack(Stream stream) {
    Unpack(new BinaryReader(stream));
  }
  /// <summary>
  /// Reads the group first, then the state, 8 bytes in all. Pack writes them in the same order.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    _gameStateGroup = (Cyvavio.AudioMetaData.GameState.StateGroupType)reader.ReadUInt32();
    _gameState = (Cyvavio.AudioMetaData.GameState.GenericState)reader.ReadUInt32();
  }
  public void Pack(Stream stream) {
    Pack(new BinaryWriter(stream));
  }
  public void Pack(BinaryWriter writer) {
    writer.Write((uint)_gameStateGroup);
    writer.Write((uint)_gameState);
  }
  public int Size {
    get {
      int size = 0;
      size += 4; // gameStateGroup
      size += 4; // gameState
      return size;
    }
  }
  /// <summary>
  /// Both fields must match, so the same state under a different group counts as unequal.
  /// </summary>
  public override bool Equals(object obj) {
    PostAudioGameState p = obj as PostAudioGameState;
    if (ReferenceEquals(p, null)) {
      return false;
    }
    return _gameStateGroup.Equals(p._gameStateGroup)
      && _gameState.Equals(p._gameState);
  }
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _gameStateGroup.GetHashCode();
    hash = hash * 23 + _gameState.GetHashCode();
    return hash;
  }
} // end PostAudioGameState

/// <summary>
/// Sets a switch group's state on a game object.
/// </summary>
public class PostAudioSwitchState {
  private Cyvavio.AudioMetaData.SwitchState.SwitchGroupType _switchStateGroup;
  public Cyvavio.AudioMetaData.SwitchState.SwitchGroupType switchStateGroup { get { return _switchStateGroup; } set { _switchStateGroup = value; } }
  private Cyvavio.AudioMetaData.SwitchState.GenericSwitch _switchState;
  public Cyvavio.AudioMetaData.SwitchState.GenericSwitch switchState { get { return _switchState; } set { _switchState = value; } }
  private Cyvavio.AudioMetaData.GameObjectType _gameObject;
  public Cyvavio.AudioMetaData.GameObjectType gameObject { get { return _gameObject; } set { _gameObject = value; } }
  public PostAudioSwitchState() {
  }
  public PostAudioSwitchState(Cyvavio.AudioMetaData.SwitchState.SwitchGroupType switchStateGroup, Cyvavio.AudioMetaData.SwitchState.GenericSwitch switchState, Cyvavio.AudioMetaData.GameObjectType gameObject) {
    this.switchStateGroup = switchStateGroup;
    this.switchState = switchState;
    this.gameObject = gameObject;
  }
  public PostAudioSwitchState(Stream stream) {
    Unpack(stream);
  }
  public PostAudioSwitchState(BinaryReader reader) {
    Unpack(reader);
  }
  public void Unpack(Stream stream) {
    Unpack(new BinaryReader(stream));
  }
  /// <summary>
  /// 12 bytes: switch group, switch and game object, each a uint. This order differs from
  /// PostAudioEvent, where the game object comes right after the event.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    _switchStateGroup = (Cyvavio.AudioMetaData.SwitchState.SwitchGroupType)reader.ReadUInt32();
    _switchState = (Cyvavio.AudioMetaData.SwitchState.GenericSwitch)reader.ReadUInt32();
    _gameObject = (Cyvavio.AudioMetaData.GameObjectType)reader.ReadUInt32();
  }
  public void Pack(Stream stream) {
    Pack(new BinaryWriter(stream));
  }
  public void Pack(BinaryWriter writer) {
    writer.Write((uint)_switchStateGroup);
    writer.Write((uint)_switchState);
    writer.Write((uint)_gameObject);
  }
  public int Size {
    get {
      int size = 0;
      size += 4; // switchStateGroup
      size += 4; // switchState
      size += 4; // gameObject
      return size;
    }
  }
  public override bool Equals(object obj) {
    PostAudioSwitchState p = obj as PostAudioSwitchState;
    if (ReferenceEquals(p, null)) {
      return false;
    }
    // All three fields must match, so the same switch on a different game object is unequal.
    return _switchStateGroup.Equals(p._switchStateGroup)
      && _switchState.Equals(p._switchState)
      && _gameObject.Equals(p._gameObject);
  }
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _switchStateGroup.GetHashCode();
    hash = hash * 23 + _switchState.GetHashCode();
    hash = hash * 23 + _gameObject.GetHashCode();
    return hash;
  }
} // end PostAudioSwitchState

/// <summary>
/// Sets a game parameter on a game object, ramping over timeInMilliSeconds along curve.
/// </summary>
public class PostAudioParameter {
  private Cyvavio.AudioMetaData.GameParameter.ParameterType _parameter;
  public Cyvavio.AudioMetaData.GameParameter.ParameterType parameter { get { return _parameter; } set { _parameter = value; } }
  private float _parameterValue;
  public float parameterValue { get { return _parameterValue; } set { _parameterValue = value; } }
  private Cyvavio.AudioMetaData.GameObjectType _gameObject;
  public Cyvavio.AudioMetaData.GameObjectType gameObject { get { return _gameObject; } set { _gameObject = value; } }
  private int _timeInMilliSeconds;
  public int timeInMilliSeconds { get { return _timeInMilliSeconds; } set { _timeInMilliSeconds = value; } }
  private CurveType _curve;
  public CurveType curve { get { return _curve; } set { _curve = value; } }
  public PostAudioParameter() {
  }
  public PostAudioParameter(Cyvavio.AudioMetaData.GameParameter.ParameterType parameter, float parameterValue, Cyvavio.AudioMetaData.GameObjectType gameObject, int timeInMilliSeconds, CurveType curve) {
    this.parameter = parameter;
    this.parameterValue = parameterValue;
    this.gameObject = gameObject;
    this.timeInMilliSeconds = timeInMilliSeconds;
    this.curve = curve;
  }
  public PostAudioParameter(Stream stream) {
    Unpack(stream);
  }
  public PostAudioParameter(BinaryReader reader) {
    Unpack(reader);
  }
  public void Unpack(Stream stream) {
    Unpack(new BinaryReader(stream));
  }
  /// <summary>
  /// 17 bytes: parameter id, the value as a 4-byte IEEE 754 float, game object, ramp time as a
  /// signed 32-bit int, then the curve as one byte.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    _parameter = (Cyvavio.AudioMetaData.GameParameter.ParameterType)reader.ReadUInt32();
    _parameterValue = reader.ReadSingle();
    _gameObject = (Cyvavio.AudioMetaData.GameObjectType)reader.ReadUInt32();
    // Read as a signed int, so any int value round-trips, negative ones included.
    _timeInMilliSeconds = reader.ReadInt32();
    _curve = (CurveType)reader.ReadByte();
  }
  public void Pack(Stream stream) {
    Pack(new BinaryWriter(stream));
  }
  public void Pack(BinaryWriter writer) {
    writer.Write((uint)_parameter);
    writer.Write(_parameterValue);
    writer.Write((uint)_gameObject);
    writer.Write(_timeInMilliSeconds);
    // The curve is narrowed to one byte, so only CurveType values 0 to 255 survive the round trip.
    writer.Write((byte)_curve);
  }
  public int Size {
    get {
      int size = 0;
      size += 4; // parameter
      size += 4; // parameterValue
      size += 4; // gameObject
      size += 4; // timeInMilliSeconds
      size += 1; // curve
      return size;
    }
  }
  public override bool Equals(object obj) {
    PostAudioParameter p = obj as PostAudioParameter;
    if (ReferenceEquals(p, null)) {
      return false;
    }
    // float.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0. Two messages carrying NaN
    // values therefore still compare equal.
    return _parameter.Equals(p._parameter)
      && _parameterValue.Equals(p._parameterValue)
      && _gameObject.Equals(p._gameObject)
      && _timeInMilliSeconds.Equals(p._timeInMilliSeconds)
      && _curve.Equals(p._curve);
  }
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _parameter.GetHashCode();
    hash = hash * 23 + _parameterValue.GetHashCode();
    hash = hash * 23 + _gameObject.GetHashCode();
    hash = hash * 23 + _timeInMilliSeconds.GetHashCode();
    hash = hash * 23 + _curve.GetHashCode();
    return hash;
  }
} // end PostAudioParameter

/// <summary>
/// Sets the music state; interrupt cuts the current one, which otherwise plays at least minDurationInMilliSeconds.
/// </summary>
public class PostAudioMusicState {
  private Cyvavio.AudioMetaData.GameState.GenericState _gameState;
  public Cyvavio.AudioMetaData.GameState.GenericState gameState { get { return _gameState; } set { _gameState = value; } }
  private bool _interrupt;
  public bool interrupt { get { return _interrupt; } set { _interrupt = value; } }
  private uint _minDurationInMilliSeconds;
  public uint minDurationInMilliSeconds { get { return _minDurationInMilliSeconds; } set { _minDurationInMilliSeconds = value; } }
  public PostAudioMusicState() {
  }
  public PostAudioMusicState(Cyvavio.AudioMetaData.GameState.GenericState gameState, bool interrupt, uint minDurationInMilliSeconds) {
    this.gameState = gameState;
    this.interrupt = interrupt;
    this.minDurationInMilliSeconds = minDurationInMilliSeconds;
  }
  public PostAudioMusicState(Stream stream) {
    Unpack(stream);
  }
  public PostAudioMusicState(BinaryReader reader) {
    Unpack(reader);
  }
  public void Unpack(Stream stream) {
    Unpack(new BinaryReader(stream));
  }
  /// <summary>
  /// 9 bytes: the state as a uint, interrupt as one byte, then the minimum duration as a uint.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    _gameState = (Cyvavio.AudioMetaData.GameState.GenericState)reader.ReadUInt32();
    // ReadBoolean consumes one byte and treats any non-zero value as true. BinaryWriter writes
    // true as 1 and false as 0.
    _interrupt = reader.ReadBoolean();
    _minDurationInMilliSeconds = reader.ReadUInt32();
  }
  public void Pack(Stream stream) {
    Pack(new BinaryWriter(stream));
  }
  public void Pack(BinaryWriter writer) {
    writer.Write((uint)_gameState);
    writer.Write(_interrupt);
    writer.Write(_minDurationInMilliSeconds);
  }
  public int Size {
    get {
      int size = 0;
      size += 4; // gameState
      size += 1; // interrupt
      size += 4; // minDurationInMilliSeconds
      return size;
    }
  }
  public override bool Equals(object obj) {
    PostAudioMusicState p = obj as PostAudioMusicState;
    if (ReferenceEquals(p, null)) {
      return false;
    }
    return _gameState.Equals(p._gameState)
      && _interrupt.Equals(p._interrupt)
      && _minDurationInMilliSeconds.Equals(p._minDurationInMilliSeconds);
  }
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _gameState.GetHashCode();
    hash = hash * 23 + _interrupt.GetHashCode();
    hash = hash * 23 + _minDurationInMilliSeconds.GetHashCode();
    return hash;
  }
} // end PostAudioMusicState

/// <summary>
/// The engine's answer to a PostAudioEvent that asked for a callback.
/// </summary>
public class AudioCallback {
  private ushort _callbackId;
  public ushort callbackId { get { return _callbackId; } set { _callbackId = value; } }
  /// <summary>
  /// Starts as an empty AudioCallbackInfo, so Pack and Size work on a default-built message without
  /// a null check.
  /// </summary>
  private AudioCallbackInfo _callbackInfo = new AudioCallbackInfo();
  public AudioCallbackInfo callbackInfo { get { return _callbackInfo; } set { _callbackInfo = value; } }
  public AudioCallback() {
  }
  /// <summary>
  /// Stores callbackInfo as given. It must be non-null before Pack or Size, which call into it,
  /// while Equals and GetHashCode accept null.
  /// </summary>
  public AudioCallback(ushort callbackId, AudioCallbackInfo callbackInfo) {
    this.callbackId = callbackId;
    this.callbackInfo = callbackInfo;
  }
  public AudioCallback(Stream stream) {
    Unpack(stream);
  }
  public AudioCallback(BinaryReader reader) {
    Unpack(reader);
  }
  public void Unpack(Stream stream) {
    Unpack(new BinaryReader(stream));
  }
  public void Unpack(BinaryReader reader) {
    _callbackId = reader.ReadUInt16();
    // Replaces the info with a new instance read from the same reader. That instance consumes
    // however many bytes AudioCallbackInfo reads after the 2-byte id.
    _callbackInfo = new AudioCallbackInfo(reader);
  }
  public void Pack(Stream stream) {
    Pack(new BinaryWriter(stream));
  }
  public void Pack(BinaryWriter writer) {
    writer.Write(_callbackId);
    _callbackInfo.Pack(writer);
  }
  /// <summary>
  /// Not fixed: 2 bytes for the id plus whatever callbackInfo reports, so read it only once
  /// callbackInfo is final.
  /// </summary>
  public int Size {
    get {
      int size = 0;
      size += 2; // callbackId
      size += _callbackInfo.Size; // callbackInfo
      return size;
    }
  }
  public override bool Equals(object obj) {
    AudioCallback p = obj as AudioCallback;
    if (ReferenceEquals(p, null)) {
      return false;
    }
    // Null-aware: two null infos count as equal, and a null info against a non-null one does not.
    return _callbackId.Equals(p._callbackId)
      && (_callbackInfo == null ? p._callbackInfo == null : _callbackInfo.Equals(p._callbackInfo));
  }
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _callbackId.GetHashCode();
    // A null info contributes 0, which keeps hashing consistent with the null handling in Equals.
    hash = hash * 23 + (_callbackInfo == null ? 0 : _callbackInfo.GetHashCode());
    return hash;
  }
} // end AudioCallback

} // namespace Cyvavio.AudioEngine.Multiplexer
