/*
 * Caches achievement definitions sent by the drive engine in one static dictionary keyed by id,
 * and wraps each one in a read-only AchievementType. RefreshAchievementTypes goes through the
 * nested delegate, which clears IsDataRequestCompleted, subscribes to the update reply and sends a
 * request-all message. When the reply arrives, each achievement is stored and the flag is set. The
 * lookup methods read that same dictionary, so they only show data from replies already handled.
 */
using System.Collections.Generic;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;

public class AchievementType {
	public class AchievementTypeDelegate {

		public AchievementTypeDelegate() {
		}

		public void HandleUpdateAchievementsCallback(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
			Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateAchievements achievements = message.updateAchievementsCallback;
			for(int i = 0; i < achievements.achievements.Length; ++i) {
				// Entries are added or overwritten by id and never removed, so an id missing from
				// this reply keeps its earlier definition.
				AchievementType.SetAchievementType(achievements.achievements[i]);
			}
			AchievementType.IsDataRequestCompleted = true;
		}

		public void RefreshAchievementTypes() {
			AchievementType.IsDataRequestCompleted = false;
            // The handler is registered before the request goes out, so it is in place when the
            // reply comes back.
            ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.updateAchievementsCallback, this, this.HandleUpdateAchievementsCallback);
			Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toEngineMessage = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
			toEngineMessage.requestAchievementUpdateAll = new CLAD.Void();
            ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toEngineMessage);
		}
	}
	private Achievement _achievement;

	public static bool IsDataRequestCompleted = false;
	private static AchievementTypeDelegate _delegate = new AchievementTypeDelegate();
	private AchievementType(Achievement a) {
		this._achievement = a;
	}

	public AchievementType(AchievementType other) {
		this._achievement = other._achievement;
	}

	public string Name {
		get {
			return this._achievement.description;
		}
	}

	public ushort AchievementTypeId {
		get {
			return this._achievement.Id;
		}
	}

	public override string ToString() {
		string retString = ("Achievement type [" + AchievementTypeId + "][" + Name + "];");

		return retString;
	}

	public static void RefreshAchievementTypes() {
		AchievementType._delegate.RefreshAchievementTypes();
	}

	public static Dictionary<ushort, AchievementType> AchievementTypes() {
		return AchievementType.AchievementTypeDict;
	}

	public static void SetAchievementType(Achievement a) {
		var newAchievement = new AchievementType(a);
		AchievementType.AchievementTypeDict[newAchievement.AchievementTypeId] = newAchievement;
	}

	public static AchievementType GetAchievementType(ushort achievementTypeId) {
		if(AchievementType.AchievementTypeDict == null) {
			AchievementType.AchievementTypes();
		}
		// An unknown id returns null rather than throwing.
		if(!AchievementType.AchievementTypeDict.ContainsKey(achievementTypeId)) {
			return null;
		}
		return AchievementType.AchievementTypeDict[achievementTypeId];
	}

	public static List<AchievementType> GetListFromArray(ushort[] achievements, uint achievementSize) {
		List<AchievementType> retList = new List<AchievementType>();
		// Only the first achievementSize entries are read, so that count must not exceed the array
		// length. An id that is not cached makes the dictionary indexer throw KeyNotFoundException
		// rather than being skipped.
		for(int index = 0; index < achievementSize; ++index) {
			retList.Add(AchievementType.AchievementTypeDict[achievements[index]]);
		}
		return retList;
	}

	private static Dictionary<ushort, AchievementType> AchievementTypeDict = new Dictionary<ushort, AchievementType>();
}
