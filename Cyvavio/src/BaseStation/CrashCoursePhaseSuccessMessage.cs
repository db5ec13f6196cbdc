using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace BaseStation
{
    /// <summary>
    /// Sent to all clients when the collective group has completed a crashcourse phase
    /// </summary>
    public class CrashCoursePhaseSuccessMessage
    {
        /// <summary>
        /// Only field of the message; the packed form is a single Boolean byte, so any change here
        /// changes the wire format on both sides.
        /// </summary>
        private Boolean _shouldTransition;

        /// <summary>
        /// Initializes a new instance of the <see cref="CrashCoursePhaseSuccessMessage"/>.
        /// </summary>
        public CrashCoursePhaseSuccessMessage() {}

        /// <summary>
        /// Initialize a CrashCoursePhaseSuccessMessage with user-supplied initial values
        /// </summary>
        /// <param name="shouldTransition">This is true only when transitioning from Vehicle Setup to Game Ready.</param>
        public CrashCoursePhaseSuccessMessage(Boolean shouldTransition)
        {
            // Goes through the property rather than the field so that any check later added to the
            // setter also applies to construction.
            this.shouldTransition = shouldTransition;
        }

        /// <summary>
        /// Initialize a CrashCoursePhaseSuccessMessage from the supplied stream
        /// </summary>
        /// <param name="stream">The stream from which to deserialize the packed data</param>
        public CrashCoursePhaseSuccessMessage(Stream stream)
        {
            // Reads exactly one byte from the current stream position; the stream is left open and
            // positioned just after this message.
            Unpack(stream);
        }

        /// <summary>
        /// Initialize a CrashCoursePhaseSuccessMessage from the supplied BinaryReader
        /// </summary>
        /// <param name="reader">The BinaryReader to use in deserializing the packed data</param>
        public CrashCoursePhaseSuccessMessage(BinaryReader reader)
        {
            // Shares the caller's reader so several messages can be read back to back from one
            // stream in the order they were packed.
            Unpack(reader);
        }

        /// <summary>
        /// This is true only when transitioning from Vehicle Setup to Game Ready.
        /// </summary>
        public Boolean shouldTransition {
            get {return _shouldTransition;}
            set {_shouldTransition = value;}
        }

        /// <summary>
        /// Set initial values on an initialized CrashCoursePhaseSuccessMessage
        /// </summary>
        /// <param name="shouldTransition">This is true only when transitioning from Vehicle Setup to Game Ready.</param>
        public CrashCoursePhaseSuccessMessage Initialize(Boolean shouldTransition)
        {
            // Returns this so a pooled or reused instance can be refilled and passed on in one
            // expression.
            this.shouldTransition = shouldTransition;
            return this;
        }

        /// <summary>
        /// Deserialize data from the supplied stream
        /// </summary>
        /// <param name="stream">The stream from which to deserialize the packed data</param>
        public void Unpack(Stream stream)
        {
            // The reader is neither disposed nor closed, so the caller keeps ownership of the
            // stream and can go on reading after this message.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Deserialize data from the supplied BinaryReader
        /// </summary>
        /// <param name="reader">The BinaryReader to use in deserializing the packed data</param>
        public void Unpack(BinaryReader reader)
        {
            // Must mirror Pack exactly: one byte, where zero reads as false and any non-zero value
            // reads as true. A stream already at its end throws EndOfStreamException.
            _shouldTransition = reader.ReadBoolean();
        }

        /// <summary>
        /// Serializes this instance as bytes to the supplied stream
        /// </summary>
        /// <param name="stream">The stream to which to pack bytes representing this instance</param>
        public void Pack(Stream stream)
        {
            // The writer is not disposed, so the stream stays open for further messages packed
            // after this one.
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
            // BinaryWriter writes a Boolean as one byte, 1 for true and 0 for false, which matches
            // the one byte Unpack reads.
            writer.Write(_shouldTransition);
        }

        /// <summary>
        /// The number of bytes this serialized message consumes when packed
        /// </summary>
        public int Size {
            get {
                int size = 0;
                // sizeof(Boolean) is 1 in C#, so Size is always 1 and matches the single byte Pack
                // writes.
                size += sizeof(Boolean); // _shouldTransition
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
            // Same reference, including both null, counts as equal without walking the elements.
            if (ReferenceEquals(a1, a2))
                return true;

            // Exactly one null list is unequal, so a null list never equals an empty one.
            if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
                return false;

            if (a1.Count != a2.Count)
                return false;

            for (int i = 0; i < a1.Count; ++i)
            {
                // Calls Equals on the element from a1, so a null element in a1 throws instead of
                // comparing as unequal.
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
        public static Boolean operator == (CrashCoursePhaseSuccessMessage a, CrashCoursePhaseSuccessMessage b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);

            // A non-null left side uses the typed Equals, which returns false when b is null.
            return a.Equals(b);
        }

        /// <summary>
        /// Good ol' simple inequality operator
        /// </summary>
        /// <param name="a">First operand</param>
        /// <param name="b">Second operand</param>
        /// <returns>True if the two instances do not contain the same values</returns>
        public static Boolean operator != (CrashCoursePhaseSuccessMessage a, CrashCoursePhaseSuccessMessage b)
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
            // A null or differently typed obj becomes null through the cast, so the typed Equals
            // returns false for it.
            return Equals(obj as CrashCoursePhaseSuccessMessage);
        }

        /// <summary>
        /// Determines equality of this instance with another
        /// </summary>
        /// <param name="p">The CrashCoursePhaseSuccessMessage against which to compare</param>
        /// <returns>True if the two instances contain the same values</returns>
        public bool Equals(CrashCoursePhaseSuccessMessage p)
        {
            // If parameter is null, return false.
            if (ReferenceEquals(p, null))
                return false;

            // Return true if the fields match:
            return _shouldTransition.Equals(p._shouldTransition);
        }

        /// <summary>
        /// Generate a hashcode for this instance
        /// </summary>
        /// <returns>A hashcode representative of the instance</returns>
        public override int GetHashCode()
        {
            // Seeded with 17 and multiplied by 23 per field; the arithmetic is unchecked by
            // default, so overflow wraps instead of throwing. Equal instances always give equal
            // hashes.
            int hash = 17;
            hash = hash * 23 + _shouldTransition.GetHashCode();
            return hash;
        }
    }
}
