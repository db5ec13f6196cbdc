/*
 * A modal that asks the user to opt in to notifications before the system permission request.
 * Reaching the fully shown state records that the prompt was seen. The update button stores the
 * toggle choice, dismisses the modal and clears the service's shown flag. If the user opted in, it
 * also requests permission and schedules the notifications from the JSON spec. Prefs are saved at
 * the end.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

public class NotificationPrePrompt_ViewController : ViewController {

  [SerializeField]
  private Button _CloseButton;
  [SerializeField]
  private Button _UpdateSettingsButton;
  [SerializeField]
  private Toggle _OptInToggle;

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    _CloseButton.onClick.AddListener(OnCloseButton);
    _UpdateSettingsButton.onClick.AddListener(OnUpdateSettingsButton);
  }

  /// <summary>
  /// Recorded on DidTransitionIn, so a modal dismissed while still animating in is not counted as
  /// seen.
  /// </summary>
  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasSeenNotificationOptInPrePrompt, 1);
    CyvavioPrefs.Save();
  }

  private void OnCloseButton() {
    NavigationController.DismissModal();
  }

  private void OnUpdateSettingsButton() {
    // The toggle is read again below, so the stored pref and the controller flag always agree.
    CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasAgreedNotificationOptInPrePrompt, (_OptInToggle.isOn) ? 1 : 0);
    NavigationController.DismissModal();

    // Notifications
    UserFeedbackAndNotificationService.IsNotificationPrePromptShown = false;
    Cyvavio.Core.Notifications.CyvavioNotificationsController.SetIfUserHasAcceptedPrePrompt(_OptInToggle.isOn);
    // Permission is requested before scheduling, so notifications are only set up after an opt-in.
    if (_OptInToggle.isOn) {
      Cyvavio.Core.Notifications.CyvavioNotificationsController.RequestPermission();
      Cyvavio.Core.Notifications.CyvavioNotificationsController.ScheduleLocalNotificationsFromJson();
    }
    // Notifications

    CyvavioPrefs.Save();
  }

}
