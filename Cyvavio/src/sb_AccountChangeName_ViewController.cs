/*
 * Lets the local player edit their driver name. Entering the view fills the field with the current
 * profile name, saves a copy of the status text and its color, and subscribes to submit,
 * value-change and OK events; leaving the view removes those same three handlers. Every keystroke
 * re-checks the name and either shows a red hint and disables OK, or restores the saved status.
 * Submit and OK both go through one path, which saves the name and leaves the view only when the
 * name is valid.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using UnityEngine.Events;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio;
using Cyvavio.Core.Utilities;

public class sb_AccountChangeName_ViewController : ViewController {

  [SerializeField] OverdriveInputField _DriverNameInputField = null;
  [SerializeField] Text _StatusText = null;
  [SerializeField] OverdriveButton _OkButton = null;
  Color _CachedStatusTextColor = Color.clear;
  string _CachedStatusText = string.Empty;

  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    // Since we got past the PIN, we know that this driver name is unique
    _DriverNameInputField.text = ApplicationServices.ProfileService.GetLocalProfile().GetName();

    // The copy is taken before any edit, so the valid branch of OnDriverNameValueChanged can put
    // back the screen's original message and color.
    _CachedStatusTextColor = _StatusText.color;
    _CachedStatusText = _StatusText.text;

    _DriverNameInputField.onSubmit += OnInputFieldSubmit;
    _DriverNameInputField.onValueChanged.AddListener(OnDriverNameValueChanged);

    _OkButton.onClick.AddListener(OnOkButtonPressed);
  }

  protected override void WillTransitionOut() {
    base.WillTransitionOut();

    _DriverNameInputField.onSubmit -= OnInputFieldSubmit;
    _DriverNameInputField.onValueChanged.RemoveListener(OnDriverNameValueChanged);

    _OkButton.onClick.RemoveListener(OnOkButtonPressed);
  }

  private void AttemptToSetDriverNameAndProgress() {
    if (IsValidDriverName(_DriverNameInputField.text)) {
      ApplicationServices.ProfileService.SetName(_DriverNameInputField.text);

      // The view is popped only after the name is saved; an invalid name leaves the view open with
      // no further message.
      NavigationController.Pop();
    }
  }

  private bool IsValidDriverName(string s) {
    // A valid name has 3 to 12 characters inclusive and is not all whitespace. For example, "ab"
    // fails on length, and three spaces pass the length test but fail the trim test.
    if (s.Length < 3 || s.Length > 12 || string.IsNullOrEmpty(s) || s.Trim().Length == 0) {
      return false;
    }
    return true;
  }

  void OnInputFieldSubmit(string s) {
    AttemptToSetDriverNameAndProgress();
  }

  void OnDriverNameValueChanged(string s) {
    if (!IsValidDriverName(s)) {
      _StatusText.color = Color.red;
      _StatusText.text = Localization.Get("account.nameCheckScreen.userNameHintText");
      _OkButton.interactable = false;
    }
    else {
      _StatusText.color = _CachedStatusTextColor;
      _StatusText.text = _CachedStatusText;
      _OkButton.interactable = true;
    }


  }

  void OnOkButtonPressed() {
    AttemptToSetDriverNameAndProgress();
  }
  
}
