/*
 * Tests screen navigation. NavigationTests writes a small storyboard graph and a prefab list into
 * a temporary resources folder and points UNITY_RESOURCES at it for the test's lifetime. It then
 * walks that graph with segues, pops, goto paths and alerts, recording each screen whose
 * transition ends. StoryboardBackTests boots the full player to its home screen and taps through
 * the app's storyboards, checking that each back button goes one step from the screen shown. Both
 * classes advance time only through FrameLoop, so each assertion after a tap follows a fixed
 * number of frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>
    /// The navigation library as it stands: its own storyboard graph and screens, in a Resources folder of the test's own
    /// (the app's graph and screens join it elsewhere).
    /// </summary>
    public class NavigationTests : PlayerTest, IDisposable
    {
        /// <summary>
        /// root starts at home, and its only edge runs from home to settings, so a segue to any
        /// other node is refused. garage is both a node of root and a storyboard of its own, listed
        /// as pushable, and the goto paths below step into it. default_alert has a prefab but no
        /// node in either storyboard.
        /// </summary>
        const string Graph = @"{
  ""storyboards"": [
    { ""identifier"": ""root"", ""initial"": ""home"", ""nodes"": [""home"", ""settings"", ""garage""], ""edges"": [{ ""src"": ""home"", ""dest"": ""settings"" }] },
    { ""identifier"": ""garage"", ""initial"": ""garage_home"", ""nodes"": [""garage_home"", ""trucks""], ""edges"": [{ ""src"": ""garage_home"", ""dest"": ""trucks"" }] }
  ],
  ""pushable"": [""garage""],
  ""modals"": [],
  ""prefabs"": [
    { ""identifier"": ""home"", ""prefab"": ""UIPrefabs/Home"" },
    { ""identifier"": ""settings"", ""prefab"": ""UIPrefabs/Settings"" },
    { ""identifier"": ""garage_home"", ""prefab"": ""UIPrefabs/GarageHome"" },
    { ""identifier"": ""trucks"", ""prefab"": ""UIPrefabs/Trucks"" },
    { ""identifier"": ""default_alert"", ""prefab"": ""UIPrefabs/Alert"" }
  ]
}";
        /// <summary>
        /// Saved so that Dispose can restore the resources root for later tests.
        /// </summary>
        readonly string _OldRoot = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
        /// <summary>
        /// Identifiers of destination screens, in the order their transitions ended. The handler
        /// that StartNavigation adds fills it.
        /// </summary>
        readonly List<string> _Entered = new List<string>();

        public NavigationTests()
        {
            // The folder holding a temporary file becomes the resources root.
            string root = Path.GetDirectoryName(TempFile("x"));
            Directory.CreateDirectory(Path.Combine(root, "data"));
            File.WriteAllText(Path.Combine(root, "data", "navigation.json"), Graph);
            // Each line pairs a resource path with its component names, separated by a tab. The
            // lines cover the navigation object and every prefab the graph names.
            File.WriteAllLines(Path.Combine(root, "prefabs.tsv"), new[] {
                "UIPrefabs/Navigation\tNavigationController",
                "UIPrefabs/Home\tRectTransform ViewController", "UIPrefabs/Settings\tRectTransform ViewController",
                "UIPrefabs/GarageHome\tRectTransform ViewController", "UIPrefabs/Trucks\tRectTransform ViewController",
                "UIPrefabs/Alert\tAlertView" });
            Environment.SetEnvironmentVariable("UNITY_RESOURCES", root);
            // Clearing the cache keeps loads made under an earlier root from being served here.
            Resources.ClearCache();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("UNITY_RESOURCES", _OldRoot);
            Resources.ClearCache();
        }

        /// <summary>The navigation object as a scene holds it: its prefab, with the scene's serialized values.</summary>
        NavigationController StartNavigation(TransitionType initialTransition)
        {
            var nav = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UIPrefabs/Navigation"))).GetComponent<NavigationController>();
            // Overwrites the serialized fields as a scene would: start at storyboard root, read
            // the graph from navigation, and use the given transition for the first screen. The
            // enum is written as its integer.
            JsonUtility.FromJsonOverwrite("{\"_Initial\":\"root\",\"_JsonPath\":\"navigation\",\"_InitialTransition\":" + (int)initialTransition + "}", nav);
            // The handler is subscribed before Initialize, so the first screen's transition end is
            // recorded too.
            nav.OnTransitionEnded += (src, dest, dir) => _Entered.Add(dest.Identifier);
            nav.Initialize();
            return nav;
        }

        static string CurrentScreen(NavigationController nav) { return nav.NavigationView.ViewController.Identifier; }

        [Fact]
        public void WalksTheStoryboardGraphWithTransitions()
        {
            var nav = StartNavigation(TransitionType.Fade);
            var home = nav.NavigationView;
            // With Fade, the first screen is recorded only once its fade ends, and it is then
            // fully opaque.
            Assert.True(FrameLoop.RunUntil(() => _Entered.Count == 1, 30));
            Assert.Equal(1f, home.GetComponent<CanvasGroup>().alpha);

            nav.Segue("trucks"); // no edge from home
            nav.Segue("settings");
            // Read right after the segue, NavigationView is already the incoming screen, before
            // any frame runs.
            var settings = nav.NavigationView;
            Assert.True(((RectTransform)settings.transform).anchoredPosition.x > 1800); // slides in from the right
            nav.Pop(); // ignored while the slide is running
            Assert.True(FrameLoop.RunUntil(() => _Entered.Count == 2, 30));
            // Once the slide ends, the screen rests at the origin.
            Assert.Equal(Vector2.zero, ((RectTransform)settings.transform).anchoredPosition);
            // The left screen is destroyed a frame later, so one more step is needed before home
            // compares equal to null.
            FrameLoop.Step();
            Assert.True(home == null); // the screen left is destroyed

            // Popping settings returns to home, which becomes the third entry.
            nav.Pop();
            Assert.True(FrameLoop.RunUntil(() => _Entered.Count == 3, 30));
            // A goto path names each storyboard in brackets with its screen, then a screen inside
            // it, with query arguments after the question mark. With no transition it completes at
            // once, so it is checked without running frames.
            nav.Goto("[root]:home/[garage]:garage_home/trucks?tab=monster", TransitionType.None);
            Assert.Equal("trucks", CurrentScreen(nav));
            Assert.Equal("monster", nav.Arguments["tab"]);
            // Pop inside the garage storyboard returns to its initial screen.
            nav.Pop();
            Assert.Equal("garage_home", CurrentScreen(nav));
            nav.Goto("[root]:home/[garage]:garage_home/trucks", TransitionType.None);
            // PopStoryboard leaves the whole garage storyboard at once, back to home in root.
            nav.PopStoryboard();
            Assert.Equal("home", CurrentScreen(nav));
            nav.Pop(); // home is the floor
            // Each goto adds only its final screen, and the last pop at home adds nothing.
            Assert.Equal(new[] { "home", "settings", "home", "trucks", "garage_home", "trucks", "home" }, _Entered);
        }

        /// <summary>
        /// Builds a queued alert with only an OK button. Its Title is what Shown and the answers
        /// report.
        /// </summary>
        static AlertDescription Alert(string title, AlertPriority priority)
        {
            return new AlertDescription { Title = title, Message = "", ButtonFlags = AlertButtonFlag.OK, PolicyFlags = AlertPolicyFlag.Queue, Priority = priority };
        }

        static string Shown(NavigationController nav)
        {
            // SingleOrDefault gives null when no alert is shown, and it throws if two are.
            var alert = nav.ForegroundView.GetSubviews().OfType<AlertView>().SingleOrDefault();
            return alert == null ? null : alert.Title;
        }

        [Fact]
        public void QueuedAlertsShowHighestPriorityFirstAndEachOkAnswersItsOwner()
        {
            var nav = StartNavigation(TransitionType.None);
            var answers = new List<string>();
            AlertActionDelegate answer = (view, button) => answers.Add(view.Title + ":" + button);

            // The alerts arrive as low, high, medium, so priority order differs from arrival
            // order.
            foreach (var alert in new[] { Alert("update", AlertPriority.Low), Alert("server down", AlertPriority.High), Alert("sale", AlertPriority.Medium) })
            {
                nav.ShowAlert(alert, answer);
                FrameLoop.Run(10); // its fade in ends
            }
            // After all three arrive, the high-priority alert is the one shown, even though it
            // came second.
            Assert.Equal("server down", Shown(nav));

            var order = new List<string>();
            // Each OK tap dismisses the alert shown, and the loop records which alert takes its
            // place until none is left.
            while (nav.IsAlertBeingShown)
            {
                order.Add(Shown(nav));
                var alert = nav.ForegroundView.GetSubviews().OfType<AlertView>().Single();
                // The OK button is found by its object name.
                UserTap(alert.GetComponentsInChildren<Button>().Single(b => b.name == "_OKButton"));
                FrameLoop.Run(10);
            }
            Assert.Equal(new[] { "server down", "sale", "update" }, order);
            // Each answer carries its own alert's title, so each OK reached the delegate call for
            // that alert.
            Assert.Equal(new[] { "server down:OK", "sale:OK", "update:OK" }, answers);
        }

        [Fact]
        public void OnlyPersistentAlertsOutliveAScreenChangeAndAnUnqueuedAlertClearsTheQueue()
        {
            var nav = StartNavigation(TransitionType.None);
            AlertActionDelegate none = (view, button) => { };
            var kept = Alert("kept", AlertPriority.Low);
            // Only the first alert gets Persist added to its Queue policy.
            kept.PolicyFlags |= AlertPolicyFlag.Persist;
            nav.ShowAlert(kept, none);
            FrameLoop.Run(10);
            // The second alert has the same priority but no Persist, and it waits behind kept.
            nav.ShowAlert(Alert("dropped", AlertPriority.Low), none);
            FrameLoop.Run(10);

            // The screen change happens with no transition, with one alert showing and one queued.
            nav.Segue("settings", TransitionType.None);
            FrameLoop.Run(10);
            Assert.Equal("kept", Shown(nav));
            nav.DismissAlert(nav.ForegroundView.GetSubviews().OfType<AlertView>().Single());
            Assert.False(nav.IsAlertBeingShown); // the queued one went with the old screen

            // A high-priority queued alert is shown first.
            nav.ShowAlert(Alert("queued", AlertPriority.High), none);
            FrameLoop.Run(10);
            var urgent = Alert("urgent", AlertPriority.Low);
            // Default policy flags carry no Queue flag. The assertions show that this alert is
            // shown at once despite its lower priority, and that dismissing it leaves nothing, so
            // the queued alert was cleared.
            urgent.PolicyFlags = AlertPolicyFlag.Default;
            nav.ShowAlert(urgent, none);
            FrameLoop.Run(10);
            Assert.Equal("urgent", Shown(nav));
            nav.DismissAlert(nav.ForegroundView.GetSubviews().OfType<AlertView>().Single());
            Assert.False(nav.IsAlertBeingShown);
        }
    }

    /// <summary>
    /// The app's storyboards as a user goes through them from the player's boot: a screen gone back to is made
    /// anew from its node, and the bar's back goes one step from the screen shown.
    /// </summary>
    public class StoryboardBackTests : EngineTest
    {
        /// <summary>
        /// Reads a public or non-public instance field by name from the object's runtime type and
        /// casts it. A null from GetField makes GetValue throw, which fails the test.
        /// </summary>
        static T Field<T>(object screen, string name)
        {
            return (T)screen.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).GetValue(screen);
        }

        /// <summary>
        /// Counts the live objects of a type. A count of one shows that a screen gone back to left
        /// no duplicate behind.
        /// </summary>
        static int Alive<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>().Length; }

        /// <summary>The one back button shown: on that storyboard's own bar.</summary>
        static Button BackShown(NavigationController storyboard)
        {
            // Assert.Single with a predicate fails unless exactly one bar in the scene shows its
            // back button. That bar must also be this storyboard's own.
            Assert.Equal(storyboard.NavigationBar, Assert.Single(UnityEngine.Object.FindObjectsOfType<NavigationBar>(), b => !b.BackButtonHidden));
            return storyboard.NavigationBar.BackButton;
        }

        [Fact]
        public void TheGaragesBackGoesOneStepAndACarUpgradesOrItemsShownAgainOpensOneScreenAndItsStoreShowsItsOwnBackAloneAndItsHomesBackGoesHome()
        {
            var home = BootPlayerToHome(("Store", true));
            var root = home.NavigationController;
            UserTap(home.GetComponentInChildren<ProgressionOverlayView>().GarageButton);
            FrameLoop.Run(60);
            BackTappedTwice(BackShown(Assert.IsType<Garage_Storyboard>(root.VisibleViewController()))); // the first visit's back
            FrameLoop.Run(60);
            UserTap(Assert.IsType<Home_ViewController>(root.VisibleViewController()).GetComponentInChildren<ProgressionOverlayView>().GarageButton);
            FrameLoop.Run(60);
            // The garage opened a second time, through home's garage button.
            var garage = Assert.IsType<Garage_Storyboard>(root.VisibleViewController());
            var garageHome = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController());
            foreach (var learn in new[] { "_LearnCarsButton", "_LearnTrucksButton" })
            {
                // Learn Cars, then Learn Trucks, opens a modal over the garage's home; its close closes it.
                UserTap(Field<Button>(garageHome, learn));
                FrameLoop.Run(30);
                var modal = garageHome.PresentedViewController;
                // The message names the button that failed.
                Assert.True(modal != null && modal.gameObject.activeInHierarchy, learn + " opens no modal");
                UserTap(modal.GetComponentInChildren<Button>());
                FrameLoop.Run(30);
                Assert.Null(garageHome.PresentedViewController);
                // Comparing with null through Unity's equality shows the modal object was
                // destroyed, not just hidden.
                Assert.True(modal == null);
            }
            // The whole walk runs twice, so the second pass starts from the state the first one
            // left.
            for (int i = 0; i < 2; i++)
            {
                var tabs = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController())._TabController;
                UserTap(tabs.Tabs[1].Button);
                // The skull model's cell on the second tab opens its detail screen.
                UserTap(tabs.TabContents[1].GetComponentsInChildren<GarageHome_ListViewCell>().Single(c => c.ModelId == Cyvavio.Models.VehiclePool.MODEL_ID_SKULL).SelectButton);
                FrameLoop.Run(60);
                // Upgrades appears both before and after Items, so a screen already gone back from
                // is opened again.
                foreach (var (button, screen) in new[] { ("UpgradesButton", typeof(GarageUpgrades_ViewController)), ("ItemsButton", typeof(GarageItems_ViewController)), ("UpgradesButton", typeof(GarageUpgrades_ViewController)) })
                {
                    var detail = Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController());
                    Assert.Equal(Cyvavio.Models.VehiclePool.MODEL_ID_SKULL, detail.Vehicle.ModelId);
                    UserTap(Field<Button>(Field<GarageVehicleDetailView_Cars>(detail, "_CarView"), button));
                    FrameLoop.Run(60);
                    Assert.IsType(screen, garage.VisibleViewController());
                    // The three controllers are the garage home, the detail and the screen opened
                    // from it.
                    Assert.Equal(3, garage.ViewControllerCount()); // one screen pushed
                    BackTappedTwice(BackShown(garage));
                    FrameLoop.Run(60);
                }
                Assert.Equal(1, Alive<GarageVehicleDetail_ViewController>()); // the detail gone back to, made anew
                UserTap(BackShown(garage)); // one step, to the garage's home
                FrameLoop.Run(60);
                // Only the garage home is left on the stack.
                Assert.Equal(1, garage.ViewControllerCount());
            }
            using (StoreCountry())
            {
                // Car 10's detail (a car the store sells): its Store, left by the store's own back, comes back to its detail made
                // anew, which shows the car, and whose Store, Upgrades and Items open theirs.
                var tabs = Assert.IsType<GarageHome_ViewController>(garage.VisibleViewController())._TabController;
                UserTap(tabs.Tabs[1].Button);
                // Model 10's cell opens the detail that the Store steps use.
                UserTap(tabs.TabContents[1].GetComponentsInChildren<GarageHome_ListViewCell>().Single(c => c.ModelId == 10).SelectButton);
                FrameLoop.Run(60);
                Func<GarageVehicleDetailView_Cars> car = () => Field<GarageVehicleDetailView_Cars>(Assert.IsType<GarageVehicleDetail_ViewController>(garage.VisibleViewController()), "_CarView");
                // The car's name and level as first shown, neither of them empty. Every return
                // below must show the same pair.
                var shown = new[] { car().NickName.text, car().VehicleLevelView.LevelText.text }; // its name and level
                Assert.DoesNotContain("", shown);
                // Store is opened twice, and the pair is compared after each return.
                foreach (var (button, screen) in new[] { ("StoreButton", typeof(Store_Storyboard)), ("StoreButton", typeof(Store_Storyboard)), ("UpgradesButton", typeof(GarageUpgrades_ViewController)), ("ItemsButton", typeof(GarageItems_ViewController)) })
                {
                    UserTap(Field<Button>(car(), button));
                    FrameLoop.Run(60);
                    var opened = garage.VisibleViewController();
                    Assert.IsType(screen, opened);
                    // A store is left by the back on its store home's tab view, and every other
                    // screen by the garage bar's back.
                    UserTap(opened is Store_Storyboard ? Assert.IsType<StoreHome_ViewController>(((Store_Storyboard)opened).VisibleViewController()).StoreTabView.BackButton : BackShown(garage));
                    FrameLoop.Run(60);
                    Assert.Equal(shown, new[] { car().NickName.text, car().VehicleLevelView.LevelText.text });
                }
                UserTap(BackShown(garage));
                FrameLoop.Run(60);

                // The garage home's Store shows one back, its own, over no bar's; it goes back to the garage's home, whose bar's back shows again.
                UserTap(Field<OverdriveButton>(garage.VisibleViewController(), "_StoreButton"));
                FrameLoop.Run(60);
                var storeHome = Assert.IsType<StoreHome_ViewController>(Assert.IsType<Store_Storyboard>(garage.VisibleViewController()).VisibleViewController());
                // While the store is up, no bar in the scene shows a back, so the store's own back
                // is the only one.
                Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<NavigationBar>(), b => !b.BackButtonHidden);
                UserTap(storeHome.StoreTabView.BackButton);
                FrameLoop.Run(60);
            }
            // From the garage home, the bar's back leaves the garage storyboard and returns to
            // home.
            UserTap(BackShown(garage));
            FrameLoop.Run(60);
            Assert.IsType<Home_ViewController>(root.VisibleViewController());
        }

        [Fact]
        public void TheLoginsBackGoesOneStepAndAfterForgotPasswordsOkTheLoginMadeAnewLogsIn()
        {
            var home = BootPlayerToHome();
            UserTap(home.GetComponentInChildren<ProgressionOverlayView>().ProfileButton);
            FrameLoop.Run(60);
            var profile = Assert.IsType<Profile_Storyboard>(home.NavigationController.VisibleViewController());
            UserTap(Field<OverdriveButton>(profile.VisibleViewController(), "_AccountSignupLogoutButton"));
            FrameLoop.Run(60);
            var accounts = Assert.IsType<Account_Storyboard>(profile.VisibleViewController());
            UserTap(Assert.IsType<AccountHome_ViewController>(accounts.VisibleViewController()).LoginButton);
            FrameLoop.Run(60);
            Assert.IsType<AccountLogin_ViewController>(accounts.VisibleViewController());
            UserTap(accounts.NavigationBar.BackButton); // one step, to the account home
            FrameLoop.Run(60);
            // Login is opened again after the one-step back, so the rest of the test starts from a
            // fresh visit.
            UserTap(Assert.IsType<AccountHome_ViewController>(accounts.VisibleViewController()).LoginButton);
            FrameLoop.Run(60);

            UserTap(Assert.IsType<AccountLogin_ViewController>(accounts.VisibleViewController()).ForgotPasswordButton);
            FrameLoop.Run(60);
            var forgot = Assert.IsType<AccountForgotPassword>(accounts.VisibleViewController());
            forgot.PasswordRecoveryEmailInputField.text = "ace@cars.com";
            UserTap(forgot.SendButton);
            // The send tap must put exactly one forgotPassword message on the outgoing list.
            Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.forgotPassword);
            // The engine's success reply is delivered directly. The OK tapped next is looked up
            // under the forgot-password screen.
            _engine.Deliver(new FromEngineMessage { forgotPasswordCallback = new ForgotPasswordCallback(true, 0) });
            UserTap(forgot.GetComponentsInChildren<Button>().Single(b => b.name == "_OKButton"));
            FrameLoop.Run(60);

            // After OK, login is the visible screen again. Its fields and button are taken from
            // this instance, not from the one shown earlier.
            var login = Assert.IsType<AccountLogin_ViewController>(accounts.VisibleViewController());
            login.DriverNameInputField.text = "ACE";
            login.PasswordInputField.text = "s3cretpw";
            UserTap(login.LoginButton);
            // Exactly one login message may be sent, and it must carry the typed driver name.
            var sent = Assert.Single(_engine.Sent, m => m.GetTag() == ToEngineMessage.Tag.loginWithUsernamePassword).loginWithUsernamePassword;
            Assert.Equal("ACE", sent.driverName);
        }

        [Fact]
        public void TheProfilesBackGoesOneStepFromMedalsAndFromItsHomeToHome()
        {
            var home = BootPlayerToHome();
            var root = home.NavigationController;
            UserTap(home.GetComponentInChildren<ProgressionOverlayView>().ProfileButton);
            FrameLoop.Run(60);
            var profile = Assert.IsType<Profile_Storyboard>(root.VisibleViewController());
            UserTap(Field<OverdriveButton>(profile.VisibleViewController(), "_MedalsButton"));
            FrameLoop.Run(60);
            Assert.IsType<ProfileMedals_ViewController>(profile.VisibleViewController());
            UserTap(BackShown(profile)); // one step, to the profile's home
            FrameLoop.Run(60);
            Assert.IsType<ProfileHome_ViewController>(profile.VisibleViewController());
            // From the profile's home, the back leaves the profile storyboard and returns to home.
            UserTap(BackShown(profile));
            FrameLoop.Run(60);
            Assert.IsType<Home_ViewController>(root.VisibleViewController());
        }

        [Fact]
        public void OpenPlaysBackGoesOneStepFromAModesDetailAndFromTheModesToThePlayModes()
        {
            var home = BootPlayerToHome();
            var root = home.NavigationController;
            UserTap(home.transform.Find("_OpenPlayButton").GetComponent<Button>());
            FrameLoop.Run(60);
            // The open-play button is found by child name, first on home and then on the screen it
            // opens.
            UserTap(root.VisibleViewController().transform.Find("_OpenPlayButton").GetComponent<Button>());
            FrameLoop.Run(60);
            var openPlay = Assert.IsType<OpenPlayV2_Storyboard>(root.VisibleViewController());
            // The race cell is picked by its label text, and its OverdriveButton is tapped.
            UserTap(Assert.IsType<GameModeSelectVC>(openPlay.VisibleViewController()).GetComponentsInChildren<GameModeSelectCell>().Single(c => c.Label.text == "RACE").GetComponent<OverdriveButton>());
            _engine.Deliver(PlayTests.LobbyUpdate(6, (0, 0, Cyvavio.DriveEngine.GameService.ClientLobbyState.InLobby))); // the lobby takes race
            FrameLoop.Run(60);
            // The detail is shown once the lobby update has arrived and the frames have run.
            Assert.IsType<GameModeDetailVC>(openPlay.VisibleViewController());
            UserTap(BackShown(openPlay)); // one step, to the modes
            FrameLoop.Run(60);
            Assert.IsType<GameModeSelectVC>(openPlay.VisibleViewController());
            UserTap(BackShown(openPlay));
            FrameLoop.Run(60);
            // Back from the modes leaves the open-play storyboard for the play-mode screen, not
            // home.
            Assert.IsType<PlayModeSelectVC>(root.VisibleViewController());
        }

        [Fact]
        public void AStoryboardPushedByItsPrefabGoesBackHomeTheTracksFromHomesButtonOrItsPromoCellAndThePromoCellsGarage()
        {
            var root = BootPlayerToHome().NavigationController;
            // Delivers a quest rule update with one promo rule whose last argument is the link. It
            // then returns the carousel cell with rule id promo, and Single fails unless exactly
            // one such cell exists.
            Func<Home_ViewController, string, Button> cell = (home, link) => {
                _engine.Deliver(new FromEngineMessage { questRulesUpdated = new QuestRulesUpdated(new[] {
                    new QuestRule("promo", false, "home.promo.title", "", "", "HomeNoticeTitleCaptionView", link) }) });
                return home.GetComponentsInChildren<HomeCarouselViewCell>().Single(c => c.RuleId == "promo").CellButton;
            };
            // There are three ways to open a storyboard: the tracks button, a promo linking to
            // track, and a promo linking to garage. After each, the back shown must belong to the
            // opened storyboard and must lead home.
            foreach (var open in new Func<Home_ViewController, Button>[] { home => home.GetComponentInChildren<ProgressionOverlayView>().TracksButton,
                home => cell(home, "track"), home => cell(home, "garage") })
            {
                UserTap(open(Assert.IsType<Home_ViewController>(root.VisibleViewController())));
                FrameLoop.Run(60);
                // IsAssignableFrom accepts any Storyboard subtype, since each opener pushes a
                // different storyboard.
                UserTap(BackShown(Assert.IsAssignableFrom<Storyboard>(root.VisibleViewController())));
                FrameLoop.Run(60);
                Assert.IsType<Home_ViewController>(root.VisibleViewController());
            }
        }
    }
}
