/*
 * Defines small message classes that each hold a few byte, bool, float or enum fields and turn
 * them into a fixed-length binary record and back. Pack writes the fields in declaration order and
 * Unpack reads them back in the same order, so the two methods and the Size constant must change
 * together whenever a field is added, removed or reordered. Enums and bools each take one byte, so
 * every record except ThrottleUpdated's is made only of single bytes. Each class also offers value
 * equality over all its fields, a matching hash, a chaining Initialize and a generic list
 * comparer.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {
  /// <summary>
  /// Message with a player id, a bay type and a bay action state, serialized as three single bytes
  /// in that order.
  /// </summary>
  public class BayUpdated {
    private byte _playerId;
    private byte _bayType;
    private BayActionState _bayActionState;
    
    /// <summary>
    /// Leaves every field at its default, so a fresh instance packs as three zero bytes until
    /// properties are set or Unpack fills it.
    /// </summary>
    public BayUpdated() {
    }
    
    /// <summary>
    /// Assigns through the properties, so the result is the same as calling Initialize on an empty
    /// instance.
    /// </summary>
    public BayUpdated(
        byte playerId,
        byte bayType,
        BayActionState bayActionState) {
      this.playerId = playerId;
      this.bayType = bayType;
      this.bayActionState = bayActionState;
    }
    
    /// <summary>
    /// Decodes from the stream's current position, so the stream must already sit at the first of
    /// this message's three bytes.
    /// </summary>
    public BayUpdated(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    /// <summary>
    /// Lets a caller that already holds a reader decode several messages in sequence from one
    /// reader.
    /// </summary>
    public BayUpdated(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    public byte bayType {
      get { return _bayType; }
      set { _bayType = value; }
    }
    
    public BayActionState bayActionState {
      get { return _bayActionState; }
      set { _bayActionState = value; }
    }
    
    /// <summary>
    /// Overwrites all three fields and returns the same instance, so a reused object can be
    /// refilled and handed on in one expression.
    /// </summary>
    public BayUpdated Initialize(
        byte playerId,
        byte bayType,
        BayActionState bayActionState) {
      this.playerId = playerId;
      this.bayType = bayType;
      this.bayActionState = bayActionState;
      return this;
    }
    
    /// <summary>
    /// Wraps the stream in a new BinaryReader that is never disposed, so the caller's stream stays
    /// open and its position ends just past the bytes consumed.
    /// </summary>
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Reads playerId, then bayType, then the action state, mirroring Pack. ReadByte throws
    /// EndOfStreamException if the stream runs out, and any field read before that point has
    /// already been overwritten.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
      _bayType = reader.ReadByte();
      // The cast does not check that the byte names a defined BayActionState member; an undefined
      // value is stored as is.
      _bayActionState = (BayActionState)reader.ReadByte();
    }
    
    /// <summary>
    /// The writer is left undisposed, so this method does not close the caller's stream.
    /// </summary>
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    /// <summary>
    /// Writes one byte per field in the order Unpack reads them; the enum is narrowed to byte, so
    /// only values from 0 to 255 survive the round trip.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_bayType);
      writer.Write((byte)_bayActionState);
    }
    
    /// <summary>
    /// Fixed at 3 because each of the three fields takes one byte in Pack; keep it in step with
    /// Pack and Unpack.
    /// </summary>
    public int Size {
      get {
        return 3;
      }
    }
    
    /// <summary>
    /// Compares two lists element by element in index order using Equals. The same reference,
    /// including both null, gives true; one null list or differing counts give false. A null
    /// element in a1 throws NullReferenceException. Order matters: [1, 2] against [2, 1] fails at
    /// index 0.
    /// </summary>
    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
    
    /// <summary>
    /// A null left operand equals only a null right operand; otherwise the typed Equals compares
    /// fields and returns false for a null right operand.
    /// </summary>
    public static bool operator ==(BayUpdated a, BayUpdated b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      
      return a.Equals(b);
    }
    
    /// <summary>
    /// Defined through ==, so the two operators cannot disagree.
    /// </summary>
    public static bool operator !=(BayUpdated a, BayUpdated b) {
      return !(a == b);
    }
    
    /// <summary>
    /// The as cast turns an object of any other type into null, which the typed overload reports as
    /// unequal.
    /// </summary>
    public override bool Equals(System.Object obj) {
      return Equals(obj as BayUpdated);
    }
    
    /// <summary>
    /// Equal when all three fields match, even for two separately created instances.
    /// </summary>
    public bool Equals(BayUpdated p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      
      return (_playerId.Equals(p._playerId) &&
        _bayType.Equals(p._bayType) &&
        _bayActionState.Equals(p._bayActionState));
    }
    
    /// <summary>
    /// Folds each field into a running value with seed 17 and multiplier 23, letting overflow wrap
    /// inside unchecked. For player 1 and bay type 4 the first steps give 17*23+1 = 392, then
    /// 392*23+4 = 9020, before the state is added. The hash depends on settable properties, so
    /// changing a field after the instance is stored in a hashed collection leaves it filed under
    /// its old hash.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _playerId.GetHashCode();
        hash = hash * 23 + _bayType.GetHashCode();
        hash = hash * 23 + _bayActionState.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Two-byte message that pairs a player id with an enabled flag.
  /// </summary>
  public class GamepadUpdated {
    private byte _playerId;
    private bool _enabled;
    
    /// <summary>
    /// Defaults to player 0 with the flag false.
    /// </summary>
    public GamepadUpdated() {
    }
    
    public GamepadUpdated(
        byte playerId,
        bool enabled) {
      this.playerId = playerId;
      this.enabled = enabled;
    }
    
    public GamepadUpdated(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public GamepadUpdated(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    public bool enabled {
      get { return _enabled; }
      set { _enabled = value; }
    }
    
    /// <summary>
    /// Replaces both fields and returns this instance for chaining.
    /// </summary>
    public GamepadUpdated Initialize(
        byte playerId,
        bool enabled) {
      this.playerId = playerId;
      this.enabled = enabled;
      return this;
    }
    
    /// <summary>
    /// Leaves the reader undisposed, so the stream stays open and advances by the two bytes read.
    /// </summary>
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// ReadBoolean treats any nonzero byte as true, so a received 2 unpacks as true and packs back
    /// as 1.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
      _enabled = reader.ReadBoolean();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    /// <summary>
    /// Write(bool) emits exactly one byte, 1 for true and 0 for false, which is why Size is 2.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_enabled);
    }
    
    /// <summary>
    /// One byte for the player id plus one for the flag.
    /// </summary>
    public int Size {
      get {
        return 2;
      }
    }
    
    /// <summary>
    /// List comparer with the same behaviour as in the other message classes: reference and null
    /// checks first, then counts, then elements in index order.
    /// </summary>
    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
    
    /// <summary>
    /// Null on the left equals only null on the right; any other case goes through the typed
    /// Equals.
    /// </summary>
    public static bool operator ==(GamepadUpdated a, GamepadUpdated b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      
      return a.Equals(b);
    }
    
    public static bool operator !=(GamepadUpdated a, GamepadUpdated b) {
      return !(a == b);
    }
    
    public override bool Equals(System.Object obj) {
      return Equals(obj as GamepadUpdated);
    }
    
    /// <summary>
    /// Both the player id and the flag must match.
    /// </summary>
    public bool Equals(GamepadUpdated p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      
      return (_playerId.Equals(p._playerId) &&
        _enabled.Equals(p._enabled));
    }
    
    /// <summary>
    /// A bool adds 1 for true and 0 for false, so player 2 with the flag set hashes to
    /// (17*23+2)*23+1 = 9040.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _playerId.GetHashCode();
        hash = hash * 23 + _enabled.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Has the same two-byte layout as GamepadUpdated and carries no type tag, so the bytes alone do
  /// not tell the two messages apart.
  /// </summary>
  public class ThrottleEnabled {
    private byte _playerId;
    private bool _enabled;
    
    /// <summary>
    /// Defaults to player 0 with the flag false.
    /// </summary>
    public ThrottleEnabled() {
    }
    
    public ThrottleEnabled(
        byte playerId,
        bool enabled) {
      this.playerId = playerId;
      this.enabled = enabled;
    }
    
    /// <summary>
    /// Decodes from the stream's current position.
    /// </summary>
    public ThrottleEnabled(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public ThrottleEnabled(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    public bool enabled {
      get { return _enabled; }
      set { _enabled = value; }
    }
    
    /// <summary>
    /// Replaces both fields and returns this instance.
    /// </summary>
    public ThrottleEnabled Initialize(
        byte playerId,
        bool enabled) {
      this.playerId = playerId;
      this.enabled = enabled;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Reads the player id first, then the flag. A stream that ends after the id throws
    /// EndOfStreamException with _playerId already replaced.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
      _enabled = reader.ReadBoolean();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    /// <summary>
    /// Writes in the same order Unpack reads, two bytes in all.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_enabled);
    }
    
    public int Size {
      get {
        return 2;
      }
    }
    
    /// <summary>
    /// Returns true for the same list or two null lists and false when only one is null. Otherwise
    /// elements must match pairwise by Equals.
    /// </summary>
    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
    
    public static bool operator ==(ThrottleEnabled a, ThrottleEnabled b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      
      return a.Equals(b);
    }
    
    public static bool operator !=(ThrottleEnabled a, ThrottleEnabled b) {
      return !(a == b);
    }
    
    public override bool Equals(System.Object obj) {
      return Equals(obj as ThrottleEnabled);
    }
    
    /// <summary>
    /// The player id and the flag must both match.
    /// </summary>
    public bool Equals(ThrottleEnabled p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      
      return (_playerId.Equals(p._playerId) &&
        _enabled.Equals(p._enabled));
    }
    
    /// <summary>
    /// Player 0 with the flag false hashes to (17*23+0)*23+0 = 8993.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _playerId.GetHashCode();
        hash = hash * 23 + _enabled.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// The only message here with a multi-byte field: a one-byte player id followed by a four-byte
  /// float.
  /// </summary>
  public class ThrottleUpdated {
    private byte _playerId;
    /// <summary>
    /// Stored exactly as given; no range check or clamp is applied before packing.
    /// </summary>
    private float _value;
    
    public ThrottleUpdated() {
    }
    
    public ThrottleUpdated(
        byte playerId,
        float value) {
      this.playerId = playerId;
      this.value = value;
    }
    
    public ThrottleUpdated(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public ThrottleUpdated(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    public float value {
      get { return _value; }
      set { _value = value; }
    }
    
    /// <summary>
    /// Replaces both fields and returns this instance.
    /// </summary>
    public ThrottleUpdated Initialize(
        byte playerId,
        float value) {
      this.playerId = playerId;
      this.value = value;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// ReadSingle consumes four bytes in little-endian order, so the sender must produce the same
    /// layout, as BinaryWriter does.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
      _value = reader.ReadSingle();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    /// <summary>
    /// Write(float) emits the value's four IEEE 754 bytes in little-endian order; NaN and
    /// infinities are written unchanged.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_value);
    }
    
    /// <summary>
    /// One byte for the id plus four for the float gives 5.
    /// </summary>
    public int Size {
      get {
        return 5;
      }
    }
    
    /// <summary>
    /// Elements are compared by Equals in index order; for float elements this means NaN matches
    /// NaN.
    /// </summary>
    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
    
    public static bool operator ==(ThrottleUpdated a, ThrottleUpdated b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      
      return a.Equals(b);
    }
    
    public static bool operator !=(ThrottleUpdated a, ThrottleUpdated b) {
      return !(a == b);
    }
    
    public override bool Equals(System.Object obj) {
      return Equals(obj as ThrottleUpdated);
    }
    
    /// <summary>
    /// Uses float.Equals rather than ==, so two NaN values count as equal, which keeps Equals
    /// consistent with GetHashCode. There is no tolerance: values that differ in any bit compare
    /// unequal.
    /// </summary>
    public bool Equals(ThrottleUpdated p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      
      return (_playerId.Equals(p._playerId) &&
        _value.Equals(p._value));
    }
    
    /// <summary>
    /// The float's hash comes from its value, so the instances that Equals treats as equal hash
    /// alike.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _playerId.GetHashCode();
        hash = hash * 23 + _value.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Single-field message that carries only a GameEndState, with no player id.
  /// </summary>
  public class GameEndStateUpdated {
    private GameEndState _gameEndState;
    
    /// <summary>
    /// The state defaults to the enum's zero value.
    /// </summary>
    public GameEndStateUpdated() {
    }
    
    public GameEndStateUpdated(
        GameEndState gameEndState) {
      this.gameEndState = gameEndState;
    }
    
    public GameEndStateUpdated(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public GameEndStateUpdated(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public GameEndState gameEndState {
      get { return _gameEndState; }
      set { _gameEndState = value; }
    }
    
    /// <summary>
    /// Replaces the state and returns this instance.
    /// </summary>
    public GameEndStateUpdated Initialize(
        GameEndState gameEndState) {
      this.gameEndState = gameEndState;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// One byte cast to the enum without checking that it names a defined member.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _gameEndState = (GameEndState)reader.ReadByte();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    /// <summary>
    /// The state is narrowed to a single byte, so only values from 0 to 255 round-trip.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write((byte)_gameEndState);
    }
    
    /// <summary>
    /// One byte, for the state alone.
    /// </summary>
    public int Size {
      get {
        return 1;
      }
    }
    
    /// <summary>
    /// Returns true for the same reference, false for one null or for unequal counts, then compares
    /// elements in order.
    /// </summary>
    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
    
    public static bool operator ==(GameEndStateUpdated a, GameEndStateUpdated b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      
      return a.Equals(b);
    }
    
    public static bool operator !=(GameEndStateUpdated a, GameEndStateUpdated b) {
      return !(a == b);
    }
    
    public override bool Equals(System.Object obj) {
      return Equals(obj as GameEndStateUpdated);
    }
    
    /// <summary>
    /// Equal when the states match.
    /// </summary>
    public bool Equals(GameEndStateUpdated p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      
      return (_gameEndState.Equals(p._gameEndState));
    }
    
    /// <summary>
    /// With one field the hash is 391 plus the state's hash code.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _gameEndState.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Player id plus a delocalized flag, in the same two-byte shape as the other flag messages.
  /// </summary>
  public class VehicleDelocalized {
    private byte _playerId;
    private bool _delocalized;
    
    public VehicleDelocalized() {
    }
    
    public VehicleDelocalized(
        byte playerId,
        bool delocalized) {
      this.playerId = playerId;
      this.delocalized = delocalized;
    }
    
    public VehicleDelocalized(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public VehicleDelocalized(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    public bool delocalized {
      get { return _delocalized; }
      set { _delocalized = value; }
    }
    
    /// <summary>
    /// Replaces both fields and returns this instance.
    /// </summary>
    public VehicleDelocalized Initialize(
        byte playerId,
        bool delocalized) {
      this.playerId = playerId;
      this.delocalized = delocalized;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Any nonzero flag byte unpacks as true.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
      _delocalized = reader.ReadBoolean();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    /// <summary>
    /// Writes the id, then the flag as 0 or 1.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_delocalized);
    }
    
    /// <summary>
    /// Two one-byte fields.
    /// </summary>
    public int Size {
      get {
        return 2;
      }
    }
    
    /// <summary>
    /// The element check calls a1[i].Equals, so a null element in the first list throws.
    /// </summary>
    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
    
    public static bool operator ==(VehicleDelocalized a, VehicleDelocalized b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      
      return a.Equals(b);
    }
    
    public static bool operator !=(VehicleDelocalized a, VehicleDelocalized b) {
      return !(a == b);
    }
    
    public override bool Equals(System.Object obj) {
      return Equals(obj as VehicleDelocalized);
    }
    
    /// <summary>
    /// Both the player id and the delocalized flag must match.
    /// </summary>
    public bool Equals(VehicleDelocalized p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      
      return (_playerId.Equals(p._playerId) &&
        _delocalized.Equals(p._delocalized));
    }
    
    /// <summary>
    /// Player 3 delocalized hashes to (17*23+3)*23+1 = 9063.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _playerId.GetHashCode();
        hash = hash * 23 + _delocalized.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Player id plus a battery-low flag, two bytes on the wire.
  /// </summary>
  public class VehicleBatteryLow {
    private byte _playerId;
    private bool _batteryLow;
    
    public VehicleBatteryLow() {
    }
    
    /// <summary>
    /// Assigns through the properties, just as Initialize does.
    /// </summary>
    public VehicleBatteryLow(
        byte playerId,
        bool batteryLow) {
      this.playerId = playerId;
      this.batteryLow = batteryLow;
    }
    
    public VehicleBatteryLow(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public VehicleBatteryLow(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    public bool batteryLow {
      get { return _batteryLow; }
      set { _batteryLow = value; }
    }
    
    /// <summary>
    /// Replaces both fields and returns this instance.
    /// </summary>
    public VehicleBatteryLow Initialize(
        byte playerId,
        bool batteryLow) {
      this.playerId = playerId;
      this.batteryLow = batteryLow;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Reads the id, then the flag; any nonzero flag byte reads as true.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
      _batteryLow = reader.ReadBoolean();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    /// <summary>
    /// The order here must stay the same as in Unpack.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_batteryLow);
    }
    
    /// <summary>
    /// One byte for the id and one for the flag.
    /// </summary>
    public int Size {
      get {
        return 2;
      }
    }
    
    /// <summary>
    /// Lists of different lengths are rejected before any element is compared.
    /// </summary>
    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
    
    public static bool operator ==(VehicleBatteryLow a, VehicleBatteryLow b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      
      return a.Equals(b);
    }
    
    public static bool operator !=(VehicleBatteryLow a, VehicleBatteryLow b) {
      return !(a == b);
    }
    
    public override bool Equals(System.Object obj) {
      return Equals(obj as VehicleBatteryLow);
    }
    
    /// <summary>
    /// The player id and the battery-low flag must both match.
    /// </summary>
    public bool Equals(VehicleBatteryLow p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      
      return (_playerId.Equals(p._playerId) &&
        _batteryLow.Equals(p._batteryLow));
    }
    
    /// <summary>
    /// Seed 17 and multiplier 23 as in every message class; the flag adds 0 or 1.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _playerId.GetHashCode();
        hash = hash * 23 + _batteryLow.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Five one-byte fields: three ids, a resume flag and a pause state.
  /// </summary>
  public class GamePaused {
    private byte _playerId;
    private byte _ownerId;
    private byte _originatorId;
    private bool _canResume;
    private GamePauseState _state;
    
    public GamePaused() {
    }
    
    /// <summary>
    /// ownerId comes before originatorId; both are bytes, so swapping them at a call site still
    /// compiles, and callers must keep this order.
    /// </summary>
    public GamePaused(
        byte playerId,
        byte ownerId,
        byte originatorId,
        bool canResume,
        GamePauseState state) {
      this.playerId = playerId;
      this.ownerId = ownerId;
      this.originatorId = originatorId;
      this.canResume = canResume;
      this.state = state;
    }
    
    public GamePaused(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public GamePaused(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    public byte ownerId {
      get { return _ownerId; }
      set { _ownerId = value; }
    }
    
    public byte originatorId {
      get { return _originatorId; }
      set { _originatorId = value; }
    }
    
    public bool canResume {
      get { return _canResume; }
      set { _canResume = value; }
    }
    
    public GamePauseState state {
      get { return _state; }
      set { _state = value; }
    }
    
    /// <summary>
    /// Replaces all five fields and returns this instance, taking the same argument order as the
    /// constructor.
    /// </summary>
    public GamePaused Initialize(
        byte playerId,
        byte ownerId,
        byte originatorId,
        bool canResume,
        GamePauseState state) {
      this.playerId = playerId;
      this.ownerId = ownerId;
      this.originatorId = originatorId;
      this.canResume = canResume;
      this.state = state;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Reads the three ids, then the flag, then the state; a change here must be mirrored in Pack
    /// and Size.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
      _ownerId = reader.ReadByte();
      _originatorId = reader.ReadByte();
      _canResume = reader.ReadBoolean();
      // The state byte is cast to GamePauseState without checking that it is a defined member.
      _state = (GamePauseState)reader.ReadByte();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    /// <summary>
    /// Writes in the same order Unpack reads, with the state narrowed to one byte.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
      writer.Write(_ownerId);
      writer.Write(_originatorId);
      writer.Write(_canResume);
      writer.Write((byte)_state);
    }
    
    /// <summary>
    /// Three ids, one bool and one state byte make 5.
    /// </summary>
    public int Size {
      get {
        return 5;
      }
    }
    
    /// <summary>
    /// Returns true for the same list or two null lists; otherwise the counts must match and each
    /// pair must be equal by Equals.
    /// </summary>
    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
    
    public static bool operator ==(GamePaused a, GamePaused b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      
      return a.Equals(b);
    }
    
    public static bool operator !=(GamePaused a, GamePaused b) {
      return !(a == b);
    }
    
    public override bool Equals(System.Object obj) {
      return Equals(obj as GamePaused);
    }
    
    /// <summary>
    /// All five fields must match, so two pauses that differ only in canResume are unequal.
    /// </summary>
    public bool Equals(GamePaused p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      
      return (_playerId.Equals(p._playerId) &&
        _ownerId.Equals(p._ownerId) &&
        _originatorId.Equals(p._originatorId) &&
        _canResume.Equals(p._canResume) &&
        _state.Equals(p._state));
    }
    
    /// <summary>
    /// Folds all five fields in declaration order; unchecked lets the repeated multiply by 23 wrap
    /// instead of throwing.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _playerId.GetHashCode();
        hash = hash * 23 + _ownerId.GetHashCode();
        hash = hash * 23 + _originatorId.GetHashCode();
        hash = hash * 23 + _canResume.GetHashCode();
        hash = hash * 23 + _state.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Message holding only a player id, one byte on the wire.
  /// </summary>
  public class GameResumed {
    private byte _playerId;
    
    public GameResumed() {
    }
    
    public GameResumed(
        byte playerId) {
      this.playerId = playerId;
    }
    
    public GameResumed(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public GameResumed(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    /// <summary>
    /// Replaces the id and returns this instance.
    /// </summary>
    public GameResumed Initialize(
        byte playerId) {
      this.playerId = playerId;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Needs exactly one byte; an exhausted stream throws EndOfStreamException.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
    }
    
    /// <summary>
    /// One byte, for the player id.
    /// </summary>
    public int Size {
      get {
        return 1;
      }
    }
    
    /// <summary>
    /// Elements are compared in index order, so the same items in another order do not match.
    /// </summary>
    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
    
    public static bool operator ==(GameResumed a, GameResumed b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      
      return a.Equals(b);
    }
    
    public static bool operator !=(GameResumed a, GameResumed b) {
      return !(a == b);
    }
    
    public override bool Equals(System.Object obj) {
      return Equals(obj as GameResumed);
    }
    
    /// <summary>
    /// Equal when the player ids match.
    /// </summary>
    public bool Equals(GameResumed p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      
      return (_playerId.Equals(p._playerId));
    }
    
    /// <summary>
    /// Player 5 hashes to 17*23+5 = 396.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _playerId.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Has the same one-byte layout as GameResumed, so the bytes alone do not tell the two messages
  /// apart.
  /// </summary>
  public class GameExited {
    private byte _playerId;
    
    public GameExited() {
    }
    
    public GameExited(
        byte playerId) {
      this.playerId = playerId;
    }
    
    public GameExited(System.IO.Stream stream) {
      Unpack(stream);
    }
    
    public GameExited(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte playerId {
      get { return _playerId; }
      set { _playerId = value; }
    }
    
    /// <summary>
    /// Replaces the id and returns this instance.
    /// </summary>
    public GameExited Initialize(
        byte playerId) {
      this.playerId = playerId;
      return this;
    }
    
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    
    /// <summary>
    /// Consumes exactly one byte from the reader.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _playerId = reader.ReadByte();
    }
    
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    
    /// <summary>
    /// Emits the single id byte that Unpack expects.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_playerId);
    }
    
    /// <summary>
    /// One byte, for the player id.
    /// </summary>
    public int Size {
      get {
        return 1;
      }
    }
    
    /// <summary>
    /// Two null lists compare equal; a null and a non-null list do not.
    /// </summary>
    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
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
    
    public static bool operator ==(GameExited a, GameExited b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      
      return a.Equals(b);
    }
    
    public static bool operator !=(GameExited a, GameExited b) {
      return !(a == b);
    }
    
    public override bool Equals(System.Object obj) {
      return Equals(obj as GameExited);
    }
    
    /// <summary>
    /// Equal when the player ids match; a null argument gives false.
    /// </summary>
    public bool Equals(GameExited p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      
      return (_playerId.Equals(p._playerId));
    }
    
    /// <summary>
    /// Same scheme as GameResumed, so a GameExited and a GameResumed with the same id hash alike
    /// while still comparing unequal.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        hash = hash * 23 + _playerId.GetHashCode();
        return hash;
      }
    }
  }


}
