/*
 * Holds a campaign id and its chapters, packed as a one-byte UTF-8 id length with the id bytes, a
 * two-byte chapter count, then each chapter's packed bytes, which in turn carry their missions.
 * Unpack and Pack follow the same field order and Size adds the same parts, so a change to one
 * needs the others. The setters keep the id within 255 bytes and the count within 65535, while
 * Unpack assigns the fields directly. Equality compares the id and each chapter through that
 * chapter's Equals.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class CampaignSaveData {

	private string _campaignId;
	private CampaignChapterData[] _chapters;

	public CampaignSaveData() {
	}

	public CampaignSaveData(
		string campaignId,
		CampaignChapterData[] chapters) {
		this.campaignId = campaignId;
		this.chapters = chapters;
	}

	public CampaignSaveData(Stream stream) {
		Unpack(stream);
	}

	public CampaignSaveData(BinaryReader reader) {
		Unpack(reader);
	}

	public string campaignId {
		get { return _campaignId; }
		set {
			// The limit matches the single length byte that Pack writes; null and empty ids are
			// both written as length 0.
			if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
			{
				throw new ArgumentException("campaignId string is too long. Must decode to less than or equal to 255 bytes.", "value");
			}

			_campaignId = value;
		}
	}

	public CampaignChapterData[] chapters {
		get { return _chapters; }
		set {
			// Keeps the chapter count within the ushort prefix: 65535 is allowed, 65536 throws.
			if ((value != null) && (value.LongLength > 65535))
			{
				throw new ArgumentException("chapters variable-length array is too long. Must be less than or equal to 65535.", "value");
			}

			_chapters = value;
		}
	}

	public CampaignSaveData Initialize(
		string campaignId,
		CampaignChapterData[] chapters) {
		this.campaignId = campaignId;
		this.chapters = chapters;
		return this;
	}

	public void Unpack(Stream stream) {
		BinaryReader reader = new BinaryReader(stream);
		Unpack(reader);
	}

	public void Unpack(BinaryReader reader) {
		var campaignIdLength = (int)reader.ReadByte();
		byte[] campaignIdBytes = reader.ReadBytes(campaignIdLength);
		// A null id packed as length 0 comes back as an empty string.
		_campaignId = Encoding.UTF8.GetString(campaignIdBytes);

		var chaptersLength = (int)reader.ReadUInt16();
		_chapters = new CampaignChapterData[chaptersLength];
		for (var n = 0; n < chaptersLength; ++n) {
			// Each chapter consumes its own id and missions from the shared reader before the next
			// chapter begins.
			_chapters[n] = new CampaignChapterData(reader);
		}
	}

	public void Pack(Stream stream) {
		BinaryWriter writer = new BinaryWriter(stream);
		Pack(writer);
	}

	public void Pack(BinaryWriter writer) {
		if (_campaignId != null) {
			byte[] campaignIdBytes = Encoding.UTF8.GetBytes(_campaignId);
			writer.Write((byte)campaignIdBytes.Length);
			writer.Write(campaignIdBytes);
		} else {
			writer.Write((byte)0);
		}

		if (_chapters != null) {
			writer.Write((ushort)_chapters.Length);
			for (var i = 0; i < _chapters.Length; ++i) {
				// The throw comes after earlier chapters have been written, so the writer already
				// holds part of the record.
				if (_chapters[i] == null) {
					throw new InvalidOperationException("Arrays in messages may not have null entries.");
				}

				_chapters[i].Pack(writer);
			}
		} else {
			writer.Write((ushort)0);
		}
	}

	public int Size {
		get {
			int size = 0;
			// Worked example: id "main" (4 bytes) with one chapter whose Size is 5 gives 1 + 4 + 2
			// + 5 = 12 bytes.
			size += sizeof(byte);
			if (campaignId != null) size += Encoding.UTF8.GetByteCount(campaignId);
			size += sizeof(ushort);
			if (chapters != null) {
				for (var i = 0; i < chapters.Length; ++i) {
					if (chapters[i] == null) {
						throw new InvalidOperationException("Messages may not have null members.");
					}

					size += chapters[i].Size;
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
            // Chapter elements compare through CampaignChapterData.Equals, which in turn compares
            // missions, so equality walks the whole subtree.
            if (!a1[i].Equals(a2[i]))
            {
                return false;
            }
        }

	    return true;
    }

    public static bool operator == (CampaignSaveData a, CampaignSaveData b)
    {
        if (ReferenceEquals(a, null))
        {
            return ReferenceEquals(b, null);
        }

        return a.Equals(b);
    }

    public static bool operator != (CampaignSaveData a, CampaignSaveData b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj) {
         return Equals(obj as CampaignSaveData);
    }

    public bool Equals(CampaignSaveData p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }

        return (_campaignId.Equals(p._campaignId) &&
            ArrayEquals(_chapters, p._chapters));
        }

    public override int GetHashCode() {
        unchecked {
            // Returns 17 for every instance, which stays consistent with Equals.
            int result = 17;
            return result;
        }
    }
}
