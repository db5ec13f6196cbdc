/*
 * Defines four small message payloads (a pair of durations with a node id and a streaming flag, a
 * positioned label, an event value, and an error code) plus AudioCallbackInfo, a tagged union that
 * holds at most one of them. Each payload type follows the same pattern. Setters hold the values,
 * and Initialize reassigns every field and returns the instance. Unpack and Pack read and write
 * the fields in declaration order through BinaryReader and BinaryWriter, Size predicts the byte
 * count Pack produces, and Equals compares field by field. The union writes a one-byte tag before
 * the chosen payload. On Unpack it uses that tag to pick which payload constructor reads the rest
 * from the same reader.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Cyvavio.AudioEngine.Multiplexer {
/// <summary>
/// Serializes to a fixed 13 bytes: two 4-byte floats, a 4-byte unsigned id and a 1-byte flag.
/// </summary>
public class AudioCallbackDuration {
  // Default constructor.
  public AudioCallbackDuration() {
    
  }
  // Constructor initializes with arguments.
  public AudioCallbackDuration(float duration, float estimatedDuration, uint audioNodeId, bool isStreaming) {
    this.duration = duration;
    this.estimatedDuration = estimatedDuration;
    this.audioNodeId = audioNodeId;
    this.isStreaming = isStreaming;
  }
  // Deserialization constructor. (Reads data from byte stream.)
    public AudioCallbackDuration( Stream stream ) {
      // Reads from the stream's current position using a new reader that is not disposed, so the
      // stream is left open.
      Unpack( stream );
    }
  
    public AudioCallbackDuration( BinaryReader reader ) {
      Unpack( reader );
    }
  private float _duration;
  public float duration { 
    get { 
      return _duration; 
    } 
    set {
      _duration = value; 
    } 
  }
  private float _estimatedDuration;
  public float estimatedDuration { 
    get { 
      return _estimatedDuration; 
    } 
    set {
      _estimatedDuration = value; 
    } 
  }
  private uint _audioNodeId;
  public uint audioNodeId { 
    get { 
      return _audioNodeId; 
    } 
    set {
      _audioNodeId = value; 
    } 
  }
  private bool _isStreaming;
  public bool isStreaming { 
    get { 
      return _isStreaming; 
    } 
    set {
      _isStreaming = value; 
    } 
  }
  // Initializes an existing AudioCallbackDuration instance.
  public AudioCallbackDuration Initialize(float duration, float estimatedDuration, uint audioNodeId, bool isStreaming) {
    this.duration = duration;
    this.estimatedDuration = estimatedDuration;
    this.audioNodeId = audioNodeId;
    this.isStreaming = isStreaming;
    return this;
  }
  // Deserializes a AudioCallbackDuration instance from a byte stream.
  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack( reader );
  }
  public void Unpack(BinaryReader reader) {
      // The read order must match the write order in Pack exactly. BinaryReader decodes the floats
      // and the uint as little-endian values and reads the bool as one byte.
      _duration = reader.ReadSingle();
      _estimatedDuration = reader.ReadSingle();
      _audioNodeId = reader.ReadUInt32();
      _isStreaming = reader.ReadBoolean();
  }
  // Serializes a AudioCallbackDuration instance into a byte stream.
  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack( writer );
  }
  public void Pack(BinaryWriter writer) {
    // BinaryWriter's overloads pick the width from the field type: 4 bytes for each float and for
    // the uint, and 1 byte for the bool.
    writer.Write( _duration );
    writer.Write( _estimatedDuration );
    writer.Write( _audioNodeId );
    writer.Write( _isStreaming );
  } // Pack()
  public int Size {
    get {
      int size = 0;
      // 4 + 4 + 4 + 1 = 13, matching what Pack writes.
      size += 4;  // duration
      size += 4;  // estimatedDuration
      size += 4;  // audioNodeId
      size++;  // isStreaming
      return size;
    }
  }
    /// <summary>
    /// Two nulls or the same list are equal, one null is not, and lists of different counts are
    /// not. Otherwise elements are compared pairwise with the first list's element Equals.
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
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
  /// <summary>
  /// Two nulls compare equal, a null and a non-null do not, and two instances defer to Equals.
  /// </summary>
  public static bool operator == (AudioCallbackDuration a, AudioCallbackDuration b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator != (AudioCallbackDuration a, AudioCallbackDuration b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as AudioCallbackDuration);
  }

  public bool Equals(AudioCallbackDuration p) {
    if (ReferenceEquals(p, null)) {
      return false;
    }
    // float.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, unlike the == operator on
    // floats.
    return _duration.Equals(p._duration) && _estimatedDuration.Equals(p._estimatedDuration) && _audioNodeId.Equals(p._audioNodeId) && _isStreaming.Equals(p._isStreaming) && true;
  }
  public override int GetHashCode() {
    int hash = 17;
    // Starts at 17 and, for each field, multiplies by 23 and adds that field's hash. Every field
    // that Equals compares feeds into it, so equal instances get equal hashes.
    hash = hash * 23 + _duration.GetHashCode();
    hash = hash * 23 + _estimatedDuration.GetHashCode();
    hash = hash * 23 + _audioNodeId.GetHashCode();
    hash = hash * 23 + _isStreaming.GetHashCode();
    return hash;
  }
} // end AudioCallbackDuration

/// <summary>
/// Serialized as two 4-byte unsigned values followed by a label string with a one-byte length
/// prefix, so the size ranges from 9 to 264 bytes.
/// </summary>
public class AudioCallbackMarker {
  // Default constructor.
  public AudioCallbackMarker() {
    
  }
  // Constructor initializes with arguments.
  public AudioCallbackMarker(uint identifier, uint position, string labelTitle) {
    this.identifier = identifier;
    this.position = position;
    this.labelTitle = labelTitle;
  }
  // Deserialization constructor. (Reads data from byte stream.)
    public AudioCallbackMarker( Stream stream ) {
      Unpack( stream );
    }
  
    public AudioCallbackMarker( BinaryReader reader ) {
      Unpack( reader );
    }
  private uint _identifier;
  public uint identifier { 
    get { 
      return _identifier; 
    } 
    set {
      _identifier = value; 
    } 
  }
  private uint _position;
  public uint position { 
    get { 
      return _position; 
    } 
    set {
      _position = value; 
    } 
  }
  private string _labelTitle;
  public string labelTitle { 
    get { 
      return _labelTitle; 
    } 
    set {
      // The UTF-8 byte cap of 255 keeps the label length within the single prefix byte that Pack
      // writes.
      if ( !string.IsNullOrEmpty( value ) && Encoding.UTF8.GetByteCount( value ) > 255 ) {
        throw new System.ArgumentException( "labelTitle string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _labelTitle = value;
    } 
  }
  // Initializes an existing AudioCallbackMarker instance.
  public AudioCallbackMarker Initialize(uint identifier, uint position, string labelTitle) {
    this.identifier = identifier;
    this.position = position;
    this.labelTitle = labelTitle;
    return this;
  }
  // Deserializes a AudioCallbackMarker instance from a byte stream.
  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack( reader );
  }
  public void Unpack(BinaryReader reader) {
      // Both integers must be read before the label so the byte order matches Pack.
      _identifier = reader.ReadUInt32();
      _position = reader.ReadUInt32();
    {
      // A prefix of 0 yields an empty label, so a label that was null when packed is read back as
      // "".
      int count = reader.ReadByte();
      byte[] bytes = reader.ReadBytes( count );
      _labelTitle = Encoding.UTF8.GetString( bytes );
    }
  }
  // Serializes a AudioCallbackMarker instance into a byte stream.
  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack( writer );
  }
  public void Pack(BinaryWriter writer) {
    writer.Write( _identifier );
    writer.Write( _position );
    // A null label is written as a bare zero length, which is the same bytes as an empty label.
    if ( _labelTitle != null ) {
      byte[] bytes = Encoding.UTF8.GetBytes( _labelTitle );
      writer.Write( (byte)bytes.Length );
      writer.Write( bytes );
    }
    else {
      writer.Write( (byte)0 );
    }
  } // Pack()
  public int Size {
    get {
      int size = 0;
      size += 4;  // identifier
      size += 4;  // position
      // For the label "Intro" the size is 4 + 4 + 1 + 5 = 15.
      ++size;  // labelTitle byte count
      if ( labelTitle != null ) {
        size += Encoding.UTF8.GetByteCount( labelTitle );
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
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
  public static bool operator == (AudioCallbackMarker a, AudioCallbackMarker b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator != (AudioCallbackMarker a, AudioCallbackMarker b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as AudioCallbackMarker);
  }

  public bool Equals(AudioCallbackMarker p) {
    if (ReferenceEquals(p, null)) {
      return false;
    }
    // The label is compared ordinally, with null and "" treated as different.
    return _identifier.Equals(p._identifier) && _position.Equals(p._position) && string.Equals(_labelTitle, p._labelTitle) && true;
  }
  public override int GetHashCode() {
    int hash = 17;
    // The label is not mixed into the hash. Markers that Equals accepts already share identifier
    // and position, so equal markers still hash alike.
    hash = hash * 23 + _identifier.GetHashCode();
    hash = hash * 23 + _position.GetHashCode();
    return hash;
  }
} // end AudioCallbackMarker

/// <summary>
/// Carries one event value that is serialized as a 4-byte unsigned integer.
/// </summary>
public class AudioCallbackComplete {
  // Default constructor.
  public AudioCallbackComplete() {
    
  }
  // Constructor initializes with arguments.
  public AudioCallbackComplete(Cyvavio.AudioMetaData.GameEvent.GenericEvent eventType) {
    this.eventType = eventType;
  }
  // Deserialization constructor. (Reads data from byte stream.)
    public AudioCallbackComplete( Stream stream ) {
      Unpack( stream );
    }
  
    public AudioCallbackComplete( BinaryReader reader ) {
      Unpack( reader );
    }
  private Cyvavio.AudioMetaData.GameEvent.GenericEvent _eventType;
  public Cyvavio.AudioMetaData.GameEvent.GenericEvent eventType { 
    get { 
      return _eventType; 
    } 
    set {
      _eventType = value; 
    } 
  }
  // Initializes an existing AudioCallbackComplete instance.
  public AudioCallbackComplete Initialize(Cyvavio.AudioMetaData.GameEvent.GenericEvent eventType) {
    this.eventType = eventType;
    return this;
  }
  // Deserializes a AudioCallbackComplete instance from a byte stream.
  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack( reader );
  }
  public void Unpack(BinaryReader reader) {
      // Any 32-bit value read is cast to the enum without checking that it is a named member.
      _eventType = (Cyvavio.AudioMetaData.GameEvent.GenericEvent)reader.ReadUInt32();
  }
  // Serializes a AudioCallbackComplete instance into a byte stream.
  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack( writer );
  }
  public void Pack(BinaryWriter writer) {
    // The enum is widened or narrowed to uint first, so the layout is always 4 bytes regardless of
    // the enum's own underlying type.
    writer.Write( (uint)_eventType );
  } // Pack()
  public int Size {
    get {
      int size = 0;
      size += 4;  // eventType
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
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
  public static bool operator == (AudioCallbackComplete a, AudioCallbackComplete b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator != (AudioCallbackComplete a, AudioCallbackComplete b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as AudioCallbackComplete);
  }

  public bool Equals(AudioCallbackComplete p) {
    if (ReferenceEquals(p, null)) {
      return false;
    }
    return _eventType.Equals(p._eventType) && true;
  }
  public override int GetHashCode() {
    int hash = 17;
    // 17 * 23 = 391, and the event value's hash is added to that.
    hash = hash * 23 + _eventType.GetHashCode();
    return hash;
  }
} // end AudioCallbackComplete

/// <summary>
/// Carries one error code that is serialized as a single byte.
/// </summary>
public class AudioCallbackError {
  // Default constructor.
  public AudioCallbackError() {
    
  }
  // Constructor initializes with arguments.
  public AudioCallbackError(CallbackErrorType callbackError) {
    this.callbackError = callbackError;
  }
  // Deserialization constructor. (Reads data from byte stream.)
    public AudioCallbackError( Stream stream ) {
      Unpack( stream );
    }
  
    public AudioCallbackError( BinaryReader reader ) {
      Unpack( reader );
    }
  private CallbackErrorType _callbackError;
  public CallbackErrorType callbackError { 
    get { 
      return _callbackError; 
    } 
    set {
      _callbackError = value; 
    } 
  }
  // Initializes an existing AudioCallbackError instance.
  public AudioCallbackError Initialize(CallbackErrorType callbackError) {
    this.callbackError = callbackError;
    return this;
  }
  // Deserializes a AudioCallbackError instance from a byte stream.
  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack( reader );
  }
  public void Unpack(BinaryReader reader) {
      // Reads exactly one byte and casts it to the enum; no check is made that the value is a
      // named member.
      _callbackError = (CallbackErrorType)reader.ReadByte();
  }
  // Serializes a AudioCallbackError instance into a byte stream.
  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack( writer );
  }
  public void Pack(BinaryWriter writer) {
    // The code is cast to a byte before writing, so the wire form is always 1 byte.
    writer.Write( (byte)_callbackError );
  } // Pack()
  public int Size {
    get {
      int size = 0;
      ++size;  // callbackError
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
      for (int i = 0; i < a1.Count; ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }
  public static bool operator == (AudioCallbackError a, AudioCallbackError b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator != (AudioCallbackError a, AudioCallbackError b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as AudioCallbackError);
  }

  public bool Equals(AudioCallbackError p) {
    if (ReferenceEquals(p, null)) {
      return false;
    }
    return _callbackError.Equals(p._callbackError) && true;
  }
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _callbackError.GetHashCode();
    return hash;
  }
} // end AudioCallbackError

/// <summary>
/// A tagged union: _tag says which of the four payload types _state holds, or INVALID when it holds
/// none of them.
/// </summary>
public class AudioCallbackInfo {
  // Default constructor.
  public AudioCallbackInfo() {
    // A new instance starts empty, with an INVALID tag and no state.
    _tag = Tag.INVALID;
  }
  // Deserialization constructors. (Reads data from byte stream.)
    public AudioCallbackInfo( Stream stream ) {
      Unpack( stream );
    }
  
    public AudioCallbackInfo( BinaryReader reader ) {
      Unpack( reader );
    }
  /// <summary>
  /// Tags travel as a single byte; INVALID uses 255 so it stays clear of the four payload values 0
  /// to 3.
  /// </summary>
  public enum Tag : int {
    callbackDuration = 0,
    callbackMarker = 1,
    callbackComplete = 2,
    callbackError = 3,
    INVALID = 255,
  };

  /// <summary>
  /// Only one payload is stored at a time; setting any member replaces whatever was there before.
  /// </summary>
  private object _state = null;
  private AudioCallbackInfo.Tag _tag = AudioCallbackInfo.Tag.INVALID;
  public AudioCallbackInfo.Tag GetTag() { return _tag; }
  public object GetState() { return _state; }

  public AudioCallbackDuration callbackDuration {
    get {
      // Reading a member whose tag is not current throws InvalidOperationException instead of
      // returning null or casting the wrong type.
      if (_tag != Tag.callbackDuration) {
        throw new System.InvalidOperationException( string.Format( "Cannot access union member \"callbackDuration\" when a value of type {0} is stored.", _tag.ToString() ) );
      }
      return (AudioCallbackDuration)_state;
    }
    set {
      // Assigning null clears the union to INVALID but still overwrites _state.
      _tag = value == null ? Tag.INVALID : Tag.callbackDuration;
      _state = value;
    }
  }
  public AudioCallbackMarker callbackMarker {
    get {
      if (_tag != Tag.callbackMarker) {
        throw new System.InvalidOperationException( string.Format( "Cannot access union member \"callbackMarker\" when a value of type {0} is stored.", _tag.ToString() ) );
      }
      return (AudioCallbackMarker)_state;
    }
    set {
      _tag = value == null ? Tag.INVALID : Tag.callbackMarker;
      _state = value;
    }
  }
  public AudioCallbackComplete callbackComplete {
    get {
      if (_tag != Tag.callbackComplete) {
        throw new System.InvalidOperationException( string.Format( "Cannot access union member \"callbackComplete\" when a value of type {0} is stored.", _tag.ToString() ) );
      }
      return (AudioCallbackComplete)_state;
    }
    set {
      _tag = value == null ? Tag.INVALID : Tag.callbackComplete;
      _state = value;
    }
  }
  public AudioCallbackError callbackError {
    get {
      if (_tag != Tag.callbackError) {
        throw new System.InvalidOperationException( string.Format( "Cannot access union member \"callbackError\" when a value of type {0} is stored.", _tag.ToString() ) );
      }
      return (AudioCallbackError)_state;
    }
    set {
      _tag = value == null ? Tag.INVALID : Tag.callbackError;
      _state = value;
    }
  }
  // Initializes an existing AudioCallbackInfo instance.
  public AudioCallbackInfo Initialize<T>(T state) {
    // The tag is chosen from the compile-time type T, not from the object's runtime type.
    // Initialize<object>(someDuration) falls into the else branch and leaves the union INVALID and
    // empty, while Initialize<AudioCallbackDuration>(null) sets the duration tag with a null
    // state.
    _state = state;
    if (typeof( T ) == typeof( AudioCallbackDuration )) {
      _tag = Tag.callbackDuration;
    }
    else
    if (typeof( T ) == typeof( AudioCallbackMarker )) {
      _tag = Tag.callbackMarker;
    }
    else
    if (typeof( T ) == typeof( AudioCallbackComplete )) {
      _tag = Tag.callbackComplete;
    }
    else
    if (typeof( T ) == typeof( AudioCallbackError )) {
      _tag = Tag.callbackError;
    }
    else {
      _state = null;
      _tag = Tag.INVALID;
    }
    return this;
  }
  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack( reader );
  }
    public void Unpack(BinaryReader reader) {
      // The first byte selects the payload type; the payload constructors then read directly after
      // it from the same reader.
      Tag tag = (Tag)reader.ReadByte();
      switch (tag) {
        case Tag.callbackDuration:
          // Passing the shared reader means the payload bytes are consumed in place. Going through
          // the setter also sets the matching tag.
          callbackDuration = new AudioCallbackDuration( reader );
          break;
        case Tag.callbackMarker:
          callbackMarker = new AudioCallbackMarker( reader );
          break;
        case Tag.callbackComplete:
          callbackComplete = new AudioCallbackComplete( reader );
          break;
        case Tag.callbackError:
          callbackError = new AudioCallbackError( reader );
          break;
      }
      // For a tag byte outside the four cases, no payload is read and _state keeps its previous
      // value, while _tag still takes the byte that was read.
      _tag = tag;
    }
  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack( writer );
  }
  public void Pack(BinaryWriter writer) {
    // The tag byte always comes first. For INVALID, this byte is the only output.
    writer.Write( (byte)GetTag() );
    switch (GetTag()) {
      case Tag.callbackDuration:
        // A null payload under a valid tag can arise only through Initialize<T> with a null
        // argument, because the setters switch to INVALID on null.
        if (callbackDuration == null)
        {
          throw new System.InvalidOperationException( "Arrays in messages may not have null entries." );
        }
        callbackDuration.Pack( writer );
        break;
      case Tag.callbackMarker:
        if (callbackMarker == null)
        {
          throw new System.InvalidOperationException( "Arrays in messages may not have null entries." );
        }
        callbackMarker.Pack( writer );
        break;
      case Tag.callbackComplete:
        if (callbackComplete == null)
        {
          throw new System.InvalidOperationException( "Arrays in messages may not have null entries." );
        }
        callbackComplete.Pack( writer );
        break;
      case Tag.callbackError:
        if (callbackError == null)
        {
          throw new System.InvalidOperationException( "Arrays in messages may not have null entries." );
        }
        callbackError.Pack( writer );
        break;
    }
  } // Pack()
  public int Size {
    get {
      // For a duration payload the size is 1 + 13 = 14; an INVALID union is just the 1 tag byte.
      int size = 1;  // Plus one for tag byte
      switch (GetTag()) {
        case Tag.callbackDuration:
          if (callbackDuration == null) {
            throw new System.InvalidOperationException( "Messages may not have null members." );
          }
          size += callbackDuration.Size;
          break;
        case Tag.callbackMarker:
          if (callbackMarker == null) {
            throw new System.InvalidOperationException( "Messages may not have null members." );
          }
          size += callbackMarker.Size;
          break;
        case Tag.callbackComplete:
          if (callbackComplete == null) {
            throw new System.InvalidOperationException( "Messages may not have null members." );
          }
          size += callbackComplete.Size;
          break;
        case Tag.callbackError:
          if (callbackError == null) {
            throw new System.InvalidOperationException( "Messages may not have null members." );
          }
          size += callbackError.Size;
          break;
      }
      return size;
    }
  }
  /// <summary>
  /// Two nulls compare equal, a null and a non-null do not, and two instances defer to Equals.
  /// </summary>
  public static bool operator == (AudioCallbackInfo a, AudioCallbackInfo b) {
    if (ReferenceEquals(a, null)) {
      return ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator != (AudioCallbackInfo a, AudioCallbackInfo b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as AudioCallbackInfo);
  }

  public bool Equals(AudioCallbackInfo p) {
    if (ReferenceEquals(p, null)) {
      return false;
    }
    // object.Equals handles nulls and otherwise calls the stored payload's overridden Equals, so
    // the comparison is by value, not by reference.
    return _tag.Equals(p._tag) && object.Equals(_state, p._state) && true;
  }
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _tag.GetHashCode();
    // An empty state contributes 0; otherwise the payload's own hash is combined with the tag's.
    hash = hash * 23 + (_state == null ? 0 : _state.GetHashCode());
    return hash;
  }
} // end AudioCallbackInfo
} // end namespace Cyvavio.AudioEngine.Multiplexer
