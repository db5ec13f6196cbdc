/*
 * Fills a feedback modal's title, body and two button labels from the argument map, once per
 * instance. Each text is looked up through Localization using the value stored under its key. A
 * text whose key is absent is hidden. A missing button label hides the whole button. Both buttons
 * are then routed to virtual click handlers, which subclasses override to give the buttons
 * meaning.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

namespace Cyvavio.Core.UI.UserFeedback {
  public class GenericUserFeedbackModal : UserFeedbackModal {
    [SerializeField]
    protected Text _TitleText;
    [SerializeField]
    protected Text _BodyText;

    [SerializeField]
    protected Text _LeftButtonText;
    [SerializeField]
    protected Text _RightButtonText;

    [SerializeField]
    protected Button _LeftButton;
    [SerializeField]
    protected Button _RightButton;

    protected bool _IsInitialized = false;

    protected const string TITLE_TEXT_KEY = "title_text";
    protected const string BODY_TEXT_KEY = "body_text";
    protected const string LEFT_BUTTON_TEXT_KEY = "left_button_text";
    protected const string RIGHT_BUTTON_TEXT_KEY = "right_button_text";

    /// <summary>
    /// A second call only logs a warning, so the button listeners are never added twice.
    /// </summary>
    public override void Initialize(List<FeedbackArgObj> args, string eventId) {
      if (_IsInitialized == false) {
        // Runs first because every check below reads _Args, which this class reads but never
        // fills.
        base.Initialize(args, eventId);

        if (_TitleText != null && _Args.ContainsKey(TITLE_TEXT_KEY)) {
          _TitleText.text = Localization.Get(_Args[TITLE_TEXT_KEY]);
        }
        else {
          if (_TitleText != null) {
            _TitleText.gameObject.SetActive(false);
          }
        }

        if (_BodyText != null && _Args.ContainsKey(BODY_TEXT_KEY)) {
          _BodyText.text = Localization.Get(_Args[BODY_TEXT_KEY]);
        }
        else {
          if (_BodyText != null) {
            _BodyText.gameObject.SetActive(false);
          }
        }

        if (_LeftButtonText != null && _Args.ContainsKey(LEFT_BUTTON_TEXT_KEY)) {
          _LeftButtonText.text = Localization.Get(_Args[LEFT_BUTTON_TEXT_KEY]);
        }
        else {
          // With no label key the entire button is hidden, not just its text, so a subclass can
          // show it again later.
          _LeftButton.gameObject.SetActive(false);
        }

        if (_RightButtonText != null && _Args.ContainsKey(RIGHT_BUTTON_TEXT_KEY)) {
          _RightButtonText.text = Localization.Get(_Args[RIGHT_BUTTON_TEXT_KEY]);
        }
        else {
          _RightButton.gameObject.SetActive(false);
        }

        // Listeners are added even to hidden buttons, so a subclass that reactivates one gets
        // working clicks.
        _LeftButton.onClick.AddListener(OnLeftButtonClick);
        _RightButton.onClick.AddListener(OnRightButtonClick);

        _IsInitialized = true;
      } else {
        DAS.Warn("GenericUserFeedbackModal.Initialized", "GenericUserFeedbackModal has already been initialized.");
      }
    }

    /// <summary>
    /// Empty here, so the buttons do nothing unless a subclass overrides these handlers.
    /// </summary>
    protected virtual void OnLeftButtonClick() {
      // To be overridden
    }

    protected virtual void OnRightButtonClick() {
      // To be overridden
    }

  }
}
