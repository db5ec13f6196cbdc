/*
 * Shows the home-screen entry point for directed tasks in one of three states, chosen each time
 * task data arrives. A claim button appears if any task is completed but unclaimed. Otherwise a
 * "new" button shows the number of unseen tasks, and failing that the standard button shows the
 * feature name. The unseen count compares the current event ids against the comma-separated list
 * that DirectedPlay_VC stores in CyvavioPrefs. Each button's click goes through LoadView to
 * OnButtonPressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using Cyvavio.Core.Utilities;


public class DirectedPlay_Widget : Cyvavio.BaseBehaviour {

  [SerializeField] private Cyvavio.UI.OverdriveText _TextStandard;
  [SerializeField] private Cyvavio.UI.OverdriveText _TextNew;
  [SerializeField] private Cyvavio.UI.OverdriveButton _ButtonStandard;
  [SerializeField] private Cyvavio.UI.OverdriveButton _ButtonNew;
  [SerializeField] private Cyvavio.UI.OverdriveButton _ButtonClaim;

  public System.Action OnButtonPressed;

  protected override void RegisterCallbacks() {
    base.RegisterCallbacks();
    Cyvavio.ApplicationServices.DirectedTaskService.OnReceiveDirectedTaskData += HandleDirectedTaskSync;
  }

  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();
    Cyvavio.ApplicationServices.DirectedTaskService.OnReceiveDirectedTaskData -= HandleDirectedTaskSync;
  }

  void HandleDirectedTaskSync() {
    // Clearing first means repeated data events leave each button with exactly one LoadView
    // listener.
    _ButtonStandard.onClick.RemoveAllListeners();
    _ButtonNew.onClick.RemoveAllListeners();
    _ButtonClaim.onClick.RemoveAllListeners();

    _ButtonStandard.onClick.AddListener(LoadView);
    _ButtonNew.onClick.AddListener(LoadView);
    _ButtonClaim.onClick.AddListener(LoadView);

    // Get Standard out of the way
    _ButtonNew.gameObject.SetActive(false);
    // All three start hidden so that exactly one is shown by the branch below.
    _ButtonStandard.gameObject.SetActive(false);
    _ButtonClaim.gameObject.SetActive(false);

    uint new_count = NumTasksNew;
    uint complete_count = NumTasksComplete;
    // Claimable tasks take priority over new ones. The claim button's text is not set here.
    if(complete_count > 0) {
      _ButtonClaim.gameObject.SetActive(true);
    } else if(new_count > 0) {
      _ButtonNew.gameObject.SetActive(true);
      _TextNew.text = string.Format("{0} {1}", new_count, Localization.Get("directedPlay.homeWidget.new"));
    } else {
      _ButtonStandard.gameObject.SetActive(true);
      _TextStandard.text = Localization.Get("directedPlay.featureName");
    }
  }

  public void LoadView() {
    if (OnButtonPressed != null) {
      OnButtonPressed();
    }
  }

  public uint NumTasksNew {
    get {
      int new_count = Cyvavio.ApplicationServices.DirectedTaskService.DirectedTasks.Length;
      // With no stored seen list, every current task counts as new.
      if(CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.SeenDirectedTaskItems)) {
        // Parse ukeysSeen
        string keyString = CyvavioPrefs.GetString(CyvavioPrefs.Prefs.SeenDirectedTaskItems, string.Empty);
        string[] seenIdsStr = keyString.Split(new string[] { "," }, StringSplitOptions.None);

        // Convert the string to an ulong, add to the array
        ulong[] seenIds = new ulong[seenIdsStr.Length];
        for(int ndx = 0; ndx < seenIdsStr.Length; ndx++) {
          ulong id = 0;
          // A failed parse stores 0, as happens for the empty entry after the trailing comma. For
          // "5,7," the seen ids are 5, 7 and 0, so if the current tasks have ids 5 and 9, the
          // count is 1.
          ulong.TryParse(seenIdsStr[ndx], out id);
          seenIds[ndx] = id;
        }

        ulong[] availableIds = (
          from dt in Cyvavio.ApplicationServices.DirectedTaskService.DirectedTasks
          select dt.eventId
        ).ToArray();

        // Counts current ids missing from the seen list. A duplicated current id counts once per
        // task.
        new_count = (
          from id in availableIds
            where !seenIds.Contains(id)
          select id
        ).Count();
      }

      return (uint)new_count;
    }
  }

  public uint NumTasksComplete {
    get {
      // Counts only tasks in CompletedNotClaimed, which is the status the widget's claim button
      // depends on.
      return (uint)(
        from d in Cyvavio.ApplicationServices.DirectedTaskService.DirectedTasks
        where d.status == DirectedTaskStatus.CompletedNotClaimed
        select d
        ).Count();
    }
  }

  public uint NumTasksClaimed {
    get {
      return (uint)(
        from d in Cyvavio.ApplicationServices.DirectedTaskService.DirectedTasks
        where d.status == DirectedTaskStatus.Claimed
        select d
        ).Count();
    }
  }

  public uint NumTasksTotal {
    get {
      return (uint)Cyvavio.ApplicationServices.DirectedTaskService.DirectedTasks.Length;
    }
  }
}
