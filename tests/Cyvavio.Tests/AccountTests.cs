/*
 * Drives the account, first-run and profile screens end to end against `_engine`. Each test builds
 * the services or opens a storyboard prefab, then acts as a user through `UserTap`, input fields
 * and `FrameLoop` frames. It reads the `ToEngineMessage`s the app sent from `_engine.Sent` or
 * `AllSent` and feeds `FromEngineMessage` replies back through `_engine.Deliver`. The helpers
 * below open storyboards by prefab name, press alert buttons, find children by object name and
 * play a car's advertisement into the vehicle pool. Tests keep one order: services first
 * (`LoadAccountService` or a player boot), then screens, then replies. Frames are run only where a
 * screen is pushed or a timer must pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyvavio.DriveEngine;
using Cyvavio.Core.UI;
using Cyvavio.Core.Utilities;
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>
    /// All tests lean on `_engine`, `UserTap`, `InitializeServices` and the boot helpers, none of
    /// which are declared here, so they come through the `EngineTest` base. Several tests also
    /// touch static registries and singletons such as `ApplicationServices`, `GameType`,
    /// `CommanderType` and `SceneDirector.Instance`.
    /// </summary>
    public class AccountTests : EngineTest
    {
        /// <summary>
        /// Empty on purpose: the base constructor runs first by language rule, and anything more a
        /// test needs it builds itself through the helpers below.
        /// </summary>
        public AccountTests()
        {
        }

        // The services made as the app's start makes them, on the drive engine context.
        static AccountService LoadAccountService()
        {
            // The property is read only after `InitializeServices`, so the returned service is the
            // same instance the screens later reach through `ApplicationServices`. That is why a
            // test can subscribe to its events here and still see traffic the screens cause.
            InitializeServices();
            return ApplicationServices.AccountService;
        }

        /// <summary>
        /// Login round trip on the service alone, with no screens. The test checks the outgoing
        /// credentials, then that a login reply raises the login event. It then checks that an
        /// account update both completes the pending data request and fills the existing account
        /// object.
        /// </summary>
        [Fact]
        public void LoginGoesToTheEngineAndItsRepliesLogInAndFillTheAccount()
        {
            var accounts = LoadAccountService();
            var logins = new List<AccountLoginCallback>();
            int updates = 0;
            // Both handlers are attached before anything is sent or delivered. An event raised
            // during a later `Deliver` would otherwise go unseen, and `Assert.Single(logins)`
            // would find nothing.
            accounts.OnAccountLoginCallback += logins.Add;
            accounts.OnAccountDataUpdated += () => updates++;

            // The login message is read right after the call with no frame stepped, so the service
            // sends it synchronously inside the call.
            accounts.LoginWithUsernameAndPassword("ACE", "s3cretpw");
            // `Assert.Single` with a tag filter fails on zero matches and on two, so it catches a
            // duplicate send as well as a missing one. Every test in this file leans on that
            // pattern.
            var login = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.loginWithUsernamePassword).loginWithUsernamePassword;
            Assert.Equal("ACE", login.driverName);
            Assert.Equal("s3cretpw", login.password);

            // The reply's success flag reaches the `OnAccountLoginCallback` subscribers as
            // delivered. The user id is the one the next step asks data for.
            _engine.Deliver(new FromEngineMessage { accountLoginCallback = new AccountLoginCallback("u-2", true, 0) });
            Assert.True(Assert.Single(logins).success);

            accounts.RequestAccountData("u-2");
            // Between the request and the engine's `accountUpdatedCallback`,
            // `IsDataRequestCompleted` reads false; only the callback flips it.
            Assert.False(accounts.IsDataRequestCompleted);
            // `before` is captured before the update arrives so that `Assert.Same` below can prove
            // the callback writes into the existing account object instead of swapping in a new
            // one. Code that keeps the result of `GetCurrentAccount` therefore sees fresh values.
            var before = accounts.GetCurrentAccount();
            _engine.Deliver(new FromEngineMessage { accountUpdatedCallback = new AccountUpdatedCallback("u-2", "p-9", "ACE", "ace@cars.com", true,
                ProfileAccountConnectionState.ProfileAccountConnectionStateValidSession, "active", "2001-03-09", true) });
            // One update callback raises `OnAccountDataUpdated` exactly once. A second raise for
            // the same message would make the count 2.
            Assert.Equal(1, updates);
            Assert.True(accounts.IsDataRequestCompleted);
            Assert.Same(before, accounts.GetCurrentAccount()); // filled in place
            Assert.Equal("ace@cars.com", before.Email);
            // The callback carries the birth date as a year-month-day string, and the account
            // parses it into a `DateTime` with the same year, month and day.
            Assert.Equal(new DateTime(2001, 3, 9), before.DateOfBirth);
        }

        /// <summary>
        /// Sign-up on the service alone. The creation record is filled by hand and sent, and the
        /// outgoing message is checked for the padded birth date string and the mailing-list flag.
        /// A failed creation reply is then checked to reach subscribers with its error code intact.
        /// </summary>
        [Fact]
        public void SignUpSendsTheCollectedAccountWithAPaddedBirthDateAndTheReplyReachesTheScreens()
        {
            var accounts = LoadAccountService();
            var created = new List<AccountCreatedCallback>();
            accounts.OnAccountCreationCallback += created.Add;
            // `GetCurrentAccountCreationData` hands out the service's own creation record, not a
            // copy. Fields set on it are what `CreateAccount` sends, and later screen tests read
            // the same object back after the screens write into it.
            var data = accounts.GetCurrentAccountCreationData();
            data.DriverName = "ACE";
            data.Password = "s3cretpw";
            data.Email = "ace@cars.com";
            data.DOB = new DateTime(2001, 3, 9);
            data.signupForMailingList = true;

            // `CreateAccount` turns `DOB` into a year-month-day string with two-digit month and
            // day, so month 3 and day 9 are sent as 03 and 09.
            accounts.CreateAccount(data);
            var create = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.createAccount).createAccount;
            Assert.Equal("2001-03-09", create.dateOfBirth);
            Assert.Equal("ACE", create.driverName);
            Assert.Equal("ace@cars.com", create.email);
            Assert.True(create.signupForMailingList);

            // A failed creation still reaches `OnAccountCreationCallback`. The reply carries
            // success false and the engine's code 7 unchanged, and the screens decide what to show
            // from these two fields.
            _engine.Deliver(new FromEngineMessage { accountCreatedCallback = new AccountCreatedCallback("u-3", false, 7) });
            var reply = Assert.Single(created);
            Assert.False(reply.success);
            Assert.Equal(7, reply.errorCode);
        }

        /// <summary>
        /// The saved-account list prefab on its own. It is fed two accounts through its data
        /// source, and the test checks each cell's name and coin texts and that tapping a cell
        /// hands its user id to the cell binding's action.
        /// </summary>
        [Fact]
        public void SavedAccountListShowsTheEngineAccountsAndATapPicksTheUserId()
        {
            // The list prefab is instantiated bare, outside any storyboard. One frame lets its
            // components run their first frame before they are read.
            var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/AccountSavedAccountList"));
            FrameLoop.Step();
            var list = go.GetComponent<ListView>();
            var source = go.GetComponent<AccountSavedAccountList_DataSource>();
            // The saved drivers as the engine's savedDriversCallback carries them.
            source.SavedAccounts = new List<SavedAccount> {
                new SavedAccount("u-1", "Guest", 10, "guest"),
                new SavedAccount("u-2", "Ace", 250, "active"),
            };
            // `picked` stays null until a tap hands the cell's user id to `DidPressCellAction`.
            // Replacing the action here means the tap only records the id.
            string picked = null;
            ((AccountSavedAccountList_CellBinding)list.CellBinding).DidPressCellAction = id => picked = id;
            // `ReloadData` comes after both the data source and the action are set, so the cells
            // built read both.
            list.ReloadData();

            Assert.Equal(2, list.Count);
            var guest = (AccountSavedAccountList_ItemCell)list.Get(0);
            // The guest account's stored name is not what shows. The cell shows the localized
            // guest name, upper-cased. Other names are just upper-cased, as the stored `Ace` shows
            // as `ACE`.
            Assert.Equal(Localization.Get("username.guest").ToUpper(), guest.DriverName.text);
            var ace = (AccountSavedAccountList_ItemCell)list.Get(1);
            Assert.Equal("ACE", ace.DriverName.text);
            // The coin count, 250 in the data, is shown as its plain integer text.
            Assert.Equal("250", ace.DriverCoins.text);
            UserTap(ace.CellButton);
            Assert.Equal("u-2", picked);
        }
    

        // The account storyboard, made from its prefab by the name the profile storyboard gives it.
        static Cyvavio.UI.Storyboard OpenAccountStoryboard()
        {
            // `PrefabCache` maps the storyboard's name to a `Resources` path. This helper fails
            // the test if the name is not registered, whereas `OpenStoryboard` below falls back to
            // `UIPrefabs/`.
            string path;
            Assert.True(new Cyvavio.AppResources.PrefabCache().TryGetPath("Account_Storyboard_OD", out path));
            var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path));
            // Five frames let the storyboard build and show its first view controller, so callers
            // can read `VisibleViewController` straight away.
            FrameLoop.Run(5);
            return go.GetComponent<Cyvavio.UI.Storyboard>();
        }

        /// <summary>
        /// Forgot-password flow inside the account storyboard. An address without a dot after the
        /// domain is refused with an alert and nothing is sent. A good address is sent with the
        /// spinner showing. The engine's success reply ends the spinner, and its alert's OK returns
        /// to the login screen.
        /// </summary>
        [Fact]
        public void ForgotPasswordRefusesAMalformedAddressSendsAGoodOneAndTheReplyGoesBackToLogin()
        {
            // Services are made before the storyboard opens, because its screens reach the account
            // service through `ApplicationServices`.
            var accounts = LoadAccountService();
            var storyboard = OpenAccountStoryboard();
            UserTap(((AccountHome_ViewController)storyboard.VisibleViewController()).LoginButton);
            // Thirty frames after each tap that pushes a screen give the push time to finish. The
            // cast on `VisibleViewController` that follows throws if the expected screen is not
            // yet the visible one.
            FrameLoop.Run(30);
            var login = (AccountLogin_ViewController)storyboard.VisibleViewController();
            UserTap(login.ForgotPasswordButton);
            FrameLoop.Run(30);
            var forgot = (AccountForgotPassword)storyboard.VisibleViewController();

            forgot.PasswordRecoveryEmailInputField.text = "ace@cars";
            // The refusal is local: no `forgotPassword` message goes out and an `AlertView` opens
            // under the screen instead.
            UserTap(forgot.SendButton);
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.forgotPassword);
            // Exactly one alert, the refusal. Its buttons are searched with inactive ones included
            // (`true`), and the OK is found by its object name.
            var refused = Assert.Single(forgot.GetComponentsInChildren<Cyvavio.Core.UI.Navigation.AlertView>());
            UserTap(refused.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == "_OKButton")); // its OK closes it
            // One frame lets the refusal's alert close. Without it, the later `Assert.Single` on
            // alerts would see two.
            FrameLoop.Step();

            forgot.PasswordRecoveryEmailInputField.text = "ace@cars.com";
            UserTap(forgot.SendButton);
            // Only the well-formed address gets a `forgotPassword` message, carrying the address
            // as typed.
            Assert.Equal("ace@cars.com", Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.forgotPassword).forgotPassword.email);
            // The spinner shows from the send until the engine replies.
            Assert.True(forgot.SpinnerPanel.activeSelf);

            _engine.Deliver(new FromEngineMessage { forgotPasswordCallback = new ForgotPasswordCallback(true, 0) });
            // The reply turns the spinner off before the success alert is looked for.
            Assert.False(forgot.SpinnerPanel.activeSelf);
            // A successful reply opens its own alert. Its OK, followed by the push frames, takes
            // the flow back to the login screen.
            var sent = Assert.Single(forgot.GetComponentsInChildren<Cyvavio.Core.UI.Navigation.AlertView>());
            UserTap(sent.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == "_OKButton"));
            FrameLoop.Run(30);
            Assert.IsType<AccountLogin_ViewController>(storyboard.VisibleViewController());
        }
    

        /// <summary>
        /// The sign-up's email and password screens, entered mid-flow. Each refuses bad input with
        /// the validator's invalid colour and leaves the record's field null. Good input is written
        /// to the shared creation record, and the confirmation shows what was kept, with nothing
        /// created yet.
        /// </summary>
        [Fact]
        public void SignUpEmailAndPasswordScreensRefuseBadInputAndTheConfirmationShowsWhatWasKept()
        {
            var accounts = LoadAccountService();
            // `data` is the same creation record the sign-up screens write into, so the checks
            // below can read what each screen kept.
            var data = accounts.GetCurrentAccountCreationData();
            data.DriverName = "RACER1"; // from the name check screen before
            var storyboard = OpenAccountStoryboard();
            // The flow starts at the email screen. `InstantiateViewControllerWithIdentifier`
            // builds it by its storyboard id, and `PushViewController` shows it without going
            // through the earlier screens.
            var emailScreen = (AccountSignupEmail_ViewController)storyboard.InstantiateViewControllerWithIdentifier("CreateAccountEmail");
            storyboard.PushViewController(emailScreen, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade);
            FrameLoop.Run(30);

            emailScreen.EmailAddressInputField.text = "racer1@cars";
            // `OnSubmit(null)` submits the field as the keyboard's submit would. The screen
            // validates on submit and reports through `StatusText`.
            emailScreen.EmailAddressInputField.OnSubmit(null);
            Assert.Equal(InputValidator.GetInvalidColor(), emailScreen.StatusText.color);
            // A refused address never reaches the record: `Email` stays null.
            Assert.Null(data.Email);
            emailScreen.EmailAddressInputField.text = "racer1@cars.com";
            // A good address is stored, and the screen pushes the password screen on its own. The
            // frames after the submit let that push finish.
            emailScreen.EmailAddressInputField.OnSubmit(null);
            FrameLoop.Run(30);

            var passwordScreen = (AccountSignupPassword_ViewController)storyboard.VisibleViewController();
            passwordScreen.PasswordInputField.text = "Racer1"; // the driver name
            passwordScreen.PasswordInputField.OnSubmit(null);
            // The refusal shows the validator's invalid colour, and `data.Password` stays null;
            // only an accepted password is written to the record.
            Assert.Equal(InputValidator.GetInvalidColor(), passwordScreen.StatusText.color);
            Assert.Null(data.Password);
            passwordScreen.PasswordInputField.text = "s3cretpw";
            // An accepted password is stored, and the flow moves on to the confirmation.
            passwordScreen.PasswordInputField.OnSubmit(null);
            FrameLoop.Run(30);

            var confirmation = (AccountSignupConfirmation_ViewController)storyboard.VisibleViewController();
            // The confirmation shows the name and email kept in the record. The password is
            // checked in the record, not on screen.
            Assert.Equal("RACER1", confirmation.DriverNameText.text);
            Assert.Equal("racer1@cars.com", confirmation.EmailText.text);
            Assert.Equal("s3cretpw", data.Password);
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.createAccount); // not before Create
        }
    

        /// <summary>
        /// Opens a storyboard prefab by name, resolved through `PrefabCache` or, when the cache
        /// does not know it, taken as a path under `UIPrefabs/`. A given `node` is set as the
        /// initial node before any frame runs, so the storyboard builds that screen first instead
        /// of its default.
        /// </summary>
        static Cyvavio.UI.Storyboard OpenStoryboard(string name, string node = null)
        {
            string path;
            if (!new Cyvavio.AppResources.PrefabCache().TryGetPath(name, out path)) path = "UIPrefabs/" + name;
            var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path));
            var storyboard = go.GetComponent<Cyvavio.UI.Storyboard>();
            if (node != null) storyboard.SetAlternativeInitalNode(node);
            FrameLoop.Run(5);
            return storyboard;
        }

        /// <summary>
        /// Taps the button named `button` on the single `AlertView` under the screen, inactive
        /// buttons included, then steps one frame so the alert can close. It fails if the screen
        /// has no alert or more than one, or if the name does not match exactly one button.
        /// </summary>
        static void Press(Component screen, string button)
        {
            var alert = Assert.Single(screen.GetComponentsInChildren<Cyvavio.Core.UI.Navigation.AlertView>());
            UserTap(alert.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == button));
            FrameLoop.Step();
        }

        // Signed in as ACE, with the avatar the manage screen shows.
        AccountService SignedIn()
        {
            // The service comes first, so the callback below has a service to fill.
            var accounts = LoadAccountService();
            // A valid-session account update fills the current account. The manage screens then
            // find a signed-in driver whose name and user id they put into the messages they send.
            _engine.Deliver(new FromEngineMessage { accountUpdatedCallback = new AccountUpdatedCallback("u-2", "p-9", "ACE", "ace@cars.com", true,
                ProfileAccountConnectionState.ProfileAccountConnectionStateValidSession, "active", "2001-03-09", true) });
            Cyvavio.Core.UI.Components.ThemeSystem.Create(); // the avatar's image is picked through the theme's cache
            // The `ResourceCache` component is added on its own scene object right after the theme
            // is created, so both exist before any storyboard opens.
            new GameObject("ResourceCache").AddComponent<ResourceCache>();
            return accounts;
        }

        /// <summary>
        /// Manage Account opens on its password entry. A wrong password sends a verify, and the
        /// engine's refusal leaves the entry showing. A right one leads to the manage home. There,
        /// logout needs confirming, and a failed logout reply leaves the driver on the home with
        /// only an error alert.
        /// </summary>
        [Fact]
        public void ManageAccountAsksThePasswordFirstAndLogsOutOnlyWhenTheEngineSaysSo()
        {
            SignedIn();
            // No node is given, so the storyboard's default first screen, the password entry,
            // shows before any setting can be reached.
            var storyboard = OpenStoryboard("ManageAccount_Storyboard_OD");
            var enter = (ManageAccountEnterPassword_ViewController)storyboard.VisibleViewController();
            enter.PasswordInputField.text = "wr0ngpw";
            enter.PasswordInputField.OnSubmit(null);
            // The verify carries the signed-in driver's name from the account data; only the
            // password comes from the field.
            var verify = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.verifyUsernamePassword).verifyUsernamePassword;
            Assert.Equal("ACE", verify.driverName);
            Assert.Equal("wr0ngpw", verify.password);
            Assert.True(enter.SpinnerPanel.activeSelf);
            // The verify is answered with an `accountLoginCallback`. Success false with code 2
            // ends the spinner and keeps the entry screen visible.
            _engine.Deliver(new FromEngineMessage { accountLoginCallback = new AccountLoginCallback("u-2", false, 2) });
            Assert.False(enter.SpinnerPanel.activeSelf);
            Assert.Same(enter, storyboard.VisibleViewController());
            // The refusal's alert is closed with its Cancel button. `Press` fails if it is not the
            // only alert on the screen.
            Press(enter, "_CancelButton");
            enter.PasswordInputField.text = "s3cretpw";
            enter.PasswordInputField.OnSubmit(null);
            // The right password's success reply is followed by the push frames, after which the
            // manage home is visible.
            _engine.Deliver(new FromEngineMessage { accountLoginCallback = new AccountLoginCallback("u-2", true, 0) });
            FrameLoop.Run(30);
            var home = (ManageAccountHome_ViewController)storyboard.VisibleViewController();

            // Tapping logout only opens the confirming alert; nothing is sent until its OK is
            // pressed.
            UserTap(home.LogoutButton);
            Press(home, "_OKButton"); // confirm
            // The logout message carries the user id from the account data delivered in
            // `SignedIn`.
            Assert.Equal("u-2", Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.logout).logout.userId);
            Assert.True(home.SpinnerPanel.activeSelf);
            // A failed logout reply (success false, code -1) ends the spinner but logs nobody out.
            _engine.Deliver(new FromEngineMessage { accountLogoutCallback = new AccountLogoutCallback("u-2", false, -1) });
            Assert.False(home.SpinnerPanel.activeSelf);
            Press(home, "_OKButton"); // the error only says so
            Assert.Same(home, storyboard.VisibleViewController());
        }

        /// <summary>
        /// Change Email on the manage home. A malformed address is marked red and not sent. A good
        /// one goes out as an account update with an empty password. The engine's success returns
        /// to the home, whose buttons still push their screens.
        /// </summary>
        [Fact]
        public void ChangeEmailRefusesAMalformedAddressSendsAGoodOneAndGoesBackOnTheEnginesYes()
        {
            SignedIn();
            // Starting at `ManageAccountHome` skips the password entry that the default node would
            // show.
            var storyboard = OpenStoryboard("ManageAccount_Storyboard_OD", "ManageAccountHome");
            var home = (ManageAccountHome_ViewController)storyboard.VisibleViewController();
            UserTap(home.EmailButton);
            FrameLoop.Run(30);
            var email = (ManageAccountChangeEmail_ViewController)storyboard.VisibleViewController();
            email.EmailAddressInputField.text = "ace@cars";
            email.EmailAddressInputField.OnSubmit(null);
            // This screen marks a refusal with plain `Color.red`, not the `InputValidator` colour
            // the sign-up screens use.
            Assert.Equal(Color.red, email.StatusText.color);
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.updateAccount);
            email.EmailAddressInputField.text = "ace@race.com";
            email.EmailAddressInputField.OnSubmit(null);
            var update = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.updateAccount).updateAccount;
            Assert.Equal("ace@race.com", update.email);
            // An email change sends the password field as an empty string alongside the new
            // address.
            Assert.Equal("", update.password);
            // A successful patch reply is followed by the frames that take the screen back to the
            // manage home.
            _engine.Deliver(new FromEngineMessage { accountPatchedCallback = new AccountPatchedCallback("u-2", true, 0) });
            FrameLoop.Run(30);
            // `home` is read again from `VisibleViewController` after the return rather than
            // reused, and `Assert.IsType` fails if the home is not what shows.
            home = Assert.IsType<ManageAccountHome_ViewController>(storyboard.VisibleViewController());
            UserTap(home.PasswordButton); // the home's buttons work on the home made anew
            FrameLoop.Run(30);
            Assert.IsType<ManageAccountChangePassword_ViewController>(storyboard.VisibleViewController());
        }

        /// <summary>
        /// Change Password refuses a password equal to the driver name with the invalid colour and
        /// no update sent. A good one is sent as an account update, and an engine refusal keeps the
        /// screen with the network-unavailable text.
        /// </summary>
        [Fact]
        public void ChangePasswordRefusesTheDriverNameAndStaysWhenTheEngineRefuses()
        {
            SignedIn();
            var storyboard = OpenStoryboard("ManageAccount_Storyboard_OD", "ManageAccountHome");
            UserTap(((ManageAccountHome_ViewController)storyboard.VisibleViewController()).PasswordButton);
            FrameLoop.Run(30);
            var password = (ManageAccountChangePassword_ViewController)storyboard.VisibleViewController();
            password.PasswordInputField.text = "Ace"; // the driver name
            password.PasswordInputField.OnSubmit(null);
            Assert.Equal(InputValidator.GetInvalidColor(), password.StatusText.color);
            // A locally refused password sends no `updateAccount`.
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.updateAccount);
            password.PasswordInputField.text = "n3wsecret";
            password.PasswordInputField.OnSubmit(null);
            // An accepted password goes out as `updateAccount.password`.
            Assert.Equal("n3wsecret", Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.updateAccount).updateAccount.password);
            // A failed patch, success false with code 3, keeps the password screen visible and
            // puts the general network-unavailable text in `StatusText`.
            _engine.Deliver(new FromEngineMessage { accountPatchedCallback = new AccountPatchedCallback("u-2", false, 3) });
            FrameLoop.Run(30);
            Assert.Same(password, storyboard.VisibleViewController());
            Assert.Equal(Localization.Get("general.networkUnavailable"), password.StatusText.text);
        }

        /// <summary>
        /// The saved drivers list inside the account flow. Opening it asks the engine for the saved
        /// drivers, and the reply fills the list. Tapping a driver logs in by user id. The
        /// following account data makes the app ask for that profile, and the profile's arrival
        /// ends the spinner and sets the local profile.
        /// </summary>
        [Fact]
        public void SavedDriversAreAskedOfTheEngineAndATapLogsInThatDriverAndLoadsItsProfile()
        {
            LoadAccountService();
            var storyboard = OpenAccountStoryboard();
            UserTap(((AccountHome_ViewController)storyboard.VisibleViewController()).LoginButton);
            FrameLoop.Run(30);
            UserTap(((AccountLogin_ViewController)storyboard.VisibleViewController()).SavedDriversButton);
            FrameLoop.Run(30);
            var saved = (AccountSavedAccounts_ViewController)storyboard.VisibleViewController();
            // Opening the screen sends `getSavedDrivers` exactly once.
            Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.getSavedDrivers);

            // The reply fills the list view directly; no frames run before the count is read.
            _engine.Deliver(new FromEngineMessage { savedDriversCallback = new SavedDriversCallback(new[] {
                new SavedAccount("u-1", "Guest", 10, "guest"), new SavedAccount("u-2", "Ace", 250, "active") }) });
            Assert.Equal(2, saved.savedAccountsListView.Count);
            UserTap(((AccountSavedAccountList_ItemCell)saved.savedAccountsListView.Get(1)).CellButton);
            // A saved driver is logged in by user id, not by name and password, and the spinner
            // shows from the tap.
            Assert.Equal("u-2", Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.loginWithUserId).loginWithUserId.userId);
            Assert.True(saved.SpinnerPanel.activeSelf);

            _engine.Deliver(new FromEngineMessage { accountUpdatedCallback = new AccountUpdatedCallback("u-2", "p-9", "ACE", "ace@cars.com", true,
                ProfileAccountConnectionState.ProfileAccountConnectionStateValidSession, "active", "2001-03-09", true) });
            // The account data arriving after the tap triggers one `requestProfileData`, so the
            // tap's chain runs login, account data, profile data.
            Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.requestProfileData);
            _engine.Deliver(new FromEngineMessage { profileUpdatedCallback = new ProfileUpdatedCallback(9, "p-9", "ACE", 0, 250,
                new ulong[0], new ushort[0], new ushort[0], new ushort[0], 0, new PlayerSettings(), 0, new uint[0]) });
            // Only the profile update ends the spinner, completing the chain; it also makes `p-9`
            // the local profile's id.
            Assert.False(saved.SpinnerPanel.activeSelf);
            Assert.Equal("p-9", ApplicationServices.ProfileService.GetLocalProfile().ProfileUuid);
        }

        /// <summary>
        /// Sign Up from the account home while a profile is loaded. The choice screen offers the
        /// profile's name, upper-cased, in its use-existing button. Choosing it fills the creation
        /// record for guest migration with that name and the current profile id before moving to
        /// the name check.
        /// </summary>
        [Fact]
        public void SignUpFromAccountHomeCarriesTheGuestProfileIntoTheAccountsCreation()
        {
            SignedIn();
            // The local profile is renamed so the choice screen has a name to show in its label.
            ApplicationServices.ProfileService.GetLocalProfile().SetName("Guest7");
            var storyboard = OpenAccountStoryboard();
            UserTap(((AccountHome_ViewController)storyboard.VisibleViewController()).SignupButton);
            FrameLoop.Run(30);
            var choice = Assert.IsType<AccountNewOrExisting_ViewController>(storyboard.VisibleViewController());
            var useExisting = Part<Cyvavio.UI.OverdriveButton>(choice, "UseExistingButton");
            // The button's label is the localized template with the profile name upper-cased, so
            // `Guest7` is shown as `GUEST7`.
            Assert.Equal(string.Format(Localization.Get("account.newOrExistingScreen.useGuestButtonText"), "GUEST7"), useExisting.TextLabel);

            UserTap(useExisting);
            FrameLoop.Run(30);
            Assert.IsType<AccountNameCheck>(storyboard.VisibleViewController());
            var data = ApplicationServices.AccountService.GetCurrentAccountCreationData();
            // Using the existing profile sets `migrateGuestAccount`, copies the upper-cased name,
            // and takes the profile id `p-9` delivered in `SignedIn`.
            Assert.True(data.migrateGuestAccount);
            Assert.Equal("GUEST7", data.DriverName);
            Assert.Equal("p-9", data.ProfileId);
        }

        /// <summary>
        /// The logout confirmation alert on the manage home. It shows confirm and cancel texts with
        /// its close button hidden, and Cancel closes it without sending a logout.
        /// </summary>
        [Fact]
        public void TheLogoutAlertLabelsItsButtonsAndCancelKeepsTheDriverIn()
        {
            SignedIn();
            var storyboard = OpenStoryboard("ManageAccount_Storyboard_OD", "ManageAccountHome");
            var home = (ManageAccountHome_ViewController)storyboard.VisibleViewController();
            UserTap(home.LogoutButton);
            var alert = Assert.Single(home.GetComponentsInChildren<Cyvavio.Core.UI.Navigation.AlertView>());
            // The texts are compared with the key strings exactly as they stand in the alert's
            // `Text` components.
            Assert.Equal("cyvavioButton.confirm", Part<UnityEngine.UI.Text>(alert, "_OKButton").text);
            Assert.Equal("cyvavioButton.cancel", Part<UnityEngine.UI.Text>(alert, "_CancelButton").text);
            // The close button is inactive, so Cancel and OK are the only ways out of the alert.
            Assert.False(Part<UnityEngine.UI.Button>(alert, "_CloseButton").gameObject.activeSelf);
            Press(home, "_CancelButton");
            // After Cancel no alert is left under the home, and no logout message has been sent.
            Assert.Empty(home.GetComponentsInChildren<Cyvavio.Core.UI.Navigation.AlertView>());
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.logout);
        }

        /// <summary>
        /// The first run's login, and the account creation pushed from chapter select, each open
        /// their nested storyboard, which starts on the shared account screen.
        /// </summary>
        [Fact]
        public void FirstRunLoginAndAccountCreationOpenTheirStoryboards()
        {
            LoadAccountService();
            // Starting at `OnboardingProfileChoiceSb`, the login button pushes a nested storyboard
            // whose own first screen is the same `AccountLogin_ViewController` the account
            // storyboard uses.
            var ftue = OpenStoryboard("FTUE_Storyboard_OD", "OnboardingProfileChoiceSb");
            UserTap(((OnboardingProfileCreationHome_ViewController)ftue.VisibleViewController()).LoginButton);
            FrameLoop.Run(30);
            var login = Assert.IsType<OnboardingAccountLogin_Storyboard>(ftue.VisibleViewController());
            Assert.IsType<AccountLogin_ViewController>(login.VisibleViewController());

            // Account creation, as the chapter select's account overlay pushes it.
            var chapters = OpenStoryboard("ChapterSelect_Storyboard_OD", "OnboardingAccountCreationSb");
            // The nested creation storyboard starts on the name check, the first sign-up step.
            var creation = Assert.IsType<OnboardingAccountCreation_Storyboard>(chapters.VisibleViewController());
            Assert.IsType<AccountNameCheck>(creation.VisibleViewController());
        }

        /// <summary>
        /// The profile's name change screen. It opens filled with the profile's name, marks a
        /// too-short name red without sending, and sends a good name with `setName`.
        /// </summary>
        [Fact]
        public void ChangeNameShowsTheProfileNameRefusesATooShortOneAndSendsAGoodOne()
        {
            LoadAccountService();
            // Profile data goes in before the screen opens, so the field is filled from the
            // profile's current name.
            _engine.Deliver(new FromEngineMessage { profileUpdatedCallback = new ProfileUpdatedCallback(9, "p-9", "ACE", 0, 250,
                new ulong[0], new ushort[0], new ushort[0], new ushort[0], 0, new PlayerSettings(), 0, new uint[0]) });
            var storyboard = OpenStoryboard("Profile_Storyboard_OD", "NameChange");
            var change = (AccountChangeName_ViewController)storyboard.VisibleViewController();
            Assert.Equal("ACE", change.DriverNameInputField.text);

            change.DriverNameInputField.text = "AB";
            // The OK button validates the same way as submitting: two letters are marked red and
            // no `setName` is sent.
            UserTap(change.OkButton);
            Assert.Equal(Color.red, change.StatusText.color);
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.setName);
            change.DriverNameInputField.text = "RACER2";
            change.DriverNameInputField.OnSubmit(null);
            // Submitting by Enter sends `setName` with the name as typed.
            Assert.Equal("RACER2", Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.setName).setName.name);
        }

        /// <summary>
        /// Taps the single button with that object name anywhere under the screen, inactive ones
        /// included, then runs 30 frames for any push it causes. It fails if the name is missing or
        /// repeated.
        /// </summary>
        static void Tap(Component screen, string button)
        {
            UserTap(screen.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == button));
            FrameLoop.Run(30);
        }

        /// <summary>
        /// The first run, reached from Home's dev settings. The start screen leads to the sound
        /// check, whose play button posts the sound event. The continue prompt appears only after
        /// the clip's wait. Continue leads to the welcome, which posts its caster emotion, and the
        /// welcome's Learn More opens the Guide, whose bar leads back to the welcome.
        /// </summary>
        [Fact]
        public void FirstRunFromTheDevSettingsGoesFromTheStartThroughTheSoundCheckToTheWelcomeWhoseGuideBacksToIt()
        {
            // From the player's boot, dev features on: Home's settings, their dev button, its FTUE button.
            StandInSetDevFeaturesEnabled(1);
            // The boot returns Home, and its `NavigationController` is used to follow each screen
            // pushed after it.
            var nav = BootPlayerToHome().NavigationController;
            // Each button is looked up on whatever is visible after the previous tap, so the three
            // names must be pressed in this order. Sixty frames after each tap cover the push.
            foreach (var button in new[] { "_SettingsButton", "_devButton", "FTUEButton" })
            {
                UserTap(Part<UnityEngine.UI.Button>(nav.VisibleViewController(), button));
                FrameLoop.Run(60);
            }
            // The FTUE storyboard is pushed whole onto Home's navigation and shows its start
            // screen first.
            var storyboard = Assert.IsType<FTUE_Storyboard>(nav.VisibleViewController());
            var start = (OnboardingStartScreen_VC_OD)storyboard.VisibleViewController();
            UserTap(Part<UnityEngine.UI.Button>(start, "_PrimaryButton"));
            FrameLoop.Run(30);

            var sound = (OnboardingTurnonSound_VC_OD)storyboard.VisibleViewController();
            // `Sent` is cleared so that `Assert.Single` below sees only the audio message the play
            // button posts.
            _engine.Sent.Clear();
            // `tapped` holds the game time of the tap, to measure the prompt's wait against.
            float tapped = Time.time;
            UserTap(Part<UnityEngine.UI.Button>(sound, "_InitialPlayButton"));
            // The sound event goes out inside an `audioMessageUnion` as part of the tap itself,
            // before any frame runs.
            var played = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.audioMessageUnion).audioMessageUnion.postAudioEvent;
            Assert.Equal(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx__Turn_On_Your_Sound, played.audioEvent);
            FrameLoop.Run(30);
            var prompt = sound.GetComponentsInChildren<UnityEngine.UI.Text>(true).Single(t => t.name == "_SoundCompletePrompt");
            Assert.False(prompt.gameObject.activeSelf); // until the clip has played
            // `RunUntil` steps frames, at most 1000, until the prompt shows. The time check then
            // proves the prompt waited at least 3.4 seconds of game time after the tap, rather
            // than a fixed number of frames.
            FrameLoop.RunUntil(() => prompt.gameObject.activeSelf, 1000);
            Assert.True(Time.time >= tapped + 3.4f);
            UserTap(Part<UnityEngine.UI.Button>(sound, "_ContinueButton"));
            FrameLoop.Run(30);

            var welcome = (OnboardingWelcome_VC_OD)storyboard.VisibleViewController();
            // `AllSent` is searched here because `Sent` was cleared before the sound screen.
            // `Posted` requires the welcome's emotion to be there exactly once.
            Posted(_engine.AllSent, Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.PaOnboardingWelcome);

            // Learn More: the Guide, whose bar shows the one back, to the Welcome.
            UserTap(Part<UnityEngine.UI.Button>(welcome, "_LearnMoreButton"));
            FrameLoop.Run(60);
            Assert.IsType<Guide_ViewController>(storyboard.VisibleViewController());
            // `FindObjectsOfType` searches the whole scene. The filter on `BackButtonHidden` must
            // leave exactly one bar, or `Assert.Single` fails.
            UserTap(Assert.Single(UnityEngine.Object.FindObjectsOfType<Cyvavio.UI.NavigationBar>(), b => !b.BackButtonHidden).BackButton);
            FrameLoop.Run(60);
            Assert.IsType<OnboardingWelcome_VC_OD>(storyboard.VisibleViewController());
        }

        /// <summary>
        /// The first run's new-driver screen. A too-short name marks the field red. A good name
        /// without a birthday gets an alert and sends nothing. With both set, Done sends the
        /// upper-cased name and the padded birthday, marks the first run passed and shows the
        /// welcome.
        /// </summary>
        [Fact]
        public void NewDriverNeedsAGoodNameAndABirthdayThenSendsThemAndWelcomesTheDriver()
        {
            LoadAccountService();
            // The welcome's avatar needs the theme and a `ResourceCache` in the scene before the
            // storyboard opens.
            Cyvavio.Core.UI.Components.ThemeSystem.Create(); // the welcome's avatar image is picked through the theme's cache
            new GameObject("ResourceCache").AddComponent<ResourceCache>();
            var storyboard = OpenStoryboard("FTUE_Storyboard_OD", "OnboardingProfileChoiceSb");
            UserTap(((OnboardingProfileCreationHome_ViewController)storyboard.VisibleViewController()).NewDriverbutton);
            FrameLoop.Run(30);
            var driver = (OnboardingProfileCreationNewDriver_ViewController)storyboard.VisibleViewController();

            driver.DriverNameInputField.text = "ab";
            Tap(driver, "_DoneButton");
            // Refusal shows on the field's own image colour, red, and the screen stays.
            Assert.Equal(Color.red, driver.DriverNameInputField.image.color);
            driver.DriverNameInputField.text = "racer3";
            Tap(driver, "_DoneButton");
            // The alert's OK only closes it; no `setName` follows, so the name waits for the date.
            Press(driver, "_OKButton"); // pick a birthday first
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.setName);

            driver.DatePickerField.date = new DateTime(2001, 3, 9);
            Tap(driver, "_DoneButton");
            // The name is sent upper-cased, and the birthday uses the same two-digit month and day
            // as `CreateAccount`, so month 3 and day 9 go out as 03 and 09.
            Assert.Equal("RACER3", Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.setName).setName.name);
            Assert.Equal("2001-03-09", Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.setDateOfBirth).setDateOfBirth.dateOfBirth);
            // Passing this screen marks the first run as passed on `SceneDirector.Instance` and
            // pushes the welcome.
            Assert.True(SceneDirector.Instance.HasPassedFTUE);
            Assert.IsType<WelcomeCommander_VC_OD>(storyboard.VisibleViewController());
        }

        /// <summary>
        /// The sign-up name check. Typing upper-cases the name and checks it after a delay. A
        /// too-short name only gets the hint and no request. A submitted name is checked with the
        /// engine, and Continue shows only while the engine reports the name free. Continue then
        /// stores the name and moves to the birthday.
        /// </summary>
        [Fact]
        public void NameCheckRefusesAShortNameAsksTheEngineAndContinuesOnlyWhenTheNameIsFree()
        {
            var accounts = LoadAccountService();
            var storyboard = OpenStoryboard("Account_Storyboard_OD", "NameCheck");
            var check = (AccountNameCheck)storyboard.VisibleViewController();
            // `typed` holds the time of typing, so the wait below outlasts the check delay.
            // `RunUntil`'s 1000 is only a frame cap.
            float typed = Time.time;
            check.DriverNameInputField.text = "ab"; // typed: upper-cased, checked half a second later
            FrameLoop.RunUntil(() => Time.time > typed + 0.6f, 1000);
            Assert.Equal("AB", check.DriverNameInputField.text);
            // Two letters get the hint text and no `checkName`: the engine is not asked about a
            // name this short.
            Assert.Equal(Localization.Get("account.nameCheckScreen.userNameHintText"), check.StatusText.text);
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.checkName);

            check.DriverNameInputField.text = "racer9";
            check.DriverNameInputField.OnSubmit(null);
            // Submitting sends `checkName` at once with the upper-cased name.
            Assert.Equal("RACER9", Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.checkName).checkName.name);
            _engine.Deliver(new FromEngineMessage { nameAvailabilityCallback = new NameAvailabilityCallback(true, false, "RACER9") });
            // Each reply replaces the last. The second flag false hides Continue, and the same
            // reply with it true shows Continue again.
            Assert.False(check.ContinueButton.gameObject.activeSelf); // taken
            _engine.Deliver(new FromEngineMessage { nameAvailabilityCallback = new NameAvailabilityCallback(true, true, "RACER9") });
            Assert.True(check.ContinueButton.gameObject.activeSelf);
            UserTap(check.ContinueButton);
            FrameLoop.Run(30);
            // Continue writes the checked name into the creation record and pushes the date of
            // birth screen.
            Assert.Equal("RACER9", accounts.GetCurrentAccountCreationData().DriverName);
            Assert.IsType<AccountDateOfBirth_ViewController>(storyboard.VisibleViewController());
        }

        /// <summary>
        /// The sign-up confirmation. Create shows only once the terms are accepted. It sends the
        /// record with the mailing-list choice and shows the spinner. The engine's success marks
        /// the first run passed and moves on to the email confirmation.
        /// </summary>
        [Fact]
        public void SignUpConfirmationCreatesOnlyOnceTheTermsAreAcceptedAndSendsTheMailingListChoice()
        {
            var accounts = LoadAccountService();
            var data = accounts.GetCurrentAccountCreationData();
            data.DriverName = "RACER1";
            data.Email = "racer1@cars.com";
            data.Password = "s3cretpw";
            data.DOB = new DateTime(2001, 3, 9);
            var storyboard = OpenStoryboard("Account_Storyboard_OD", "CreateAccountConfirmation");
            var confirmation = (AccountSignupConfirmation_ViewController)storyboard.VisibleViewController();
            // Create is hidden when the confirmation opens. Setting the toggles' `isOn` directly
            // is enough to show it, with no tap.
            Assert.False(confirmation.CreateAccountButton.gameObject.activeSelf);
            confirmation.KeepMeUpdatedToggle.isOn = true;
            confirmation.PolicyTermsToggle.isOn = true;
            Assert.True(confirmation.CreateAccountButton.gameObject.activeSelf);

            UserTap(confirmation.CreateAccountButton);
            var create = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.createAccount).createAccount;
            // `signupForMailingList` follows the keep-me-updated toggle set above; the record
            // itself never set it.
            Assert.True(create.signupForMailingList);
            Assert.Equal("RACER1", create.driverName);
            Assert.True(confirmation.SpinnerPanel.activeSelf);
            // The success reply is followed by the push frames. The first run is then marked
            // passed, and the email confirmation shows.
            _engine.Deliver(new FromEngineMessage { accountCreatedCallback = new AccountCreatedCallback("u-5", true, 0) });
            FrameLoop.Run(30);
            Assert.True(SceneDirector.Instance.HasPassedFTUE);
            Assert.IsType<AccountEmailConfirmation_ViewController>(storyboard.VisibleViewController());
        }

        /// <summary>
        /// Returns the one component of type `T` under the screen whose object name matches,
        /// inactive ones included. `Single` throws on none or on duplicates, so the tests depend on
        /// these names staying unique within a screen.
        /// </summary>
        static T Part<T>(Component screen, string name) where T : Component
        {
            return screen.GetComponentsInChildren<T>(true).Single(c => c.name == name);
        }

        /// <summary>
        /// Returns the one `casterEmotion` message carrying the given event, failing on zero or
        /// two. A caller can then answer it with an `emotionServiceCompleteResponse` using its
        /// `callbackId`.
        /// </summary>
        static Cyvavio.DriveEngine.EmotionService.CasterEmotion Posted(IEnumerable<ToEngineMessage> sent, Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent emotion)
        {
            return Assert.Single(sent, m => m.GetTag() == ToEngineMessage.Tag.casterEmotion && m.casterEmotion.emotionEvent == emotion).casterEmotion;
        }

        // What the vehicle plug-in does while the app scans: it calls the handler the pool gave it with a car's
        // advertisement, from its own thread; the app copies it out there and goes on on the main thread.
        internal static void Heard(ulong uuId, ushort firmware, BatteryState battery, int rssi)
        {
            // The handler is read by reflection from a private static field of `VehiclePool`, with
            // `GetValue(null)` since the field is static. A renamed field makes this helper fail
            // at run time, not at compile time.
            var handler = (Delegate)typeof(Cyvavio.Models.VehiclePool).GetField("nativeDiscoveryOnSingletonHandler", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            // Only the fields the scan reads are set. The car is reported disconnected, with an
            // empty name.
            var ad = new Cyvavio.Bridge.AdvertisementData { FirmwareVersion = firmware, RSSI = rssi, BatteryState = battery, ConnectionState = ConnectionState.Disconnected, UTF8Name = "" };
            // The struct is copied into unmanaged memory in the layout the plug-in passes.
            // `fDeleteOld` is false because the block is freshly allocated, so there is no earlier
            // content to release.
            var ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(ad));
            System.Runtime.InteropServices.Marshal.StructureToPtr(ad, ptr, false);
            handler.DynamicInvoke(uuId, UpdateType.Appeared, ptr);
            // The block is freed as soon as the handler returns. This works because the handler
            // copies the advertisement out before returning.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
            // One frame lets the part of the handling that goes on on the main thread run before
            // the caller checks the screen.
            FrameLoop.Step();
        }

        // The first run's welcome, its Get Started pressed: the cars-on-charger screen, whose prompt the engine
        // has played to its end.
        OnboardingPromptCharge_VC_OD OpenCarsOnCharger(out Cyvavio.UI.Storyboard storyboard)
        {
            // Services first; the charger screen's car views and prompts go through them.
            LoadAccountService();
            Cyvavio.DispatchQueue.MainThreadDispatchQueue.Initialize(); // as DriveEngine.Initialize hooks it to the run loop
            // The type registry is refreshed before the update is delivered. Types 8 and 9 are the
            // ids that the car tests put in the upper half of each `uuId`.
            Cyvavio.Models.Vehicle.RefreshVehicleTypes();
            _engine.Deliver(new FromEngineMessage { updateVehicleTypes = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateVehicleTypes(new[] {
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(8, "groundshock", "Groundshock", "", "", default(MG.VehicleClass)),
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(9, "skull", "Skull", "", "", default(MG.VehicleClass)) }) });
            storyboard = OpenStoryboard("FTUE_Storyboard_OD", "OnboardingWelcomeSb");
            // The storyboard starts at the welcome, and Get Started lands on the cars-on-charger
            // screen.
            Tap(storyboard.VisibleViewController(), "_GetStartedButton");
            var screen = (OnboardingPromptCharge_VC_OD)storyboard.VisibleViewController();
            // On arrival the header shows its key with a leading `#`, and Skip is hidden.
            Assert.Equal("#ftue.promptCharge.putCarsOnCharger", Part<UnityEngine.UI.Text>(screen, "_HeaderText").text);
            Assert.False(Part<Cyvavio.UI.OverdriveButton>(screen, "_SkipSetupButton").gameObject.activeSelf);
            var prompt = Posted(_engine.Sent, Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingDiscoverHardwareStart01);
            _engine.Deliver(new FromEngineMessage { emotionServiceCompleteResponse = new Cyvavio.DriveEngine.EmotionService.EmotionServiceCompleteResponse(
                prompt.callbackId, default(Cyvavio.DriveEngine.EmotionService.CallbackStatusType)) });
            return screen;
        }

        /// <summary>
        /// The cars-on-charger screen moves on only when the nearest car of each needed type is on
        /// its charger. A far car of a type on its charger does not count while the nearer one is
        /// off. When both are on, the valid emotion is posted, Skip hides, and both views show
        /// their down image.
        /// </summary>
        [Fact]
        public void CarsOnChargerWaitsForBothNearestCarsOnTheirChargersBeforeItMovesOn()
        {
            Cyvavio.UI.Storyboard storyboard;
            var screen = OpenCarsOnCharger(out storyboard);
            var skip = Part<Cyvavio.UI.OverdriveButton>(screen, "_SkipSetupButton");
            // Skip showing is how the test sees that the answered prompt has let the scan begin.
            Assert.True(skip.gameObject.activeSelf); // the scan has started
            // Each `uuId` puts a type id from `OpenCarsOnCharger` in its upper 32 bits and a
            // distinct low part. For example, `8UL << 32 | 0x61` is `0x0000000800000061`, type 8,
            // groundshock.
            const ulong groundshock = 8UL << 32 | 0x61, skull = 9UL << 32 | 0x62, farSkull = 9UL << 32 | 0x63;
            // The last argument is the signal strength in dBm: -40 is stronger than -50, which is
            // stronger than -90. The skull at -50 is therefore taken over the one at -90.
            Heard(groundshock, 3387, BatteryState.Charging, -40);
            Heard(skull, 3387, BatteryState.None, -50); // off its charger
            Heard(farSkull, 3387, BatteryState.Charging, -90); // on one, but the nearer skull is the one picked
            // Groundshock on its charger already shows its down image, but with the picked skull
            // off its charger Skip stays and the valid emotion is not posted.
            Assert.True(Part<OverdriveImage>(Part<FTUEVehicleView>(screen, "_GroundShockView"), "_VehicleImageDown").gameObject.activeSelf);
            Assert.True(skip.gameObject.activeSelf);
            Assert.DoesNotContain(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.casterEmotion
                && m.casterEmotion.emotionEvent == Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingDiscoverHardwareValid);

            // The same skull heard again, now charging, completes the pair. The valid emotion is
            // then found exactly once, Skip hides and the skull's view shows its down image.
            Heard(skull, 3387, BatteryState.Charging, -50);
            Posted(_engine.Sent, Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingDiscoverHardwareValid);
            Assert.False(skip.gameObject.activeSelf);
            Assert.True(Part<OverdriveImage>(Part<FTUEVehicleView>(screen, "_SkullView"), "_VehicleImageDown").gameObject.activeSelf);
        }

        /// <summary>
        /// Firmware update on the charger screen. The car that reports firmware the app doesn't
        /// bundle is asked to update once the valid prompt is answered. Progress reports move its
        /// bar. Completion fills both bars, shows Continue and posts the continue prompt, and
        /// Continue leads on to profile creation.
        /// </summary>
        [Fact]
        public void FirmwareUpdatesTheCarThatNeedsItAsThePluginReportsThenGoesOnToTheProfile()
        {
            Cyvavio.UI.Storyboard storyboard;
            var screen = OpenCarsOnCharger(out storyboard);
            const ulong groundshock = 8UL << 32 | 0x71, skull = 9UL << 32 | 0x72;
            Heard(groundshock, 0x2000, BatteryState.Charging, -40); // firmware the app doesn't bundle
            Heard(skull, 3387, BatteryState.Charging, -50);
            // Both cars charging posts the valid emotion. Its completion is delivered next, and
            // the update starts only after it.
            var valid = Posted(_engine.Sent, Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.OnboardingDiscoverHardwareValid);
            _engine.Deliver(new FromEngineMessage { emotionServiceCompleteResponse = new Cyvavio.DriveEngine.EmotionService.EmotionServiceCompleteResponse(
                valid.callbackId, default(Cyvavio.DriveEngine.EmotionService.CallbackStatusType)) });
            var car = Cyvavio.Models.Vehicle.VehicleForUuId(groundshock);
            // `VehicleForUuId` finds the car by the same `uuId` it was heard with.
            Assert.True(car.FirmwareUpdating); // asked of the plug-in
            Assert.Equal("#ftue.promptCharge.updateStarted", Part<UnityEngine.UI.Text>(screen, "_HeaderText").text);

            // The plug-in's progress and completion reports, as its handlers receive them.
            var statics = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
            // Found by name and exact parameter types as private static methods. A changed
            // signature makes `GetMethod` return null and the `Invoke` below throw.
            var progress = typeof(Cyvavio.Models.Vehicle).GetMethod("OnFirmwareUpdateProgress", statics, null, new[] { typeof(ulong), typeof(float) }, null);
            var completed = typeof(Cyvavio.Models.Vehicle).GetMethod("OnFirmwareUpdateCompleted", statics, null, new[] { typeof(ulong), typeof(FirmwareUpdateStatus) }, null);
            progress.Invoke(null, new object[] { groundshock, 0.3f });
            // Two progress reports, 0.3 then 0.6. After the frames the bar shows the latest, 0.6,
            // not their sum.
            progress.Invoke(null, new object[] { groundshock, 0.6f });
            FrameLoop.Run(60);
            var bar = Part<FTUEVehicleView>(screen, "_GroundShockView").ProgressBar;
            // Compared to three decimal places, since the bar's value is a float.
            Assert.Equal(0.6f, bar.value, 3);
            // Continue stays hidden while a car is still updating.
            Assert.False(Part<Cyvavio.UI.OverdriveButton>(screen, "_ContinueButton").gameObject.activeSelf);

            // Success for groundshock ends its update. The frame cap of 1000 bounds the wait for
            // Continue.
            completed.Invoke(null, new object[] { groundshock, FirmwareUpdateStatus.Success });
            FrameLoop.RunUntil(() => Part<Cyvavio.UI.OverdriveButton>(screen, "_ContinueButton").gameObject.activeSelf, 1000); // the skull needs none: its bar just fills
            Assert.Equal(1f, bar.value);
            Assert.Equal(1f, Part<FTUEVehicleView>(screen, "_SkullView").ProgressBar.value);
            // Once both bars are full the header reads its looks-great key, and the continue
            // prompt emotion has been posted.
            Assert.Equal("#ftue.promptCharge.looksGreat", Part<UnityEngine.UI.Text>(screen, "_HeaderText").text);
            Posted(_engine.Sent, Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.PaOnboardingTapContinueToProceed);

            Tap(screen, "_ContinueButton");
            // Going through Continue records the diagnostic sequence as not skipped, and profile
            // creation shows.
            Assert.False(SceneDirector.Instance.OnboardingDirector.SkippedDiagnosticSequence);
            Assert.IsType<OnboardingProfileCreationHome_ViewController>(storyboard.VisibleViewController());
        }

        /// <summary>
        /// The onboarding director after a full boot. Outside a campaign game its phase is
        /// complete. A local, hosted tournament game on the campaign's game type puts it in the
        /// driving tutorial with a restricted carpool. Once six cars at level 2 make the profile
        /// rank 6, setting the phase again goes through FTUE to complete, disables the director and
        /// fires the completion event.
        /// </summary>
        [Fact]
        public void OnboardingDirectorPutsANewDriversCampaignGameInTheDrivingTutorialAndCompletesPastRankFive()
        {
            // The game types the shipped campaign's missions name, from the engine.
            GameType.RefreshGameTypes();
            // Game definition 6 is the one the lobby below names through `gameDefinitionId`.
            _engine.Deliver(new FromEngineMessage { updateGameTypes = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameTypes(new[] {
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameDefinition(6, 2, "Race", "laps", new string[0], new int[0]) }) });
            // The engine's commander 0, the id the engine stand-in gives a commander name it was not given.
            CommanderType.SetCommanderType(new CommanderType(new Cyvavio.DriveEngine.ExternalInterface.MetaGame.Commander()));
            // Everything after the registries are filled runs inside `try`, so the `finally`
            // clears them even when an assertion fails. Later tests would otherwise inherit these
            // game types, the commander and the current campaign.
            try
            {
                var profiles = ApplicationServices.ProfileService;
                BootPlayer();
                EngineNoStarsYet(profiles);
                // Each frame reports the engine state and checks for Home. The assertion fails if
                // Home is not reached within 3600 frames.
                Assert.True(FrameLoop.RunUntil(() => { UnityPlayer.Player.ReportEngineState(); return UnityPlayer.Player.HomeReached(); }, 3600));
                var director = SceneDirector.Instance.OnboardingDirector;
                Assert.True(director.enabled);
                Assert.Equal(OnboardingDirector.OnboardingPhase.Complete, director.CurrentPhase); // outside a campaign game

                // A campaign game that the local player hosts.
                _engine.Deliver(new FromEngineMessage { newPlayerData = new Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData(
                    0, Cyvavio.DriveEngine.GamePlayerType.Host, 0, "host", "", 0, 0, "", 0, new Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll()) });
                // Player 0 is the host from the player data just delivered. The lobby has one slot
                // (`numObjects` 1) holding that player, with definition 6 and `isLocal` true.
                // Every per-slot array has length 1 to match.
                _engine.Deliver(new FromEngineMessage { gameLobbyUpdate = new GameLobbyUpdate {
                    numObjects = 1, gameId = 7, gameLobbyState = Cyvavio.DriveEngine.GameService.GameLobbyState.CollectingData,
                    hostState = Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.InLobby, lobbyType = Cyvavio.DriveEngine.GameService.GameLobbyType.Tournament,
                    gameDefinitionId = 6, valueToReach = 5, isLocal = true,
                    vehicleIds = new ulong[1], assignmentStates = new Cyvavio.DriveEngine.VehicleAssignmentState[1],
                    connectionStates = new Cyvavio.DriveEngine.VehicleConnectionState[1], batteryStates = new Cyvavio.DriveEngine.VehicleBatteryState[1],
                    firmwareStates = new byte[1], vehicleLevels = new byte[1], gamePlayerIds = new byte[] { 0 }, slotIds = new byte[] { 0 },
                    clientLobbyStates = new[] { (uint)Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby },
                    connectionTypes = new Cyvavio.DriveEngine.NetworkService.ConnectionType[1], teamIds = new sbyte[1],
                    activeMutators = new MG.MutatorData[0], roadMapFileName = "" } });
                Assert.Equal(OnboardingDirector.OnboardingPhase.DrivingTutorial, director.CurrentPhase); // the first mission is next
                // `OrderBy` makes the check independent of the order in which the director keeps
                // its carpool.
                Assert.Equal(new byte[] { 8, 9 }, director.RestrictedCarpool.OrderBy(b => b));

                // The engine reports six cars at level 2: rank 6. Home, entered again, sets the phase.
                var phases = new List<OnboardingDirector.OnboardingPhase>();
                // Subscribed only after the lobby, so `phases` holds just the changes the rank
                // step makes.
                director.OnPhaseChanged += phases.Add;
                // Loop bound 14 gives models 8 to 13: six deliveries, one car each.
                for (byte model = 8; model < 14; model++)
                    _engine.Deliver(new FromEngineMessage { vehicleDataUpdated = new VehicleDataUpdated(model, 100, 2, 0, 200, 1, 0, 0, 0) });
                Assert.Equal(6u, ApplicationServices.ProfileService.GetLocalProfile().GetRank());
                // Setting the phase again, now at rank 6, steps through FTUE to Complete, disables
                // the director and fires `onboarding.complete` once.
                director.SetOnboardingPhase();
                Assert.Equal(new[] { OnboardingDirector.OnboardingPhase.FTUE, OnboardingDirector.OnboardingPhase.Complete }, phases);
                Assert.False(director.enabled);
                Assert.Equal("onboarding.complete", Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.fireEvent).fireEvent.eventName);
            }
            finally
            {
                // Clears the statics filled at the start of the test.
                GameType.GetGameTypes().Clear();
                CommanderType.GetCommanderTypes().Clear();
                CampaignData.CurrentCampaign = null;
            }
        }

        /// <summary>
        /// The profile's account button and Manage Account's email button labels. A guest sees the
        /// sign-up and login keys joined. After valid account data the same button reads logout.
        /// Manage Account opens on its password entry, and a verified password leads to its home,
        /// whose email button reads its key.
        /// </summary>
        [Fact]
        public void TheProfilesAccountButtonAndManageAccountsEmailButtonReadTheirLabels()
        {
            var home = BootPlayerToHome();
            UserTap(home.GetComponentInChildren<ProgressionOverlayView>().ProfileButton);
            FrameLoop.Run(60);
            // The profile storyboard is pushed onto Home's navigation and shows `ProfileHome`
            // first; both casts are checked by type.
            var profile = Assert.IsType<ProfileHome_ViewController>(Assert.IsType<Profile_Storyboard>(home.NavigationController.VisibleViewController()).VisibleViewController());
            // `label` reads the `OverdriveText`'s `DisplayText`, the text the button shows, here
            // the keys as they stand.
            System.Func<Component, string> label = button => button.GetComponentInChildren<Cyvavio.UI.OverdriveText>().DisplayText;
            var account = Part<Cyvavio.UI.OverdriveButton>(profile, "_AccountSignupLogoutButton");
            // A guest sees both keys joined by ` / `.
            Assert.Equal("cyvavioButton.signUp / cyvavioButton.login", label(account));

            // The engine's answer to the account data the profile asked for: a driver logged in, who may log out or manage the account.
            Assert.Contains(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.requestAccountData);
            _engine.Deliver(new FromEngineMessage { accountUpdatedCallback = new AccountUpdatedCallback("u-2", "p-9", "ACE", "ace@cars.com", true,
                ProfileAccountConnectionState.ProfileAccountConnectionStateValidSession, "active", "2001-03-09", true) });
            // The same button relabels in place once the session is valid; no new screen is built.
            Assert.Equal("cyvavioButton.logout", label(account));
            UserTap(Part<Cyvavio.UI.OverdriveButton>(profile, "_ManageAccountButton"));
            FrameLoop.Run(60);
            var manage = Assert.IsType<ManageAccount_Storyboard>(profile.NavigationController.VisibleViewController());
            // Manage Account opens on its password entry here too, before its home.
            var enter = Assert.IsType<ManageAccountEnterPassword_ViewController>(manage.VisibleViewController());
            enter.PasswordInputField.text = "s3cretpw";
            enter.PasswordInputField.OnSubmit(null);
            Assert.Contains(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.verifyUsernamePassword);
            _engine.Deliver(new FromEngineMessage { accountLoginCallback = new AccountLoginCallback("u-2", true, 0) });
            FrameLoop.Run(60);
            // A successful verify leads to the manage home.
            var manageHome = Assert.IsType<ManageAccountHome_ViewController>(manage.VisibleViewController());
            Assert.Equal("account.manageAccountHomeScreen.changeEmailButton", label(manageHome.EmailButton));
        }

        // From the player's boot on a clean machine, Home's dev row to the second system's Home (SecondSystemsHomeOnACleanMachine),
        // whose PROFILE promo (a cell of the engine's quest rules, which its carousel asks for) pushes the profile.
        sb_Profile_ViewController SecondSystemsProfileFromHomesPromo()
        {
            // The second system's Home after a clean boot; its navigation is used for every screen
            // after it.
            var sbHome = SecondSystemsHomeOnACleanMachine();
            var nav = sbHome.NavigationController;
            // The delivered quest rule becomes a carousel cell, which is found by the rule id it
            // was built from.
            _engine.Deliver(new FromEngineMessage { questRulesUpdated = new QuestRulesUpdated(new[] {
                new QuestRule("promo-profile", false, "home.promo.profile.title", "", "", "HomeNoticeTitleCaptionView", "profile") }) });
            UserTap(sbHome.GetComponentsInChildren<HomeCarouselViewCell>().Single(c => c.RuleId == "promo-profile").CellButton);
            FrameLoop.Run(60);
            // The second system shows its current screen through `NavigationView.ViewController`,
            // not `VisibleViewController`, and the other second-system tests read it that way too.
            return Assert.IsType<sb_Profile_ViewController>(nav.NavigationView.ViewController);
        }

        // The second system's bar's back button, as a user taps it.
        static void BarsBack(Cyvavio.Core.UI.Navigation.NavigationController nav)
        {
            // Taps the first `Button` under the foreground view's `navbar` subview, so the bar's
            // back button must be its first button.
            UserTap(nav.ForegroundView.GetSubview("navbar").GetComponentInChildren<UnityEngine.UI.Button>());
            FrameLoop.Run(60);
        }

        /// <summary>
        /// The second system's profile. Its medals screen has a panel for each medal, and a panel
        /// opens the medal's detail with its upper-cased name and XP. The bar returns to the
        /// profile. The avatar screen saves the male choice to the engine and returns to the
        /// profile, and the bar's back from the profile reaches Home.
        /// </summary>
        [Fact]
        public void TheSecondSystemsProfilePromoOpensTheProfileWhoseMedalsAndAvatarGoBackToItAndItsBarsBackToHome()
        {
            var profile = SecondSystemsProfileFromHomesPromo();
            var nav = profile.NavigationController;
            _engine.Deliver(new FromEngineMessage { updateMedals = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateMedals(new[] { // the later start's table
                new Cyvavio.DriveEngine.ExternalInterface.MetaGame.Medal(801, 1, 0, 50, false, true, "medal801", "img801", "") }) });

            UserTap(Part<UnityEngine.UI.Button>(profile, "_MedalsButton"));
            FrameLoop.Run(60);
            var medals = Assert.IsType<sb_Medals_ViewController>(nav.NavigationView.ViewController);
            // Medal panels are told apart from the screen's other buttons by having an `IconImage`
            // child.
            var panels = medals.GetComponentsInChildren<Cyvavio.UI.OverdriveButton>().Where(b => b.transform.Find("IconImage") != null).ToList();
            Assert.Equal(MedalType.GetSortedMedalList().Count, panels.Count); // a panel for each medal
            // Panels follow the sorted medal list, so medal 801's panel sits at its index in that
            // list.
            UserTap(panels[MedalType.GetSortedMedalList().FindIndex(m => m.MedalId == 801)]);
            FrameLoop.Run(30);
            var detail = Assert.IsType<sb_MedalsDetail_Modal>(nav.ModalView.ViewController);
            // The title is the medal's name upper-cased, and the XP text comes from the 50 in its
            // data.
            Assert.Equal("MEDAL801", Part<UnityEngine.UI.Text>(detail, "_MedalTitle").text);
            Assert.Equal("XP: 50", Part<UnityEngine.UI.Text>(detail, "_MedalXPCount").text);
            UserTap(Part<UnityEngine.UI.Button>(detail, "_ExitButton"));
            FrameLoop.Run(30);
            // Exit closes the modal first; the bar's back then leaves medals for the profile,
            // which is read again as the shown screen.
            BarsBack(nav);
            profile = Assert.IsType<sb_Profile_ViewController>(nav.NavigationView.ViewController);

            // The avatar: the male one picked is saved to the engine, and the screen goes back to the profile.
            UserTap(Part<UnityEngine.UI.Button>(profile, "_AvatarSelectButton"));
            FrameLoop.Run(60);
            var avatar = Assert.IsType<sb_AvatarSelect_ViewController>(nav.NavigationView.ViewController);
            UserTap(Part<UnityEngine.UI.Button>(avatar, "_MaleButton"));
            // `Last` reads the most recent `setAvatarPaperDoll`, and the male choice carries
            // character 2.
            Assert.Equal(2, _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.setAvatarPaperDoll).setAvatarPaperDoll.avatarPaperDoll.character);
            FrameLoop.Run(60);
            // Sixty frames after the choice, the profile is the shown screen again.
            profile = Assert.IsType<sb_Profile_ViewController>(nav.NavigationView.ViewController);

            BarsBack(nav);
            // From the profile the bar's back reaches the second system's Home.
            Assert.IsType<sb_Home_ViewController>(nav.NavigationView.ViewController);
        }

        /// <summary>
        /// The second system's account screens. A login is sent with the name upper-cased, and its
        /// refusal opens an alert in the foreground. A full sign-up through name check, birthday,
        /// email, password and the terms sends the same fields as the first system's sign-up, and
        /// the email confirmation's Continue returns to Home.
        /// </summary>
        [Fact]
        public void TheSecondSystemsAccountScreensSendALoginAndASignUpAsTheFirstSystemsAndTheSignUpGoesBackToHome()
        {
            var profile = SecondSystemsProfileFromHomesPromo();
            var nav = profile.NavigationController;
            UserTap(Part<UnityEngine.UI.Button>(profile, "_AccountSignupLogoutButton")); // a guest's sign up / login
            FrameLoop.Run(60);
            var accountHome = Assert.IsType<sb_AccountHome_ViewController>(nav.NavigationView.ViewController);

            // A login: the name, upper-cased, and the password go to the engine, which refuses them: its alert, drawn over the bar; the bar goes back.
            UserTap(accountHome.LoginButton);
            // The login screen is pushed onto the same navigation as the account home.
            FrameLoop.Run(60);
            var login = Assert.IsType<sb_AccountLogin_ViewController>(nav.NavigationView.ViewController);
            login.DriverNameInputField.text = "ace";
            login.PasswordInputField.text = "s3cretpw";
            UserTap(login.LoginButton);
            // The lowercase name is sent upper-cased; the password goes as typed.
            var sent = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.loginWithUsernamePassword).loginWithUsernamePassword;
            Assert.Equal("ACE", sent.driverName);
            Assert.Equal("s3cretpw", sent.password);
            // Refused with code 2 and an empty user id.
            _engine.Deliver(new FromEngineMessage { accountLoginCallback = new AccountLoginCallback("", false, 2) });
            FrameLoop.Run(30);
            // The alert is one of the foreground view's subviews; the check then compares its
            // sibling index with the navbar's.
            var alert = Assert.Single(nav.ForegroundView.GetSubviews().OfType<Cyvavio.Core.UI.Navigation.AlertView>());
            Assert.True(alert.transform.GetSiblingIndex() > nav.ForegroundView.GetSubview("navbar").transform.GetSiblingIndex(), "the alert is drawn beneath the bar");
            UserTap(Part<UnityEngine.UI.Button>(alert, "_OKButton"));
            FrameLoop.Run(30);
            // After the alert's OK, the bar's back returns to the account home.
            BarsBack(nav);
            accountHome = Assert.IsType<sb_AccountHome_ViewController>(nav.NavigationView.ViewController);

            // A sign-up: a new driver's free name, birthday, e-mail and password, and the terms accepted, go to the engine.
            UserTap(accountHome.SignupButton);
            // Sign Up leads to the new-or-existing choice, and its new-account button to the name
            // check.
            FrameLoop.Run(60);
            UserTap(Part<UnityEngine.UI.Button>(Assert.IsType<sb_AccountNewOrExisting_ViewController>(nav.NavigationView.ViewController), "NewAccountButton"));
            FrameLoop.Run(60);
            var check = Assert.IsType<sb_AccountNameCheck_ViewController>(nav.NavigationView.ViewController);
            check.DriverNameInputField.text = "racer9";
            // Setting the text is enough to send `checkName` here, with no submit, and `Last`
            // takes the newest one.
            Assert.Equal("RACER9", _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.checkName).checkName.name);
            // Only a free-name reply lets the Continue tap below go on to the birthday.
            _engine.Deliver(new FromEngineMessage { nameAvailabilityCallback = new NameAvailabilityCallback(true, true, "RACER9") });
            UserTap(check.ContinueButton);
            FrameLoop.Run(60);
            var dob = Assert.IsType<sb_AccountDOB_ViewController>(nav.NavigationView.ViewController);
            // The birthday is set on the picker directly.
            dob.datePicker.date = new DateTime(2001, 3, 9);
            UserTap(dob.ContinueButton);
            FrameLoop.Run(60);
            var email = Assert.IsType<sb_AccountEmail_ViewController>(nav.NavigationView.ViewController);
            email.EmailAddressInputField.text = "racer9@cars.com";
            email.EmailAddressInputField.OnSubmit(null);
            FrameLoop.Run(60);
            var password = Assert.IsType<sb_AccountPassword_ViewController>(nav.NavigationView.ViewController);
            password.PasswordInputField.text = "s3cretpw";
            password.PasswordInputField.OnSubmit(null);
            FrameLoop.Run(60);
            // The confirmation follows once the password is accepted.
            var confirmation = Assert.IsType<sb_AccountConfirmation_ViewController>(nav.NavigationView.ViewController);
            confirmation.PolicyTermsToggle.isOn = true;
            UserTap(confirmation.CreateAccountButton);
            var create = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.createAccount).createAccount;
            // The four fields are compared as one array; the birthday has a two-digit month and
            // day.
            Assert.Equal(new[] { "RACER9", "racer9@cars.com", "s3cretpw", "2001-03-09" }, new[] { create.driverName, create.email, create.password, create.dateOfBirth });
            // Only the terms toggle was set, so the mailing-list choice stays false.
            Assert.False(create.signupForMailingList);

            // The engine creates it: the e-mail confirmation's Continue goes back to Home.
            _engine.Deliver(new FromEngineMessage { accountCreatedCallback = new AccountCreatedCallback("u-5", true, 0) });
            // The success reply is followed by the push frames, after which the email confirmation
            // shows; its Continue returns to Home.
            FrameLoop.Run(60);
            UserTap(Assert.IsType<sb_AccountEmailConfirmation_ViewController>(nav.NavigationView.ViewController).ContinueButton);
            FrameLoop.Run(60);
            Assert.IsType<sb_Home_ViewController>(nav.NavigationView.ViewController);
        }

        /// <summary>
        /// With the engine's New_Account_Flow toggle on, the profile's account button opens the
        /// account flow. Its choice shows the login and new-driver keys, and its back, shown
        /// because it came from the profile, leads through the profile to Home.
        /// </summary>
        [Fact]
        public void WithTheEnginesNewAccountFlowTheProfilesAccountButtonShowsTheAccountFlowWhoseBackGoesBackThroughTheProfileToHome()
        {
            var flow = SecondSystemsAccountFlowFromTheProfile();
            var nav = flow.NavigationController;
            // The two-button view's texts are read by object name, top then bottom.
            var choice = flow.GetComponentInChildren<sb_AccountFlow_VTwoButton_View>();
            Assert.Equal(new[] { "accounts.unified.login", "accounts.unified.newDriver" },
                new[] { "_TopButtonText", "_BottomButtonText" }.Select(t => Part<UnityEngine.UI.Text>(choice, t).text));

            UserTap(Part<UnityEngine.UI.Button>(flow, "_BackButton")); // shown: the flow came from the profile
            FrameLoop.Run(60);
            Assert.IsType<sb_Profile_ViewController>(nav.NavigationView.ViewController);
            // After the flow's back, the profile is shown, and the bar's back from there reaches
            // Home.
            BarsBack(nav);
            Assert.IsType<sb_Home_ViewController>(nav.NavigationView.ViewController);
        }

        /// <summary>
        /// The account flow's login. Its forgotten-password recovery sends the address in a
        /// `forgotPassword` and returns to the login with the recovery text. A wrong login there is
        /// refused, and its message stays showing.
        /// </summary>
        [Fact]
        public void TheAccountFlowsLoginForgotPasswordRecoverSendsTheEnginesRecoveryMailAndAWrongLoginsMessageStays()
        {
            var flow = SecondSystemsAccountFlowFromTheProfile();
            UserTap(flow.GetComponentInChildren<sb_AccountFlow_VTwoButton_View>().TopButton); // Login
            FrameLoop.Run(60);
            UserTap(flow.GetComponentInChildren<sb_AccountFlow_Input_View>().MessageButton); // its forgotten password
            FrameLoop.Run(60);
            // The recovery view is a new `sb_AccountFlow_Input_View`, so it is looked up again
            // after the tap.
            var recovery = flow.GetComponentInChildren<sb_AccountFlow_Input_View>();
            recovery.LeftInputField.text = "ace@cars.com";
            UserTap(recovery.ActionButton);
            // `AllSent` with `Single`: exactly one recovery request over the whole run, carrying
            // the typed address.
            Assert.Equal("ace@cars.com", _engine.AllSent.Single(m => m.GetTag() == ToEngineMessage.Tag.forgotPassword).forgotPassword.email);
            FrameLoop.Run(60);
            var login = flow.GetComponentInChildren<sb_AccountFlow_Input_View>();
            Assert.True(login != recovery && login.RightInputField.gameObject.activeSelf); // back on the login: driver name and password
            // Back on the login, the message reads the recovery key's localized text.
            Assert.Equal(Localization.Get("accounts.unified.error.recovery"), login.MessageText.text);

            // A wrong login: the engine refuses it, and its message still reads a second later.
            login.LeftInputField.text = "ace";
            login.RightInputField.text = "wrongpw";
            UserTap(login.ActionButton);
            // The login is sent exactly once.
            Assert.Single(_engine.AllSent, m => m.GetTag() == ToEngineMessage.Tag.loginWithUsernamePassword);
            _engine.Deliver(new FromEngineMessage { accountLoginCallback = new AccountLoginCallback("", false, 2) });
            FrameLoop.Run(30);
            Assert.True(login.MessageText.gameObject.activeInHierarchy);
            // Thirty frames after the refusal the message is still active, and it reads the
            // login-failed text.
            Assert.Equal(Localization.Get("accounts.unified.error.loginFailed"), login.MessageText.text);
        }

        // The second system's profile's account button, on an engine that turns New_Account_Flow on: the account flow.
        sb_AccountFlow_ViewController SecondSystemsAccountFlowFromTheProfile()
        {
            // The profile is reached through Home's promo, as in the tests above.
            var profile = SecondSystemsProfileFromHomesPromo();
            var nav = profile.NavigationController;
            // The toggle is delivered before the account button is tapped, so the tap opens
            // `sb_AccountFlow_ViewController` instead of `sb_AccountHome_ViewController`.
            _engine.Deliver(new FromEngineMessage { featureToggles = new FeatureToggles(new[] { new FeatureToggle("New_Account_Flow", true) }) });
            UserTap(Part<UnityEngine.UI.Button>(profile, "_AccountSignupLogoutButton"));
            FrameLoop.Run(60);
            return Assert.IsType<sb_AccountFlow_ViewController>(nav.NavigationView.ViewController);
        }

        /// <summary>
        /// An adult's sign-up in the account flow. A pointer down on the name field slides the flow
        /// up. Name and birthday fields feed a name check, then email and password. Only the first
        /// toggle shows, and tapping it lets Sign Up send the account, whose creation leads back to
        /// the profile.
        /// </summary>
        [Fact]
        public void AnAdultSignsUpInTheSecondSystemsAccountFlowFromTheProfileWhichSlidesUpAsATextFieldIsTapped()
        {
            var flow = SecondSystemsAccountFlowFromTheProfile();
            var nav = flow.NavigationController;
            UserTap(flow.GetComponentInChildren<sb_AccountFlow_VTwoButton_View>().BottomButton); // a new driver
            FrameLoop.Run(30);

            // The name field tapped: the flow slides up over the keyboard. A free name and a grown-up's birthday.
            var nameAndBirthday = flow.GetComponentInChildren<sb_AccountFlow_Input_View>();
            // The name field is active in the hierarchy before the pointer event is sent to it.
            Assert.True(nameAndBirthday.LeftInputField.gameObject.activeInHierarchy);
            UnityEngine.EventSystems.ExecuteEvents.Execute(nameAndBirthday.LeftInputField.gameObject,
                new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
            // A pointer down sent straight to the field, as a tap starts, moves the slide
            // container to a local y above 0.
            Assert.True(Part<Transform>(flow, "_SlideContainerRootGameObj").localPosition.y > 0);
            nameAndBirthday.LeftInputField.text = "racer9";
            nameAndBirthday.MonthInputField.text = "3";
            nameAndBirthday.DayInputField.text = "9";
            // Month, day and year are separate fields, and single-digit month and day are sent
            // padded to two digits.
            nameAndBirthday.YearInputField.text = "2001";
            UserTap(nameAndBirthday.ActionButton);
            var name = _engine.Sent.Last(m => m.GetTag() == ToEngineMessage.Tag.checkName).checkName.name;
            // The reply echoes the name as sent, so the test need not know how the flow cased it.
            _engine.Deliver(new FromEngineMessage { nameAvailabilityCallback = new NameAvailabilityCallback(true, true, name) });
            FrameLoop.Run(30);

            // The e-mail and password, then the two toggles (an adult in a country with no data collection opt-out): the terms accepted.
            var credentials = flow.GetComponentInChildren<sb_AccountFlow_Input_View>();
            credentials.LeftInputField.text = "racer9@cars.com";
            credentials.RightInputField.text = "s3cretpw";
            // Email and password go in one view, left and right. Its action button leads to the
            // toggles view after the frames.
            UserTap(credentials.ActionButton);
            FrameLoop.Run(30);
            var toggles = flow.GetComponentInChildren<sb_AccountFlow_Toggles_View>();
            // Only `Toggle1` shows for this sign-up, and a tap on it is enough for Sign Up.
            Assert.False(toggles.Toggle2.gameObject.activeInHierarchy);
            Assert.True(toggles.Toggle1.gameObject.activeInHierarchy);
            toggles.Toggle1.OnPointerClick(null); // a user's tap
            UserTap(toggles.SignUpButton);
            var create = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.createAccount).createAccount;
            // `name` is the one the flow sent to the check; the other fields are compared as
            // typed, with the birthday padded.
            Assert.Equal(new[] { name, "racer9@cars.com", "s3cretpw", "2001-03-09" }, new[] { create.driverName, create.email, create.password, create.dateOfBirth });

            // The engine creates it: the welcome's Start goes back to the profile.
            _engine.Deliver(new FromEngineMessage { accountCreatedCallback = new AccountCreatedCallback("u-9", true, 0) });
            // The creation reply is followed by frames until the one-button welcome shows; its
            // Start returns to the profile.
            FrameLoop.Run(30);
            UserTap(flow.GetComponentInChildren<sb_AccountFlow_OneButton_View>().StartButton);
            FrameLoop.Run(60);
            Assert.IsType<sb_Profile_ViewController>(nav.NavigationView.ViewController);
        }
    }
}
