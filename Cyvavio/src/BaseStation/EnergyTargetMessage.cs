/*
 * Holds one energy target update (a player id byte, a current percentage and a per-second rate)
 * and converts it to and from a fixed 9-byte little-endian binary record. Values arrive through
 * the field constructor, Initialize or Unpack. Pack writes them in the same order Unpack reads
 * them, so unpacking packed bytes restores equal fields. Equality and hashing are field-wise.
 */
namespace BaseStation {
  using System;
  using System.IO;
  using System.Collections.Generic;

  public class EnergyTargetMessage {
    private byte _targetPlayerId;
    /// <summary>
    /// Current EXP %
    /// </summary>
    private float _currentValuePct;
    /// <summary>
    /// Rate change in the EXP % per second
    /// </summary>
    private float _changeRatePctPerS;
    public EnergyTargetMessage() {
    }
    public EnergyTargetMessage(byte targetPlayerId, float currentValuePct, float changeRatePctPerS) {
      this.targetPlayerId = targetPlayerId;
      this.currentValuePct = currentValuePct;
      this.changeRatePctPerS = changeRatePctPerS;
    }
    public EnergyTargetMessage(Stream stream) {
      Unpack(stream);
    }
    public EnergyTargetMessage(BinaryReader reader) {
      Unpack(reader);
    }
    public byte targetPlayerId {
      get { return _targetPlayerId; }
      set { _targetPlayerId = value; }
    }
    public float currentValuePct {
      get { return _currentValuePct; }
      set { _currentValuePct = value; }
    }
    public float changeRatePctPerS {
      get { return _changeRatePctPerS; }
      set { _changeRatePctPerS = value; }
    }
    /// <summary>
    /// Returns this so a reused instance can be refilled and passed on in one expression.
    /// </summary>
    public EnergyTargetMessage Initialize(byte targetPlayerId, float currentValuePct, float changeRatePctPerS) {
      this.targetPlayerId = targetPlayerId;
      this.currentValuePct = currentValuePct;
      this.changeRatePctPerS = changeRatePctPerS;
      return this;
    }

    public void Unpack(Stream stream) {
      BinaryReader reader = new BinaryReader(stream);
      Unpack(reader);
    }
    /// <summary>
    /// Reads exactly Size bytes in the order byte, float, float. A stream that ends early makes
    /// BinaryReader throw, and the fields read before that point are already overwritten.
    /// </summary>
    public void Unpack(BinaryReader reader) {
      _targetPlayerId = reader.ReadByte();
      _currentValuePct = reader.ReadSingle();
      _changeRatePctPerS = reader.ReadSingle();
    }
    /// <summary>
    /// Wraps the stream in a new BinaryWriter on each call; the byte order written must stay in
    /// step with Unpack.
    /// </summary>
    public void Pack(Stream stream) {
      BinaryWriter writer = new BinaryWriter(stream);
      Pack(writer);
    }
    public void Pack(BinaryWriter writer) {
      writer.Write(_targetPlayerId);
      writer.Write(_currentValuePct);
      writer.Write(_changeRatePctPerS);
    }
    public int Size {
      get {
        // One byte for the player id plus four bytes for each float: 1 + 4 + 4 = 9.
        return 1 + 4 + 4;
      }
    }
    /// <summary>
    /// Compares lists element by element with Equals. The same instance or two nulls are equal, a
    /// single null or a count mismatch is not, and a null element in a1 throws when it is reached.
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
    public static bool operator == (EnergyTargetMessage a, EnergyTargetMessage b) {
      if (ReferenceEquals(a, null)) 
        return ReferenceEquals(b, null);
      return a.Equals(b);
    }
    public static bool operator != (EnergyTargetMessage a, EnergyTargetMessage b) {
      return !(a == b);
    }
    public override bool Equals(object obj) {
      return Equals(obj as EnergyTargetMessage);
    }
    /// <summary>
    /// Single.Equals treats NaN as equal to NaN, unlike ==, so two messages both carrying NaN still
    /// compare equal.
    /// </summary>
    public bool Equals(EnergyTargetMessage p) { 
      // Return true if the fields match:
      if (ReferenceEquals(p, null))
        return false;
      return 
          _targetPlayerId.Equals(p._targetPlayerId)
          && _currentValuePct.Equals(p._currentValuePct)
          && _changeRatePctPerS.Equals(p._changeRatePctPerS)
          ;
    }
    public override int GetHashCode() {
      // Combines the field hashes as ((17*23 + h1)*23 + h2)*23 + h3 with wrapping int arithmetic;
      // for player id 2 the first step gives 391 + 2 = 393.
      int hash = 17;
      hash = hash * 23 + _targetPlayerId.GetHashCode();
      hash = hash * 23 + _currentValuePct.GetHashCode();
      hash = hash * 23 + _changeRatePctPerS.GetHashCode();
      return hash;
    }
  }
}
