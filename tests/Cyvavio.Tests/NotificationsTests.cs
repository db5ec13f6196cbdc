/*
 * Tests the notification controller through two files: a spec JSON that lists notifications, and a
 * scheduled-notifications JSON that the controller reads and rewrites. Each test writes both files
 * and calls Initialize with their paths and a localizer. It then calls
 * CheckForReceivedLocalNotifications and ScheduleLocalNotificationsFromJson, and reads the results
 * from the static NotificationActivityEvent and from the rewritten file. The controller is static,
 * so the constructor calls FreshStatics on it and attaches the activity handler before each test
 * runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cyvavio.Core.Notifications;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    public class NotificationsTests : PlayerTest
    {
        /// <summary>
        /// Records each event as "id:type" in the order it fired, so assertions compare whole
        /// ordered sequences.
        /// </summary>
        readonly List<string> _Activity = new List<string>();
        /// <summary>
        /// Records every key the localizer is asked to translate.
        /// </summary>
        readonly List<string> _Localized = new List<string>();

        public NotificationsTests()
        {
            FreshStatics(typeof(CyvavioNotificationsController));
            // The app's notification service listens from its start on.
            CyvavioNotificationsController.NotificationActivityEvent += (id, type, isLocal) => _Activity.Add(id + ":" + type);
        }

        [Fact]
        public void SchedulesFromTheSpecCollectsTheFiredOneAndRewardsItOnce()
        {
            string spec = TempFile("notifications_spec.json");
            string scheduled = Path.Combine(Path.GetDirectoryName(spec), "scheduled_notifications.json");
            // A date one day back, used by notification 11, which fires on a date.
            var pastDate = DateTime.Now.AddDays(-1);
            File.WriteAllText(spec, "{\"Notifications\":[" +
                "{\"Id\":9,\"SecondsInTheFutureToFire\":3600,\"Title\":\"notif_title_9\",\"Content\":\"notif_body_9\"}," +
                "{\"Id\":10,\"SecondsInTheFutureToFire\":3600,\"Title\":\"notif_title_10\",\"Content\":\"notif_body_10\"}," +
                "{\"Id\":11,\"FireOnDate\":true,\"Date\":{\"DateYear\":" + pastDate.Year + ",\"DateMonth\":" + pastDate.Month + ",\"DateDay\":" + pastDate.Day + "},\"Title\":\"t\",\"Content\":\"c\"}," +
                "{\"Id\":13,\"TargetOS\":0,\"Title\":\"t\",\"Content\":\"c\"}]}");
            // Last session: the player accepted the pre-prompt and notification 10 was scheduled four hours ago.
            var lastSession = new ScheduledNotificationsJson { HasUserAcceptedPrePrompt = true };
            // Notification 10 is rebuilt as if it were stored last session, with an empty payload
            // list.
            var ten = new ScheduledNotificationsJson.ScheduledNotificationJson(10, true, new List<ScheduledNotificationsJson.PayloadKeyValuePairJson>());
            // The date is four hours ago; adding the spec's 3600 s delay puts the firing at three
            // hours ago.
            ten.Date = new NotificationsSpecJson.NotificationDateJson(DateTime.Now.AddHours(-4));
            lastSession.ScheduledNotifications.Add(ten);
            // 12 was scheduled by an older spec that listed it; this one no longer does.
            lastSession.ScheduledNotifications.Add(new ScheduledNotificationsJson.ScheduledNotificationJson(12, true, null));
            // The last session's state is written where Initialize will read it as the scheduled
            // file.
            File.WriteAllText(scheduled, JsonUtility.ToJson(lastSession, true));

            // The localizer records each key and returns it in upper case, so lookups can be
            // checked without a string table.
            CyvavioNotificationsController.Initialize(spec, scheduled, key => { _Localized.Add(key); return key.ToUpper(); });
            CyvavioNotificationsController.CheckForReceivedLocalNotifications();
            CyvavioNotificationsController.ScheduleLocalNotificationsFromJson();
            // The second call raises no event and adds no second entry for 9, either in the
            // activity list or on disk.
            CyvavioNotificationsController.ScheduleLocalNotificationsFromJson(); // nothing twice

            // 10 fired 3 h ago (too long ago to count as a reaction); 9 is scheduled; 11 is past its date; 13 is iOS only.
            Assert.Equal(new[] { "10:NotificationReceived", "9:NotificationScheduled" }, _Activity);
            Assert.Contains("notif_title_9", _Localized);
            // Lists what has been received but not yet rewarded; at this point that is only 10.
            var toReward = CyvavioNotificationsController.GetNotifsToReward();
            Assert.Equal(10, Assert.Single(toReward).Id);
            CyvavioNotificationsController.StoreNotificationRewarded(10, true, toReward[0].PayloadKeyValuePairs);
            // Once 10 is stored as rewarded, it is no longer offered.
            Assert.Empty(CyvavioNotificationsController.GetNotifsToReward());

            var onDisk = JsonUtility.FromJson<ScheduledNotificationsJson>(File.ReadAllText(scheduled));
            // Entries from the earlier session keep their order. 12 stays although the spec
            // dropped it, and 9 is appended after them.
            Assert.Equal(new[] { 10, 12, 9 }, onDisk.ScheduledNotifications.ConvertAll(n => n.Id));
            Assert.Equal(10, Assert.Single(onDisk.ReceivedNotifications).Id);
            Assert.Equal(10, Assert.Single(onDisk.RewardedNotifications).Id);
        }

        [Fact]
        public void NothingIsScheduledBeforeThePlayerAcceptsAndAJustFiredNotificationCountsAsAReaction()
        {
            string spec = TempFile("notifications_spec.json");
            string scheduled = Path.Combine(Path.GetDirectoryName(spec), "scheduled_notifications.json");
            var yesterday = DateTime.Now.AddDays(-1);
            File.WriteAllText(spec, "{\"Notifications\":[" +
                "{\"Id\":21,\"FireOnDate\":true,\"FireIfPastDate\":true,\"Date\":{\"DateYear\":" + yesterday.Year + ",\"DateMonth\":" + yesterday.Month + ",\"DateDay\":" + yesterday.Day + "},\"Title\":\"t\",\"Content\":\"c\"}," +
                "{\"Id\":22,\"SecondsInTheFutureToFire\":0,\"Title\":\"t\",\"Content\":\"c\"}]}");

            // An identity localizer, because this test checks no text.
            CyvavioNotificationsController.Initialize(spec, scheduled, key => key);
            // The pre-prompt has not been accepted, so scheduling raises no event.
            CyvavioNotificationsController.ScheduleLocalNotificationsFromJson();
            Assert.Empty(_Activity);

            CyvavioNotificationsController.SetIfUserHasAcceptedPrePrompt(true);
            // The acceptance is written to the scheduled file at once, without another call.
            Assert.True(JsonUtility.FromJson<ScheduledNotificationsJson>(File.ReadAllText(scheduled)).HasUserAcceptedPrePrompt);
            // 21's date is yesterday, but FireIfPastDate lets it be scheduled anyway; 22 has a 0 s
            // delay, so it fires immediately.
            CyvavioNotificationsController.ScheduleLocalNotificationsFromJson();
            CyvavioNotificationsController.CheckForReceivedLocalNotifications();
            // Both are received, but only 22 raises a reaction, because it fired moments ago while
            // 21's date is a day back.
            Assert.Equal(new[] { "21:NotificationScheduled", "22:NotificationScheduled", "21:NotificationReceived", "22:NotificationReceived", "22:NotificationReaction" }, _Activity);
        }
    }
}
