/*
 * Runs the new-driver screen, where the player enters a name and picks a birthday before leaving
 * onboarding. The Done button and the field's submit event both validate the name and then call
 * TryToTransition. TryToTransition also requires the date picker to have changed since the screen
 * last came in; otherwise it shows an alert asking for a birthday. On success it logs the age and
 * stores the name in both the local profile and the profile service. It also stores the birth date
 * in the account service, marks the first-time flow as passed, and picks the next segue from an
 * experiment variant.
 */
using System;
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class OnboardingProfileCreationNewDriver_ViewController : ViewController {
  public OverdriveInputField DriverNameInputField;
  public WheelDatePicker DatePickerField;

  [SerializeField]
  private Text _NameLabel;

  [SerializeField]
  private Text _WarningLabel;

  [SerializeField]
  private Text _BirthdayLabel;

  [SerializeField]
  private OverdriveButton _DoneButton;

  /// <summary>
  /// Set by the picker's change event and cleared on each DidTransitionIn. Each visit therefore
  /// needs a fresh pick, even if the picker still shows an earlier date.
  /// </summary>
  private bool _DatePickerDidChange;

  protected override void ViewDidLoad() {
    base.ViewDidLoad();
    Cyvavio.ApplicationServices.EmotionService.PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingInfo);
    _DoneButton.onClick.AddListener(() => {
      if (ValidateName()) {
        TryToTransition();
      }
    });
    DriverNameInputField.onSubmit += (value) => {
      DAS.Event("onboarding.name_entry_complete", string.Empty);
      if (ValidateName()) {
        TryToTransition();
      }
    };
    DriverNameInputField.onValueChanged.AddListener((value) => OnDriverNameValueChanged(value));

    DatePickerField.ValueChange += DatePickerField_ValueChange;
  }

  private void OnDriverNameValueChanged(string name) {
    // Writes the upper-cased text back into the field as the player types, so "ace" becomes "ACE"
    // before it is validated or stored.
    DriverNameInputField.text = name.ToUpper();
  }

  private void DatePickerField_ValueChange() {
    _DatePickerDidChange = true;
  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    DriverNameInputField.ActivateInputField();
    _DatePickerDidChange = false;
  }

  private void TryToTransition() {
    if (IsValidDriverName(DriverNameInputField.text)) {
      if (_DatePickerDidChange) {
        TranstionToNext();
      } else {
        ShowBirthdaySelectAlert();
      }
    }
  }

  private void TranstionToNext() {
    // Formats the date with the invariant culture as a four-digit year, two-digit month and
    // two-digit day. The stored string and the parse in AgeInYears then agree whatever the device
    // locale.
    string dob = DatePickerField.date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
    DAS.Event("app.age_gate.age", string.Format("{0}", AgeInYears(dob)));
    Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().SetName(DriverNameInputField.text);
    Cyvavio.ApplicationServices.ProfileService.SetName(DriverNameInputField.text);
    Cyvavio.ApplicationServices.AccountService.SetDateOfBirth(dob);
    SceneDirector.Instance.HasPassedFTUE = true;
    // The skip-training-funnel experiment decides the exit. The treatment variant goes straight
    // home through Exit_Home_Pop; any other value keeps the Welcome_Push route.
    string activeVariant = Cyvavio.ApplicationServices.CyvavioLabActivateExperiment("skip-training-funnel");
    string nextSegue = "Welcome_Push";
    if (activeVariant == "treatment") {
      nextSegue = "Exit_Home_Pop";
      DAS.Event("onboarding.skip_training", string.Empty);
    }
    else {
      DAS.Event("onboarding.to_tournament", string.Empty);
    }
    PerformSegueWithIdentifier(nextSegue);
  }

  /// <summary>
  /// Adds the time elapsed since birth to the first day of year 1 and reads the resulting year. A
  /// span just short of 14 years lands in year 14, which gives 13, an approximate count of full
  /// years. A string that fails to parse yields 0.
  /// </summary>
  private int AgeInYears(string dateOfBirth) {

    DateTime birthday;
    if (!DateTime.TryParse(dateOfBirth, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out birthday)) {
      return 0;
    }
    DateTime zeroTime = new DateTime(1, 1, 1);
    TimeSpan span = DateTime.Now - birthday;
    // Because we start at year 1 for the Gregorian
    // calendar, we must subtract a year here.
    int years = (zeroTime + span).Year - 1;

    return years;
  }

  /// <summary>
  /// Accepts 3 to 12 characters that are not all whitespace. For example, "AB" and three spaces
  /// fail, and "ACE" passes.
  /// </summary>
  private bool IsValidDriverName(string s) {
    if (s.Length < 3 || s.Length > 12 || string.IsNullOrEmpty(s) || s.Trim().Length == 0) {
      return false;
    }
    return true;
  }

  private void ShowBirthdaySelectAlert() {
    string title = "ftue.newDriverNameDob.selectBirthday";
    string desc = "ftue.newDriverNameDob.selectBirthdayDetail";
    AlertView alert = AlertView.CreateInstance(title, desc);
    alert.SetButtonOne("cyvavioButton.ok", () => {
      alert.DismissAlertView();
    });
    alert.ShowAlertView(gameObject);
  }

  /// <summary>
  /// Besides returning the result, logs a success or fail event and colors the field white or red.
  /// On success it shows the no-real-name reminder; on failure it shows the username hint and
  /// focuses the field again.
  /// </summary>
  private bool ValidateName() {
    if (IsValidDriverName(DriverNameInputField.text)) {
      DAS.Event("onboarding.validate_name.success", string.Empty);
      DriverNameInputField.image.color = Color.white;
      _WarningLabel.text = Localization.Get("ftue.newDriverNameDob.noRealName");
      return true;
    }
    else {
      DAS.Event("onboarding.validate_name.fail", string.Empty);
      DriverNameInputField.image.color = Color.red;
      _WarningLabel.text = Localization.Get("account.nameCheckScreen.userNameHintText");
      DriverNameInputField.ActivateInputField();
      return false;
    }
  }

}
