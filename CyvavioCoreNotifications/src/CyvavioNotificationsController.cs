using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Cyvavio.Core.Notifications {
public static class CyvavioNotificationsController {

	// CyvavioNotificationsController.NotificationActivityEvent is a delegate that anyone can tap into to get called whenever a notification activity type happens (schedule, receive, reward)
	public delegate void NotificationActivityDelegate(int notificationId, NotificationActivityTypes activityType, bool isLocal);
	public static event NotificationActivityDelegate NotificationActivityEvent;

	public delegate string GetLocalizationStringDelegate(string key);

	// CyvavioNotificationsController is a static class that controls scheduling and receiving of local and push notifications

	private static string _NotificationsSpecFilePath = null;
	public static string NotificationsSpecFilePath { get { return _NotificationsSpecFilePath; } }
	private static NotificationsSpecJson _CurrentlyLoadedNotificationsSpec = null;
	public static NotificationsSpecJson CurrentlyLoadedNotificationsSpec { get { return _CurrentlyLoadedNotificationsSpec; } }

	private static string _ScheduledNotificationsFilePath = null;
	public static string ScheduledNotificationsFilePath { get { return _ScheduledNotificationsFilePath; } }
	private static ScheduledNotificationsJson _CurrentlyLoadedScheduledNotifications = null;
	public static ScheduledNotificationsJson CurrentlyLoadedScheduledNotifications { get { return _CurrentlyLoadedScheduledNotifications; } }

	#if UNITY_ANDROID && !UNITY_EDITOR
	private static AndroidJavaObject _CyvavioNotificationJavaInstance = null;
	#endif

	public static List<ScheduledNotificationsJson.ScheduledNotificationJson> ReceivedNotificationsBuffer = new List<ScheduledNotificationsJson.ScheduledNotificationJson>();
	private static GetLocalizationStringDelegate _LocalizationDelagate = null;

    public enum NotificationPermissionStates {
        NotificationPermissionStateUnknown,
        NotificationPermissionStateRequested,
        NotificationPermissionStateGranted,
        NotificationPermissionStateDenied

    };

    private static bool _IsInitialized = false;

    public enum NotificationActivityTypes {
        NotificationScheduled,
        NotificationReceived,
        NotificationRewarded,
        NotificationReaction
        
    }

	public static void Initialize(string notificationsSpecFilePath, string scheduledNotificationsFilePath, GetLocalizationStringDelegate localizationDelagate) {

		_NotificationsSpecFilePath = notificationsSpecFilePath;
		_ScheduledNotificationsFilePath = scheduledNotificationsFilePath;
		_LocalizationDelagate = localizationDelagate;

		_CurrentlyLoadedNotificationsSpec = NotificationsSpecJson.LoadData();
		if (System.IO.File.Exists(scheduledNotificationsFilePath)) {
			_CurrentlyLoadedScheduledNotifications = ScheduledNotificationsJson.LoadData();
		}
		else {
			_CurrentlyLoadedScheduledNotifications = new ScheduledNotificationsJson();
		}

		#if UNITY_ANDROID && !UNITY_EDITOR

		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass notificationClass = new AndroidJavaClass("cyvavio.com.libankinotifications.CyvavioNotifications");
		_CyvavioNotificationJavaInstance = notificationClass.CallStatic<AndroidJavaObject>("GetInstance");
		_CyvavioNotificationJavaInstance.Call("SetContext", activity);

		// See if we want to clear scheduled notifications
		if (_CurrentlyLoadedNotificationsSpec.CancelAllScheduledNotifications) {
			CancelAllLocalNotifications();
		}
		for (int i = 0; i < _CurrentlyLoadedNotificationsSpec.NotificationsToCancel.Count; i++) {
			CancelLocalNotification(_CurrentlyLoadedNotificationsSpec.NotificationsToCancel[i]);
		}

		CheckForReceivedLocalNotifications();

		// Grab any buffered received notifications that were sent from the OS before the game was initialized
		for (int i = 0; i < ReceivedNotificationsBuffer.Count; i++) {
			StoreNotificationReceived(ReceivedNotificationsBuffer[i].Id, ReceivedNotificationsBuffer[i].IsLocal, ReceivedNotificationsBuffer[i].PayloadKeyValuePairs);
		}
		ReceivedNotificationsBuffer.Clear();

		// Schedule local notifications
		ScheduleLocalNotificationsFromJson();
		
		// Reset some notifications if we need to
		for (int i = 0; i < _CurrentlyLoadedNotificationsSpec.NotificationsToReset.Count; i++) {
			ResetScheduledLocalNotification(_CurrentlyLoadedNotificationsSpec.NotificationsToReset[i]);
		}

		#endif

		_IsInitialized = true;
	}

	public static void RequestPermission() {
	}

	public static void ScheduleLocalNotification(int notificationId, string title, string content, int secondsFromNowToFire, int icon = 0) {
		if (HasLocalNotificationBeenScheduled(notificationId) == false && IsPermissionGranted() == true && IsPlatformSupported(notificationId) == true) {
			#if UNITY_ANDROID
			secondsFromNowToFire = secondsFromNowToFire >= 1 ? secondsFromNowToFire : 1;
			long millisecondsToFire = 1000L * secondsFromNowToFire;
			#if !UNITY_EDITOR
				_CyvavioNotificationJavaInstance.Call("ScheduleNotification", notificationId, title, content, millisecondsToFire, icon);
			#endif
			#endif

			_CurrentlyLoadedScheduledNotifications.ScheduledNotifications.Add(new ScheduledNotificationsJson.ScheduledNotificationJson(notificationId, true, null));
			ScheduledNotificationsJson.SaveData();

			if (NotificationActivityEvent != null) NotificationActivityEvent(notificationId, NotificationActivityTypes.NotificationScheduled, true);
		}
	}

	public static void ScheduleLocalNotification(int notificationId, string title, string content, DateTime dateTime, int icon = 0) {
		if (HasLocalNotificationBeenScheduled(notificationId) == false && IsPermissionGranted() == true && IsPlatformSupported(notificationId) == true) {
			#if UNITY_ANDROID
			long millisecondsToFire = (long)(dateTime - DateTime.Now).TotalMilliseconds;

			#if !UNITY_EDITOR
				_CyvavioNotificationJavaInstance.Call("ScheduleNotification", notificationId, title, content, millisecondsToFire, icon);
			#endif
			#endif

			_CurrentlyLoadedScheduledNotifications.ScheduledNotifications.Add(new ScheduledNotificationsJson.ScheduledNotificationJson(notificationId, true, null));
			ScheduledNotificationsJson.SaveData();

			if (NotificationActivityEvent != null) NotificationActivityEvent(notificationId, NotificationActivityTypes.NotificationScheduled, true);
		}
	}

	public static void CancelLocalNotification(int notificationId) {
		#if UNITY_ANDROID
		#if !UNITY_EDITOR
			_CyvavioNotificationJavaInstance.Call("CancelNotification", notificationId);
		#endif
		#endif

		RemoveNotificationIdFromList(_CurrentlyLoadedScheduledNotifications.ScheduledNotifications, notificationId);
		RemoveNotificationIdFromList(_CurrentlyLoadedScheduledNotifications.ReceivedNotifications, notificationId);
		RemoveNotificationIdFromList(_CurrentlyLoadedScheduledNotifications.RewardedNotifications, notificationId);
	}

	public static void CancelAllLocalNotifications() {

		int notificationId = 0;
		for (int i = 0; i < _CurrentlyLoadedScheduledNotifications.ScheduledNotifications.Count; i++) {
			notificationId = _CurrentlyLoadedScheduledNotifications.ScheduledNotifications[i].Id;
			#if UNITY_ANDROID
			#if !UNITY_EDITOR
				_CyvavioNotificationJavaInstance.Call("CancelNotification", notificationId);
			#endif
			#endif
		}

		_CurrentlyLoadedScheduledNotifications.ScheduledNotifications.Clear();
		_CurrentlyLoadedScheduledNotifications.ReceivedNotifications.Clear();
		_CurrentlyLoadedScheduledNotifications.RewardedNotifications.Clear();
		ScheduledNotificationsJson.SaveData();
	}

	public static bool HasLocalNotificationBeenScheduled(int notificationId) {
		return DoesListContainId(_CurrentlyLoadedScheduledNotifications.ScheduledNotifications, notificationId);
	}

	public static bool HasNotificationBeenReceived(int notificationId) {
		return DoesListContainId(_CurrentlyLoadedScheduledNotifications.ReceivedNotifications, notificationId);
	}

	public static bool HasNotificationBeenRewarded(int notificationId) {
		return DoesListContainId(_CurrentlyLoadedScheduledNotifications.RewardedNotifications, notificationId);
	}

	public static void ScheduleLocalNotificationsFromJson() {
		for (int i = 0; i < _CurrentlyLoadedNotificationsSpec.Notifications.Count; i++) {
			ScheduleLocalNotificationFromSpec(_CurrentlyLoadedNotificationsSpec.Notifications[i]);
		}
	}

	public static void ScheduleLocalNotificationFromSpec(NotificationsSpecJson.NotificationSpecJson spec) {

		string title = _LocalizationDelagate(spec.Title);
		string content = _LocalizationDelagate(spec.Content);

		if (HasNotificationBeenReceived(spec.Id) == false && HasNotificationBeenRewarded(spec.Id) == false) {
			if (spec.FireOnDate) {
				if (IsValidDate(spec)) {
					DateTime ss = spec.Date.GetAsDateTime();
					ScheduleLocalNotification(spec.Id, title, content, ss);
				}
			}
			else {
				ScheduleLocalNotification(spec.Id, title, content, spec.SecondsInTheFutureToFire);
			}
		}
	}

	public static bool IsPermissionGranted() {
		bool ret = false;

		#if !UNITY_EDITOR
		ret = _CurrentlyLoadedScheduledNotifications.HasUserAcceptedPrePrompt;
		#endif

		return ret;
	}

	public static bool IsPlatformSupported(int notificationId) {
		NotificationsSpecJson.NotificationSpecJson targetedOsNotificationSpec = GetNotificationSpecFromList(notificationId);
		NotificationsSpecJson.SupportedOperatingSystems iOS = NotificationsSpecJson.SupportedOperatingSystems.Android;
		return targetedOsNotificationSpec.TargetOS == (int)NotificationsSpecJson.SupportedOperatingSystems.All || targetedOsNotificationSpec.TargetOS == (int)iOS;
	}

	public static void SetIfUserHasAcceptedPrePrompt(bool hasAccepted) {

		_CurrentlyLoadedScheduledNotifications.HasUserAcceptedPrePrompt = hasAccepted;
		ScheduledNotificationsJson.SaveData();
	}

	public static bool IsValidDate(NotificationsSpecJson.NotificationSpecJson notifSpec) {
		DateTime dt = notifSpec.Date.GetAsDateTime();
		if (dt < DateTime.Now) {
			return notifSpec.FireIfPastDate;
		}
		return true;
	}

    public static void StoreNotificationReceived(int notificationId, bool isLocal, List<ScheduledNotificationsJson.PayloadKeyValuePairJson> payloadKeyValuePairs = null) {

		if (_CurrentlyLoadedScheduledNotifications != null) {
			if (HasNotificationBeenReceived(notificationId) == false) {
				_CurrentlyLoadedScheduledNotifications.ReceivedNotifications.Add(new ScheduledNotificationsJson.ScheduledNotificationJson(notificationId, isLocal, payloadKeyValuePairs));
				ScheduledNotificationsJson.SaveData();

				if (NotificationActivityEvent != null) NotificationActivityEvent(notificationId, NotificationActivityTypes.NotificationReceived, isLocal);
			}
		}
		else {
			ReceivedNotificationsBuffer.Add(new ScheduledNotificationsJson.ScheduledNotificationJson(notificationId, isLocal, payloadKeyValuePairs));
		}
    }

	public static void StoreNotificationRewarded(int notificationId, bool isLocal, List<ScheduledNotificationsJson.PayloadKeyValuePairJson> payloadKeyValuePairs = null) {
		_CurrentlyLoadedScheduledNotifications.RewardedNotifications.Add(new ScheduledNotificationsJson.ScheduledNotificationJson(notificationId, isLocal, payloadKeyValuePairs));
		ScheduledNotificationsJson.SaveData();

		if (NotificationActivityEvent != null) NotificationActivityEvent(notificationId, NotificationActivityTypes.NotificationRewarded, isLocal);
	}

	/// <summary>
	/// Checks for any locally scheduled notifications that may have fired before the app was ever opened.
	/// </summary>
	public static void CheckForReceivedLocalNotifications() {
		for (int i = 0; i < _CurrentlyLoadedScheduledNotifications.ScheduledNotifications.Count; i++) {
			DateTime firedDateTime = _CurrentlyLoadedScheduledNotifications.ScheduledNotifications[i].Date.GetAsDateTime();
			DateTime determinedFireDateTime = new DateTime();
			NotificationsSpecJson.NotificationSpecJson notifSpec = GetNotificationSpecFromList(_CurrentlyLoadedScheduledNotifications.ScheduledNotifications[i].Id);
			if (notifSpec == null) {
				continue;
			}
			if (notifSpec.FireOnDate) {
				determinedFireDateTime = notifSpec.Date.GetAsDateTime();
			}
			else {
				determinedFireDateTime = firedDateTime.AddSeconds(notifSpec.SecondsInTheFutureToFire);
			}
			if (determinedFireDateTime < DateTime.Now) {
				StoreNotificationReceived(notifSpec.Id, true);

				// A player may have clicked on this notification from the OS. If so, they might want a reward.
				// We don't know if the player did so. A player might also be opening the app without having 
				// clicked on the notification. In either case, we will assume that the player clicked on the 
				// notification and hence may need a reward. The app can decide what should be done.
				bool isReaction = true;
				if ((DateTime.Now - determinedFireDateTime).TotalMinutes < 120) {
					if (NotificationActivityEvent != null) NotificationActivityEvent(notifSpec.Id, NotificationActivityTypes.NotificationReaction, isReaction);
				}
			}
		}
	}

	public static bool DoesListContainId(List<ScheduledNotificationsJson.ScheduledNotificationJson> listToCheck, int notificationId) {
		for (int i = 0; i < listToCheck.Count; i++) {
			if (listToCheck[i].Id == notificationId) {
				return true;
			}
		}
		return false;
	}

	public static void RemoveNotificationIdFromList(List<ScheduledNotificationsJson.ScheduledNotificationJson> listToCheck, int notificationId) {
		for (int i = 0; i < listToCheck.Count; i++) {
			if (listToCheck[i].Id == notificationId) {
				listToCheck.RemoveAt(i);
				break;
			}
		}
		ScheduledNotificationsJson.SaveData();
	}

	public static NotificationsSpecJson.NotificationSpecJson GetNotificationSpecFromList(int notificationId) {
		for (int i = 0; i < _CurrentlyLoadedNotificationsSpec.Notifications.Count; i++) {
			if (_CurrentlyLoadedNotificationsSpec.Notifications[i].Id == notificationId) {
				return _CurrentlyLoadedNotificationsSpec.Notifications[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns a list of notifications that need to be "rewarded"
	/// </summary>
	/// <returns>The notifs to reward.</returns>
	public static List<ScheduledNotificationsJson.ScheduledNotificationJson> GetNotifsToReward() {

		List<ScheduledNotificationsJson.ScheduledNotificationJson> ret = new List<ScheduledNotificationsJson.ScheduledNotificationJson>();


		List<ScheduledNotificationsJson.ScheduledNotificationJson> list = CurrentlyLoadedScheduledNotifications.ReceivedNotifications;
		for (int i = 0; i < list.Count; i++) {
			if (HasNotificationBeenRewarded(list[i].Id) == false) {
				ret.Add(list[i]);
			}
		}

		return ret;
	}

	/// <summary>
	/// Resets the scheduled local notification so that it can fire again at a different time.
	/// This cancels a local notification that has not been rewarded and reschedules it.
	/// </summary>
	public static bool ResetScheduledLocalNotification(int notificationId) {
		if (HasNotificationBeenReceived(notificationId) == false && HasNotificationBeenRewarded(notificationId) == false) {
			CancelLocalNotification(notificationId);	

			NotificationsSpecJson.NotificationSpecJson spec = GetNotificationSpecFromList(notificationId);

			ScheduleLocalNotificationFromSpec(spec);

			return true;
		}

		return false;
	}

	public static void ChangePushUserId(string userId) {
	}

	public static void AddPushUserAlias(string alias, string label) {
	}

	public static void SetPushUserEmail(string email) {
	}

    public static bool IsInitialized() {
        return _IsInitialized;
    }

	public static void SetPushUserDOB(string dob) {
	}

	public static void SetShouldShowNotificationInForeground(bool shouldShow) {
	}
}
}
