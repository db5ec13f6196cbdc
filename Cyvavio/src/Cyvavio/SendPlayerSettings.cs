/*
 * Wraps one PlayerSettings object as a message whose bytes are exactly those of the settings
 * object. The setter and the default constructor keep the field non-null, so Pack, Equals and
 * GetHashCode can dereference it freely. Unpack replaces the settings with a new object read from
 * the reader.
 */
namespace Cyvavio {
namespace DriveEngine {
namespace ExternalInterface {

public class SendPlayerSettings {

  private PlayerSettings _settings;

  /// <summary>
  /// Starts with a default PlayerSettings instead of null, so a message that was never filled can
  /// still be packed and compared.
  /// </summary>
  public SendPlayerSettings() {
    settings = new PlayerSettings();
  }

  public SendPlayerSettings(PlayerSettings settings) {
    this.settings = settings;
  }

  public SendPlayerSettings(System.IO.Stream stream) {
    Unpack(stream);
  }

  public SendPlayerSettings(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public PlayerSettings settings {
    get {
      return _settings;
    }
    set {
      // Null is refused because Pack, Equals and GetHashCode call into the field without checking
      // it.
      if (value == null) {
        throw new System.ArgumentNullException("settings cannot be null.", "value");
      }
      _settings = value;
    }
  }

  public SendPlayerSettings Initialize(PlayerSettings settings) {
    this.settings = settings;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    // Builds a fresh PlayerSettings from the reader rather than updating the current one, so a
    // reference held earlier keeps the old values.
    _settings = new PlayerSettings(reader);
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    // Adds no framing of its own; the bytes are exactly what PlayerSettings.Pack writes.
    _settings.Pack(writer);
  }

  /// <summary>
  /// Returns the constant 2 and does not ask the settings object for its size, unlike the campaign
  /// wrapper, which sums the inner Size.
  /// </summary>
  public int Size {
    get {
      return 2;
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
    for (int i=0; i<a1.Count; ++i) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }
    return true;
  }

  public static bool operator ==(SendPlayerSettings a, SendPlayerSettings b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator !=(SendPlayerSettings a, SendPlayerSettings b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as SendPlayerSettings);
  }

  public bool Equals(SendPlayerSettings p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    // Equality is delegated to PlayerSettings.Equals; the other side's field cannot be null
    // because the setter and Unpack keep it set.
    return
      _settings.Equals(p._settings);
  }

  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _settings.GetHashCode();
    return hash;
  }
}
} // end namespace ExternalInterface
} // end namespace DriveEngine
} // end namespace Cyvavio
