/*
 * Holds a notice with a force flag, a one-byte priority, a time value as a double, and six
 * strings, and converts it to and from a compact binary form. The three fixed-size fields come
 * first, followed by each string as a one-byte length and then that many UTF-8 bytes. Each string
 * setter limits the encoded length to 255 bytes so the length fits in that single byte. Size
 * computes the same byte count that Pack writes, and Unpack reads the fields back in the same
 * order.
 */
namespace Cyvavio {
namespace DriveEngine {
namespace ExternalInterface {

public class QuestNotice {

  private bool _force;
  private byte _priority;
  private double _noticeTime;
  private string _guid;
  private string _target;
  private string _titleKey;
  private string _descriptionKey;
  private string _buttonKey;
  private string _navigationAction;

  public QuestNotice() {
  }

  /// <summary>
  /// Assigns through the properties, so any string longer than 255 UTF-8 bytes throws
  /// ArgumentException while the object is being built.
  /// </summary>
  public QuestNotice(bool force, byte priority, double noticeTime, string guid, string target, string titleKey, string descriptionKey, string buttonKey, string navigationAction) {
    this.force = force;
    this.priority = priority;
    this.noticeTime = noticeTime;
    this.guid = guid;
    this.target = target;
    this.titleKey = titleKey;
    this.descriptionKey = descriptionKey;
    this.buttonKey = buttonKey;
    this.navigationAction = navigationAction;
  }

  /// <summary>
  /// Fills the fields straight from the stream without running the property setters.
  /// </summary>
  public QuestNotice(System.IO.Stream stream) {
    Unpack(stream);
  }

  public QuestNotice(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public bool force {
    get {
      return _force;
    }
    set {
      _force = value;
    }
  }

  public byte priority {
    get {
      return _priority;
    }
    set {
      _priority = value;
    }
  }

  public double noticeTime {
    get {
      return _noticeTime;
    }
    set {
      _noticeTime = value;
    }
  }

  public string guid {
    get {
      return _guid;
    }
    set {
      // The limit is counted in encoded bytes, not characters: a 200-character string of two-byte
      // characters is 400 bytes and is rejected. Null and empty strings are always accepted.
      if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
        throw new System.ArgumentException("guid string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _guid = value;
    }
  }

  public string target {
    get {
      return _target;
    }
    set {
      if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
        throw new System.ArgumentException("target string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _target = value;
    }
  }

  public string titleKey {
    get {
      return _titleKey;
    }
    set {
      if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
        throw new System.ArgumentException("titleKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _titleKey = value;
    }
  }

  public string descriptionKey {
    get {
      return _descriptionKey;
    }
    set {
      if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
        throw new System.ArgumentException("descriptionKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _descriptionKey = value;
    }
  }

  public string buttonKey {
    get {
      return _buttonKey;
    }
    set {
      if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
        throw new System.ArgumentException("buttonKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _buttonKey = value;
    }
  }

  public string navigationAction {
    get {
      return _navigationAction;
    }
    set {
      if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
        throw new System.ArgumentException("navigationAction string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _navigationAction = value;
    }
  }

  /// <summary>
  /// Uses the same setter checks as the full constructor. If one string is rejected, the fields
  /// assigned before it keep their new values.
  /// </summary>
  public QuestNotice Initialize(bool force, byte priority, double noticeTime, string guid, string target, string titleKey, string descriptionKey, string buttonKey, string navigationAction) {
    this.force = force;
    this.priority = priority;
    this.noticeTime = noticeTime;
    this.guid = guid;
    this.target = target;
    this.titleKey = titleKey;
    this.descriptionKey = descriptionKey;
    this.buttonKey = buttonKey;
    this.navigationAction = navigationAction;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// Reads the fields in the same order Pack writes them: 1 byte for force, 1 for priority, 8 for
  /// noticeTime, then six strings, each a length byte from 0 to 255 followed by that many bytes.
  /// </summary>
  public void Unpack(System.IO.BinaryReader reader) {
    _force = reader.ReadBoolean();
    _priority = reader.ReadByte();
    _noticeTime = reader.ReadDouble();
    // The length byte is widened to int, so it is always in the range 0 to 255 and cannot be
    // negative.
    int guidBytes = reader.ReadByte();
    // ReadBytes returns fewer bytes than asked if the stream ends, so a cut-off message gives a
    // shorter string here instead of an exception. A missing length byte later on does throw
    // EndOfStreamException.
    byte[] guidArray = reader.ReadBytes(guidBytes);
    // A zero length yields an empty string, never null, so a field packed as null reads back as
    // "".
    _guid = System.Text.Encoding.UTF8.GetString(guidArray);
    int targetBytes = reader.ReadByte();
    byte[] targetArray = reader.ReadBytes(targetBytes);
    _target = System.Text.Encoding.UTF8.GetString(targetArray);
    int titleKeyBytes = reader.ReadByte();
    byte[] titleKeyArray = reader.ReadBytes(titleKeyBytes);
    _titleKey = System.Text.Encoding.UTF8.GetString(titleKeyArray);
    int descriptionKeyBytes = reader.ReadByte();
    byte[] descriptionKeyArray = reader.ReadBytes(descriptionKeyBytes);
    _descriptionKey = System.Text.Encoding.UTF8.GetString(descriptionKeyArray);
    int buttonKeyBytes = reader.ReadByte();
    byte[] buttonKeyArray = reader.ReadBytes(buttonKeyBytes);
    _buttonKey = System.Text.Encoding.UTF8.GetString(buttonKeyArray);
    int navigationActionBytes = reader.ReadByte();
    byte[] navigationActionArray = reader.ReadBytes(navigationActionBytes);
    _navigationAction = System.Text.Encoding.UTF8.GetString(navigationActionArray);
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  /// <summary>
  /// Writes without checking the string lengths again; it depends on the setters having kept each
  /// string at 255 bytes or fewer so the byte cast below does not cut the length.
  /// </summary>
  public void Pack(System.IO.BinaryWriter writer) {
    writer.Write(_force);
    writer.Write(_priority);
    // BinaryWriter writes a double as 8 bytes, which is where the 8 in Size comes from.
    writer.Write(_noticeTime);
    if (_guid != null) {
      byte[] guidArray = System.Text.Encoding.UTF8.GetBytes(_guid);
      // The length is written before the bytes so Unpack knows how many bytes to read for this
      // field.
      writer.Write((byte)guidArray.Length);
      writer.Write(guidArray);
    }
    else {
      // Null is written as the same single zero byte as an empty string, and both decode as empty.
      writer.Write((byte)0);
    }
    if (_target != null) {
      byte[] targetArray = System.Text.Encoding.UTF8.GetBytes(_target);
      writer.Write((byte)targetArray.Length);
      writer.Write(targetArray);
    }
    else {
      writer.Write((byte)0);
    }
    if (_titleKey != null) {
      byte[] titleKeyArray = System.Text.Encoding.UTF8.GetBytes(_titleKey);
      writer.Write((byte)titleKeyArray.Length);
      writer.Write(titleKeyArray);
    }
    else {
      writer.Write((byte)0);
    }
    if (_descriptionKey != null) {
      byte[] descriptionKeyArray = System.Text.Encoding.UTF8.GetBytes(_descriptionKey);
      writer.Write((byte)descriptionKeyArray.Length);
      writer.Write(descriptionKeyArray);
    }
    else {
      writer.Write((byte)0);
    }
    if (_buttonKey != null) {
      byte[] buttonKeyArray = System.Text.Encoding.UTF8.GetBytes(_buttonKey);
      writer.Write((byte)buttonKeyArray.Length);
      writer.Write(buttonKeyArray);
    }
    else {
      writer.Write((byte)0);
    }
    if (_navigationAction != null) {
      byte[] navigationActionArray = System.Text.Encoding.UTF8.GetBytes(_navigationAction);
      writer.Write((byte)navigationActionArray.Length);
      writer.Write(navigationActionArray);
    }
    else {
      writer.Write((byte)0);
    }
  }

  /// <summary>
  /// For example, with guid "abc" and the other five strings null: 1 + 1 + 8 for the fixed fields,
  /// plus 1 + 3 for guid, plus 5 length bytes, gives 19 bytes.
  /// </summary>
  public int Size {
    get {
      int size = 0;
      size += 1;
      size += 1;
      size += 8;
      // The length byte is counted even when the string is null, because Pack writes a 0 in that
      // case.
      size += 1;
      if (guid != null) {
        size += System.Text.Encoding.UTF8.GetByteCount(guid);
      }
      size += 1;
      if (target != null) {
        size += System.Text.Encoding.UTF8.GetByteCount(target);
      }
      size += 1;
      if (titleKey != null) {
        size += System.Text.Encoding.UTF8.GetByteCount(titleKey);
      }
      size += 1;
      if (descriptionKey != null) {
        size += System.Text.Encoding.UTF8.GetByteCount(descriptionKey);
      }
      size += 1;
      if (buttonKey != null) {
        size += System.Text.Encoding.UTF8.GetByteCount(buttonKey);
      }
      size += 1;
      if (navigationAction != null) {
        size += System.Text.Encoding.UTF8.GetByteCount(navigationAction);
      }
      return size;
    }
  }

  /// <summary>
  /// Compares two lists element by element with Equals; the same list or two nulls count as equal,
  /// and a null against a non-null list or a count mismatch does not.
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
    for (int i=0; i<a1.Count; ++i) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }
    return true;
  }

  public static bool operator ==(QuestNotice a, QuestNotice b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator !=(QuestNotice a, QuestNotice b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as QuestNotice);
  }

  public bool Equals(QuestNotice p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    // Strings are compared with the static string.Equals, which is ordinal and handles null on
    // either side; null and "" are not equal here.
    return
      _force.Equals(p._force) &&
      _priority.Equals(p._priority) &&
      _noticeTime.Equals(p._noticeTime) &&
      string.Equals(_guid, p._guid) &&
      string.Equals(_target, p._target) &&
      string.Equals(_titleKey, p._titleKey) &&
      string.Equals(_descriptionKey, p._descriptionKey) &&
      string.Equals(_buttonKey, p._buttonKey) &&
      string.Equals(_navigationAction, p._navigationAction);
  }

  /// <summary>
  /// Only force, priority and noticeTime feed the hash; the strings are left out. Equal notices
  /// still hash alike, but notices that differ only in their strings collide.
  /// </summary>
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _force.GetHashCode();
    hash = hash * 23 + _priority.GetHashCode();
    hash = hash * 23 + _noticeTime.GetHashCode();
    return hash;
  }
}
} // end namespace ExternalInterface
} // end namespace DriveEngine
} // end namespace Cyvavio
