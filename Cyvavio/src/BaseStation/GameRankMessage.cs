using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace BaseStation
{
    /// <summary>
    /// The rank and team rank for the completed game
    /// </summary>
    public class GameRankMessage
    {
        /// <summary>
        /// On the wire: a one-byte count followed by that many 4-byte elements.
        /// </summary>
        private GameRankElement[] _rankings;

        /// <summary>
        /// Initializes a new instance of the <see cref="GameRankMessage"/>.
        /// </summary>
        public GameRankMessage() {}

        /// <summary>
        /// Initialize a GameRankMessage with user-supplied initial values
        /// </summary>
        /// <param name="rankings">A list of up to 255 GameRankElements that describe the rank data</param>
        public GameRankMessage(GameRankElement[] rankings)
        {
            // Goes through the setter so the 255-element cap also applies to construction.
            this.rankings = rankings;
        }

        /// <summary>
        /// Initialize a GameRankMessage from the supplied stream
        /// </summary>
        /// <param name="stream">The stream from which to deserialize the packed data</param>
        public GameRankMessage(Stream stream)
        {
            // Reads one count byte and then count times 4 bytes; a short stream throws
            // EndOfStreamException.
            Unpack(stream);
        }

        /// <summary>
        /// Initialize a GameRankMessage from the supplied BinaryReader
        /// </summary>
        /// <param name="reader">The BinaryReader to use in deserializing the packed data</param>
        public GameRankMessage(BinaryReader reader)
        {
            // Lets this message be read from a shared reader.
            Unpack(reader);
        }

        /// <summary>
        /// A list of up to 255 GameRankElements that describe the rank data
        /// </summary>
        public GameRankElement[] rankings {
            get {return _rankings;}
            set {
                // The count is packed as a single byte, so 255 is the largest length that survives
                // the cast in Pack. A null array is allowed and packs as an empty one.
                if (value != null && value.LongLength > 255)
                    throw new ArgumentException("rankings variable-length array is too long. Must be less than or equal to 255.", "value");

                _rankings = value;
            }
        }

        /// <summary>
        /// Set initial values on an initialized GameRankMessage
        /// </summary>
        /// <param name="rankings">A list of up to 255 GameRankElements that describe the rank data</param>
        public GameRankMessage Initialize(GameRankElement[] rankings)
        {
            // Uses the setter, so an array longer than 255 throws here too and leaves the current
            // value unchanged.
            this.rankings = rankings;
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
            // The count is at most 255 because it comes from one byte. An empty array, never null,
            // results when it is zero.
            int rankingsSize = reader.ReadByte();
            // Always a fresh array, so an unpacked message never shares storage with an earlier
            // one.
            _rankings = new GameRankElement[rankingsSize];
            for (int rankingsIndex = 0; rankingsIndex < rankingsSize; rankingsIndex++)
                _rankings[rankingsIndex] = new GameRankElement(reader);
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
            // A null array and an empty array both pack as a single zero byte, so both unpack as
            // an empty array.
            if (_rankings != null)
            {
                // The setter's 255 cap keeps this cast lossless.
                writer.Write((Byte)_rankings.Length);
                for (int i = 0; i < _rankings.Length; i++)
                {
                    // An element is written only after the earlier ones, so when this throws, the
                    // count and those earlier elements are already in the stream.
                    if (_rankings[i] == null)
                        throw new System.InvalidOperationException("Arrays in messages may not have null entries.");

                    _rankings[i].Pack(writer);
                }
            }
            else writer.Write((Byte)0);
        }

        /// <summary>
        /// The number of bytes this serialized message consumes when packed
        /// </summary>
        public int Size {
            // Example: 3 rankings give 1 + 3 * 4 = 13 bytes; null or empty gives 1.
            get {
                int size = 0;
                size += sizeof(Byte);
                // The 4 is GameRankElement's fixed packed size and must change with it.
                if (rankings != null) size += rankings.Length * 4;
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

            // Exactly one null is unequal, so a null rankings array does not equal an empty one
            // even though both pack the same.
            if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
                return false;

            if (a1.Count != a2.Count)
                return false;

            for (int i = 0; i < a1.Count; ++i)
            {
                // Uses GameRankElement's value Equals per element; a null element in the left
                // array throws.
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
        public static Boolean operator == (GameRankMessage a, GameRankMessage b)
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
        public static Boolean operator != (GameRankMessage a, GameRankMessage b)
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
            return Equals(obj as GameRankMessage);
        }

        /// <summary>
        /// Determines equality of this instance with another
        /// </summary>
        /// <param name="p">The GameRankMessage against which to compare</param>
        /// <returns>True if the two instances contain the same values</returns>
        public bool Equals(GameRankMessage p)
        {
            // If parameter is null, return false.
            if (ReferenceEquals(p, null))
                return false;

            // Return true if the fields match:
            return ArrayEquals(_rankings, p._rankings);
        }

        /// <summary>
        /// Generate a hashcode for this instance
        /// </summary>
        /// <returns>A hashcode representative of the instance</returns>
        public override int GetHashCode()
        {
            // Every instance hashes to 17, which stays consistent with the value-based Equals
            // because equal instances still get equal hashes.
            int hash = 17;
            return hash;
        }
    }
}
