/*
 * Carries one boolean active flag and converts it to and from a one-byte binary record. Pack
 * writes the flag, Unpack reads it, Size stays 1, and equality and hashing follow that flag alone.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class SetPowerZonesActive {
  private bool _active;
  /// <summary>
  /// Leaves active false until a constructor, Initialize, the setter or Unpack sets it.
  /// </summary>
  public SetPowerZonesActive() {
  }
  public SetPowerZonesActive(bool active) {
    {
      this.active = active;
    }
  }
  public SetPowerZonesActive(System.IO.Stream stream) {
    {
      Unpack(stream);
    }
  }
  public SetPowerZonesActive(System.IO.BinaryReader reader) {
    {
      Unpack(reader);
    }
  }
  public bool active {
    get {
      {
        return _active;
      }
    }
    set {
      {
        _active = value;
      }
    }
  }
  public SetPowerZonesActive Initialize(bool active) {
    {
      this.active = active;
      return this;
    }
  }
  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  public void Unpack(System.IO.BinaryReader reader) {
    {
      // Any nonzero byte reads as true, so a record holding 2 still switches the flag on. At end
      // of stream ReadBoolean throws and the flag is unchanged.
      _active = reader.ReadBoolean();
    }
  }
  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer) {
    {
      writer.Write(_active);
    }
  }
  public int Size {
    get {
      {
        return 1;
      }
    }
  }
  /// <summary>
  /// Returns true for the same list or two nulls, and false if only one is null or the counts
  /// differ. Otherwise it compares pairs in order and stops at the first mismatch.
  /// </summary>
  public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
    if (object.ReferenceEquals(a1, a2)) {
      return true;
    }
    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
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
  public static bool operator == (SetPowerZonesActive a, SetPowerZonesActive b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  public static bool operator != (SetPowerZonesActive a, SetPowerZonesActive b) {
    return !(a == b);
  }
  public override bool Equals(object obj) {
    return Equals(obj as SetPowerZonesActive);
  }
  public bool Equals(SetPowerZonesActive p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    return (_active.Equals(p._active));
  }
  public override int GetHashCode() {
    unchecked {
      int hash = 17;
      hash = hash * 23 + _active.GetHashCode();
      return hash;
    }
  }
}
}
