/*
 * Holds a profile's campaign save records, packed as a two-byte record count followed by each
 * record's packed bytes. It also converts between this array-based tree and a mutable tree indexed
 * by key. GetMutable walks campaigns, chapters and missions by index, files each one under its id
 * in the mutable maps, and copies the task arrays into lists. GetClad walks the mutable maps back
 * into freshly built arrays. Size sums each record's Size and fails on null entries in the same
 * way Pack does.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CampaignProfileData {

	private CampaignSaveData[] _campaignSaveData;

	public CampaignProfileData() {
	}

	public CampaignProfileData(
		CampaignSaveData[] campaignSaveData) {
		this.campaignSaveData = campaignSaveData;
	}

	public CampaignProfileData(Stream stream) {
		Unpack(stream);
	}

	public CampaignProfileData(BinaryReader reader) {
		Unpack(reader);
	}

	public CampaignSaveData[] campaignSaveData {
		get { return _campaignSaveData; }
		set {
			// Keeps the count within the two-byte prefix written by Pack; 65535 is the largest
			// allowed.
			if ((value != null) && (value.LongLength > 65535))
			{
				throw new ArgumentException("campaignSaveData variable-length array is too long. Must be less than or equal to 65535.", "value");
			}

			_campaignSaveData = value;
		}
	}

	public CampaignProfileData Initialize(
		CampaignSaveData[] campaignSaveData) {
		this.campaignSaveData = campaignSaveData;
		return this;
	}

	public void Unpack(Stream stream) {
		BinaryReader reader = new BinaryReader(stream);
		Unpack(reader);
	}

	public void Unpack(BinaryReader reader) {
		// The profile has no id of its own, so its bytes start directly with the record count.
		var campaignSaveDataLength = (int)reader.ReadUInt16();
		_campaignSaveData = new CampaignSaveData[campaignSaveDataLength];
		for (var n = 0; n < campaignSaveDataLength; ++n) {
			_campaignSaveData[n] = new CampaignSaveData(reader);
		}
	}

	public void Pack(Stream stream) {
		BinaryWriter writer = new BinaryWriter(stream);
		Pack(writer);
	}

	public void Pack(BinaryWriter writer) {
		if (_campaignSaveData != null) {
			writer.Write((ushort)_campaignSaveData.Length);
			for (var i = 0; i < _campaignSaveData.Length; ++i) {
				if (_campaignSaveData[i] == null) {
					throw new InvalidOperationException("Arrays in messages may not have null entries.");
				}

				_campaignSaveData[i].Pack(writer);
			}
		} else {
			writer.Write((ushort)0);
		}
	}

	public int Size {
		get {
			int size = 0;
			// Worked example: a profile with no records, or with a null array, packs to 2 bytes,
			// the zero count.
			size += sizeof(ushort);
			if (campaignSaveData != null) {
				for (var i = 0; i < campaignSaveData.Length; ++i) {
					if (campaignSaveData[i] == null) {
						throw new InvalidOperationException("Messages may not have null members.");
					}

					size += campaignSaveData[i].Size;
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

    public static bool operator == (CampaignProfileData a, CampaignProfileData b)
    {
        if (ReferenceEquals(a, null))
        {
            return ReferenceEquals(b, null);
        }

        return a.Equals(b);
    }

    public static bool operator != (CampaignProfileData a, CampaignProfileData b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj) {
         return Equals(obj as CampaignProfileData);
    }

    public bool Equals(CampaignProfileData p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }

        return (ArrayEquals(_campaignSaveData, p._campaignSaveData));
        }

    public override int GetHashCode() {
        unchecked {
            // Returns 17 for every instance, which stays consistent with Equals.
            int result = 17;
            return result;
        }
    }

	/// <summary>
	/// Every nested array, from campaignSaveData down to completedTasks, must be non-null, since
	/// each Length and ToList call runs without a check. An instance built by Unpack meets this at
	/// every level; a default-constructed one does not.
	/// </summary>
	public static MutableCampaignProfileData GetMutable(CampaignProfileData data)
	{
		var mutableData = new MutableCampaignProfileData ();

		for (int i = 0; i < data.campaignSaveData.Length; ++i) {

			var campaignSaveData = new MutableCampaignSaveData ();

			// The save record is stored under its campaign id before its chapters are filled, so
			// the chapters added below land in the stored object.
			mutableData.CampaignSaveData [data.campaignSaveData [i].campaignId] = campaignSaveData;

			for (int j = 0; j < data.campaignSaveData [i].chapters.Length; ++j) {
				var campaignChapter = new MutableCampaignChapter {};
				campaignSaveData.CampaignChapters [data.campaignSaveData [i].chapters [j].chapterId] = campaignChapter;

				for (int k = 0; k < data.campaignSaveData [i].chapters [j].missions.Length; ++k) {
					var campaignMission = new MutableCampaignMission () {
					};
					campaignChapter.CampaignMissions [data.campaignSaveData [i].chapters [j].missions [k].missionId] = campaignMission;
					// ToList copies the task array, so later changes to the mutable list do not
					// touch this profile's array.
					campaignMission.CompletedTasks = data.campaignSaveData [i].chapters [j].missions [k].completedTasks.ToList();	
				}

			}
		}

		return mutableData;
	}

	/// <summary>
	/// Every array is assigned through the property setters, so ids over 255 UTF-8 bytes or more
	/// than 65535 entries at any level throw ArgumentException here rather than at Pack.
	/// </summary>
	public static CampaignProfileData GetClad( MutableCampaignProfileData data ){
		CampaignProfileData cladData = new CampaignProfileData();
		// Arrays are sized from each map's Count, then filled in the order its Keys list gives;
		// that order decides each record's position in the packed output.
		cladData.campaignSaveData = new CampaignSaveData[data.CampaignSaveData.Count];
		for (int i = 0; i < data.CampaignSaveData.Keys.Count; ++i) {
			cladData.campaignSaveData [i] = new CampaignSaveData ();
			// The key is taken by index and then used to look up its value, which keeps each id
			// paired with its own contents.
			string campaignId = data.CampaignSaveData.Keys.ToList () [i];
			cladData.campaignSaveData [i].campaignId = campaignId;
			cladData.campaignSaveData [i].chapters = new CampaignChapterData[data.CampaignSaveData [campaignId].CampaignChapters.Count];
			for (int j = 0; j < data.CampaignSaveData [campaignId].CampaignChapters.Count; ++j) {
				cladData.campaignSaveData [i].chapters [j] = new CampaignChapterData ();
				string chapterName = data.CampaignSaveData [campaignId].CampaignChapters.Keys.ToList () [j];
				cladData.campaignSaveData [i].chapters [j].chapterId = chapterName;
				cladData.campaignSaveData [i].chapters [j].missions = new CampaignMissionData[data.CampaignSaveData [campaignId].CampaignChapters [chapterName].CampaignMissions.Count];
				for (int k = 0; k < data.CampaignSaveData [campaignId].CampaignChapters [chapterName].CampaignMissions.Count; ++k) {
					cladData.campaignSaveData [i].chapters [j].missions [k] = new CampaignMissionData ();
					string missionId = data.CampaignSaveData [campaignId].CampaignChapters [chapterName].CampaignMissions.Keys.ToList () [k];
					cladData.campaignSaveData [i].chapters [j].missions [k].missionId = missionId;
					// ToArray makes a fresh array, so the result shares no task storage with the
					// mutable tree.
					cladData.campaignSaveData [i].chapters [j].missions [k].completedTasks = data.CampaignSaveData [campaignId].CampaignChapters [chapterName].CampaignMissions [missionId].CompletedTasks.ToArray ();
				}

			}
		}

		return cladData;


	}




}
