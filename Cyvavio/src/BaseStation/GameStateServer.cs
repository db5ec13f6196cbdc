using System;
using System.Collections.Generic;
using System.IO;

namespace BaseStation
{
    /// <summary>
    /// Defines the game state of a player. tag: GameStateMessage
    /// </summary>
    public class SavedPlayerGameState
    {
        /// <summary>
        /// Field order here matches no wire rule; the wire order is fixed only by the order of
        /// reads in Unpack and writes in Pack.
        /// </summary>
        private byte _playerId;
        private int _rank;
        private int _teamRank;
        private float _teamScore;
        private byte _playerProgress;
        private float[] _trackers;
        private SavedPlayerMedal[] _medals;
        private bool _isKing;

        /// <summary>
        /// Initializes a new instance of the <see cref="SavedPlayerGameState"/> class.
        /// </summary>
        public SavedPlayerGameState()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SavedPlayerGameState"/> class.
        /// </summary>
        /// <param name="playerId">Player ID.</param>
        /// <param name="rank">Player rank.</param>
        /// <param name="teamRank">Team rank.</param>
        /// <param name="teamScore">Team score.</param>
        /// <param name="playerProgress">Player progress.</param>
        /// <param name="trackers">Array of World Tracker values (variable length).</param>
        /// <param name="medals">Array of Player Medals (variable length).</param>
        /// <param name="isKing">Whether or not this player is the King.</param>
        public SavedPlayerGameState(byte playerId, int rank, int teamRank, float teamScore, byte playerProgress, float[] trackers, SavedPlayerMedal[] medals, bool isKing)
        {
            // These go through the property setters, so the length limits on trackers and medals
            // apply here as well.
            this.playerId = playerId;
            this.rank = rank;
            this.teamRank = teamRank;
            this.teamScore = teamScore;
            this.playerProgress = playerProgress;
            this.trackers = trackers;
            this.medals = medals;
            this.isKing = isKing;
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public SavedPlayerGameState(Stream stream)
        {
            // Reads fields in place on a fresh instance; a stream that ends early throws
            // EndOfStreamException partway through.
            Unpack (stream);
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from an existing reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public SavedPlayerGameState(BinaryReader reader)
        {
            Unpack (reader);
        }

        /// <summary>
        /// Player ID.
        /// </summary>
        public byte playerId {
            get { return _playerId; }
            set { _playerId = value; }
        }

        /// <summary>
        /// Player rank.
        /// </summary>
        public int rank {
            get { return _rank; }
            set { _rank = value; }
        }

        /// <summary>
        /// Team rank.
        /// </summary>
        public int teamRank {
            get { return _teamRank; }
            set { _teamRank = value; }
        }

        /// <summary>
        /// Team score.
        /// </summary>
        public float teamScore {
            get { return _teamScore; }
            set { _teamScore = value; }
        }

        /// <summary>
        /// Player progress.
        /// </summary>
        public byte playerProgress {
            get { return _playerProgress; }
            set { _playerProgress = value; }
        }

        /// <summary>
        /// Array of World Tracker values (variable length).
        /// </summary>
        public float[] trackers {
            get { return _trackers; }
            set {
                // The 255 limit matches the single length byte written in Pack, so the (byte) cast
                // there never truncates a length accepted here.
                if (value != null && value.LongLength > 255L) {
                    throw new System.ArgumentException ("trackers variable-length array is too long. Must be less than or equal to 255.", "value");
                }
                _trackers = value;
            }
        }

        /// <summary>
        /// Array of Player Medals (variable length).
        /// </summary>
        public SavedPlayerMedal[] medals {
            get { return _medals; }
            set {
                // The 65535 limit matches the ushort length prefix written in Pack.
                if (value != null && value.LongLength > 65535L) {
                    throw new System.ArgumentException ("medals variable-length array is too long. Must be less than or equal to 65535.", "value");
                }
                _medals = value;
            }
        }

        /// <summary>
        /// Whether or not this player is the King.
        /// </summary>
        public bool isKing {
            get { return _isKing; }
            set { _isKing = value; }
        }

        /// <summary>
        /// Set properties of this instance of SavedPlayerGameState.
        /// </summary>
        /// <param name="playerId">Player ID.</param>
        /// <param name="rank">Player rank.</param>
        /// <param name="teamRank">Team rank.</param>
        /// <param name="teamScore">Team score.</param>
        /// <param name="playerProgress">Player progress.</param>
        /// <param name="trackers">Array of World Tracker values (variable length).</param>
        /// <param name="medals">Array of Player Medals (variable length).</param>
        /// <param name="isKing">Whether or not this player is the King.</param>
        public SavedPlayerGameState Initialize(byte playerId, int rank, int teamRank, float teamScore, byte playerProgress, float[] trackers, SavedPlayerMedal[] medals, bool isKing)
        {
            // Goes through the setters, so an over-long array throws and leaves any earlier fields
            // already assigned.
            this.playerId = playerId;
            this.rank = rank;
            this.teamRank = teamRank;
            this.teamScore = teamScore;
            this.playerProgress = playerProgress;
            this.trackers = trackers;
            this.medals = medals;
            this.isKing = isKing;
            return this;
        }

        /// <summary>
        /// Unpack an instance of SavedPlayerGameState from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Unpack(Stream stream)
        {
            // The reader is not disposed, so the caller's stream stays open after unpacking.
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack an instance of SavedPlayerGameState from the specified reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public void Unpack(BinaryReader reader)
        {
            // Wire order is playerId, rank, teamRank, teamScore, playerProgress, trackers, medals,
            // isKing. It must stay in step with Pack; reordering either side shifts every later
            // field. BinaryReader reads multi-byte values little-endian.
            _playerId = reader.ReadByte ();
            _rank = reader.ReadInt32 ();
            _teamRank = reader.ReadInt32 ();
            _teamScore = reader.ReadSingle ();
            _playerProgress = reader.ReadByte ();
            // Read array of individual items (variable length)
            var trackersLength = (int)reader.ReadByte ();
            // Writes the backing field directly and skips the setter check. A byte length cannot
            // exceed 255 anyway.
            _trackers = new float[trackersLength];
            for (int trackersIndex = 0; trackersIndex < trackersLength; trackersIndex++) {
                _trackers[trackersIndex] = reader.ReadSingle ();
            }
            // Read array of individual items (variable length)
            var medalsLength = (int)reader.ReadUInt16 ();
            _medals = new SavedPlayerMedal[medalsLength];
            for (int medalsIndex = 0; medalsIndex < medalsLength; medalsIndex++) {
                _medals[medalsIndex] = new SavedPlayerMedal (reader);
            }
            // ReadBoolean treats any non-zero byte as true.
            _isKing = reader.ReadBoolean ();
        }

        /// <summary>
        /// Pack this instance of SavedPlayerGameState into the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Pack(Stream stream)
        {
            // The writer is not disposed or flushed here, so the caller's stream is left open.
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this instance of SavedPlayerGameState using the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public void Pack(BinaryWriter writer)
        {
            // Writes in the same order Unpack reads. BinaryWriter writes multi-byte values
            // little-endian.
            writer.Write(_playerId);
            writer.Write(_rank);
            writer.Write(_teamRank);
            writer.Write(_teamScore);
            writer.Write(_playerProgress);
            // Write array of individual items (variable length)
            if (_trackers != null) {
                writer.Write((byte)_trackers.Length);
                for ( int trackersIndex = 0 ; trackersIndex < _trackers.Length ; trackersIndex++ ) {
                    writer.Write(_trackers[trackersIndex]);
                }
            } else {
                writer.Write((byte)0);
            }
            // Write array of individual items (variable length)
            if (_medals != null) {
                writer.Write((ushort)_medals.Length);
                for ( int medalsIndex = 0 ; medalsIndex < _medals.Length ; medalsIndex++ ) {
                    // Bytes already written for earlier fields and medals remain in the stream
                    // when this throws.
                    if (_medals[medalsIndex] == null) {
                        throw new System.InvalidOperationException ("Arrays in messages may not have null entries.");
                    }
                    _medals[medalsIndex].Pack (writer);
                }
            } else {
                writer.Write((ushort)0);
            }
            writer.Write(_isKing);
        }

        /// <summary>
        /// Gets the size of this object in bytes. Used to determine if the object will fit into the payload of a single packet.
        /// </summary>
        public int Size {
            get {
                // Example: 3 trackers and null medals give 14 fixed bytes (1+4+4+4+1), plus 1+12
                // for trackers, plus 2 for the medals length, plus 1 for isKing, for a total of
                // 30.
                int size = 0;
                size += 1; // _playerId
                size += 4; // _rank
                size += 4; // _teamRank
                size += 4; // _teamScore
                size += 1; // _playerProgress
                // Variable-length array
                size += 1; // _trackers
                // Reads through the public getters, which return the same fields Pack uses.
                if (trackers != null) {
                    size += trackers.Length * 4;
                }
                // Array of variable-length type
                size += 2; // _medals
                if (medals != null) {
                    size += medals.Length * 4;
                }
                size += 1; // _isKing
                return size;
            }
        }

        /// <summary>
        /// Determines whether two lists hold equal elements in the same order.
        /// </summary>
        /// <param name="a1">The first list.</param>
        /// <param name="a2">The second list.</param>
        /// <returns><c>true</c> if both lists are equal; otherwise, <c>false</c>.</returns>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Same reference, including both null, counts as equal.
            if (object.ReferenceEquals (a1, a2)) {
                return true;
            }
            // Exactly one null counts as unequal; null and an empty list are not equal.
            if (object.ReferenceEquals (a1, null) || object.ReferenceEquals (a2, null)) {
                return false;
            }
            // Different lengths short-circuit before any element comparison.
            if (a1.Count != a2.Count) {
                return false;
            }
            for (int index = 0; index < a1.Count; index++) {
                // Uses each element's own Equals, so a null element in a1 throws
                // NullReferenceException. For floats, Equals treats NaN as equal to NaN.
                if (!a1[index].Equals (a2[index])) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The null check comes first so that comparing a null left side never dereferences it.
        /// </summary>
        public static bool operator ==(SavedPlayerGameState a, SavedPlayerGameState b)
        {
            // Two nulls are equal; null against a non-null instance is not.
            if (object.ReferenceEquals (a, null)) {
                return object.ReferenceEquals (b, null);
            }
            return a.Equals (b);
        }

        public static bool operator !=(SavedPlayerGameState a, SavedPlayerGameState b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // The as-cast turns any other type into null, which Equals then rejects.
            return Equals (obj as SavedPlayerGameState);
        }

        public bool Equals(SavedPlayerGameState p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals (p, null)) {
                return false;
            }
            // Arrays compare element by element, not by reference. teamScore uses float.Equals, so
            // two NaN scores compare equal here.
            return _playerId.Equals (p._playerId)
                && _rank.Equals (p._rank)
                && _teamRank.Equals (p._teamRank)
                && _teamScore.Equals (p._teamScore)
                && _playerProgress.Equals (p._playerProgress)
                && ArrayEquals<float>(_trackers, p._trackers)
                && ArrayEquals<SavedPlayerMedal>(_medals, p._medals)
                && _isKing.Equals (p._isKing);
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="BaseStation.SavedPlayerGameState"/> object.
        /// </summary>
        /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            // The arrays are left out of the hash. Equal instances still hash alike, but states
            // that differ only in trackers or medals collide. Integer overflow wraps silently
            // under default unchecked arithmetic.
            int hash = 17;
            hash = hash * 23 + _playerId.GetHashCode ();
            hash = hash * 23 + _rank.GetHashCode ();
            hash = hash * 23 + _teamRank.GetHashCode ();
            hash = hash * 23 + _teamScore.GetHashCode ();
            hash = hash * 23 + _playerProgress.GetHashCode ();
            hash = hash * 23 + _isKing.GetHashCode ();
            return hash;
        }
    }

    /// <summary>
    /// Speed update for a dumb AI car
    /// </summary>
    public class AiVehicleSpeedUpdate
    {
        /// <summary>
        /// Only this field and the next are sent, as 2 bytes then 4 bytes, for 6 bytes in all.
        /// </summary>
        private ushort _userId;
        private float _scaledSpeed;

        /// <summary>
        /// Initializes a new instance of the <see cref="AiVehicleSpeedUpdate"/> class.
        /// </summary>
        public AiVehicleSpeedUpdate()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AiVehicleSpeedUpdate"/> class.
        /// </summary>
        /// <param name="userId">VehicleID</param>
        /// <param name="scaledSpeed">Scaled speed value.</param>
        public AiVehicleSpeedUpdate(ushort userId, float scaledSpeed)
        {
            this.userId = userId;
            this.scaledSpeed = scaledSpeed;
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public AiVehicleSpeedUpdate(Stream stream)
        {
            Unpack (stream);
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from an existing reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public AiVehicleSpeedUpdate(BinaryReader reader)
        {
            Unpack (reader);
        }

        /// <summary>
        /// VehicleID
        /// </summary>
        public ushort userId {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// Scaled speed value.
        /// </summary>
        public float scaledSpeed {
            get { return _scaledSpeed; }
            set { _scaledSpeed = value; }
        }

        /// <summary>
        /// Set properties of this instance of AiVehicleSpeedUpdate.
        /// </summary>
        /// <param name="userId">VehicleID</param>
        /// <param name="scaledSpeed">Scaled speed value.</param>
        public AiVehicleSpeedUpdate Initialize(ushort userId, float scaledSpeed)
        {
            this.userId = userId;
            this.scaledSpeed = scaledSpeed;
            return this;
        }

        /// <summary>
        /// Unpack an instance of AiVehicleSpeedUpdate from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack an instance of AiVehicleSpeedUpdate from the specified reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public void Unpack(BinaryReader reader)
        {
            // Wire order is userId (ushort) then scaledSpeed (float), and must match Pack.
            _userId = reader.ReadUInt16 ();
            _scaledSpeed = reader.ReadSingle ();
        }

        /// <summary>
        /// Pack this instance of AiVehicleSpeedUpdate into the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this instance of AiVehicleSpeedUpdate using the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public void Pack(BinaryWriter writer)
        {
            // Writes 2 bytes then 4 bytes, in the order Unpack reads them.
            writer.Write(_userId);
            writer.Write(_scaledSpeed);
        }

        /// <summary>
        /// Gets the size of this object in bytes. Used to determine if the object will fit into the payload of a single packet.
        /// </summary>
        public int Size {
            get {
                int size = 0;
                size += 2; // _userId
                size += 4; // _scaledSpeed
                return size;
            }
        }

        /// <summary>
        /// Determines whether two lists hold equal elements in the same order.
        /// </summary>
        /// <param name="a1">The first list.</param>
        /// <param name="a2">The second list.</param>
        /// <returns><c>true</c> if both lists are equal; otherwise, <c>false</c>.</returns>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Same null and length rules as the copy in SavedPlayerGameState; nothing in this
            // class calls it.
            if (object.ReferenceEquals (a1, a2)) {
                return true;
            }
            if (object.ReferenceEquals (a1, null) || object.ReferenceEquals (a2, null)) {
                return false;
            }
            if (a1.Count != a2.Count) {
                return false;
            }
            for (int index = 0; index < a1.Count; index++) {
                if (!a1[index].Equals (a2[index])) {
                    return false;
                }
            }
            return true;
        }

        public static bool operator ==(AiVehicleSpeedUpdate a, AiVehicleSpeedUpdate b)
        {
            // Checks for null before calling Equals so a null left side is handled.
            if (object.ReferenceEquals (a, null)) {
                return object.ReferenceEquals (b, null);
            }
            return a.Equals (b);
        }

        public static bool operator !=(AiVehicleSpeedUpdate a, AiVehicleSpeedUpdate b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Equals (obj as AiVehicleSpeedUpdate);
        }

        public bool Equals(AiVehicleSpeedUpdate p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals (p, null)) {
                return false;
            }
            // float.Equals treats NaN as equal to NaN, unlike the == operator on floats.
            return _userId.Equals (p._userId)
                && _scaledSpeed.Equals (p._scaledSpeed);
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="BaseStation.AiVehicleSpeedUpdate"/> object.
        /// </summary>
        /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            // Uses the same fields as Equals, so equal instances give equal hashes; overflow wraps
            // silently.
            int hash = 17;
            hash = hash * 23 + _userId.GetHashCode ();
            hash = hash * 23 + _scaledSpeed.GetHashCode ();
            return hash;
        }
    }

    /// <summary>
    /// Audio State Message
    /// </summary>
    public class AudioStateMessage
    {
        /// <summary>
        /// Sent as one byte, whatever the enum's underlying type.
        /// </summary>
        private AudioStateFlagsField _audioStateFlags;

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioStateMessage"/> class.
        /// </summary>
        public AudioStateMessage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioStateMessage"/> class.
        /// </summary>
        /// <param name="audioStateFlags">Audio State Wheel Flags.</param>
        public AudioStateMessage(AudioStateFlagsField audioStateFlags)
        {
            this.audioStateFlags = audioStateFlags;
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public AudioStateMessage(Stream stream)
        {
            Unpack (stream);
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from an existing reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public AudioStateMessage(BinaryReader reader)
        {
            Unpack (reader);
        }

        /// <summary>
        /// Audio State Wheel Flags.
        /// </summary>
        public AudioStateFlagsField audioStateFlags {
            get { return _audioStateFlags; }
            set { _audioStateFlags = value; }
        }

        /// <summary>
        /// Set properties of this instance of AudioStateMessage.
        /// </summary>
        /// <param name="audioStateFlags">Audio State Wheel Flags.</param>
        public AudioStateMessage Initialize(AudioStateFlagsField audioStateFlags)
        {
            this.audioStateFlags = audioStateFlags;
            return this;
        }

        /// <summary>
        /// Unpack an instance of AudioStateMessage from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack an instance of AudioStateMessage from the specified reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public void Unpack(BinaryReader reader)
        {
            // The cast accepts any byte value, including values that match no named flag
            // combination.
            _audioStateFlags = (AudioStateFlagsField)reader.ReadByte ();
        }

        /// <summary>
        /// Pack this instance of AudioStateMessage into the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this instance of AudioStateMessage using the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public void Pack(BinaryWriter writer)
        {
            // The (byte) cast keeps only the low 8 bits of the enum value.
            writer.Write((byte)_audioStateFlags);
        }

        /// <summary>
        /// Gets the size of this object in bytes. Used to determine if the object will fit into the payload of a single packet.
        /// </summary>
        public int Size {
            get {
                int size = 0;
                size += 1; // _audioStateFlags
                return size;
            }
        }

        /// <summary>
        /// Determines whether two lists hold equal elements in the same order.
        /// </summary>
        /// <param name="a1">The first list.</param>
        /// <param name="a2">The second list.</param>
        /// <returns><c>true</c> if both lists are equal; otherwise, <c>false</c>.</returns>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Same rules as the other ArrayEquals copies; nothing in this class calls it.
            if (object.ReferenceEquals (a1, a2)) {
                return true;
            }
            if (object.ReferenceEquals (a1, null) || object.ReferenceEquals (a2, null)) {
                return false;
            }
            if (a1.Count != a2.Count) {
                return false;
            }
            for (int index = 0; index < a1.Count; index++) {
                if (!a1[index].Equals (a2[index])) {
                    return false;
                }
            }
            return true;
        }

        public static bool operator ==(AudioStateMessage a, AudioStateMessage b)
        {
            // Checks for null before calling Equals so a null left side is handled.
            if (object.ReferenceEquals (a, null)) {
                return object.ReferenceEquals (b, null);
            }
            return a.Equals (b);
        }

        public static bool operator !=(AudioStateMessage a, AudioStateMessage b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Equals (obj as AudioStateMessage);
        }

        public bool Equals(AudioStateMessage p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals (p, null)) {
                return false;
            }
            // Compares the whole flag value, so any single differing bit makes two messages
            // unequal.
            return _audioStateFlags.Equals (p._audioStateFlags);
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="BaseStation.AudioStateMessage"/> object.
        /// </summary>
        /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            // Uses the same field as Equals.
            int hash = 17;
            hash = hash * 23 + _audioStateFlags.GetHashCode ();
            return hash;
        }
    }

    /// <summary>
    /// Available memory message.
    /// </summary>
    public class AvailableMemoryMessage
    {
        /// <summary>
        /// Unsigned 32-bit count of megabytes, sent as 4 bytes.
        /// </summary>
        private uint _availableMemoryMB;

        /// <summary>
        /// Initializes a new instance of the <see cref="AvailableMemoryMessage"/> class.
        /// </summary>
        public AvailableMemoryMessage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AvailableMemoryMessage"/> class.
        /// </summary>
        /// <param name="availableMemoryMB">Available memory in megabytes.</param>
        public AvailableMemoryMessage(uint availableMemoryMB)
        {
            this.availableMemoryMB = availableMemoryMB;
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public AvailableMemoryMessage(Stream stream)
        {
            Unpack (stream);
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from an existing reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public AvailableMemoryMessage(BinaryReader reader)
        {
            Unpack (reader);
        }

        /// <summary>
        /// Available memory in megabytes.
        /// </summary>
        public uint availableMemoryMB {
            get { return _availableMemoryMB; }
            set { _availableMemoryMB = value; }
        }

        /// <summary>
        /// Set properties of this instance of AvailableMemoryMessage.
        /// </summary>
        /// <param name="availableMemoryMB">Available memory in megabytes.</param>
        public AvailableMemoryMessage Initialize(uint availableMemoryMB)
        {
            this.availableMemoryMB = availableMemoryMB;
            return this;
        }

        /// <summary>
        /// Unpack an instance of AvailableMemoryMessage from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack an instance of AvailableMemoryMessage from the specified reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public void Unpack(BinaryReader reader)
        {
            // Reads 4 bytes little-endian; must stay in step with the uint written by Pack.
            _availableMemoryMB = reader.ReadUInt32 ();
        }

        /// <summary>
        /// Pack this instance of AvailableMemoryMessage into the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this instance of AvailableMemoryMessage using the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public void Pack(BinaryWriter writer)
        {
            // Writes the uint as 4 bytes, matching the 4 counted in Size.
            writer.Write(_availableMemoryMB);
        }

        /// <summary>
        /// Gets the size of this object in bytes. Used to determine if the object will fit into the payload of a single packet.
        /// </summary>
        public int Size {
            get {
                int size = 0;
                size += 4; // _availableMemoryMB
                return size;
            }
        }

        /// <summary>
        /// Determines whether two lists hold equal elements in the same order.
        /// </summary>
        /// <param name="a1">The first list.</param>
        /// <param name="a2">The second list.</param>
        /// <returns><c>true</c> if both lists are equal; otherwise, <c>false</c>.</returns>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Same rules as the other ArrayEquals copies; nothing in this class calls it.
            if (object.ReferenceEquals (a1, a2)) {
                return true;
            }
            if (object.ReferenceEquals (a1, null) || object.ReferenceEquals (a2, null)) {
                return false;
            }
            if (a1.Count != a2.Count) {
                return false;
            }
            for (int index = 0; index < a1.Count; index++) {
                if (!a1[index].Equals (a2[index])) {
                    return false;
                }
            }
            return true;
        }

        public static bool operator ==(AvailableMemoryMessage a, AvailableMemoryMessage b)
        {
            // Checks for null before calling Equals so a null left side is handled.
            if (object.ReferenceEquals (a, null)) {
                return object.ReferenceEquals (b, null);
            }
            return a.Equals (b);
        }

        public static bool operator !=(AvailableMemoryMessage a, AvailableMemoryMessage b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Equals (obj as AvailableMemoryMessage);
        }

        public bool Equals(AvailableMemoryMessage p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals (p, null)) {
                return false;
            }
            // Compares the megabyte count by value.
            return _availableMemoryMB.Equals (p._availableMemoryMB);
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="BaseStation.AvailableMemoryMessage"/> object.
        /// </summary>
        /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            // Uses the same field as Equals.
            int hash = 17;
            hash = hash * 23 + _availableMemoryMB.GetHashCode ();
            return hash;
        }
    }

    /// <summary>
    /// Countdown tick message tick message
    /// </summary>
    public class CountdownTickMessage
    {
        /// <summary>
        /// Both tick fields are single bytes, so counts run from 0 to 255.
        /// </summary>
        private byte _latestTickNum;
        private byte _expectedTotalTicks;

        /// <summary>
        /// Initializes a new instance of the <see cref="CountdownTickMessage"/> class.
        /// </summary>
        public CountdownTickMessage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CountdownTickMessage"/> class.
        /// </summary>
        /// <param name="latestTickNum">Latest tick number expired.</param>
        /// <param name="expectedTotalTicks">Expected total ticks to complete the countdown.</param>
        public CountdownTickMessage(byte latestTickNum, byte expectedTotalTicks)
        {
            // No check ties latestTickNum to expectedTotalTicks; any pair of bytes is accepted.
            this.latestTickNum = latestTickNum;
            this.expectedTotalTicks = expectedTotalTicks;
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public CountdownTickMessage(Stream stream)
        {
            Unpack (stream);
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from an existing reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public CountdownTickMessage(BinaryReader reader)
        {
            Unpack (reader);
        }

        /// <summary>
        /// Latest tick number expired.
        /// </summary>
        public byte latestTickNum {
            get { return _latestTickNum; }
            set { _latestTickNum = value; }
        }

        /// <summary>
        /// Expected total ticks to complete the countdown.
        /// </summary>
        public byte expectedTotalTicks {
            get { return _expectedTotalTicks; }
            set { _expectedTotalTicks = value; }
        }

        /// <summary>
        /// Set properties of this instance of CountdownTickMessage.
        /// </summary>
        /// <param name="latestTickNum">Latest tick number expired.</param>
        /// <param name="expectedTotalTicks">Expected total ticks to complete the countdown.</param>
        public CountdownTickMessage Initialize(byte latestTickNum, byte expectedTotalTicks)
        {
            this.latestTickNum = latestTickNum;
            this.expectedTotalTicks = expectedTotalTicks;
            return this;
        }

        /// <summary>
        /// Unpack an instance of CountdownTickMessage from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack an instance of CountdownTickMessage from the specified reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public void Unpack(BinaryReader reader)
        {
            // Wire order is latestTickNum, then expectedTotalTicks; it must match Pack.
            _latestTickNum = reader.ReadByte ();
            _expectedTotalTicks = reader.ReadByte ();
        }

        /// <summary>
        /// Pack this instance of CountdownTickMessage into the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this instance of CountdownTickMessage using the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public void Pack(BinaryWriter writer)
        {
            // Writes the two bytes in the order Unpack reads them.
            writer.Write(_latestTickNum);
            writer.Write(_expectedTotalTicks);
        }

        /// <summary>
        /// Gets the size of this object in bytes. Used to determine if the object will fit into the payload of a single packet.
        /// </summary>
        public int Size {
            get {
                int size = 0;
                size += 1; // _latestTickNum
                size += 1; // _expectedTotalTicks
                return size;
            }
        }

        /// <summary>
        /// Determines whether two lists hold equal elements in the same order.
        /// </summary>
        /// <param name="a1">The first list.</param>
        /// <param name="a2">The second list.</param>
        /// <returns><c>true</c> if both lists are equal; otherwise, <c>false</c>.</returns>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Same rules as the other ArrayEquals copies; nothing in this class calls it.
            if (object.ReferenceEquals (a1, a2)) {
                return true;
            }
            if (object.ReferenceEquals (a1, null) || object.ReferenceEquals (a2, null)) {
                return false;
            }
            if (a1.Count != a2.Count) {
                return false;
            }
            for (int index = 0; index < a1.Count; index++) {
                if (!a1[index].Equals (a2[index])) {
                    return false;
                }
            }
            return true;
        }

        public static bool operator ==(CountdownTickMessage a, CountdownTickMessage b)
        {
            // Checks for null before calling Equals so a null left side is handled.
            if (object.ReferenceEquals (a, null)) {
                return object.ReferenceEquals (b, null);
            }
            return a.Equals (b);
        }

        public static bool operator !=(CountdownTickMessage a, CountdownTickMessage b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Equals (obj as CountdownTickMessage);
        }

        public bool Equals(CountdownTickMessage p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals (p, null)) {
                return false;
            }
            // Both ticks must match for two messages to be equal.
            return _latestTickNum.Equals (p._latestTickNum)
                && _expectedTotalTicks.Equals (p._expectedTotalTicks);
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="BaseStation.CountdownTickMessage"/> object.
        /// </summary>
        /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            // Uses the same fields as Equals.
            int hash = 17;
            hash = hash * 23 + _latestTickNum.GetHashCode ();
            hash = hash * 23 + _expectedTotalTicks.GetHashCode ();
            return hash;
        }
    }

    /// <summary>
    /// Message from Context to Track which initiates a cutscene
    /// </summary>
    public class CutsceneEventMessage
    {
        /// <summary>
        /// Each enum travels as one byte.
        /// </summary>
        private CutsceneRequestType _cutsceneRequestType;
        private CutsceneEvent _eventType;

        /// <summary>
        /// Initializes a new instance of the <see cref="CutsceneEventMessage"/> class.
        /// </summary>
        public CutsceneEventMessage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CutsceneEventMessage"/> class.
        /// </summary>
        /// <param name="cutsceneRequestType">What type of request is being sent</param>
        /// <param name="eventType">Local and Global Cutscene Event IDs</param>
        public CutsceneEventMessage(CutsceneRequestType cutsceneRequestType, CutsceneEvent eventType)
        {
            this.cutsceneRequestType = cutsceneRequestType;
            this.eventType = eventType;
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public CutsceneEventMessage(Stream stream)
        {
            Unpack (stream);
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from an existing reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public CutsceneEventMessage(BinaryReader reader)
        {
            Unpack (reader);
        }

        /// <summary>
        /// What type of request is being sent
        /// </summary>
        public CutsceneRequestType cutsceneRequestType {
            get { return _cutsceneRequestType; }
            set { _cutsceneRequestType = value; }
        }

        /// <summary>
        /// Local and Global Cutscene Event IDs
        /// </summary>
        public CutsceneEvent eventType {
            get { return _eventType; }
            set { _eventType = value; }
        }

        /// <summary>
        /// Set properties of this instance of CutsceneEventMessage.
        /// </summary>
        /// <param name="cutsceneRequestType">What type of request is being sent</param>
        /// <param name="eventType">Local and Global Cutscene Event IDs</param>
        public CutsceneEventMessage Initialize(CutsceneRequestType cutsceneRequestType, CutsceneEvent eventType)
        {
            this.cutsceneRequestType = cutsceneRequestType;
            this.eventType = eventType;
            return this;
        }

        /// <summary>
        /// Unpack an instance of CutsceneEventMessage from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack an instance of CutsceneEventMessage from the specified reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public void Unpack(BinaryReader reader)
        {
            // Wire order is request type, then event; the casts accept any byte value, named or
            // not.
            _cutsceneRequestType = (CutsceneRequestType)reader.ReadByte ();
            _eventType = (CutsceneEvent)reader.ReadByte ();
        }

        /// <summary>
        /// Pack this instance of CutsceneEventMessage into the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this instance of CutsceneEventMessage using the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public void Pack(BinaryWriter writer)
        {
            // The (byte) casts keep only the low 8 bits; the order must match Unpack.
            writer.Write((byte)_cutsceneRequestType);
            writer.Write((byte)_eventType);
        }

        /// <summary>
        /// Gets the size of this object in bytes. Used to determine if the object will fit into the payload of a single packet.
        /// </summary>
        public int Size {
            get {
                int size = 0;
                size += 1; // _cutsceneRequestType
                size += 1; // _eventType
                return size;
            }
        }

        /// <summary>
        /// Determines whether two lists hold equal elements in the same order.
        /// </summary>
        /// <param name="a1">The first list.</param>
        /// <param name="a2">The second list.</param>
        /// <returns><c>true</c> if both lists are equal; otherwise, <c>false</c>.</returns>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Same rules as the other ArrayEquals copies; nothing in this class calls it.
            if (object.ReferenceEquals (a1, a2)) {
                return true;
            }
            if (object.ReferenceEquals (a1, null) || object.ReferenceEquals (a2, null)) {
                return false;
            }
            if (a1.Count != a2.Count) {
                return false;
            }
            for (int index = 0; index < a1.Count; index++) {
                if (!a1[index].Equals (a2[index])) {
                    return false;
                }
            }
            return true;
        }

        public static bool operator ==(CutsceneEventMessage a, CutsceneEventMessage b)
        {
            // Checks for null before calling Equals so a null left side is handled.
            if (object.ReferenceEquals (a, null)) {
                return object.ReferenceEquals (b, null);
            }
            return a.Equals (b);
        }

        public static bool operator !=(CutsceneEventMessage a, CutsceneEventMessage b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Equals (obj as CutsceneEventMessage);
        }

        public bool Equals(CutsceneEventMessage p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals (p, null)) {
                return false;
            }
            // Both the request type and the event must match for two messages to be equal.
            return _cutsceneRequestType.Equals (p._cutsceneRequestType)
                && _eventType.Equals (p._eventType);
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="BaseStation.CutsceneEventMessage"/> object.
        /// </summary>
        /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            // Uses the same fields as Equals.
            int hash = 17;
            hash = hash * 23 + _cutsceneRequestType.GetHashCode ();
            hash = hash * 23 + _eventType.GetHashCode ();
            return hash;
        }
    }

    /// <summary>
    /// Message from Droid to Context which returns a status when requested by a cutscene event message
    /// </summary>
    public class CutsceneResponseMessage
    {
        /// <summary>
        /// Same two-byte layout as CutsceneEventMessage, with a response type in place of the
        /// request type.
        /// </summary>
        private CutsceneResponseType _cutsceneResponseType;
        private CutsceneEvent _eventType;

        /// <summary>
        /// Initializes a new instance of the <see cref="CutsceneResponseMessage"/> class.
        /// </summary>
        public CutsceneResponseMessage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CutsceneResponseMessage"/> class.
        /// </summary>
        /// <param name="cutsceneResponseType">Response enum describing what the robot is doing</param>
        /// <param name="eventType">Last cutscene event</param>
        public CutsceneResponseMessage(CutsceneResponseType cutsceneResponseType, CutsceneEvent eventType)
        {
            this.cutsceneResponseType = cutsceneResponseType;
            this.eventType = eventType;
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public CutsceneResponseMessage(Stream stream)
        {
            Unpack (stream);
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from an existing reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public CutsceneResponseMessage(BinaryReader reader)
        {
            Unpack (reader);
        }

        /// <summary>
        /// Response enum describing what the robot is doing
        /// </summary>
        public CutsceneResponseType cutsceneResponseType {
            get { return _cutsceneResponseType; }
            set { _cutsceneResponseType = value; }
        }

        /// <summary>
        /// Last cutscene event
        /// </summary>
        public CutsceneEvent eventType {
            get { return _eventType; }
            set { _eventType = value; }
        }

        /// <summary>
        /// Set properties of this instance of CutsceneResponseMessage.
        /// </summary>
        /// <param name="cutsceneResponseType">Response enum describing what the robot is doing</param>
        /// <param name="eventType">Last cutscene event</param>
        public CutsceneResponseMessage Initialize(CutsceneResponseType cutsceneResponseType, CutsceneEvent eventType)
        {
            this.cutsceneResponseType = cutsceneResponseType;
            this.eventType = eventType;
            return this;
        }

        /// <summary>
        /// Unpack an instance of CutsceneResponseMessage from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack an instance of CutsceneResponseMessage from the specified reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public void Unpack(BinaryReader reader)
        {
            // Wire order is response type, then event; the casts accept any byte value, named or
            // not.
            _cutsceneResponseType = (CutsceneResponseType)reader.ReadByte ();
            _eventType = (CutsceneEvent)reader.ReadByte ();
        }

        /// <summary>
        /// Pack this instance of CutsceneResponseMessage into the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this instance of CutsceneResponseMessage using the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public void Pack(BinaryWriter writer)
        {
            // The (byte) casts keep only the low 8 bits; the order must match Unpack.
            writer.Write((byte)_cutsceneResponseType);
            writer.Write((byte)_eventType);
        }

        /// <summary>
        /// Gets the size of this object in bytes. Used to determine if the object will fit into the payload of a single packet.
        /// </summary>
        public int Size {
            get {
                int size = 0;
                size += 1; // _cutsceneResponseType
                size += 1; // _eventType
                return size;
            }
        }

        /// <summary>
        /// Determines whether two lists hold equal elements in the same order.
        /// </summary>
        /// <param name="a1">The first list.</param>
        /// <param name="a2">The second list.</param>
        /// <returns><c>true</c> if both lists are equal; otherwise, <c>false</c>.</returns>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Same rules as the other ArrayEquals copies; nothing in this class calls it.
            if (object.ReferenceEquals (a1, a2)) {
                return true;
            }
            if (object.ReferenceEquals (a1, null) || object.ReferenceEquals (a2, null)) {
                return false;
            }
            if (a1.Count != a2.Count) {
                return false;
            }
            for (int index = 0; index < a1.Count; index++) {
                if (!a1[index].Equals (a2[index])) {
                    return false;
                }
            }
            return true;
        }

        public static bool operator ==(CutsceneResponseMessage a, CutsceneResponseMessage b)
        {
            // Checks for null before calling Equals so a null left side is handled.
            if (object.ReferenceEquals (a, null)) {
                return object.ReferenceEquals (b, null);
            }
            return a.Equals (b);
        }

        public static bool operator !=(CutsceneResponseMessage a, CutsceneResponseMessage b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Equals (obj as CutsceneResponseMessage);
        }

        public bool Equals(CutsceneResponseMessage p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals (p, null)) {
                return false;
            }
            // Both the response type and the event must match for two messages to be equal.
            return _cutsceneResponseType.Equals (p._cutsceneResponseType)
                && _eventType.Equals (p._eventType);
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="BaseStation.CutsceneResponseMessage"/> object.
        /// </summary>
        /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            // Uses the same fields as Equals.
            int hash = 17;
            hash = hash * 23 + _cutsceneResponseType.GetHashCode ();
            hash = hash * 23 + _eventType.GetHashCode ();
            return hash;
        }
    }

    /// <summary>
    /// Specifies the current phase of Crash Course.
    /// </summary>
    public class CrashCoursePhaseMessage
    {
        /// <summary>
        /// The phase travels as a single byte.
        /// </summary>
        private CrashCoursePhase _crashCoursePhase;

        /// <summary>
        /// Initializes a new instance of the <see cref="CrashCoursePhaseMessage"/> class.
        /// </summary>
        public CrashCoursePhaseMessage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CrashCoursePhaseMessage"/> class.
        /// </summary>
        /// <param name="crashCoursePhase">Current Crash Course Phase.</param>
        public CrashCoursePhaseMessage(CrashCoursePhase crashCoursePhase)
        {
            this.crashCoursePhase = crashCoursePhase;
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public CrashCoursePhaseMessage(Stream stream)
        {
            Unpack (stream);
        }

        /// <summary>
        /// Initializes a new instance of this message type, unpacking bytes from an existing reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public CrashCoursePhaseMessage(BinaryReader reader)
        {
            Unpack (reader);
        }

        /// <summary>
        /// Current Crash Course Phase.
        /// </summary>
        public CrashCoursePhase crashCoursePhase {
            get { return _crashCoursePhase; }
            set { _crashCoursePhase = value; }
        }

        /// <summary>
        /// Set properties of this instance of CrashCoursePhaseMessage.
        /// </summary>
        /// <param name="crashCoursePhase">Current Crash Course Phase.</param>
        public CrashCoursePhaseMessage Initialize(CrashCoursePhase crashCoursePhase)
        {
            this.crashCoursePhase = crashCoursePhase;
            return this;
        }

        /// <summary>
        /// Unpack an instance of CrashCoursePhaseMessage from the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Unpack an instance of CrashCoursePhaseMessage from the specified reader.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public void Unpack(BinaryReader reader)
        {
            // The cast accepts any byte value, including values that match no named phase.
            _crashCoursePhase = (CrashCoursePhase)reader.ReadByte ();
        }

        /// <summary>
        /// Pack this instance of CrashCoursePhaseMessage into the specified stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Pack this instance of CrashCoursePhaseMessage using the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public void Pack(BinaryWriter writer)
        {
            // The (byte) cast keeps only the low 8 bits of the enum value.
            writer.Write((byte)_crashCoursePhase);
        }

        /// <summary>
        /// Gets the size of this object in bytes. Used to determine if the object will fit into the payload of a single packet.
        /// </summary>
        public int Size {
            get {
                int size = 0;
                size += 1; // _crashCoursePhase
                return size;
            }
        }

        /// <summary>
        /// Determines whether two lists hold equal elements in the same order.
        /// </summary>
        /// <param name="a1">The first list.</param>
        /// <param name="a2">The second list.</param>
        /// <returns><c>true</c> if both lists are equal; otherwise, <c>false</c>.</returns>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Same rules as the other ArrayEquals copies; nothing in this class calls it.
            if (object.ReferenceEquals (a1, a2)) {
                return true;
            }
            if (object.ReferenceEquals (a1, null) || object.ReferenceEquals (a2, null)) {
                return false;
            }
            if (a1.Count != a2.Count) {
                return false;
            }
            for (int index = 0; index < a1.Count; index++) {
                if (!a1[index].Equals (a2[index])) {
                    return false;
                }
            }
            return true;
        }

        public static bool operator ==(CrashCoursePhaseMessage a, CrashCoursePhaseMessage b)
        {
            // Checks for null before calling Equals so a null left side is handled.
            if (object.ReferenceEquals (a, null)) {
                return object.ReferenceEquals (b, null);
            }
            return a.Equals (b);
        }

        public static bool operator !=(CrashCoursePhaseMessage a, CrashCoursePhaseMessage b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Equals (obj as CrashCoursePhaseMessage);
        }

        public bool Equals(CrashCoursePhaseMessage p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals (p, null)) {
                return false;
            }
            // Compares the phase by value.
            return _crashCoursePhase.Equals (p._crashCoursePhase);
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="BaseStation.CrashCoursePhaseMessage"/> object.
        /// </summary>
        /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            // Uses the same field as Equals.
            int hash = 17;
            hash = hash * 23 + _crashCoursePhase.GetHashCode ();
            return hash;
        }
    }
}
