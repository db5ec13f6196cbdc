/*
 * Extends the generic feedback modal with a row of stars built from the argument map. Initialize
 * reads star_count and, for each star number, an optional action and an optional left-button
 * label. It clones one hidden template per star. A pointer-up on a star selects it, fills that
 * star and all earlier ones, and swaps the left button to that star's label. It also enables the
 * right button and logs the selection. The left button runs the selected star's action, either
 * opening a URL or requesting a native review, then closes. The right and close buttons log an
 * event and close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Cyvavio.Core.UI.UserFeedback;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;

public class StarsUserFeedbackModal : GenericUserFeedbackModal {
  [SerializeField]
  private OverdriveButton _CloseButton;

  [SerializeField]
  private GameObject _StarFeedbackButtonTemplate;
  [SerializeField]
  private Transform _StarContainerTF;

  /// <summary>
  /// -1 means no star chosen yet. The right button stays disabled until a selection replaces this
  /// value.
  /// </summary>
  private int _StarSelectedIndex = -1;
  private int _StarCount;

  private string[] _StarActions;
  private string[] _StarLeftButtonTextStrings;

  private List<OverdriveImage> _StarFillImages = new List<OverdriveImage>();
  private List<UserFeedbackModalFeedbackButton> _StarFeedbackButtons = new List<UserFeedbackModalFeedbackButton>();

  protected const string SEPERATION_KEY = "_";

  protected const string STAR_COUNT_KEY = "star_count";
  /// <summary>
  /// Argument keys are numbered from 1, so "star_action_3" belongs to the third star and is stored
  /// at index 2.
  /// </summary>
  protected const string STAR_ACTION_KEY = "star_action_";
  protected const string STAR_LEFT_BUTTON_TEXT_KEY = "star_left_button_text_";
  protected const string ACTION_URL_KEY = "url";
  protected const string ACTION_REVIEW_KEY = "review";

  protected const string MODAL_STROYBOARD_ID = "stars_user_feedback_modal";

  public override void Initialize(List<FeedbackArgObj> args, string eventId) {
    if (_IsInitialized == false) {
      base.Initialize(args, eventId);
      _CloseButton.onClick.AddListener(OnCloseButton);
      // Disabled so that a confirm can only be logged after a star has been chosen.
      _RightButton.interactable = false;

      // Generate actions and button texts
      if (_Args.ContainsKey(STAR_COUNT_KEY)) {
        // If star_count is absent, _StarCount stays 0, which gives empty arrays and no stars.
        _StarCount = int.Parse(_Args[STAR_COUNT_KEY]);
      }

      _StarActions = new string[_StarCount];
      // With star_count "5", keys star_action_1 to star_action_5 fill indices 0 to 4. Any missing
      // key leaves a null entry.
      for (int i = 1; i <= _StarCount; ++i) {
        string key = STAR_ACTION_KEY + i;
        if (_Args.ContainsKey(key)) {
          _StarActions[i - 1] = _Args[key];
        }
      }
      _StarLeftButtonTextStrings = new string[_StarCount];
      for (int i = 1; i <= _StarCount; ++i) {
        string key = STAR_LEFT_BUTTON_TEXT_KEY + i;
        if (_Args.ContainsKey(key)) {
          _StarLeftButtonTextStrings[i - 1] = _Args[key];
        }
      }

      // Instantiate star feedback buttons
      _StarFeedbackButtonTemplate.SetActive(false);
      for (int i = 0; i < _StarCount; i++) {
        // The template is hidden above, so each clone is shown explicitly and tagged with its
        // zero-based index for the pointer-up handler.
        var starInstance = GameObject.Instantiate(_StarFeedbackButtonTemplate, _StarContainerTF, false);
        _StarFeedbackButtons.Add(starInstance.GetComponent<UserFeedbackModalFeedbackButton>());
        _StarFillImages.Add(_StarFeedbackButtons[i].FillImage);
        _StarFeedbackButtons[i].gameObject.SetActive(true);
        _StarFeedbackButtons[i].MyIndex = i;
        _StarFeedbackButtons[i].OnPointerUpEvent += OnFeedbackButtonPointerUp;
      }
    } else {
      DAS.Warn("StarsUserFeedbackModal.Initialized", "StarsUserFeedbackModal has already been initialized.");
    }
  }

  private void UpdateStarVisuals() {
    for (int i = 0; i < _StarFillImages.Count; i++) {
      // Fills every star up to and including the selected one. Selecting index 2 of five shows
      // fills 0, 1 and 2 and hides fills 3 and 4.
      _StarFillImages[i].gameObject.SetActive(i <= _StarSelectedIndex);
    }
  }

  private void SetupStarLeftButton() {
    // A null label means this star has no left action, so the left button is hidden for it.
    if (_StarLeftButtonTextStrings[_StarSelectedIndex] != null) {
      _LeftButtonText.text = Localization.Get(_StarLeftButtonTextStrings[_StarSelectedIndex]);
      _LeftButton.gameObject.SetActive(true);
    }
    else {
      _LeftButton.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Actions name another argument key, and this looks up that key's value to get the URL.
  /// </summary>
  private string GetUrlFromArgs(string urlKey) {
    return _Args[urlKey];
  }

  private void Close() {
    GameManager.NavigationController.DismissModal(MODAL_STROYBOARD_ID);
  }

  private void OnFeedbackButtonPointerUp(UserFeedbackModalFeedbackButton buttonInstance) {
    _StarSelectedIndex = buttonInstance.MyIndex;
    UpdateStarVisuals();
    SetupStarLeftButton();
    _RightButton.interactable = true;
    // Reports a one-based star number, so the third star is logged as "3".
    DAS.Event("ui.userfeedback.selected", (_StarSelectedIndex + 1).ToString(), new Dictionary<string, string> { { "$data", _EventId } });
  }

  protected override void OnLeftButtonClick() {
    // Do left button action
    if (_StarActions[_StarSelectedIndex] != null) {
      // Link URL
      if (_StarActions[_StarSelectedIndex].ToLower().StartsWith(ACTION_URL_KEY)) {
        // The action string itself is the key. An action "url_low" opens the value stored under
        // "url_low". The prefix test ignores case, but the key lookup does not.
        string url = GetUrlFromArgs(_StarActions[_StarSelectedIndex]);
        Application.OpenURL(url);
        DAS.Event("ui.userfeedback.url", url, new Dictionary<string, string> { { "$data", _EventId } });
      }
      // Native Review
      else if (_StarActions[_StarSelectedIndex].ToLower().StartsWith(ACTION_REVIEW_KEY)) {
        UserFeedbackAndNotificationService.RequestNativeReview();
        DAS.Event("ui.userfeedback.review", string.Empty, new Dictionary<string, string> { { "$data", _EventId } });
      }
    }
    // Closes whether or not an action ran, including when the star has no action or an
    // unrecognized one.
    Close();
  }

  protected override void OnRightButtonClick() {
    // Do right button action

    DAS.Event("ui.userfeedback.confirmed", (_StarSelectedIndex + 1).ToString(), new Dictionary<string, string> { { "$data", _EventId } });
    // Reachable only after a selection, because the right button starts disabled.
    Close();
  }

  private void OnCloseButton() {
    DAS.Event("ui.userfeedback.closed", string.Empty, new Dictionary<string, string> { { "$data", _EventId } });
    Close();
  }

}
