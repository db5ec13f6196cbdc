/*
 * Carries a flag and an optional string of at most 255 UTF-8 bytes, encoded as one byte for the
 * flag, one length byte, then the string's bytes. Size matches what Pack writes, and Unpack reads
 * the fields back in the same order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Cyvavio.AudioEngine.Multiplexer;


namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      public class RequestPollVRS
      {
        private bool _specificGuid;
        private string _guid;

        public RequestPollVRS() {
        }

        public RequestPollVRS(bool specificGuid, string guid)
        {
          this.specificGuid = specificGuid;
          this.guid = guid;
        }

        public RequestPollVRS(Stream stream)
        {
          Unpack(stream);
        }

        public RequestPollVRS(BinaryReader reader)
        {
          Unpack(reader);
        }
        public bool specificGuid
        {
          get
          {
            return _specificGuid;
          }
          set
          {
            _specificGuid = value;
          }
        }
        public string guid
        {
          get
          {
            return _guid;
          }
          set
          {
            // Null and empty strings skip the check; the limit counts encoded bytes rather than
            // characters because the length goes on the wire as one byte.
            if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("guid string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _guid = value;
          }
        }

        public RequestPollVRS Initialize(bool specificGuid, string guid)
        {
          this.specificGuid = specificGuid;
          this.guid = guid;
          return this;
        }

        public void Unpack(Stream stream)
        {
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }

        /// <summary>
        /// Reads the flag as one byte, then a length byte and that many bytes decoded as UTF-8;
        /// this order must match Pack.
        /// </summary>
        public void Unpack(BinaryReader reader)
        {
          // _specificGuid
          _specificGuid = reader.ReadBoolean();
          // variable-length string
          int guidLength = reader.ReadByte();
          byte[] guidString = reader.ReadBytes(guidLength);
          // A guid packed as null arrives as length 0 and is read back as an empty string, not
          // null.
          _guid = System.Text.Encoding.UTF8.GetString(guidString);
        }

        public void Pack(Stream stream)
        {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
          // BinaryWriter writes the bool as a single byte, which is what ReadBoolean in Unpack
          // consumes.
          writer.Write(_specificGuid);
          // _guid
          if (_guid != null) {
            byte[] _guidBytes = System.Text.Encoding.UTF8.GetBytes(_guid);
            writer.Write((byte)_guidBytes.Length);
            writer.Write(_guidBytes);
          } else {
            // Null packs as length zero with no bytes, the same as an empty string.
            writer.Write((byte)0);
          }
        }

        public int Size
        {
          get {
            // For example, guid "abc" gives 1 for the flag, 1 for the length and 3 bytes, so 5; a
            // null guid gives 2.
            int size = 0;
            // specificGuid
            size += 1;
            // guid
            size += 1;
            if (guid != null) {
              // http://stackoverflow.com/questions/16859005/unable-to-get-byte-length-of-string-c-sharp
              size += System.Text.Encoding.UTF8.GetByteCount(guid);
            }
            return size;
          }
        }

        /// <summary>
        /// The same list twice, or two nulls, are equal and one null is not; after that, counts and
        /// then entries are compared in order using each entry's own Equals from the first list.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          if (System.Object.ReferenceEquals(a1, a2)) {
            return true;
          }
          if (a1 == null || a2 == null) {
            return false;
          }
          if (a1.Count != a2.Count) {
            return false;
          }
          for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) {
              return false;
            }
          }
          return true;
        }

        public static bool operator== (RequestPollVRS a, RequestPollVRS b) {
          // http://stackoverflow.com/questions/814001/why-is-operator-operator-amibiguous-or-not-amibiguous
          if (System.Object.ReferenceEquals(a, null)) {
            return System.Object.ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }

        public static bool operator!= (RequestPollVRS a, RequestPollVRS b) {
          return !(a == b);
        }

        public override bool Equals(object obj) {
          return Equals(obj as RequestPollVRS);
        }

        public bool Equals(RequestPollVRS p) {
          // If parameter is null return false:
          if (System.Object.ReferenceEquals(p, null)) {
            return false;
          }
          // The static string.Equals accepts null on either side; a null guid and an empty one
          // differ here even though they pack alike.
          return _specificGuid.Equals(p._specificGuid)
              && string.Equals(_guid, p._guid);
        }

        public override int GetHashCode()
        {
          // Only the flag feeds the hash, which stays consistent with Equals because equal
          // instances share the flag; Boolean hashes to 1 for true and 0 for false, so the result
          // is 392 or 391.
          int hash = 17;
          hash = (hash * 23) + _specificGuid.GetHashCode();
          return hash;
        }
      }
    }
  }
}
