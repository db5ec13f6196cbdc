/*
 * Runs a multi-screen account flow inside one view controller: sign-in, password recovery, offline
 * or online sign-up with a birth date, the credential and consent screens, and account management
 * (change name, email or password, log out). Initialize sets _State, and ConfigureContent swaps
 * the content subview for the one mapped to that state, wires that view's buttons and field events
 * to handlers here, and records _BackState for the back button. Handlers validate input as the
 * user types and send requests through ApplicationServices.AccountService; the service callbacks
 * then move the flow to the next state or show an error. Sign-up data builds up across screens in
 * the service's current AccountCreationData, while _DriverName carries the chosen name between
 * screens and into password checks. Each button listener and service callback added in
 * WillTransitionIn is removed in WillTransitionOut, so the two must stay paired.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Core.Utilities;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public partial class sb_AccountFlow_ViewController : ViewController {
  /// <summary>
  /// Parent of the state-specific subview; ConfigureContent removes the old child and adds a new
  /// one here on every state change.
  /// </summary>
  [SerializeField] private View _ContentRootView = null;
  /// <summary>
  /// Shared back button that sits outside the swapped subviews. OnBackButton decides where it
  /// leads, and ConfigureContent resets its visibility for every state.
  /// </summary>
  [SerializeField] private Button _BackButton = null;
  /// <summary>
  /// Listener added in WillTransitionIn; a press plays a small UI sound and opens the privacy
  /// policy URL from CyvavioUrlHelper.
  /// </summary>
  [SerializeField] private Button _PrivacyPolicyButton = null;
  [SerializeField] private Button _TermsOfServiceButton = null;
  /// <summary>
  /// Container that SlideUp raises and SlideDown returns to y = 0 when an input field is selected
  /// or deselected.
  /// </summary>
  [SerializeField] private GameObject _SlideContainerRootGameObj = null;
  /// <summary>
  /// Fraction of the scaled screen height that SlideUp raises the container by. With a 1080
  /// reference width on a 1080x1920 screen, 1920 × 0.45 gives 864 units.
  /// </summary>
  [SerializeField] private float _SlideHeightPercentage = 0.45f;
  /// <summary>
  /// Kept active from the start of ConfigureContent until the fade-in of the new subview completes,
  /// so taps cannot reach a half-built screen.
  /// </summary>
  [SerializeField] private GameObject _InputBlocker = null;

  /// <summary>
  /// Each value is one screen of the flow and must have an entry in _StateToViewIdDictionary.
  /// Several values share a view id and differ only in how ConfigureContent sets them up.
  /// Initialize logs the lowercased name, so renaming a value changes the logged event name.
  /// </summary>
  public enum States {
    Home = 0,
    SignInGeneral,
    ForgotPassword,
    SignUpOffline,
    SignUpOnline,
    CredentialsAdult,
    CredentialsChild,
    StartAdult,
    StartChild,
    ToggleWithDataCollectionOptOut,
    ToggleWithoutDataCollectionOptOut,
    CreateCyvavioAccountOption,
    ChangeName,
    EnterPassword,
    AccountManagement,
    ChangeEmail,
    ChangePassword
  }

  /// <summary>
  /// Read by most handlers and callbacks to pick their behaviour, since one handler often serves
  /// several screens.
  /// </summary>
  private States _State = States.Home;
  /// <summary>
  /// ConfigureContent sets this only for states whose back press goes to another screen. States
  /// that skip it keep the previous value, and OnBackButton handles Home, EnterPassword,
  /// AccountManagement and ChangeName without reading it.
  /// </summary>
  private States _BackState = States.Home;
  /// <summary>
  /// The ids here are passed to AddSubview, and the casts in ConfigureContent must match the view
  /// class each id produces. The input states all share one input view id.
  /// </summary>
  private readonly Dictionary<States, string> _StateToViewIdDictionary = new Dictionary<States, string>() {
    { States.Home, "account_flow_two_button_v" },
    { States.SignInGeneral, "account_flow_input" },
    { States.ForgotPassword, "account_flow_input" },
    { States.SignUpOffline, "account_flow_input" },
    { States.SignUpOnline, "account_flow_input" },
    { States.CredentialsAdult, "account_flow_input" },
    { States.CredentialsChild, "account_flow_input" },
    { States.StartAdult, "account_flow_one_button" },
    { States.StartChild, "account_flow_one_button" },
    { States.ToggleWithDataCollectionOptOut , "account_flow_toggles" },
    { States.ToggleWithoutDataCollectionOptOut , "account_flow_toggles" },
    { States.CreateCyvavioAccountOption , "account_flow_two_button_h" },
    { States.ChangeName , "account_flow_input" },
    { States.EnterPassword , "account_flow_input" },
    { States.AccountManagement , "account_flow_three_button" },
    { States.ChangeEmail , "account_flow_input" },
    { States.ChangePassword , "account_flow_input" },
  };

  /// <summary>
  /// The subview added last; null until the first ConfigureContent. Handlers cast it to the view
  /// class of the current state, so a handler running after a state change acts on the new view.
  /// </summary>
  private View _CurrentView = null;
  /// <summary>
  /// Index of the field that last reported a select; -1 means none is selected, and
  /// OnInputFieldDeselect resets it to that.
  /// </summary>
  private int _CurrentInputFieldIndexSelected = -1;

  /// <summary>
  /// Keeps its initial text until a sign-up or change-name submit stores a name.
  /// IsEmailAndPasswordValid and the password handlers pass it to InputValidator.IsValidPassword,
  /// and the start screens append it to the welcome line.
  /// </summary>
  private string _DriverName = "DriverName";
  /// <summary>
  /// Last name received from HandleOnNameSuggestionsCallback; OnDriverNameValueChanged clears it
  /// once a different valid name is typed.
  /// </summary>
  private string _SuggestedDriverName = null;

  /// <summary>
  /// Set only by OnNewDriverButton when the flow was not opened from the profile. It picks the
  /// forced-online wording of the offline messages, and nothing in this class sets it back to
  /// false.
  /// </summary>
  private bool _ForcedOnlineFlow = false;

  /// <summary>
  /// Runs as the controller is shown. It clears leftover creation data, builds the starting screen
  /// from Identifier, and only then attaches the shared button and service listeners.
  /// </summary>
  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    // Make sure old account creation data is nuked before moving on (if it exists)
    AccountCreationData accountCreationData = ApplicationServices.AccountService.GetCurrentAccountCreationData();
    accountCreationData.ClearData();

    // Identifier comes from the base ViewController and selects the entry screen: "changename" and
    // "account_enterpassword" open those screens directly, and any other value opens Home.
    switch (Identifier) {
    case "changename":
      Initialize(States.ChangeName);
      break;
    case "account_enterpassword":
      Initialize(States.EnterPassword);
      break;
    default:
      Initialize(States.Home);
      break;
    }
    // Each AddListener here has a matching RemoveListener in WillTransitionOut; without it, a
    // second visit would run each handler twice per click.
    _BackButton.onClick.AddListener(OnBackButton);
    _PrivacyPolicyButton.onClick.AddListener(OnPrivacyPolicyButtonPressed);
    _TermsOfServiceButton.onClick.AddListener(OnTermsOfServiceButtonPressed);

    // Service events are multicast, so every += here has a matching -= in WillTransitionOut.
    // Otherwise a handler left attached would keep reacting to replies after the controller is
    // gone.
    ApplicationServices.AccountService.OnNameAvailabilitycallback += HandleNameAvailabilityCallback;
    ApplicationServices.AccountService.OnNameSuggestionsCallback += HandleOnNameSuggestionsCallback;
    ApplicationServices.AccountService.OnAccountLoginCallback += HandleAccountLoginCallback;
    ApplicationServices.AccountService.OnAccountCreationCallback += HandleAccountCreationCallback;
    ApplicationServices.AccountService.OnAccountLogoutCallback += HandleAccountLogoutCallback;
    ApplicationServices.AccountService.OnAccountPatchedCallback += HandleAccountPatchedCallback;
  }

  /// <summary>
  /// Undoes everything WillTransitionIn attached. The per-view listeners added in ConfigureContent
  /// are not removed here, because they belong to subviews that ConfigureContent replaces.
  /// </summary>
  protected override void WillTransitionOut() {
    base.WillTransitionOut();

    // Resets the profile-entry flag so the next visit starts from the plain onboarding behaviour
    // unless the caller sets it again.
    ApplicationServices.AccountService.CameFromProfile = false;
    _BackButton.onClick.RemoveListener(OnBackButton);
    _PrivacyPolicyButton.onClick.RemoveListener(OnPrivacyPolicyButtonPressed);
    _TermsOfServiceButton.onClick.RemoveListener(OnTermsOfServiceButtonPressed);

    ApplicationServices.AccountService.OnNameAvailabilitycallback -= HandleNameAvailabilityCallback;
    ApplicationServices.AccountService.OnNameSuggestionsCallback -= HandleOnNameSuggestionsCallback;
    ApplicationServices.AccountService.OnAccountLoginCallback -= HandleAccountLoginCallback;
    ApplicationServices.AccountService.OnAccountCreationCallback -= HandleAccountCreationCallback;
    ApplicationServices.AccountService.OnAccountLogoutCallback -= HandleAccountLogoutCallback;
    ApplicationServices.AccountService.OnAccountPatchedCallback -= HandleAccountPatchedCallback;
  }

  /// <summary>
  /// The single entry point for changing screens: every handler that moves the flow calls this. The
  /// subview is rebuilt from scratch each time, so text typed on the old screen survives only where
  /// it was stored in _DriverName or the creation data.
  /// </summary>
  public void Initialize(States state) {
    _State = state;

    ConfigureContent();

    // The event name ends with the lowercased state, so States.SignInGeneral logs
    // "accountflow.initialize.signingeneral".
    DAS.Event("accountflow.initialize." + _State.ToString().ToLower(), string.Empty);
  }

  /// <summary>
  /// Blocks input until the new subview has faded in; OnAnimationComplete lifts the block.
  /// Listeners are attached to the fresh view each time, so the old view's listeners go away with
  /// it.
  /// </summary>
  public void ConfigureContent() {
    // Input stays blocked until OnAnimationComplete runs for the fade-in created below.
    _InputBlocker.SetActive(true);

    // The outgoing view fades from opacity 1 to 0 over 400 ms. On the first call, _CurrentView is
    // still null at this point.
    FadeAnimation fadeOutAnimation = new FadeAnimation(null, 1.0f, 0.0f);
    fadeOutAnimation.DurationMilliseconds = 400;
    _ContentRootView.RemoveSubview(_CurrentView, fadeOutAnimation);

    FadeAnimation fadeInAnimation = new FadeAnimation(null, 0.0f, 1.0f);
    fadeInAnimation.DurationMilliseconds = 400;
    // OnAnimationComplete removes this subscription itself, so each fade-in animation holds the
    // handler only until it completes.
    fadeInAnimation.OnAnimationCompleted += OnAnimationComplete;
    // Every state must have an entry in the dictionary, or the lookup throws KeyNotFoundException.
    _CurrentView = _ContentRootView.AddSubview(_StateToViewIdDictionary[_State], fadeInAnimation);
    // Passing false for worldPositionStays keeps the subview's local layout values instead of
    // preserving its world position under the new parent.
    _CurrentView.transform.SetParent(_ContentRootView.transform, false);

    // Each case casts _CurrentView to the view class for that state's id; a view id that does not
    // produce that class makes the cast throw InvalidCastException.
    switch (_State) {
    case States.Home:
      sb_AccountFlow_VTwoButton_View twoButtonVerticalView = (sb_AccountFlow_VTwoButton_View)_CurrentView;
      // Labels are given top to bottom, matching TopButton (sign in) and BottomButton (new driver)
      // below.
      twoButtonVerticalView.Initialize(new string[]{ Localization.Get("accounts.unified.login"), Localization.Get("accounts.unified.newDriver") });
      twoButtonVerticalView.TopButton.onClick.AddListener(OnSignInButton);
      twoButtonVerticalView.BottomButton.onClick.AddListener(OnNewDriverButton);
      break;
    // Two fields, driver name and password, with the message shown as a button that leads to
    // ForgotPassword. The keyboard settings and the int array have one entry per field, in that
    // order.
    case States.SignInGeneral:
      sb_AccountFlow_Input_View inputViewSignInGeneral = (sb_AccountFlow_Input_View)_CurrentView;
      inputViewSignInGeneral.Initialize(sb_AccountFlow_Input_View.InputFieldTypes.LeftAndRight, sb_AccountFlow_Input_View.MessageTypes.Button, Localization.Get ("accounts.unified.recovery"), Localization.Get("accounts.unified.login"), new string[]{ Localization.Get("accounts.unified.driverName"), Localization.Get("accounts.unified.password") },
        new sb_AccountFlow_Input_View.CustomInputKeyboardObj[]{ new sb_AccountFlow_Input_View.CustomInputKeyboardObj(),
          new sb_AccountFlow_Input_View.CustomInputKeyboardObj(InputField.ContentType.Password, InputField.InputType.Password)
        }, new int[2]);
      inputViewSignInGeneral.ActionButton.onClick.AddListener(OnLoginButton);
      inputViewSignInGeneral.MessageButton.onClick.AddListener(OnForgotPasswordButton);
      inputViewSignInGeneral.OnInputFieldSelect += OnInputFieldSelect;
      inputViewSignInGeneral.OnInputFieldDeselect += OnInputFieldDeselect;
      // Both fields share one handler, which reads both texts on every change and enables login
      // only when neither is empty.
      inputViewSignInGeneral.LeftInputField.onValueChanged.AddListener(OnSignInValueChanged);
      inputViewSignInGeneral.RightInputField.onValueChanged.AddListener(OnSignInValueChanged);
      inputViewSignInGeneral.ActionButton.interactable = false;
      _BackState = States.Home;
      break;
    // One email field with an email keyboard and email character validation. The back button
    // returns to SignInGeneral.
    case States.ForgotPassword:
      sb_AccountFlow_Input_View inputViewForgotPassword = (sb_AccountFlow_Input_View)_CurrentView;
      inputViewForgotPassword.Initialize(sb_AccountFlow_Input_View.InputFieldTypes.Left, sb_AccountFlow_Input_View.MessageTypes.Text, Localization.Get ("accounts.unified.emailRecover"), Localization.Get("accounts.unified.recoveryButton"), new string[]{ Localization.Get("accounts.unified.emailAddress") }, new sb_AccountFlow_Input_View.CustomInputKeyboardObj[]{ new sb_AccountFlow_Input_View.CustomInputKeyboardObj(InputField.ContentType.EmailAddress, keyboardType: TouchScreenKeyboardType.ASCIICapable, characterValidation: InputField.CharacterValidation.EmailAddress) }, new int[1]);
      inputViewForgotPassword.ActionButton.onClick.AddListener(OnRecoverButton);
      inputViewForgotPassword.OnInputFieldSelect += OnInputFieldSelect;
      inputViewForgotPassword.OnInputFieldDeselect += OnInputFieldDeselect;
      inputViewForgotPassword.LeftInputField.onValueChanged.AddListener(OnEmailValueChanged);
      inputViewForgotPassword.ActionButton.interactable = false;
      _BackState = States.SignInGeneral;
      break;
    // Offline and online sign-up share this screen. OnSignUpButton reads _State to choose between
    // creating a local profile and checking the name online.
    case States.SignUpOffline:
    case States.SignUpOnline:
      sb_AccountFlow_Input_View inputViewSignUpOfflineOrOnline = (sb_AccountFlow_Input_View)_CurrentView;
      // Four keyboard entries, in field order: the name, then month, day and year, each of the
      // last three restricted to integers on a number pad. In the last array, the name's entry of
      // 12 equals the longest name IsValidDriverName accepts.
      inputViewSignUpOfflineOrOnline.Initialize(sb_AccountFlow_Input_View.InputFieldTypes.LeftAndDOB, sb_AccountFlow_Input_View.MessageTypes.Text, Localization.Get ("accounts.unified.birthdateSubtitle"), Localization.Get("ftue.newDriverNameDob.doneButtonText"), new string[]{ Localization.Get("accounts.unified.driverName") },
        new sb_AccountFlow_Input_View.CustomInputKeyboardObj[]{ new sb_AccountFlow_Input_View.CustomInputKeyboardObj(), new sb_AccountFlow_Input_View.CustomInputKeyboardObj(InputField.ContentType.IntegerNumber, keyboardType: TouchScreenKeyboardType.NumberPad, characterValidation: InputField.CharacterValidation.Integer),
          new sb_AccountFlow_Input_View.CustomInputKeyboardObj(InputField.ContentType.IntegerNumber, keyboardType: TouchScreenKeyboardType.NumberPad, characterValidation: InputField.CharacterValidation.Integer),
          new sb_AccountFlow_Input_View.CustomInputKeyboardObj(InputField.ContentType.IntegerNumber, keyboardType: TouchScreenKeyboardType.NumberPad, characterValidation: InputField.CharacterValidation.Integer)
        }, new int[]{ 12, 2, 2, 4 });
      inputViewSignUpOfflineOrOnline.ActionButton.onClick.AddListener(OnSignUpButton);
      inputViewSignUpOfflineOrOnline.OnInputFieldSelect += OnInputFieldSelect;
      inputViewSignUpOfflineOrOnline.OnInputFieldDeselect += OnInputFieldDeselect;
      // Every change reruns the full name-and-date check to enable the done button. Range clamping
      // of the date fields waits for deselect in OnInputFieldDeselect.
      inputViewSignUpOfflineOrOnline.LeftInputField.onValueChanged.AddListener(OnDriverNameValueChanged);
      inputViewSignUpOfflineOrOnline.MonthInputField.onValueChanged.AddListener(OnMonthValueChanged);
      inputViewSignUpOfflineOrOnline.DayInputField.onValueChanged.AddListener(OnDayValueChanged);
      inputViewSignUpOfflineOrOnline.YearInputField.onValueChanged.AddListener(OnYearValueChanged);
      inputViewSignUpOfflineOrOnline.ActionButton.interactable = false;
      _BackState = States.Home;

      // A name already stored in the creation data wins; the local profile name is used only when
      // entering from the profile.
      string driverName = null;
      // The creation data gets a DriverName only after the online name check succeeds, so
      // returning here from a credentials screen refills the name that was just accepted.
      if (!string.IsNullOrEmpty(ApplicationServices.AccountService.GetCurrentAccountCreationData().DriverName)) {
        driverName = ApplicationServices.AccountService.GetCurrentAccountCreationData().DriverName;
      }
      else if (!string.IsNullOrEmpty(ApplicationServices.ProfileService.GetLocalProfile().GetName()) && ApplicationServices.AccountService.CameFromProfile) {
        driverName = ApplicationServices.ProfileService.GetLocalProfile().GetName();
      }
      if (!string.IsNullOrEmpty(driverName)) {
        // _DriverName is updated as well, so password checks and the start screen use the refilled
        // name even if the user never retypes it.
        inputViewSignUpOfflineOrOnline.LeftInputField.text = driverName;
        _DriverName = inputViewSignUpOfflineOrOnline.LeftInputField.text;
      }
      break;
    // Email and password for an adult account. OnSubmitEmailAddressAndPassword stores both in the
    // creation data, and Back returns to SignUpOnline.
    case States.CredentialsAdult:
      sb_AccountFlow_Input_View inputViewCredentials = (sb_AccountFlow_Input_View)_CurrentView;
      inputViewCredentials.Initialize(sb_AccountFlow_Input_View.InputFieldTypes.LeftAndRight, sb_AccountFlow_Input_View.MessageTypes.Text, Localization.Get ("accounts.unified.emailSubtitleCreate"), Localization.Get("ftue.newDriverNameDob.doneButtonText"), new string[]{ Localization.Get("accounts.unified.emailAddress"), Localization.Get("accounts.unified.password") },
        new sb_AccountFlow_Input_View.CustomInputKeyboardObj[]{ new sb_AccountFlow_Input_View.CustomInputKeyboardObj(InputField.ContentType.EmailAddress, keyboardType: TouchScreenKeyboardType.ASCIICapable, characterValidation: InputField.CharacterValidation.EmailAddress),
          new sb_AccountFlow_Input_View.CustomInputKeyboardObj(InputField.ContentType.Password, InputField.InputType.Password)
        }, new int[2]);
      inputViewCredentials.ActionButton.onClick.AddListener(OnSubmitEmailAddressAndPassword);
      inputViewCredentials.OnInputFieldSelect += OnInputFieldSelect;
      inputViewCredentials.OnInputFieldDeselect += OnInputFieldDeselect;
      // Each field's handler shows only that field's error, but both enable the button only when
      // IsEmailAndPasswordValid passes for the pair.
      inputViewCredentials.LeftInputField.onValueChanged.AddListener(OnSignInEmailValueChanged);
      inputViewCredentials.RightInputField.onValueChanged.AddListener(OnSignInPasswordValueChanged);
      inputViewCredentials.ActionButton.interactable = false;
      _BackState = States.SignUpOnline;
      break;
    // Same layout and handlers as the adult screen, with parent-email labels; its submit creates
    // the account at once instead of opening the toggles.
    case States.CredentialsChild:
      sb_AccountFlow_Input_View inputViewCredentialsChild = (sb_AccountFlow_Input_View)_CurrentView;
      inputViewCredentialsChild.Initialize(sb_AccountFlow_Input_View.InputFieldTypes.LeftAndRight, sb_AccountFlow_Input_View.MessageTypes.Text, Localization.Get ("accounts.unified.parentsEmailSubtitle"), Localization.Get("account.signup.title"), new string[]{ Localization.Get("accounts.unified.parentsEmailAddress"), Localization.Get("accounts.unified.password") },
        new sb_AccountFlow_Input_View.CustomInputKeyboardObj[]{ new sb_AccountFlow_Input_View.CustomInputKeyboardObj(InputField.ContentType.EmailAddress, keyboardType: TouchScreenKeyboardType.ASCIICapable, characterValidation: InputField.CharacterValidation.EmailAddress),
          new sb_AccountFlow_Input_View.CustomInputKeyboardObj(InputField.ContentType.Password, InputField.InputType.Password)
        }, new int[2]);
      inputViewCredentialsChild.ActionButton.onClick.AddListener(OnSubmitEmailAddressAndPassword);
      inputViewCredentialsChild.OnInputFieldSelect += OnInputFieldSelect;
      inputViewCredentialsChild.OnInputFieldDeselect += OnInputFieldDeselect;
      inputViewCredentialsChild.LeftInputField.onValueChanged.AddListener(OnSignInEmailValueChanged);
      inputViewCredentialsChild.RightInputField.onValueChanged.AddListener(OnSignInPasswordValueChanged);
      inputViewCredentialsChild.ActionButton.interactable = false;
      _BackState = States.SignUpOnline;
      break;
    case States.StartAdult:
      sb_AccountFlow_OneButton_View oneButtonViewAdult = (sb_AccountFlow_OneButton_View)_CurrentView;
      // The welcome line is the localized greeting, a space and _DriverName; a greeting "Welcome"
      // and the name "Racer1" give "Welcome Racer1". No _BackState is set because the back button
      // is hidden on both start screens.
      oneButtonViewAdult.Initialize(Localization.Get ("ftue.startView.startButtonText"), Localization.Get("ftue.postNameEntryView.welcomeCommander") + " " + _DriverName, Localization.Get ("accounts.unified.reminder"));
      oneButtonViewAdult.StartButton.onClick.AddListener(OnStartButtonClick);
      break;
    case States.StartChild:
      sb_AccountFlow_OneButton_View oneButtonViewChild = (sb_AccountFlow_OneButton_View)_CurrentView;
      // Differs from the adult start screen only in the reminder text addressed to parents.
      oneButtonViewChild.Initialize(Localization.Get ("ftue.startView.startButtonText"), Localization.Get("ftue.postNameEntryView.welcomeCommander") + " " + _DriverName, Localization.Get ("accounts.unified.reminderParents"));
      oneButtonViewChild.StartButton.onClick.AddListener(OnStartButtonClick);
      break;
    // Two toggles. Toggle0 is read as the mailing-list choice in OnFinishCreatingAccountButton,
    // and Toggle1 is the agreement that gates sign-up.
    case States.ToggleWithoutDataCollectionOptOut:
      sb_AccountFlow_Toggles_View toggleViewntoggleWithoutDataCollection = (sb_AccountFlow_Toggles_View)_CurrentView;
      toggleViewntoggleWithoutDataCollection.Initialize(sb_AccountFlow_Toggles_View.ToggleTypes.TwoVertical, new string[]{ Localization.Get ("account.signupConfirmationScreen.keepMeUpdatedText"), Localization.Get ("account.signupConfirmationScreen.agreeText") }, Localization.Get ("account.signup.title"));
      // Only the second toggle gates the sign-up button here, so it starts off and the button
      // stays disabled until the user ticks it.
      toggleViewntoggleWithoutDataCollection.Toggle1.isOn = false;
      toggleViewntoggleWithoutDataCollection.SignUpButton.onClick.AddListener(OnFinishCreatingAccountButton);
      toggleViewntoggleWithoutDataCollection.Toggle1.onValueChanged.AddListener(OnPolicyAndTermsToggleValueChanged);
      // Starts disabled; OnPolicyAndTermsToggleValueChanged sets it to the agreement toggle's
      // value.
      toggleViewntoggleWithoutDataCollection.SignUpButton.interactable = false;
      _BackState = States.CredentialsAdult;
      break;
    // Chosen by OnSubmitEmailAddressAndPassword when the current location reports that data
    // collection should be shown. Toggle0 is still the mailing-list choice, and Toggle1 keeps
    // whatever value the view gives it.
    case States.ToggleWithDataCollectionOptOut:
      sb_AccountFlow_Toggles_View toggleViewntoggleWithDataCollection = (sb_AccountFlow_Toggles_View)_CurrentView;
      toggleViewntoggleWithDataCollection.Initialize(sb_AccountFlow_Toggles_View.ToggleTypes.ThreeVertical, new string[]{ Localization.Get ("account.signupConfirmationScreen.keepMeUpdatedText"), Localization.Get ("settingsScreen.sendDataToggle"), Localization.Get ("account.signupConfirmationScreen.agreeText") }, Localization.Get ("account.signup.title"));
      toggleViewntoggleWithDataCollection.SignUpButton.onClick.AddListener(OnFinishCreatingAccountButton);
      // With three toggles, the agreement toggle is Toggle2, and Toggle1 is the data collection
      // choice read in OnFinishCreatingAccountButton.
      toggleViewntoggleWithDataCollection.Toggle2.onValueChanged.AddListener(OnPolicyAndTermsToggleValueChanged);
      toggleViewntoggleWithDataCollection.SignUpButton.interactable = false;
      _BackState = States.CredentialsAdult;
      break;
    case States.CreateCyvavioAccountOption:
      sb_AccountFlow_HTwoButton_View twoButtonHorizontalView = (sb_AccountFlow_HTwoButton_View)_CurrentView;
      // The first array labels the buttons left to right (skip, create); the second supplies the
      // two lines of text.
      twoButtonHorizontalView.Initialize(new string[]{ Localization.Get("accounts.unified.skip"), Localization.Get("cyvavioButton.createAccount") }, new string[]{ Localization.Get ("accounts.unified.createAccountOption"), Localization.Get ("accounts.unified.createAccountHelp") });
      // Skip leads to offline sign-up and create leads to online sign-up, both on the shared
      // sign-up screen.
      twoButtonHorizontalView.LeftButton.onClick.AddListener(OnSkipAccountButton);
      twoButtonHorizontalView.RightButton.onClick.AddListener(OnCreateAccountButton);
      _BackState = States.Home;
      break;
    // A single name field, with 12 matching the name length limit. No _BackState is set because
    // OnBackButton pops this controller for ChangeName. OnDriverNameValueChanged branches on this
    // state to check the name alone.
    case States.ChangeName:
      sb_AccountFlow_Input_View inputViewChangeName = (sb_AccountFlow_Input_View)_CurrentView;
      inputViewChangeName.Initialize(sb_AccountFlow_Input_View.InputFieldTypes.Left, sb_AccountFlow_Input_View.MessageTypes.Text, Localization.Get ("accounts.unified.nameOnlySubtitle"), Localization.Get("ftue.newDriverNameDob.doneButtonText"), new string[]{ Localization.Get("accounts.unified.driverName") }, new sb_AccountFlow_Input_View.CustomInputKeyboardObj[]{ new sb_AccountFlow_Input_View.CustomInputKeyboardObj() }, new int[]{ 12 });
      inputViewChangeName.ActionButton.onClick.AddListener(OnSubmitChangeName);
      inputViewChangeName.OnInputFieldSelect += OnInputFieldSelect;
      inputViewChangeName.OnInputFieldDeselect += OnInputFieldDeselect;
      inputViewChangeName.LeftInputField.onValueChanged.AddListener(OnDriverNameValueChanged);
      inputViewChangeName.ActionButton.interactable = false;
      break;
    // A single password field. Submit verifies the current account's user name with it, and
    // HandleAccountLoginCallback has a branch for this state. Back pops the storyboard.
    case States.EnterPassword:
      sb_AccountFlow_Input_View inputViewEnterPassword = (sb_AccountFlow_Input_View)_CurrentView;
      inputViewEnterPassword.Initialize(sb_AccountFlow_Input_View.InputFieldTypes.Left, sb_AccountFlow_Input_View.MessageTypes.Text, Localization.Get ("account.manageAccountEnterPasswordScreen.statusText"), Localization.Get ("ftue.newDriverNameDob.doneButtonText"), new string[]{ Localization.Get("account.enterPassword.title") }, new sb_AccountFlow_Input_View.CustomInputKeyboardObj[]{ new sb_AccountFlow_Input_View.CustomInputKeyboardObj(InputField.ContentType.Password, InputField.InputType.Password) }, new int[1]);
      inputViewEnterPassword.ActionButton.onClick.AddListener(OnSubmitEnterPassword);
      inputViewEnterPassword.OnInputFieldSelect += OnInputFieldSelect;
      inputViewEnterPassword.OnInputFieldDeselect += OnInputFieldDeselect;
      inputViewEnterPassword.LeftInputField.onValueChanged.AddListener(OnEnterPasswordValueChanged);
      inputViewEnterPassword.ActionButton.interactable = false;
      break;
    // Left changes the email, right changes the password, and bottom starts the logout
    // confirmation. Back pops the storyboard from here.
    case States.AccountManagement:
      sb_AccountFlow_ThreeButton_View threeButtonAccountManagement = (sb_AccountFlow_ThreeButton_View)_CurrentView;
      threeButtonAccountManagement.Initialize(new string[]{ Localization.Get("account.manageAccountHomeScreen.changeEmailButton"), Localization.Get("account.manageAccountHomeScreen.changePasswordButton"), Localization.Get("account.manageAccountHomeScreen.logoutButton") });
      threeButtonAccountManagement.LeftButton.onClick.AddListener(OnChangeEmailAddressButton);
      threeButtonAccountManagement.RightButton.onClick.AddListener(OnChangePasswordButton);
      threeButtonAccountManagement.BottomButton.onClick.AddListener(LogoutOfAllDevicesButton);
      break;
    // Email-only input that reuses the recovery screen's handler. Back returns to
    // AccountManagement.
    case States.ChangeEmail:
      sb_AccountFlow_Input_View inputViewChangeEmail = (sb_AccountFlow_Input_View)_CurrentView;
      inputViewChangeEmail.Initialize(sb_AccountFlow_Input_View.InputFieldTypes.Left, sb_AccountFlow_Input_View.MessageTypes.Text, Localization.Get ("account.signupEmailScreen.statusText"), Localization.Get("ftue.newDriverNameDob.doneButtonText"), new string[]{ Localization.Get("accounts.unified.emailAddress") }, new sb_AccountFlow_Input_View.CustomInputKeyboardObj[]{ new sb_AccountFlow_Input_View.CustomInputKeyboardObj(InputField.ContentType.EmailAddress, keyboardType: TouchScreenKeyboardType.ASCIICapable, characterValidation: InputField.CharacterValidation.EmailAddress) }, new int[1]);
      inputViewChangeEmail.ActionButton.onClick.AddListener(OnSubmitChangeEmail);
      inputViewChangeEmail.OnInputFieldSelect += OnInputFieldSelect;
      inputViewChangeEmail.OnInputFieldDeselect += OnInputFieldDeselect;
      inputViewChangeEmail.LeftInputField.onValueChanged.AddListener(OnEmailValueChanged);
      inputViewChangeEmail.ActionButton.interactable = false;
      _BackState = States.AccountManagement;
      break;
    // A password-only field checked by OnPasswordValueChanged against _DriverName. Back returns to
    // AccountManagement.
    case States.ChangePassword:
      sb_AccountFlow_Input_View inputViewChangePassword = (sb_AccountFlow_Input_View)_CurrentView;
      inputViewChangePassword.Initialize(sb_AccountFlow_Input_View.InputFieldTypes.Left, sb_AccountFlow_Input_View.MessageTypes.Text, Localization.Get ("accounts.unified.passwordLength"), Localization.Get("ftue.newDriverNameDob.doneButtonText"), new string[]{ Localization.Get("account.manageAccountChangePasswordScreen.placeholderText") }, new sb_AccountFlow_Input_View.CustomInputKeyboardObj[]{ new sb_AccountFlow_Input_View.CustomInputKeyboardObj(InputField.ContentType.Password, InputField.InputType.Password) }, new int[1]);
      inputViewChangePassword.ActionButton.onClick.AddListener(OnSubmitChangePassword);
      inputViewChangePassword.OnInputFieldSelect += OnInputFieldSelect;
      inputViewChangePassword.OnInputFieldDeselect += OnInputFieldDeselect;
      inputViewChangePassword.LeftInputField.onValueChanged.AddListener(OnPasswordValueChanged);
      inputViewChangePassword.ActionButton.interactable = false;
      _BackState = States.AccountManagement;
      break;
    // A States value without its own case would get a bare view with no listeners and keep the
    // previous _BackState.
    default:
      break;
    }

    // The back button is hidden on StartAdult and StartChild, and on Home unless the flow was
    // opened from the profile.
    _BackButton.gameObject.SetActive(((_State == States.Home && ApplicationServices.AccountService.CameFromProfile) || (_State == States.SignInGeneral || _State == States.ForgotPassword ||
      _State == States.SignUpOffline || _State == States.SignUpOnline || _State == States.CredentialsAdult || _State == States.CredentialsChild || _State == States.ToggleWithDataCollectionOptOut ||
      _State == States.ToggleWithoutDataCollectionOptOut || _State == States.CreateCyvavioAccountOption || _State == States.ChangeName || _State == States.EnterPassword || _State == States.AccountManagement || _State == States.ChangeEmail)
      || (_State == States.ChangePassword)));
  }

  /// <summary>
  /// Raises the content root so focused fields stay visible. The reference width divided by the
  /// screen width converts screen pixels to canvas units. Example: a 1080 reference on a 720x1280
  /// screen gives 1.5 × 1280 = 1920 units, and 0.45 of that is 864.
  /// </summary>
  private void SlideUp() {
    Vector3 rootPosition = _SlideContainerRootGameObj.transform.localPosition;

    // Find our canvas scaler to know what the reference resolution X is
    CanvasScaler canvasScaler = GameObject.FindGameObjectWithTag("RootCanvas").GetComponent<CanvasScaler>();

    // Dynamically calculate how high we want to shift up the root container given the exact % the keyboard is taking up on the screen
    rootPosition.y = _SlideHeightPercentage * ((canvasScaler.referenceResolution.x / Screen.width) * Screen.height);

    // Only y changes: Vector3 is a struct, so the copy keeps the current x and z when written
    // back.
    _SlideContainerRootGameObj.transform.localPosition = rootPosition;
  }

  /// <summary>
  /// Puts the container back at y = 0, which is treated as its resting height.
  /// </summary>
  private void SlideDown() {
    Vector3 rootPosition = _SlideContainerRootGameObj.transform.localPosition;
    rootPosition.y = 0.0f;

    _SlideContainerRootGameObj.transform.localPosition = rootPosition;
  }

  /// <summary>
  /// Examples: "ab" fails on length, three spaces fail the Trim check, "  a" passes (length 3,
  /// trimmed length 1), and "Max" passes.
  /// </summary>
  private bool IsValidDriverName(string driverName) {
    // Accepts 3 to 12 characters and rejects names made only of whitespace. Every call logs a
    // success or fail event, including each call made while typing.
    if (string.IsNullOrEmpty(driverName) || driverName.Length < 3 || driverName.Length > 12 || driverName.Trim().Length == 0) {
      DAS.Event("onboarding.validate_name.fail", string.Empty);
      return false;
    }

    DAS.Event("onboarding.validate_name.success", string.Empty);
    return true;
  }

  /// <summary>
  /// The DateTime constructor throws ArgumentOutOfRangeException for an impossible date such as
  /// 2/30, which is treated here as invalid.
  /// </summary>
  private bool IsValidDateTime(int year, int month, int day) {
    try {
      // Year must fall in 1 to 9999, month in 1 to 12 and day within that month; the -1 read from
      // an unparseable field fails the year or month check.
      new System.DateTime(year, month, day);
      return true;
    }
    catch (ArgumentOutOfRangeException) {
      return false;
    }
  }

  /// <summary>
  /// Reads the birth date from the month, day and year fields; false when they make no date
  /// (a field that is not a number reads as -1, which IsValidDateTime refuses).
  /// </summary>
  private bool FindAge(out System.DateTime dob) {
    // MinValue is what callers receive when the fields do not form a date.
    dob = System.DateTime.MinValue;
    int month = GetMonthValueFromView(-1);
    int day = GetDayValueFromView(-1);
    int year = GetYearValueFromView(-1);
    if (!IsValidDateTime(year, month, day)) {
      return false;
    }
    // The date is built twice, once inside IsValidDateTime as a test and once here to return it;
    // both use the same three values.
    dob = new System.DateTime(year, month, day);
    return true;
  }

  /// <summary>
  /// Casts _CurrentView, so it may run only while the sign-up or change-name input view is shown.
  /// Each call logs a name validation event through IsValidDriverName.
  /// </summary>
  private bool IsDriverNameAndDOBInputValid() {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;

    // Name validation
    bool nameValidationPass = IsValidDriverName(derivedView.LeftInputField.text);

    // Age validation
    System.DateTime dob;
    // The DOB is only needed here for its validity; FindAge is shown only by its use here.
    return nameValidationPass && this.FindAge(out dob);
  }

  /// <summary>
  /// Email from the left field and password from the right field; both must pass for the
  /// credentials button to be enabled.
  /// </summary>
  private bool IsEmailAndPasswordValid(sb_AccountFlow_Input_View derivedView) {
    // The password check takes the driver name, so _DriverName must be set before the credentials
    // screens are shown.
    return InputValidator.IsValidEmail(derivedView.LeftInputField.text) && InputValidator.IsValidPassword(derivedView.RightInputField.text, _DriverName);
  }

  /// <summary>
  /// Always uses the no-internet title with the given message. HandleAccountCreationCallback also
  /// routes its name-taken message through here.
  /// </summary>
  private void ShowInternetConnectivityError(string message) {
    AlertDescription alertViewDescription = new AlertDescription();
    alertViewDescription.ButtonFlags = AlertButtonFlag.OK;
    alertViewDescription.Title = Localization.Get("store.error.noInternet.title");
    alertViewDescription.Message = message;
    // OnAlertViewButtonPressed runs when the alert's button is pressed and reads _State to decide
    // whether to fall back to an offline profile.
    AlertView alertView = NavigationController.ShowAlert(alertViewDescription, OnAlertViewButtonPressed);
    alertView.SetOKText(Localization.Get("cyvavioButton.ok"));
  }

  /// <summary>
  /// Counts whole years by adding the elapsed span to year 1 and reading the year. Example: a span
  /// of 10 years and 200 days lands in year 11, giving 10. Leap days can shift the result by a day
  /// near a birthday.
  /// </summary>
  private int AgeInYears (System.DateTime birthDate) {
    System.DateTime zeroTime = new System.DateTime (1, 1, 1);
    System.TimeSpan span = System.DateTime.Now - birthDate;
    int years = (zeroTime + span).Year - 1;
    return years;
  }

  /// <summary>
  /// Writes the name both to the local profile object and through ProfileService.SetName. The DOB
  /// is stored as an invariant-culture yyyy-MM-dd string, so 5 March 2010 becomes "2010-03-05". The
  /// first-time experience is then marked as passed.
  /// </summary>
  private void CreateOfflineAccount(string driverName, System.DateTime dob) {
    ApplicationServices.ProfileService.GetLocalProfile().SetName(driverName);
    ApplicationServices.ProfileService.SetName(driverName);

    ApplicationServices.AccountService.SetDateOfBirth(dob.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
    SceneDirector.Instance.HasPassedFTUE = true;
  }

  private void LoadFTUE() {
    // Requests account data before switching storyboards; it does not wait for the reply.
    ApplicationServices.AccountService.RequestAccountData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
    // Leaves this flow for the first-time experience storyboard.
    NavigationController.Segue("ftue_flow_storyboard");
  }

  /// <summary>
  /// Sends the data gathered across the flow: DriverName and DOB from the name screen, Email and
  /// Password from credentials, and signupForMailingList from the toggles, or false for a child.
  /// The reply arrives in HandleAccountCreationCallback.
  /// </summary>
  private void CreateOnlineAccount() {
    AccountCreationData creationData = ApplicationServices.AccountService.GetCurrentAccountCreationData();
    AccountData accountData = ApplicationServices.AccountService.GetCurrentAccount();
    // The new account takes the ProfileId of the account currently in use.
    creationData.ProfileId = accountData.ProfileId;
    // Links the new account to the current guest profile so existing guest progress can be moved
    // to it.
    creationData.migrateGuestAccount = true;

    ApplicationServices.AccountService.CreateAccount(creationData);
  }

  private void OnChangeEmailAddressButton() {
    Initialize(States.ChangeEmail);
  }

  private void OnChangePasswordButton() {
    Initialize(States.ChangePassword);
  }

  /// <summary>
  /// Disables all three buttons before showing the confirmation, so no second action can start
  /// while the alert is open. OnLogoutAlertButtonPressed either logs out or re-enables them.
  /// </summary>
  private void LogoutOfAllDevicesButton() {
    // Disable all the buttons
    sb_AccountFlow_ThreeButton_View derivedView = (sb_AccountFlow_ThreeButton_View)_CurrentView;
    derivedView.LeftButton.interactable = false;
    derivedView.RightButton.interactable = false;
    derivedView.BottomButton.interactable = false;

    // Show the alert view
    AlertDescription alertViewDescription = new AlertDescription();
    alertViewDescription.Title = Localization.Get("account.manageAccountHomeScreen.logoutAlert.title");
    alertViewDescription.Message = Localization.Get("account.manageAccountHomeScreen.logoutAlert.message");
    // The alert shows both a confirm (OK) and a cancel button; OnLogoutAlertButtonPressed tells
    // them apart by the flag.
    alertViewDescription.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;
    AlertView alertView = NavigationController.ShowAlert(alertViewDescription, OnLogoutAlertButtonPressed);
    alertView.SetOKText(Localization.Get("cyvavioButton.confirm"));
    alertView.SetCancelText(Localization.Get("cyvavioButton.cancel"));
  }

  private void OnSkipAccountButton() {
    Initialize(States.SignUpOffline);
  }

  private void OnCreateAccountButton() {
    Initialize(States.SignUpOnline);
  }

  private void OnSignInButton() {
    Initialize(States.SignInGeneral);
  }

  /// <summary>
  /// Outside profile entry, the flow is marked forced-online, which switches the offline messages
  /// in the name-check and creation callbacks to their forced-online wording.
  /// </summary>
  private void OnNewDriverButton() {
    Initialize(States.SignUpOnline);

    if (!ApplicationServices.AccountService.CameFromProfile) {
      _ForcedOnlineFlow = true;
    }
  }

  /// <summary>
  /// OnSignInValueChanged enables this button only when both fields have text, and this guard
  /// repeats that check before any request. The reply arrives in HandleAccountLoginCallback.
  /// </summary>
  private void OnLoginButton() {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;

    string username = derivedView.LeftInputField.text;
    string password = derivedView.RightInputField.text;

    if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) {
      return;
    }

    // Disabled so a second request cannot be sent while one is pending.
    derivedView.ActionButton.interactable = false;
    // The back button stays disabled until HandleAccountLoginCallback reports a failure.
    _BackButton.interactable = false;
    ApplicationServices.AccountService.LoginWithUsernameAndPassword(username, password);
  }

  /// <summary>
  /// Checks device reachability first. When the device is unreachable, the offline alert appears
  /// and the screen stays on ForgotPassword; for that state, OnAlertViewButtonPressed only closes
  /// the alert.
  /// </summary>
  private void OnRecoverButton() {
    if (Application.internetReachability != NetworkReachability.NotReachable) {
      sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
      string email = derivedView.LeftInputField.text;

      // The screen always returns to sign-in with the same recovery message, even when the email
      // fails validation and no request is sent.
      if (InputValidator.IsValidEmail(email)) {
        // Sent without waiting; no callback for the recovery request is handled in this class.
        ApplicationServices.AccountService.ForgotPassword(email);
      }

      Initialize(States.SignInGeneral);

      // Initialize replaced _CurrentView, so the view must be cast again before showing the
      // message.
      derivedView = (sb_AccountFlow_Input_View)_CurrentView;
      derivedView.ShowError(Localization.Get("accounts.unified.error.recovery"), false);
    }
    else {
      ShowInternetConnectivityError(Localization.Get("accounts.unified.error.offline"));
    }
  }

  private void OnForgotPasswordButton() {
    Initialize(States.ForgotPassword);
  }

  /// <summary>
  /// The name is checked first and fails silently here, because the typing handler already shows
  /// its hint. Only a bad birth date gets an error at submit.
  /// </summary>
  private void OnSignUpButton() {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    string driverName = derivedView.LeftInputField.text;

    // Validate our name before anything
    if (!IsValidDriverName(driverName)) {
      return;
    }

    // Check age and allow creation if it passes
    System.DateTime dob;
    bool ageValidation = FindAge(out dob);
    if (!ageValidation) {
      derivedView.ShowError(Localization.Get("accounts.unified.error.invalidDOB"), false);
      return;
    }

    // Stored before any branching, so the name-check reply and the offline fallback both read the
    // submitted name.
    _DriverName = driverName;
    DAS.Event("onboarding.name_entry_complete", string.Empty);
    // Logs the age as plain integer text, for example "10".
    DAS.Event("app.age_gate.age", string.Format("{0}", AgeInYears(dob)));

    // Offline sign-up finishes locally. Online sign-up stores the DOB and waits for
    // HandleNameAvailabilityCallback to move on.
    if (_State == States.SignUpOffline) {
      if (ageValidation) {
        // Offline sign-up creates the local profile and leaves for the first-time experience right
        // away.
        CreateOfflineAccount(driverName, dob);
        LoadFTUE();
      }
    }

    if (_State == States.SignUpOnline) {
      derivedView.ActionButton.interactable = false;

      // Stored for IsUnder13 in HandleNameAvailabilityCallback and for the offline fallback in
      // OnAlertViewButtonPressed.
      ApplicationServices.AccountService.GetCurrentAccountCreationData().DOB = dob;
      // The button stays disabled until the reply either moves to a credentials screen or
      // re-enables it.
      ApplicationServices.AccountService.CheckNameAvailability(_DriverName);
    }
  }

  /// <summary>
  /// Email and password go into the creation data before the branch, so both the toggles path and
  /// CreateOnlineAccount see them. The button stays disabled until a failed creation re-enables it
  /// or a new screen replaces it.
  /// </summary>
  private void OnSubmitEmailAddressAndPassword() {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    string email = derivedView.LeftInputField.text;
    string password = derivedView.RightInputField.text;
    derivedView.ActionButton.interactable = false;
    ApplicationServices.AccountService.GetCurrentAccountCreationData().Email = email;
    ApplicationServices.AccountService.GetCurrentAccountCreationData().Password = password;

    // A child account is created right away with the mailing list off; adults first go through the
    // consent toggles.
    if (_State == States.CredentialsChild) {
      ApplicationServices.AccountService.GetCurrentAccountCreationData().signupForMailingList = false;
      CreateOnlineAccount();
    }
    else {
      // The location's data-collection setting picks the three-toggle or two-toggle consent
      // screen.
      if (Cyvavio.ApplicationServices.GetCurrentLocation().ShouldShowDataCollection()) {
        Initialize(States.ToggleWithDataCollectionOptOut);
      }
      else {
        Initialize(States.ToggleWithoutDataCollectionOptOut);
      }
    }
  }

  private void OnBackButton() {
    // These states are the first screen of their entry point, so Back leaves the storyboard
    // instead of going to _BackState.
    if (_State == States.Home || _State == States.EnterPassword || _State == States.AccountManagement) {
      NavigationController.PopStoryboard();
    }
    else if (_State == States.ChangeName) {
      // ChangeName pops only this controller, while the states above pop the whole storyboard.
      NavigationController.Pop();
    }
    else {
      // Goes to the screen ConfigureContent recorded for the current one; for example,
      // ForgotPassword returns to SignInGeneral and ChangeEmail returns to AccountManagement.
      Initialize(_BackState);
    }
  }

  /// <summary>
  /// For a guest, the name is saved on the profile with no check beyond the typing validation that
  /// enabled the button.
  /// </summary>
  private void OnSubmitChangeName() {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    derivedView.ActionButton.interactable = false;
    _DriverName = derivedView.LeftInputField.text;

    // Logged-in users get a name availability check, but Pop runs right away, so the callback
    // arrives after this screen has closed.
    if (ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn()) {
      ApplicationServices.AccountService.CheckNameAvailability(_DriverName);
    }
    else {
      ApplicationServices.ProfileService.SetName(_DriverName);
    }

    NavigationController.Pop();
  }

  /// <summary>
  /// The reply is expected through the login callback: HandleAccountLoginCallback moves to
  /// AccountManagement on success in this state, or shows the password error.
  /// </summary>
  private void OnSubmitEnterPassword() {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    derivedView.ActionButton.interactable = false;
    string password = derivedView.LeftInputField.text;
    ApplicationServices.AccountService.VerifyUsernameAndPassword(ApplicationServices.AccountService.GetCurrentAccount().UserName, password);
  }

  /// <summary>
  /// The reply arrives in HandleAccountPatchedCallback, which returns to AccountManagement on
  /// success.
  /// </summary>
  private void OnSubmitChangeEmail() {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    derivedView.ActionButton.interactable = false;
    string email = derivedView.LeftInputField.text;
    // An empty string marks a field this update leaves unchanged.
    ApplicationServices.AccountService.UpdateAccountData(string.Empty, email, string.Empty);
  }

  private void OnSubmitChangePassword() {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    derivedView.ActionButton.interactable = false;
    string password = derivedView.LeftInputField.text;
    // The password goes in the third argument, while OnSubmitChangeEmail passes the email in the
    // second.
    ApplicationServices.AccountService.UpdateAccountData(string.Empty, string.Empty, password);
  }

  /// <summary>
  /// Marks the first-time experience passed before leaving. Profile entry pops back to the
  /// storyboard below; otherwise the first-time experience is loaded.
  /// </summary>
  private void OnStartButtonClick() {
    SceneDirector.Instance.HasPassedFTUE = true;

    if (ApplicationServices.AccountService.CameFromProfile) {
      NavigationController.PopStoryboard();
    }
    else {
      LoadFTUE();
    }
  }

  /// <summary>
  /// Reached only from the two toggles screens, whose cast to the toggles view this relies on. The
  /// button stays disabled until a failed creation re-enables it.
  /// </summary>
  private void OnFinishCreatingAccountButton() {
    sb_AccountFlow_Toggles_View derivedView = (sb_AccountFlow_Toggles_View)_CurrentView;
    derivedView.SignUpButton.interactable = false;

    if (_State == States.ToggleWithDataCollectionOptOut) {
      // Toggle1 is the data collection toggle only in the three-toggle layout.
      DataReportingHelper.SetIsEnabled(derivedView.Toggle1.isOn);
    }

    // Since we are using aggregate signup, update your website profile info before sign up
    ApplicationServices.AccountService.GetCurrentAccountCreationData().signupForMailingList = derivedView.Toggle0.isOn;
    // The reply arrives in HandleAccountCreationCallback, which moves to the adult start screen on
    // success.
    CreateOnlineAccount();
  }

  private void OnPrivacyPolicyButtonPressed() {
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
    Application.OpenURL(CyvavioUrlHelper.GetPrivacyPolicyUrl());
  }

  /// <summary>
  /// Same pattern as the privacy button: a small UI sound, then the terms of service URL.
  /// </summary>
  private void OnTermsOfServiceButtonPressed() {
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
    Application.OpenURL(CyvavioUrlHelper.GetTermsOfServiceUrl());
  }

  private void OnAlertViewButtonPressed(AlertView alertView, AlertButtonFlag flag) {
    // Closing the offline alert on sign-in or recovery simply closes it. Closing it during sign-up
    // falls back to an offline profile, using the DOB stored in OnSignUpButton.
    if (_State != States.ForgotPassword && _State != States.SignInGeneral) {
      // Every state other than ForgotPassword and SignInGeneral takes this path. From the profile,
      // the flow returns to the profile screens instead of creating a local profile.
      if (ApplicationServices.AccountService.CameFromProfile) {
        NavigationController.PopStoryboard();
      }
      else {
        CreateOfflineAccount(_DriverName, ApplicationServices.AccountService.GetCurrentAccountCreationData().DOB);
        LoadFTUE();
      }
    }
  }

  /// <summary>
  /// Wired only to the agreement toggle, so the sign-up button is enabled exactly while that toggle
  /// is on.
  /// </summary>
  private void OnPolicyAndTermsToggleValueChanged(bool value) {
    sb_AccountFlow_Toggles_View derivedView = (sb_AccountFlow_Toggles_View)_CurrentView;
    derivedView.SignUpButton.interactable = value;
  }

  /// <summary>
  /// Confirm sends the logout for the current user, and the reply arrives in
  /// HandleAccountLogoutCallback. Any other button, such as Cancel, re-enables the three buttons
  /// disabled in LogoutOfAllDevicesButton.
  /// </summary>
  private void OnLogoutAlertButtonPressed(AlertView alertView, AlertButtonFlag buttonFlag) {
    if (buttonFlag == AlertButtonFlag.OK) {
      ApplicationServices.AccountService.Logout(ApplicationServices.AccountService.GetCurrentAccount().UserId, true);
    }
    else {
      sb_AccountFlow_ThreeButton_View derivedView = (sb_AccountFlow_ThreeButton_View)_CurrentView;
      derivedView.LeftButton.interactable = true;
      derivedView.RightButton.interactable = true;
      derivedView.BottomButton.interactable = true;
    }
  }

  /// <summary>
  /// Every select raises the container, even if it is already raised. The remembered index lets the
  /// deselect handler ignore events from other fields.
  /// </summary>
  private void OnInputFieldSelect(int selectedIndex, OverdriveInputField.KeyboardStateObj keyboardState) {
    SlideUp();
    _CurrentInputFieldIndexSelected = selectedIndex;
  }

  private void OnInputFieldDeselect(int deselectedIndex, OverdriveInputField.KeyboardStateObj keyboardState) {
    // Ignores a deselect of a field other than the last one selected, so moving between fields
    // does not slide the layout down early.
    if (_CurrentInputFieldIndexSelected == deselectedIndex) {
      OverdriveInputField nextSelectable = null;

      // Do special logic for the date type
      if (_State == States.SignUpOffline || _State == States.SignUpOnline) {
        // On the sign-up screen, index 0 is the name and 1, 2 and 3 are month, day and year,
        // following the keyboard order set in ConfigureContent.
        if (deselectedIndex == 1) {
          FixMonthValueField();
        }
        else if (deselectedIndex == 2) {
          // Only the day's own deselect passes an event name. In the year branch, FixDayValueField
          // runs with none, so a day clamped because the year changed is not logged.
          FixDayValueField("accountflow.invalid_day");
        }
        else if (deselectedIndex == 3) {
          // Year is fixed before day so the day is clamped against the final year; for example,
          // day 29 of month 2 with year 2023 becomes 28.
          FixYearValueField();
          FixDayValueField();
        }
      }

      // nextSelectable is always null here, so every matching deselect slides the content down.
      if (nextSelectable == null) {
        SlideDown();
        _CurrentInputFieldIndexSelected = -1;
      }
    }
  }

  // Signup screen stuff
  // ---------------------------------------------------
  private void OnDriverNameValueChanged(string s) {
    // Serves both the sign-up screens and ChangeName. It shows or clears the hint, then enables
    // the button using the check that fits the current state.
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;

    // If the name is not valid show error
    if (!IsValidDriverName(s)) {
      // Passing true here shows the hint while the user is still typing.
      derivedView.ShowError(Localization.Get("account.nameCheckScreen.userNameHintText"), true);
    }
    // Else clear the error
    else {
      // A name that equals the last server suggestion keeps its error; any other valid name clears
      // the error and drops the suggestion.
      if (s != _SuggestedDriverName) {
        derivedView.KillError();
        _SuggestedDriverName = null;
      }
    }

    if (_State == States.ChangeName) {
      // ChangeName has no date fields, so the name check alone decides.
      derivedView.ActionButton.interactable = IsValidDriverName(s);
    }
    else {
      // IsDriverNameAndDOBInputValid calls IsValidDriverName again, so one keystroke logs two name
      // validation events.
      derivedView.ActionButton.interactable = IsDriverNameAndDOBInputValid();
    }
  }

  /// <summary>
  /// int.TryParse decides: "07" gives 7, while "" or "1e3" gives defaultValue.
  /// </summary>
  private int GetIntValueFromInputField(OverdriveInputField field, int defaultValue) {
    int value;
    if (int.TryParse(field.text, out value)) {
      return value;
    }
    else {
      return defaultValue;
    }
  }

  /// <summary>
  /// These getters cast _CurrentView, so they only work while the sign-up input view is shown.
  /// </summary>
  private int GetMonthValueFromView(int defaultValue) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    return GetIntValueFromInputField(derivedView.MonthInputField, defaultValue);
  }

  private int GetDayValueFromView(int defaultValue) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    return GetIntValueFromInputField(derivedView.DayInputField, defaultValue);
  }

  private int GetYearValueFromView(int defaultValue) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    return GetIntValueFromInputField(derivedView.YearInputField, defaultValue);
  }

  /// <summary>
  /// Returns the text unchanged when it is not an integer or is already within [min, max];
  /// otherwise returns the nearest bound. Example: "15" with 1..12 becomes "12" and logs the event;
  /// "abc" is returned as is. The event is skipped when its name is empty.
  /// </summary>
  private string ClampIntFieldValue(string text, int min, int max, string eventNameForOutOfRange) {
    int candidate;
    bool valueChanged = false;
    if (int.TryParse(text, out candidate)) {
      if (candidate < min) {
        candidate = min;
        valueChanged = true;
      }
      else if (candidate > max) {
        candidate = max;
        valueChanged = true;
      }
    }

    if (valueChanged) {
      if (!string.IsNullOrEmpty(eventNameForOutOfRange)) {
        DAS.Event(eventNameForOutOfRange, string.Empty);
      }
      if (!string.IsNullOrEmpty(text)) {
        // The clamped number is written without leading zeros, so a day of "00" becomes "1"; an
        // in-range "07" is returned unchanged.
        text = candidate.ToString();
      }
      else {
        text = string.Empty;
      }
    }
    return text;
  }

  /// <summary>
  /// An empty field is left empty, and any other value is clamped to 1 to 12. The button is then
  /// rechecked because clamping can make the date valid.
  /// </summary>
  private void FixMonthValueField() {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    OverdriveInputField monthField = derivedView.MonthInputField;
    if (!string.IsNullOrEmpty(monthField.text)) {
      monthField.text = ClampIntFieldValue(monthField.text, 1, 12, "accountflow.invalid_month");
    }

    derivedView.ActionButton.interactable = IsDriverNameAndDOBInputValid();
  }

  /// <summary>
  /// Month falls back to 1 and year to the current year when unreadable. DateTime.DaysInMonth
  /// throws for a month outside 1 to 12 or a year outside 1 to 9999, which is why month and year
  /// are clamped on their own deselect.
  /// </summary>
  private void FixDayValueField(string eventNameForOutOfRange = "") {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    OverdriveInputField dayField = derivedView.DayInputField;
    if (!string.IsNullOrEmpty(dayField.text)) {

      // maintain number of days in this month and Feb's 29 days
      int month = this.GetMonthValueFromView(1);
      int year = this.GetYearValueFromView(DateTime.Now.Year);
      // Month 2 gives 29 days for year 2024 and 28 for 2023.
      int daysInMonth = DateTime.DaysInMonth(year, month);

      dayField.text = ClampIntFieldValue(dayField.text, 1, daysInMonth, eventNameForOutOfRange);
    }

    derivedView.ActionButton.interactable = IsDriverNameAndDOBInputValid();
  }

  private void FixYearValueField() {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    OverdriveInputField yearField = derivedView.YearInputField;
    if (!string.IsNullOrEmpty(yearField.text)) {
      // A year of "1850" becomes "1900", and one past the current year becomes the current year.
      yearField.text = ClampIntFieldValue(yearField.text, 1900, DateTime.Now.Year, "accountflow.invalid_year");
    }

    derivedView.ActionButton.interactable = IsDriverNameAndDOBInputValid();
  }

  /// <summary>
  /// The three date handlers only refresh the done button; clamping waits for deselect.
  /// </summary>
  private void OnMonthValueChanged(string s) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    derivedView.ActionButton.interactable = IsDriverNameAndDOBInputValid();
  }

  private void OnDayValueChanged(string s) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    derivedView.ActionButton.interactable = IsDriverNameAndDOBInputValid();
  }

  private void OnYearValueChanged(string s) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    derivedView.ActionButton.interactable = IsDriverNameAndDOBInputValid();
  }

  /// <summary>
  /// Used on the credentials screens. An empty field clears the error but still leaves the button
  /// disabled through IsEmailAndPasswordValid.
  /// </summary>
  private void OnSignInEmailValueChanged(string s) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;

    // If the Email is not valid show error only if a value is there
    if (!string.IsNullOrEmpty(s) && !InputValidator.IsValidEmail(s)) {
      derivedView.ShowError(Localization.Get("accounts.unified.error.invalidEmail"), true);
    }
    // Else clear the error
    else {
      derivedView.KillError();
    }

    derivedView.ActionButton.interactable = IsEmailAndPasswordValid(derivedView);
  }

  /// <summary>
  /// Shared by ForgotPassword and ChangeEmail, where the email is the only field and alone decides
  /// the button.
  /// </summary>
  private void OnEmailValueChanged(string s) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;

    // If the Email is not valid show error only if a value is there
    if (!string.IsNullOrEmpty(s) && !InputValidator.IsValidEmail(s)) {
      derivedView.ShowError(Localization.Get("accounts.unified.error.invalidEmail"), true);
    }
    // Else clear the error
    else {
      derivedView.KillError();
    }

    derivedView.ActionButton.interactable = !string.IsNullOrEmpty(s) && InputValidator.IsValidEmail(s);
  }

  /// <summary>
  /// Used on ChangePassword, where the password is checked against whatever _DriverName this
  /// controller last stored.
  /// </summary>
  private void OnPasswordValueChanged(string s) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;

    // If the Password is not valid show error only if a value is there
    if (!string.IsNullOrEmpty(s) && !InputValidator.IsValidPassword(s, _DriverName)) {
      derivedView.ShowError(Localization.Get("accounts.unified.passwordLength"), true);
      derivedView.ActionButton.interactable = false;
    }
    // Else clear the error
    else {
      derivedView.KillError();

      derivedView.ActionButton.interactable = !string.IsNullOrEmpty(s);
    }
  }

  /// <summary>
  /// Pairs with OnSignInEmailValueChanged on the credentials screens; the button needs both fields
  /// valid.
  /// </summary>
  private void OnSignInPasswordValueChanged(string s) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;

    // If the Password is not valid show error only if a value is there
    if (!string.IsNullOrEmpty(s) && !InputValidator.IsValidPassword(s, _DriverName)) {
      derivedView.ShowError(Localization.Get("accounts.unified.passwordLength"), true);
    }
    // Else clear the error
    else {
      derivedView.KillError();
    }

    derivedView.ActionButton.interactable = IsEmailAndPasswordValid(derivedView);
  }

  private void OnEnterPasswordValueChanged(string s) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;

    // Only require that the password is greater than 0 here
    // Because if an account with 1 char exists we would not want to prevent login
    derivedView.ActionButton.interactable = !string.IsNullOrEmpty(s);
  }

  /// <summary>
  /// Only checks that both fields are non-empty; the server decides whether the credentials are
  /// correct.
  /// </summary>
  private void OnSignInValueChanged(string s) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
    derivedView.ActionButton.interactable = derivedView.LeftInputField.text.Length > 0 && derivedView.RightInputField.text.Length > 0;
  }

  /// <summary>
  /// Lifts the blocker raised in ConfigureContent and detaches this handler from the finished
  /// animation.
  /// </summary>
  private void OnAnimationComplete(Cyvavio.Core.UI.Navigation.Animation animation) {
    _InputBlocker.SetActive(false);

    animation.OnAnimationCompleted -= OnAnimationComplete;
  }

  private void HandleNameAvailabilityCallback(string driverName, bool available, bool success) {
    // Ignores replies for a name other than the one last submitted, such as a reply to an earlier
    // request.
    if (driverName != _DriverName) return;

    // Both ChangeName and the sign-up screens use the input view, so the cast holds for either.
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;

    // Im Online with real driver name available
    if (success && available) {
      // Do flow for change name view
      if (_State == States.ChangeName) {
        // In ChangeName the name goes to the profile only, not into the creation data.
        ApplicationServices.ProfileService.SetName(_DriverName);
      }
      // Sign up flow
      else {
        ApplicationServices.AccountService.GetCurrentAccountCreationData().DriverName = _DriverName;
        // Age comes from the DOB stored in OnSignUpButton and decides between the parent email
        // screen and the adult email screen.
        if (ApplicationServices.AccountService.GetCurrentAccountCreationData().IsUnder13()) {
          Initialize(States.CredentialsChild);
        }
        else {
          Initialize(States.CredentialsAdult);
        }
      }
    }
    // Im Online with driver name in use
    else if (success && !available) {
      derivedView.ShowError(Localization.Get("accounts.unified.error.nameTaken"), false);
      // Re-enabled so the user can edit the name and submit again.
      derivedView.ActionButton.interactable = true;
    }
    // Im Offline
    else {
      derivedView.ActionButton.interactable = true;
      // The create-later wording is shown unless the flow was forced online outside profile entry.
      if (ApplicationServices.AccountService.CameFromProfile || !_ForcedOnlineFlow) {
        ShowInternetConnectivityError(Localization.Get ("accounts.unified.error.offline") + "\n" + Localization.Get ("accounts.unified.error.createLater"));
      }
      else {
        ShowInternetConnectivityError(Localization.Get ("accounts.unified.error.offline") + "\n" + Localization.Get ("accounts.unified.error.forcedOnline"));
      }
    }
  }

  private void HandleOnNameSuggestionsCallback(string[] suggestions) {
    // Only the first suggestion is used; fewer than four only logs a warning.
    if (suggestions.Length < 4) {
      DAS.Warn("HandleOnNameSuggestionsCallback", "We should be getting at least 4 suggestions, but we got" + suggestions.Length);
    }

    if (suggestions.Length > 0) {
      sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
      // Stored before the text is set, so the value-change handler already sees the match when it
      // compares the new text.
      _SuggestedDriverName = suggestions[0];
      derivedView.LeftInputField.text = suggestions[0];
      DAS.Event("accountflow.suggest_name", string.Empty);
    }
  }

  private void HandleAccountLoginCallback(AccountLoginCallback callback) {
    sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;

    if (callback.success) {
      if (_State == States.EnterPassword) {
        // Password verification for account management opens the management screen instead of
        // finishing sign-in.
        Initialize(States.AccountManagement);
      }
      else {
        // Sign-in success starts a chain: account and campaign data are requested,
        // OnAccountDataUpdated runs HandleSuccessfulSync, and that in turn waits for the profile
        // update in HandleProfileUpdated.
        SceneDirector.Instance.HasPassedFTUE = true;
        ApplicationServices.AccountService.RequestAccountData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
        ApplicationServices.ProfileService.RequestProfileCampaignData();

        // Each handler in this chain removes itself when it runs, so each step runs once per
        // login.
        ApplicationServices.AccountService.OnAccountDataUpdated += HandleSuccessfulSync;

        DAS.Event("accountflow.login_success", string.Empty);
      }
    }
    else {
      // A negative error code means a connection failure; a code of zero or more means the server
      // rejected the credentials.
      if (callback.errorCode < 0) {
        ShowInternetConnectivityError(Localization.Get ("accounts.unified.error.offline"));
        DAS.Event("accountflow.login_failed.internet", string.Empty);
      }
      else {
        if (_State == States.EnterPassword) {
          derivedView.ShowError(Localization.Get("account.manageAccountEnterPasswordScreen.loginErrorAlert.message"), false);
        }
        else {
          derivedView.ShowError(Localization.Get("accounts.unified.error.loginFailed"), false);
        }
        DAS.Event("accountflow.login_failed.other", callback.errorCode.ToString());
      }

      // Re-enables the controls disabled in OnLoginButton or OnSubmitEnterPassword so the user can
      // try again.
      derivedView.ActionButton.interactable = true;
      _BackButton.interactable = true;
    }
  }

  /// <summary>
  /// Second step of the sign-in chain: requests a profile sync for the user and waits for the local
  /// profile to update.
  /// </summary>
  private void HandleSuccessfulSync() {
    ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
    ApplicationServices.AccountService.OnAccountDataUpdated -= HandleSuccessfulSync;

    ApplicationServices.ProfileService.OnLocalProfileUpdated += HandleProfileUpdated;
  }

  /// <summary>
  /// Last step of the sign-in chain. It leaves for the profile screens or the home screen depending
  /// on where the flow was entered.
  /// </summary>
  private void HandleProfileUpdated() {
    ApplicationServices.ProfileService.OnLocalProfileUpdated -= HandleProfileUpdated;

    if (ApplicationServices.AccountService.CameFromProfile) {
      NavigationController.PopStoryboard();
    }
    else {
      // Go to home screen
      NavigationController.Goto("[root]:home");
    }
  }

  /// <summary>
  /// A child account request comes straight from CredentialsChild, and an adult request comes from
  /// a toggles screen, so _State picks both the start screen and the control to re-enable.
  /// </summary>
  private void HandleAccountCreationCallback(AccountCreatedCallback callback) {
    if (callback.success) {
      // Show start screen
      if (_State == States.CredentialsChild) {
        Initialize(States.StartChild);
      }
      else {
        Initialize(States.StartAdult);
      }
      DAS.Event("accountflow.account_created.sucess", string.Empty);
    }
    else {
      // As with login, a negative error code is treated as a connection failure.
      if (callback.errorCode < 0) {
        if (ApplicationServices.AccountService.CameFromProfile || !_ForcedOnlineFlow) {
          ShowInternetConnectivityError(Localization.Get ("accounts.unified.error.offline") + "\n" + Localization.Get ("accounts.unified.error.createLater"));
        }
        else {
          ShowInternetConnectivityError(Localization.Get ("accounts.unified.error.offline") + "\n" + Localization.Get ("accounts.unified.error.forcedOnline"));
        }

        DAS.Event("accountflow.account_created.failed", "internetConnection");
      }
      else {
        // Any non-negative creation error is reported as a taken name.
        ShowInternetConnectivityError(Localization.Get("accounts.unified.error.nameTaken"));
        DAS.Event("accountflow.account_created.failed", "usernameTaken");
      }

      // Re-enables the submit control of the screen that sent the request: the input view for a
      // child, the toggles view otherwise.
      if (_State == States.CredentialsChild) {
        sb_AccountFlow_Input_View derivedView = (sb_AccountFlow_Input_View)_CurrentView;
        derivedView.ActionButton.interactable = true;
      }
      else {
        sb_AccountFlow_Toggles_View derivedView = (sb_AccountFlow_Toggles_View)_CurrentView;
        derivedView.SignUpButton.interactable = true;
      }
    }
  }

  /// <summary>
  /// A successful logout leaves the whole storyboard; a failure shows the offline message.
  /// </summary>
  private void HandleAccountLogoutCallback(AccountLogoutCallback callback) {
    if (callback.success) {
      NavigationController.PopStoryboard();
    }
    else {
      ShowInternetConnectivityError(Localization.Get ("accounts.unified.error.offline"));
      DAS.Event("accountflow.logout_failed.internet", string.Empty);
    }
  }

  /// <summary>
  /// A successful email or password update returns to AccountManagement; a failure shows the
  /// offline message.
  /// </summary>
  private void HandleAccountPatchedCallback(AccountPatchedCallback callback) {
    if (callback.success) {
      Initialize(States.AccountManagement);
    }
    else {
      ShowInternetConnectivityError(Localization.Get ("accounts.unified.error.offline"));
      DAS.Event("accountflow.logout_failed.internet", string.Empty);
    }
  }
}
