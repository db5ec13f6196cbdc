/*
 * Handles the sign-up password step. A submitted password is checked together with the driver name
 * held in the shared account-creation data. On success it is saved there and "Push" carries the
 * flow to the confirmation node, and any edit restores the status text and base color.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class AccountSignupPassword_ViewController : ViewController {

  [SerializeField]
  public OverdriveInputField PasswordInputField;

  [SerializeField]
  public Text StatusText;

  // Lifecycle

  protected override void ViewDidLoad() {
    base.ViewDidLoad();
    PasswordInputField.onSubmit += OnPasswordSubmit;
    PasswordInputField.onValueChanged.AddListener(OnPasswordValueChanged);
  }

  protected override void UnregisterCallbacks() {
    PasswordInputField.onSubmit -= OnPasswordSubmit;
    PasswordInputField.onValueChanged.RemoveAllListeners();
  }

  private void OnPasswordSubmit(string password) {
    DAS.Debug("AccountSignupPassword_ViewController::OnPasswordSubmit", string.Empty);
    // On failure the status is reset to its usual key and drawn in the invalid color; nothing is
    // stored and no segue runs.
    if (InputValidator.IsValidPassword(password, Cyvavio.ApplicationServices.AccountService.GetCurrentAccountCreationData().DriverName) == false) {
      StatusText.text = Localization.Get ("account.signupPasswordScreen.statusText");
      StatusText.color = InputValidator.GetInvalidColor();
      return;
    }
    Cyvavio.ApplicationServices.AccountService.GetCurrentAccountCreationData().Password = password;
    PerformSegueWithIdentifier("Push");
  }

  private void OnPasswordValueChanged(string password) {
    StatusText.text = Localization.Get ("account.signupPasswordScreen.statusText");
    StatusText.color = InputValidator.GetBaseColor ();
  }
}
