using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace BaseStation
{
    /// <summary>
    /// Sent to all clients when the BaseStation has paused the game from the server
    /// </summary>
    public class GamePausedMessage
    {
        /// <summary>
        /// Four bytes on the wire: the reason as one byte, then owner, originator and canResume.
        /// </summary>
        private GamePausedReason _gamePausedReason;
        private Byte _owner;
        private Byte _originator;
        private Boolean _canResume;

        /// <summary>
        /// Initializes a new instance of the <see cref="GamePausedMessage"/>.
        /// </summary>
        public GamePausedMessage() {}

        /// <summary>
        /// Initialize a GamePausedMessage with user-supplied initial values
        /// </summary>
        /// <param name="gamePausedReason">The reason for the game pause</param>
        /// <param name="owner">Who triggered the pause event</param>
        /// <param name="originator">Where the pause event was triggered</param>
        /// <param name="canResume">Can the game be resumed from the reason for pause</param>
        public GamePausedMessage(GamePausedReason gamePausedReason, Byte owner, Byte originator, Boolean canResume)
        {
            // The reason is not checked against the defined GamePausedReason members.
            this.gamePausedReason = gamePausedReason;
            this.owner = owner;
            this.originator = originator;
            this.canResume = canResume;
        }

        /// <summary>
        /// Initialize a GamePausedMessage from the supplied stream
        /// </summary>
        /// <param name="stream">The stream from which to deserialize the packed data</param>
        public GamePausedMessage(Stream stream)
        {
            // Reads exactly four bytes, or throws EndOfStreamException when fewer remain.
            Unpack(stream);
        }

        /// <summary>
        /// Initialize a GamePausedMessage from the supplied BinaryReader
        /// </summary>
        /// <param name="reader">The BinaryReader to use in deserializing the packed data</param>
        public GamePausedMessage(BinaryReader reader)
        {
            // Lets this message be read from a shared reader in sequence with others.
            Unpack(reader);
        }

        /// <summary>
        /// The reason for the game pause
        /// </summary>
        public GamePausedReason gamePausedReason {
            get {return _gamePausedReason;}
            set {_gamePausedReason = value;}
        }

        /// <summary>
        /// Who triggered the pause event
        /// </summary>
        public Byte owner {
            get {return _owner;}
            set {_owner = value;}
        }

        /// <summary>
        /// Where the pause event was triggered
        /// </summary>
        public Byte originator {
            get {return _originator;}
            set {_originator = value;}
        }

        /// <summary>
        /// Can the game be resumed from the reason for pause
        /// </summary>
        public Boolean canResume {
            get {return _canResume;}
            set {_canResume = value;}
        }

        /// <summary>
        /// Set initial values on an initialized GamePausedMessage
        /// </summary>
        /// <param name="gamePausedReason">The reason for the game pause</param>
        /// <param name="owner">Who triggered the pause event</param>
        /// <param name="originator">Where the pause event was triggered</param>
        /// <param name="canResume">Can the game be resumed from the reason for pause</param>
        public GamePausedMessage Initialize(GamePausedReason gamePausedReason, Byte owner, Byte originator, Boolean canResume)
        {
            // Returns this, so a reused instance can be refilled in one call.
            this.gamePausedReason = gamePausedReason;
            this.owner = owner;
            this.originator = originator;
            this.canResume = canResume;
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
            // Any byte is cast to GamePausedReason without a check, so a value with no named
            // member is kept as a plain number rather than rejected.
            _gamePausedReason = (GamePausedReason)reader.ReadByte();
            _owner = reader.ReadByte();
            _originator = reader.ReadByte();
            // Any non-zero byte reads as true.
            _canResume = reader.ReadBoolean();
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
            // The reason goes out as exactly one byte to match the ReadByte in Unpack; an enum
            // value that does not fit in a byte keeps only its low 8 bits.
            writer.Write((Byte)_gamePausedReason);
            writer.Write(_owner);
            writer.Write(_originator);
            writer.Write(_canResume);
        }

        /// <summary>
        /// The number of bytes this serialized message consumes when packed
        /// </summary>
        public int Size {
            get {
                int size = 0;
                // Always 1 + 1 + 1 + 1 = 4 bytes.
                size += sizeof(Byte); // _gamePausedReason
                size += sizeof(Byte); // _owner
                size += sizeof(Byte); // _originator
                size += sizeof(Boolean); // _canResume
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
        public static Boolean operator == (GamePausedMessage a, GamePausedMessage b)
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
        public static Boolean operator != (GamePausedMessage a, GamePausedMessage b)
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
            return Equals(obj as GamePausedMessage);
        }

        /// <summary>
        /// Determines equality of this instance with another
        /// </summary>
        /// <param name="p">The GamePausedMessage against which to compare</param>
        /// <returns>True if the two instances contain the same values</returns>
        public bool Equals(GamePausedMessage p)
        {
            // If parameter is null, return false.
            if (ReferenceEquals(p, null))
                return false;

            // Return true if the fields match:
            return _gamePausedReason.Equals(p._gamePausedReason) && _owner.Equals(p._owner) && _originator.Equals(p._originator) && _canResume.Equals(p._canResume);
        }

        /// <summary>
        /// Generate a hashcode for this instance
        /// </summary>
        /// <returns>A hashcode representative of the instance</returns>
        public override int GetHashCode()
        {
            // The enum hash and the byte hashes are combined with wrapping arithmetic; equal
            // instances always hash alike.
            int hash = 17;
            hash = hash * 23 + _gamePausedReason.GetHashCode();
            hash = hash * 23 + _owner.GetHashCode();
            hash = hash * 23 + _originator.GetHashCode();
            hash = hash * 23 + _canResume.GetHashCode();
            return hash;
        }
    }
}
