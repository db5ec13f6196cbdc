/*
 * Holds a chapter id and its mission records, and converts them to and from a length-prefixed
 * binary layout. The layout is a one-byte UTF-8 byte count with the id bytes, then a two-byte
 * mission count, then each mission's own packed bytes. Pack and Unpack walk the fields in the same
 * order, and Size adds up the same pieces, so the three must change together. The setters enforce
 * the 255-byte and 65535-entry limits that the prefixes can hold, while Unpack writes the fields
 * directly. Equality compares the id and each mission through that mission's Equals.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class CampaignChapterData {

	private string _chapterId;
	private CampaignMissionData[] _missions;

	public CampaignChapterData() {
	}

	public CampaignChapterData(
		string chapterId,
		CampaignMissionData[] missions) {
		this.chapterId = chapterId;
		this.missions = missions;
	}

	public CampaignChapterData(Stream stream) {
		Unpack(stream);
	}

	public CampaignChapterData(BinaryReader reader) {
		Unpack(reader);
	}

	public string chapterId {
		get { return _chapterId; }
		set {
			// The limit matches the single length byte written by Pack; null and empty values pass
			// because both are written as length 0.
			if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
			{
				throw new ArgumentException("chapterId string is too long. Must decode to less than or equal to 255 bytes.", "value");
			}

			_chapterId = value;
		}
	}

	public CampaignMissionData[] missions {
		get { return _missions; }
		set {
			// LongLength is checked so that the count fits the ushort prefix: 65535 entries are
			// allowed, 65536 throw.
			if ((value != null) && (value.LongLength > 65535))
			{
				throw new ArgumentException("missions variable-length array is too long. Must be less than or equal to 65535.", "value");
			}

			_missions = value;
		}
	}

	public CampaignChapterData Initialize(
		string chapterId,
		CampaignMissionData[] missions) {
		this.chapterId = chapterId;
		this.missions = missions;
		return this;
	}

	public void Unpack(Stream stream) {
		BinaryReader reader = new BinaryReader(stream);
		Unpack(reader);
	}

	public void Unpack(BinaryReader reader) {
		// A null id was packed as length 0, so it comes back here as an empty string rather than
		// null.
		var chapterIdLength = (int)reader.ReadByte();
		byte[] chapterIdBytes = reader.ReadBytes(chapterIdLength);
		_chapterId = Encoding.UTF8.GetString(chapterIdBytes);

		var missionsLength = (int)reader.ReadUInt16();
		_missions = new CampaignMissionData[missionsLength];
		for (var n = 0; n < missionsLength; ++n) {
			// Each mission reads its own fields from the shared reader, which leaves the reader
			// just past this chapter for whatever follows.
			_missions[n] = new CampaignMissionData(reader);
		}
	}

	public void Pack(Stream stream) {
		BinaryWriter writer = new BinaryWriter(stream);
		Pack(writer);
	}

	public void Pack(BinaryWriter writer) {
		if (_chapterId != null) {
			byte[] chapterIdBytes = Encoding.UTF8.GetBytes(_chapterId);
			writer.Write((byte)chapterIdBytes.Length);
			writer.Write(chapterIdBytes);
		} else {
			writer.Write((byte)0);
		}

		if (_missions != null) {
			writer.Write((ushort)_missions.Length);
			for (var i = 0; i < _missions.Length; ++i) {
				// The throw happens part-way through, so the bytes already written for the id and
				// for earlier missions stay in the writer.
				if (_missions[i] == null) {
					throw new InvalidOperationException("Arrays in messages may not have null entries.");
				}

				_missions[i].Pack(writer);
			}
		} else {
			writer.Write((ushort)0);
		}
	}

	public int Size {
		get {
			int size = 0;
			// Worked example: id "c1" with an empty mission array gives 1 + 2 + 2 = 5 bytes,
			// matching what Pack writes.
			size += sizeof(byte);
			if (chapterId != null) size += Encoding.UTF8.GetByteCount(chapterId);
			size += sizeof(ushort);
			if (missions != null) {
				for (var i = 0; i < missions.Length; ++i) {
					if (missions[i] == null) {
						throw new InvalidOperationException("Messages may not have null members.");
					}

					size += missions[i].Size;
				}

			}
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

    public static bool operator == (CampaignChapterData a, CampaignChapterData b)
    {
        if (ReferenceEquals(a, null))
        {
            return ReferenceEquals(b, null);
        }

        return a.Equals(b);
    }

    public static bool operator != (CampaignChapterData a, CampaignChapterData b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj) {
         return Equals(obj as CampaignChapterData);
    }

    public bool Equals(CampaignChapterData p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }

        return (_chapterId.Equals(p._chapterId) &&
            ArrayEquals(_missions, p._missions));
        }

    /// <summary>
    /// Returns 17 for every instance, which stays consistent with Equals whatever the field values.
    /// </summary>
    public override int GetHashCode() {
        unchecked {
            int result = 17;
            return result;
        }
    }
}
