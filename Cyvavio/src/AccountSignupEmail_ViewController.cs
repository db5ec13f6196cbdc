/*
 * Runs the sign-up screen where the player enters an email address, reading and writing the shared
 * account-creation data held by the account service. ViewDidLoad picks under-13 or standard
 * wording, prefills any email stored earlier, then hooks up the field and the button, and
 * UnregisterCallbacks detaches those hooks. A valid submit stores the email and pushes on. An
 * invalid one only recolors the status text, and the next non-empty edit restores that color.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class AccountSignupEmail_ViewController : ViewController {

  [SerializeField]
  public OverdriveInputField EmailAddressInputField;

  [SerializeField]
  public Text EmailAddressInputFieldPlaceHolderText;

  [SerializeField]
  public Button PrivacyPolicyButton;

  [SerializeField]
  public Text StatusText;

  [SerializeField]
  public Text InstructionText;

  // Lifecycle

  protected override void ViewDidLoad() {
    base.ViewDidLoad();
    // Under-13 accounts see the parent-email wording; the same flag also decides the back route in
    // NavigationControllerBackPressed.
    if (Cyvavio.ApplicationServices.AccountService.GetCurrentAccountCreationData().IsUnder13()) {
      EmailAddressInputFieldPlaceHolderText.text = Localization.Get ("account.signupEmailScreen.parentsEmailPlaceholderText");
      StatusText.text = Localization.Get ("account.signupEmailScreen.parentsStatusText");
      InstructionText.text = Localization.Get ("account.signupEmailScreen.parentsInstructionText");
    } else {
      EmailAddressInputFieldPlaceHolderText.text = Localization.Get ("account.signupEmailScreen.emailPlaceholderText");
      StatusText.text = Localization.Get ("account.signupEmailScreen.statusText");
      InstructionText.text = Localization.Get ("account.signupEmailScreen.instructionText");
    }
    // Prefilling keeps an email entered on an earlier visit; a null email leaves the field as the
    // scene set it.
    if (Cyvavio.ApplicationServices.AccountService.GetCurrentAccountCreationData().Email != null) {
      EmailAddressInputField.text = Cyvavio.ApplicationServices.AccountService.GetCurrentAccountCreationData().Email;
    }
    EmailAddressInputField.onSubmit += OnEmailSubmit;
    EmailAddressInputField.onValueChanged.AddListener(OnEmailAddressValueChanged);
    PrivacyPolicyButton.onClick.AddListener(OnPrivacyPolicyButtonPressed);
  }

  /// <summary>
  /// The storyboard gives this screen two back routes: Under13_Pop returns to the name check, which
  /// pushed straight here, and Over13_Pop returns to the date-of-birth screen.
  /// </summary>
  public override void NavigationControllerBackPressed(NavigationController navigationController) {
    if (Cyvavio.ApplicationServices.AccountService.GetCurrentAccountCreationData().IsUnder13()) {
      PerformSegueWithIdentifier ("Under13_Pop");
    } else {
      PerformSegueWithIdentifier ("Over13_Pop");
    }
  }

  protected override void UnregisterCallbacks() {
    EmailAddressInputField.onSubmit -= OnEmailSubmit;
    // RemoveAllListeners clears every listener on these events, not only the ones added in
    // ViewDidLoad.
    EmailAddressInputField.onValueChanged.RemoveAllListeners();
    PrivacyPolicyButton.onClick.RemoveAllListeners();
  }

  // Handlers for OnCallbacks

  private void OnEmailSubmit(string email) {
    DAS.Info("AccountSignupEmail_ViewController::OnEmailSubmit", "Email: " + email);
    // Rejected input keeps the status wording, changes only its color and stores nothing, so the
    // player stays here.
    if (InputValidator.IsValidEmail(email) == false) {
      StatusText.color = InputValidator.GetInvalidColor();
      return;
    }
    Cyvavio.ApplicationServices.AccountService.GetCurrentAccountCreationData().Email = email;
    PerformSegueWithIdentifier("Push");
  }

  private void OnEmailAddressValueChanged(string value) {
    // Emptying the field leaves the invalid color in place; only a value of at least one character
    // resets it.
    if (value.Length > 0) {
      StatusText.color = InputValidator.GetBaseColor();
    }
  }

  // Handlers for button events

  private void OnPrivacyPolicyButtonPressed() {
    DAS.Info("AccountSignupEmail_ViewController::OnPrivacyPolicyButtonPress", string.Empty);
    GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Selectsmall);
    Application.OpenURL (Cyvavio.CyvavioUrlHelper.GetPrivacyPolicyUrl());
  }

}
