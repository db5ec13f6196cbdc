/*
 * Holds a message that pairs an event name with a one-byte voice id, and converts it to and from a
 * compact binary layout: a one-byte length, the name's UTF-8 bytes, then the id byte. The
 * eventName setter caps the encoded name at 255 bytes so its length fits the single prefix byte.
 * Unpack writes the backing fields directly, and Pack writes them back in the same order. Size
 * reports how many bytes Pack will emit. Equality compares both fields, while the hash uses only
 * the id.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace Cyvavio.DriveEngine.Audio {
  public class PostAudioVoiceEvent {
    public PostAudioVoiceEvent() {
    }
    public PostAudioVoiceEvent( string eventName, byte voiceId ) {
      this.eventName = eventName;
      this.voiceId = voiceId;
    }

    public PostAudioVoiceEvent(System.IO.Stream stream) {
      Unpack(stream);
    }

    public PostAudioVoiceEvent(System.IO.BinaryReader reader) {
      Unpack(reader);
    }

    private string _eventName;
    public string eventName
    {
      get {
        return this._eventName;
      }
      set {
        // Counts UTF-8 bytes rather than characters, because Pack stores the byte count in one
        // byte. For example, 128 copies of 'é' (two bytes each) come to 256 and are rejected. Null
        // and empty values skip the check and are stored as given.
        if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("eventName string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._eventName = value;
      }
    }

    private byte _voiceId;

    public byte voiceId
    {
      get {
        return this._voiceId;
      }
      set {
        this._voiceId = value;
      }
    }

    public PostAudioVoiceEvent Initialize( string eventName, byte voiceId ) {
      this.eventName = eventName;
      this.voiceId = voiceId;
      return this;
    }

    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader) {
      {
        // The prefix byte bounds the read to 0–255 bytes. A zero prefix yields an empty string,
        // never null.
        byte size = reader.ReadByte();
        _eventName = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(size));
      }
      _voiceId = reader.ReadByte();
    }

    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer) {
      // A null name is written as a zero length with no bytes, the same output as an empty name.
      if (this._eventName != null) {
        byte[] data0 = System.Text.Encoding.UTF8.GetBytes(this._eventName);
        writer.Write((byte)data0.Length);
        writer.Write(data0);
      }
      else {
        writer.Write((byte)0);
      }
      writer.Write(_voiceId);
    }

    public int Size
    {
      get {
        // Must match Pack byte for byte: with eventName "hi" it is 1 + 2 + 1 = 4.
        int ret = 0;
        ret += 1;
        if (eventName != null)
          ret += System.Text.Encoding.UTF8.GetByteCount(eventName);
        ret += 1;
        return ret;
      }
    }

    public static bool ArrayEquals<T>( IList<T> a1, IList<T> a2 ) 
    {
      if (object.ReferenceEquals( a1, a2 ))
        return true;

      if (object.ReferenceEquals( a1, null ) || object.ReferenceEquals( a2, null ))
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

    // Object overrides
    public static bool operator ==( PostAudioVoiceEvent a, PostAudioVoiceEvent b ) {
      if (object.ReferenceEquals(a, null)) {
        return object.ReferenceEquals(b, null);
      }
      return a.Equals( b );
    }
    
    public static bool operator !=( PostAudioVoiceEvent a, PostAudioVoiceEvent b ) {
      return !(a == b);
    }
    
    public override bool Equals( object obj ) {
      return Equals( obj as PostAudioVoiceEvent );
    }
    
    public bool Equals( PostAudioVoiceEvent p ) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null)) {
        return false;
      }
      // string.Equals compares ordinally and treats null and empty names as different.
      return   string.Equals(_eventName, p._eventName)
        && _voiceId.Equals(p._voiceId)
      ;
    }
    
    public override int GetHashCode() {
      unchecked { // Overflow is fine, just wrap
        int hash = 17;
        // Leaves the name out of the hash. Objects equal by Equals still share a hash, because
        // Equals also requires the ids to match. With voiceId 5 the result is 17 * 23 + 5 = 396,
        // since a byte hashes to its own value.
        hash = hash * 23 + _voiceId.GetHashCode();
        return hash;
      }
    }
  }
}
// end namespace Cyvavio.DriveEngine.Audio
