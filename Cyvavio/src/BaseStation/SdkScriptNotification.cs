/*
 * Serializes and compares a script notification: a 16-bit script token, a one-byte notification
 * type and UTF-8 text prefixed by one length byte. The notification setter caps the text at 255
 * encoded bytes so the length prefix stays exact. Pack, Unpack and Size all follow the order
 * token, type, length, text. Equality covers all three fields, while the hash covers only the
 * token and type.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BaseStation
{
    // Class SdkScriptNotification
    public class SdkScriptNotification
    {
        /// <summary>
        /// Token and type default to zero and the text to null, which packs the same as an empty
        /// string.
        /// </summary>
        public SdkScriptNotification() { }

        public SdkScriptNotification(ushort scriptToken, EScriptNotificationType notificationType, string notification)
        {
            this.scriptToken = scriptToken;
            this.notificationType = notificationType;
            this.notification = notification;
        }

        public SdkScriptNotification(Stream stream) { Unpack(stream); }

        public SdkScriptNotification(BinaryReader reader) { Unpack(reader); }

        public ushort scriptToken
        {
            get { return _scriptToken; }
            set { _scriptToken = value; }
        }
        private ushort _scriptToken;

        public EScriptNotificationType notificationType
        {
            get { return _notificationType; }
            set { _notificationType = value; }
        }
        private EScriptNotificationType _notificationType;

        public string notification
        {
            get { return _notification; }
            set
            {
                // The limit counts UTF-8 bytes: 255 ASCII characters pass, but 100 three-byte
                // characters such as '€' encode to 300 bytes and throw. Null and empty text skip
                // the check.
                if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
                {
                    throw new System.ArgumentException("notification string is too long. Must decode to less than or equal to 255 bytes.", "value");
                }
                _notification = value;
            }
        }
        private string _notification;

        /// <summary>
        /// Uses the setters, so over-long text throws here, and returns this for chaining.
        /// </summary>
        public SdkScriptNotification
            Initialize(ushort scriptToken, EScriptNotificationType notificationType, string notification)
        {
            this.scriptToken = scriptToken;
            this.notificationType = notificationType;
            this.notification = notification;
            return this;
        }

        // Unpack a message from a stream.
        public void Unpack(Stream stream)
        {
            // The reader is not disposed, so the caller's stream stays open.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        // Unpack a message from a binary reader.
        public void Unpack(BinaryReader reader)
        {
            _scriptToken = reader.ReadUInt16();
            // The type is read as a single byte, matching the byte cast in Pack.
            _notificationType = (EScriptNotificationType)reader.ReadByte();
            int notificationLength = reader.ReadByte();
            // A length byte of 0 reads nothing and yields an empty string; a stream that ends
            // early yields fewer bytes than announced.
            byte[] notificationBytes = reader.ReadBytes(notificationLength);
            _notification = System.Text.Encoding.UTF8.GetString(notificationBytes);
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
            writer.Write(_scriptToken);
            writer.Write((byte)_notificationType);
            // Null text is written as length 0, so it reads back as an empty string rather than
            // null.
            if (_notification != null)
            {
                byte[] notificationBytes = System.Text.Encoding.UTF8.GetBytes(_notification);
                // The setter's 255-byte limit keeps this cast from dropping high bits.
                writer.Write((byte)notificationBytes.Length);
                writer.Write(notificationBytes);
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
                size += 2;
                size += 1;
                size += 1;
                if (notification != null)
                {
                    // Example: any token and type with "done" give 2 + 1 + 1 + 4 = 8 bytes; null
                    // text gives 4.
                    size += System.Text.Encoding.UTF8.GetByteCount(notification);
                }
                return size;
            }
        }

        // Many messages contain arrays. Compare two arrays for equality.
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Two nulls or one shared reference compare equal; a single null or differing counts
            // do not; otherwise each element pair is checked with Equals.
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
        /// A non-null left operand hands the comparison to Equals, which returns false for a null
        /// right operand.
        /// </summary>
        public static bool operator ==(SdkScriptNotification a, SdkScriptNotification b)
        {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null))
            {
                return object.ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(SdkScriptNotification a, SdkScriptNotification b) { return !(a == b); }

        public override bool Equals(object obj) { return Equals(obj as SdkScriptNotification); }

        public bool Equals(SdkScriptNotification p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null))
            {
                return false;
            }
            // The text is compared ordinally; null and empty text are unequal here even though
            // they pack the same.
            return _scriptToken.Equals(p._scriptToken) && _notificationType.Equals(p._notificationType) && string.Equals(_notification, p._notification);
        }

        public override int GetHashCode()
        {
            int n = 17;
            // Leaving the text out of the hash still gives equal objects equal hashes, because
            // token and type are both compared.
            n = n * 23 + _scriptToken.GetHashCode();
            n = n * 23 + _notificationType.GetHashCode();
            return n;
        }
    }
}
