/*
 * A debug screen for local notifications and stored user feedback. On transition in it wires its
 * buttons and gives each tab its index. Tab clicks come back through OnTabSelected, which recolors
 * the tabs and shows only the matching container. A create form builds a delay-based notification
 * spec from its input fields and schedules it. It then appends the spec to the controller's loaded
 * list and saves the list. A reset button deletes the pending feedback file from persistent
 * storage.
 */
using System.Collections.Generic;
using System.IO;
using Cyvavio.Core.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Notifications;

public class NotificationDevUI_ViewController : ViewController {

  [SerializeField]
  private Button _CloseButton;
  [SerializeField]
  private Button _ResetFeedbackButton;

  // Create New Notification
  [SerializeField]
  private GameObject _CreateNewNotifContainer;
  [SerializeField]
  private InputField _IdInputField;
  [SerializeField]
  private InputField _SecondsInFutureInputField;
  [SerializeField]
  private InputField _TitleInputField;
  [SerializeField]
  private InputField _ContentInputField;
  [SerializeField]
  private Button _CreateNewNotifButton;
  [SerializeField]
  private Button _CloseCreateNewMenuButton;
  [SerializeField]
  private Button _OpenCreateNewMenuButton;

  // Tab system
  [SerializeField]
  private List<NotificationDevUI_Tab> _Tabs = new List<NotificationDevUI_Tab>();
  [SerializeField]
  private List<GameObject> _TabContainers = new List<GameObject>();
  /// <summary>
  /// Starts at 0, but tab colors and containers are only refreshed after the first tab click.
  /// </summary>
  private int _TabSystemIndex = 0;

  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    _CloseButton.onClick.AddListener(OnCloseButton);
    _ResetFeedbackButton.onClick.AddListener(OnResetFeedbackButton);

    _CreateNewNotifButton.onClick.AddListener(OnCreateNewNotifButton);
    _CloseCreateNewMenuButton.onClick.AddListener(OnCloseCreateNewMenuButton);
    _OpenCreateNewMenuButton.onClick.AddListener(OnOpenCreateNewMenuButton);

    for (int index = 0; index < _Tabs.Count; index++) {
      _Tabs[index].Initialize(index, this);
    }
  }

  /// <summary>
  /// Tabs and containers are paired by position, so _TabContainers needs at least as many entries
  /// as _Tabs. With three tabs and index 1, tab 1 turns green and container 1 is shown, while tabs
  /// 0 and 2 turn white and their containers are hidden.
  /// </summary>
  private void UpdateTabSystem() {
    for (int index = 0; index < _Tabs.Count; index++) {
      _Tabs[index].MyImage.color = (index == _TabSystemIndex) ? Color.green : Color.white;
      _TabContainers[index].SetActive(index == _TabSystemIndex);
    }
  }

  private void OnCloseButton() {
    GameManager.NavigationController.Pop();
  }

  private void OnResetFeedbackButton() {
    // Reset Pending Feedback
    string pendingFeedbackJsonPath = Application.persistentDataPath + "/pending_user_feedback.json";
    // The existence check lets the button be pressed when no feedback file is pending.
    if (File.Exists(pendingFeedbackJsonPath))
      File.Delete(pendingFeedbackJsonPath);
  }

  private void OnCloseCreateNewMenuButton() {
    _CreateNewNotifContainer.SetActive(false);
  }

  private void OnOpenCreateNewMenuButton() {
    _CreateNewNotifContainer.SetActive(true);
  }

  private void OnCreateNewNotifButton() {
    /* Create Notification */
    NotificationsSpecJson.NotificationSpecJson newNotifSpec = new NotificationsSpecJson.NotificationSpecJson();
    // Both numeric fields go through int.Parse, so empty or non-numeric text throws before
    // anything is scheduled or saved.
    newNotifSpec.Id = int.Parse(_IdInputField.text);
    // Marking the spec as not date-based makes the info rows describe it as seconds after a
    // scheduled date.
    newNotifSpec.FireOnDate = false;
    newNotifSpec.SecondsInTheFutureToFire = int.Parse(_SecondsInFutureInputField.text);
    newNotifSpec.Title = _TitleInputField.text;
    newNotifSpec.Content = _ContentInputField.text;

    // Schedule notif
    CyvavioNotificationsController.ScheduleLocalNotification(newNotifSpec.Id, Localization.Get(newNotifSpec.Title), Localization.Get(newNotifSpec.Content), newNotifSpec.SecondsInTheFutureToFire, 0);

    // Add Notif to the currently loaded notifications and save them
    CyvavioNotificationsController.CurrentlyLoadedNotificationsSpec.Notifications.Add(newNotifSpec);
    // Saving after the append keeps the new spec in the stored list, not only in memory.
    NotificationsSpecJson.SaveData();

    OnCloseCreateNewMenuButton();
  }

  // TAB SYSTEM 
  public void OnTabSelected(int index) {
    // Stores the index before refreshing, because UpdateTabSystem reads it to choose the
    // highlighted tab.
    _TabSystemIndex = index;
    UpdateTabSystem();
  }
}
