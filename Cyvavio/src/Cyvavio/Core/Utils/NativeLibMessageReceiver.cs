/*
 * Receives string messages from native code on a GameObject that persists across scene loads, and
 * routes notification events to the notifications controller and the feedback service. Each
 * message is matched by an ordinal prefix. A permission-granted message schedules saved local
 * notifications, but only once the controller is initialized. A background-received message has
 * its key stripped, and the rest is parsed as JSON, stored and reported as a received-notification
 * activity. Resuming from pause also tries a pending notification or feedback action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cyvavio.Core.Notifications;

namespace Cyvavio.Core.Utils {
  public class NativeLibMessageReceiver : MonoBehaviour {

    private const string NOTIFICATION_PERMISSION_GRANTED_KEY = "OnCyvavioNotificationsPermissionGranted";
    private const string NOTIFICATION_RECEIVED_FOREGROUND_KEY = "OnCyvavioNotificationReceivedForeground";
    private const string NOTIFICATION_RECEIVED_BACKGROUND_KEY = "OnCyvavioNotificationReceivedBackground";

    void Awake() {
      DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// pausing is false on resume. The NavigationController check skips the action while no
    /// navigation controller is set.
    /// </summary>
    void OnApplicationPause(bool pausing) {
      if (!pausing && GameManager.NavigationController != null)
      {
        UserFeedbackAndNotificationService.AttemptNotificationOrUserFeedbackAction();
      }
    }

    /// <summary>
    /// The two checks are separate ifs, so each message is tested against both keys.
    /// </summary>
    private void OnNativeMessageReceived(string message) {
      DAS.Info ("NativeLibMessageReceiver.OnNativeMessageRecieved: ", message);

      // Check to see if we've gotten notification permissions, if so, schedule any saved off notifications
      if (message.StartsWith (NOTIFICATION_PERMISSION_GRANTED_KEY, StringComparison.Ordinal)) {
        if (CyvavioNotificationsController.IsInitialized ()) {
          CyvavioNotificationsController.ScheduleLocalNotificationsFromJson ();
        }
      }

      // Check to see if we've received a background notification
      if (message.StartsWith (NOTIFICATION_RECEIVED_BACKGROUND_KEY, StringComparison.Ordinal)) {
        // Replace strips every occurrence of the key, not only the prefix, and leaves the JSON
        // payload. For example, the key followed by {"id":"7"} yields {"id":"7"}.
        var messageJson = message.Replace(NOTIFICATION_RECEIVED_BACKGROUND_KEY,string.Empty);
        var notificationObjectJson = new JSONObject (messageJson);

        // A notification counts as local when a "local" field exists at all, whatever its value.
        var isLocal = (notificationObjectJson.GetField("local") != null);
        // The "id" field's string must parse as an int, or int.Parse throws.
        var notificationId = int.Parse(notificationObjectJson.GetField("id").str);

        // Remote notifications always carry these four keys, with a null value for each absent
        // field. Local notifications pass an empty list.
        var remotePayload = new List<ScheduledNotificationsJson.PayloadKeyValuePairJson>();
        if (!isLocal) {
          remotePayload.Add(new ScheduledNotificationsJson.PayloadKeyValuePairJson("coin_reward",(notificationObjectJson.GetField("coin_reward") != null) ? notificationObjectJson.GetField("coin_reward").str : null));
          remotePayload.Add(new ScheduledNotificationsJson.PayloadKeyValuePairJson("deep_link",(notificationObjectJson.GetField("deep_link") != null) ? notificationObjectJson.GetField("deep_link").str : null));
          remotePayload.Add(new ScheduledNotificationsJson.PayloadKeyValuePairJson("weapon_unlock",(notificationObjectJson.GetField("weapon_unlock") != null) ? notificationObjectJson.GetField("weapon_unlock").str : null));
          remotePayload.Add(new ScheduledNotificationsJson.PayloadKeyValuePairJson("extras",(notificationObjectJson.GetField("extras") != null) ? notificationObjectJson.GetField("extras").str : null));
        }

        // Store notification locally
        CyvavioNotificationsController.StoreNotificationReceived (notificationId, isLocal, remotePayload);

        // Reported only after the notification has been stored.
        UserFeedbackAndNotificationService.OnNotificationActivityEvent(notificationId, CyvavioNotificationsController.NotificationActivityTypes.NotificationReceived, isLocal);
      }
    }

  }
}
