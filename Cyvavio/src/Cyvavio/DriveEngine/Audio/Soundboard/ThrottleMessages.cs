/*
 * Defines small message types for the throttle and brake, each holding one to four fields and
 * converting to and from a fixed-length binary form with BinaryReader and BinaryWriter, which use
 * little-endian order. Every type follows one pattern: value constructors and a chaining
 * Initialize set fields, the Stream and reader constructors call Unpack at once, Pack writes
 * fields in the same order Unpack reads them, and Size states the byte count that Pack produces.
 * ThrottleUpdateMessage nests three of the other types and packs them back to back, so its layout
 * is their layouts joined in sequence. Equality compares field values, and the hash is built from
 * the same fields.
 */
using System;

namespace Cyvavio.DriveEngine.Audio.Soundboard {
  /// <summary>
  /// Carries one flag. BinaryWriter writes a bool as a single byte, so the packed form is 1 byte,
  /// matching Size. On reading, ReadBoolean takes any nonzero byte as true.
  /// </summary>
  public class EngageBrakeMessage {
    private bool _engage;
    /// <summary>
    /// Leaves engage at its default of false.
    /// </summary>
    public EngageBrakeMessage() { }
    public EngageBrakeMessage(bool engage) {
      this.engage = engage;
    }
    /// <summary>
    /// Reads the flag straight away, so the stream must already be positioned at this message; a
    /// stream with no bytes left makes BinaryReader throw EndOfStreamException.
    /// </summary>
    public EngageBrakeMessage(System.IO.Stream stream) {
      Unpack(stream);
    }
    public EngageBrakeMessage(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public bool engage {
      get { return _engage; }
      set { _engage = value; }
    }
    /// <summary>
    /// Returns the same instance, so an existing message can be reset and handed on in one
    /// expression without allocating a new one.
    /// </summary>
    public EngageBrakeMessage Initialize(bool engage) {
      this.engage = engage;
      return this;
    }
    /// <summary>
    /// The wrapping reader is never disposed, so the caller's stream stays open and its position
    /// has advanced by Size bytes afterwards.
    /// </summary>
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Taking a shared reader lets a caller read several messages one after another from one
    /// stream, as ThrottleUpdateMessage does with its parts.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _engage = reader.ReadBoolean();
    }
    /// <summary>
    /// Like Unpack(Stream), the writer is left undisposed, so the stream stays open for further
    /// writes.
    /// </summary>
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_engage);
    }
    /// <summary>
    /// A constant rather than a measured value; it must be kept equal to the bytes Pack writes if a
    /// field is added or its type changes.
    /// </summary>
    public int Size {
      get {
        return 1;
      }
    }
    /// <summary>
    /// Compares two lists by element. The same reference, including two nulls, gives true; exactly
    /// one null gives false; differing counts give false; otherwise each pair is checked with
    /// Equals in index order and the first mismatch returns false. For example, [1, 2] against [1,
    /// 2] is true, while [1, 2] against [1] stops at the count check.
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
    /// Checks the left side for null first so that Equals is never called on null: null == null is
    /// true, and null == non-null is false. A non-null left side defers to Equals, which returns
    /// false for a null right side.
    /// </summary>
    public static bool operator ==(EngageBrakeMessage a, EngageBrakeMessage b)
    {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(EngageBrakeMessage a, EngageBrakeMessage b)
    {
      return !(a == b);
    }

    /// <summary>
    /// The as cast yields null for any other type, so comparing against an object of a different
    /// class returns false rather than throwing.
    /// </summary>
    public override bool Equals(object obj)
    {
      return Equals(obj as EngageBrakeMessage);
    }
    public bool Equals(EngageBrakeMessage p)
    {
      if (ReferenceEquals(p, null))
        {
            return false;
        }

      return _engage.Equals(p._engage);
    }

    /// <summary>
    /// Combines the field hash as 17 * 23 + h inside unchecked, so overflow wraps instead of
    /// throwing. For a true flag, whose bool hash is 1, this gives 392; for false it gives 391.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + _engage.GetHashCode();
        return hash;
      }
    }    
  }
  /// <summary>
  /// Carries one ThrottleAction. Pack casts it to a byte and Unpack casts the byte back, so the
  /// value round-trips only when it lies in 0–255; Size is 1 for that single byte.
  /// </summary>
  public class ThrottleActionMessage {
    private ThrottleAction _action;
    /// <summary>
    /// Leaves action at the enum's zero value.
    /// </summary>
    public ThrottleActionMessage() { }
    public ThrottleActionMessage(ThrottleAction action) {
      this.action = action;
    }
    public ThrottleActionMessage(System.IO.Stream stream) {
      Unpack(stream);
    }
    public ThrottleActionMessage(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public ThrottleAction action {
      get { return _action; }
      set { _action = value; }
    }
    public ThrottleActionMessage Initialize(ThrottleAction action) {
      this.action = action;
      return this;
    }
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(System.IO.BinaryReader reader) {
      // The cast does not check the value, so a byte that matches no named ThrottleAction member
      // still comes back as that numeric value.
      _action = (ThrottleAction)reader.ReadByte();
    }
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(System.IO.BinaryWriter writer) {
      // Casting to byte keeps only the low eight bits of the value, which is why the round trip
      // needs 0–255.
      writer.Write((byte)_action);
    }
    public int Size {
      get {
        return 1;
      }
    }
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

    public static bool operator ==(ThrottleActionMessage a, ThrottleActionMessage b)
    {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ThrottleActionMessage a, ThrottleActionMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as ThrottleActionMessage);
    }
    public bool Equals(ThrottleActionMessage p)
    {
      if (ReferenceEquals(p, null))
        {
            return false;
        }

      // Enum Equals compares the numeric values, so two messages carrying the same action are
      // equal.
      return _action.Equals(p._action);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + _action.GetHashCode();
        return hash;
      }
    }    
  }
  /// <summary>
  /// Carries a single raw byte, 0–255, written and read without any translation, so the packed form
  /// is exactly that one byte.
  /// </summary>
  public class ThrottleSetVehicleMessage {
    private byte _vehicleModelId;
    /// <summary>
    /// Leaves vehicleModelId at 0.
    /// </summary>
    public ThrottleSetVehicleMessage() { }
    public ThrottleSetVehicleMessage(byte vehicleModelId) {
      this.vehicleModelId = vehicleModelId;
    }
    public ThrottleSetVehicleMessage(System.IO.Stream stream) {
      Unpack(stream);
    }
    public ThrottleSetVehicleMessage(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public byte vehicleModelId {
      get { return _vehicleModelId; }
      set { _vehicleModelId = value; }
    }
    public ThrottleSetVehicleMessage Initialize(byte vehicleModelId) {
      this.vehicleModelId = vehicleModelId;
      return this;
    }
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(System.IO.BinaryReader reader) {
      // Takes the byte as it stands; no range check is made against any set of known models.
      _vehicleModelId = reader.ReadByte();
    }
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_vehicleModelId);
    }
    public int Size {
      get {
        return 1;
      }
    }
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

    public static bool operator ==(ThrottleSetVehicleMessage a, ThrottleSetVehicleMessage b)
    {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ThrottleSetVehicleMessage a, ThrottleSetVehicleMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as ThrottleSetVehicleMessage);
    }
    public bool Equals(ThrottleSetVehicleMessage p)
    {
      if (ReferenceEquals(p, null))
        {
            return false;
        }

      return _vehicleModelId.Equals(p._vehicleModelId);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        // A byte hashes to its own value, so an id of 5 gives 17 * 23 + 5 = 396.
        hash = hash * 23 + _vehicleModelId.GetHashCode();
        return hash;
      }
    }    
  }
  /// <summary>
  /// Carries one float, stored as 4 bytes in IEEE 754 single-precision layout, hence Size 4.
  /// </summary>
  public class ThrottleSetSpeedMessage {
    private float _speed;
    /// <summary>
    /// Leaves speed at 0.
    /// </summary>
    public ThrottleSetSpeedMessage() { }
    public ThrottleSetSpeedMessage(float speed) {
      this.speed = speed;
    }
    public ThrottleSetSpeedMessage(System.IO.Stream stream) {
      Unpack(stream);
    }
    public ThrottleSetSpeedMessage(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public float speed {
      get { return _speed; }
      set { _speed = value; }
    }
    public ThrottleSetSpeedMessage Initialize(float speed) {
      this.speed = speed;
      return this;
    }
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(System.IO.BinaryReader reader) {
      // No bounds are applied, so NaN or infinity read from the stream are stored as they are.
      _speed = reader.ReadSingle();
    }
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_speed);
    }
    public int Size {
      get {
        return 4;
      }
    }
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

    public static bool operator ==(ThrottleSetSpeedMessage a, ThrottleSetSpeedMessage b)
    {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ThrottleSetSpeedMessage a, ThrottleSetSpeedMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as ThrottleSetSpeedMessage);
    }
    public bool Equals(ThrottleSetSpeedMessage p)
    {
      if (ReferenceEquals(p, null))
        {
            return false;
        }

      // Single.Equals differs from == in that NaN equals NaN, so two messages that both hold NaN
      // compare equal; it also counts 0 and -0 as equal.
      return _speed.Equals(p._speed);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + _speed.GetHashCode();
        return hash;
      }
    }    
  }
  /// <summary>
  /// Holds four physics readings packed in the order Rpm, Throttle, Gear, Velocity: three 4-byte
  /// floats and one byte, 4 + 4 + 1 + 4 = 13 bytes, which is Size.
  /// </summary>
  public class DevThrottlePhysicsOutput {
    private float _Rpm;
    private float _Throttle;
    /// <summary>
    /// Starts at 1, so a message built with the parameterless constructor reports gear 1 while the
    /// float fields are 0; the value constructor and Unpack overwrite it.
    /// </summary>
    private byte _Gear = 1;
    private float _Velocity;
    public DevThrottlePhysicsOutput() { }
    public DevThrottlePhysicsOutput(float Rpm, float Throttle, byte Gear, float Velocity) {
      this.Rpm = Rpm;
      this.Throttle = Throttle;
      this.Gear = Gear;
      this.Velocity = Velocity;
    }
    public DevThrottlePhysicsOutput(System.IO.Stream stream) {
      Unpack(stream);
    }
    public DevThrottlePhysicsOutput(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public float Rpm {
      get { return _Rpm; }
      set { _Rpm = value; }
    }
    public float Throttle {
      get { return _Throttle; }
      set { _Throttle = value; }
    }
    public byte Gear {
      get { return _Gear; }
      set { _Gear = value; }
    }
    public float Velocity {
      get { return _Velocity; }
      set { _Velocity = value; }
    }
    public DevThrottlePhysicsOutput Initialize(float Rpm, float Throttle, byte Gear, float Velocity) {
      this.Rpm = Rpm;
      this.Throttle = Throttle;
      this.Gear = Gear;
      this.Velocity = Velocity;
      return this;
    }
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// The read order must stay the same as Pack's write order; swapping two lines would shift
    /// every later field by the wrong number of bytes and mix up the values.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _Rpm = reader.ReadSingle();
      _Throttle = reader.ReadSingle();
      _Gear = reader.ReadByte();
      _Velocity = reader.ReadSingle();
    }
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// Gear is written as a single byte between the floats, so it sits at byte offset 8 and
    /// Velocity at offset 9.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_Rpm);
      writer.Write(_Throttle);
      writer.Write(_Gear);
      writer.Write(_Velocity);
    }
    public int Size {
      get {
        // 4 + 4 + 1 + 4 for the float, float, byte and float fields.
        return 13;
      }
    }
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

    public static bool operator ==(DevThrottlePhysicsOutput a, DevThrottlePhysicsOutput b)
    {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(DevThrottlePhysicsOutput a, DevThrottlePhysicsOutput b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as DevThrottlePhysicsOutput);
    }
    public bool Equals(DevThrottlePhysicsOutput p)
    {
      if (ReferenceEquals(p, null))
        {
            return false;
        }

      // Requires all four fields to match, each compared with its own type's Equals.
      return _Rpm.Equals(p._Rpm) && _Throttle.Equals(p._Throttle) && _Gear.Equals(p._Gear) && _Velocity.Equals(p._Velocity);
    }

    /// <summary>
    /// Folds the fields in packed order with the same 17 and 23 pattern, one multiply and add per
    /// field.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + _Rpm.GetHashCode();
        hash = hash * 23 + _Throttle.GetHashCode();
        hash = hash * 23 + _Gear.GetHashCode();
        hash = hash * 23 + _Velocity.GetHashCode();
        return hash;
      }
    }    
  }
  /// <summary>
  /// Holds two resistance coefficients as two 4-byte floats, packed WindResistancePerVelocity then
  /// FrictionResistance, for 8 bytes.
  /// </summary>
  public class DevThrottlePhysicsEnvironment {
    private float _WindResistancePerVelocity;
    private float _FrictionResistance;
    /// <summary>
    /// Leaves both coefficients at 0.
    /// </summary>
    public DevThrottlePhysicsEnvironment() { }
    public DevThrottlePhysicsEnvironment(float WindResistancePerVelocity, float FrictionResistance) {
      this.WindResistancePerVelocity = WindResistancePerVelocity;
      this.FrictionResistance = FrictionResistance;
    }
    public DevThrottlePhysicsEnvironment(System.IO.Stream stream) {
      Unpack(stream);
    }
    public DevThrottlePhysicsEnvironment(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public float WindResistancePerVelocity {
      get { return _WindResistancePerVelocity; }
      set { _WindResistancePerVelocity = value; }
    }
    public float FrictionResistance {
      get { return _FrictionResistance; }
      set { _FrictionResistance = value; }
    }
    public DevThrottlePhysicsEnvironment Initialize(float WindResistancePerVelocity, float FrictionResistance) {
      this.WindResistancePerVelocity = WindResistancePerVelocity;
      this.FrictionResistance = FrictionResistance;
      return this;
    }
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads in the same order Pack writes, wind term first.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _WindResistancePerVelocity = reader.ReadSingle();
      _FrictionResistance = reader.ReadSingle();
    }
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_WindResistancePerVelocity);
      writer.Write(_FrictionResistance);
    }
    public int Size {
      get {
        // Two floats at 4 bytes each.
        return 8;
      }
    }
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

    public static bool operator ==(DevThrottlePhysicsEnvironment a, DevThrottlePhysicsEnvironment b)
    {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(DevThrottlePhysicsEnvironment a, DevThrottlePhysicsEnvironment b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as DevThrottlePhysicsEnvironment);
    }
    public bool Equals(DevThrottlePhysicsEnvironment p)
    {
      if (ReferenceEquals(p, null))
        {
            return false;
        }

      // Both coefficients must match for the messages to be equal.
      return _WindResistancePerVelocity.Equals(p._WindResistancePerVelocity) && _FrictionResistance.Equals(p._FrictionResistance);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + _WindResistancePerVelocity.GetHashCode();
        hash = hash * 23 + _FrictionResistance.GetHashCode();
        return hash;
      }
    }    
  }
  /// <summary>
  /// Holds the two control inputs as 4-byte floats, packed Throttle then Brake, for 8 bytes; no
  /// range is enforced on either value.
  /// </summary>
  public class DevThrottlePhysicsUpdate {
    private float _Throttle;
    private float _Brake;
    /// <summary>
    /// Leaves Throttle and Brake at 0.
    /// </summary>
    public DevThrottlePhysicsUpdate() { }
    public DevThrottlePhysicsUpdate(float Throttle, float Brake) {
      this.Throttle = Throttle;
      this.Brake = Brake;
    }
    public DevThrottlePhysicsUpdate(System.IO.Stream stream) {
      Unpack(stream);
    }
    public DevThrottlePhysicsUpdate(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    public float Throttle {
      get { return _Throttle; }
      set { _Throttle = value; }
    }
    public float Brake {
      get { return _Brake; }
      set { _Brake = value; }
    }
    public DevThrottlePhysicsUpdate Initialize(float Throttle, float Brake) {
      this.Throttle = Throttle;
      this.Brake = Brake;
      return this;
    }
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    public void Unpack(System.IO.BinaryReader reader) {
      // Reads in the same order Pack writes, throttle first.
      _Throttle = reader.ReadSingle();
      _Brake = reader.ReadSingle();
    }
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_Throttle);
      writer.Write(_Brake);
    }
    public int Size {
      get {
        // Two floats at 4 bytes each.
        return 8;
      }
    }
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

    public static bool operator ==(DevThrottlePhysicsUpdate a, DevThrottlePhysicsUpdate b)
    {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(DevThrottlePhysicsUpdate a, DevThrottlePhysicsUpdate b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as DevThrottlePhysicsUpdate);
    }
    public bool Equals(DevThrottlePhysicsUpdate p)
    {
      if (ReferenceEquals(p, null))
        {
            return false;
        }

      // Equal only when both inputs match.
      return _Throttle.Equals(p._Throttle) && _Brake.Equals(p._Brake);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + _Throttle.GetHashCode();
        hash = hash * 23 + _Brake.GetHashCode();
        return hash;
      }
    }    
  }
  /// <summary>
  /// Bundles one update, one output and one environment. Its packed form is the three child layouts
  /// in that order, with no header or length prefix, so a reader has to know the order ahead of
  /// time.
  /// </summary>
  public class ThrottleUpdateMessage {
    private DevThrottlePhysicsUpdate _update;
    private DevThrottlePhysicsOutput _output;
    private DevThrottlePhysicsEnvironment _environment;
    /// <summary>
    /// Fills every part with a default instance so that Pack, Equals and GetHashCode never reach a
    /// null field; the output part starts with Gear 1.
    /// </summary>
    public ThrottleUpdateMessage() {
      update = new DevThrottlePhysicsUpdate();
      output = new DevThrottlePhysicsOutput();
      environment = new DevThrottlePhysicsEnvironment();
    }
    /// <summary>
    /// Assigns through the property setters, so a null argument throws ArgumentNullException here
    /// rather than later in Pack.
    /// </summary>
    public ThrottleUpdateMessage(DevThrottlePhysicsUpdate update, DevThrottlePhysicsOutput output, DevThrottlePhysicsEnvironment environment) {
      this.update = update;
      this.output = output;
      this.environment = environment;
    }
    /// <summary>
    /// Skips the setters; Unpack builds each part itself, so none can be null afterwards.
    /// </summary>
    public ThrottleUpdateMessage(System.IO.Stream stream) {
      Unpack(stream);
    }
    public ThrottleUpdateMessage(System.IO.BinaryReader reader) {
      Unpack(reader);
    }
    
    /// <summary>
    /// The null check in each setter keeps all three parts non-null, which Pack, Equals and
    /// GetHashCode rely on because they call members on them without checking.
    /// </summary>
    public DevThrottlePhysicsUpdate update {
      get { return _update; }
      set { 
        if (value == null)
        {
          throw new System.ArgumentNullException("update cannot be null.", "value");
        }
        _update = value;
      }
    }
    public DevThrottlePhysicsOutput output {
      get { return _output; }
      set { 
        if (value == null)
        {
          throw new System.ArgumentNullException("output cannot be null.", "value");
        }
        _output = value;
      }
    }
    public DevThrottlePhysicsEnvironment environment {
      get { return _environment; }
      set { 
        if (value == null)
        {
          throw new System.ArgumentNullException("environment cannot be null.", "value");
        }
        _environment = value;
      }
    }
    /// <summary>
    /// Goes through the setters like the value constructor, so null is rejected; an earlier part
    /// stays assigned if a later one is null.
    /// </summary>
    public ThrottleUpdateMessage Initialize(DevThrottlePhysicsUpdate update, DevThrottlePhysicsOutput output, DevThrottlePhysicsEnvironment environment) {
      this.update = update;
      this.output = output;
      this.environment = environment;
      return this;
    }
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Each child constructor reads from the shared reader and advances it, so the calls must run
    /// update, output, environment to match Pack. If the data ends partway, the exception comes
    /// after the earlier parts have already been replaced.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      _update = new DevThrottlePhysicsUpdate(reader);
      _output = new DevThrottlePhysicsOutput(reader);
      _environment = new DevThrottlePhysicsEnvironment(reader);
    }
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }
    /// <summary>
    /// Hands the same writer to each child so their bytes land one after another: update at offsets
    /// 0–7, output at 8–20, environment at 21–28.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      _update.Pack(writer);
      _output.Pack(writer);
      _environment.Pack(writer);
    }
    public int Size {
      get {
        // The sum of the child sizes, 8 + 13 + 8; it must be updated if any child's Size changes.
        return 29;
      }
    }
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

    public static bool operator ==(ThrottleUpdateMessage a, ThrottleUpdateMessage b)
    {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ThrottleUpdateMessage a, ThrottleUpdateMessage b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as ThrottleUpdateMessage);
    }
    public bool Equals(ThrottleUpdateMessage p)
    {
      if (ReferenceEquals(p, null))
        {
            return false;
        }

      // Compares the parts by value through each child's Equals, so two messages built from
      // distinct but equal parts are equal.
      return _update.Equals(p._update) && _output.Equals(p._output) && _environment.Equals(p._environment);
    }

    /// <summary>
    /// Feeds each child's value-based hash into the same 17 and 23 pattern, which keeps the hash
    /// consistent with Equals.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + _update.GetHashCode();
        hash = hash * 23 + _output.GetHashCode();
        hash = hash * 23 + _environment.GetHashCode();
        return hash;
      }
    }    
  }
}
