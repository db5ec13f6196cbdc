using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Cyvavio.Core.EventScheduler;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    public class EventSchedulerTests : PlayerTest
    {
        readonly List<string> _Fired = new List<string>();

        public EventSchedulerTests()
        {
            FreshStatics(typeof(ScheduleController));
            ScheduleController.OnScheduledEvent += e => { lock (_Fired) _Fired.Add(e.InstanceId); };
        }

        static DateTime Now { get { var n = DateTime.Now; return new DateTime(n.Year, n.Month, n.Day, n.Hour, n.Minute, n.Second); } }

        static string Fired(List<string> fired) { lock (fired) return string.Join(",", fired); }

        [Fact]
        public void FiresOverdueEventsAtStartAndTheNextOneOnItsTimer()
        {
            // The schedule saved by the last session still holds one event that fell due while the app was closed.
            string path = TempFile("schedule.json");
            var saved = new ScheduleJson();
            saved.Events.Add(new ScheduleJson.EventInstanceObj { EventId = "login_reward", InstanceId = "login_reward_0", Time = Now.AddHours(-1) });
            File.WriteAllText(path, JsonUtility.ToJson(saved, true));

            // Scheduled before the controller is ready (as the feedback controller does): hourly, two due, the third 2 s ahead.
            var spec = new ScheduleJson.EventSpecObj { EventId = "reminder", Repeat = true, FrequencyInHours = 1 };
            spec.StartTime = Now.AddSeconds(2).AddHours(-2);
            spec.EndTime = spec.StartTime.AddHours(3);
            ScheduleController.ScheduleEvents(spec);

            ScheduleController.Initialize(path, false);
            ScheduleController.Start();

            Assert.Equal("login_reward_0,reminder_0,reminder_1", Fired(_Fired));
            Assert.Equal(new[] { "reminder_2" }, ScheduleController.GetAllScheduledEvents().ConvertAll(e => e.InstanceId));
            Assert.Contains("reminder_2", File.ReadAllText(path));

            var deadline = DateTime.Now.AddSeconds(10);
            while (!Fired(_Fired).EndsWith("reminder_2") && DateTime.Now < deadline) Thread.Sleep(50);
            Assert.Equal("login_reward_0,reminder_0,reminder_1,reminder_2", Fired(_Fired));
            Assert.Empty(ScheduleController.GetAllScheduledEvents());
            Assert.DoesNotContain("reminder", File.ReadAllText(path));
        }

        [Fact]
        public void ARepeatingEventCanBeCancelledAfterOneOfItsInstancesFired()
        {
            string path = TempFile("schedule.json");
            ScheduleController.Initialize(path, false);
            ScheduleController.Start();
            var spec = new ScheduleJson.EventSpecObj { EventId = "daily_race", Repeat = true, FrequencyInHours = 24 };
            spec.StartTime = Now.AddHours(-1);
            spec.EndTime = spec.StartTime.AddDays(3);
            ScheduleController.ScheduleEvents(spec); // the first is due at once, two wait for their timers
            Assert.Equal("daily_race_0", Fired(_Fired));
            // A repeating event whose window is shorter than its period still fires once.
            var weekly = new ScheduleJson.EventSpecObj { EventId = "weekly_cup", Repeat = true, FrequencyInHours = 168, StartTime = spec.StartTime, EndTime = spec.EndTime };
            ScheduleController.ScheduleEvents(weekly);
            Assert.Equal("daily_race_0,weekly_cup_0", Fired(_Fired));
            ScheduleController.RemoveScheduledEventByInstanceId("daily_race_2");

            ScheduleController.RemoveAllEventsByEventId("daily_race");
            Assert.Empty(ScheduleController.GetAllScheduledEvents());
            Assert.DoesNotContain("daily_race", File.ReadAllText(path));
        }

        [Fact]
        public void EventsLoadedFromTheLastSessionCanBeCancelledByTheirEventId()
        {
            // The last session saved two daily races still ahead; the app starts again with that schedule.
            string path = TempFile("schedule.json");
            var saved = new ScheduleJson();
            saved.Events.Add(new ScheduleJson.EventInstanceObj { EventId = "daily_race", InstanceId = "daily_race_1", Time = Now.AddHours(23) });
            saved.Events.Add(new ScheduleJson.EventInstanceObj { EventId = "daily_race", InstanceId = "daily_race_2", Time = Now.AddHours(47) });
            File.WriteAllText(path, JsonUtility.ToJson(saved, true));
            ScheduleController.Initialize(path, false);
            ScheduleController.Start();

            ScheduleController.RemoveAllEventsByEventId("daily_race");
            Assert.Empty(ScheduleController.GetAllScheduledEvents());
            Assert.DoesNotContain("daily_race", File.ReadAllText(path));
        }

        [Fact]
        public void AnEventScheduledBetweenInitializeAndStartFiresOnce()
        {
            ScheduleController.OnScheduledEvent += e => Thread.Sleep(200); // a listener that saves what it got
            ScheduleController.Initialize(TempFile("schedule.json"), false);
            ScheduleController.ScheduleEvents(new ScheduleJson.EventSpecObj { EventId = "rate_us", StartTime = Now.AddSeconds(2) });
            ScheduleController.Start();

            var deadline = DateTime.Now.AddSeconds(10);
            while (ScheduleController.GetAllScheduledEvents().Count > 0 && DateTime.Now < deadline) Thread.Sleep(50);
            Thread.Sleep(500);
            Assert.Equal("rate_us_0", Fired(_Fired));
        }

        [Fact]
        public void EventsSixtyDaysAheadWaitInTheScheduleAndTheStartCompletes()
        {
            // Scheduled before the controller is ready, as the feedback controller does, and once started: both further
            // ahead than the longest delay a timer takes (about 49.7 days), so they wait for a later run's start.
            string path = TempFile("schedule.json");
            ScheduleController.ScheduleEvents(new ScheduleJson.EventSpecObj { EventId = "rate_us", StartTime = Now.AddDays(60) });
            ScheduleController.Initialize(path, false);
            ScheduleController.Start();
            ScheduleController.ScheduleEvents(new ScheduleJson.EventSpecObj { EventId = "season_end", StartTime = Now.AddDays(60) });

            Assert.Equal(new[] { "rate_us_0", "season_end_0" }, ScheduleController.GetAllScheduledEvents().ConvertAll(e => e.InstanceId));
            Assert.Contains("season_end_0", File.ReadAllText(path));
            Assert.Equal("", Fired(_Fired));
        }
    }
}
