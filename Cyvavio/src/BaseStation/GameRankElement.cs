using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace BaseStation
{
    /// <summary>
    /// A player's and the player's team's rank and scores
    /// </summary>
    public class GameRankElement
    {
        /// <summary>
        /// Also packed as an array element inside GameRankMessage, so its fixed 4-byte size is
        /// assumed there; adding a field here changes that message's size too.
        /// </summary>
        private Byte _playerID;
        private Byte _rank;
        private Byte _teamID;
        private Byte _teamRank;

        /// <summary>
        /// Initializes a new instance of the <see cref="GameRankElement"/>.
        /// </summary>
        public GameRankElement() {}

        /// <summary>
        /// Initialize a GameRankElement with user-supplied initial values
        /// </summary>
        /// <param name="playerID">The local id for this player</param>
        /// <param name="rank">The player's current rank</param>
        /// <param name="teamID">The team player's team id</param>
        /// <param name="teamRank">The team's rank in the game</param>
        public GameRankElement(Byte playerID, Byte rank, Byte teamID, Byte teamRank)
        {
            // Any byte value is accepted for each id and rank.
            this.playerID = playerID;
            this.rank = rank;
            this.teamID = teamID;
            this.teamRank = teamRank;
        }

        /// <summary>
        /// Initialize a GameRankElement from the supplied stream
        /// </summary>
        /// <param name="stream">The stream from which to deserialize the packed data</param>
        public GameRankElement(Stream stream)
        {
            // Reads exactly four bytes, or throws EndOfStreamException when fewer remain.
            Unpack(stream);
        }

        /// <summary>
        /// Initialize a GameRankElement from the supplied BinaryReader
        /// </summary>
        /// <param name="reader">The BinaryReader to use in deserializing the packed data</param>
        public GameRankElement(BinaryReader reader)
        {
            // GameRankMessage.Unpack builds each array element through this constructor with its
            // own reader.
            Unpack(reader);
        }

        /// <summary>
        /// The local id for this player
        /// </summary>
        public Byte playerID {
            get {return _playerID;}
            set {_playerID = value;}
        }

        /// <summary>
        /// The player's current rank
        /// </summary>
        public Byte rank {
            get {return _rank;}
            set {_rank = value;}
        }

        /// <summary>
        /// The team player's team id
        /// </summary>
        public Byte teamID {
            get {return _teamID;}
            set {_teamID = value;}
        }

        /// <summary>
        /// The team's rank in the game
        /// </summary>
        public Byte teamRank {
            get {return _teamRank;}
            set {_teamRank = value;}
        }

        /// <summary>
        /// Set initial values on an initialized GameRankElement
        /// </summary>
        /// <param name="playerID">The local id for this player</param>
        /// <param name="rank">The player's current rank</param>
        /// <param name="teamID">The team player's team id</param>
        /// <param name="teamRank">The team's rank in the game</param>
        public GameRankElement Initialize(Byte playerID, Byte rank, Byte teamID, Byte teamRank)
        {
            // Returns this, so a reused element can be refilled in one call.
            this.playerID = playerID;
            this.rank = rank;
            this.teamID = teamID;
            this.teamRank = teamRank;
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
            // The order must match Pack: playerID, rank, teamID, teamRank.
            _playerID = reader.ReadByte();
            _rank = reader.ReadByte();
            _teamID = reader.ReadByte();
            _teamRank = reader.ReadByte();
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
            // No prefix or tag, so elements written back to back are told apart only by their
            // fixed 4-byte width.
            writer.Write(_playerID);
            writer.Write(_rank);
            writer.Write(_teamID);
            writer.Write(_teamRank);
        }

        /// <summary>
        /// The number of bytes this serialized message consumes when packed
        /// </summary>
        public int Size {
            get {
                int size = 0;
                // Always 4 bytes. GameRankMessage.Size hard-codes this as 4 per element.
                size += sizeof(Byte); // _playerID
                size += sizeof(Byte); // _rank
                size += sizeof(Byte); // _teamID
                size += sizeof(Byte); // _teamRank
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
        public static Boolean operator == (GameRankElement a, GameRankElement b)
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
        public static Boolean operator != (GameRankElement a, GameRankElement b)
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
            return Equals(obj as GameRankElement);
        }

        /// <summary>
        /// Determines equality of this instance with another
        /// </summary>
        /// <param name="p">The GameRankElement against which to compare</param>
        /// <returns>True if the two instances contain the same values</returns>
        public bool Equals(GameRankElement p)
        {
            // If parameter is null, return false.
            if (ReferenceEquals(p, null))
                return false;

            // Return true if the fields match:
            return _playerID.Equals(p._playerID) && _rank.Equals(p._rank) && _teamID.Equals(p._teamID) && _teamRank.Equals(p._teamRank);
        }

        /// <summary>
        /// Generate a hashcode for this instance
        /// </summary>
        /// <returns>A hashcode representative of the instance</returns>
        public override int GetHashCode()
        {
            // Wrapping arithmetic; equal elements always hash alike.
            int hash = 17;
            hash = hash * 23 + _playerID.GetHashCode();
            hash = hash * 23 + _rank.GetHashCode();
            hash = hash * 23 + _teamID.GetHashCode();
            hash = hash * 23 + _teamRank.GetHashCode();
            return hash;
        }
    }
}
