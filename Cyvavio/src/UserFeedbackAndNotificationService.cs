/*
 * Links notification handling and user feedback prompts to the game's navigation. Initialize
 * subscribes OnNotificationActivityEvent to notification activity and UpdatePushAccountData to
 * account updates, and loads the feedback config. AttemptNotificationOrUserFeedbackAction is the
 * core: it handles the notification opt-in prompt, merges pending notification rewards into one
 * coin amount, deep link and weapon id, and marks them rewarded. It then navigates, unlocks, and
 * shows a coin claim modal or else a feedback prompt. Remote notification activity reruns it, and
 * AttemptWeaponUnlock can also be called directly.
 */
using Cyvavio.AudioMetaData;
using Cyvavio.Core.Notifications;
using Cyvavio.Core.UserFeedback;
using static Cyvavio.Core.UserFeedback.UserFeedbackJson;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UserFeedbackAndNotificationService
{
  /// <summary>
  /// Payload keys looked up in remote notification key/value pairs: an integer coin amount, a
  /// navigation path, and an integer item id for a weapon unlock.
  /// </summary>
  public const string COIN_REWARD_KEY = "coin_reward";
  public const string DEEP_LINK_KEY = "deep_link";
  public const string WEAPON_UNLOCK_KEY = "weapon_unlock";

  public const string EXTRAS_KEY = "extras";

  /// <summary>
  /// Used as the path for local notification 11 and compared with incoming deep links; on a match a
  /// lobby is created before navigating.
  /// </summary>
  public const string OPEN_PLAY_DEEP_LINK_PATH = "[root]:home/joinhostselect/imf_playmode/[imf_openplay_storyboard]:imf_openplay";

  /// <summary>
  /// Set on the first pre-prompt presentation and never cleared in this class, so the pre-prompt
  /// appears at most once while the process runs, even if the preference stays unset.
  /// </summary>
  public static bool IsNotificationPrePromptShown;

  public static void Initialize()
  {
    // The delegate is created once and kept in a static field, so later calls reuse the same
    // instance when subscribing.
    if (_LocalNotifActivityEvent == null)
    {
      _LocalNotifActivityEvent = OnNotificationActivityEvent;
    }

    CyvavioNotificationsController.NotificationActivityEvent += _LocalNotifActivityEvent;

    // Feedback config comes from a bundled asset path, while pending feedback uses a file under
    // the persistent data directory.
    string ramsUserFeedback = Cyvavio.ApplicationServices.GetPathForRAMSAsset("basestation/config/gameData/user_feedback.json");
    string downloadedUserFeedback = Application.persistentDataPath + "/pending_user_feedback.json";

    UserFeedbackController.Initialize(ramsUserFeedback, downloadedUserFeedback, true);

    if (_LocalUpdatePushAccount == null)
    {
      _LocalUpdatePushAccount = UpdatePushAccountData;
    }
    Cyvavio.ApplicationServices.AccountService.OnAccountDataUpdated += _LocalUpdatePushAccount;
  }

  public static bool ShouldShowFeedback()
  {
    return UserFeedbackController.ShouldShowFeedback();
  }

  public static UserFeedbackObj GetFeedbackToShow()
  {
    return UserFeedbackController.GetFeedbackToShow();
  }

  public static void RequestNativeReview()
  {
    // The SKU is lowercased before comparing, so any casing of the expected value selects the
    // first store page; every other SKU opens the second.
    if( Cyvavio.ApplicationServices.Sku.ToLower() == "overdrive") {
      Application.OpenURL("market://details?id=com.example.overdrive");
    }
    else {
      Application.OpenURL("market://details?id=com.example.foxtrot");
    }
  }

  /// <summary>
  /// Returns false for accounts reported as under 13, which blocks the feedback prompt in
  /// AttemptNotificationOrUserFeedbackAction.
  /// </summary>
  public static bool IsServiceEnabled()
  {
    return !Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().IsUnder13();
  }

  private static System.Action _LocalUpdatePushAccount;

  private static CyvavioNotificationsController.NotificationActivityDelegate _LocalNotifActivityEvent;

  /// <summary>
  /// Hold the most recent handlers attached in AttemptWeaponUnlock; each unlock replaces them with
  /// new lambdas.
  /// </summary>
  private static System.Action<ItemShopItem, ItemAction> _LocalOnActionButtonPressedCallback;

  private static System.Action _LocalOnCloseButtonPressedCallback;

  /// <summary>
  /// Runs in a fixed order: opt-in prompt or permission request, reward collection and marking,
  /// deep link, weapon unlock, then either the coin claim modal or the feedback prompt.
  /// </summary>
  public static void AttemptNotificationOrUserFeedbackAction()
  {
    // Until the accounts first-time flow is passed nothing runs, so pending rewards stay unclaimed
    // and unmarked until a later call.
    if (!SceneDirector.Instance.HasPassedAccountsFTUE)
    {
      return;
    }
    // A stored value below 1 means the pre-prompt was never seen; once seen, permission is
    // requested only if the user agreed. Presenting the pre-prompt does not stop the rest of this
    // method.
    if (CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasSeenNotificationOptInPrePrompt, 0) < 1)
    {
      if (!IsNotificationPrePromptShown)
      {
        IsNotificationPrePromptShown = true;
        GameManager.NavigationController.PresentModal("notification_pre_prompt");
      }
    }
    else if (CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasAgreedNotificationOptInPrePrompt, 0) > 0)
    {
      CyvavioNotificationsController.RequestPermission();
    }

    CyvavioNotificationsController.CheckForReceivedLocalNotifications();

    List<ScheduledNotificationsJson.ScheduledNotificationJson> notifsToReward = CyvavioNotificationsController.GetNotifsToReward();

    // Nullable so that no reward differs from zero. Each later notification overwrites these, so
    // only the last value of each kind in list order is used: coin rewards of 100 then 50 grant
    // 50, not 150.
    uint? coinAmmount = null;
    string deepLinkPath = null;
    uint? weaponUnlockId = null;
    for (int i = 0; i < notifsToReward.Count; i++)
    {
      if (notifsToReward[i].IsLocal)
      {
        // Local notifications are mapped by id: 9 and 10 give 2018 coins, 11 the open-play path,
        // 12 item 631; any other id grants nothing but is still marked rewarded below.
        switch (notifsToReward[i].Id)
        {
          case 9:
          case 10:
            coinAmmount = 2018;
            break;

          case 11:
            deepLinkPath = OPEN_PLAY_DEEP_LINK_PATH;
            break;

          case 12:
            weaponUnlockId = 631;
            break;

          default:
            break;
        }
      }
      else
      {
        for (int j = 0; j < notifsToReward[i].PayloadKeyValuePairs.Count; j++)
        {
          // Null or empty values are skipped, and keys other than the three constants are ignored.
          if (!string.IsNullOrEmpty(notifsToReward[i].PayloadKeyValuePairs[j].PayloadValue))
          {
            switch (notifsToReward[i].PayloadKeyValuePairs[j].PayloadKey)
            {
              case COIN_REWARD_KEY:
                {
                  int coinAmmountParse;
                  if (int.TryParse(notifsToReward[i].PayloadKeyValuePairs[j].PayloadValue, out coinAmmountParse))
                  {
                    coinAmmount = (uint)coinAmmountParse;
                  }
                  else
                  {
                    // An unparsable coin value still grants a reward, falling back to 999 with a
                    // warning.
                    coinAmmount = 999;
                    DAS.Warn("UserFeedbackAndNotificationService.AttemptToShowNotificationOrUserFeedback", "Failed to parse coin value for push id " + notifsToReward[i].Id + " and value " + notifsToReward[i].PayloadKeyValuePairs[j].PayloadValue);
                  }
                }
                break;

              case DEEP_LINK_KEY:
                deepLinkPath = notifsToReward[i].PayloadKeyValuePairs[j].PayloadValue;
                break;

              case WEAPON_UNLOCK_KEY:
                {
                  int weaponId;
                  if (int.TryParse(notifsToReward[i].PayloadKeyValuePairs[j].PayloadValue, out weaponId))
                  {
                    weaponUnlockId = (uint)weaponId;
                  }
                  else
                  {
                    // A weapon id that fails to parse only logs, leaving any id set by an earlier
                    // notification in place.
                    DAS.Warn("UserFeedbackAndNotificationService.AttemptToShowNotificationOrUserFeedback", "Failed to parse weapon unlock id for push id " + notifsToReward[i].Id + " and value " + notifsToReward[i].PayloadKeyValuePairs[j].PayloadValue);
                  }
                }
                break;
            }
          }
        }
      }

      // Every collected notification is marked rewarded, whether or not any of its keys produced a
      // reward.
      CyvavioNotificationsController.StoreNotificationRewarded(notifsToReward[i].Id, notifsToReward[i].IsLocal, notifsToReward[i].PayloadKeyValuePairs);
    }

    if (!string.IsNullOrEmpty(deepLinkPath))
    {
      // Dismiss any alerts, since they could fail to navigate.
      GameManager.NavigationController.DismissAllAlerts();

      // For the open-play path, navigation waits for the lobby request callback and happens only
      // on success; on failure the user stays on the current screen.
      if (deepLinkPath == OPEN_PLAY_DEEP_LINK_PATH)
      {
        Cyvavio.RequestService.CreateLobbyRequest request = new Cyvavio.RequestService.CreateLobbyRequest(true, (Cyvavio.RequestService.Response res, bool success) => {
          if (success)
          {
            // Needed for reporting final player count from session.
            Cyvavio.ApplicationServices.PlayerService.DidOptForMultiplayerGame = true;
            GameManager.NavigationController.Goto(deepLinkPath, Cyvavio.Core.UI.Navigation.TransitionType.Slide);
          }
        });

        GameManager.RequestSession.SendRequest(request);
      }
      else
      {
        // Any other path navigates at once with a slide transition.
        GameManager.NavigationController.Goto(deepLinkPath,
                                              Cyvavio.Core.UI.Navigation.TransitionType.Slide);
      }
      
      // Logged right after the attempt, before any lobby callback, so it does not mean navigation
      // succeeded.
      DAS.Info("UserFeedbackAndNotificationService.AttemptToShowNotificationOrUserFeedback", "deep_link action attempted, goto " + deepLinkPath);
    }

    // Runs after the deep link is handled; an id naming no item only logs a warning inside
    // AttemptWeaponUnlock.
    if (weaponUnlockId != null)
    {
      AttemptWeaponUnlock(weaponUnlockId.Value);
    }

    if (coinAmmount != null)
    {
      var directedPlayClaimModal = GameManager.NavigationController.PresentModal("directedplay_claim_modal") as sb_DirectedPlayClaim_Modal;

      // Children are destroyed from the last index down, so the container ends up holding only the
      // card created below.
      for (int i = directedPlayClaimModal.CoinCardContainer.childCount - 1; i >= 0; i--)
      {
        GameObject.Destroy(directedPlayClaimModal.CoinCardContainer.GetChild(i).gameObject);
      }

      ItemCard_View itemCard = ItemCard_View.GenerateCard((int)coinAmmount);
      itemCard.transform.SetParent(directedPlayClaimModal.CoinCardContainer);
      itemCard.transform.localScale = Vector3.one;
      itemCard.transform.localPosition = Vector3.zero;
      // Coins are added and saved only when the claim overlay is pressed; the lambda reads the
      // captured coinAmmount at that moment.
      directedPlayClaimModal.ClaimOverlayButton.onClick.AddListener(() =>
                                                                {
                                                                  Cyvavio.ApplicationServices.ProfileService.AddCoins(coinAmmount.Value);
                                                                  Cyvavio.ApplicationServices.ProfileService.SendRequestSaveProfile();

                                                                  Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Menu_Directed_Play_Claim_Anim);
                                                                  GameManager.NavigationController.DismissModal();
                                                                });

      DAS.Info("UserFeedbackAndNotificationService.AttemptToShowNotificationOrUserFeedback", "coin_reward action attempted with ammount " + coinAmmount.Value);
    }
    else if (CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.MatchesSinceFeedbackFeature, 0) >= 5
            && IsServiceEnabled())
    {
      // Reached only when no coin reward was found this pass, the stored match count is at least 5
      // and the account is not under 13: a count of 4 shows nothing, 5 lets the controller decide.
      if (ShouldShowFeedback())
      {
        UserFeedbackObj userFeedbackObj = GetFeedbackToShow();

        if (userFeedbackObj != null)
        {
          // The presented view controller is cast to the feedback modal type and its modal to the
          // star variant, which receives the feedback args and event id.
          var modal = (UserFeedbackModalViewController)GameManager.NavigationController.PresentModal(userFeedbackObj.ModalResourceKey);
          var starModal = (StarsUserFeedbackModal)modal.UserFeedbackModalBase;

          starModal.Initialize(userFeedbackObj.Args, userFeedbackObj.EventSpec.EventId);
        }
      }

      return;
    }
  }

  /// <summary>
  /// Grants an item id only if GameItem finds it: adds it to inventory, saves, syncs when logged
  /// in, returns to home and shows a card detail modal for it.
  /// </summary>
  public static void AttemptWeaponUnlock(uint weaponUnlockId)
  {
    GameItem gameItem = GameItem.GetItem(weaponUnlockId);
    if (gameItem != null)
    {
      Cyvavio.ApplicationServices.ProfileService.AddItemToInventory(weaponUnlockId);
      Cyvavio.ApplicationServices.ProfileService.SendRequestSaveProfile();

      // Profile sync runs only for logged-in accounts; the local save above runs either way.
      if (Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn())
      {
        Cyvavio.ApplicationServices.AccountService.SyncProfileData(Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().UserId);
      }

      // Pops to home before presenting, so the modal and its garage route start from the home
      // screen.
      GameManager.NavigationController.Pop("home");

      sb_CardDetail_Modal cardDetailModal = GameManager.NavigationController.PresentModal(
                                              "carddetail_modal") as sb_CardDetail_Modal;

      ItemShopItem newItem = new ItemShopItem(weaponUnlockId, gameItem.ItemName, ItemShopType.Item, 0);

      cardDetailModal.Initialize(newItem, ItemAction.Garage, 0);

      sb_CardDetail_Modal cardDetailModalComponent = cardDetailModal;

      // The action button dismisses and goes to the garage; close only dismisses. Both handlers
      // are also stored in the static fields, replacing those from an earlier unlock.
      cardDetailModalComponent.OnActionButtonPressed += _LocalOnActionButtonPressedCallback = (ItemShopItem itemParam, ItemAction mode) =>
      {
        GameManager.NavigationController.DismissModal();
        GameManager.NavigationController.Goto("[root]:home/[garage_storyboard]:garage_home", Cyvavio.Core.UI.Navigation.TransitionType.Slide);
      };
      cardDetailModalComponent.OnCloseButtonPressed += _LocalOnCloseButtonPressedCallback = () =>
      {
        GameManager.NavigationController.DismissModal();
      };

      DAS.Info("UserFeedbackAndNotificationService.AttemptToShowNotificationOrUserFeedback", "weapon_unlock action attempted with id " + weaponUnlockId);

    }
    else
    {
      // An unknown id grants nothing and leaves the profile unchanged.
      DAS.Warn("UserFeedbackAndNotificationService.AttemptToShowNotificationOrUserFeedback", "weapon_unlock action failed with id " + weaponUnlockId);
    }
  }

  /// <summary>
  /// Sends an analytics event named by prefix and activity with the id as value: remote id 7
  /// received gives "ui.push_notifications.received" with "7". Activity types not listed send
  /// nothing.
  /// </summary>
  public static void OnNotificationActivityEvent(int notificationId, CyvavioNotificationsController.NotificationActivityTypes activityType, bool isLocal)
  {
    string dasPrefix = isLocal ? "ui.notifications." : "ui.push_notifications.";

    switch (activityType)
    {
      case CyvavioNotificationsController.NotificationActivityTypes.NotificationScheduled:
        DAS.Event(dasPrefix + "scheduled", notificationId.ToString());
        break;
      case CyvavioNotificationsController.NotificationActivityTypes.NotificationReceived:
        DAS.Event(dasPrefix + "received", notificationId.ToString());
        break;
      case CyvavioNotificationsController.NotificationActivityTypes.NotificationRewarded:
        DAS.Event(dasPrefix + "rewarded", notificationId.ToString());
        break;
      case CyvavioNotificationsController.NotificationActivityTypes.NotificationReaction:
        DAS.Event(dasPrefix + "reaction", notificationId.ToString());
        break;
    }

    // Only remote activity reruns the reward routine, and only once a navigation controller
    // exists; local rewards wait for a direct call.
    if (GameManager.NavigationController != null && !isLocal)
    {
      AttemptNotificationOrUserFeedbackAction();
    }
  }

  /// <summary>
  /// Always sets the push user id; email and birth date are sent only while data reporting is
  /// enabled.
  /// </summary>
  public static void UpdatePushAccountData()
  {
    CyvavioNotificationsController.ChangePushUserId(Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().UserId);

    if (DataReportingHelper.IsEnabled())
    {
      if (!string.IsNullOrEmpty(Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().Email))
      {
        CyvavioNotificationsController.SetPushUserEmail(Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().Email);
      }

      DateTime dateTime = Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().DateOfBirth;
      // A default DateTime means no birth date is known, so none is sent.
      if (dateTime != default(DateTime))
      {
        // Year, month and day are joined with no separators or zero padding, so the string length
        // varies with the month and day.
        string dobForNotifications = dateTime.Year + dateTime.Month.ToString() + dateTime.Day;
        CyvavioNotificationsController.SetPushUserDOB(dobForNotifications);
      }
    }
    else
    {
      DAS.Info("UserFeedbackAndNotificationService.UpdatePushAccountData", "Failed to set push user info due to data reporting being disabled");
    }
  }
}
