/*
 * Labels a row button with a notification spec's id and, when clicked, asks the parent view to
 * show only that id's info row.
 */
using Cyvavio.Core.Notifications;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NotificationDevUI_ScheduledNotifButton : MonoBehaviour
{
  [SerializeField]
   private Button _MyButton;
  [SerializeField]
   private Text _MyText;
  private NotificationDevUI_NotifsView _ParentRef;
  private int _myId;
  public void Initailize(NotificationDevUI_NotifsView parentRef, int myId)
  {
    this._ParentRef = parentRef;
    this._myId = myId;
    this._MyText.text = "id: " + CyvavioNotificationsController.GetNotificationSpecFromList(myId).Id;
    // Adds a listener on every call, so initialising the same button twice makes one click report
    // twice.
    this._MyButton.onClick.AddListener(new UnityAction(this.OnMyButton));
    this.gameObject.SetActive(true);
  }

  private void OnMyButton()
  {
    this._ParentRef.OnNotifButtonSelected(this._myId);
  }
}
