/***********************************************
 *
 *  GENERATED CODE
 *  DO NOT ALTER DIRECTLY
 *
 ***********************************************/

using System.Collections.Generic;
using System.IO;
using System;

namespace BaseStation
{
  /// <summary>
  /// Defines binary messages that are written with Pack and read back with Unpack. One is a tagged
  /// union of audio commands, encoded as a tag byte followed by the chosen member's own encoding.
  /// Four are fixed-size records: an event id, a force, a track piece byte, and a lane-change flag
  /// with a speed. Every type can be built empty, from field values, or by reading from a Stream or
  /// BinaryReader. Pack writes fields in the order Unpack reads them, and Size gives the byte
  /// count. Equality compares field values rather than references, and each hash mixes the same
  /// fields so equal objects hash alike.
  /// </summary>
  public class AudioMessageUnion
  {
    /// <summary>
    /// Tag values are written as a single byte, so the members run 0 through 6 and INVALID sits at
    /// 0xFF, the top of the byte range. The enum order is the wire encoding, so reordering or
    /// inserting members changes what Unpack makes of existing bytes.
    /// </summary>
    public enum Tag
    {
      postAudioEvent = 0,
      stopAllAudioEvents,
      postAudioGameState,
      postAudioSwitchState,
      postAudioParameter,
      postAudioMusicState,
      audioCallback,
      /// <summary>
      /// Marks an empty union. It is the starting tag, the result of setting any member to null,
      /// and the fallback when Initialize gets a type it does not know.
      /// </summary>
      INVALID = 0xFF
    };

    /// <summary>
    /// An empty union has tag INVALID and null state. Packing it writes the single byte 0xFF, and
    /// its Size is 1.
    /// </summary>
    public AudioMessageUnion() {}
    /// <summary>
    /// Reads the tag byte and the matching member straight from the stream, leaving the stream
    /// positioned just past them.
    /// </summary>
    public AudioMessageUnion(Stream stream)
    {
      Unpack(stream);
    }

    /// <summary>
    /// Takes a reader so the union can be read out of a longer message that shares that reader and
    /// its position.
    /// </summary>
    public AudioMessageUnion(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    public Tag GetTag() { return _tag; }
    /// <summary>
    /// Returns the stored member untyped and without any tag check, so callers use GetTag to decide
    /// what to cast it to.
    /// </summary>
    public object GetState() { return _state; }

    /// <summary>
    /// _state and _tag are kept in step: whatever non-null object sits in _state is described by
    /// _tag, which the typed getters check before casting.
    /// </summary>
    private object  _state;
    private Tag     _tag = Tag.INVALID;

    /// <summary>
    /// Each typed property follows the same rule. The getter throws InvalidOperationException
    /// unless the tag matches. For example, reading postAudioEvent while stopAllAudioEvents is
    /// stored throws, and so does reading any member of an empty union. The setter replaces
    /// whatever member was held before.
    /// </summary>
    public Cyvavio.AudioEngine.Multiplexer.PostAudioEvent postAudioEvent
    {
      get
      {
        if (_tag != Tag.postAudioEvent)
        {
          throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioEvent\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.AudioEngine.Multiplexer.PostAudioEvent)_state;
      }

      set
      {
        // Assigning null clears the union rather than storing a null member: the tag drops to
        // INVALID, so a later Pack writes only the 0xFF byte.
        _tag = (null != value) ? Tag.postAudioEvent : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Same check-then-cast getter and null-clearing setter as postAudioEvent. Only the tag
    /// constant and the cast type differ.
    /// </summary>
    public Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents stopAllAudioEvents
    {
      get
      {
        if (_tag != Tag.stopAllAudioEvents)
        {
          throw new System.InvalidOperationException(string.Format("Cannot access union member \"stopAllAudioEvents\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents)_state;
      }

      set
      {
        _tag = (null != value) ? Tag.stopAllAudioEvents : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.AudioEngine.Multiplexer.PostAudioGameState postAudioGameState
    {
      get
      {
        if (_tag != Tag.postAudioGameState)
        {
          throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioGameState\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.AudioEngine.Multiplexer.PostAudioGameState)_state;
      }

      set
      {
        _tag = (null != value) ? Tag.postAudioGameState : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState postAudioSwitchState
    {
      get
      {
        if (_tag != Tag.postAudioSwitchState)
        {
          throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioSwitchState\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState)_state;
      }

      set
      {
        _tag = (null != value) ? Tag.postAudioSwitchState : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.AudioEngine.Multiplexer.PostAudioParameter postAudioParameter
    {
      get
      {
        if (_tag != Tag.postAudioParameter)
        {
          throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioParameter\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.AudioEngine.Multiplexer.PostAudioParameter)_state;
      }

      set
      {
        _tag = (null != value) ? Tag.postAudioParameter : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState postAudioMusicState
    {
      get
      {
        if (_tag != Tag.postAudioMusicState)
        {
          throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioMusicState\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState)_state;
      }

      set
      {
        _tag = (null != value) ? Tag.postAudioMusicState : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Last union member. Its tag value 6 is the highest valid tag below INVALID.
    /// </summary>
    public Cyvavio.AudioEngine.Multiplexer.AudioCallback audioCallback
    {
      get
      {
        if (_tag != Tag.audioCallback)
        {
          throw new System.InvalidOperationException(string.Format("Cannot access union member \"audioCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.AudioEngine.Multiplexer.AudioCallback)_state;
      }

      set
      {
        _tag = (null != value) ? Tag.audioCallback : Tag.INVALID;
        _state = value;
      }
    }

    // Set 'state' using type 'T', returning the bound message type
    public AudioMessageUnion Initialize<T>(T state)
    {
      // The tag is chosen from the compile-time type argument T, not from the runtime type of
      // state. Initialize<object>(new PostAudioEvent(...)) matches no branch and leaves the union
      // empty. Unlike the setters, Initialize<PostAudioEvent>(null) keeps the postAudioEvent tag
      // with null state, and Pack and Size then throw.
      _state = state;

      if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioEvent))
      {
        _tag = Tag.postAudioEvent;
      }
      else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents))
      {
        _tag = Tag.stopAllAudioEvents;
      }
      else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioGameState))
      {
        _tag = Tag.postAudioGameState;
      }
      else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState))
      {
        _tag = Tag.postAudioSwitchState;
      }
      else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioParameter))
      {
        _tag = Tag.postAudioParameter;
      }
      else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState))
      {
        _tag = Tag.postAudioMusicState;
      }
      else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.AudioCallback))
      {
        _tag = Tag.audioCallback;
      }
      else
      {
        // An unrecognised T discards the given value, so the union never holds state its tag
        // cannot describe.
        _state = null;
        _tag = Tag.INVALID;
      }
      // Returning this lets a caller create and fill the union in one expression, such as new
      // AudioMessageUnion().Initialize(x).
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      // The reader is not disposed, and disposing a BinaryReader would close the underlying
      // stream, so the stream stays open for the caller.
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// The tag byte comes first, then the member for that tag, read by the member's own
    /// reader-based constructor.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader)
    {
      // The byte is cast to Tag without a range check. A byte such as 0x10 matches no case below,
      // so no member bytes are consumed.
      Tag unpackedTag = (Tag)reader.ReadByte();
      switch (unpackedTag)
      {
        case Tag.postAudioEvent:
          {
            // The member is built from the same reader, so its fields are read from the bytes
            // directly after the tag. Assigning through the property also sets _tag.
            this.postAudioEvent = new Cyvavio.AudioEngine.Multiplexer.PostAudioEvent(reader);
          }
          break;
        case Tag.stopAllAudioEvents:
          {
            this.stopAllAudioEvents = new Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents(reader);
          }
          break;
        case Tag.postAudioGameState:
          {
            this.postAudioGameState = new Cyvavio.AudioEngine.Multiplexer.PostAudioGameState(reader);
          }
          break;
        case Tag.postAudioSwitchState:
          {
            this.postAudioSwitchState = new Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState(reader);
          }
          break;
        case Tag.postAudioParameter:
          {
            this.postAudioParameter = new Cyvavio.AudioEngine.Multiplexer.PostAudioParameter(reader);
          }
          break;
        case Tag.postAudioMusicState:
          {
            this.postAudioMusicState = new Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState(reader);
          }
          break;
        case Tag.audioCallback:
          {
            this.audioCallback = new Cyvavio.AudioEngine.Multiplexer.AudioCallback(reader);
          }
          break;
      }
      // For known tags this repeats what the property setter already did. For 0xFF or any unlisted
      // byte, it is the only place the tag is recorded.
      _tag = unpackedTag;
    }

    public void Pack(System.IO.Stream stream)
    {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Writes the tag byte, then the member's own encoding, mirroring Unpack(BinaryReader) so the
    /// output can be read back by it.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer)
    {
      writer.Write((System.Byte)this.GetTag());
      switch (this.GetTag())
      {
        case Tag.postAudioEvent:
          {
            // A null member under a real tag can only arise through Initialize<T>(null), because
            // the property setters turn null into INVALID.
            if (this.postAudioEvent == null)
            {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            this.postAudioEvent.Pack(writer);
          }
          break;
        case Tag.stopAllAudioEvents:
          {
            if (this.stopAllAudioEvents == null)
            {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            this.stopAllAudioEvents.Pack(writer);
          }
          break;
        case Tag.postAudioGameState:
          {
            if (this.postAudioGameState == null)
            {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            this.postAudioGameState.Pack(writer);
          }
          break;
        case Tag.postAudioSwitchState:
          {
            if (this.postAudioSwitchState == null)
            {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            this.postAudioSwitchState.Pack(writer);
          }
          break;
        case Tag.postAudioParameter:
          {
            if (this.postAudioParameter == null)
            {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            this.postAudioParameter.Pack(writer);
          }
          break;
        case Tag.postAudioMusicState:
          {
            if (this.postAudioMusicState == null)
            {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            this.postAudioMusicState.Pack(writer);
          }
          break;
        case Tag.audioCallback:
          {
            if (this.audioCallback == null)
            {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            this.audioCallback.Pack(writer);
          }
          break;
      }
    }

    /// <summary>
    /// Counts the bytes Pack writes: one for the tag, plus the member's own Size. An empty union
    /// gives 1.
    /// </summary>
    public int Size
    {
      get
      {
        // Starts at 1 for the tag byte, which is written even when no member follows.
        int size = 1;
        switch (this.GetTag())
        {
          case Tag.postAudioEvent:
            {
              if (this.postAudioEvent == null)
              {
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += this.postAudioEvent.Size;
            }
            break;
          case Tag.stopAllAudioEvents:
            {
              if (this.stopAllAudioEvents == null)
              {
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += this.stopAllAudioEvents.Size;
            }
            break;
          case Tag.postAudioGameState:
            {
              if (this.postAudioGameState == null)
              {
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += this.postAudioGameState.Size;
            }
            break;
          case Tag.postAudioSwitchState:
            {
              if (this.postAudioSwitchState == null)
              {
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += this.postAudioSwitchState.Size;
            }
            break;
          case Tag.postAudioParameter:
            {
              if (this.postAudioParameter == null)
              {
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += this.postAudioParameter.Size;
            }
            break;
          case Tag.postAudioMusicState:
            {
              if (this.postAudioMusicState == null)
              {
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += this.postAudioMusicState.Size;
            }
            break;
          case Tag.audioCallback:
            {
              if (this.audioCallback == null)
              {
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += this.audioCallback.Size;
            }
            break;
        }
        return size;
      }
    }

    /// <summary>
    /// Handles a null left operand here because calling a.Equals on null would throw. Two nulls
    /// compare equal; null against a non-null union does not.
    /// </summary>
    public static bool operator ==(AudioMessageUnion a, AudioMessageUnion b)
    {
      if (object.ReferenceEquals(a, null))
      {
        return object.ReferenceEquals(b, null);
      }

      // b has static type AudioMessageUnion here, so this binds to the typed Equals overload,
      // which returns false when b is null.
      return (a.Equals(b));
    }

    public static bool operator !=(AudioMessageUnion a, AudioMessageUnion b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      // If parameter is null return false.
      if (object.ReferenceEquals(obj, null))
      {
        return false;
      }

      // If parameter cannot be cast to this type return false.
      AudioMessageUnion p = obj as AudioMessageUnion;
      // The cast to object forces a reference comparison, so this check does not call the
      // overloaded == operator and recurse.
      if ((object)p == null)
      {
        return false;
      }

      return Equals(p);
    }

    public bool Equals(AudioMessageUnion p)
    {
      if (object.ReferenceEquals(p, null))
      {
        return false;
      }

      // object.Equals treats two null states as equal and otherwise defers to the member type's
      // own Equals. Two empty unions are therefore equal, while the same member under different
      // tags is not.
      return (_tag == p._tag) && object.Equals(_state, p._state);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Seed 17 and multiplier 23 combine the fields in order. Wrapping on overflow is allowed
        // by unchecked. Because both fields can change after construction, a union used as a
        // dictionary key must not be modified while stored.
        int hash = 17;
        hash = hash * 23 + _tag.GetHashCode();
        hash = hash * 23 + (_state == null ? 0 : _state.GetHashCode());
        return hash;
      }
    }
  }

  /// <summary>
  /// A message carrying only a 64-bit event id, always 8 bytes when packed.
  /// </summary>
  public class OnDirectedTaskActivated
  {
    public OnDirectedTaskActivated() {}
    public OnDirectedTaskActivated(UInt64 eventId)
    {
      // Sets the field through the property, which here is a plain store.
      this.eventId = eventId;
    }
    public OnDirectedTaskActivated(Stream stream)
    {
      Unpack(stream);
    }

    public OnDirectedTaskActivated(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    private UInt64 _eventId;

    public UInt64 eventId
    {
      get { return _eventId; }
      set { _eventId = value; }
    }

    public OnDirectedTaskActivated Initialize(UInt64 eventId)
    {
      this.eventId = eventId;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader)
    {
      // BinaryReader reads the UInt64 as 8 little-endian bytes, matching what Pack writes.
      _eventId = reader.ReadUInt64();
    }

    public void Pack(System.IO.Stream stream)
    {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer)
    {
      writer.Write(_eventId);
    }

    public int Size
    {
      // Fixed at 8 because the only field is a UInt64. It must change if fields are added to Pack
      // and Unpack.
      get { return 8; }
    }

    /// <summary>
    /// Compares two lists element by element. The same reference, including two nulls, gives true;
    /// exactly one null gives false. A length mismatch such as [1,2] against [1] gives false before
    /// any element is checked.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (object.ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i = 0; i < a1.Count; ++i)
      {
        // Calls Equals on the left element, so a null entry in a1 of a reference type throws
        // NullReferenceException rather than returning false.
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }
    public static bool operator ==(OnDirectedTaskActivated a, OnDirectedTaskActivated b)
    {
      if (object.ReferenceEquals(a, null))
      {
        return object.ReferenceEquals(b, null);
      }

      return (a.Equals(b));
    }

    public static bool operator !=(OnDirectedTaskActivated a, OnDirectedTaskActivated b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      // If parameter is null return false.
      if (object.ReferenceEquals(obj, null))
      {
        return false;
      }

      // If parameter cannot be cast to this type return false.
      OnDirectedTaskActivated p = obj as OnDirectedTaskActivated;
      // Compares by reference so that the overloaded == operator is not invoked.
      if ((object)p == null)
      {
        return false;
      }

      return Equals(p);
    }

    public bool Equals(OnDirectedTaskActivated p)
    {
      if (object.ReferenceEquals(p, null))
      {
        return false;
      }

      // Equality depends only on the event id, so two separate instances carrying id 5 are equal.
      return (_eventId == p._eventId);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        // Worked example: for eventId 5, UInt64.GetHashCode gives 5, so the hash is 17 * 23 + 5 =
        // 396.
        hash = hash * 23 + _eventId.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Same 8-byte layout and rules as OnDirectedTaskActivated. Because Equals(object) uses an as
  /// cast to this exact type, an activated and a deactivated message with the same id are never
  /// equal.
  /// </summary>
  public class OnDirectedTaskDeactivated
  {
    public OnDirectedTaskDeactivated() {}
    public OnDirectedTaskDeactivated(UInt64 eventId)
    {
      this.eventId = eventId;
    }
    public OnDirectedTaskDeactivated(Stream stream)
    {
      Unpack(stream);
    }

    public OnDirectedTaskDeactivated(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    private UInt64 _eventId;

    public UInt64 eventId
    {
      get { return _eventId; }
      set { _eventId = value; }
    }

    public OnDirectedTaskDeactivated Initialize(UInt64 eventId)
    {
      this.eventId = eventId;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader)
    {
      // Reads 8 little-endian bytes, the same layout Pack writes.
      _eventId = reader.ReadUInt64();
    }

    public void Pack(System.IO.Stream stream)
    {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer)
    {
      writer.Write(_eventId);
    }

    public int Size
    {
      // Fixed at 8 bytes for the single UInt64 field.
      get { return 8; }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (object.ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i = 0; i < a1.Count; ++i)
      {
        // A null element in a1 of a reference type throws here instead of comparing.
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }
    public static bool operator ==(OnDirectedTaskDeactivated a, OnDirectedTaskDeactivated b)
    {
      if (object.ReferenceEquals(a, null))
      {
        return object.ReferenceEquals(b, null);
      }

      return (a.Equals(b));
    }

    public static bool operator !=(OnDirectedTaskDeactivated a, OnDirectedTaskDeactivated b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      // If parameter is null return false.
      if (object.ReferenceEquals(obj, null))
      {
        return false;
      }

      // If parameter cannot be cast to this type return false.
      OnDirectedTaskDeactivated p = obj as OnDirectedTaskDeactivated;
      if ((object)p == null)
      {
        return false;
      }

      return Equals(p);
    }

    public bool Equals(OnDirectedTaskDeactivated p)
    {
      if (object.ReferenceEquals(p, null))
      {
        return false;
      }

      // Only the event id takes part in equality.
      return (_eventId == p._eventId);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + _eventId.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// A message carrying one 32-bit float, packed as exactly 4 bytes.
  /// </summary>
  public class VehicleSpeedItemEffect
  {
    public VehicleSpeedItemEffect() {}
    public VehicleSpeedItemEffect(Single force)
    {
      this.force = force;
    }
    public VehicleSpeedItemEffect(Stream stream)
    {
      Unpack(stream);
    }

    public VehicleSpeedItemEffect(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    private Single _force;

    public Single force
    {
      get { return _force; }
      set { _force = value; }
    }

    public VehicleSpeedItemEffect Initialize(Single force)
    {
      this.force = force;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader)
    {
      // Reads a 4-byte little-endian IEEE 754 single, the layout Pack writes.
      _force = reader.ReadSingle();
    }

    public void Pack(System.IO.Stream stream)
    {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer)
    {
      writer.Write(_force);
    }

    public int Size
    {
      // Fixed at 4 bytes for the single float.
      get { return 4; }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (object.ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i = 0; i < a1.Count; ++i)
      {
        // Element comparison uses Equals on the left item, so a null entry in a1 throws.
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }
    public static bool operator ==(VehicleSpeedItemEffect a, VehicleSpeedItemEffect b)
    {
      if (object.ReferenceEquals(a, null))
      {
        return object.ReferenceEquals(b, null);
      }

      return (a.Equals(b));
    }

    public static bool operator !=(VehicleSpeedItemEffect a, VehicleSpeedItemEffect b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      // If parameter is null return false.
      if (object.ReferenceEquals(obj, null))
      {
        return false;
      }

      // If parameter cannot be cast to this type return false.
      VehicleSpeedItemEffect p = obj as VehicleSpeedItemEffect;
      if ((object)p == null)
      {
        return false;
      }

      return Equals(p);
    }

    public bool Equals(VehicleSpeedItemEffect p)
    {
      if (object.ReferenceEquals(p, null))
      {
        return false;
      }

      // Single.Equals is used instead of ==, so two NaN forces compare equal, which keeps equality
      // consistent with GetHashCode.
      return (_force.Equals(p._force));
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        // The float's own hash code is mixed into the same 17/23 scheme as the other messages.
        hash = hash * 23 + _force.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// A message carrying one TrackPieceType value, packed as a single byte.
  /// </summary>
  public class VehicleSignificantTrackPiece
  {
    public VehicleSignificantTrackPiece() {}
    public VehicleSignificantTrackPiece(TrackPieceType trackPiece)
    {
      this.trackPiece = trackPiece;
    }
    public VehicleSignificantTrackPiece(Stream stream)
    {
      Unpack(stream);
    }

    public VehicleSignificantTrackPiece(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    private TrackPieceType _trackPiece;

    public TrackPieceType trackPiece
    {
      get { return _trackPiece; }
      set { _trackPiece = value; }
    }

    public VehicleSignificantTrackPiece Initialize(TrackPieceType trackPiece)
    {
      this.trackPiece = trackPiece;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader)
    {
      // The byte is cast back to TrackPieceType without checking that it names a defined member,
      // so any value from 0 to 255 is accepted.
      _trackPiece = (TrackPieceType)reader.ReadByte();
    }

    public void Pack(System.IO.Stream stream)
    {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer)
    {
      // The enum is narrowed to one byte on the wire, matching the single ReadByte in Unpack and
      // the Size of 1.
      writer.Write((System.Byte)_trackPiece);
    }

    public int Size
    {
      // One byte for the track piece.
      get { return 1; }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (object.ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i = 0; i < a1.Count; ++i)
      {
        // A null element in a1 of a reference type throws here rather than giving false.
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }
    public static bool operator ==(VehicleSignificantTrackPiece a, VehicleSignificantTrackPiece b)
    {
      if (object.ReferenceEquals(a, null))
      {
        return object.ReferenceEquals(b, null);
      }

      return (a.Equals(b));
    }

    public static bool operator !=(VehicleSignificantTrackPiece a, VehicleSignificantTrackPiece b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      // If parameter is null return false.
      if (object.ReferenceEquals(obj, null))
      {
        return false;
      }

      // If parameter cannot be cast to this type return false.
      VehicleSignificantTrackPiece p = obj as VehicleSignificantTrackPiece;
      if ((object)p == null)
      {
        return false;
      }

      return Equals(p);
    }

    public bool Equals(VehicleSignificantTrackPiece p)
    {
      if (object.ReferenceEquals(p, null))
      {
        return false;
      }

      // Equality uses only the enum value, so undefined values read from the wire still compare by
      // number.
      return (_trackPiece.Equals(p._trackPiece));
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + _trackPiece.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// A message with a direction flag and a float speed, packed as 5 bytes.
  /// </summary>
  public class PerformVehicleLaneChange
  {
    public PerformVehicleLaneChange() {}
    public PerformVehicleLaneChange(Boolean isLeft, Single horizontalSpeed)
    {
      this.isLeft = isLeft;
      this.horizontalSpeed = horizontalSpeed;
    }
    public PerformVehicleLaneChange(Stream stream)
    {
      Unpack(stream);
    }

    public PerformVehicleLaneChange(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    private Boolean _isLeft;
    private Single _horizontalSpeed;

    public Boolean isLeft
    {
      get { return _isLeft; }
      set { _isLeft = value; }
    }

    public Single horizontalSpeed
    {
      get { return _horizontalSpeed; }
      set { _horizontalSpeed = value; }
    }

    public PerformVehicleLaneChange Initialize(Boolean isLeft, Single horizontalSpeed)
    {
      this.isLeft = isLeft;
      this.horizontalSpeed = horizontalSpeed;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader)
    {
      // Field order is part of the wire format: one boolean byte, then a 4-byte float, exactly the
      // order Pack writes. ReadBoolean treats any nonzero byte as true.
      _isLeft = reader.ReadBoolean();
      _horizontalSpeed = reader.ReadSingle();
    }

    public void Pack(System.IO.Stream stream)
    {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer)
    {
      // BinaryWriter writes the boolean as a single byte, 1 or 0, ahead of the 4 float bytes.
      writer.Write(_isLeft);
      writer.Write(_horizontalSpeed);
    }

    public int Size
    {
      // 1 byte for isLeft plus 4 bytes for horizontalSpeed gives 5. This must change with any
      // change to Pack.
      get { return 5; }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
    {
      if (object.ReferenceEquals(a1, a2))
      {
        return true;
      }

      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
      {
        return false;
      }

      if (a1.Count != a2.Count)
      {
        return false;
      }

      for (int i = 0; i < a1.Count; ++i)
      {
        // A null entry in a1 throws NullReferenceException instead of returning false.
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }

      return true;
    }
    public static bool operator ==(PerformVehicleLaneChange a, PerformVehicleLaneChange b)
    {
      if (object.ReferenceEquals(a, null))
      {
        return object.ReferenceEquals(b, null);
      }

      return (a.Equals(b));
    }

    public static bool operator !=(PerformVehicleLaneChange a, PerformVehicleLaneChange b)
    {
      return !(a == b);
    }

    public override bool Equals(System.Object obj)
    {
      // If parameter is null return false.
      if (object.ReferenceEquals(obj, null))
      {
        return false;
      }

      // If parameter cannot be cast to this type return false.
      PerformVehicleLaneChange p = obj as PerformVehicleLaneChange;
      if ((object)p == null)
      {
        return false;
      }

      return Equals(p);
    }

    public bool Equals(PerformVehicleLaneChange p)
    {
      if (object.ReferenceEquals(p, null))
      {
        return false;
      }

      // Both fields must match. The speed uses Single.Equals, so two NaN speeds count as equal.
      return (_isLeft == p._isLeft) && (_horizontalSpeed.Equals(p._horizontalSpeed));
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        // Direction is mixed in before speed. Swapping the order would give different hash values,
        // though it would stay consistent with Equals.
        hash = hash * 23 + _isLeft.GetHashCode();
        hash = hash * 23 + _horizontalSpeed.GetHashCode();
        return hash;
      }
    }
  }
}
