/*
 * Connects a JSON list of feedback definitions to the event scheduler and keeps a second,
 * persisted JSON record of which feedback ids were scheduled and which have fired and still wait
 * to be shown. Initialize loads both files, subscribes to fired events and schedules any
 * definitions not yet scheduled. Each fired event id is pushed onto the front of the waiting list
 * and saved. ShouldShowFeedback and GetFeedbackToShow then let the UI take the newest waiting item
 * that has a loaded definition, which is removed and saved. State lives in static fields that the
 * JSON classes also read their paths from.
 */
using System.IO;
using Cyvavio.Core.EventScheduler;
using Cyvavio.Core.UI.UserFeedback;
using UnityEngine;

namespace Cyvavio.Core.UserFeedback
{
  public static class UserFeedbackController
  {
    /// <summary>
    /// Set in Initialize; UserFeedbackJson.LoadData and SaveData read it, so they only work after
    /// Initialize has stored it.
    /// </summary>
    private static string _FeedbackFilePath = null;
    public static string FeedbackFilePath { get { return _FeedbackFilePath; } }

    /// <summary>
    /// Stays null when the feedback file does not exist, which makes GetFeedbackToShow return null
    /// for the whole run.
    /// </summary>
    private static UserFeedbackJson _CurrentlyLoadedFeedback = null;
    public static UserFeedbackJson CurrentlyLoadedFeedback { get { return _CurrentlyLoadedFeedback; } }

    private static string _PendingFeedbackFilePath = null;
    public static string PendingFeedbackFilePath { get { return _PendingFeedbackFilePath; } }

    /// <summary>
    /// Saved to the pending file after every change, so scheduled and waiting ids survive app
    /// restarts.
    /// </summary>
    private static PendingUserFeedbackJson _CurrentlyLoadedPendingFeedback = null;
    public static PendingUserFeedbackJson CurrentlyLoadedPendingFeedback { get { return _CurrentlyLoadedPendingFeedback; } }

    private static bool _LoggingEnabled = false;

    /// <summary>
    /// Created once and kept, so the same delegate instance is added to
    /// ScheduleController.OnScheduledEvent.
    /// </summary>
    private static EventScheduler.ScheduleController.SheduledEventHandler OnScheduleEventHandler;

    /// <summary>
    /// Initializes the controller with the paths of the files that hold the feedback events
    /// and the pending feedback.
    /// </summary>
    public static void Initialize(string feedbackPath, string pendingFeedbackPath, bool enableLogging = true)
    {
      // Setup must happen before the scheduler initializes; otherwise nothing is set, the paths
      // stay null and the file classes cannot load or save.
      if (!ScheduleController.IsInitialized)
      {
        _LoggingEnabled = enableLogging;

        _FeedbackFilePath = feedbackPath;
        _PendingFeedbackFilePath = pendingFeedbackPath;

        if (OnScheduleEventHandler == null)
          OnScheduleEventHandler = new ScheduleController.SheduledEventHandler(OnScheduledEvent);

        ScheduleController.OnScheduledEvent += OnScheduleEventHandler;

        // The pending record is loaded first because ScheduleEventsIfNeeded consults its
        // ScheduledFeedbackList.
        if (File.Exists(PendingFeedbackFilePath))
        {
          _CurrentlyLoadedPendingFeedback = PendingUserFeedbackJson.LoadData();
          LogIfEnabled("UserFeedbackController.Initialize: Pending userfeedback file was found! \nScheduledFeedbackList.Count: " + _CurrentlyLoadedPendingFeedback.ScheduledFeedbackList.Count + "\nFeedbackList.Count: " + _CurrentlyLoadedPendingFeedback.FeedbackList.Count);
        }
        else
        {
          _CurrentlyLoadedPendingFeedback = new PendingUserFeedbackJson();
          LogIfEnabled("UserFeedbackController.Initialize: No pending userfeedback file found at: " + PendingFeedbackFilePath);
        }

        if (File.Exists(_FeedbackFilePath))
        {
          _CurrentlyLoadedFeedback = UserFeedbackJson.LoadData();

          // When the flag is set, all events in the scheduler are removed before the definitions
          // are scheduled.
          if (_CurrentlyLoadedFeedback.KillAllPreviouslyScheduledFeedback)
          {
            ScheduleController.RemoveAllEvents();
          }
          ScheduleEventsIfNeeded();
        }
        else
        {
          // Without definitions nothing is scheduled, but the pending record stays loaded, so
          // ShouldShowFeedback can still return true.
          Debug.LogWarning("UserFeedbackController.Initialize: No userfeedback file found at: " + _FeedbackFilePath + " no feedback will be shown this app run.");
        }
      }
      else
      {
        Debug.LogError("UserFeedbackController.Initialize: EventScheduler is already initialized! Please initialize EventScheduler after the UserFeedback library.");
      }
    }

    /// <summary>
    /// Determines if the UserFeedbackController should show the feedback modal. 
    /// </summary>
    /// <returns>True if there are pending feedback events to show.</returns>
    public static bool ShouldShowFeedback()
    {
      LogIfEnabled("UserFeedbackController.ShouldShowFeedback: FeedbackList.Count: " + (_CurrentlyLoadedPendingFeedback != null ? _CurrentlyLoadedPendingFeedback.FeedbackList.Count : 0));

      // Returns false before Initialize, while the pending record is still null.
      return _CurrentlyLoadedPendingFeedback != null && _CurrentlyLoadedPendingFeedback.FeedbackList.Count > 0;
    }

    /// <summary>
    /// Get newest feedback event and remove it from pending list.
    /// </summary>
    /// <returns>Returns the UserFeedbackObj to show.</returns>
    public static UserFeedbackJson.UserFeedbackObj GetFeedbackToShow()
    {
      // Example: FeedbackList ["b","a"] with only "a" defined: "b" finds no match and stays, "a"
      // at index 1 is removed, leaving ["b"], and the "a" object is returned. Index 0 is the most
      // recently fired id, because OnScheduledEvent inserts at the front.
      if (ShouldShowFeedback() && _CurrentlyLoadedFeedback != null)
      {
        // Try to show newest feedback request.
        for (int i = 0; i < _CurrentlyLoadedPendingFeedback.FeedbackList.Count; ++i)
        {
          for (int j = 0; j < _CurrentlyLoadedFeedback.FeedbackObjs.Count; ++j)
          {
            if (_CurrentlyLoadedFeedback.FeedbackObjs[j].EventSpec.EventId == _CurrentlyLoadedPendingFeedback.FeedbackList[i])
            {
              // Get and remove this event from the pending list.
              UserFeedbackJson.UserFeedbackObj feedbackObj = _CurrentlyLoadedFeedback.FeedbackObjs[j];
              // Only one entry is removed and the method returns at once, so the loops never
              // continue over a shifted list.
              _CurrentlyLoadedPendingFeedback.FeedbackList.RemoveAt(i);
              PendingUserFeedbackJson.SaveData();
              return feedbackObj;
            }
          }
        }
      }

      // Reached when nothing is waiting, the feedback file was not loaded, or no waiting id
      // matches a definition.
      return null;
    }

    /// <summary>
    /// Public so other code can share the controller's logging switch.
    /// </summary>
    public static void LogIfEnabled(string log)
    {
      if (_LoggingEnabled)
      {
        Debug.Log(log);
      }
    }

    public static void SetLoggingEnabled(bool enableLogging)
    {
      _LoggingEnabled = enableLogging;
    }

    /// <summary>
    /// Needs both loaded records to be non-null; Initialize calls it only after loading both.
    /// </summary>
    private static void ScheduleEventsIfNeeded()
    {
      for (int i = 0; i < _CurrentlyLoadedFeedback.FeedbackObjs.Count; ++i)
      {
        // An id already in ScheduledFeedbackList is skipped, so each definition is handed to the
        // scheduler once for as long as the pending file keeps that id.
        if (!HasFeedbackBeenScheduled(_CurrentlyLoadedFeedback.FeedbackObjs[i].EventSpec.EventId))
        {
          ScheduleController.ScheduleEvents(_CurrentlyLoadedFeedback.FeedbackObjs[i].EventSpec, true);
          _CurrentlyLoadedPendingFeedback.ScheduledFeedbackList.Add(_CurrentlyLoadedFeedback.FeedbackObjs[i].EventSpec.EventId);

          LogIfEnabled("UserFeedbackController.ScheduleEventsIfNeeded: Scheduling EventId: " + _CurrentlyLoadedFeedback.FeedbackObjs[i].EventSpec.EventId);
        }
      }

      // Save any changes we've made. EventScheduler should have already saved itself so we don't have to worry about that.
      PendingUserFeedbackJson.SaveData();
    }

    private static bool HasFeedbackBeenScheduled(string eventId)
    {
      LogIfEnabled("UserFeedbackController.HasFeedbackBeenScheduled: EventId: " + eventId + " value: " + _CurrentlyLoadedPendingFeedback.ScheduledFeedbackList.Contains(eventId));
      return _CurrentlyLoadedPendingFeedback.ScheduledFeedbackList.Contains(eventId);
    }

    /// <summary>
    /// Called by the scheduler when an event fires; the id is saved at once so it is still waiting
    /// after a restart.
    /// </summary>
    private static void OnScheduledEvent(ScheduleJson.EventInstanceObj scheduledEvent)
    {
      _CurrentlyLoadedPendingFeedback.FeedbackList.Insert(0, scheduledEvent.EventId);
      PendingUserFeedbackJson.SaveData();
    }

  }
}
