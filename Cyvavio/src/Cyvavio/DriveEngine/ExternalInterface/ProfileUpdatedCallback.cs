/*
 * Carries a player profile snapshot and converts it to and from a binary layout. That layout mixes
 * fixed-width numbers, UTF-8 strings with a one-byte length, arrays with a one-byte count, and an
 * embedded PlayerSettings record that serializes itself. Setters reject strings over 255 UTF-8
 * bytes, arrays over 255 elements and a null PlayerSettings, which keeps every length prefix
 * within one byte. Unpack and Pack walk the fields in the same fixed order, and Size adds up the
 * same pieces, including the embedded settings' own Size.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace Cyvavio.DriveEngine.ExternalInterface {
  public class ProfileUpdatedCallback {
    private ulong _profileId = 0;
    /// <summary>
    /// Null until set. Pack writes null as a zero length, while Unpack always produces a string,
    /// which is empty for a zero length.
    /// </summary>
    private string _profileUuid = default(string);
    private string _name = default(string);
    private ulong _distanceInMM = 0;
    private ulong _coins = 0;
    /// <summary>
    /// Each array field is packed with a single-byte count, which is why its setter caps the length
    /// at 255.
    /// </summary>
    private ulong[] _vehiclesPlayed = default(ulong[]);
    private ushort[] _medalIds = default(ushort[]);
    /// <summary>
    /// Packed, sized and compared on their own; nothing here checks that this array has as many
    /// elements as medalIds.
    /// </summary>
    private ushort[] _medalCounts = default(ushort[]);
    private ushort[] _achievementIds = default(ushort[]);
    private int _gamesPlayed = 0;
    /// <summary>
    /// Pack, Size and Equals call members on this object directly, so it must not be null when they
    /// run.
    /// </summary>
    private PlayerSettings _playerSettings = default(PlayerSettings);
    /// <summary>
    /// A single raw byte; any value from 0 to 255 is stored and written as given.
    /// </summary>
    private byte _hasSeenTraining = 0;
    private uint[] _completedTrainingModules = default(uint[]);

    /// <summary>
    /// Creates an empty PlayerSettings so that Pack, Size and Equals have an object to call right
    /// after default construction.
    /// </summary>
    public ProfileUpdatedCallback() {
      playerSettings = new PlayerSettings();
    }

    /// <summary>
    /// Goes through every setter, so a string or array that is too long, or a null playerSettings,
    /// throws during construction.
    /// </summary>
    public ProfileUpdatedCallback(
        ulong profileId,
        string profileUuid,
        string name,
        ulong distanceInMM,
        ulong coins,
        ulong[] vehiclesPlayed,
        ushort[] medalIds,
        ushort[] medalCounts,
        ushort[] achievementIds,
        int gamesPlayed,
        PlayerSettings playerSettings,
        byte hasSeenTraining,
        uint[] completedTrainingModules) {
      this.profileId = profileId;
      this.profileUuid = profileUuid;
      this.name = name;
      this.distanceInMM = distanceInMM;
      this.coins = coins;
      this.vehiclesPlayed = vehiclesPlayed;
      this.medalIds = medalIds;
      this.medalCounts = medalCounts;
      this.achievementIds = achievementIds;
      this.gamesPlayed = gamesPlayed;
      this.playerSettings = playerSettings;
      this.hasSeenTraining = hasSeenTraining;
      this.completedTrainingModules = completedTrainingModules;
    }

    /// <summary>
    /// Unpack fills every field, including a newly read PlayerSettings, so this path does not need
    /// the default settings object.
    /// </summary>
    public ProfileUpdatedCallback(System.IO.Stream stream) {
      Unpack(stream);
    }

    public ProfileUpdatedCallback(System.IO.BinaryReader reader) {
      Unpack(reader);
    }

    public ulong profileId {
      get { return _profileId; }
      set {
        _profileId = value;
      }
    }

    public string profileUuid {
      get { return _profileUuid; }
      set {
        // The limit counts UTF-8 bytes, not characters, because Pack's length prefix counts bytes.
        // For example, "Zoë" is three characters but four bytes, since ë takes two.
        if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("profileUuid string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _profileUuid = value;
      }
    }

    public string name {
      get { return _name; }
      set {
        // Null and empty names skip the check. Both pack as a zero length, and both read back as
        // an empty string.
        if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
          throw new System.ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _name = value;
      }
    }

    public ulong distanceInMM {
      get { return _distanceInMM; }
      set {
        _distanceInMM = value;
      }
    }

    public ulong coins {
      get { return _coins; }
      set {
        _coins = value;
      }
    }

    public ulong[] vehiclesPlayed {
      get { return _vehiclesPlayed; }
      set {
        // Capped at 255 so that the (byte) cast in Pack keeps the true count.
        if (value != null && ((Array)value).LongLength > 255) {
          throw new System.ArgumentException("vehiclesPlayed variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _vehiclesPlayed = value;
      }
    }

    public ushort[] medalIds {
      get { return _medalIds; }
      set {
        if (value != null && ((Array)value).LongLength > 255) {
          throw new System.ArgumentException("medalIds variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _medalIds = value;
      }
    }

    public ushort[] medalCounts {
      get { return _medalCounts; }
      set {
        if (value != null && ((Array)value).LongLength > 255) {
          throw new System.ArgumentException("medalCounts variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _medalCounts = value;
      }
    }

    public ushort[] achievementIds {
      get { return _achievementIds; }
      set {
        if (value != null && ((Array)value).LongLength > 255) {
          throw new System.ArgumentException("achievementIds variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _achievementIds = value;
      }
    }

    public int gamesPlayed {
      get { return _gamesPlayed; }
      set {
        _gamesPlayed = value;
      }
    }

    public PlayerSettings playerSettings {
      get { return _playerSettings; }
      set {
        // Rejects null so that Pack and Size can call into the settings object without a check of
        // their own.
        if (value == null) {
          throw new System.ArgumentNullException("playerSettings cannot be null.", "value");
        }
        _playerSettings = value;
      }
    }

    public byte hasSeenTraining {
      get { return _hasSeenTraining; }
      set {
        _hasSeenTraining = value;
      }
    }

    public uint[] completedTrainingModules {
      get { return _completedTrainingModules; }
      set {
        if (value != null && ((Array)value).LongLength > 255) {
          throw new System.ArgumentException("completedTrainingModules variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _completedTrainingModules = value;
      }
    }
    /// <summary>
    /// Assigns in parameter order through the setters. If a later argument throws, the fields
    /// assigned before it keep their new values.
    /// </summary>
    public ProfileUpdatedCallback Initialize(
        ulong profileId,
        string profileUuid,
        string name,
        ulong distanceInMM,
        ulong coins,
        ulong[] vehiclesPlayed,
        ushort[] medalIds,
        ushort[] medalCounts,
        ushort[] achievementIds,
        int gamesPlayed,
        PlayerSettings playerSettings,
        byte hasSeenTraining,
        uint[] completedTrainingModules) {
      this.profileId = profileId;
      this.profileUuid = profileUuid;
      this.name = name;
      this.distanceInMM = distanceInMM;
      this.coins = coins;
      this.vehiclesPlayed = vehiclesPlayed;
      this.medalIds = medalIds;
      this.medalCounts = medalCounts;
      this.achievementIds = achievementIds;
      this.gamesPlayed = gamesPlayed;
      this.playerSettings = playerSettings;
      this.hasSeenTraining = hasSeenTraining;
      this.completedTrainingModules = completedTrainingModules;
      return this;
    }

    public void Unpack(System.IO.Stream stream) {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// The field order here must match Pack exactly, since nothing in the stream marks where one
    /// field ends and the next begins.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
        _profileId = 
            reader.ReadUInt64();
        // A one-byte length followed by that many bytes. If the stream ends early, ReadBytes
        // returns fewer bytes instead of throwing, and only those bytes are decoded.
        int profileUuid_length = reader.ReadByte();
        byte[] profileUuid_bytes = reader.ReadBytes(profileUuid_length);
        // Encoding.UTF8 replaces invalid byte sequences with U+FFFD rather than throwing.
        _profileUuid = System.Text.Encoding.UTF8.GetString(profileUuid_bytes);
        int name_length = reader.ReadByte();
        byte[] name_bytes = reader.ReadBytes(name_length);
        _name = System.Text.Encoding.UTF8.GetString(name_bytes);
        _distanceInMM = 
            reader.ReadUInt64();
        _coins = 
            reader.ReadUInt64();
        // Every array is read the same way: a one-byte count allocates the array, then the loop
        // fills each element with a fixed-width read.
        int vehiclesPlayed_length = reader.ReadByte();
        _vehiclesPlayed = new ulong[vehiclesPlayed_length];
        for (int i = 0; i < vehiclesPlayed_length; i++) {
          _vehiclesPlayed[i] = 
              reader.ReadUInt64();
        }
        int medalIds_length = reader.ReadByte();
        _medalIds = new ushort[medalIds_length];
        for (int i = 0; i < medalIds_length; i++) {
          _medalIds[i] = 
              reader.ReadUInt16();
        }
        int medalCounts_length = reader.ReadByte();
        _medalCounts = new ushort[medalCounts_length];
        for (int i = 0; i < medalCounts_length; i++) {
          _medalCounts[i] = 
              reader.ReadUInt16();
        }
        int achievementIds_length = reader.ReadByte();
        _achievementIds = new ushort[achievementIds_length];
        for (int i = 0; i < achievementIds_length; i++) {
          _achievementIds[i] = 
              reader.ReadUInt16();
        }
        _gamesPlayed = 
          reader.ReadInt32();
        // The settings record sits between gamesPlayed and hasSeenTraining, and its reader
        // constructor consumes its own bytes before this method goes on.
        _playerSettings = new PlayerSettings(reader);
        _hasSeenTraining = 
          reader.ReadByte();
        int completedTrainingModules_length = reader.ReadByte();
        _completedTrainingModules = new uint[completedTrainingModules_length];
        for (int i = 0; i < completedTrainingModules_length; i++) {
          _completedTrainingModules[i] = 
              reader.ReadUInt32();
        }
    }

    public void Pack(System.IO.Stream stream) {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Writes little-endian numbers and length-prefixed strings and arrays in the same order Unpack
    /// reads them.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      writer.Write(_profileId);
      if (_profileUuid != null) {
        var profileUuid_bytes = 
            System.Text.Encoding.UTF8.GetBytes(_profileUuid);
        // The setters keep the byte count at 255 or less, so this cast keeps the true length and
        // the prefix matches the bytes that follow.
        writer.Write((byte)profileUuid_bytes.Length);
        writer.Write(profileUuid_bytes);
      }
      else {
        writer.Write((byte)0);
      }
      if (_name != null) {
        var name_bytes = 
            System.Text.Encoding.UTF8.GetBytes(_name);
        writer.Write((byte)name_bytes.Length);
        writer.Write(name_bytes);
      }
      else {
        writer.Write((byte)0);
      }
      writer.Write(_distanceInMM);
      writer.Write(_coins);
      if (_vehiclesPlayed != null) {
        writer.Write((byte)_vehiclesPlayed.Length);
        for (int i = 0; i < _vehiclesPlayed.Length; i++) {
        writer.Write(_vehiclesPlayed[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      if (_medalIds != null) {
        writer.Write((byte)_medalIds.Length);
        for (int i = 0; i < _medalIds.Length; i++) {
        writer.Write(_medalIds[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      if (_medalCounts != null) {
        writer.Write((byte)_medalCounts.Length);
        for (int i = 0; i < _medalCounts.Length; i++) {
        writer.Write(_medalCounts[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      if (_achievementIds != null) {
        writer.Write((byte)_achievementIds.Length);
        for (int i = 0; i < _achievementIds.Length; i++) {
        writer.Write(_achievementIds[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      writer.Write(_gamesPlayed);
      // Delegates to the settings object, which writes its own bytes in place so that Unpack's
      // PlayerSettings(reader) can read them back.
      _playerSettings.Pack(writer);
      writer.Write(_hasSeenTraining);
      if (_completedTrainingModules != null) {
        writer.Write((byte)_completedTrainingModules.Length);
        for (int i = 0; i < _completedTrainingModules.Length; i++) {
        writer.Write(_completedTrainingModules[i]);
        }
      }
      else {
        writer.Write((byte)0);
      }
    }

    /// <summary>
    /// Example: name "Zoë" (four bytes), null profileUuid, two vehicles, and null or empty medal,
    /// achievement and module arrays give 8 + 1 + 1 + 4 + 8 + 8 + 1 + 16 + 1 + 1 + 1 + 4 + 1 + 1 =
    /// 56 bytes, plus playerSettings.Size.
    /// </summary>
    public int Size {
      get {
        int size = 0;
        size += 8;
        size += 1;
        if (profileUuid != null) {
          size += System.Text.Encoding.UTF8.GetByteCount(profileUuid);
        }
        size += 1;
        if (name != null) {
          size += System.Text.Encoding.UTF8.GetByteCount(name);
        }
        size += 8;
        size += 8;
        size += 1;
        if (vehiclesPlayed != null) {
          size += vehiclesPlayed.Length * 8;
        }
        size += 1;
        if (medalIds != null) {
          size += medalIds.Length * 2;
        }
        size += 1;
        if (medalCounts != null) {
          size += medalCounts.Length * 2;
        }
        size += 1;
        if (achievementIds != null) {
          size += achievementIds.Length * 2;
        }
        size += 4;
        size += playerSettings.Size;
        // One byte for hasSeenTraining, then the next line adds the one-byte count for
        // completedTrainingModules.
        size += 1;
        size += 1;
        if (completedTrainingModules != null) {
          size += completedTrainingModules.Length * 4;
        }
        return size;
      }
    }

    /// <summary>
    /// Matching counts and pairwise element Equals make two lists equal. A null list never equals
    /// an empty one, although Pack writes both the same way.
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

    public static bool operator ==(ProfileUpdatedCallback a, ProfileUpdatedCallback b) {
      // If both are null, or both are same instance, return true.
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }

      return a.Equals(b);
    }

    public static bool operator !=(ProfileUpdatedCallback a, ProfileUpdatedCallback b) {
      return !(a == b);
    }

    public override bool Equals(System.Object obj) {
      return Equals(obj as ProfileUpdatedCallback);
    }

    /// <summary>
    /// Strings are compared with string.Equals, which is ordinal and treats null and empty as
    /// different. The settings comparison is left to PlayerSettings.Equals, and each array goes
    /// through ArrayEquals.
    /// </summary>
    public bool Equals(ProfileUpdatedCallback p) {
      // If parameter is null, return false.
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }

      // Return true if the fields match.
      return _profileId.Equals(p._profileId) && string.Equals(_profileUuid, p._profileUuid) && string.Equals(_name, p._name) && _distanceInMM.Equals(p._distanceInMM) && _coins.Equals(p._coins) && ArrayEquals(_vehiclesPlayed, p._vehiclesPlayed) && ArrayEquals(_medalIds, p._medalIds) && ArrayEquals(_medalCounts, p._medalCounts) && ArrayEquals(_achievementIds, p._achievementIds) && _gamesPlayed.Equals(p._gamesPlayed) && _playerSettings.Equals(p._playerSettings) && _hasSeenTraining.Equals(p._hasSeenTraining) && ArrayEquals(_completedTrainingModules, p._completedTrainingModules);
    }

    /// <summary>
    /// Hashes only the numeric fields and the settings object, leaving out the strings and arrays.
    /// Equal instances still get equal hashes, since Equals also requires these fields to match.
    /// </summary>
    public override int GetHashCode() {
      var result = 17;
      result = result*23 + _profileId.GetHashCode();
      result = result*23 + _distanceInMM.GetHashCode();
      result = result*23 + _coins.GetHashCode();
      result = result*23 + _gamesPlayed.GetHashCode();
      result = result*23 + _playerSettings.GetHashCode();
      result = result*23 + _hasSeenTraining.GetHashCode();
      return result;
    }
  } // ProfileUpdatedCallback
} // Cyvavio.DriveEngine.ExternalInterface
