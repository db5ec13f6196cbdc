/*
 * Holds the notification spec that the controller reads at startup: the notifications to schedule,
 * and the ids to cancel or reset. It is read from and written to the controller's
 * NotificationsSpecFilePath with Unity's JsonUtility, so that path must be set before LoadData or
 * SaveData runs.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

namespace Cyvavio.Core.Notifications {
	[Serializable]
	public class NotificationsSpecJson {

		/// <summary>
		/// TargetOS keeps these as plain ints (Ios 0, Android 1, All 2, Editor 3), and the
		/// controller's IsPlatformSupported accepts only All or Android.
		/// </summary>
		public enum SupportedOperatingSystems {
			Ios = 0,
			Android,
			All,
			Editor,
		}

		/// <summary>
		/// On an Android device, Initialize uses these three fields in order: it cancels
		/// everything, then cancels the listed ids, and resets the listed ids after scheduling.
		/// </summary>
		public bool CancelAllScheduledNotifications = false;
		public List<int> NotificationsToCancel = new List<int>();
		public List<int> NotificationsToReset = new List<int>();
		public List<NotificationSpecJson> Notifications = new List<NotificationSpecJson> ();
		
		[Serializable]
		public class NotificationDateJson {

			public int DateYear = 0;
			public int DateMonth = 0;
			public int DateDay = 0;
			public int DateHour = 0;
			public int DateMinute = 0;

			public NotificationDateJson() {
			}

			/// <summary>
			/// Seconds and smaller parts are dropped, so 14:37:52 is stored as 14:37.
			/// </summary>
			public NotificationDateJson(DateTime dt) {
				DateYear = dt.Year;
				DateMonth = dt.Month;
				DateDay = dt.Day;
				DateHour = dt.TimeOfDay.Hours;
				DateMinute = dt.TimeOfDay.Minutes;	
			}

			/// <summary>
			/// Seconds are always zero. A date left at its all-zero defaults makes this constructor
			/// throw, because DateTime needs a year, month and day of at least 1.
			/// </summary>
			public DateTime GetAsDateTime() {
				return new DateTime (DateYear, DateMonth, DateDay, DateHour, DateMinute, 0);
			}		
		}

		[Serializable]
		public class NotificationSpecJson {
			public int Id = 0;
			public bool FireOnDate = false;
			public bool FireIfPastDate = false;
			public NotificationDateJson Date = new NotificationDateJson();
			public int SecondsInTheFutureToFire = 0;
			public string Title = string.Empty;
			public string Content = string.Empty;
			public int TargetOS = (int)SupportedOperatingSystems.All;
		}

		public NotificationsSpecJson() {
		}

		/// <summary>
		/// JsonUtility returns null when it cannot read the text; in that case an empty spec is
		/// used so callers can iterate the lists.
		/// </summary>
		public static NotificationsSpecJson LoadData() {
			string fileContents = File.ReadAllText (CyvavioNotificationsController.NotificationsSpecFilePath);
			NotificationsSpecJson loadedData = JsonUtility.FromJson<NotificationsSpecJson>(fileContents);
			if (loadedData == null) {
				loadedData = new NotificationsSpecJson();
			}
			return loadedData;
		}

		/// <summary>
		/// With no argument, this writes back the spec the controller has loaded.
		/// </summary>
		public static void SaveData(NotificationsSpecJson data = null) {

			string fileContents = null;
			if (data == null) {
				data = CyvavioNotificationsController.CurrentlyLoadedNotificationsSpec;
			}
			
			fileContents = JsonUtility.ToJson (data, true);
			File.WriteAllText (CyvavioNotificationsController.NotificationsSpecFilePath, fileContents);
		}

		public static void CreateDummyData(string path) {
			NotificationsSpecJson dummyData = new NotificationsSpecJson();
			NotificationSpecJson notif = new NotificationSpecJson ();
			notif.Id = 0;
			notif.Title = "poop";
			notif.Content = "poop poop";
			dummyData.Notifications.Add (notif);

			string fileContents = null;	
			fileContents = JsonUtility.ToJson (dummyData, true);
			File.WriteAllText (path, fileContents);
		}
	}
}
