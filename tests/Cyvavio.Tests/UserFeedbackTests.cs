using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyvavio.Core.EventScheduler;
using Cyvavio.Core.UI.UserFeedback;
using Cyvavio.Core.UserFeedback;
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    public class UserFeedbackTests : EngineTest
    {
        /// <summary>A feedback modal as the app's star modal derives it; it reads what Initialize kept.</summary>
        class StarsModal : UserFeedbackModal
        {
            public Dictionary<string, string> Args { get { return _Args; } }
            public string EventId { get { return _EventId; } }
        }

        static string Date(DateTime d)
        {
            return "{\"Year\":" + d.Year + ",\"Month\":" + d.Month + ",\"Day\":" + d.Day + ",\"Hour\":" + d.Hour + ",\"Minute\":" + d.Minute + ",\"Second\":" + d.Second + "}";
        }

        static string Feedback(string eventId, DateTime start, string modal, string args)
        {
            return "{\"EventSpec\":{\"EventId\":\"" + eventId + "\",\"StartTimeObj\":" + Date(start) + "},\"ModalResourceKey\":\"" + modal + "\",\"Args\":[" + args + "]}";
        }

        static void StartApp(string feedback, string pending, string schedule)
        {
            FreshStatics(typeof(ScheduleController), typeof(UserFeedbackController));
            UserFeedbackController.Initialize(feedback, pending, false); // before the scheduler, as the controller requires
            ScheduleController.Initialize(schedule, false);
            ScheduleController.Start();
        }

        [Fact]
        public void DueFeedbackIsOfferedOnceAndItsArgsReachTheModal()
        {
            string feedback = TempFile("user_feedback.json");
            string pending = Path.Combine(Path.GetDirectoryName(feedback), "pending_user_feedback.json");
            string schedule = Path.Combine(Path.GetDirectoryName(feedback), "schedule.json");
            File.WriteAllText(feedback, "{\"FeedbackObjs\":[" +
                Feedback("rate_us", DateTime.Now.AddMinutes(-5), "stars_user_feedback_modal", "{\"Key\":\"star_count\",\"Value\":\"5\"},{\"Key\":\"star_action_4\",\"Value\":\"review\"}") + "," +
                Feedback("rate_us_later", DateTime.Now.AddDays(2), "stars_user_feedback_modal", "") + "]}");

            StartApp(feedback, pending, schedule);

            Assert.True(UserFeedbackController.ShouldShowFeedback());
            var toShow = UserFeedbackController.GetFeedbackToShow();
            Assert.Equal("stars_user_feedback_modal", toShow.ModalResourceKey);
            Assert.False(UserFeedbackController.ShouldShowFeedback());
            var modal = new GameObject("modal").AddComponent<StarsModal>();
            modal.Initialize(toShow.Args, toShow.EventSpec.EventId);
            Assert.Equal("rate_us", modal.EventId);
            Assert.Equal("5", modal.Args["star_count"]);
            Assert.Equal("review", modal.Args["star_action_4"]);

            // The next run schedules neither prompt again, and the one shown is not offered again.
            StartApp(feedback, pending, schedule);
            Assert.False(UserFeedbackController.ShouldShowFeedback());
            Assert.Equal(new[] { "rate_us_later_0" }, ScheduleController.GetAllScheduledEvents().ConvertAll(e => e.InstanceId));
            Assert.Equal(new List<string> { "rate_us", "rate_us_later" }, UserFeedbackController.CurrentlyLoadedPendingFeedback.ScheduledFeedbackList);
        }

        [Fact]
        public void TheServiceTheStartInitializesShowsTheDueFeedbackPromptWhenTheAppComesBackAfterFiveCompletedMatches()
        {
            // A clean machine whose player has seen the notification prompt.
            var appData = Application.persistentDataPath;
            Application.persistentDataPath = Path.GetDirectoryName(TempFile("x"));
            PlayerPrefs.Reload(); // a new run of the player there
            FreshStatics(typeof(ScheduleController), typeof(UserFeedbackController), typeof(Cyvavio.Core.Notifications.CyvavioNotificationsController));
            CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasSeenNotificationOptInPrePrompt, 1);
            try
            {
                // The start schedules the downloaded prompt, already due. The player plays three matches the engine ends
                // normally and one it ends on a crash; then Home's dev row starts the second navigation system (the start
                // again), after which a fourth match ends normally, counted once.
                void GameEnds(GameEndState end) { _engine.Deliver(new FromEngineMessage { gameEndStateUpdated = new GameEndStateUpdated(end) }); }
                void AppComesBack() { FrameLoop.ApplicationPause(true); FrameLoop.ApplicationPause(false); FrameLoop.Run(30); }
                StandInSetDevFeaturesEnabled(1);
                var home = BootPlayerToHome();

                // On the settings, a push with 30 coins whose deep link leads Home arrives as the OS hands it in: the first
                // system goes back Home, and the claim modal gives the coins.
                UserTap(home.transform.Find("_SettingsButton").GetComponent<UnityEngine.UI.Button>());
                FrameLoop.Run(60);
                GameObject.Find("NativeLibMessageReceiver").SendMessage("OnNativeMessageReceived",
                    "OnCyvavioNotificationReceivedBackground{\"id\":\"7\",\"coin_reward\":\"30\",\"deep_link\":\"[root]:home\"}");
                FrameLoop.Run(60);
                Assert.IsType<Home_ViewController>(home.NavigationController.VisibleViewController());
                UserTap(UnityEngine.Object.FindObjectOfType<sb_DirectedPlayClaim_Modal>().ClaimOverlayButton);
                Assert.Equal(30ul, _engine.AllSent.Single(m => m.GetTag() == ToEngineMessage.Tag.addPoints).addPoints.points);
                FrameLoop.Run(30);
                for (int i = 0; i < 3; i++)
                    GameEnds(GameEndState.GameEndStateNormal);
                GameEnds(GameEndState.GameEndStateCrashed);
                HomesDevRowLoadNewStoryboardSystem();
                GameEnds(GameEndState.GameEndStateNormal);
                Assert.Equal(4, CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.MatchesSinceFeedbackFeature, 0));
                Assert.Equal(new List<string> { "rate_us" }, UserFeedbackController.CurrentlyLoadedPendingFeedback.FeedbackList);
                _engine.Deliver(new FromEngineMessage { accountUpdatedCallback = new AccountUpdatedCallback(
                    "u-2", "p-9", "ACE", "ace@cars.com", true, ProfileAccountConnectionState.ProfileAccountConnectionStateValidSession, "active", "2001-03-09", true) });

                // The app comes back without the prompt.
                AppComesBack();
                Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UserFeedbackModalViewController>(), vc => vc.isActiveAndEnabled);

                // The fifth completed match: the prompt shows when the app comes back.
                GameEnds(GameEndState.GameEndStateNormal);
                AppComesBack();
                var modal = UnityEngine.Object.FindObjectsOfType<UserFeedbackModalViewController>().Single(vc => vc.isActiveAndEnabled);
                Assert.Equal(5, modal.UserFeedbackModalBase.GetComponentsInChildren<UserFeedbackModalFeedbackButton>().Length);
                Assert.False(UserFeedbackController.ShouldShowFeedback());
            }
            finally
            {
                Application.persistentDataPath = appData;
                PlayerPrefs.Reload();
                Cyvavio.ApplicationServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Navigation_System, false);
            }
        }
    }
}
