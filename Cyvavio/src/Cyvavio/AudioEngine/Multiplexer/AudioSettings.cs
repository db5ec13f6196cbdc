/*
 * Carries a single music volume float and round-trips it through a 4-byte binary record, with
 * field-wise equality and hashing. Pack and Unpack must agree on that one float, and nothing here
 * clamps the value to the 0.0 - 1.0 scale.
 */
namespace Cyvavio.AudioEngine.Multiplexer {
  using System;
  using System.IO;
  using System.Collections.Generic;

  public class AudioSettings {
    /// <summary>
    /// per player volume on a scale of 0.0 - 1.0
    /// </summary>
    private float _musicVolume;
    public AudioSettings() {
    }
    public AudioSettings(float musicVolume) {
      this.musicVolume = musicVolume;
    }
    public AudioSettings(Stream stream) {
      Unpack(stream);
    }
    public AudioSettings(BinaryReader reader) {
      Unpack(reader);
    }
    public float musicVolume {
      get { return _musicVolume; }
      set { _musicVolume = value; }
    }
    /// <summary>
    /// Returns this so the call can be chained.
    /// </summary>
    public AudioSettings Initialize(float musicVolume) {
      this.musicVolume = musicVolume;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Overwrites the volume from the next four bytes; if fewer than four remain, BinaryReader
    /// throws.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _musicVolume = reader.ReadSingle();
    }
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      writer.Write(_musicVolume);
    }
    public int Size {
      get {
        // One float, four bytes.
        return 4;
      }
    }
    /// <summary>
    /// Uses the same element-wise rule as the other messages: shared or both-null lists match, and
    /// a single null or a length mismatch fails.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2))
        return true;
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
        return false;
      if (a1.Count != a2.Count)
        return false;
      for (int i = 0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }
    public static bool operator == (AudioSettings a, AudioSettings b) {
      if (ReferenceEquals(a, null)) 
        return ReferenceEquals(b, null);
      return a.Equals(b);
    }
    public static bool operator != (AudioSettings a, AudioSettings b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as AudioSettings);
    }
    public bool Equals(AudioSettings p) { 
      // Return true if the fields match:
      if (ReferenceEquals(p, null))
        return false;
      return 
          _musicVolume.Equals(p._musicVolume)
          ;
    }
    public override int GetHashCode() {
      int hash = 17;
      // With one field the result is 17*23 plus the float's hash, that is 391 + h.
      hash = hash * 23 + _musicVolume.GetHashCode();
      return hash;
    }
  }
}
