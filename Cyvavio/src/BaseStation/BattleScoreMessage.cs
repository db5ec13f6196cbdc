using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace BaseStation
{
    /// <summary>
    /// Dispatched when a score-event is encountered by the game (such as a kill) to update the clients on the current user score
    /// </summary>
    public class BattleScoreMessage
    {
        /// <summary>
        /// Eleven bytes on the wire: three id bytes followed by two UInt32 values.
        /// </summary>
        private Byte _victimID;
        private Byte _killerID;
        private Byte _teamID;
        private UInt32 _score;
        private UInt32 _teamScore;

        /// <summary>
        /// Initializes a new instance of the <see cref="BattleScoreMessage"/>.
        /// </summary>
        public BattleScoreMessage() {}

        /// <summary>
        /// Initialize a BattleScoreMessage with user-supplied initial values
        /// </summary>
        /// <param name="victimID">ID of the victim</param>
        /// <param name="killerID">ID of the killer</param>
        /// <param name="teamID">teamID of the killer</param>
        /// <param name="score">Total point/heals for the Killer</param>
        /// <param name="teamScore">Total points for the killer's team</param>
        public BattleScoreMessage(Byte victimID, Byte killerID, Byte teamID, UInt32 score, UInt32 teamScore)
        {
            // Any values are accepted; nothing ties teamID or the scores to the ids.
            this.victimID = victimID;
            this.killerID = killerID;
            this.teamID = teamID;
            this.score = score;
            this.teamScore = teamScore;
        }

        /// <summary>
        /// Initialize a BattleScoreMessage from the supplied stream
        /// </summary>
        /// <param name="stream">The stream from which to deserialize the packed data</param>
        public BattleScoreMessage(Stream stream)
        {
            // Reads exactly 11 bytes, or throws EndOfStreamException when fewer remain.
            Unpack(stream);
        }

        /// <summary>
        /// Initialize a BattleScoreMessage from the supplied BinaryReader
        /// </summary>
        /// <param name="reader">The BinaryReader to use in deserializing the packed data</param>
        public BattleScoreMessage(BinaryReader reader)
        {
            // Lets this message be read from a shared reader.
            Unpack(reader);
        }

        /// <summary>
        /// ID of the victim
        /// </summary>
        public Byte victimID {
            get {return _victimID;}
            set {_victimID = value;}
        }

        /// <summary>
        /// ID of the killer
        /// </summary>
        public Byte killerID {
            get {return _killerID;}
            set {_killerID = value;}
        }

        /// <summary>
        /// teamID of the killer
        /// </summary>
        public Byte teamID {
            get {return _teamID;}
            set {_teamID = value;}
        }

        /// <summary>
        /// Total point/heals for the Killer
        /// </summary>
        public UInt32 score {
            get {return _score;}
            set {_score = value;}
        }

        /// <summary>
        /// Total points for the killer's team
        /// </summary>
        public UInt32 teamScore {
            get {return _teamScore;}
            set {_teamScore = value;}
        }

        /// <summary>
        /// Set initial values on an initialized BattleScoreMessage
        /// </summary>
        /// <param name="victimID">ID of the victim</param>
        /// <param name="killerID">ID of the killer</param>
        /// <param name="teamID">teamID of the killer</param>
        /// <param name="score">Total point/heals for the Killer</param>
        /// <param name="teamScore">Total points for the killer's team</param>
        public BattleScoreMessage Initialize(Byte victimID, Byte killerID, Byte teamID, UInt32 score, UInt32 teamScore)
        {
            // Returns this, so a reused instance can be refilled in one call.
            this.victimID = victimID;
            this.killerID = killerID;
            this.teamID = teamID;
            this.score = score;
            this.teamScore = teamScore;
            return this;
        }

        /// <summary>
        /// Deserialize data from the supplied stream
        /// </summary>
        /// <param name="stream">The stream from which to deserialize the packed data</param>
        public void Unpack(Stream stream)
        {
            // The reader is not disposed, so the caller keeps the stream.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Deserialize data from the supplied BinaryReader
        /// </summary>
        /// <param name="reader">The BinaryReader to use in deserializing the packed data</param>
        public void Unpack(BinaryReader reader)
        {
            // The three bytes come first, then the two scores, each read as 4 little-endian bytes.
            // If the stream ends partway, the fields read so far keep their new values.
            _victimID = reader.ReadByte();
            _killerID = reader.ReadByte();
            _teamID = reader.ReadByte();
            _score = reader.ReadUInt32();
            _teamScore = reader.ReadUInt32();
        }

        /// <summary>
        /// Serializes this instance as bytes to the supplied stream
        /// </summary>
        /// <param name="stream">The stream to which to pack bytes representing this instance</param>
        public void Pack(Stream stream)
        {
            // The writer is not disposed, so the caller keeps the stream.
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Serializes this instance as bytes using the supplied BinaryWriter. The caller
        /// may use the BinaryWriter to pack multiple protocol messages together into one
        /// message blob.
        /// </summary>
        /// <param name="writer">The BinaryWriter to use in serializing this message</param>
        public void Pack(BinaryWriter writer)
        {
            // Must stay in the same order as Unpack; the scores are written as UInt32 with no
            // alignment padding.
            writer.Write(_victimID);
            writer.Write(_killerID);
            writer.Write(_teamID);
            writer.Write(_score);
            writer.Write(_teamScore);
        }

        /// <summary>
        /// The number of bytes this serialized message consumes when packed
        /// </summary>
        public int Size {
            get {
                int size = 0;
                // Always 1 + 1 + 1 + 4 + 4 = 11 bytes.
                size += sizeof(Byte); // _victimID
                size += sizeof(Byte); // _killerID
                size += sizeof(Byte); // _teamID
                size += sizeof(UInt32); // _score
                size += sizeof(UInt32); // _teamScore
                return size;
            }
        }

        /// <summary>
        /// Good ol' simple equality method
        /// </summary>
        /// <param name="a1">First array operand</param>
        /// <param name="a2">Second array operand</param>
        /// <returns>True if the elements of a1 are all equal to those of a2</returns>
        public static Boolean ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Same reference, or both null, counts as equal.
            if (ReferenceEquals(a1, a2))
                return true;

            // Exactly one null list is unequal.
            if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
                return false;

            if (a1.Count != a2.Count)
                return false;

            for (int i = 0; i < a1.Count; ++i)
            {
                // Calls Equals on the element from a1, so a null element in a1 throws.
                if (!a1[i].Equals(a2[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Good ol' simple equality operator
        /// </summary>
        /// <param name="a">First operand</param>
        /// <param name="b">Second operand</param>
        /// <returns>True if the two instances contain the same values</returns>
        public static Boolean operator == (BattleScoreMessage a, BattleScoreMessage b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);

            // The typed Equals returns false when b is null.
            return a.Equals(b);
        }

        /// <summary>
        /// Good ol' simple inequality operator
        /// </summary>
        /// <param name="a">First operand</param>
        /// <param name="b">Second operand</param>
        /// <returns>True if the two instances do not contain the same values</returns>
        public static Boolean operator != (BattleScoreMessage a, BattleScoreMessage b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Determines equality of this instance with another
        /// </summary>
        /// <param name="obj">The object against which to compare</param>
        /// <returns>True if the two instances contain the same values</returns>
        public override bool Equals(System.Object obj)
        {
            // A null or differently typed obj compares unequal.
            return Equals(obj as BattleScoreMessage);
        }

        /// <summary>
        /// Determines equality of this instance with another
        /// </summary>
        /// <param name="p">The BattleScoreMessage against which to compare</param>
        /// <returns>True if the two instances contain the same values</returns>
        public bool Equals(BattleScoreMessage p)
        {
            // If parameter is null, return false.
            if (ReferenceEquals(p, null))
                return false;

            // Return true if the fields match:
            return _victimID.Equals(p._victimID) && _killerID.Equals(p._killerID) && _teamID.Equals(p._teamID) && _score.Equals(p._score) && _teamScore.Equals(p._teamScore);
        }

        /// <summary>
        /// Generate a hashcode for this instance
        /// </summary>
        /// <returns>A hashcode representative of the instance</returns>
        public override int GetHashCode()
        {
            // Wrapping arithmetic; equal instances always hash alike.
            int hash = 17;
            hash = hash * 23 + _victimID.GetHashCode();
            hash = hash * 23 + _killerID.GetHashCode();
            hash = hash * 23 + _teamID.GetHashCode();
            hash = hash * 23 + _score.GetHashCode();
            hash = hash * 23 + _teamScore.GetHashCode();
            return hash;
        }
    }
}
