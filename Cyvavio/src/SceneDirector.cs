/*
 * Holds a lazily created SceneDirector singleton that builds, on first use, the root navigation
 * controller, static background, player list, overlay layer and the onboarding and overlay
 * director components, and then reacts to navigation. SceneLoader's Start calls
 * ApplySceneDirectorToTransform, which parents the root navigation and installs the request and
 * dev directors on GameManager. Each transition arrives as a path of view names, root first.
 * PerformTransition keys on the last name to choose the player list's animation, whether
 * onboarding is on, and the music state. Segues are logged as exit and enter events, handed to the
 * lobby handler when they start a game, and rebroadcast through OnViewTransition.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Audio;
using static Cyvavio.ApplicationServices;
using Cyvavio.AudioMetaData;
using Cyvavio.AudioMetaData.GameState;

public class SceneDirector : MonoBehaviour {
  public delegate void ViewTransitionDelegate(ViewController source, ViewController destination);
  /// <summary>
  /// Invoked at the end of HandleNavigationSegue with the segue's source and destination, after any
  /// game transition has been handed off.
  /// </summary>
  public ViewTransitionDelegate OnViewTransition;

  private View _OverlayViewLayer;
  /// <summary>
  /// Created on first read as a view named "Overlay Layer" under the root navigation's view;
  /// assigning a new layer destroys the previous layer's GameObject before the new one is added as
  /// a subview of the root navigation view.
  /// </summary>
  public View OverlayViewLayer {
    get {
      if (_OverlayViewLayer == null) {
        OverlayViewLayer = View.CreateInstance("Overlay Layer");
        RootNavigationController.View.AddSubview(OverlayViewLayer);
      }
      return _OverlayViewLayer;
    }
    set {
      if (_OverlayViewLayer != null) {
        Destroy(_OverlayViewLayer.gameObject);
      }
      _OverlayViewLayer = value;
      RootNavigationController.View.AddSubview(OverlayViewLayer);
    }
  }

  private static SceneDirector _SceneDirectorInstance;
  /// <summary>
  /// Reading Instance creates the director through Initialize when none exists; code that must not
  /// create one should check HasInstance instead.
  /// </summary>
  public static SceneDirector Instance {
    get {
      if (_SceneDirectorInstance == null) {
        Initialize();
      }
      return _SceneDirectorInstance;
    }
  }

  public static bool HasInstance {
    get { return null != _SceneDirectorInstance; }
  }

  /// <summary>
  /// Returns at once when a director already exists, so repeated calls keep a single instance.
  /// </summary>
  public static void Initialize() {
    if (_SceneDirectorInstance != null) {
      return;
    }
    DAS.Debug("SceneDirector.Initialize", string.Empty);
    // AddComponent runs the new component's Awake immediately, so the SceneContext and lobby
    // handler already exist when Context is used further down.
    _SceneDirectorInstance = new GameObject("SceneDirector").AddComponent<SceneDirector>();
    
    // The properties add each component on first read; the static fields then hold them for later
    // reads.
    _OnboardingDirector = _SceneDirectorInstance.OnboardingDirector;
    _OverlayDirector = _SceneDirectorInstance.OverlayDirector;
    
    // Onboarding starts enabled only when IsOnboardingEnabled allows it; PerformTransition later
    // switches this flag for the mission select and guest/host select screens.
    _OnboardingDirector.enabled = OnboardingDirector.IsOnboardingEnabled();
    // When onboarding reaches the Complete phase, the quest service receives an
    // "onboarding.complete" fire event.
    _OnboardingDirector.OnPhaseChanged += (phase) => {
      if (phase == OnboardingDirector.OnboardingPhase.Complete) {
        ApplicationServices.QuestService.SendFireEvent("onboarding.complete");
      }
    };

    // The NewGuyDev object is created only with dev features on and only when none with that tag
    // exists, so repeat starts do not stack copies; the one that outlived a scene load serves the
    // new scene.
    if (DriveEngineContext.sInstance && DriveEngineContext.sInstance.AreDevFeaturesEnabled()) {
      GameObject go = GameObject.FindWithTag("NewGuyDev");
      if (go == null) {
        GameObject newGuyDevPrefab = ResourceCache.sInstance.LoadAsset<GameObject>("CommonUI/NewGuyDev", false);
        GameObject newGuyDev = Instantiate(newGuyDevPrefab);
        _SceneDirectorInstance.Context.NewGuyDev = newGuyDev.GetComponent<NewGuyDev>();
      } else {
        _SceneDirectorInstance.Context.NewGuyDev = go.GetComponent<NewGuyDev>();
      }
    }
  }

  /// <summary>
  /// Parents the root navigation, which is created here on first read, under the given transform;
  /// worldPositionStays is false, so its local layout is kept. Reading StaticBackground here also
  /// creates the background that PerformTransition needs.
  /// </summary>
  public void ApplySceneDirectorToTransform(Transform parentTransform) {
    RootNavigationController.gameObject.transform.SetParent(parentTransform, false);
    RootNavigationController.BackgroundView = StaticBackground.View;
    // The screens' request session (GameManager.RequestSession) comes from the request director,
    // renewed on the root navigation's transitions; nothing else starts it in this scene.
    GameManager.NavigationController = RootNavigationController;
    GameManager.RequestDirector = new RequestDirector();
    GameManager.RequestDirector.Initialize();
    // With dev features on, the dev director registers each screen shown with the dev menu made above.
    if (DriveEngineContext.sInstance && DriveEngineContext.sInstance.AreDevFeaturesEnabled()) {
      GameManager.DevDirector = new DevDirector();
      GameManager.DevDirector.Initialize();
    }
  }

  /// <summary>
  /// Does nothing when the visible controller is null or already has the "Home" identifier.
  /// Otherwise it dismisses that controller's modals, swaps it for a fresh Home with a 0.3 second
  /// fade, and then clears the overlay scene. A missing root navigation or storyboard is logged as
  /// a warning and stops the remaining steps.
  /// </summary>
  public void PopToHome() {
    if(null != RootNavigationController) {
      //Get the VisibleVC
      ViewController visibleVC = RootNavigationController.VisibleViewController();
      //If it's not Home
      if(null != visibleVC && visibleVC.StoryboardIdentifier != "Home") {
        DAS.Info("SceneDirector.PopToHome", "visible: " + visibleVC.Name());
        if(null != visibleVC.Storyboard) {
          //Tell visibleVC to Dismiss all of its modal views
          visibleVC.DismissAllChildModals();
          //Replace the VisibleVC with hard-coded Storyboard.ViewControllerIdentifier("Home")
          //(It's important that "Home" is instantiated from the "Home" storyboard.)
          ViewController home = visibleVC.Storyboard.InstantiateViewControllerWithIdentifier("Home");
          RootNavigationController.ReplaceVisibleViewController(home, SegueAnimationTransition.AnimationType.Fade, 0.3f, "SceneDirector.PopToHome");
          //Now that the VC is gone, wipe the OverlayViewLayer
          if (null != OverlayDirector) {
            OverlayDirector.KillCurrentScene();
          } else {
            DAS.Warn("SceneDirector.PopToHome.Error", "Null OverlayDirector");
          }
        } else {
          DAS.Warn("SceneDirector.PopToHome.Error", "Null visibleVC.Storyboard");
        }
      }
    } else {
      DAS.Warn("SceneDirector.PopToHome.Error", "Null RootNavigationController");
    }
  }

  private SceneContext _SceneContext;
  /// <summary>
  /// Set only in Awake; before that the getter logs a warning and still returns null, so callers
  /// have to handle null.
  /// </summary>
  public SceneContext Context {
    get {
      if (_SceneContext == null) {
        DAS.Warn("SceneDirector.Context", "SceneContext is null. Are you accessing Context before SceneDirector.Awake() has been called?");
      }
      return _SceneContext;
    }
  }

  /// <summary>
  /// Stored in CyvavioPrefs as an int, 1 for true and 0 for false, and saved at once on every set;
  /// any nonzero stored value reads as true.
  /// </summary>
  public bool HasPassedFTUE {
    get { return CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasPassedFTUE, 0) != 0; }
    set {
      CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasPassedFTUE, value ? 1 : 0);
      CyvavioPrefs.Save();
    }
  }

  /// <summary>
  /// True once the onboarding is past its profile (account) creation step.
  /// </summary>
  public bool HasPassedAccountsFTUE {
    // Relies on the declaration order of OnboardingPhase: any phase declared after ProfileCreation
    // counts as passed.
    get { return OnboardingDirector.CurrentPhase > OnboardingDirector.OnboardingPhase.ProfileCreation; }
  }

  /// <summary>
  /// All three must hold: the FTUE flag is unset, the engine can use real vehicles, and onboarding
  /// is enabled.
  /// </summary>
  public bool ShouldShowFTUE {
    get {
      return !HasPassedFTUE &&
          true == DriveEngineContext.sInstance.DriveEngineCanUseRealVehicles() &&
          true == OnboardingDirector.IsOnboardingEnabled();
    }
  }

  /// <summary>
  /// Returns the same root storyboard prefab name on every read and logs it each time.
  /// </summary>
  public string InitialPrefabName {
    get {
      string name = "Root_Storyboard_OD";
      DAS.Info("SceneDirector.InitialPrefab", name);
      return name;
    }
  }

  private NavigationController _RootNavigationController;
  /// <summary>
  /// Instantiates the root storyboard prefab on first read and caches its NavigationController; a
  /// failed load or a missing component is logged as an error.
  /// </summary>
  public NavigationController RootNavigationController {
    get {
      if (_RootNavigationController == null) {
        GameObject rootPrefab = PrefabLoader.Instance.InstantiatePrefab(InitialPrefabName);
        if (rootPrefab == null) {
          DAS.Error("SceneDirector.RootNavigationController.InvalidPrefab", InitialPrefabName);
        }
        _RootNavigationController = rootPrefab.GetComponent<NavigationController>();
        if (_RootNavigationController == null) {
          DAS.Error("SceneDirector.RootNavigationController.InvalidNavigationController", "RootNavigationController did NOT Instantiate!");
        }
        else {
          DAS.Debug("SceneDirector.RootNavigationController.create", string.Empty);
        }
      }
      return _RootNavigationController;
    }
  }

  /// <summary>
  /// Follows nested NavigationControllers down to the innermost visible controller. For example, if
  /// the root shows a navigation controller that shows a garage screen, the garage screen is
  /// returned. When the root shows nothing, the root itself is returned.
  /// </summary>
  public ViewController CurrentVisibleView {
    get {
      if (RootNavigationController != null) {
        ViewController viewController = RootNavigationController.VisibleViewController();
        if (viewController != null) {
          bool isFinalViewController = false;
          while (!isFinalViewController) {
            if (viewController is NavigationController) {
              viewController = ((NavigationController)viewController).VisibleViewController();
            } else {
              isFinalViewController = true;
            }
          }
          return viewController;
        }
      }
      return RootNavigationController;
    }
  }

  private StaticBackground_ViewController _StaticBackground;
  /// <summary>
  /// Instantiates the background prefab once and caches its view controller, logging an error when
  /// the component is missing.
  /// </summary>
  public StaticBackground_ViewController StaticBackground {
    get {
      if (_StaticBackground == null) {
        GameObject backgroundPrefab = PrefabLoader.Instance.InstantiatePrefab("StaticBackground_VC_OD");
        _StaticBackground = backgroundPrefab.GetComponent<StaticBackground_ViewController>();
        if (_StaticBackground == null) {
          DAS.Error("SceneDirector.StaticBackground", "StaticBackground did NOT Instantiate!");
        }
      }
      return _StaticBackground;
    }
  }

  private PlayerListController_ViewController _PlayerListController;
  /// <summary>
  /// Built the same way as the background: one instantiation, a cached component, and an error
  /// logged if the component is absent.
  /// </summary>
  public PlayerListController_ViewController PlayerListController {
    get {
      if (_PlayerListController == null) {
        GameObject playerListControllerPrefab = PrefabLoader.Instance.InstantiatePrefab("PlayerListController_VC_OD");
        _PlayerListController = playerListControllerPrefab.GetComponent<PlayerListController_ViewController>();
        if (_PlayerListController == null) {
          DAS.Error("SceneDirector.PlayerListController", "PlayerListController did NOT Instantiate!");
        }
      }
      return _PlayerListController;
    }
  }

  private static OnboardingDirector _OnboardingDirector;
  /// <summary>
  /// The backing field is static, so a component added here is reused by every SceneDirector;
  /// Initialize reads this property to create it.
  /// </summary>
  public OnboardingDirector OnboardingDirector {
    get {
      if (_OnboardingDirector == null) {
        _OnboardingDirector = gameObject.AddComponent<OnboardingDirector>();
        if (_OnboardingDirector == null) {
          DAS.Error("SceneDirector.OnboardingDirector", "OnboardingDirector did NOT Instantiate");
        }
      }
      return _OnboardingDirector;
    }
  }

  private static OverlayDirector _OverlayDirector;
  /// <summary>
  /// Static like the onboarding field; the component is added to this GameObject on first read.
  /// </summary>
  public OverlayDirector OverlayDirector {
    get {
      if (_OverlayDirector == null) {
        _OverlayDirector = gameObject.AddComponent<OverlayDirector>();
        if (_OverlayDirector == null) {
          DAS.Error("SceneDirector.OverlayDirector", "OverlayDirector did NOT Instantiate");
        }
      }
      return _OverlayDirector;
    }
  }

  /// <summary>
  /// Forwards to the overlay director, adding that component first if it does not exist yet.
  /// </summary>
  public void KillCurrentScene() {
    OverlayDirector.KillCurrentScene();
  }

  /// <summary>
  /// Holds the state chosen by the last MusicForView call, including null when that call left the
  /// music unchanged; the results-screen case reads it to decide whether to continue menu music.
  /// </summary>
  private Musicstate? _CurrentMusicType;

  /// <summary>
  /// The path lists view names root first, so its last entry is the view being shown; the path must
  /// contain at least one entry.
  /// </summary>
  public void PerformTransition(List<string> path, float transitionDuration) {
    DAS.Debug("SceneDirector.PerformTransition", "Path: " + path[path.Count - 1]);
    PlayerListController_ViewController.AnimationState desiredAnimationState =
        PlayerListController_ViewController.AnimationState.Hidden;

    // Uses the backing field directly, so StaticBackground must already exist, as it does after
    // ApplySceneDirectorToTransform.
    _StaticBackground.gameObject.SetActive(true);
    Musicstate? desiredMusic = Musicstate.Silent;

    // Determine animation, onboarding state
    switch (path[path.Count - 1]) {
    case "MissionSelect_VC_OD":
      OnboardingDirector.enabled = true;
      break;
    case "VehicleSelect_VC_OD":
      desiredAnimationState = PlayerListController_ViewController.AnimationState.Normal;
      break;
    case "PlayerSelect_VC_OD":
      desiredAnimationState = PlayerListController_ViewController.AnimationState.Expanded;
      break;
    case "PlacePlusPush_VC_OD":
      desiredAnimationState = PlayerListController_ViewController.AnimationState.Normal;
      break;
    case "OpenPlayGuestHostSelect_VC_OD":
      OnboardingDirector.enabled = false;
      break;
    case "GameModeSelect_VC_OD":
      desiredAnimationState = PlayerListController_ViewController.AnimationState.Normal;
      break;
    case "Home_VC_OD":
    case "ClientWait_VC_OD":
    case "GameMode_VC_OD":
    case "MissionDetail_VC_OD":
    case "Versus_VC_OD":
    case "Countdown_VC_OD":
    case "GamepadInput_VC_OD":
    case "ResultVersus_VC_OD":
    case "Medals_VC_OD":
    case "LootDrop_VC_OD":
    case "Results_VC_OD":
    case "GarageHome_VC_OD":
    case "GarageVehicleDetail_VC_OD":
    case "GarageItems_VC_OD":
    case "GarageUpgrades_VC_OD":
    case "GarageDailySpecials_VC_OD":
    case "TracksHome_VC_OD":
    case "TrackDetail_VC_OD":
    case "ProfileHome_VC_OD":
    case "ProfileAvatarSelect_VC_OD":
    case "ProfileAvatarDetail_VC_OD":
    case "ProfileAvatarColor_VC_OD":
    case "ProfileAvatarEquip_VC_OD":
    case "ProfileMedals_VC_OD":
    case "AppSettings_VC_OD":
    case "AccountUserNamePasswordLogin_VC_OD":
    case "AccountsSavedAccounts_VC_OD":
    case "AccountNewOrExisting_VC_OD":
    case "AccountNameCheck_VC_OD":
    case "AccountForgotPassword_VC_OD":
    case "AccountDateOfBirth_VC_OD":
    case "AccountEmailConfirmation_VC_OD":
    case "AccountSignupConfirmation_VC_OD":
    case "AccountSignupEmail_VC_OD":
    case "AccountSignupPassword_VC_OD":
    case "AcknowledgementsView_Prefab":
    case "StoreHome_VC_OD":
    case "AccountHome_VC_OD":
    case "DevSettings_VC_OD":
      desiredAnimationState = PlayerListController_ViewController.AnimationState.Hidden;
      break;
    }

    // The list is animated toward the chosen state and then active only when that state is not
    // Hidden. For example, PlayerSelect_VC_OD gives Expanded and an active list, while Home_VC_OD
    // gives a hidden, inactive one.
    PlayerListController.SetAnimState(desiredAnimationState, false, transitionDuration);
    PlayerListController.gameObject.SetActive(desiredAnimationState != PlayerListController_ViewController.AnimationState.Hidden);

    // A null result leaves the current music playing unchanged.
    desiredMusic = MusicForView(path);
    if (desiredMusic.HasValue) {
      GameAudioClient.SetMusicState(desiredMusic.Value);
    }
  }

  /// <summary>
  /// Maps the last view name to a music state, and unlisted names give Silent. The result is also
  /// recorded in _CurrentMusicType, which the results-screen case reads on the next call.
  /// </summary>
  private Musicstate? MusicForView(List<string> viewPath) {
    Musicstate? musicGroup = Musicstate.Silent;
    switch (viewPath[viewPath.Count - 1]) {
    // No music
    case "NotificationPrompt_VC_OD":
      musicGroup = null;
      break;
    // Lobby
    case "Home_VC_OD":
    case "PlayMode_VC_OD":
    // The "#no-training" variant is matched as its own string and needs its own case.
    case "PlayMode_VC_OD#no-training":
    case "ClientWait_VC_OD":
    case "GameMode_VC_OD":
    case "MissionSelect_VC_OD":
    case "MissionDetail_VC_OD":
    case "ChapterMissionSelect_VC_OD":
    case "ChapterSelect_VC_OD":
    case "VehicleSelect_VC_OD":
    case "PlayerSelect_VC_OD":
    case "OpenPlayGuestHostSelect_VC_OD":
    case "GameModeSelect_VC_OD":
    case "GameModeDetail_VC_OD":
    case "MatchSetup":
    case "TrainingModule_VC":
      musicGroup = Musicstate.Lobby;
      break;
    // Garage
    case "GarageHome_VC_OD":
    case "GarageVehicleDetail_VC_OD":
    case "GarageItems_VC_OD":
    case "GarageUpgrades_VC_OD":
    case "GarageDailySpecials_VC_OD":
    case "TracksHome_VC_OD":
    case "TrackDetail_VC_OD":
    case "ItemShop_VC_OD":
      musicGroup = Musicstate.Garage;
      break;
    // Options - Account
    case "AppSettings_VC_OD":
    case "ProfileHome_VC_OD":
    case "ProfileAvatarSelect_VC_OD":
    case "ProfileAvatarDetail_VC_OD":
    case "ProfileAvatarColor_VC_OD":
    case "ProfileAvatarEquip_VC_OD":
    case "ProfileMedals_VC_OD":
    case "AccountHome_VC_OD":
    case "AccountUserNamePasswordLogin_VC_OD":
    case "AccountsSavedAccounts_VC_OD":
    case "AccountNewOrExisting_VC_OD":
    case "AccountNameCheck_VC_OD":
    case "AccountForgotPassword_VC_OD":
    case "AccountDateOfBirth_VC_OD":
    case "AccountEmailConfirmation_VC_OD":
    case "AccountSignupConfirmation_VC_OD":
    case "AccountSignupEmail_VC_OD":
    case "AccountSignupPassword_VC_OD":
    case "Acknowledgements_VC_OD":
    case "ManageAccountEnterPassword_VC_OD":
    case "ManageAccountHome_VC_OD":
    case "ManageAccountChangeEmail_VC_OD":
    case "ManageAccountChangePassword_VC_OD":
    case "AccountChangeName_VC_OD":
    case "OnboardingProfileCreationHome_VC_OD":
    case "OnboardingProfileCreationNewDriver_VC_OD":
    case "OnboardingStartScreen_VC_OD":
    case "OnboardingTurnonSound_VC_OD":
    case "OnboardingPeelFilm_VC_OD":
    case "OnboardingWelcome_VC_OD":
    case "OnboardingPromptCharge_VC_OD":
    case "WelcomeCommander_VC_OD":
    case "Guide_VC_OD":
    case "DirectedPlay_VC_OD":
    case "StoreHome_VC_OD":
    case "StoreCheckoutSummary_VC_OD":
    case "StoreBilling_Storyboard_OD":
    case "StoreShipping_Storyboard_OD":
    case "StorePayment_VC_OD":
      musicGroup = Musicstate.Options;
      break;
    // BLE connect/match setup.
    case "PlacePlusPush_VC_OD":
    case "TrackScan_VC_OD":
      // Pre-match screens take their music from the current tournament mission's commander.
      musicGroup = PreMatchMusic();
      break;
    // minigame
    case "Versus_VC_OD":
    case "Countdown_VC_OD":
    case "GamepadVC_OD":
    case "GamepadInput_VC_OD":
      musicGroup = Musicstate.Preraceend;
      break;
    // minigame pre/post
    case "ResultVersus_VC_OD":
    case "Medals_VC_OD":
    case "LootDrop_VC_OD":
    case "Results_VC_OD":
    case "MessagingSurface_VC":
      // Results screens keep menu music, switched to Options, only when the previous choice was
      // Lobby, Garage or Options; otherwise the result is null and the current music keeps
      // playing. For example, Lobby then Results_VC_OD gives Options, while Preraceend then
      // Results_VC_OD gives null.
      if (_CurrentMusicType == Musicstate.Lobby ||
          _CurrentMusicType == Musicstate.Garage ||
          _CurrentMusicType == Musicstate.Options) {
        musicGroup = Musicstate.Options;
      } else {
        musicGroup = null;
      }
      break;
    // dev-settings
    case "AppSettingsDev_VC_OD":
    case "DevSettings_VC_OD":
    // silence for onboarding and videos
    case "OnboardingIntroVideo_VC_OD":
      musicGroup = Musicstate.Silent;
      break;
    }

    _CurrentMusicType = musicGroup;
    return musicGroup;
  }

  /// <summary>
  /// Logs a ui.exit event for the source and a ui.enter event for the destination, each carrying
  /// the other's name as $data, before any game transition runs.
  /// </summary>
  public void HandleNavigationSegue(NavigationSegue segue) {
    DAS.Event("ui.exit", segue.SourceViewController.Name(),
      new Dictionary<string, string> {
        { "$data", segue.DestinationViewController.Name() },
      });
    DAS.Event("ui.enter", segue.DestinationViewController.Name(),
      new Dictionary<string, string> {
        { "$data", segue.SourceViewController.Name() },
      });

    // Only segues that the lobby handler recognizes as game transitions are passed to it;
    // listeners, if any, are then notified for every segue.
    if (_LobbyNavigationHandler.IsGameTransition(segue)) {
      _LobbyNavigationHandler.PerformGameTransition(segue);
    }

    if (OnViewTransition != null) {
      OnViewTransition(segue.SourceViewController, segue.DestinationViewController);
    }
  }

  /// <summary>
  /// Created in Awake from the scene context's lobby, so HandleNavigationSegue depends on Awake
  /// having run.
  /// </summary>
  private LobbyNavigationHandler _LobbyNavigationHandler;

  void Awake() {
    // DOTween is initialized with recycling off and default logging when the director wakes.
    DG.Tweening.DOTween.Init(false, true, null);

    // Reuses a SceneContext already on this GameObject and adds one only when absent, so its Lobby
    // is ready for the handler below.
    _SceneContext = gameObject.GetComponent<SceneContext>();
    if (null == _SceneContext) {
      _SceneContext = gameObject.AddComponent<SceneContext>();
    }

    _LobbyNavigationHandler = new LobbyNavigationHandler(_SceneContext.Lobby);
  }

  /// <summary>
  /// Defaults to the generic pre-race state, and a new Lobby is constructed on each call. Only a
  /// tournament game with a current mission picks a commander-specific state; commander sync names
  /// outside the six listed also fall back to Prerace.
  /// </summary>
  private Musicstate PreMatchMusic() {
    Musicstate musicState = Musicstate.Prerace;
    Lobby lobby = new Lobby();
    if (lobby != null && lobby.IsTournamentGame && lobby.CurrentMission != null) {
      CommanderType commander = lobby.CurrentMission.Commander;
      switch (commander.GetGameSyncState) {
      case "Apollo":
        musicState = Musicstate.Pr_Apollo;
        break;
      case "Breach":
        musicState = Musicstate.Pr_Breach;
        break;
      case "Gaston":
        musicState = Musicstate.Pr_Gaston;
        break;
      case "Oblivion":
        musicState = Musicstate.Pr_Oblivion;
        break;
      case "Sniper":
        musicState = Musicstate.Pr_Sniper;
        break;
      case "Vice":
        musicState = Musicstate.Pr_Vice;
        break;
      }
    }
    return musicState;
  }
}
