/*
 * Persists which notification ids have been scheduled, received and rewarded, and whether the user
 * accepted the pre-prompt. The controller keeps one loaded instance, changes its lists, and calls
 * SaveData after each change, which writes it as JSON to the controller's
 * ScheduledNotificationsFilePath.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

namespace Cyvavio.Core.Notifications {
	[Serializable]
	public class ScheduledNotificationsJson {

		public List<ScheduledNotificationJson> ScheduledNotifications = new List<ScheduledNotificationJson>();
		public List<ScheduledNotificationJson> ReceivedNotifications = new List<ScheduledNotificationJson>();
		public List<ScheduledNotificationJson> RewardedNotifications = new List<ScheduledNotificationJson>();
		public bool HasUserAcceptedPrePrompt = false;

		[Serializable]
		public class ScheduledNotificationJson {
			public int Id = -1;
			public NotificationsSpecJson.NotificationDateJson Date = new NotificationsSpecJson.NotificationDateJson();
			public bool IsLocal = false;
			public List<PayloadKeyValuePairJson> PayloadKeyValuePairs = new List<PayloadKeyValuePairJson>();

			public ScheduledNotificationJson(int notificationId, bool isLocal, List<PayloadKeyValuePairJson> payloadKeyValuePairs) {
				Id = notificationId;
				// The stamp is the creation time, to the minute. For scheduled entries,
				// CheckForReceivedLocalNotifications adds the spec's SecondsInTheFutureToFire to
				// it: an entry made at 10:00 with 3600 seconds counts as firing at 11:00.
				Date = new NotificationsSpecJson.NotificationDateJson(DateTime.Now);
				IsLocal = isLocal;
				// This replaces the initialized empty list and may be null, because scheduling
				// passes null.
				PayloadKeyValuePairs = payloadKeyValuePairs;
			}

		}

		[Serializable]
		public class PayloadKeyValuePairJson {
			public string PayloadKey = null;
			public string PayloadValue = null;

			public PayloadKeyValuePairJson(string payloadKey, string payloadValue) {
				PayloadKey = payloadKey;
				PayloadValue = payloadValue;
			}
		}

		public ScheduledNotificationsJson() {
		}

		/// <summary>
		/// The file must exist; Initialize checks this and builds a new empty instance when it does
		/// not.
		/// </summary>
		public static ScheduledNotificationsJson LoadData() {
			string fileContents = File.ReadAllText (CyvavioNotificationsController.ScheduledNotificationsFilePath);
			ScheduledNotificationsJson loadedData = JsonUtility.FromJson<ScheduledNotificationsJson>(fileContents);
			if (loadedData == null) {
				loadedData = new ScheduledNotificationsJson();
			}
			return loadedData;
		}

		/// <summary>
		/// With no argument, this saves the controller's current instance.
		/// </summary>
		public static void SaveData(ScheduledNotificationsJson data = null) {

			string fileContents = null;
			if (data == null) {
				data = CyvavioNotificationsController.CurrentlyLoadedScheduledNotifications;
			}
			
			fileContents = JsonUtility.ToJson (data, true);
			File.WriteAllText (CyvavioNotificationsController.ScheduledNotificationsFilePath, fileContents);
		}
	}
}
