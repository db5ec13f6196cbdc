/*
 * Carries a fixed set of player statistics, fourteen unsigned 64-bit counters and five
 * single-precision values, in a fixed-size binary record. Unpack reads the fields in declaration
 * order and Pack writes them in the same order, so a packed record always takes 132 bytes. The
 * properties store values without any checks, and nothing here computes the float values from the
 * counters. Equality and hashing cover all nineteen fields.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Cyvavio.DriveEngine.ExternalInterface {
  public class PlayerStats {
    /// <summary>
    /// These fourteen counters are written first, each as eight little-endian bytes, in the order
    /// declared.
    /// </summary>
    private ulong _kills = 0;
    private ulong _deaths = 0;
    private ulong _distanceDriven = 0;
    private ulong _wins = 0;
    private ulong _losses = 0;
    private ulong _gamesPlayed = 0;
    private ulong _shotsFired = 0;
    private ulong _shotsHit = 0;
    private ulong _shotsMissed = 0;
    private ulong _timePlayed = 0;
    private ulong _longestGamePlayed = 0;
    private ulong _damageReceived = 0;
    private ulong _damageShielded = 0;
    private ulong _damageDealt = 0;
    /// <summary>
    /// The five floats follow the counters on the wire at four bytes each. They are stored exactly
    /// as given, and no code here derives them from kills, shots or wins.
    /// </summary>
    private float _efficiency = 0;
    private float _accuracy = 0;
    private float _averageDPS = 0;
    private float _winLossRatio = 0;
    private float _killDeathRatio = 0;

    public PlayerStats() {
    }

    /// <summary>
    /// Assigns each value through its property; none of the setters checks its input, so any
    /// combination is accepted, including a shotsHit greater than shotsFired.
    /// </summary>
    public PlayerStats(
        ulong kills,
        ulong deaths,
        ulong distanceDriven,
        ulong wins,
        ulong losses,
        ulong gamesPlayed,
        ulong shotsFired,
        ulong shotsHit,
        ulong shotsMissed,
        ulong timePlayed,
        ulong longestGamePlayed,
        ulong damageReceived,
        ulong damageShielded,
        ulong damageDealt,
        float efficiency,
        float accuracy,
        float averageDPS,
        float winLossRatio,
        float killDeathRatio) {
      this.kills = kills;
      this.deaths = deaths;
      this.distanceDriven = distanceDriven;
      this.wins = wins;
      this.losses = losses;
      this.gamesPlayed = gamesPlayed;
      this.shotsFired = shotsFired;
      this.shotsHit = shotsHit;
      this.shotsMissed = shotsMissed;
      this.timePlayed = timePlayed;
      this.longestGamePlayed = longestGamePlayed;
      this.damageReceived = damageReceived;
      this.damageShielded = damageShielded;
      this.damageDealt = damageDealt;
      this.efficiency = efficiency;
      this.accuracy = accuracy;
      this.averageDPS = averageDPS;
      this.winLossRatio = winLossRatio;
      this.killDeathRatio = killDeathRatio;
    }

    /// <summary>
    /// Reads all nineteen fields at once. The stream needs at least 132 bytes after its current
    /// position, or BinaryReader throws EndOfStreamException partway through and the object is left
    /// partly filled.
    /// </summary>
    public PlayerStats(System.IO.Stream stream) {
      Unpack(stream);
    }

    /// <summary>
    /// Consumes exactly 132 bytes from the reader, which leaves its position at whatever follows
    /// this record.
    /// </summary>
    public PlayerStats(System.IO.BinaryReader reader) {
      Unpack(reader);
    }

    /// <summary>
    /// Like every property in this class, the setter stores the value unchanged with no range
    /// check.
    /// </summary>
    public ulong kills {
      get { return _kills; }
      set {
        _kills = value;
      }
    }

    public ulong deaths {
      get { return _deaths; }
      set {
        _deaths = value;
      }
    }

    public ulong distanceDriven {
      get { return _distanceDriven; }
      set {
        _distanceDriven = value;
      }
    }

    public ulong wins {
      get { return _wins; }
      set {
        _wins = value;
      }
    }

    public ulong losses {
      get { return _losses; }
      set {
        _losses = value;
      }
    }

    public ulong gamesPlayed {
      get { return _gamesPlayed; }
      set {
        _gamesPlayed = value;
      }
    }

    public ulong shotsFired {
      get { return _shotsFired; }
      set {
        _shotsFired = value;
      }
    }

    public ulong shotsHit {
      get { return _shotsHit; }
      set {
        _shotsHit = value;
      }
    }

    public ulong shotsMissed {
      get { return _shotsMissed; }
      set {
        _shotsMissed = value;
      }
    }

    public ulong timePlayed {
      get { return _timePlayed; }
      set {
        _timePlayed = value;
      }
    }

    public ulong longestGamePlayed {
      get { return _longestGamePlayed; }
      set {
        _longestGamePlayed = value;
      }
    }

    public ulong damageReceived {
      get { return _damageReceived; }
      set {
        _damageReceived = value;
      }
    }

    public ulong damageShielded {
      get { return _damageShielded; }
      set {
        _damageShielded = value;
      }
    }

    public ulong damageDealt {
      get { return _damageDealt; }
      set {
        _damageDealt = value;
      }
    }

    public float efficiency {
      get { return _efficiency; }
      set {
        _efficiency = value;
      }
    }

    public float accuracy {
      get { return _accuracy; }
      set {
        _accuracy = value;
      }
    }

    public float averageDPS {
      get { return _averageDPS; }
      set {
        _averageDPS = value;
      }
    }

    public float winLossRatio {
      get { return _winLossRatio; }
      set {
        _winLossRatio = value;
      }
    }

    public float killDeathRatio {
      get { return _killDeathRatio; }
      set {
        _killDeathRatio = value;
      }
    }
    /// <summary>
    /// Sets the same fields as the full constructor and returns this, so an existing instance can
    /// be reused and chained.
    /// </summary>
    public PlayerStats Initialize(
        ulong kills,
        ulong deaths,
        ulong distanceDriven,
        ulong wins,
        ulong losses,
        ulong gamesPlayed,
        ulong shotsFired,
        ulong shotsHit,
        ulong shotsMissed,
        ulong timePlayed,
        ulong longestGamePlayed,
        ulong damageReceived,
        ulong damageShielded,
        ulong damageDealt,
        float efficiency,
        float accuracy,
        float averageDPS,
        float winLossRatio,
        float killDeathRatio) {
      this.kills = kills;
      this.deaths = deaths;
      this.distanceDriven = distanceDriven;
      this.wins = wins;
      this.losses = losses;
      this.gamesPlayed = gamesPlayed;
      this.shotsFired = shotsFired;
      this.shotsHit = shotsHit;
      this.shotsMissed = shotsMissed;
      this.timePlayed = timePlayed;
      this.longestGamePlayed = longestGamePlayed;
      this.damageReceived = damageReceived;
      this.damageShielded = damageShielded;
      this.damageDealt = damageDealt;
      this.efficiency = efficiency;
      this.accuracy = accuracy;
      this.averageDPS = averageDPS;
      this.winLossRatio = winLossRatio;
      this.killDeathRatio = killDeathRatio;
      return this;
    }

    /// <summary>
    /// Creates a new BinaryReader on each call without disposing it, so the caller's stream stays
    /// open for further reads.
    /// </summary>
    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// The read order must stay the same as the write order in Pack. Swapping two lines would load
    /// every later field from the wrong bytes without any error, because all the counters share one
    /// width.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
        _kills = 
            reader.ReadUInt64();
        _deaths = 
            reader.ReadUInt64();
        _distanceDriven = 
            reader.ReadUInt64();
        _wins = 
            reader.ReadUInt64();
        _losses = 
            reader.ReadUInt64();
        _gamesPlayed = 
            reader.ReadUInt64();
        _shotsFired = 
            reader.ReadUInt64();
        _shotsHit = 
            reader.ReadUInt64();
        _shotsMissed = 
            reader.ReadUInt64();
        _timePlayed = 
            reader.ReadUInt64();
        _longestGamePlayed = 
            reader.ReadUInt64();
        _damageReceived = 
            reader.ReadUInt64();
        _damageShielded = 
            reader.ReadUInt64();
        _damageDealt = 
            reader.ReadUInt64();
        // Each float is read as four bytes in IEEE single-precision format, straight after the
        // fourteenth counter.
        _efficiency = 
          reader.ReadSingle();
        _accuracy = 
          reader.ReadSingle();
        _averageDPS = 
          reader.ReadSingle();
        _winLossRatio = 
          reader.ReadSingle();
        _killDeathRatio = 
          reader.ReadSingle();
    }

    /// <summary>
    /// Creates a new BinaryWriter on each call and leaves the stream open; the bytes go to the
    /// stream at its current position.
    /// </summary>
    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Writes in declaration order with no length prefix or field tags, so a reader can only split
    /// the fields by position.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_kills);
      writer.Write(_deaths);
      writer.Write(_distanceDriven);
      writer.Write(_wins);
      writer.Write(_losses);
      writer.Write(_gamesPlayed);
      writer.Write(_shotsFired);
      writer.Write(_shotsHit);
      writer.Write(_shotsMissed);
      writer.Write(_timePlayed);
      writer.Write(_longestGamePlayed);
      writer.Write(_damageReceived);
      writer.Write(_damageShielded);
      writer.Write(_damageDealt);
        // The overloads of Write for float emit four bytes each, which completes the 132-byte
        // record.
        writer.Write(_efficiency);
        writer.Write(_accuracy);
        writer.Write(_averageDPS);
        writer.Write(_winLossRatio);
        writer.Write(_killDeathRatio);
    }

    /// <summary>
    /// A constant that does not depend on the field values: 14 counters times 8 bytes is 112, plus
    /// 5 floats times 4 bytes is 20, for 132 in total.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 8;
        size += 8;
        size += 8;
        size += 8;
        size += 8;
        size += 8;
        size += 8;
        size += 8;
        size += 8;
        size += 8;
        size += 8;
        size += 8;
        size += 8;
        size += 8;
        size += 4;
        size += 4;
        size += 4;
        size += 4;
        size += 4;
        return size;
      }
    }

    /// <summary>
    /// A shared helper that compares lists by length and then by element Equals. Two nulls, or the
    /// same reference, count as equal; one null against a non-null list does not.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (System.Object.ReferenceEquals(a1, a2)) {
        return true;
      }

      if (System.Object.ReferenceEquals (a1, null) || System.Object.ReferenceEquals (a2, null)) {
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
    /// Handles a null on the left here; a null on the right reaches Equals, which returns false.
    /// </summary>
    public static bool operator ==(PlayerStats a, PlayerStats b) {
      // If both are null, or both are same instance, return true.
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }

      return a.Equals(b);
    }

    public static bool operator !=(PlayerStats a, PlayerStats b) {
      return !(a == b);
    }

    /// <summary>
    /// Casts with as, so an object of another type becomes null and compares unequal.
    /// </summary>
    public override bool Equals(System.Object obj) {
      return Equals(obj as PlayerStats);
    }

    /// <summary>
    /// Compares every field with Equals rather than ==. For the float fields this means two NaN
    /// values count as equal, so a record holding NaN still equals itself.
    /// </summary>
    public bool Equals(PlayerStats p) {
      // If parameter is null, return false.
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      // Return true if the fields match.
      return _kills.Equals(p._kills) && _deaths.Equals(p._deaths) && _distanceDriven.Equals(p._distanceDriven) && _wins.Equals(p._wins) && _losses.Equals(p._losses) && _gamesPlayed.Equals(p._gamesPlayed) && _shotsFired.Equals(p._shotsFired) && _shotsHit.Equals(p._shotsHit) && _shotsMissed.Equals(p._shotsMissed) && _timePlayed.Equals(p._timePlayed) && _longestGamePlayed.Equals(p._longestGamePlayed) && _damageReceived.Equals(p._damageReceived) && _damageShielded.Equals(p._damageShielded) && _damageDealt.Equals(p._damageDealt) && _efficiency.Equals(p._efficiency) && _accuracy.Equals(p._accuracy) && _averageDPS.Equals(p._averageDPS) && _winLossRatio.Equals(p._winLossRatio) && _killDeathRatio.Equals(p._killDeathRatio);
    }

    /// <summary>
    /// Folds all nineteen field hashes with 17 and 23 in declaration order, so it covers the same
    /// fields Equals compares.
    /// </summary>
    public override int GetHashCode() {
      var result = 17;
      result = result*23 + _kills.GetHashCode();
      result = result*23 + _deaths.GetHashCode();
      result = result*23 + _distanceDriven.GetHashCode();
      result = result*23 + _wins.GetHashCode();
      result = result*23 + _losses.GetHashCode();
      result = result*23 + _gamesPlayed.GetHashCode();
      result = result*23 + _shotsFired.GetHashCode();
      result = result*23 + _shotsHit.GetHashCode();
      result = result*23 + _shotsMissed.GetHashCode();
      result = result*23 + _timePlayed.GetHashCode();
      result = result*23 + _longestGamePlayed.GetHashCode();
      result = result*23 + _damageReceived.GetHashCode();
      result = result*23 + _damageShielded.GetHashCode();
      result = result*23 + _damageDealt.GetHashCode();
      result = result*23 + _efficiency.GetHashCode();
      result = result*23 + _accuracy.GetHashCode();
      result = result*23 + _averageDPS.GetHashCode();
      result = result*23 + _winLossRatio.GetHashCode();
      result = result*23 + _killDeathRatio.GetHashCode();
      return result;
    }
  } // PlayerStats
} // Cyvavio.DriveEngine.ExternalInterface
