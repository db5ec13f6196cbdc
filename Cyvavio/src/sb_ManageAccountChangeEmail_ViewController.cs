/*
 * Changes the email address of the signed-in account. If the current account is under 13, the
 * placeholder and status wording ask for a parent's email instead. A valid address is sent through
 * UpdateAccountData, and the screen waits for the account service's patched event, which either
 * pops back or shows a network error. An invalid address only turns the status text red. All
 * field, button and service handlers are attached in WillTransitionIn and removed in
 * WillTransitionOut.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization = Cyvavio.Core.Utilities.Localization;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UI = Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using AudioE = Cyvavio.Audio;
using Cyvavio;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class sb_ManageAccountChangeEmail_ViewController : ViewController
{
  [SerializeField] public OverdriveInputField
  EmailAddressInputField;

  [SerializeField] public Text
  EmailAddressInputFieldPlaceHolderText;

  [SerializeField] public Button
  PrivacyPolicyButton;

  [SerializeField] public Text
  StatusText;

  protected override void WillTransitionIn()
  {
    if (ApplicationServices.AccountService.GetCurrentAccount().IsUnder13()) {
      EmailAddressInputFieldPlaceHolderText.text = Localization.Get(
        "account.signupEmailScreen.parentsEmailPlaceholderText");
      StatusText.text = Localization.Get(
        "account.signupEmailScreen.parentsStatusText");
    } else {
      EmailAddressInputFieldPlaceHolderText.text = Localization.Get(
        "account.signupEmailScreen.emailPlaceholderText");
      StatusText.text = Localization.Get(
        "account.signupEmailScreen.statusText");
    }
    EmailAddressInputField.onSubmit += OnEmailSubmit;
    EmailAddressInputField.onValueChanged.AddListener(
      OnEmailAddressValueChanged);
    PrivacyPolicyButton.onClick.AddListener(OnPrivacyPolicyButtonPressed);
    RegisterCallbacks();
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
  }

  private void RegisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountPatchedCallback +=
      HandleAccountPatchedCallback;
  }

  private void UnregisterCallbacks()
  {
    ApplicationServices.AccountService.OnAccountPatchedCallback -=
      HandleAccountPatchedCallback;
    EmailAddressInputField.onSubmit -= OnEmailSubmit;
    EmailAddressInputField.onValueChanged.RemoveAllListeners();
    PrivacyPolicyButton.onClick.RemoveAllListeners();
  }

  private void OnEmailSubmit(string email)
  {
    DAS.Info("AccountSignupEmail_ViewController::OnEmailSubmit",
             "Email: " + email);
    // Invalid input recolours the existing status text and sends nothing.
    if (!InputValidator.IsValidEmail(email)) {
      StatusText.color = Color.red;
      return;
    }
    // Only the middle argument carries a value here; the password screen uses the same call with
    // the password in the last argument.
    ApplicationServices.AccountService.UpdateAccountData(string.Empty, email, string.Empty);
  }

  private void OnEmailAddressValueChanged(string value)
  {
    // Typing restores the white colour after an error; clearing the field leaves the colour as it
    // was.
    if (value.Length > 0) {
      StatusText.color = Color.white;
    }
  }

  private void OnPrivacyPolicyButtonPressed()
  {
    DAS.Info("AccountSignupEmail_ViewController::OnPrivacyPolicyButtonPress",
             string.Empty);
    AudioE.GameAudioClient.PostUIEvent(
      GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
    // Opens the privacy policy address from CyvavioUrlHelper through Unity's Application.OpenURL.
    Application.OpenURL(
      CyvavioUrlHelper.GetPrivacyPolicyUrl());
  }

  private void HandleAccountPatchedCallback(AccountPatchedCallback callback)
  {
    // Success pops this screen; failure keeps it open with the network message so the user can
    // submit again.
    if (callback.success) {
      NavigationController.Pop();
    } else {
      StatusText.color = Color.red;
      StatusText.text = Localization.Get("general.networkUnavailable");
    }
  }
}
