/*
 * Drives a home-screen widget that shows one of four directed-play buttons chosen from the unlock
 * state and task counts. Each time the directed task service reports new data,
 * HandleDirectedTaskSync rewires the button listeners, hides all buttons and activates exactly
 * one. The subscription lasts from WillTransitionIn to WillTransitionOut. The three unlocked
 * buttons invoke the OnButtonPressed callback, while the locked button opens a locked-content
 * modal linked to the campaign view.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using static Cyvavio.ApplicationServices;
using System.Linq;
using Cyvavio.Core.Utilities;

public class sb_DirectedPlay_Widget : View {
  #pragma warning disable 649

  [SerializeField] OverdriveText  _TextStandard;
  [SerializeField] OverdriveText  _TextNew;
  [SerializeField] OverdriveButton _ButtonStandard;
  [SerializeField] OverdriveButton _ButtonNew;
  [SerializeField] OverdriveButton _ButtonClaim;
  [SerializeField] OverdriveButton _ButtonLocked;
  
  /// <summary>
  /// Set by the owner of the widget; LoadView invokes it only when it is not null.
  /// </summary>
  public Action OnButtonPressed;
  
  #pragma warning restore 649
  /// <summary>
  /// Most recent locked-content modal, removed before each new one is added.
  /// </summary>
  ContentLockedView _ContentLockedView;
  
  
  protected override void WillTransitionIn() {
    this.RegisterCallbacks();
  }
  
  protected override void WillTransitionOut() {
    this.UnregisterCallbacks();
  }
  
  private void RegisterCallbacks() {
    ApplicationServices.DirectedTaskService.OnReceiveDirectedTaskData += this.HandleDirectedTaskSync;
  }
  
  private void UnregisterCallbacks() {
    ApplicationServices.DirectedTaskService.OnReceiveDirectedTaskData -= this.HandleDirectedTaskSync;
  }
  
  
  private void HandleDirectedTaskSync() {
    // Clearing listeners before adding them keeps each sync from stacking another handler on the
    // same button.
    _ButtonStandard.onClick.RemoveAllListeners();
    _ButtonNew.onClick.RemoveAllListeners();
    _ButtonClaim.onClick.RemoveAllListeners();
    _ButtonLocked.onClick.RemoveAllListeners();
    
    _ButtonStandard.onClick.AddListener(LoadView);
    _ButtonNew.onClick.AddListener(LoadView);
    _ButtonClaim.onClick.AddListener(LoadView);
    _ButtonLocked.onClick.AddListener(LoadLockedModal);
    
    _ButtonNew.gameObject.SetActive(false);
    _ButtonStandard.gameObject.SetActive(false);
    _ButtonClaim.gameObject.SetActive(false);
    // The locked button is shown and hidden through its parent object, so its whole container
    // toggles.
    _ButtonLocked.transform.parent.gameObject.SetActive(false);
    
    if(!ApplicationServices.ContentUnlockService.IsDirectedTaskViewUnlocked()) {
      _ButtonLocked.transform.parent.gameObject.SetActive(true);
    } else {
      // update text
      uint cachedNumTasksNew = NumTasksNew;
      uint cachedNumTasksComplete = NumTasksComplete;
      // Order of priority is unclaimed completed tasks, then new tasks, then the standard button;
      // the counts are cached because each property queries the service again.
      if(cachedNumTasksComplete > 0) {
        _ButtonClaim.gameObject.SetActive(true);
      } else if(cachedNumTasksNew > 0) {
        _ButtonNew.gameObject.SetActive(true);
        // update string
        _TextNew.text = string.Format("{0} {1}", cachedNumTasksNew, Localization.Get("directedPlay.homeWidget.new"));
      }
      else {
        _ButtonStandard.gameObject.SetActive(true);
        _TextStandard.text = Localization.Get("directedPlay.featureName");
      }
    }
  }
  
  public void LoadView() {
    if(OnButtonPressed != null) {
      OnButtonPressed();
    }
  }
  
  public void LoadLockedModal() {
    GameManager.NavigationController.ForegroundView.RemoveSubview(_ContentLockedView);
    
    _ContentLockedView = GameManager.NavigationController.ForegroundView.AddSubview("locked_content", Cyvavio.Core.UI.Navigation.Animation.FadeIn, true) as ContentLockedView;
    
    // The message names the commander of mission index 3 in chapter 0, with the tier badge key at
    // Tier - 1, so a tier-1 commander uses index 0.
    CampaignMission firstMission = ApplicationServices.CampaignService.CurrentCampaign.Chapters[0].Missions[3];
    CommanderType missionCommander = CommanderType.GetCommanderType(firstMission.CommanderId);
    
    string formattedString = string.Format(Localization.Get("goals.locked.details"), Localization.Get("tier." + CommanderType.BADGE_STRING_KEYS[missionCommander.Tier - 1]) + " " + missionCommander.Name);
    _ContentLockedView.Initialize(formattedString);
    
    // Subscribes on the newly added modal so its button opens the campaign view.
    _ContentLockedView.OnButtonClicked += () => ApplicationServices.CampaignService.LoadCampaignView(_ContentLockedView);
  }
  
  /// <summary>
  /// Counts tasks whose eventId is absent from the comma-separated seen list, where unparseable
  /// entries become 0; with no stored list every task is new. For example, tasks 5, 7 and 9 with a
  /// stored "5,9" give 1.
  /// </summary>
  public uint NumTasksNew {
    get {
      int newCnt = ApplicationServices.DirectedTaskService.DirectedTasks.Length;
      if (CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.SeenDirectedTaskItems)) {
        string[] seenIdsRaw = 
          CyvavioPrefs.GetString(CyvavioPrefs.Prefs.SeenDirectedTaskItems, string.Empty).
          Split(new string[] { "," }, StringSplitOptions.None);
        ulong[] seenIds = new ulong[seenIdsRaw.Length];
        for (int i = 0; i < seenIdsRaw.Length; i++) {
          ulong id = default(ulong);
          ulong.TryParse(seenIdsRaw[i], out id);
          seenIds[i] = id;
        }
        ulong[] taskIds = ApplicationServices.DirectedTaskService.DirectedTasks.Select(dt => dt.eventId).ToArray();
        newCnt = taskIds.Count(id => !seenIds.Contains(id));
      }
      return (uint)newCnt;
    }
  }
  /// <summary>
  /// Completed-but-unclaimed tasks are the ones that make the claim button appear.
  /// </summary>
  public uint NumTasksComplete {get{return (uint)ApplicationServices.DirectedTaskService.DirectedTasks.Count(d => d.status == DirectedTaskStatus.CompletedNotClaimed);}}
  public uint NumTasksClaimed  {get{return (uint)ApplicationServices.DirectedTaskService.DirectedTasks.Count(d => d.status == DirectedTaskStatus.Claimed);}}
  public uint NumTasksTotal    {get{return (uint)ApplicationServices.DirectedTaskService.DirectedTasks.Length;}}
}
