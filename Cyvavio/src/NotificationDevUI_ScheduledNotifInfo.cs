/*
 * One row of a notification debug list that shows a scheduled notification and forwards its
 * buttons to the owning list view. Initialize must run first. It stores the parent and the id,
 * reads the spec for that id from the notifications controller and formats the id, timing, title
 * and content. The two buttons only report this row's id back to the parent.
 */
using Cyvavio.Core.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Notifications;

public class NotificationDevUI_ScheduledNotifInfo : MonoBehaviour {

  [SerializeField]
  private Button _FireAfterNSecondsButton;
  [SerializeField]
  private Button _CancelNotifButton;

  [SerializeField]
  private Text _IdText;
  [SerializeField]
  private Text _WhenText;
  [SerializeField]
  private Text _TitleText;
  [SerializeField]
  private Text _ContentText;

  [SerializeField]
  private InputField _SecondsInputField;

  private NotificationDevUI_NotifsView _ParentRef;
  private int _MyId;

  public int MyId {
    get {
      return _MyId;
    }
  }

  /// <summary>
  /// The when-line depends on the spec. Date-based specs show their fixed date. Other specs show
  /// the delay after the given scheduled date, for example "when: 60 seconds after date: …".
  /// </summary>
  public void Initialize(NotificationDevUI_NotifsView parentRef, int myId, bool active, System.DateTime scheduledDate) {
    _ParentRef = parentRef;
    _MyId = myId;

    NotificationsSpecJson.NotificationSpecJson notifSpec = CyvavioNotificationsController.GetNotificationSpecFromList(myId);
    _IdText.text = "id: " + notifSpec.Id;
    if (notifSpec.FireOnDate) {
      _WhenText.text = "when: " + notifSpec.Date.GetAsDateTime().ToString();
    }
    else {
      _WhenText.text = "when: " + notifSpec.SecondsInTheFutureToFire + " seconds after date: " + scheduledDate;
    }
    _TitleText.text = "title: " + Localization.Get(notifSpec.Title);
    _ContentText.text = "content: " + Localization.Get(notifSpec.Content);

    if (_FireAfterNSecondsButton != null) {
      _FireAfterNSecondsButton.onClick.AddListener(OnFireAfterNSecondsButton);
    }
    if (_CancelNotifButton != null) {
      _CancelNotifButton.onClick.AddListener(OnCancelNotifButton);
    }

    // The row is built fully even when it starts inactive, so showing it later needs no further
    // setup.
    this.gameObject.SetActive(active);
  }

  private void OnFireAfterNSecondsButton() {
    // An empty field falls back to 10 seconds, and text "30" gives 30. Non-numeric text makes
    // int.Parse throw a FormatException.
    int seconds = (_SecondsInputField.text.Length <= 0) ? 10 : int.Parse(_SecondsInputField.text);
    _ParentRef.OnFireAfterNSecondsButton(_MyId, seconds);
  }

  private void OnCancelNotifButton() {
    _ParentRef.OnCancelNotification(_MyId);
  }

}
