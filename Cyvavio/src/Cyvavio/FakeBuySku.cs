/*
 * Carries a list of up to 255 strings, encoded as a count byte followed, for each string, by a
 * length byte and its UTF-8 bytes. Size predicts the byte count Pack writes, and Unpack reads the
 * same layout back.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Cyvavio.AudioEngine.Multiplexer;


namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      public class FakeBuySku
      {
        private string[] _partialSkus;

        public FakeBuySku() {
        }

        public FakeBuySku(string[] partialSkus)
        {
          this.partialSkus = partialSkus;
        }

        public FakeBuySku(Stream stream)
        {
          Unpack(stream);
        }

        public FakeBuySku(BinaryReader reader)
        {
          Unpack(reader);
        }
        public string[] partialSkus
        {
          get
          {
            return _partialSkus;
          }
          set
          {
            // The count goes on the wire as one byte, so more than 255 entries are refused; null
            // passes and packs as an empty list.
            if (value != null && value.LongLength > 255) {
              throw new System.ArgumentException("partialSkus variable-length array is too long. Must be less than or equal to 255.", "value");
            }
            _partialSkus = value;
          }
        }

        public FakeBuySku Initialize(string[] partialSkus)
        {
          this.partialSkus = partialSkus;
          return this;
        }

        public void Unpack(Stream stream)
        {
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }

        public void Unpack(BinaryReader reader)
        {
          // Repeated partialSkus
          int partialSkusLength = reader.ReadByte();
          // Unpack sets the field directly and always produces a non-null array, so a null list or
          // null entry packed earlier comes back as an empty array or an empty string.
          _partialSkus = new string[partialSkusLength];
          for (int _partialSkusIndex = 0; _partialSkusIndex < partialSkusLength; _partialSkusIndex++) {
            // Each entry's byte count is a single byte, so an entry read here holds at most 255
            // UTF-8 bytes.
            int partialSkusStringLength = reader.ReadByte();
            byte[] partialSkusString = reader.ReadBytes(partialSkusStringLength);
            _partialSkus[_partialSkusIndex] = System.Text.Encoding.UTF8.GetString(partialSkusString);
          }
        }

        public void Pack(Stream stream)
        {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
          if (_partialSkus != null) {
            // The setter and Unpack both keep the entry count at or below 255, so this cast to
            // byte keeps the count intact.
            writer.Write((byte)_partialSkus.Length);
            for (int _partialSkusIndex = 0; _partialSkusIndex < _partialSkus.Length; _partialSkusIndex++) {
              if (_partialSkus[_partialSkusIndex] != null) {
                byte[] _partialSkusStringBytes = System.Text.Encoding.UTF8.GetBytes(_partialSkus[_partialSkusIndex]);
                writer.Write((byte)_partialSkusStringBytes.Length);
                writer.Write(_partialSkusStringBytes);
              } else {
                // A null entry is written as a zero length with no bytes, the same as an empty
                // string.
                writer.Write((byte)0);
              }
            }
          } else {
            writer.Write((byte)0);
          }
        }

        public int Size
        {
          get {
            int size = 0;
            // Repeated _partialSkus
            size += 1;
            // For example, {"ab", "é"} gives 1 for the count, 1 + 2 for "ab" and 1 + 2 for "é",
            // which is two UTF-8 bytes, so 7 in all.
            if (partialSkus != null) {
              for (int _partialSkusIndex = 0; _partialSkusIndex < partialSkus.Length; _partialSkusIndex++) {
                size += 1;
                if (partialSkus[_partialSkusIndex] != null) {
                  // http://stackoverflow.com/questions/16859005/unable-to-get-byte-length-of-string-c-sharp
                  size += System.Text.Encoding.UTF8.GetByteCount(partialSkus[_partialSkusIndex]);
                }
              }
            }
            return size;
          }
        }

        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          // The same list twice, or two nulls, are equal; a null list equals no non-null list, not
          // even an empty one.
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
            // Compares entries with the default equality comparer, so null entries compare
            // without throwing.
            if (!EqualityComparer<T>.Default.Equals(a1[i], a2[i])) {
              return false;
            }
          }
          return true;
        }

        public static bool operator== (FakeBuySku a, FakeBuySku b) {
          // http://stackoverflow.com/questions/814001/why-is-operator-operator-amibiguous-or-not-amibiguous
          if (System.Object.ReferenceEquals(a, null)) {
            return System.Object.ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }

        public static bool operator!= (FakeBuySku a, FakeBuySku b) {
          return !(a == b);
        }

        public override bool Equals(object obj) {
          return Equals(obj as FakeBuySku);
        }

        public bool Equals(FakeBuySku p) {
          // If parameter is null return false:
          if (System.Object.ReferenceEquals(p, null)) {
            return false;
          }
          // Lists are compared entry by entry, so a null list and an empty list are unequal even
          // though both pack to the same single zero byte.
          return ArrayEquals(_partialSkus, p._partialSkus);
        }

        public override int GetHashCode()
        {
          // Every instance hashes to 17, so equal instances always share a hash whatever their
          // entries.
          int hash = 17;
          return hash;
        }
      }
    }
  }
}
