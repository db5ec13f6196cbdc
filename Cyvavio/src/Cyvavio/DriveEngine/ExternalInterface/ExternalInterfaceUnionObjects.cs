using System;
using System.Collections.Generic;
using System.Text;
namespace Cyvavio.DriveEngine.ExternalInterface {
  /// <summary>
  /// One quest rule on the wire: six strings, each with a one-byte length prefix, and one bool byte
  /// after ruleId. Pack, Unpack and Size must list the fields in the same order.
  /// </summary>
  public class QuestRule {
    private string _ruleId;
    private bool _repeatable;
    private string _titleKey;
    private string _descriptionKey;
    private string _iconImage;
    private string _cellType;
    private string _link;
    public QuestRule() {
    }
    public QuestRule(string ruleId, bool repeatable, string titleKey, string descriptionKey, string iconImage, string cellType, string link) {
      this.ruleId = ruleId;
      this.repeatable = repeatable;
      this.titleKey = titleKey;
      this.descriptionKey = descriptionKey;
      this.iconImage = iconImage;
      this.cellType = cellType;
      this.link = link;
    }
    // Construct an instance of QuestRule and fill it with data from the supplied stream.
    public QuestRule(System.IO.Stream stream) {
      Unpack (stream);
    }
    // Construct an instance of QuestRule and fill it with data from the supplied reader.
    public QuestRule(System.IO.BinaryReader reader) {
      Unpack (reader);
    }
    public string ruleId {
      get {
        return _ruleId;
      }
      set {
        // The limit is in UTF-8 bytes, not characters, because Pack writes the length as a single
        // byte. For example, "é" counts as 2 bytes, so 128 of them (256 bytes) are rejected.
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("ruleId string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _ruleId = value;
      }
    }
    public bool repeatable {
      get {
        return _repeatable;
      }
      set {
        _repeatable = value;
      }
    }
    public string titleKey {
      get {
        return _titleKey;
      }
      set {
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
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
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("descriptionKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _descriptionKey = value;
      }
    }
    public string iconImage {
      get {
        return _iconImage;
      }
      set {
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("iconImage string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _iconImage = value;
      }
    }
    public string cellType {
      get {
        return _cellType;
      }
      set {
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("cellType string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _cellType = value;
      }
    }
    public string link {
      get {
        return _link;
      }
      set {
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("link string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _link = value;
      }
    }
    // Initialize the structure with the given values.
    public QuestRule Initialize(string ruleId,  bool repeatable,  string titleKey,  string descriptionKey,  string iconImage,  string cellType,  string link) {
      this.ruleId = ruleId;
      this.repeatable = repeatable;
      this.titleKey = titleKey;
      this.descriptionKey = descriptionKey;
      this.iconImage = iconImage;
      this.cellType = cellType;
      this.link = link;
      return this;
    }
    // Unpack the structure from the supplied stream.
    public void Unpack(System.IO.Stream stream) {
      // Reading starts at the stream's current position and leaves it just past this message, so
      // several messages can be read in a row.
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    // Unpack the structure from the supplied reader.
    public void Unpack(System.IO.BinaryReader reader) {
      // Fields are read in exactly the order Pack writes them, so reordering either method breaks
      // every message that follows in the stream.
      int _ruleId_length = reader.ReadByte();
      // A length byte caps each string at 255 bytes. If the stream ends early, ReadBytes returns
      // fewer bytes than asked and the string decodes from what arrived.
      byte[] _ruleId_bytes = reader.ReadBytes(_ruleId_length);
      // A string packed from null arrives as the empty string, not null, so a round-tripped rule
      // can compare unequal to the one that was sent.
      _ruleId = Encoding.UTF8.GetString(_ruleId_bytes);
      _repeatable = reader.ReadBoolean();
      int _titleKey_length = reader.ReadByte();
      byte[] _titleKey_bytes = reader.ReadBytes(_titleKey_length);
      _titleKey = Encoding.UTF8.GetString(_titleKey_bytes);
      int _descriptionKey_length = reader.ReadByte();
      byte[] _descriptionKey_bytes = reader.ReadBytes(_descriptionKey_length);
      _descriptionKey = Encoding.UTF8.GetString(_descriptionKey_bytes);
      int _iconImage_length = reader.ReadByte();
      byte[] _iconImage_bytes = reader.ReadBytes(_iconImage_length);
      _iconImage = Encoding.UTF8.GetString(_iconImage_bytes);
      int _cellType_length = reader.ReadByte();
      byte[] _cellType_bytes = reader.ReadBytes(_cellType_length);
      _cellType = Encoding.UTF8.GetString(_cellType_bytes);
      int _link_length = reader.ReadByte();
      byte[] _link_bytes = reader.ReadBytes(_link_length);
      _link = Encoding.UTF8.GetString(_link_bytes);
    }
    // Pack the structure into the supplied stream.
    public void Pack(System.IO.Stream stream) {
      // The writer wraps the caller's stream for this call only. Bytes go straight after whatever
      // the stream already holds.
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack (writer);
    }
    // Pack the structure into the supplied writer.
    public void Pack(System.IO.BinaryWriter writer) {
      // Write the string size followed by bytes for ruleId.
      if (_ruleId != null) {
        byte[] _ruleId_bytes = Encoding.UTF8.GetBytes(_ruleId);
        writer.Write((byte)_ruleId_bytes.Length);
        writer.Write(_ruleId_bytes);
      } else {
        // Null is written as length zero, which is the same bytes as an empty string.
        writer.Write((byte)0);
      }
      // Write out _repeatable to the supplied writer.
      writer.Write(_repeatable);
      // Write the string size followed by bytes for titleKey.
      if (_titleKey != null) {
        byte[] _titleKey_bytes = Encoding.UTF8.GetBytes(_titleKey);
        writer.Write((byte)_titleKey_bytes.Length);
        writer.Write(_titleKey_bytes);
      } else {
        writer.Write((byte)0);
      }
      // Write the string size followed by bytes for descriptionKey.
      if (_descriptionKey != null) {
        byte[] _descriptionKey_bytes = Encoding.UTF8.GetBytes(_descriptionKey);
        writer.Write((byte)_descriptionKey_bytes.Length);
        writer.Write(_descriptionKey_bytes);
      } else {
        writer.Write((byte)0);
      }
      // Write the string size followed by bytes for iconImage.
      if (_iconImage != null) {
        byte[] _iconImage_bytes = Encoding.UTF8.GetBytes(_iconImage);
        writer.Write((byte)_iconImage_bytes.Length);
        writer.Write(_iconImage_bytes);
      } else {
        writer.Write((byte)0);
      }
      // Write the string size followed by bytes for cellType.
      if (_cellType != null) {
        byte[] _cellType_bytes = Encoding.UTF8.GetBytes(_cellType);
        writer.Write((byte)_cellType_bytes.Length);
        writer.Write(_cellType_bytes);
      } else {
        writer.Write((byte)0);
      }
      // Write the string size followed by bytes for link.
      if (_link != null) {
        byte[] _link_bytes = Encoding.UTF8.GetBytes(_link);
        writer.Write((byte)_link_bytes.Length);
        writer.Write(_link_bytes);
      } else {
        writer.Write((byte)0);
      }
    }
    // Return the number of bytes required to pack this structure.
    public Int32 Size {
      get {
        Int32 a = 0;
        // One byte for serializing the ruleId's length.
        a += 1;
        // Null contributes only its length byte, matching the single zero byte Pack writes.
        if (ruleId != null) {
          a += Encoding.UTF8.GetByteCount (ruleId);
        }
        // Add in the size of the repeatable
        a += 1;
        // One byte for serializing the titleKey's length.
        a += 1;
        if (titleKey != null) {
          a += Encoding.UTF8.GetByteCount (titleKey);
        }
        // One byte for serializing the descriptionKey's length.
        a += 1;
        if (descriptionKey != null) {
          a += Encoding.UTF8.GetByteCount (descriptionKey);
        }
        // One byte for serializing the iconImage's length.
        a += 1;
        if (iconImage != null) {
          a += Encoding.UTF8.GetByteCount (iconImage);
        }
        // One byte for serializing the cellType's length.
        a += 1;
        if (cellType != null) {
          a += Encoding.UTF8.GetByteCount (cellType);
        }
        // One byte for serializing the link's length.
        a += 1;
        if (link != null) {
          a += Encoding.UTF8.GetByteCount (link);
        }
        return a;
      }
    }
    /// <summary>
    /// Compares element by element with Equals, so element order matters. Two null lists are equal,
    /// and null never equals an empty list.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a1, a2))
        return true;
      if (object.ReferenceEquals(a1, null) ||
          object.ReferenceEquals(a2, null))
        return false;
      // Length checks.
      if (a1.Count != a2.Count)
        return false;
      // Compare each member.
      for (int i = 0; i < a1.Count; i++)
        if (!a1[i].Equals(a2[i]))
          return false;
      return true;
    }
    /// <summary>
    /// Reference-null is tested first so that comparing two null references does not call Equals on
    /// null.
    /// </summary>
    public static bool operator ==(QuestRule a, QuestRule b) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      // Compare using Equals.
      return a.Equals(b);
    }
    public static bool operator !=(QuestRule a, QuestRule b) {
      return !(a == b);
    }
    public override bool Equals(Object obj) {
      return Equals(obj as QuestRule);
    }
    /// <summary>
    /// Strings are compared ordinally and null differs from empty. All seven fields must match.
    /// </summary>
    public bool Equals(QuestRule p) {
      if (object.ReferenceEquals(p, null))
        return false;
      return String.Equals(this._ruleId, p._ruleId) &&
                this._repeatable.Equals(p._repeatable) &&
                String.Equals(this._titleKey, p._titleKey) &&
                String.Equals(this._descriptionKey, p._descriptionKey) &&
                String.Equals(this._iconImage, p._iconImage) &&
                String.Equals(this._cellType, p._cellType) &&
                String.Equals(this._link, p._link);
    }
    /// <summary>
    /// Only repeatable feeds the hash. Rules that are equal always share repeatable, so equal rules
    /// still hash alike, but many rules share one of two hash values.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _repeatable.GetHashCode();
        return hash;
      }
    }
  }
  // Code for the message QuestNoticesUpdated:
  public class QuestNoticesUpdated {
    private QuestNotice[] _notices;
    public QuestNoticesUpdated() {
    }
    public QuestNoticesUpdated(QuestNotice[] notices) {
      this.notices = notices;
    }
    // Construct an instance of QuestNoticesUpdated and fill it with data from the supplied stream.
    public QuestNoticesUpdated(System.IO.Stream stream) {
      Unpack (stream);
    }
    // Construct an instance of QuestNoticesUpdated and fill it with data from the supplied reader.
    public QuestNoticesUpdated(System.IO.BinaryReader reader) {
      Unpack (reader);
    }
    public QuestNotice[] notices {
      get {
        return _notices;
      }
      set {
        // The count goes out as one byte, so at most 255 notices fit. A null array is allowed and
        // packs as zero.
        if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("notices variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _notices = value;
      }
    }
    // Initialize the structure with the given values.
    public QuestNoticesUpdated Initialize(QuestNotice[] notices) {
      this.notices = notices;
      return this;
    }
    // Unpack the structure from the supplied stream.
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    // Unpack the structure from the supplied reader.
    public void Unpack(System.IO.BinaryReader reader) {
      // Each QuestNotice reads its own bytes from the shared reader, so the elements must be read
      // one after another in order. An empty or null list both come back as an empty array, not
      // null.
      int notices_length = reader.ReadByte();
      _notices = new QuestNotice[notices_length];
      for (int notices_index = 0; notices_index < notices_length; notices_index++) {
        _notices[notices_index] = new QuestNotice (reader);
      }
    }
    // Pack the structure into the supplied stream.
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack (writer);
    }
    // Pack the structure into the supplied writer.
    public void Pack(System.IO.BinaryWriter writer) {
      // Write the array size followed by the array members for notices.
      if (_notices != null) {
        // The setter keeps Length at or below 255, so the byte cast holds the exact count.
        writer.Write((byte)_notices.Length);
        for (int notices_index = 0; notices_index < _notices.Length; notices_index++) {
          // Throw an exception on null array members.
          if (_notices[notices_index] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _notices[notices_index].Pack (writer);
        }
      } else {
        writer.Write((byte)0);
      }
    }
    // Return the number of bytes required to pack this structure.
    public Int32 Size {
      get {
        Int32 a = 0;
        // One byte for serializing the notices's length.
        a += 1;
        if (notices != null) {
          // Add up the size of each element.
          for (int notices_index = 0; notices_index < _notices.Length; notices_index++) {
            // Throw an exception on null members.
            if (notices[notices_index] == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            a += _notices[notices_index].Size;
          }
        }
        return a;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a1, a2))
        return true;
      if (object.ReferenceEquals(a1, null) ||
          object.ReferenceEquals(a2, null))
        return false;
      // Length checks.
      if (a1.Count != a2.Count)
        return false;
      // Compare each member.
      for (int i = 0; i < a1.Count; i++)
        if (!a1[i].Equals(a2[i]))
          return false;
      return true;
    }
    public static bool operator ==(QuestNoticesUpdated a, QuestNoticesUpdated b) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      // Compare using Equals.
      return a.Equals(b);
    }
    public static bool operator !=(QuestNoticesUpdated a, QuestNoticesUpdated b) {
      return !(a == b);
    }
    public override bool Equals(Object obj) {
      return Equals(obj as QuestNoticesUpdated);
    }
    public bool Equals(QuestNoticesUpdated p) {
      if (object.ReferenceEquals(p, null))
        return false;
      // Equality compares notices in order using QuestNotice.Equals.
      return QuestNoticesUpdated.ArrayEquals(this._notices, p._notices);
    }
    /// <summary>
    /// Returns a constant, which keeps the hash consistent with Equals whatever the array holds.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        return hash;
      }
    }
  }
  // Code for the message QuestRulesUpdated:
  public class QuestRulesUpdated {
    private QuestRule[] _rules;
    public QuestRulesUpdated() {
    }
    public QuestRulesUpdated(QuestRule[] rules) {
      this.rules = rules;
    }
    // Construct an instance of QuestRulesUpdated and fill it with data from the supplied stream.
    public QuestRulesUpdated(System.IO.Stream stream) {
      Unpack (stream);
    }
    // Construct an instance of QuestRulesUpdated and fill it with data from the supplied reader.
    public QuestRulesUpdated(System.IO.BinaryReader reader) {
      Unpack (reader);
    }
    public QuestRule[] rules {
      get {
        return _rules;
      }
      set {
        // The count is written as one byte, so more than 255 rules cannot be framed.
        if (value != null && value.LongLength > 255) {
          throw new System.ArgumentException("rules variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _rules = value;
      }
    }
    // Initialize the structure with the given values.
    public QuestRulesUpdated Initialize(QuestRule[] rules) {
      this.rules = rules;
      return this;
    }
    // Unpack the structure from the supplied stream.
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    // Unpack the structure from the supplied reader.
    public void Unpack(System.IO.BinaryReader reader) {
      // Each rule consumes its own variable-length bytes, so the rules must be read in sequence
      // from the same reader.
      int rules_length = reader.ReadByte();
      _rules = new QuestRule[rules_length];
      for (int rules_index = 0; rules_index < rules_length; rules_index++) {
        _rules[rules_index] = new QuestRule (reader);
      }
    }
    // Pack the structure into the supplied stream.
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack (writer);
    }
    // Pack the structure into the supplied writer.
    public void Pack(System.IO.BinaryWriter writer) {
      // Write the array size followed by the array members for rules.
      if (_rules != null) {
        // The setter limits Length to 255, so this cast does not wrap.
        writer.Write((byte)_rules.Length);
        for (int rules_index = 0; rules_index < _rules.Length; rules_index++) {
          // Throw an exception on null array members.
          if (_rules[rules_index] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _rules[rules_index].Pack (writer);
        }
      } else {
        writer.Write((byte)0);
      }
    }
    // Return the number of bytes required to pack this structure.
    public Int32 Size {
      get {
        Int32 a = 0;
        // One byte for serializing the rules's length.
        a += 1;
        if (rules != null) {
          // Add up the size of each element.
          for (int rules_index = 0; rules_index < _rules.Length; rules_index++) {
            // Throw an exception on null members.
            if (rules[rules_index] == null) {
              throw new System.InvalidOperationException("Messages may not have null members.");
            }
            a += _rules[rules_index].Size;
          }
        }
        return a;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a1, a2))
        return true;
      if (object.ReferenceEquals(a1, null) ||
          object.ReferenceEquals(a2, null))
        return false;
      // Length checks.
      if (a1.Count != a2.Count)
        return false;
      // Compare each member.
      for (int i = 0; i < a1.Count; i++)
        if (!a1[i].Equals(a2[i]))
          return false;
      return true;
    }
    public static bool operator ==(QuestRulesUpdated a, QuestRulesUpdated b) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      // Compare using Equals.
      return a.Equals(b);
    }
    public static bool operator !=(QuestRulesUpdated a, QuestRulesUpdated b) {
      return !(a == b);
    }
    public override bool Equals(Object obj) {
      return Equals(obj as QuestRulesUpdated);
    }
    public bool Equals(QuestRulesUpdated p) {
      if (object.ReferenceEquals(p, null))
        return false;
      return QuestRulesUpdated.ArrayEquals(this._rules, p._rules);
    }
    /// <summary>
    /// Constant hash. It is consistent with Equals but puts every instance in the same bucket.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        return hash;
      }
    }
  }
  /// <summary>
  /// A consumed notice, identified by target and titleKey. Each is a length-prefixed UTF-8 string
  /// of up to 255 bytes.
  /// </summary>
  public class ConsumeQuestNotice {
    private string _target;
    private string _titleKey;
    public ConsumeQuestNotice() {
    }
    public ConsumeQuestNotice(string target, string titleKey) {
      this.target = target;
      this.titleKey = titleKey;
    }
    // Construct an instance of ConsumeQuestNotice and fill it with data from the supplied stream.
    public ConsumeQuestNotice(System.IO.Stream stream) {
      Unpack (stream);
    }
    // Construct an instance of ConsumeQuestNotice and fill it with data from the supplied reader.
    public ConsumeQuestNotice(System.IO.BinaryReader reader) {
      Unpack (reader);
    }
    public string target {
      get {
        return _target;
      }
      set {
        // The byte limit matches the one-byte length prefix that Pack writes.
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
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
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("titleKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _titleKey = value;
      }
    }
    // Initialize the structure with the given values.
    public ConsumeQuestNotice Initialize(string target,  string titleKey) {
      this.target = target;
      this.titleKey = titleKey;
      return this;
    }
    // Unpack the structure from the supplied stream.
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    // Unpack the structure from the supplied reader.
    public void Unpack(System.IO.BinaryReader reader) {
      // target is read before titleKey, matching the order Pack writes them.
      int _target_length = reader.ReadByte();
      byte[] _target_bytes = reader.ReadBytes(_target_length);
      // An empty target on the wire always becomes "", even when the sender had null.
      _target = Encoding.UTF8.GetString(_target_bytes);
      int _titleKey_length = reader.ReadByte();
      byte[] _titleKey_bytes = reader.ReadBytes(_titleKey_length);
      _titleKey = Encoding.UTF8.GetString(_titleKey_bytes);
    }
    // Pack the structure into the supplied stream.
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack (writer);
    }
    // Pack the structure into the supplied writer.
    public void Pack(System.IO.BinaryWriter writer) {
      // Write the string size followed by bytes for target.
      if (_target != null) {
        byte[] _target_bytes = Encoding.UTF8.GetBytes(_target);
        writer.Write((byte)_target_bytes.Length);
        writer.Write(_target_bytes);
      } else {
        writer.Write((byte)0);
      }
      // Write the string size followed by bytes for titleKey.
      if (_titleKey != null) {
        byte[] _titleKey_bytes = Encoding.UTF8.GetBytes(_titleKey);
        writer.Write((byte)_titleKey_bytes.Length);
        writer.Write(_titleKey_bytes);
      } else {
        writer.Write((byte)0);
      }
    }
    // Return the number of bytes required to pack this structure.
    public Int32 Size {
      get {
        Int32 a = 0;
        // One byte for serializing the target's length.
        a += 1;
        if (target != null) {
          a += Encoding.UTF8.GetByteCount (target);
        }
        // One byte for serializing the titleKey's length.
        a += 1;
        if (titleKey != null) {
          a += Encoding.UTF8.GetByteCount (titleKey);
        }
        return a;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a1, a2))
        return true;
      if (object.ReferenceEquals(a1, null) ||
          object.ReferenceEquals(a2, null))
        return false;
      // Length checks.
      if (a1.Count != a2.Count)
        return false;
      // Compare each member.
      for (int i = 0; i < a1.Count; i++)
        if (!a1[i].Equals(a2[i]))
          return false;
      return true;
    }
    public static bool operator ==(ConsumeQuestNotice a, ConsumeQuestNotice b) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      // Compare using Equals.
      return a.Equals(b);
    }
    public static bool operator !=(ConsumeQuestNotice a, ConsumeQuestNotice b) {
      return !(a == b);
    }
    public override bool Equals(Object obj) {
      return Equals(obj as ConsumeQuestNotice);
    }
    public bool Equals(ConsumeQuestNotice p) {
      if (object.ReferenceEquals(p, null))
        return false;
      return String.Equals(this._target, p._target) &&
                String.Equals(this._titleKey, p._titleKey);
    }
    /// <summary>
    /// Constant hash, consistent with Equals, which compares both strings.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        return hash;
      }
    }
  }
  /// <summary>
  /// An event name sent as a single length-prefixed UTF-8 string.
  /// </summary>
  public class FireEvent {
    private string _eventName;
    public FireEvent() {
    }
    public FireEvent(string eventName) {
      this.eventName = eventName;
    }
    // Construct an instance of FireEvent and fill it with data from the supplied stream.
    public FireEvent(System.IO.Stream stream) {
      Unpack (stream);
    }
    // Construct an instance of FireEvent and fill it with data from the supplied reader.
    public FireEvent(System.IO.BinaryReader reader) {
      Unpack (reader);
    }
    public string eventName {
      get {
        return _eventName;
      }
      set {
        // eventName must fit in 255 UTF-8 bytes because its length is sent as one byte.
        if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("eventName string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _eventName = value;
      }
    }
    // Initialize the structure with the given values.
    public FireEvent Initialize(string eventName) {
      this.eventName = eventName;
      return this;
    }
    // Unpack the structure from the supplied stream.
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    // Unpack the structure from the supplied reader.
    public void Unpack(System.IO.BinaryReader reader) {
      int _eventName_length = reader.ReadByte();
      byte[] _eventName_bytes = reader.ReadBytes(_eventName_length);
      _eventName = Encoding.UTF8.GetString(_eventName_bytes);
    }
    // Pack the structure into the supplied stream.
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack (writer);
    }
    // Pack the structure into the supplied writer.
    public void Pack(System.IO.BinaryWriter writer) {
      // Write the string size followed by bytes for eventName.
      if (_eventName != null) {
        byte[] _eventName_bytes = Encoding.UTF8.GetBytes(_eventName);
        writer.Write((byte)_eventName_bytes.Length);
        writer.Write(_eventName_bytes);
      } else {
        writer.Write((byte)0);
      }
    }
    // Return the number of bytes required to pack this structure.
    public Int32 Size {
      get {
        Int32 a = 0;
        // One byte for serializing the eventName's length.
        a += 1;
        if (eventName != null) {
          a += Encoding.UTF8.GetByteCount (eventName);
        }
        return a;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a1, a2))
        return true;
      if (object.ReferenceEquals(a1, null) ||
          object.ReferenceEquals(a2, null))
        return false;
      // Length checks.
      if (a1.Count != a2.Count)
        return false;
      // Compare each member.
      for (int i = 0; i < a1.Count; i++)
        if (!a1[i].Equals(a2[i]))
          return false;
      return true;
    }
    public static bool operator ==(FireEvent a, FireEvent b) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      // Compare using Equals.
      return a.Equals(b);
    }
    public static bool operator !=(FireEvent a, FireEvent b) {
      return !(a == b);
    }
    public override bool Equals(Object obj) {
      return Equals(obj as FireEvent);
    }
    public bool Equals(FireEvent p) {
      if (object.ReferenceEquals(p, null))
        return false;
      return String.Equals(this._eventName, p._eventName);
    }
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        return hash;
      }
    }
  }
  /// <summary>
  /// Carries one flag, packed as a single byte by BinaryWriter.Write(bool).
  /// </summary>
  public class RequestQuestNotices {
    private bool _force;
    public RequestQuestNotices() {
    }
    public RequestQuestNotices(bool force) {
      this.force = force;
    }
    // Construct an instance of RequestQuestNotices and fill it with data from the supplied stream.
    public RequestQuestNotices(System.IO.Stream stream) {
      Unpack (stream);
    }
    // Construct an instance of RequestQuestNotices and fill it with data from the supplied reader.
    public RequestQuestNotices(System.IO.BinaryReader reader) {
      Unpack (reader);
    }
    public bool force {
      get {
        return _force;
      }
      set {
        _force = value;
      }
    }
    // Initialize the structure with the given values.
    public RequestQuestNotices Initialize(bool force) {
      this.force = force;
      return this;
    }
    // Unpack the structure from the supplied stream.
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    // Unpack the structure from the supplied reader.
    public void Unpack(System.IO.BinaryReader reader) {
      // ReadBoolean treats any nonzero byte as true.
      _force = reader.ReadBoolean();
    }
    // Pack the structure into the supplied stream.
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack (writer);
    }
    // Pack the structure into the supplied writer.
    public void Pack(System.IO.BinaryWriter writer) {
      // Write out _force to the supplied writer.
      writer.Write(_force);
    }
    // Return the number of bytes required to pack this structure.
    public Int32 Size {
      get {
        Int32 a = 0;
        // Add in the size of the force
        a += 1;
        return a;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a1, a2))
        return true;
      if (object.ReferenceEquals(a1, null) ||
          object.ReferenceEquals(a2, null))
        return false;
      // Length checks.
      if (a1.Count != a2.Count)
        return false;
      // Compare each member.
      for (int i = 0; i < a1.Count; i++)
        if (!a1[i].Equals(a2[i]))
          return false;
      return true;
    }
    public static bool operator ==(RequestQuestNotices a, RequestQuestNotices b) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      // Compare using Equals.
      return a.Equals(b);
    }
    public static bool operator !=(RequestQuestNotices a, RequestQuestNotices b) {
      return !(a == b);
    }
    public override bool Equals(Object obj) {
      return Equals(obj as RequestQuestNotices);
    }
    public bool Equals(RequestQuestNotices p) {
      if (object.ReferenceEquals(p, null))
        return false;
      return this._force.Equals(p._force);
    }
    /// <summary>
    /// The hash follows force, the only field Equals compares.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _force.GetHashCode();
        return hash;
      }
    }
  }
  /// <summary>
  /// Same layout as RequestQuestNotices: a single bool byte.
  /// </summary>
  public class RequestQuestRules {
    private bool _force;
    public RequestQuestRules() {
    }
    public RequestQuestRules(bool force) {
      this.force = force;
    }
    // Construct an instance of RequestQuestRules and fill it with data from the supplied stream.
    public RequestQuestRules(System.IO.Stream stream) {
      Unpack (stream);
    }
    // Construct an instance of RequestQuestRules and fill it with data from the supplied reader.
    public RequestQuestRules(System.IO.BinaryReader reader) {
      Unpack (reader);
    }
    public bool force {
      get {
        return _force;
      }
      set {
        _force = value;
      }
    }
    // Initialize the structure with the given values.
    public RequestQuestRules Initialize(bool force) {
      this.force = force;
      return this;
    }
    // Unpack the structure from the supplied stream.
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    // Unpack the structure from the supplied reader.
    public void Unpack(System.IO.BinaryReader reader) {
      // Any nonzero byte reads back as true.
      _force = reader.ReadBoolean();
    }
    // Pack the structure into the supplied stream.
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack (writer);
    }
    // Pack the structure into the supplied writer.
    public void Pack(System.IO.BinaryWriter writer) {
      // Write out _force to the supplied writer.
      writer.Write(_force);
    }
    // Return the number of bytes required to pack this structure.
    public Int32 Size {
      // A single byte for the flag, so the size is fixed at 1.
      get {
        Int32 a = 0;
        // Add in the size of the force
        a += 1;
        return a;
      }
    }
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a1, a2))
        return true;
      if (object.ReferenceEquals(a1, null) ||
          object.ReferenceEquals(a2, null))
        return false;
      // Length checks.
      if (a1.Count != a2.Count)
        return false;
      // Compare each member.
      for (int i = 0; i < a1.Count; i++)
        if (!a1[i].Equals(a2[i]))
          return false;
      return true;
    }
    public static bool operator ==(RequestQuestRules a, RequestQuestRules b) {
      // Null checks and reference checks.
      if (object.ReferenceEquals(a, null))
        return object.ReferenceEquals(b, null);
      // Compare using Equals.
      return a.Equals(b);
    }
    public static bool operator !=(RequestQuestRules a, RequestQuestRules b) {
      return !(a == b);
    }
    public override bool Equals(Object obj) {
      return Equals(obj as RequestQuestRules);
    }
    public bool Equals(RequestQuestRules p) {
      if (object.ReferenceEquals(p, null))
        return false;
      return this._force.Equals(p._force);
    }
    /// <summary>
    /// Hash and Equals both depend only on force.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _force.GetHashCode();
        return hash;
      }
    }
  }
}
