/*
 * Pairs an MG.MutatorData value with an enabled flag and serializes both. Pack lets the
 * MutatorData write itself first and then appends the flag byte, and Unpack builds a new
 * MutatorData from the reader before reading that byte. The record's length therefore depends on
 * MutatorData's own Size. The setter refuses null and every constructor assigns the field, keeping
 * it filled for Pack, Size, Equals and GetHashCode.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
public class SetMutatorState {
  private MG.MutatorData _mutatorData;
  private bool _enabled;
  public SetMutatorState() {
    {
      // Starts with a fresh MutatorData so Pack, Size and Equals have an object to call before any
      // data is assigned.
      mutatorData = new MG.MutatorData();
    }
  }
  public SetMutatorState(MG.MutatorData mutatorData, bool enabled) {
    {
      this.mutatorData = mutatorData;
      this.enabled = enabled;
    }
  }
  public SetMutatorState(System.IO.Stream stream) {
    {
      Unpack(stream);
    }
  }
  public SetMutatorState(System.IO.BinaryReader reader) {
    {
      Unpack(reader);
    }
  }
  public MG.MutatorData mutatorData {
    get {
      {
        return _mutatorData;
      }
    }
    set {
      {
        // Initialize and the two-argument constructor also pass through this check, so a null
        // there throws before enabled is set.
        if (value == null) {
          throw new System.ArgumentNullException("mutatorData cannot be null.", "value");
        }
        _mutatorData = value;
      }
    }
  }
  public bool enabled {
    get {
      {
        return _enabled;
      }
    }
    set {
      {
        _enabled = value;
      }
    }
  }
  public SetMutatorState Initialize(MG.MutatorData mutatorData, bool enabled) {
    {
      this.mutatorData = mutatorData;
      this.enabled = enabled;
      return this;
    }
  }
  public void Unpack(System.IO.Stream stream) {
    var reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }
  public void Unpack(System.IO.BinaryReader reader) {
    {
      // Assigns a new MutatorData rather than refilling the held one, so a reference taken earlier
      // from mutatorData keeps its old contents. The flag is read after it, matching Pack.
      _mutatorData = new MG.MutatorData(reader);
      _enabled = reader.ReadBoolean();
    }
  }
  public void Pack(System.IO.Stream stream) {
    var writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }
  public void Pack(System.IO.BinaryWriter writer) {
    {
      _mutatorData.Pack(writer);
      writer.Write(_enabled);
    }
  }
  public int Size {
    get {
      {
        // Adds 1 byte for the flag to the nested data's Size. For example, a MutatorData whose
        // Size is 10 gives 11.
        var size = 0;
        size += mutatorData.Size;
        size += 1;
        return size;
      }
    }
  }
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
  public static bool operator == (SetMutatorState a, SetMutatorState b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }
  public static bool operator != (SetMutatorState a, SetMutatorState b) {
    return !(a == b);
  }
  public override bool Equals(object obj) {
    return Equals(obj as SetMutatorState);
  }
  public bool Equals(SetMutatorState p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    return (_mutatorData.Equals(p._mutatorData)) && (_enabled.Equals(p._enabled));
  }
  public override int GetHashCode() {
    unchecked {
      int hash = 17;
      hash = hash * 23 + _mutatorData.GetHashCode();
      hash = hash * 23 + _enabled.GetHashCode();
      return hash;
    }
  }
}
}
