/*
 * Defines the serializable shapes of the two JSON files used by UserFeedbackController and loads
 * or saves them with Unity's JsonUtility, which maps public fields. Both classes take their file
 * path from the controller, so they can only be used after UserFeedbackController.Initialize has
 * stored the paths.
 */
using System.Collections.Generic;
using System.IO;
using Cyvavio.Core.EventScheduler;
using Cyvavio.Core.UI.UserFeedback;
using UnityEngine;

namespace Cyvavio.Core.UserFeedback
{
  /// <summary>
  /// This class represents the structure of the json file 
  /// that holds all user feedback events. 
  /// </summary>
  [System.Serializable]
  public class UserFeedbackJson
  {
    /// <summary>
    /// Marked Serializable so JsonUtility writes its fields inside the FeedbackObjs list.
    /// </summary>
    [System.Serializable]
    public class UserFeedbackObj
    {
      /// <summary>
      /// EventSpec.EventId is the key that links a definition to the ids in the pending lists.
      /// </summary>
      public ScheduleJson.EventSpecObj EventSpec = null;

      public string ModalResourceKey = string.Empty;

      public List<UserFeedbackModal.FeedbackArgObj> Args = new List<UserFeedbackModal.FeedbackArgObj>();
    }

    /// <summary>
    /// Read by Initialize: when true, every event in the scheduler is removed before these
    /// definitions are scheduled.
    /// </summary>
    public bool KillAllPreviouslyScheduledFeedback = false;
    public List<UserFeedbackObj> FeedbackObjs = new List<UserFeedbackObj>();

    public static UserFeedbackJson LoadData()
    {
      // File.ReadAllText throws when the file is missing; the controller checks File.Exists before
      // calling.
      string jsonOnDevice = File.ReadAllText(UserFeedbackController.FeedbackFilePath);
      UserFeedbackJson thisData = JsonUtility.FromJson<UserFeedbackJson>(jsonOnDevice);

      // A null result is replaced by an empty instance, so callers can read FeedbackObjs without a
      // null check.
      if (thisData == null)
      {
        thisData = new UserFeedbackJson();
      }

      return thisData;
    }

    /// <summary>
    /// Passing null saves the controller's loaded instance; the whole file is overwritten with
    /// indented JSON.
    /// </summary>
    public static void SaveData(UserFeedbackJson data = null)
    {
      string json = null;

      if (data == null)
      {
        data = UserFeedbackController.CurrentlyLoadedFeedback;
      }

      json = JsonUtility.ToJson(data, true);

      File.WriteAllText(UserFeedbackController.FeedbackFilePath, json);
    }
  }

  /// <summary>
  /// This class represents the structure of the json file
  /// that holds any in process user feedback events. 
  /// </summary>
  [System.Serializable]
  public class PendingUserFeedbackJson
  {
    /// <summary>
    /// Ids of fired events waiting to be shown, newest first.
    /// </summary>
    public List<string> FeedbackList = new List<string>();
    /// <summary>
    /// Ids already handed to the scheduler, so they are not scheduled again.
    /// </summary>
    public List<string> ScheduledFeedbackList = new List<string>();

    public static PendingUserFeedbackJson LoadData()
    {
      string jsonOnDevice = File.ReadAllText(UserFeedbackController.PendingFeedbackFilePath);
      PendingUserFeedbackJson thisData = JsonUtility.FromJson<PendingUserFeedbackJson>(jsonOnDevice);

      if (thisData == null)
      {
        thisData = new PendingUserFeedbackJson();
      }

      return thisData;
    }

    /// <summary>
    /// Called after each change to either list; with no argument it writes the controller's current
    /// instance.
    /// </summary>
    public static void SaveData(PendingUserFeedbackJson data = null)
    {
      string json = null;

      if (data == null)
      {
        data = UserFeedbackController.CurrentlyLoadedPendingFeedback;
      }

      json = JsonUtility.ToJson(data, true);

      File.WriteAllText(UserFeedbackController.PendingFeedbackFilePath, json);
    }
  }
}
