/*
 * Collects the password during account sign-up. On submission, InputValidator checks the password
 * against the driver name already held in the shared account creation data. A valid password is
 * stored there and the flow moves to the confirmation screen, while an invalid one recolours the
 * hint. Any edit restores the hint's base colour.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization = Cyvavio.Core.Utilities.Localization;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UI = Cyvavio.UI;
using Cyvavio;

public class sb_AccountPassword_ViewController : ViewController
{
  [SerializeField] public OverdriveInputField
  PasswordInputField;

  [SerializeField] public Text
  StatusText;

  protected override void WillTransitionIn()
  {
    // Both handlers are detached in UnregisterCallbacks when the screen transitions out.
    PasswordInputField.onSubmit += OnPasswordSubmit;
    PasswordInputField.onValueChanged.AddListener(OnPasswordValueChanged);
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
  }

  private void UnregisterCallbacks()
  {
    PasswordInputField.onSubmit -= OnPasswordSubmit;
    PasswordInputField.onValueChanged.RemoveAllListeners();
  }

  private void OnPasswordSubmit(string password)
  {
    DAS.Debug("AccountSignupPassword_ViewController::OnPasswordSubmit",
              "password submitted");
    // The driver name is passed along with the password, so the name step must have filled it in
    // first.
    if (!InputValidator.IsValidPassword(
          password,
          ApplicationServices.AccountService.GetCurrentAccountCreationData().DriverName)) {
      StatusText.text = Localization.Get(
        "account.signupPasswordScreen.statusText");
      StatusText.color = InputValidator.GetInvalidColor();
    } else {
      ApplicationServices.AccountService.GetCurrentAccountCreationData().Password = password;
      NavigationController.Segue("account_confirmation");
    }
  }

  private void OnPasswordValueChanged(string password)
  {
    StatusText.text = Localization.Get(
      "account.signupPasswordScreen.statusText");
    StatusText.color = InputValidator.GetBaseColor();
  }
}
