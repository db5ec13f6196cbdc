/*
 * Defines two small records, each built from floats and one length-prefixed UTF-8 string, and a
 * tagged union that can hold one of them. Each record packs its fields to a BinaryWriter in
 * declaration order and unpacks them in that same order, with Size computing the exact byte count
 * Pack produces. The union writes a one-byte tag first and then, only when the tag selects a
 * payload, that payload's bytes, so a reader needs the tag before it knows whether more data
 * follows. Equality compares all fields, while the two records' hashes leave out their strings.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MetaGame{

  /// <summary>
  /// Packs as a 4-byte float, then a one-byte length and the UTF-8 name, then another 4-byte float.
  /// </summary>
  public class ZoneFxZoneDef {
    private Single _Cooldown;
    private string _ItemName;
    private Single _InvulnerabilityDuration;

    public ZoneFxZoneDef() {
    }

    public ZoneFxZoneDef(
      Single Cooldown,
      string ItemName,
      Single InvulnerabilityDuration)
    {
      this.Cooldown = Cooldown;
      this.ItemName = ItemName;
      this.InvulnerabilityDuration = InvulnerabilityDuration;
    }

    public ZoneFxZoneDef(Stream stream)
    {
      Unpack(stream);
    }

    public ZoneFxZoneDef(BinaryReader reader)
    {
      Unpack(reader);
    }

    public Single Cooldown {
      get { return _Cooldown; }
      set {
        this._Cooldown = value;
      }
    }
    public string ItemName {
      get { return _ItemName; }
      set {
        // The limit is counted in UTF-8 bytes so the length fits the single prefix byte; null and
        // empty names pass without counting.
        if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("ItemName string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._ItemName = value;
      }
    }
    public Single InvulnerabilityDuration {
      get { return _InvulnerabilityDuration; }
      set {
        this._InvulnerabilityDuration = value;
      }
    }

    public ZoneFxZoneDef Initialize(
      Single Cooldown,
      string ItemName,
      Single InvulnerabilityDuration)
    {
      this.Cooldown = Cooldown;
      this.ItemName = ItemName;
      this.InvulnerabilityDuration = InvulnerabilityDuration;
      return this;
    }

    public void Unpack(Stream stream)
    {
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // Fields are read in the order Pack writes them, each Single taking 4 bytes. The name goes
      // straight into the field, so a zero length gives an empty string, not null.
      _Cooldown = reader.ReadSingle();
      int ItemNameLength = reader.ReadByte();
      var ItemNameBytes = reader.ReadBytes(ItemNameLength);
      _ItemName = System.Text.Encoding.UTF8.GetString(ItemNameBytes);
      _InvulnerabilityDuration = reader.ReadSingle();
    }

    public void Pack (Stream stream)
    {
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      writer.Write(_Cooldown);
      if (_ItemName != null) {
        var ItemNameBytes = System.Text.Encoding.UTF8.GetBytes(_ItemName);
        writer.Write((byte)ItemNameBytes.Length);
        writer.Write(ItemNameBytes);
      }
      else {
        writer.Write((byte)0);
      }
      writer.Write(_InvulnerabilityDuration);
    }

    public int Size {
      get {
        {
          // For ItemName "orb" this is 4 + 1 + 3 + 4 = 12 bytes; a null name still costs its
          // length byte.
          int size = 0;
          // Cooldown
          size += sizeof(Single);
          // ItemName
          size += sizeof(byte);
          if (ItemName != null) {
            size += System.Text.Encoding.UTF8.GetByteCount(ItemName);
          }
          // InvulnerabilityDuration
          size += sizeof(Single);
          return size;
        }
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

    public static bool operator ==(ZoneFxZoneDef a, ZoneFxZoneDef b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ZoneFxZoneDef a, ZoneFxZoneDef b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as ZoneFxZoneDef);
    }

    public bool Equals(ZoneFxZoneDef p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      // Float Equals treats NaN as equal to NaN, unlike ==. A null _ItemName equals only another null.
      return
        (_Cooldown.Equals(p._Cooldown)) &&
        (String.Equals(_ItemName, p._ItemName)) &&
        (_InvulnerabilityDuration.Equals(p._InvulnerabilityDuration));
    }

    public override int GetHashCode() {
      unchecked {
        // ItemName is not hashed; both hashed floats are also compared in Equals, so equal
        // definitions still hash alike.
        int hash = 17;
        hash = hash * 23 + _Cooldown.GetHashCode();
        hash = hash * 23 + _InvulnerabilityDuration.GetHashCode();
        return hash;
      }
    }
  } // end class ZoneFxZoneDef

  /// <summary>
  /// Packs as a 4-byte float followed by a one-byte length and the UTF-8 sequence string; it is the
  /// only payload the union below can hold.
  /// </summary>
  public class ZoneFxDisableDef {
    private Single _DisableDuration;
    private string _DisableSequence;

    public ZoneFxDisableDef() {
    }

    public ZoneFxDisableDef(
      Single DisableDuration,
      string DisableSequence)
    {
      this.DisableDuration = DisableDuration;
      this.DisableSequence = DisableSequence;
    }

    public ZoneFxDisableDef(Stream stream)
    {
      Unpack(stream);
    }

    public ZoneFxDisableDef(BinaryReader reader)
    {
      Unpack(reader);
    }

    public Single DisableDuration {
      get { return _DisableDuration; }
      set {
        this._DisableDuration = value;
      }
    }
    public string DisableSequence {
      get { return _DisableSequence; }
      set {
        if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new ArgumentException("DisableSequence string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        this._DisableSequence = value;
      }
    }

    public ZoneFxDisableDef Initialize(
      Single DisableDuration,
      string DisableSequence)
    {
      this.DisableDuration = DisableDuration;
      this.DisableSequence = DisableSequence;
      return this;
    }

    public void Unpack(Stream stream)
    {
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      _DisableDuration = reader.ReadSingle();
      // A zero length byte, whether packed from a null or an empty string, reads back as an empty
      // string.
      int DisableSequenceLength = reader.ReadByte();
      var DisableSequenceBytes = reader.ReadBytes(DisableSequenceLength);
      _DisableSequence = System.Text.Encoding.UTF8.GetString(DisableSequenceBytes);
    }

    public void Pack (Stream stream)
    {
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      writer.Write(_DisableDuration);
      if (_DisableSequence != null) {
        var DisableSequenceBytes = System.Text.Encoding.UTF8.GetBytes(_DisableSequence);
        writer.Write((byte)DisableSequenceBytes.Length);
        writer.Write(DisableSequenceBytes);
      }
      else {
        writer.Write((byte)0);
      }
    }

    public int Size {
      get {
        {
          // For DisableSequence "ab" this gives 4 + 1 + 2 = 7 bytes.
          int size = 0;
          // DisableDuration
          size += sizeof(Single);
          // DisableSequence
          size += sizeof(byte);
          if (DisableSequence != null) {
            size += System.Text.Encoding.UTF8.GetByteCount(DisableSequence);
          }
          return size;
        }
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

    public static bool operator ==(ZoneFxDisableDef a, ZoneFxDisableDef b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ZoneFxDisableDef a, ZoneFxDisableDef b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as ZoneFxDisableDef);
    }

    public bool Equals(ZoneFxDisableDef p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      // Durations compare with float Equals, so NaN equals NaN; the strings compare by ordinal
      // value, and a null equals only another null.
      return
        (_DisableDuration.Equals(p._DisableDuration)) &&
        (String.Equals(_DisableSequence, p._DisableSequence));
    }

    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _DisableDuration.GetHashCode();
        return hash;
      }
    }
  } // end class ZoneFxDisableDef

  /// <summary>
  /// Stores one value together with a tag naming its kind. The tag starts as INVALID, meaning
  /// nothing is held, and each read or write of the payload is gated on the tag.
  /// </summary>
  public class ZoneFxActionDef {
    private object _state;

    public enum Tag {
      Disable = 0,
      /// <summary>
      /// 255 is the largest byte value, so every tag, this one included, packs into the single tag
      /// byte.
      /// </summary>
      INVALID = 255
    }
    private Tag _tag = Tag.INVALID;

    public ZoneFxActionDef() {
    }

    public ZoneFxActionDef(Stream stream)
    {
      Unpack(stream);
    }

    public ZoneFxActionDef(BinaryReader reader)
    {
      Unpack(reader);
    }

    public Tag GetTag() {
      return _tag;
    }

    public object GetState() {
      return _state;
    }

    public ZoneFxDisableDef Disable {
      get {
        // Reading through the wrong tag throws rather than returning null, so a caller branches on
        // GetTag before reading.
        if (_tag != Tag.Disable) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"Disable\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (ZoneFxDisableDef)_state;
      }
      set {
        // Assigning null resets the tag to INVALID, so through this setter a null state never
        // travels with the Disable tag.
        _tag = (value != null ? Tag.Disable : Tag.INVALID);
        _state = value;
      }
    }

    public ZoneFxActionDef Initialize<T>(T state) {
      _state = state;
      // The check uses the compile-time type argument, not the runtime type.
      // Initialize<object>(def) ends INVALID with no state, while
      // Initialize<ZoneFxDisableDef>(null) sets the Disable tag with a null state, which Pack and
      // Size then reject.
      if (typeof(T) == typeof(ZoneFxDisableDef)) {
        _tag = Tag.Disable;
      }
      else {
        _state = null;
        _tag = Tag.INVALID;
      }
      return this;
    }

    public void Unpack(Stream stream)
    {
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // The raw byte is cast without a range check, so a value such as 7 becomes a tag that names
      // no member.
      Tag tempTag = (Tag)reader.ReadByte();
      switch (tempTag) {
        case Tag.Disable:
          Disable = new ZoneFxDisableDef(reader);
          break;
        // Any tag other than Disable, including INVALID and unnamed values, has no payload, so
        // nothing more is read and the next bytes belong to whatever follows in the stream.
        default:
          break;
      }
      // Stored after the switch so an unnamed byte is kept as it is; Pack later writes that same
      // byte back with no payload.
      _tag = tempTag;
    }

    public void Pack (Stream stream)
    {
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      // The tag goes first because Unpack needs it to decide whether a payload follows.
      writer.Write((byte)GetTag());
      switch (GetTag()) {
        case Tag.Disable:
          // Reached only when the tag is Disable but the state is null, as after
          // Initialize<ZoneFxDisableDef>(null); the tag byte has already been written by then.
          if (Disable == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          Disable.Pack(writer);
          break;
        default:
          break;
      }
    }

    public int Size {
      get {
        {
          // Starts at 1 for the tag byte; a Disable holding sequence "ab" totals 1 + 4 + 1 + 2 = 8
          // bytes, and any other tag stays at 1.
          int size = 1;
          switch (GetTag()) {
            case Tag.Disable:
              if (Disable == null) {
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += Disable.Size;
              break;
            default:
              break;
          }
          return size;
        }
      }
    }

    public static bool operator ==(ZoneFxActionDef a, ZoneFxActionDef b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ZoneFxActionDef a, ZoneFxActionDef b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as ZoneFxActionDef);
    }

    public bool Equals(ZoneFxActionDef p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      // object.Equals handles a null state on either side and otherwise calls the payload's own
      // Equals, so two Disable unions with equal definitions compare equal.
      return
        (_tag == p._tag) &&
        (object.Equals(_state, p._state));
    }

    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _tag.GetHashCode();
        // A null state adds 0, so an INVALID union hashes from its tag alone.
        hash = hash * 23 + (_state == null ? 0 : _state.GetHashCode());
        return hash;
      }
    }
  } // end class ZoneFxActionDef

} // end namespace MetaGame
