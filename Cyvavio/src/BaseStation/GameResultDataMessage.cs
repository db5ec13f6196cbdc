using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace BaseStation
{
    /// <summary>
    /// The compressed state buffers containing result data
    /// </summary>
    public class GameResultDataMessage
    {
        /// <summary>
        /// Each buffer is packed as a UInt16 length followed by its raw bytes, vehicle buffer
        /// first.
        /// </summary>
        private Byte[] _vehicleStateBuffer;
        private Byte[] _playerStateBuffer;

        /// <summary>
        /// Initializes a new instance of the <see cref="GameResultDataMessage"/>.
        /// </summary>
        public GameResultDataMessage() {}

        /// <summary>
        /// Initialize a GameResultDataMessage with user-supplied initial values
        /// </summary>
        /// <param name="vehicleStateBuffer">A buffer containing vehicle result data</param>
        /// <param name="playerStateBuffer">A buffer containing player result data</param>
        public GameResultDataMessage(Byte[] vehicleStateBuffer, Byte[] playerStateBuffer)
        {
            // Goes through the setters so the 65535-byte cap also applies to construction.
            this.vehicleStateBuffer = vehicleStateBuffer;
            this.playerStateBuffer = playerStateBuffer;
        }

        /// <summary>
        /// Initialize a GameResultDataMessage from the supplied stream
        /// </summary>
        /// <param name="stream">The stream from which to deserialize the packed data</param>
        public GameResultDataMessage(Stream stream)
        {
            // Reads two length-prefixed buffers; a short stream throws EndOfStreamException.
            Unpack(stream);
        }

        /// <summary>
        /// Initialize a GameResultDataMessage from the supplied BinaryReader
        /// </summary>
        /// <param name="reader">The BinaryReader to use in deserializing the packed data</param>
        public GameResultDataMessage(BinaryReader reader)
        {
            // Lets this message be read from a shared reader.
            Unpack(reader);
        }

        /// <summary>
        /// A buffer containing vehicle result data
        /// </summary>
        public Byte[] vehicleStateBuffer {
            get {return _vehicleStateBuffer;}
            set {
                // 65535 is the largest length a UInt16 prefix can hold. A null buffer is allowed
                // and packs as empty.
                if (value != null && value.LongLength > 65535)
                    throw new ArgumentException("vehicleStateBuffer variable-length array is too long. Must be less than or equal to 65535.", "value");

                _vehicleStateBuffer = value;
            }
        }

        /// <summary>
        /// A buffer containing player result data
        /// </summary>
        public Byte[] playerStateBuffer {
            get {return _playerStateBuffer;}
            set {
                // Same 65535 cap as the vehicle buffer, for the same UInt16 prefix.
                if (value != null && value.LongLength > 65535)
                    throw new ArgumentException("playerStateBuffer variable-length array is too long. Must be less than or equal to 65535.", "value");

                _playerStateBuffer = value;
            }
        }

        /// <summary>
        /// Set initial values on an initialized GameResultDataMessage
        /// </summary>
        /// <param name="vehicleStateBuffer">A buffer containing vehicle result data</param>
        /// <param name="playerStateBuffer">A buffer containing player result data</param>
        public GameResultDataMessage Initialize(Byte[] vehicleStateBuffer, Byte[] playerStateBuffer)
        {
            // Goes through the setters, so an oversized buffer throws. When only the second one is
            // too large, the first has already been replaced.
            this.vehicleStateBuffer = vehicleStateBuffer;
            this.playerStateBuffer = playerStateBuffer;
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
            // The two-byte little-endian length limits the buffer to 0 to 65535 bytes. A length of
            // zero yields an empty array, not null.
            int vehicleStateBufferSize = reader.ReadUInt16();
            _vehicleStateBuffer = new Byte[vehicleStateBufferSize];
            for (int vehicleStateBufferIndex = 0; vehicleStateBufferIndex < vehicleStateBufferSize; vehicleStateBufferIndex++)
                _vehicleStateBuffer[vehicleStateBufferIndex] = reader.ReadByte();
            // Read only after the whole vehicle buffer, matching the order in Pack.
            int playerStateBufferSize = reader.ReadUInt16();
            _playerStateBuffer = new Byte[playerStateBufferSize];
            for (int playerStateBufferIndex = 0; playerStateBufferIndex < playerStateBufferSize; playerStateBufferIndex++)
                _playerStateBuffer[playerStateBufferIndex] = reader.ReadByte();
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
            // A null buffer packs as a zero length and comes back as an empty array.
            if (_vehicleStateBuffer != null)
            {
                // The setter's 65535 cap keeps this cast lossless.
                writer.Write((UInt16)_vehicleStateBuffer.Length);
                for (int i = 0; i < _vehicleStateBuffer.Length; i++)
                {
                    writer.Write(_vehicleStateBuffer[i]);
                }
            }
            else writer.Write((UInt16)0);
            // Written after the vehicle buffer; Unpack depends on this order.
            if (_playerStateBuffer != null)
            {
                writer.Write((UInt16)_playerStateBuffer.Length);
                for (int i = 0; i < _playerStateBuffer.Length; i++)
                {
                    writer.Write(_playerStateBuffer[i]);
                }
            }
            else writer.Write((UInt16)0);
        }

        /// <summary>
        /// The number of bytes this serialized message consumes when packed
        /// </summary>
        public int Size {
            // Example: a 10-byte vehicle buffer and a null player buffer give 2 + 10 + 2 = 14
            // bytes.
            get {
                int size = 0;
                size += sizeof(UInt16);
                if (vehicleStateBuffer != null) size += vehicleStateBuffer.Length;
                size += sizeof(UInt16);
                if (playerStateBuffer != null) size += playerStateBuffer.Length;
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

            // Exactly one null is unequal, so a null buffer does not equal an empty one even
            // though both pack the same.
            if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
                return false;

            if (a1.Count != a2.Count)
                return false;

            for (int i = 0; i < a1.Count; ++i)
            {
                // Compares byte by byte through Equals.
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
        public static Boolean operator == (GameResultDataMessage a, GameResultDataMessage b)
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
        public static Boolean operator != (GameResultDataMessage a, GameResultDataMessage b)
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
            return Equals(obj as GameResultDataMessage);
        }

        /// <summary>
        /// Determines equality of this instance with another
        /// </summary>
        /// <param name="p">The GameResultDataMessage against which to compare</param>
        /// <returns>True if the two instances contain the same values</returns>
        public bool Equals(GameResultDataMessage p)
        {
            // If parameter is null, return false.
            if (ReferenceEquals(p, null))
                return false;

            // Return true if the fields match:
            return ArrayEquals(_vehicleStateBuffer, p._vehicleStateBuffer) && ArrayEquals(_playerStateBuffer, p._playerStateBuffer);
        }

        /// <summary>
        /// Generate a hashcode for this instance
        /// </summary>
        /// <returns>A hashcode representative of the instance</returns>
        public override int GetHashCode()
        {
            // A constant hash, which still agrees with the value-based Equals because equal
            // instances get equal hashes.
            int hash = 17;
            return hash;
        }
    }
}
