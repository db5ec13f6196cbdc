using System;
using System.Globalization;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class sb_FTUE_CreateViewController : ViewController {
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

  bool _DatePickerDidChange;

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();
    Cyvavio.ApplicationServices.EmotionService.PostCasterEmotionEvent(Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingInfo);

    _DoneButton.onClick.AddListener(()=>{
      if(ValidateName())
      {
        TryToTransition();
      }      
    });
    DriverNameInputField.onSubmit += (string value) => { DAS.Event ("onboarding.name_entry_complete", string.Empty); if(ValidateName()) { TryToTransition(); } };  
    DriverNameInputField.onValueChanged.AddListener((string value) => { OnDriverNameValueChanged(value); }); 
    DatePickerField.ValueChange += DatePickerField_ValueChange;
  }

  void OnDriverNameValueChanged(string name)
  {
    DriverNameInputField.text = name.ToUpper ();
  }
    
  void DatePickerField_ValueChange()
  {
    _DatePickerDidChange = true;
  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    DriverNameInputField.ActivateInputField();
    _DatePickerDidChange = false;
  }

  // if valid, show DOB if necessary
  void TryToTransition()
  {
    if (IsValidDriverName(DriverNameInputField.text))
    {
      if (_DatePickerDidChange)
      {
        TranstionToNext();
      }
      else
      {
        ShowBirthdaySelectAlert();
      } 
    }
  }

  // is valid, transition past FTUE
  void TranstionToNext()
  {
    string birthday = DatePickerField.date.ToString ("yyyy-MM-dd", CultureInfo.InvariantCulture);
    DAS.Event ("app.age_gate.age", string.Format ("{0}", AgeInYears (birthday)));
    Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().SetName(DriverNameInputField.text);
    Cyvavio.ApplicationServices.ProfileService.SetName(DriverNameInputField.text);
    Cyvavio.ApplicationServices.AccountService.SetDateOfBirth(birthday);

    SceneDirector.Instance.HasPassedFTUE = true;
    #if USE_AKG
    string abGroup = Cyvavio.ApplicationServices.CyvavioLabActivateExperiment("skip-training-funnel");
    if (abGroup == "treatment") {
      DAS.Event ("onboarding.skip_training", string.Empty);
      NavigationController.Goto("[root]:home");
    } else {
      DAS.Event ("onboarding.to_tournament", string.Empty);
      NavigationController.Segue("ftue_welcomecommander");
    }
    #else
      NavigationController.Segue("ftue_welcomecommander");
    #endif
  }
    
  int AgeInYears(string dateOfBirth)
  {
    DateTime birthDate;
    if (!DateTime.TryParse (dateOfBirth, CultureInfo.InvariantCulture, DateTimeStyles.None, out birthDate))
    {
      return 0;
    }
    // Save today's date.
    var today = DateTime.Now;
    var curYearStart = new DateTime (1, 1, 1);

    // Calculate the age.
    var age = (curYearStart + (today - birthDate)).Year - 1;

    return age;
  }

  bool IsValidDriverName(string s)
  {
    if (s.Length < 3 || s.Length > 12 || string.IsNullOrEmpty(s) || s.Trim().Length == 0)
    {
      return false;
    }
    else
    {
      return true;
    }
  }

  void ShowBirthdaySelectAlert()
  {
    string title = Localization.Get("ftue.newDriverNameDob.selectBirthday");
    string message = Localization.Get("ftue.newDriverNameDob.selectBirthdayDetail");

    AlertDescription alertDesc = new AlertDescription();
    alertDesc.ButtonFlags = AlertButtonFlag.OK;
    alertDesc.Title = title;
    alertDesc.Message = message;

    NavigationController.ShowAlert(alertDesc, null);
  }

  bool ValidateName() {
    if(IsValidDriverName(DriverNameInputField.text)) {
      DAS.Event ("onboarding.validate_name.success", string.Empty);
      DriverNameInputField.image.color = Color.white;
      _WarningLabel.text = Localization.Get("ftue.newDriverNameDob.noRealName");
      return true;
    }
    else {
      DAS.Event ("onboarding.validate_name.fail", string.Empty);
      DriverNameInputField.image.color = Color.red;
      _WarningLabel.text = Localization.Get("account.nameCheckScreen.userNameHintText");
      DriverNameInputField.ActivateInputField ();
      return false;
    }
  }
}
