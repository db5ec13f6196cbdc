/*
 * Holds a mission id and a list of completed task strings. They are packed as a one-byte-prefixed
 * UTF-8 id, a two-byte task count, then each task as its own one-byte length and UTF-8 bytes.
 * Unlike the other campaign records, this array holds plain strings, so a null task is written as
 * length 0 instead of throwing. Such a task reads back as an empty string. Size mirrors Pack,
 * adding one prefix byte per task even for null entries, and equality compares the id and the
 * tasks element by element.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class CampaignMissionData {

	private string _missionId;
	private string[] _completedTasks;

	public CampaignMissionData() {
	}

	public CampaignMissionData(
		string missionId,
		string[] completedTasks) {
		this.missionId = missionId;
		this.completedTasks = completedTasks;
	}

	public CampaignMissionData(Stream stream) {
		Unpack(stream);
	}

	public CampaignMissionData(BinaryReader reader) {
		Unpack(reader);
	}

	public string missionId {
		get { return _missionId; }
		set {
			// The limit matches the one-byte length prefix; null and empty ids pass and are packed
			// as length 0.
			if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255)
			{
				throw new ArgumentException("missionId string is too long. Must decode to less than or equal to 255 bytes.", "value");
			}

			_missionId = value;
		}
	}

	public string[] completedTasks {
		get { return _completedTasks; }
		set {
			// Keeps the count within the ushort prefix written by Pack; the check covers only the
			// number of tasks.
			if ((value != null) && (value.LongLength > 65535))
			{
				throw new ArgumentException("completedTasks variable-length array is too long. Must be less than or equal to 65535.", "value");
			}

			_completedTasks = value;
		}
	}

	public CampaignMissionData Initialize(
		string missionId,
		string[] completedTasks) {
		this.missionId = missionId;
		this.completedTasks = completedTasks;
		return this;
	}

	public void Unpack(Stream stream) {
		BinaryReader reader = new BinaryReader(stream);
		Unpack(reader);
	}

	public void Unpack(BinaryReader reader) {
		var missionIdLength = (int)reader.ReadByte();
		byte[] missionIdBytes = reader.ReadBytes(missionIdLength);
		// A null id packed as length 0 returns here as an empty string.
		_missionId = Encoding.UTF8.GetString(missionIdBytes);

		var completedTasksLength = (int)reader.ReadUInt16();
		_completedTasks = new string[completedTasksLength];
		for (var n = 0; n < completedTasksLength; ++n) {
			// Each task carries its own one-byte length, read before its bytes, so tasks are
			// decoded strictly one after another from the shared reader.
			var completedTasksTemp = (int)reader.ReadByte();
			byte[] completedTasksTempBytes = reader.ReadBytes(completedTasksTemp);
			_completedTasks[n] = Encoding.UTF8.GetString(completedTasksTempBytes);
		}
	}

	public void Pack(Stream stream) {
		BinaryWriter writer = new BinaryWriter(stream);
		Pack(writer);
	}

	public void Pack(BinaryWriter writer) {
		if (_missionId != null) {
			byte[] missionIdBytes = Encoding.UTF8.GetBytes(_missionId);
			writer.Write((byte)missionIdBytes.Length);
			writer.Write(missionIdBytes);
		} else {
			writer.Write((byte)0);
		}

		if (_completedTasks != null) {
			writer.Write((ushort)_completedTasks.Length);
			for (var i = 0; i < _completedTasks.Length; ++i) {
				// A null task is written as length 0, so after Unpack it becomes an empty string
				// and no longer equals the original.
				if (_completedTasks[i] != null) {
					byte[] completedTasksBytes = Encoding.UTF8.GetBytes(_completedTasks[i]);
					writer.Write((byte)completedTasksBytes.Length);
					writer.Write(completedTasksBytes);
				} else {
					writer.Write((byte)0);
				}
			}
		} else {
			writer.Write((ushort)0);
		}
	}

	public int Size {
		get {
			int size = 0;
			size += sizeof(byte);
			if (missionId != null) size += Encoding.UTF8.GetByteCount(missionId);
			size += sizeof(ushort);
			if (completedTasks != null) {
				for (var i = 0; i < completedTasks.Length; ++i) {
					// Worked example: tasks {"a", null} add (1 + 1) + (1 + 0) = 3 bytes on top of
					// the id and the count.
					size += sizeof(byte);
					if (completedTasks[i] != null) size += Encoding.UTF8.GetByteCount(completedTasks[i]);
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
            // The elements are strings, so Equals compares them by value.
            if (!a1[i].Equals(a2[i]))
            {
                return false;
            }
        }

	    return true;
    }

    public static bool operator == (CampaignMissionData a, CampaignMissionData b)
    {
        if (ReferenceEquals(a, null))
        {
            return ReferenceEquals(b, null);
        }

        return a.Equals(b);
    }

    public static bool operator != (CampaignMissionData a, CampaignMissionData b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj) {
         return Equals(obj as CampaignMissionData);
    }

    public bool Equals(CampaignMissionData p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }

        // A null missionId, which can happen on a default-constructed instance, equals only
        // another null missionId.
        return (string.Equals(_missionId, p._missionId) &&
            ArrayEquals(_completedTasks, p._completedTasks));
        }

    public override int GetHashCode() {
        unchecked {
            // Returns 17 for every instance, which stays consistent with Equals.
            int result = 17;
            return result;
        }
    }
}
