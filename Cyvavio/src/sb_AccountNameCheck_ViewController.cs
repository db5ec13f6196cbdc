/*
 * Drives the driver-name step of account creation. Each edit is forced to uppercase, checked
 * locally for length, then sent to the account service for an availability check. Only a positive
 * reply for the matching name reveals the Continue button. Availability and suggestion replies
 * arrive through account service events, which are subscribed in WillTransitionIn and removed in
 * WillTransitionOut, and _LatestName links each reply to the name last sent. Picking one of the
 * four suggestion buttons fills the field and enables Continue directly. Continue saves the name
 * into the shared account creation data and then picks the next screen by age.
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Localization = Cyvavio.Core.Utilities.Localization;
using UnityEngine;
using UnityEngine.UI;
using UI = Cyvavio.UI;
using System;
using Cyvavio;
using Object = UnityEngine.Object;

public class sb_AccountNameCheck_ViewController : ViewController
{

  /// <summary>
  /// Holds the uppercase name most recently accepted from the field; availability replies for any
  /// other name are ignored.
  /// </summary>
  private string _LatestName = string.Empty;
  private static readonly Color COLOR_ERROR = new Color(
                                                0.0274509817f,
                                                0.0274509817f,
                                                0.08235294f);
  private static readonly Color COLOR_SUCCESS = new Color(
                                                  0.0274509817f,
                                                  0.44313726f,
                                                  0.08235294f);

  [SerializeField] public OverdriveInputField
  DriverNameInputField;

  [SerializeField] public Text
  StatusText;

  [SerializeField] public UI.OverdriveButton
  ContinueButton;

  [SerializeField] public GameObject
  NameSuggestionContainer;

  [SerializeField] public UI.OverdriveButton
  NameSuggestionButton1;

  [SerializeField] public UI.OverdriveButton
  NameSuggestionButton2;

  [SerializeField] public UI.OverdriveButton
  NameSuggestionButton3;

  [SerializeField] public UI.OverdriveButton
  NameSuggestionButton4;

  private void RegisterCallbacks()
  {
    ApplicationServices.AccountService.OnNameAvailabilitycallback += new Action<string, bool, bool>(
      HandleNameAvailabilityCallback);
    ApplicationServices.AccountService.OnNameSuggestionsCallback += HandleOnNameSuggestionsCallback;
  }

  private void UnregisterCallbacks()
  {
    ApplicationServices.AccountService.OnNameAvailabilitycallback -= new Action<string, bool, bool>(
      HandleNameAvailabilityCallback);
    ApplicationServices.AccountService.OnNameSuggestionsCallback -= HandleOnNameSuggestionsCallback;
  }

  protected override void WillTransitionIn()
  {
    NameSuggestionContainer.SetActive(false);
    ContinueButton.gameObject.SetActive(false);
    DriverNameInputField.onSubmit += (value) => OnInputFieldSubmit(value);
    DriverNameInputField.onValueChanged.AddListener((value) =>
                                                      OnDriverNameValueChanged(
                                                        value));
    NameSuggestionButton1.onClick.AddListener(() =>
                                                OnSuggestionButtonPressed(0));
    NameSuggestionButton2.onClick.AddListener(() =>
                                                OnSuggestionButtonPressed(1));
    NameSuggestionButton3.onClick.AddListener(() =>
                                                OnSuggestionButtonPressed(2));
    NameSuggestionButton4.onClick.AddListener(() =>
                                                OnSuggestionButtonPressed(3));
    ContinueButton.onClick.AddListener(OnContinueButtonPressed);

    var accountCreationData = ApplicationServices.AccountService.GetCurrentAccountCreationData();
    // A name already held in the shared account creation data is put back into the field and
    // remembered as the latest name, so coming back to this screen keeps the earlier entry.
    if (!string.IsNullOrEmpty(accountCreationData.DriverName)) {
      DriverNameInputField.text = accountCreationData.DriverName;
      _LatestName = DriverNameInputField.text;
    }
    RegisterCallbacks();
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
  }

  private void OnInputFieldSubmit(string name)
  {
    NameSuggestionContainer.gameObject.SetActive(false);
    // Accepts 3 to 12 characters that are not all whitespace: "AB" and the 13-character
    // "ABCDEFGHIJKLM" fail, "ABC" passes, and three spaces fail on the Trim check despite having a
    // valid length.
    if (name.Length < 3 || name.Length > 12 || string.IsNullOrEmpty(
          name) || string.IsNullOrEmpty(name.Trim())) {
      StatusText.text = Localization.Get(
        "account.nameCheckScreen.userNameHintText");
      StatusText.color = COLOR_ERROR;
      // Continue stays hidden whenever the local check fails.
      ContinueButton.gameObject.SetActive(false);
    } else {
      DAS.Info("AccountNameCheck::OnCheckNamePressed",
               "Checking name: " + name);
      StatusText.color = COLOR_SUCCESS;
      StatusText.text = Localization.Get(
        "account.nameCheckScreen.checkingAvailabilityText");
      // The answer comes back later through HandleNameAvailabilityCallback, and the status shows
      // the checking message until then.
      ApplicationServices.AccountService.CheckNameAvailability(name);
    }
  }

  private void OnDriverNameValueChanged(string name)
  {
    // Any edit hides Continue until a new positive availability reply arrives.
    ContinueButton.gameObject.SetActive(false);
    // Text that differs from its uppercase form is rewritten rather than checked, so only an
    // all-uppercase value reaches _LatestName and the availability check; for example "abc" is
    // replaced with "ABC" and nothing is sent for "abc".
    if (name != name.ToUpper()) {
      DriverNameInputField.text = name.ToUpper();
    } else {
      _LatestName = name.ToUpper();
      Refresh();
    }
  }

  private void HandleNameAvailabilityCallback(
    string name,
    bool available,
    bool success)
  {
    // Drops replies for any name other than the latest one, so an answer for "ABC" that arrives
    // after the user has typed "ABCD" cannot enable Continue.
    if (name != _LatestName) {
      return;
    }
    // A reply with success false is shown as a network problem whatever its available flag says;
    // only success and available together enable Continue.
    if (success != false && available != false) {
      StatusText.text = Localization.Get(
        "account.nameCheckScreen.nameAvailableText");
      StatusText.color = COLOR_SUCCESS;
      ContinueButton.gameObject.SetActive(true);
    } else if (success != false && available == false) {
      StatusText.text = Localization.Get(
        "account.nameCheckScreen.nameUnavailableText");
      StatusText.color = COLOR_ERROR;
      ContinueButton.gameObject.SetActive(false);
    } else {
      StatusText.text = Localization.Get(
        "general.networkUnavailable");
      StatusText.color = COLOR_ERROR;
      ContinueButton.gameObject.SetActive(false);
    }
  }

  private void HandleOnNameSuggestionsCallback(string[] suggestions)
  {
    // With fewer than four suggestions this only logs a warning and leaves the container hidden;
    // with more than four, only the first four are shown.
    if (suggestions.Length < 4) {
      DAS.Warn("HandleOnNameSuggestionsCallback",
               "We should be getting at least 4 suggestions, but we got" +
               suggestions.Length);
    } else {
      NameSuggestionContainer.gameObject.SetActive(true);
      NameSuggestionButton1.TextLabel = suggestions[0];
      NameSuggestionButton2.TextLabel = suggestions[1];
      NameSuggestionButton3.TextLabel = suggestions[2];
      NameSuggestionButton4.TextLabel = suggestions[3];
    }
  }

  private void OnSuggestionButtonPressed(int buttonNum)
  {
    // The button index picks which label is copied into the field; an index outside 0 to 3 copies
    // nothing but still runs the steps below.
    switch (buttonNum) {
      case 0:
        DriverNameInputField.text = NameSuggestionButton1.TextLabel;
        break;
      case 1:
        DriverNameInputField.text = NameSuggestionButton2.TextLabel;
        break;
      case 2:
        DriverNameInputField.text = NameSuggestionButton3.TextLabel;
        break;
      case 3:
        DriverNameInputField.text = NameSuggestionButton4.TextLabel;
        break;
    }
    // The chosen suggestion is shown as available and Continue is enabled without another
    // availability check here.
    StatusText.text = Localization.Get(
      "account.nameCheckScreen.nameAvailableText");
    StatusText.color = COLOR_SUCCESS;
    NameSuggestionContainer.gameObject.SetActive(false);
    ContinueButton.gameObject.SetActive(true);
  }

  private void OnContinueButtonPressed()
  {
    var accountCreationData = ApplicationServices.AccountService.GetCurrentAccountCreationData();
    // The name is written into the shared creation data before the segue so that later screens can
    // read it.
    accountCreationData.DriverName = DriverNameInputField.text;
    // Players under 13 go to "account_email" and everyone else goes to "account_dob".
    if (accountCreationData.IsUnder13()) {
      NavigationController.Segue("account_email");
    } else {
      NavigationController.Segue("account_dob");
    }
  }

  private void Refresh()
  {
    // Re-runs the submit path on the latest uppercase name, so every accepted edit of valid length
    // starts an availability check.
    OnInputFieldSubmit(_LatestName);
  }
}
