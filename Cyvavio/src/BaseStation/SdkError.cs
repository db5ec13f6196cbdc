/*
 * Serializes and compares an error message: a one-byte error type followed by UTF-8 text prefixed
 * by a single length byte. The errorMessage setter caps the encoded text at 255 bytes so that the
 * length fits in that byte. Pack, Unpack and Size all follow the layout of type byte, length byte
 * and text bytes. Equality compares type and text, while the hash covers only the type.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BaseStation
{
    // Class SdkError
    public class SdkError
    {
        public SdkError() { }

        public SdkError(ESdkErrorType errorType, string errorMessage)
        {
            this.errorType = errorType;
            this.errorMessage = errorMessage;
        }

        public SdkError(Stream stream) { Unpack(stream); }

        public SdkError(BinaryReader reader) { Unpack(reader); }

        public ESdkErrorType errorType
        {
            get { return _errorType; }
            set { _errorType = value; }
        }
        private ESdkErrorType _errorType;

        public string errorMessage
        {
            get { return _errorMessage; }
            set
            {
                // The limit counts UTF-8 bytes, not characters: 255 ASCII characters pass, but 128
                // two-byte characters such as 'é' encode to 256 bytes and throw. Null and empty
                // strings skip the check.
                if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
                {
                    throw new System.ArgumentException("errorMessage string is too long. Must decode to less than or equal to 255 bytes.", "value");
                }
                _errorMessage = value;
            }
        }
        private string _errorMessage;

        /// <summary>
        /// Runs through the setters, so an over-long message throws here; returns this for
        /// chaining.
        /// </summary>
        public SdkError Initialize(ESdkErrorType errorType, string errorMessage)
        {
            this.errorType = errorType;
            this.errorMessage = errorMessage;
            return this;
        }

        // Unpack a message from a stream.
        public void Unpack(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        // Unpack a message from a binary reader.
        public void Unpack(BinaryReader reader)
        {
            // Unpack assigns the fields directly; the single length byte can only announce 0 to
            // 255 text bytes.
            _errorType = (ESdkErrorType)reader.ReadByte();
            int errorMessageLength = reader.ReadByte();
            // If the stream ends early, ReadBytes returns fewer bytes than announced and the text
            // decodes from those.
            byte[] errorMessageBytes = reader.ReadBytes(errorMessageLength);
            _errorMessage = System.Text.Encoding.UTF8.GetString(errorMessageBytes);
        }

        // Pack a message to a stream.
        public void Pack(Stream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        // Pack a message to a binary writer.
        public void Pack(BinaryWriter writer)
        {
            writer.Write((byte)_errorType);
            // A null message is written as length 0, the same as an empty one, so it reads back as
            // an empty string.
            if (_errorMessage != null)
            {
                byte[] errorMessageBytes = System.Text.Encoding.UTF8.GetBytes(_errorMessage);
                // The byte cast keeps only the low 8 bits of the length; the setter's 255-byte
                // limit keeps it exact.
                writer.Write((byte)errorMessageBytes.Length);
                writer.Write(errorMessageBytes);
            }
            else
            {
                writer.Write((byte)0);
            }
        }

        public int Size
        {
            get {
                int size = 0;
                size += 1;
                size += 1;
                if (errorMessage != null)
                {
                    // Example: "abc" gives 1 + 1 + 3 = 5 bytes; a null message gives 2.
                    size += System.Text.Encoding.UTF8.GetByteCount(errorMessage);
                }
                return size;
            }
        }

        // Many messages contain arrays. Compare two arrays for equality.
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Treats two nulls or one shared reference as equal, a single null or a count mismatch
            // as unequal, then compares each element pair with Equals.
            if (object.ReferenceEquals(a1, a2))
            {
                return true;
            }
            if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
            {
                return false;
            }
            if (a1.Count != a2.Count)
            {
                return false;
            }
            for (int n = 0; n < a1.Count; n++)
            {
                if (!a1[n].Equals(a2[n]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A non-null left operand defers to Equals, which returns false for a null right operand.
        /// </summary>
        public static bool operator ==(SdkError a, SdkError b)
        {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null))
            {
                return object.ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(SdkError a, SdkError b) { return !(a == b); }

        public override bool Equals(object obj) { return Equals(obj as SdkError); }

        public bool Equals(SdkError p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null))
            {
                return false;
            }
            // string.Equals here is ordinal and accepts nulls; a null message and an empty one are
            // unequal even though they pack identically.
            return _errorType.Equals(p._errorType) && string.Equals(_errorMessage, p._errorMessage);
        }

        public override int GetHashCode()
        {
            int n = 17;
            // Hashing only the type keeps the hashes of equal objects equal, because type is one
            // of the compared fields; messages that differ only in text share a hash.
            n = n * 23 + _errorType.GetHashCode();
            return n;
        }
    }
}
