/*
 * Holds a medal id and count pair that is stored as a fixed four-byte record and compared by
 * value. Unpack reads the two fields and Pack writes them as consecutive unsigned 16-bit values
 * through BinaryReader and BinaryWriter, so both sides must keep the same field order. The Stream
 * overloads wrap the stream and hand off to the reader or writer overloads. Equality, both
 * operators and the hash code all come from the same two fields.
 */
using System.Collections.Generic;
using System.IO;

namespace BaseStation
{
    public class SavedPlayerMedal
    {
        private ushort _medalId;
        private ushort _count;

        public SavedPlayerMedal()
        {
        }

        public SavedPlayerMedal(ushort medalId, ushort count)
        {
            this.medalId = medalId;
            this.count = count;
        }

        public SavedPlayerMedal(Stream stream)
        {
            Unpack(stream);
        }

        public SavedPlayerMedal(BinaryReader reader)
        {
            Unpack(reader);
        }

        public ushort medalId
        {
            get { return _medalId; }
            set { _medalId = value; }
        }

        public ushort count
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// Returns this, so a new or reused instance can be filled in and passed on in one
        /// expression.
        /// </summary>
        public SavedPlayerMedal Initialize(ushort medalId, ushort count)
        {
            this.medalId = medalId;
            this.count = count;
            return this;
        }

        public void Unpack(Stream stream)
        {
            var reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Reads the medal id first and then the count, each as two little-endian bytes, matching
        /// the order Pack writes.
        /// </summary>
        public void Unpack(BinaryReader reader)
        {
            _medalId = reader.ReadUInt16();
            _count = reader.ReadUInt16();
        }

        public void Pack(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer)
        {
            writer.Write(_medalId);
            writer.Write(_count);
        }

        /// <summary>
        /// Always 4: two ushort fields of two bytes each, which is exactly what Pack writes.
        /// </summary>
        public int Size
        {
            get { return 4; }
        }

        /// <summary>
        /// Compares element by element with Equals. Two null lists are equal through the reference
        /// check, while one null list or a difference in counts gives false.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            if (ReferenceEquals(a1, a2))
            {
                return true;
            }

            if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
            {
                return false;
            }

            if (a1.Count != a2.Count)
            {
                return false;
            }

            for (int i = 0; i < a1.Count; i++)
            {
                if (!a1[i].Equals(a2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A null left side equals only a null right side. Otherwise it defers to Equals, which
        /// returns false for a null right side.
        /// </summary>
        public static bool operator ==(SavedPlayerMedal a, SavedPlayerMedal b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(SavedPlayerMedal a, SavedPlayerMedal b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SavedPlayerMedal);
        }

        public bool Equals(SavedPlayerMedal p)
        {
            if (ReferenceEquals(p, null))
            {
                return false;
            }

            return _medalId.Equals(p._medalId) && _count.Equals(p._count);
        }

        /// <summary>
        /// For example, medalId 1 and count 2 give (17*23+1)*23+2 = 9018, since a ushort hashes to
        /// its own value.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + _medalId.GetHashCode();
            hash = hash * 23 + _count.GetHashCode();
            return hash;
        }
    }
}
