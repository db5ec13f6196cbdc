/*
 * Lets the player choose a driver name and checks it with the account service before Continue is
 * offered. Each edit is forced to upper case, stored in _LatestName and handed to the base class
 * with a refresh delay of 0.5. Refresh then resubmits that name for length checks and an
 * availability request. Availability replies are compared with _LatestName so only the newest name
 * updates the status. Suggestion replies fill four buttons that can be picked directly. Continue
 * writes the name into the shared account creation data and branches on the player's age.
 */
using Cyvavio;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class AccountNameCheck : ViewController
{
  [SerializeField]
  public OverdriveInputField DriverNameInputField;
  [SerializeField]
  public Text StatusText;
  [SerializeField]
  public OverdriveButton ContinueButton;
  [SerializeField]
  public GameObject NameSuggestionContainer;
  [SerializeField]
  public OverdriveButton NameSuggestionButton1;
  [SerializeField]
  public OverdriveButton NameSuggestionButton2;
  [SerializeField]
  public OverdriveButton NameSuggestionButton3;
  [SerializeField]
  public OverdriveButton NameSuggestionButton4;
  private static readonly Color COLOR_ERROR = new Color(0.02745098f, 0.02745098f, 0.08235294f);
  private static readonly Color COLOR_SUCCESS = new Color(0.02745098f, 0.44313726f, 0.08235294f);
  /// <summary>
  /// Holds the upper-cased name last typed or prefilled. It filters availability replies and is the
  /// input that Refresh resubmits.
  /// </summary>
  private string _LatestName = string.Empty;

  protected override void RegisterCallbacks()
  {
    ApplicationServices.AccountService.OnNameAvailabilitycallback += new System.Action<string, bool, bool>(this.HandleNameAvailabilityCallback);
    ApplicationServices.AccountService.OnNameSuggestionsCallback += new System.Action<string[]>(this.HandleOnNameSuggestionsCallback);
  }

  protected override void UnregisterCallbacks()
  {
    ApplicationServices.AccountService.OnNameAvailabilitycallback -= new System.Action<string, bool, bool>(this.HandleNameAvailabilityCallback);
    ApplicationServices.AccountService.OnNameSuggestionsCallback -= new System.Action<string[]>(this.HandleOnNameSuggestionsCallback);
  }

  protected override void ViewDidLoad()
  {
    base.ViewDidLoad();
    this.NameSuggestionContainer.SetActive(false);
    this.ContinueButton.gameObject.SetActive(false);
    // Submitting the field checks the name at once, while typing goes through
    // OnDriverNameValueChanged and the delayed refresh.
    this.DriverNameInputField.onSubmit += value => this.OnInputFieldSubmit(value);
    this.DriverNameInputField.onValueChanged.AddListener(value => this.OnDriverNameValueChanged(value));
    // Each suggestion button passes its own index, 0 to 3, in the same order that
    // HandleOnNameSuggestionsCallback fills the labels.
    this.NameSuggestionButton1.onClick.AddListener(() => this.OnSuggestionButtonPressed(0));
    this.NameSuggestionButton2.onClick.AddListener(() => this.OnSuggestionButtonPressed(1));
    this.NameSuggestionButton3.onClick.AddListener(() => this.OnSuggestionButtonPressed(2));
    this.NameSuggestionButton4.onClick.AddListener(() => this.OnSuggestionButtonPressed(3));
    this.ContinueButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnContinueButtonPressed));
    // A name already in the creation data, such as one kept from an earlier visit, is put back
    // into the field and into _LatestName; with none, the field stays as loaded.
    if (string.IsNullOrEmpty(ApplicationServices.AccountService.GetCurrentAccountCreationData().DriverName))
      return;
    this.DriverNameInputField.text = ApplicationServices.AccountService.GetCurrentAccountCreationData().DriverName;
    this._LatestName = this.DriverNameInputField.text;
  }

  protected override void OnEnable()
  {
    base.OnEnable();
  }

  private void OnInputFieldSubmit(string name)
  {
    // Suggestions are hidden on every submit and come back only when a new suggestions reply
    // arrives.
    this.NameSuggestionContainer.gameObject.SetActive(false);
    // The name must be 3 to 12 characters and not blank. "AB" fails on length, "   " passes the
    // length test but fails the Trim test, and "ACE" goes on to the availability request.
    if (name.Length < 3 || name.Length > 12 || (string.IsNullOrEmpty(name) || name.Trim().Length == 0))
    {
      this.StatusText.text = Localization.Get("account.nameCheckScreen.userNameHintText");
      this.StatusText.color = AccountNameCheck.COLOR_ERROR;
      this.ContinueButton.gameObject.SetActive(false);
    }
    else
    {
      DAS.Info("AccountNameCheck::OnCheckNamePressed", "Checking name: " + name);
      this.StatusText.color = AccountNameCheck.COLOR_SUCCESS;
      this.StatusText.text = Localization.Get("account.nameCheckScreen.checkingAvailabilityText");
      // The reply arrives in HandleNameAvailabilityCallback, which ignores it if the name has
      // changed since.
      ApplicationServices.AccountService.CheckNameAvailability(name);
    }
  }

  private void OnDriverNameValueChanged(string name)
  {
    // Any edit hides Continue, so a changed name cannot go forward until a check for it succeeds.
    this.ContinueButton.gameObject.SetActive(false);
    // Lower-case input is only rewritten here. _LatestName and the refresh are set only when the
    // reported value is already upper case, so they depend on the field reporting the rewritten
    // text as a further change.
    if (name != name.ToUpper())
    {
      this.DriverNameInputField.text = name.ToUpper();
    }
    else
    {
      this._LatestName = name.ToUpper();
      this.TriggerRefresh(0.5f);
    }
  }

  private void HandleNameAvailabilityCallback(string name, bool available, bool success)
  {
    // Stale replies are dropped: if the player typed "ACE" and then "ACES", the reply for "ACE" no
    // longer matches _LatestName and changes nothing.
    if (name != this._LatestName)
      return;
    // When success is false the check itself failed, so the network message is shown whatever
    // available says.
    if (success && available)
    {
      this.StatusText.text = Localization.Get("account.nameCheckScreen.nameAvailableText");
      this.StatusText.color = AccountNameCheck.COLOR_SUCCESS;
      this.ContinueButton.gameObject.SetActive(true);
    }
    else if (success)
    {
      this.StatusText.text = Localization.Get("account.nameCheckScreen.nameUnavailableText");
      this.StatusText.color = AccountNameCheck.COLOR_ERROR;
      this.ContinueButton.gameObject.SetActive(false);
    }
    else
    {
      this.StatusText.text = Localization.Get("general.networkUnavailable");
      this.StatusText.color = AccountNameCheck.COLOR_ERROR;
      this.ContinueButton.gameObject.SetActive(false);
    }
  }

  private void HandleOnNameSuggestionsCallback(string[] suggestions)
  {
    // Fewer than four suggestions only logs a warning and leaves the container hidden. With more
    // than four, only the first four are shown.
    if (suggestions.Length < 4)
    {
      DAS.Warn("HandleOnNameSuggestionsCallback", "We should be getting at least 4 suggestions, but we got" + suggestions.Length);
    }
    else
    {
      this.NameSuggestionContainer.gameObject.SetActive(true);
      this.NameSuggestionButton1.TextLabel = suggestions[0];
      this.NameSuggestionButton2.TextLabel = suggestions[1];
      this.NameSuggestionButton3.TextLabel = suggestions[2];
      this.NameSuggestionButton4.TextLabel = suggestions[3];
    }
  }

  private void OnSuggestionButtonPressed(int buttonNum)
  {
    switch (buttonNum)
    {
      case 0:
        this.DriverNameInputField.text = this.NameSuggestionButton1.TextLabel;
        break;
      case 1:
        this.DriverNameInputField.text = this.NameSuggestionButton2.TextLabel;
        break;
      case 2:
        this.DriverNameInputField.text = this.NameSuggestionButton3.TextLabel;
        break;
      case 3:
        this.DriverNameInputField.text = this.NameSuggestionButton4.TextLabel;
        break;
    }
    // A picked suggestion is marked available and enables Continue without a new availability
    // check.
    this.StatusText.text = Localization.Get("account.nameCheckScreen.nameAvailableText");
    this.StatusText.color = AccountNameCheck.COLOR_SUCCESS;
    this.NameSuggestionContainer.gameObject.SetActive(false);
    this.ContinueButton.gameObject.SetActive(true);
  }

  private void OnContinueButtonPressed()
  {
    AccountCreationData currentAccountCreationData = ApplicationServices.AccountService.GetCurrentAccountCreationData();
    // The chosen name is written into the shared creation data that later screens read. IsUnder13
    // then picks the Under13_Push or Push segue.
    currentAccountCreationData.DriverName = this.DriverNameInputField.text;
    if (currentAccountCreationData.IsUnder13())
      this.PerformSegueWithIdentifier("Under13_Push");
    else
      this.PerformSegueWithIdentifier("Push");
  }

  protected override void Refresh()
  {
    // Refresh reruns the submit checks on _LatestName, so the delayed refresh from typing ends in
    // the same validation and availability request.
    this.OnInputFieldSubmit(this._LatestName);
  }
}
