/**
 * Automatically generated file. DO NOT MODIFY.
 */

using System.Collections.Generic;
using System;
using System.IO;

namespace Cyvavio {
namespace AudioEngine {

namespace Multiplexer{public class MessageAudioClient {
    /// <summary>
    /// Each Tag value is the byte on the wire. Pack writes the current tag as one byte before the
    /// payload, and Unpack switches on that byte, so renumbering a member changes the encoding.
    /// Every value must fit in a byte.
    /// </summary>
    public enum Tag
    {
      PostAudioEvent = 0,
      StopAllAudioEvents = 1,
      PostAudioGameState = 2,
      PostAudioSwitchState = 3,
      PostAudioParameter = 4,
      PostAudioMusicState = 5,
      AudioCallback = 6,
      INVALID = 255
    }

    /// <summary>
    /// Holds the payload of whichever member _tag names. The setters, Initialize and Unpack keep
    /// the two fields in step, and every typed getter casts _state only after checking _tag.
    /// </summary>
    private object _state;
    /// <summary>
    /// Starts as INVALID, so a default-constructed instance packs as the single byte 255 and its
    /// Size is 1.
    /// </summary>
    private Tag _tag = Tag.INVALID;

    public MessageAudioClient() { }
    /// <summary>
    /// Reads the tag and payload at once; Unpack shows how the tag byte picks the payload type.
    /// </summary>
    public MessageAudioClient(Stream stream) { Unpack(stream); }
    public MessageAudioClient(BinaryReader reader) { Unpack(reader); }

    public Tag GetTag() {
      return _tag;
    }

    public object GetState() {
      return _state;
    }

    /// <summary>
    /// Typed accessor for one union case. The getter throws unless the stored tag is
    /// PostAudioEvent. The setter switches the union to this case, or to INVALID with a null state
    /// when given null, so assigning replaces whichever member was stored before.
    /// </summary>
    public Cyvavio.AudioEngine.Multiplexer.PostAudioEvent PostAudioEvent {
      get {
        // Without this check, reading a member while the union is INVALID would cast a null state
        // and return null instead of throwing.
        if (_tag != Tag.PostAudioEvent) {
          throw new InvalidOperationException(
              "Cannot access union member \"PostAudioEvent\" when a value of type " +
              _tag.ToString() + " is stored.");
        }
        return (Cyvavio.AudioEngine.Multiplexer.PostAudioEvent)_state;
      }
      set {
        _tag = (value != null ? Tag.PostAudioEvent : Tag.INVALID);
        _state = value;
      }
    }

    public Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents StopAllAudioEvents {
      get {
        if (_tag != Tag.StopAllAudioEvents) {
          throw new InvalidOperationException(
              "Cannot access union member \"StopAllAudioEvents\" when a value of type " +
              _tag.ToString() + " is stored.");
        }
        return (Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents)_state;
      }
      set {
        _tag = (value != null ? Tag.StopAllAudioEvents : Tag.INVALID);
        _state = value;
      }
    }

    public Cyvavio.AudioEngine.Multiplexer.PostAudioGameState PostAudioGameState {
      get {
        if (_tag != Tag.PostAudioGameState) {
          throw new InvalidOperationException(
              "Cannot access union member \"PostAudioGameState\" when a value of type " +
              _tag.ToString() + " is stored.");
        }
        return (Cyvavio.AudioEngine.Multiplexer.PostAudioGameState)_state;
      }
      set {
        _tag = (value != null ? Tag.PostAudioGameState : Tag.INVALID);
        _state = value;
      }
    }

    public Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState PostAudioSwitchState {
      get {
        if (_tag != Tag.PostAudioSwitchState) {
          throw new InvalidOperationException(
              "Cannot access union member \"PostAudioSwitchState\" when a value of type " +
              _tag.ToString() + " is stored.");
        }
        return (Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState)_state;
      }
      set {
        _tag = (value != null ? Tag.PostAudioSwitchState : Tag.INVALID);
        _state = value;
      }
    }

    public Cyvavio.AudioEngine.Multiplexer.PostAudioParameter PostAudioParameter {
      get {
        if (_tag != Tag.PostAudioParameter) {
          throw new InvalidOperationException(
              "Cannot access union member \"PostAudioParameter\" when a value of type " +
              _tag.ToString() + " is stored.");
        }
        return (Cyvavio.AudioEngine.Multiplexer.PostAudioParameter)_state;
      }
      set {
        _tag = (value != null ? Tag.PostAudioParameter : Tag.INVALID);
        _state = value;
      }
    }

    public Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState PostAudioMusicState {
      get {
        if (_tag != Tag.PostAudioMusicState) {
          throw new InvalidOperationException(
              "Cannot access union member \"PostAudioMusicState\" when a value of type " +
              _tag.ToString() + " is stored.");
        }
        return (Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState)_state;
      }
      set {
        _tag = (value != null ? Tag.PostAudioMusicState : Tag.INVALID);
        _state = value;
      }
    }

    public Cyvavio.AudioEngine.Multiplexer.AudioCallback AudioCallback {
      get {
        if (_tag != Tag.AudioCallback) {
          throw new InvalidOperationException(
              "Cannot access union member \"AudioCallback\" when a value of type " +
              _tag.ToString() + " is stored.");
        }
        return (Cyvavio.AudioEngine.Multiplexer.AudioCallback)_state;
      }
      set {
        _tag = (value != null ? Tag.AudioCallback : Tag.INVALID);
        _state = value;
      }
    }

    /// <summary>
    /// Picks the tag from the static type argument T, not the runtime type of state, and only an
    /// exact type match counts. Example: Initialize&lt;object&gt;(a PostAudioEvent) takes the final
    /// else branch, leaving tag INVALID and state null. Unlike the setters, a null state with a
    /// matching T keeps that tag; that is the case the null checks in Pack and Size catch.
    /// </summary>
    public MessageAudioClient Initialize<T>(T state) {
      // Stored first so each matching branch only has to set the tag; the else branch clears it
      // again.
      _state = state;
      if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioEvent)) {
        _tag = Tag.PostAudioEvent;
      } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents)) {
        _tag = Tag.StopAllAudioEvents;
      } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioGameState)) {
        _tag = Tag.PostAudioGameState;
      } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState)) {
        _tag = Tag.PostAudioSwitchState;
      } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioParameter)) {
        _tag = Tag.PostAudioParameter;
      } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState)) {
        _tag = Tag.PostAudioMusicState;
      } else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.AudioCallback)) {
        _tag = Tag.AudioCallback;
      } else {
        _state = null;
        _tag = Tag.INVALID;
      }
      return this;
    }


    /// <summary>
    /// Wraps the stream in a BinaryReader that is never disposed, so the caller's stream stays open
    /// after reading.
    /// </summary>
    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads one tag byte, then for a known case builds that payload type from the same reader, so
    /// the payload is read straight after the tag. A byte with no matching case (255, or any value
    /// from 7 to 254) reads no payload.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      Tag tag = (Tag)reader.ReadByte();
      switch (tag) {
        case Tag.PostAudioEvent:
          // Assigning through the property sets both _tag and _state for this case.
          this.PostAudioEvent = new Cyvavio.AudioEngine.Multiplexer.PostAudioEvent(reader);
          break;
        case Tag.StopAllAudioEvents:
          this.StopAllAudioEvents = new Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents(reader);
          break;
        case Tag.PostAudioGameState:
          this.PostAudioGameState = new Cyvavio.AudioEngine.Multiplexer.PostAudioGameState(reader);
          break;
        case Tag.PostAudioSwitchState:
          this.PostAudioSwitchState = new Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState(reader);
          break;
        case Tag.PostAudioParameter:
          this.PostAudioParameter = new Cyvavio.AudioEngine.Multiplexer.PostAudioParameter(reader);
          break;
        case Tag.PostAudioMusicState:
          this.PostAudioMusicState = new Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState(reader);
          break;
        case Tag.AudioCallback:
          this.AudioCallback = new Cyvavio.AudioEngine.Multiplexer.AudioCallback(reader);
          break;
      }
      // Assigned after the switch, so the stored tag equals the byte read even when no case
      // matched.
      _tag = tag;
    }

    /// <summary>
    /// Wraps the stream in a BinaryWriter that is not disposed, producing the bytes Unpack(Stream)
    /// reads back.
    /// </summary>
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// The layout is the tag byte followed by the payload's own Pack output; for INVALID only the
    /// tag byte is written. This order must match Unpack, which reads the tag before choosing a
    /// payload reader.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      writer.Write((byte)GetTag());
      switch (GetTag()) {
        case Tag.PostAudioEvent:
          // The tag already matches here, so this fires only when Initialize stored a null state
          // under a real tag. By then the tag byte has already gone to writer.
          if (PostAudioEvent == null) {
            throw new InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          PostAudioEvent.Pack(writer);
          break;
        case Tag.StopAllAudioEvents:
          if (StopAllAudioEvents == null) {
            throw new InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          StopAllAudioEvents.Pack(writer);
          break;
        case Tag.PostAudioGameState:
          if (PostAudioGameState == null) {
            throw new InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          PostAudioGameState.Pack(writer);
          break;
        case Tag.PostAudioSwitchState:
          if (PostAudioSwitchState == null) {
            throw new InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          PostAudioSwitchState.Pack(writer);
          break;
        case Tag.PostAudioParameter:
          if (PostAudioParameter == null) {
            throw new InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          PostAudioParameter.Pack(writer);
          break;
        case Tag.PostAudioMusicState:
          if (PostAudioMusicState == null) {
            throw new InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          PostAudioMusicState.Pack(writer);
          break;
        case Tag.AudioCallback:
          if (AudioCallback == null) {
            throw new InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          AudioCallback.Pack(writer);
          break;
      }
    }
    /// <summary>
    /// Returns the byte count Pack would write: 1 for the tag plus the payload's Size. Example:
    /// INVALID gives 1. A real case adds the stored payload's Size, and a null payload under a real
    /// tag throws, as Pack does.
    /// </summary>
    public Int32 Size {
      get {
        Int32 size = 1;
        switch (GetTag()) {
        case Tag.PostAudioEvent:
          if (PostAudioEvent == null) {
            throw new InvalidOperationException(
                "Messages may not have null members.");
          }
          size += PostAudioEvent.Size;
          break;
        case Tag.StopAllAudioEvents:
          if (StopAllAudioEvents == null) {
            throw new InvalidOperationException(
                "Messages may not have null members.");
          }
          size += StopAllAudioEvents.Size;
          break;
        case Tag.PostAudioGameState:
          if (PostAudioGameState == null) {
            throw new InvalidOperationException(
                "Messages may not have null members.");
          }
          size += PostAudioGameState.Size;
          break;
        case Tag.PostAudioSwitchState:
          if (PostAudioSwitchState == null) {
            throw new InvalidOperationException(
                "Messages may not have null members.");
          }
          size += PostAudioSwitchState.Size;
          break;
        case Tag.PostAudioParameter:
          if (PostAudioParameter == null) {
            throw new InvalidOperationException(
                "Messages may not have null members.");
          }
          size += PostAudioParameter.Size;
          break;
        case Tag.PostAudioMusicState:
          if (PostAudioMusicState == null) {
            throw new InvalidOperationException(
                "Messages may not have null members.");
          }
          size += PostAudioMusicState.Size;
          break;
        case Tag.AudioCallback:
          if (AudioCallback == null) {
            throw new InvalidOperationException(
                "Messages may not have null members.");
          }
          size += AudioCallback.Size;
          break;
        }
        return size;
      }
    }

    /// <summary>
    /// Handles null on the left before delegating. So null == null is true, and null on only one
    /// side is false.
    /// </summary>
    public static bool operator ==(MessageAudioClient a, MessageAudioClient b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      } 
      return a.Equals(b);
    }

    public static bool operator !=(MessageAudioClient a, MessageAudioClient b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as MessageAudioClient);
    }

    /// <summary>
    /// Two unions are equal when they hold the same case and their payloads compare equal through
    /// the payload's own Equals.
    /// </summary>
    public bool Equals(MessageAudioClient p) {
      if (ReferenceEquals(p, null))
        return false;
      return _tag == p._tag && _state.Equals(p._state);
    }

    /// <summary>
    /// Combines the tag and payload hashes with the 17/23 scheme, over the same two fields Equals
    /// compares. Example: with tag PostAudioEvent (0), the first step gives 17*23 + 0 = 391; that
    /// is multiplied by 23 before the payload's hash is added.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + _tag.GetHashCode();
      hash = hash * 23 + _state.GetHashCode();
      return hash;
    }
}
}
} // end namespace AudioEngine

namespace DriveEngine {

namespace ExternalInterface {
  /// <summary>
  /// Serialized as a length-prefixed UTF-8 name followed by one boolean byte.
  /// </summary>
  public class FeatureToggle
  {
    private string _name;
    private Boolean _enabled;

    public FeatureToggle() { }
    /// <summary>
    /// Goes through the property setters, so the name length limit is enforced at construction.
    /// </summary>
    public FeatureToggle(string name, Boolean enabled) {
      this.name = name;
      this.enabled = enabled;
    }

    public FeatureToggle(Stream stream) { Unpack(stream); }
    public FeatureToggle(BinaryReader reader) { Unpack(reader); }

    /// <summary>
    /// The 255-byte limit exists because Pack writes the encoded length in a single byte. It counts
    /// UTF-8 bytes, not characters: 100 characters that each encode to 3 bytes make 300 bytes and
    /// are rejected. Null and empty strings skip the check.
    /// </summary>
    public string name {
      get { return _name; }
      set {
        if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException(
              "name string is too long. Must decode to less than or equal to 255 bytes.",
              "value");
        }
        _name = value;
      }
    }
    public Boolean enabled {
      get { return _enabled; }
      set { _enabled = value; }
    }


    /// <summary>
    /// Runs the same setter checks as the two-argument constructor but returns this, so an existing
    /// instance can be refilled and chained.
    /// </summary>
    public FeatureToggle Initialize(string name, Boolean enabled) {
      this.name = name;
      this.enabled = enabled;
      return this;
    }


    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads one length byte, that many bytes as UTF-8, then one boolean, and writes the fields
    /// directly. A length byte cannot exceed 255, so the setter's limit still holds. A name packed
    /// as null comes back as an empty string.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      int numName = reader.ReadByte();
      byte[] buffName = reader.ReadBytes(numName);
      _name = System.Text.Encoding.UTF8.GetString(buffName);
      _enabled = reader.ReadBoolean();
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Writes the byte length, then the bytes. A null name is written as length 0, which Unpack
    /// cannot tell apart from an empty name.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      if (_name != null) {
        byte[] buffName = System.Text.Encoding.UTF8.GetBytes(_name);
        writer.Write((byte)buffName.Length);
        writer.Write(buffName);
      } else {
        writer.Write((byte)0);
      }
      writer.Write(_enabled);
    }
    /// <summary>
    /// Mirrors Pack: 1 length byte, the UTF-8 byte count of name, and 1 byte for enabled. Example:
    /// name "abc" gives 1 + 3 + 1 = 5; a null name gives 2.
    /// </summary>
    public Int32 Size {
      get {
        Int32 size = 0;
        size += 1;
        if (name != null) {
          size += System.Text.Encoding.UTF8.GetByteCount(name);
        }
        size += 1;
        return size;
      }
    }


    /// <summary>
    /// Element-wise equality helper. Two references to the same list count as equal, including two
    /// nulls; a null on one side does not. Otherwise the counts must match and each pair must be
    /// equal by Equals, stopping at the first mismatch.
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

    public static bool operator ==(FeatureToggle a, FeatureToggle b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      } 
      return a.Equals(b);
    }

    public static bool operator !=(FeatureToggle a, FeatureToggle b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as FeatureToggle);
    }

    /// <summary>
    /// Compares name and enabled by value.
    /// </summary>
    public bool Equals(FeatureToggle p) {
      if (ReferenceEquals(p, null))
        return false;

      return _name.Equals(p._name)
          && _enabled.Equals(p._enabled);
    }

    /// <summary>
    /// Uses only enabled, which Equals also compares, so equal toggles always hash alike. Example:
    /// 17*23 + true.GetHashCode() = 391 + 1 = 392 when enabled, and 391 when disabled.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + _enabled.GetHashCode();
      return hash;
    }
  }
}

namespace ExternalInterface {
  /// <summary>
  /// A list of toggles sent as a 16-bit count followed by each toggle's own encoding.
  /// </summary>
  public class FeatureToggles
  {
    private FeatureToggle[] _features;

    public FeatureToggles() { }
    public FeatureToggles(FeatureToggle[] features) {
      this.features = features;
    }

    public FeatureToggles(Stream stream) { Unpack(stream); }
    public FeatureToggles(BinaryReader reader) { Unpack(reader); }

    /// <summary>
    /// Capped at 65535 because Pack writes the count as a UInt16. A null array is allowed and packs
    /// as count 0. Entries are not checked here; null entries are rejected only when packing or
    /// sizing.
    /// </summary>
    public FeatureToggle[] features {
      get { return _features; }
      set {
        if (value != null && value.LongLength > 65535L) {
          throw new ArgumentException(
            "features variable-length array is too long. Must be less than or equal to 65535.",
            "value");
        }
        _features = value;
      }
    }


    public FeatureToggles Initialize(FeatureToggle[] features) {
      this.features = features;
      return this;
    }


    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads the count as a UInt16, allocates that many slots and fills each by building a
    /// FeatureToggle from the same reader, so the toggles are read back to back in order. A count
    /// of 0 gives an empty array, not null.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      int numFeatures = reader.ReadUInt16();
      _features = new FeatureToggle[numFeatures];
      for (int i=0; i<numFeatures; ++i) {
        _features[i] = new ExternalInterface.FeatureToggle(reader);
      }
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Writes the count, then each toggle in order. On a null entry it throws after the count and
    /// any earlier toggles have already gone to writer.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      if (_features != null) {
        writer.Write((UInt16)_features.Length);
        for (int i=0; i<_features.Length; ++i) {
          if (_features[i] == null) {
            throw new InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          _features[i].Pack(writer);
        }
      } else {
        writer.Write((UInt16)0);
      }
    }
    /// <summary>
    /// 2 bytes for the count plus each toggle's Size. Example: toggles named "a" and "bc" give 2 +
    /// 3 + 4 = 9; a null array gives 2.
    /// </summary>
    public Int32 Size {
      get {
        Int32 size = 0;
        size += 2;
        if (features != null) {
          for (int i=0; i<features.Length; ++i) {
            if (features[i] == null) {
              throw new InvalidOperationException(
                  "Messages may not have null members.");
            }
            size += features[i].Size;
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

    public static bool operator ==(FeatureToggles a, FeatureToggles b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      } 
      return a.Equals(b);
    }

    public static bool operator !=(FeatureToggles a, FeatureToggles b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as FeatureToggles);
    }

    /// <summary>
    /// Uses ArrayEquals, so two lists are equal when they have the same length and each pair of
    /// toggles matches in name and flag.
    /// </summary>
    public bool Equals(FeatureToggles p) {
      if (ReferenceEquals(p, null))
        return false;

      return ArrayEquals(_features, p._features);
    }

    /// <summary>
    /// Returns the constant 17 for every instance. That agrees with Equals, but all instances share
    /// one hash value.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      return hash;
    }
  }
}

namespace ExternalInterface {
  /// <summary>
  /// Holds a single length-prefixed UTF-8 project name.
  /// </summary>
  public class RequestRamsProjectStatus
  {
    private string _projectName;

    public RequestRamsProjectStatus() { }
    public RequestRamsProjectStatus(string projectName) {
      this.projectName = projectName;
    }

    public RequestRamsProjectStatus(Stream stream) { Unpack(stream); }
    public RequestRamsProjectStatus(BinaryReader reader) { Unpack(reader); }

    /// <summary>
    /// Has the same 255-byte UTF-8 limit as FeatureToggle.name, set by the single length byte Pack
    /// writes.
    /// </summary>
    public string projectName {
      get { return _projectName; }
      set {
        if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException(
              "projectName string is too long. Must decode to less than or equal to 255 bytes.",
              "value");
        }
        _projectName = value;
      }
    }


    public RequestRamsProjectStatus Initialize(string projectName) {
      this.projectName = projectName;
      return this;
    }


    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads a length byte, then that many UTF-8 bytes; a zero length gives an empty string.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      int numProjectName = reader.ReadByte();
      byte[] buffProjectName = reader.ReadBytes(numProjectName);
      _projectName = System.Text.Encoding.UTF8.GetString(buffProjectName);
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// A null name packs as a lone zero byte, which unpacks as an empty string.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      if (_projectName != null) {
        byte[] buffProjectName = System.Text.Encoding.UTF8.GetBytes(_projectName);
        writer.Write((byte)buffProjectName.Length);
        writer.Write(buffProjectName);
      } else {
        writer.Write((byte)0);
      }
    }
    /// <summary>
    /// Example: "proj" gives 1 + 4 = 5; a null name gives 1.
    /// </summary>
    public Int32 Size {
      get {
        Int32 size = 0;
        size += 1;
        if (projectName != null) {
          size += System.Text.Encoding.UTF8.GetByteCount(projectName);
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

    public static bool operator ==(RequestRamsProjectStatus a, RequestRamsProjectStatus b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      } 
      return a.Equals(b);
    }

    public static bool operator !=(RequestRamsProjectStatus a, RequestRamsProjectStatus b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as RequestRamsProjectStatus);
    }

    public bool Equals(RequestRamsProjectStatus p) {
      if (ReferenceEquals(p, null))
        return false;

      // Compares project names by value.
      return _projectName.Equals(p._projectName);
    }

    /// <summary>
    /// Returns the constant 17 for every instance, so hash-based collections place all of them in
    /// one bucket.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      return hash;
    }
  }
}

namespace ExternalInterface {
  /// <summary>
  /// Encodes an update mode byte followed by a length-prefixed UTF-8 project name; Pack and Unpack
  /// both use that order.
  /// </summary>
  public class RequestAssetUpdate
  {
    private Cyvavio.DriveEngine.AssetService.UpdateMode _updateMode;
    private string _projectName;

    public RequestAssetUpdate() { }
    public RequestAssetUpdate(Cyvavio.DriveEngine.AssetService.UpdateMode updateMode, string projectName) {
      this.updateMode = updateMode;
      this.projectName = projectName;
    }

    public RequestAssetUpdate(Stream stream) { Unpack(stream); }
    public RequestAssetUpdate(BinaryReader reader) { Unpack(reader); }

    /// <summary>
    /// Not range-checked here; Pack writes whatever value is held, cast to byte.
    /// </summary>
    public Cyvavio.DriveEngine.AssetService.UpdateMode updateMode {
      get { return _updateMode; }
      set { _updateMode = value; }
    }
    public string projectName {
      get { return _projectName; }
      set {
        if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException(
              "projectName string is too long. Must decode to less than or equal to 255 bytes.",
              "value");
        }
        _projectName = value;
      }
    }


    public RequestAssetUpdate Initialize(Cyvavio.DriveEngine.AssetService.UpdateMode updateMode, string projectName) {
      this.updateMode = updateMode;
      this.projectName = projectName;
      return this;
    }


    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads the mode byte first and casts it straight to UpdateMode without checking that it names
    /// a defined member. The name is then read as a length byte plus UTF-8 bytes.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _updateMode = (Cyvavio.DriveEngine.AssetService.UpdateMode)reader.ReadByte();
      int numProjectName = reader.ReadByte();
      byte[] buffProjectName = reader.ReadBytes(numProjectName);
      _projectName = System.Text.Encoding.UTF8.GetString(buffProjectName);
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
      writer.Write((byte)_updateMode);
      if (_projectName != null) {
        byte[] buffProjectName = System.Text.Encoding.UTF8.GetBytes(_projectName);
        writer.Write((byte)buffProjectName.Length);
        writer.Write(buffProjectName);
      } else {
        writer.Write((byte)0);
      }
    }
    /// <summary>
    /// One byte for the mode, one for the name length, plus the name's UTF-8 bytes. Example: "abc"
    /// gives 1 + 1 + 3 = 5.
    /// </summary>
    public Int32 Size {
      get {
        Int32 size = 0;
        size += 1;
        size += 1;
        if (projectName != null) {
          size += System.Text.Encoding.UTF8.GetByteCount(projectName);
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

    public static bool operator ==(RequestAssetUpdate a, RequestAssetUpdate b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      } 
      return a.Equals(b);
    }

    public static bool operator !=(RequestAssetUpdate a, RequestAssetUpdate b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as RequestAssetUpdate);
    }

    /// <summary>
    /// Compares mode and project name by value.
    /// </summary>
    public bool Equals(RequestAssetUpdate p) {
      if (ReferenceEquals(p, null))
        return false;

      return _updateMode.Equals(p._updateMode)
          && _projectName.Equals(p._projectName);
    }

    /// <summary>
    /// Hashes only the mode, which Equals also compares, so equal requests hash alike. Example: a
    /// mode whose underlying value is 2 gives 17*23 + 2 = 393.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      hash = hash * 23 + _updateMode.GetHashCode();
      return hash;
    }
  }
}

namespace ExternalInterface {
  /// <summary>
  /// A list of project names, encoded as a one-byte count followed by each name as a length byte
  /// plus its UTF-8 bytes.
  /// </summary>
  public class RequestAssetDelete
  {
    private string[] _projectNames;

    public RequestAssetDelete() { }
    public RequestAssetDelete(string[] projectNames) {
      this.projectNames = projectNames;
    }

    public RequestAssetDelete(Stream stream) { Unpack(stream); }
    public RequestAssetDelete(BinaryReader reader) { Unpack(reader); }

    /// <summary>
    /// Capped at 255 entries because Pack writes the count as one byte. The setter checks only the
    /// count; it does not check each name's byte length or reject null entries.
    /// </summary>
    public string[] projectNames {
      get { return _projectNames; }
      set {
        if (value != null && value.LongLength > 255L) {
          throw new ArgumentException(
            "projectNames variable-length array is too long. Must be less than or equal to 255.",
            "value");
        }
        _projectNames = value;
      }
    }


    public RequestAssetDelete Initialize(string[] projectNames) {
      this.projectNames = projectNames;
      return this;
    }


    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Reads the count byte, then for each entry a length byte and that many UTF-8 bytes. Every
    /// element comes back non-null.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      int numProjectNames = reader.ReadByte();
      _projectNames = new string[numProjectNames];
      for (int i=0; i<numProjectNames; ++i) {
        int numProjectNamesElt = reader.ReadByte();
        byte[] buffProjectNamesElt = reader.ReadBytes(numProjectNamesElt);
        _projectNames[i] = System.Text.Encoding.UTF8.GetString(buffProjectNamesElt);
      }
    }

    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Null entries are written as length 0 and unpack as empty strings. A null array is written as
    /// count 0 and unpacks as an empty array.
    /// </summary>
    public void Pack(BinaryWriter writer) {
      if (_projectNames != null) {
        writer.Write((byte)_projectNames.Length);
        for (int i=0; i<_projectNames.Length; ++i) {
          if (_projectNames[i] != null) {
            byte[] buffProjectNamesElt = System.Text.Encoding.UTF8.GetBytes(_projectNames[i]);
            writer.Write((byte)buffProjectNamesElt.Length);
            writer.Write(buffProjectNamesElt);
          } else {
            writer.Write((byte)0);
          }
        }
      } else {
        writer.Write((byte)0);
      }
    }
    /// <summary>
    /// Example: {"ab", null} gives 1 + (1 + 2) + (1 + 0) = 5.
    /// </summary>
    public Int32 Size {
      get {
        Int32 size = 0;
        size += 1;
        if (projectNames != null) {
          for (int i=0; i<projectNames.Length; ++i) {
            size += 1;
            if (projectNames[i] != null) {
              size += System.Text.Encoding.UTF8.GetByteCount(projectNames[i]);
            }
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

    public static bool operator ==(RequestAssetDelete a, RequestAssetDelete b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      } 
      return a.Equals(b);
    }

    public static bool operator !=(RequestAssetDelete a, RequestAssetDelete b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as RequestAssetDelete);
    }

    public bool Equals(RequestAssetDelete p) {
      if (ReferenceEquals(p, null))
        return false;

      // Compares the arrays element by element through ArrayEquals, using string Equals.
      return ArrayEquals(_projectNames, p._projectNames);
    }

    /// <summary>
    /// Returns the constant 17 for every instance, which agrees with Equals.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;
      return hash;
    }
  }
}
} // end namespace DriveEngine
} // end namespace Cyvavio
