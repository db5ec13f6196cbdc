/*
 * Pairs a MutatorType with up to 255 MutatorConfigData entries. They are packed as one byte for
 * the type, one byte for the entry count, then each entry's 18 bytes. The type travels as a single
 * byte and is cast back to MutatorType on read. Size computes the total from the fixed entry width
 * rather than asking each entry. Equality compares the type and each entry's fields.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using MG;

namespace MG
{
public class MutatorData {

	private MutatorType _mutatorType;
	private MutatorConfigData[] _data;

	public MutatorData() {
	}

	public MutatorData(
		MutatorType mutatorType,
		MutatorConfigData[] data) {
		this.mutatorType = mutatorType;
		this.data = data;
	}

	public MutatorData(Stream stream) {
		Unpack(stream);
	}

	public MutatorData(BinaryReader reader) {
		Unpack(reader);
	}

	public MutatorType mutatorType {
		get { return _mutatorType; }
		set { _mutatorType = value; }
	}

	public MutatorConfigData[] data {
		get { return _data; }
		set {
			// The limit is 255 here, not 65535, because the count is written as a single byte.
			if ((value != null) && (value.LongLength > 255))
			{
				throw new ArgumentException("data variable-length array is too long. Must be less than or equal to 255.", "value");
			}

			_data = value;
		}
	}

	public MutatorData Initialize(
		MutatorType mutatorType,
		MutatorConfigData[] data) {
		this.mutatorType = mutatorType;
		this.data = data;
		return this;
	}

	public void Unpack(Stream stream) {
		BinaryReader reader = new BinaryReader(stream);
		Unpack(reader);
	}

	public void Unpack(BinaryReader reader) {
		_mutatorType = (MutatorType)reader.ReadByte();
		// ReadByte yields a value from 0 to 255, so the array never exceeds the setter's limit.
		int dataLength = reader.ReadByte();
		_data = new MutatorConfigData[dataLength];
		for (var n = 0; n < dataLength; ++n) {
			_data[n] = new MutatorConfigData(reader);
		}
	}

	public void Pack(Stream stream) {
		BinaryWriter writer = new BinaryWriter(stream);
		Pack(writer);
	}

	public void Pack(BinaryWriter writer) {
		// The type is narrowed to one byte here, and Unpack reads exactly one byte back.
		writer.Write((byte)_mutatorType);
		if (_data != null) {
			writer.Write((byte)_data.Length);
			for (var i = 0; i < _data.Length; ++i) {
				if (_data[i] == null) {
					throw new InvalidOperationException("Arrays in messages may not have null entries.");
				}

				_data[i].Pack(writer);
			}
		} else {
			writer.Write((byte)0);
		}
	}

	public int Size {
		get {
			int size = 0;
			size += sizeof(byte);
			size += sizeof(byte);
			// Relies on MutatorConfigData.Size being the constant 18; for example, two entries
			// give 1 + 1 + 36 = 38 bytes.
			if (data != null) size += data.Length * 18;
			return size;
		}
	}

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

        if (a1.Count != a2.Count) {
            return false;
        }

        for (var i = 0; i < a1.Count; ++i)
        {
            if (!a1[i].Equals(a2[i]))
            {
                return false;
            }
        }

	    return true;
    }

    public static bool operator == (MutatorData a, MutatorData b)
    {
        if (ReferenceEquals(a, null))
        {
            return ReferenceEquals(b, null);
        }

        return a.Equals(b);
    }

    public static bool operator != (MutatorData a, MutatorData b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj) {
         return Equals(obj as MutatorData);
    }

    public bool Equals(MutatorData p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }

        return (_mutatorType.Equals(p._mutatorType) &&
            ArrayEquals(_data, p._data));
        }

    public override int GetHashCode() {
        unchecked {
            int result = 17;
            // Only the type feeds the hash. Equal objects share a type, so the hash stays
            // consistent with Equals, while objects that differ only in their entries hash alike.
            result = result * 23 + _mutatorType.GetHashCode();
            return result;
        }
    }
}
}
