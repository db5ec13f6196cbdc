using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace BaseStation
{
    /// <summary>
    /// The rank and medals of a vehicle for the completed game
    /// </summary>
    public class GameEndVehicleScoreMessage
    {
        /// <summary>
        /// Three bytes on the wire, in this order: rank, medal, additionalMedal.
        /// </summary>
        private Byte _rank;
        private Byte _medal;
        private Byte _additionalMedal;

        /// <summary>
        /// Initializes a new instance of the <see cref="GameEndVehicleScoreMessage"/>.
        /// </summary>
        public GameEndVehicleScoreMessage() {}

        /// <summary>
        /// Initialize a GameEndVehicleScoreMessage with user-supplied initial values
        /// </summary>
        /// <param name="rank">The rank of this vehicle</param>
        /// <param name="medal">The medal earned by this vehicle</param>
        /// <param name="additionalMedal">The bonus medal earned by this vehicle</param>
        public GameEndVehicleScoreMessage(Byte rank, Byte medal, Byte additionalMedal)
        {
            // Any byte value is accepted; no range of ranks or medals is checked.
            this.rank = rank;
            this.medal = medal;
            this.additionalMedal = additionalMedal;
        }

        /// <summary>
        /// Initialize a GameEndVehicleScoreMessage from the supplied stream
        /// </summary>
        /// <param name="stream">The stream from which to deserialize the packed data</param>
        public GameEndVehicleScoreMessage(Stream stream)
        {
            // Reads exactly three bytes, or throws EndOfStreamException when fewer remain.
            Unpack(stream);
        }

        /// <summary>
        /// Initialize a GameEndVehicleScoreMessage from the supplied BinaryReader
        /// </summary>
        /// <param name="reader">The BinaryReader to use in deserializing the packed data</param>
        public GameEndVehicleScoreMessage(BinaryReader reader)
        {
            // Lets this message be read from a shared reader as part of a larger blob.
            Unpack(reader);
        }

        /// <summary>
        /// The rank of this vehicle
        /// </summary>
        public Byte rank {
            get {return _rank;}
            set {_rank = value;}
        }

        /// <summary>
        /// The medal earned by this vehicle
        /// </summary>
        public Byte medal {
            get {return _medal;}
            set {_medal = value;}
        }

        /// <summary>
        /// The bonus medal earned by this vehicle
        /// </summary>
        public Byte additionalMedal {
            get {return _additionalMedal;}
            set {_additionalMedal = value;}
        }

        /// <summary>
        /// Set initial values on an initialized GameEndVehicleScoreMessage
        /// </summary>
        /// <param name="rank">The rank of this vehicle</param>
        /// <param name="medal">The medal earned by this vehicle</param>
        /// <param name="additionalMedal">The bonus medal earned by this vehicle</param>
        public GameEndVehicleScoreMessage Initialize(Byte rank, Byte medal, Byte additionalMedal)
        {
            // Returns this, so a reused instance can be refilled and passed on in one expression.
            this.rank = rank;
            this.medal = medal;
            this.additionalMedal = additionalMedal;
            return this;
        }

        /// <summary>
        /// Deserialize data from the supplied stream
        /// </summary>
        /// <param name="stream">The stream from which to deserialize the packed data</param>
        public void Unpack(Stream stream)
        {
            // The reader is not disposed, so the stream stays open for the caller.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Deserialize data from the supplied BinaryReader
        /// </summary>
        /// <param name="reader">The BinaryReader to use in deserializing the packed data</param>
        public void Unpack(BinaryReader reader)
        {
            // The read order must match the write order in Pack. If the stream ends partway, the
            // fields read so far keep their new values.
            _rank = reader.ReadByte();
            _medal = reader.ReadByte();
            _additionalMedal = reader.ReadByte();
        }

        /// <summary>
        /// Serializes this instance as bytes to the supplied stream
        /// </summary>
        /// <param name="stream">The stream to which to pack bytes representing this instance</param>
        public void Pack(Stream stream)
        {
            // The writer is not disposed, so further messages can follow on the same stream.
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
            // One byte per field with no tag or length prefix; the receiver relies on position
            // alone.
            writer.Write(_rank);
            writer.Write(_medal);
            writer.Write(_additionalMedal);
        }

        /// <summary>
        /// The number of bytes this serialized message consumes when packed
        /// </summary>
        public int Size {
            get {
                int size = 0;
                // Always 1 + 1 + 1 = 3 bytes.
                size += sizeof(Byte); // _rank
                size += sizeof(Byte); // _medal
                size += sizeof(Byte); // _additionalMedal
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
        public static Boolean operator == (GameEndVehicleScoreMessage a, GameEndVehicleScoreMessage b)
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
        public static Boolean operator != (GameEndVehicleScoreMessage a, GameEndVehicleScoreMessage b)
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
            return Equals(obj as GameEndVehicleScoreMessage);
        }

        /// <summary>
        /// Determines equality of this instance with another
        /// </summary>
        /// <param name="p">The GameEndVehicleScoreMessage against which to compare</param>
        /// <returns>True if the two instances contain the same values</returns>
        public bool Equals(GameEndVehicleScoreMessage p)
        {
            // If parameter is null, return false.
            if (ReferenceEquals(p, null))
                return false;

            // Return true if the fields match:
            return _rank.Equals(p._rank) && _medal.Equals(p._medal) && _additionalMedal.Equals(p._additionalMedal);
        }

        /// <summary>
        /// Generate a hashcode for this instance
        /// </summary>
        /// <returns>A hashcode representative of the instance</returns>
        public override int GetHashCode()
        {
            // Unchecked arithmetic, so overflow wraps; equal instances always hash alike.
            int hash = 17;
            hash = hash * 23 + _rank.GetHashCode();
            hash = hash * 23 + _medal.GetHashCode();
            hash = hash * 23 + _additionalMedal.GetHashCode();
            return hash;
        }
    }
}
