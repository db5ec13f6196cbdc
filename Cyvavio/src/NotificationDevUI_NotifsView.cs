/*
 * Builds a developer view of the notifications loaded by CyvavioNotificationsController, in one of
 * three modes chosen by _State: scheduled, received or rewarded. OnEnable instantiates one info
 * row per listed id under the scrolling content, plus a selectable button per id in scheduled
 * mode, and OnDisable destroys them; Refresh does both to pick up changes. Buttons call
 * OnNotifButtonSelected to show only the matching info row. The reschedule and cancel handlers act
 * on a scheduled entry by id and then rebuild the rows from the controller's lists.
 */
using System.Collections.Generic;
using Cyvavio.Core.Notifications;
using Cyvavio.Core.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class NotificationDevUI_NotifsView : MonoBehaviour
{
  [SerializeField]
   private NotificationDevUI_NotifsView.States _State;
  [SerializeField]
   private GameObject _ButtonTemplateGameObj;
  [SerializeField]
   private GameObject _InfoTemplateGameObj;
  [SerializeField]
   private RectTransform _ScrollingContentTF;
  [SerializeField]
   private ScrollRect _ScrollRect;
  /// <summary>
  /// These hold the rows created by Initialize. DeInitialize destroys exactly these and clears both
  /// lists, so rebuilding never duplicates rows.
  /// </summary>
  private List<NotificationDevUI_ScheduledNotifButton> _CreatedButtonObjs = new List<NotificationDevUI_ScheduledNotifButton>();
  private List<NotificationDevUI_ScheduledNotifInfo> _CreatedInfoObjs = new List<NotificationDevUI_ScheduledNotifInfo>();
  private void OnEnable()
  {
    this.Initialize();
  }
  private void OnDisable()
  {
    this.DeInitialize();
  }

  private void Initialize()
  {
    // Starts empty, so a _State outside the three cases builds no rows.
    List<ScheduledNotificationsJson.ScheduledNotificationJson> scheduledNotificationJsonList = new List<ScheduledNotificationsJson.ScheduledNotificationJson>();
    switch (this._State)
    {
      case NotificationDevUI_NotifsView.States.Scheduled:
        scheduledNotificationJsonList = CyvavioNotificationsController.CurrentlyLoadedScheduledNotifications.ScheduledNotifications;
        // Scheduled mode stacks one button per entry and leaves room for one info row. With
        // 40-unit buttons, a 100-unit info row and 3 entries, the height is 40*3 + 100 = 220.
        this._ScrollingContentTF.sizeDelta = new Vector2(this._ButtonTemplateGameObj.GetComponent<RectTransform>().sizeDelta.x, this._ButtonTemplateGameObj.GetComponent<RectTransform>().sizeDelta.y * scheduledNotificationJsonList.Count + this._InfoTemplateGameObj.GetComponent<RectTransform>().sizeDelta.y);
        break;
      case NotificationDevUI_NotifsView.States.Received:
        scheduledNotificationJsonList = CyvavioNotificationsController.CurrentlyLoadedScheduledNotifications.ReceivedNotifications;
        // Received and rewarded modes list info rows only, so the height is the info height times
        // the count. The count includes ids that the loop below skips.
        this._ScrollingContentTF.sizeDelta = new Vector2(this._InfoTemplateGameObj.GetComponent<RectTransform>().sizeDelta.x, this._InfoTemplateGameObj.GetComponent<RectTransform>().sizeDelta.y * scheduledNotificationJsonList.Count);
        break;
      case NotificationDevUI_NotifsView.States.Rewarded:
        scheduledNotificationJsonList = CyvavioNotificationsController.CurrentlyLoadedScheduledNotifications.RewardedNotifications;
        this._ScrollingContentTF.sizeDelta = new Vector2(this._InfoTemplateGameObj.GetComponent<RectTransform>().sizeDelta.x, this._InfoTemplateGameObj.GetComponent<RectTransform>().sizeDelta.y * scheduledNotificationJsonList.Count);
        break;
    }
    for (int index = 0; index < scheduledNotificationJsonList.Count; ++index)
    {
      // An id that the loaded spec no longer lists (removed in a newer spec) gets no row.
      if (CyvavioNotificationsController.GetNotificationSpecFromList(scheduledNotificationJsonList[index].Id) == null)
        continue;
      if (this._State == NotificationDevUI_NotifsView.States.Scheduled)
      {
        // Instantiating with worldPositionStays false keeps the template's local layout under the
        // content transform.
        GameObject buttonObject = UnityEngine.Object.Instantiate<GameObject>(this._ButtonTemplateGameObj, this._ScrollingContentTF, false);
        NotificationDevUI_ScheduledNotifButton button = buttonObject.GetComponent<NotificationDevUI_ScheduledNotifButton>();
        button.Initailize(this, scheduledNotificationJsonList[index].Id);
        this._CreatedButtonObjs.Add(button);
      }
      GameObject infoObject = UnityEngine.Object.Instantiate<GameObject>(this._InfoTemplateGameObj, this._ScrollingContentTF, false);
      NotificationDevUI_ScheduledNotifInfo info = infoObject.GetComponent<NotificationDevUI_ScheduledNotifInfo>();
      // The third argument is true for the first row, or for every row outside scheduled mode;
      // OnNotifButtonSelected later switches rows by id.
      info.Initialize(this, scheduledNotificationJsonList[index].Id, index == 0 || this._State != NotificationDevUI_NotifsView.States.Scheduled, scheduledNotificationJsonList[index].Date.GetAsDateTime());
      this._CreatedInfoObjs.Add(info);
    }
    // Setting (1,1) moves the scroll view to its top once the content is rebuilt.
    this._ScrollRect.normalizedPosition = Vector2.one;
  }

  private void DeInitialize()
  {
    for (int index = 0; index < this._CreatedButtonObjs.Count; ++index)
      UnityEngine.Object.Destroy(this._CreatedButtonObjs[index].gameObject);
    this._CreatedButtonObjs.Clear();
    for (int index = 0; index < this._CreatedInfoObjs.Count; ++index)
      UnityEngine.Object.Destroy(this._CreatedInfoObjs[index].gameObject);
    this._CreatedInfoObjs.Clear();
  }

  private void Refresh()
  {
    this.DeInitialize();
    this.Initialize();
  }
  /// <summary>
  /// Activates each info row whose id equals myId and deactivates the rest, so rows sharing an id
  /// would show together.
  /// </summary>
  public void OnNotifButtonSelected(int myId)
  {
    for (int index = 0; index < this._CreatedInfoObjs.Count; ++index)
      this._CreatedInfoObjs[index].gameObject.SetActive(this._CreatedInfoObjs[index].MyId == myId);
  }

  /// <summary>
  /// An info row hands in its notification's id (MyId), so the scheduled entry is looked up by id.
  /// </summary>
  public void OnFireAfterNSecondsButton(int id, int seconds)
  {
    // Steps run in order: cancel the pending local notification, then schedule it again seconds
    // from now with the localised title and content. Next, move the spec to the end of the list
    // with SecondsInTheFutureToFire set and FireOnDate cleared, then save and rebuild.
    ScheduledNotificationsJson.ScheduledNotificationJson scheduledNotification = CyvavioNotificationsController.CurrentlyLoadedScheduledNotifications.ScheduledNotifications.Find(n => n.Id == id);
    NotificationsSpecJson.NotificationSpecJson notificationSpec = CyvavioNotificationsController.GetNotificationSpecFromList(scheduledNotification.Id);
    CyvavioNotificationsController.CancelLocalNotification(notificationSpec.Id);
    CyvavioNotificationsController.ScheduleLocalNotification(notificationSpec.Id, Localization.Get(notificationSpec.Title), Localization.Get(notificationSpec.Content), seconds, 0);
    CyvavioNotificationsController.CurrentlyLoadedNotificationsSpec.Notifications.Remove(notificationSpec);
    notificationSpec.SecondsInTheFutureToFire = seconds;
    notificationSpec.FireOnDate = false;
    CyvavioNotificationsController.CurrentlyLoadedNotificationsSpec.Notifications.Add(notificationSpec);
    NotificationsSpecJson.SaveData(null);
    this.Refresh();
  }

  public void OnCancelNotification(int id)
  {
    // Finds the scheduled entry with this id and cancels by that entry's Id before rebuilding the
    // rows.
    ScheduledNotificationsJson.ScheduledNotificationJson scheduledNotification = CyvavioNotificationsController.CurrentlyLoadedScheduledNotifications.ScheduledNotifications.Find(n => n.Id == id);
    CyvavioNotificationsController.CancelLocalNotification(scheduledNotification.Id);
    this.Refresh();
  }

  public enum States
  {
    Scheduled,
    Received,
    Rewarded,
  }
}
