/*
 * Lets the player pick a game mode from a grid and then opens that mode's detail screen. When the
 * view is about to appear, it subscribes to the grid's selection event, turns off lobby mutators
 * and reloads the grid. A selection may first open a tutorial modal, and that modal's callbacks
 * then continue to NavigateToGameDetails. NavigateToGameDetails builds the game config, configures
 * the lobby and fires the "Push" segue, where PrepareForSegue hands the stored _GameMode to the
 * detail controller. Leaving a match that has remote players, or an oversized takeover lobby, asks
 * for confirmation through an alert.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using Cyvavio.RequestService;
using System.Linq;
using static Cyvavio.ApplicationServices;
using Cyvavio.MatchService;
using System;
using Cyvavio;
using Cyvavio.Bridge;
using BaseStation;
using MG;
using Cyvavio.Core.Utilities;

public partial class GameModeSelectVC : Cyvavio.Core.UI.Navigation.ViewController
{
  public GameModeGridController GridController;

  [UnityEngine.SerializeField]
  private UnityEngine.GameObject _TakeoverNuxPrefab;

  [UnityEngine.SerializeField]
  private UnityEngine.GameObject _TakeDetectNuxPrefab;

  [UnityEngine.SerializeField]
  private UnityEngine.GameObject detailPrefab;

  [UnityEngine.SerializeField]
  private UnityEngine.GameObject _MaskRootObj;

  private UnityEngine.GameObject detailPopup;

  /// <summary>
  /// Holds the mode chosen last. PrepareForSegue copies it into the detail controller, so it must
  /// be set before any "Push" segue.
  /// </summary>
  private GameType _GameMode;

  /// <summary>
  /// Store tab that the Learn More path opens when the store is available.
  /// </summary>
  private Cyvavio.DriveEngine.ExternalInterface.StoreCategory _DeepLinkStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryExpansionCars;

  /// <summary>
  /// Kept so that a repeated back press dismisses the earlier alert before showing a new one.
  /// </summary>
  private Cyvavio.Core.UI.Navigation.AlertView _AlertView;

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();
    if (GridController != null)
    {
      // Removing the handler before adding it keeps it attached only once, even when the view
      // transitions in many times.
      GridController.DidSelectGameType -= DidSelectGameType;
      GridController.DidSelectGameType += DidSelectGameType;
    }
    ClearMutators();
    GridController.LoadData();
    NavigationController.NavigationBar.BackButtonHidden = false;
  }

  [DevButton("Parade Mode")]
  private void DevSelectParadeMode()
  {
    ClearMutators();
    _GameMode = GameType.GetGameType(GameType.GAME_DEFINITION_ID_PARADE);
    NavigateToGameDetails(_GameMode);
  }

  [DevButton("SDK Mode")]
  private void DevSelectSDKMode()
  {
    ClearMutators();
    _GameMode = GameType.GetGameType(GameType.GAME_DEFINITION_ID_SDK);
    NavigateToGameDetails(_GameMode);
  }

  [DevButton("Takeover")]
  private void DevSelectTakeOver()
  {
    ClearMutators();
    _GameMode = GameType.GetGameType(GameType.GAME_DEFINITION_ID_TAKEOVER);
    // Pushes directly instead of calling NavigateToGameDetails, so no game config or lobby setup
    // happens on this path; the segue only carries _GameMode.
    PerformSegueWithIdentifier("Push");
  }

  [DevButton("Practice Mode")]
  private void DevSelectPracticeMode()
  {
    ClearMutators();
    _GameMode = GameType.GetGameType(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE);
    PerformSegueWithIdentifier("Push");
  }

  [DevButton("CrashCourse")]
  private void DevSelectCrashCourse()
  {
    ClearMutators();
    _GameMode = GameType.GetGameType(GameType.GAME_DEFINITION_ID_CRASHCOURSE);
    NavigateToGameDetails(_GameMode);
  }

  [DevButton("Complete TruckPractice")]
  private void DevSetTruckPracticeCompleted()
  {
    ApplicationServices.ProfileService.AddTrainingModuleAsCompleted(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE);
  }

  [DevButton("Pure Race")]
  private void DevSelectPureRaceMode()
  {
    ClearMutators();

    MutatorsJSONData GameJSONData = new MutatorsJSONData();
    MutatorUIData GameUIData = new MutatorUIData();
    // Enables only the DamageImmunity mutator, taken from a freshly built mutator table.
    GameUIData = GameJSONData.MutatorDataDict[MutatorType.DamageImmunity];

    ApplicationServices.GameService.SendSetMutatorState(GameUIData.mutatorData, true);

    _GameMode = GameType.GetGameType(GameType.GAME_DEFINITION_ID_PURERACE);
    NavigateToGameDetails(_GameMode);
  }

  /// <summary>
  /// Detaches from the grid so it no longer calls back into this controller.
  /// </summary>
  protected override void OnUnload()
  {
    if (GridController != null)
    {
      GridController.DidSelectGameType -= DidSelectGameType;
    }
  }

  public override void NavigationControllerBackPressed(Cyvavio.Core.UI.Navigation.NavigationController navigationController)
  {
    // The Match built here reports whether remote players are present. If they are, the base back
    // navigation runs only from the alert's OK button, and Cancel leaves the screen as it is.
    Cyvavio.MatchService.Match match = new Cyvavio.MatchService.Match();
    if (match.HasRemotePlayers)
    {
      if (_AlertView != null)
      {
        _AlertView.DismissAlertView();
      }
      _AlertView = Cyvavio.Core.UI.Navigation.AlertView.CreateInstance("carSelect.clientExitMatchAlert.title", "lobbyTeardown.hostDisband.message");
      _AlertView.SetButtonOne("cyvavioButton.ok", () => base.NavigationControllerBackPressed(NavigationController));
      _AlertView.SetCancelButton("cyvavioButton.cancel", null);
      _AlertView.ShowAlertView(gameObject);
    }
    else
    {
      base.NavigationControllerBackPressed(NavigationController);
    }
  }

  /// <summary>
  /// The order of checks matters. A locked mode only logs. Takeover first goes to the truck-detect
  /// tutorial until truck practice is recorded as complete, then to the takeover slides until the
  /// HasSeenTakeoverNux pref is nonzero. Only after both does it reach the detail screen.
  /// </summary>
  private void DidSelectGameType(GameType gameMode, GameModeCellUI cell, bool isLocked)
  {
    bool isTakeDetectComplete = ApplicationServices.ProfileService.GetLocalProfile().IsTrainingModuleCompleted(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE);
    if (isLocked)
    {
      DAS.Info("GameModeSelect_ViewController.ReceivedDidSelectGameType.GameModeIsLocked", Localization.Get(gameMode.Name));
    }
    else if (gameMode.GameTypeId == GameType.GAME_DEFINITION_ID_TAKEOVER && !isTakeDetectComplete)
    {
      //display NUXTruckDetect modal with slides
      GameObject truckDetectObj = UnityEngine.Object.Instantiate(_TakeDetectNuxPrefab);
      // Whichever button fires first removes both handlers, so the modal can move the flow on only
      // once.
      TruckDetect_ViewController vc = truckDetectObj.GetComponent<TruckDetect_ViewController>();
      vc.OnPracticeEvent += OnTruckDetectPracticeButton;
      vc.OnLearnMoreEvent += OnTruckDetectLearnMoreButton;

      PresentModalViewController(vc);
    }
    else if (gameMode.GameTypeId == GameType.GAME_DEFINITION_ID_TAKEOVER && (!CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.HasSeenTakeoverNux) || CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasSeenTakeoverNux, 0) == 0))
    {
      // present takeover slides
      GameObject obj = UnityEngine.Object.Instantiate(_TakeoverNuxPrefab);
      NextPrevViewController nextPrevVC = obj.GetComponent<NextPrevViewController>();
      // The mask is shown behind the slides, and OnTakeoverSlidesClosed continues the flow when
      // the slides controller is disabled.
      _MaskRootObj.SetActive(true);
      nextPrevVC.OnDisabledEvent += OnTakeoverSlidesClosed;
      PresentModalViewController(nextPrevVC);
    }
    else
    {
      NavigateToGameDetails(gameMode);
    }
  }

  private void HandleGameModeRequest(Cyvavio.RequestService.Response response, bool success, GameType type)
  {
    if (success)
    {
      PerformSegueWithIdentifier("Push");
    }
  }

  /// <summary>
  /// Turns off every mutator that the current lobby lists as active. If there is no lobby data,
  /// there is nothing to clear.
  /// </summary>
  private void ClearMutators()
  {
    GameLobbyData lobbyData = SceneDirector.Instance.Context.Lobby.LobbyData;
    if (lobbyData != null)
    {
      foreach (MG.MutatorData MutatorData in lobbyData.ActiveMutators)
      {
        ApplicationServices.GameService.SendSetMutatorState(MutatorData, false);
      }
    }
  }

  public override void PrepareForSegue(Cyvavio.UI.NavigationSegue segue)
  {
    base.PrepareForSegue(segue);
    // Only a GameModeDetailVC destination receives the selected mode.
    if (segue.DestinationViewController is GameModeDetailVC)
    {
      GameModeDetailVC viewController = segue.DestinationViewController as GameModeDetailVC;
      viewController.GameMode = _GameMode;
    }
  }

  /// <summary>
  /// Storing 1 makes later takeover selections skip the slides. The handler removes itself before
  /// moving on to the takeover details.
  /// </summary>
  private void OnTakeoverSlidesClosed(Cyvavio.Core.UI.Navigation.ViewController viewController)
  {
    CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasSeenTakeoverNux, 1);
    viewController.OnDisabledEvent -= OnTakeoverSlidesClosed;
    NavigateToGameDetails(GameType.GetGameType(GameType.GAME_DEFINITION_ID_TAKEOVER));
  }

  /// <summary>
  /// A slot that holds a player who is not the host counts as a remote player. In that case
  /// switching to truck practice asks for confirmation first; otherwise it navigates at once.
  /// </summary>
  private void OnTruckDetectPracticeButton(TruckDetect_ViewController vc)
  {
    DAS.Info("GameModeSelectVC.OnTruckDetectPracticeButton", "TruckDetect Advance to Practice");

    vc.OnPracticeEvent -= OnTruckDetectPracticeButton;
    vc.OnLearnMoreEvent -= OnTruckDetectLearnMoreButton;

    //determine if any remote players are in the current match
    Cyvavio.MatchService.Match match = new Cyvavio.MatchService.Match();
    if (match.Slots.Any(s => s.IsPlayer && !s.IsHost))
    {
      //create the alert modal
      AlertView alertViewInstance = AlertView.CreateInstance("lobbyTeardown.lobbyTooBig.title", "lobbyTeardown.hostDisband.message");
      alertViewInstance.SetButtonOne("cyvavioButton.confirm", () => NavigateToGameDetails(GameType.GetGameType(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE)));
      alertViewInstance.SetCancelButton("cyvavioButton.cancel", null);
      alertViewInstance.ShowAlertView(gameObject);
    }
    else
    {
      NavigateToGameDetails(GameType.GetGameType(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE));
    }
  }

  private void OnTruckDetectLearnMoreButton(TruckDetect_ViewController vc)
  {
    DAS.Info("GameModeSelectVC.OnLearnMoreButton", "Navigate to Store");

    vc.OnPracticeEvent -= OnTruckDetectPracticeButton;
    vc.OnLearnMoreEvent -= OnTruckDetectLearnMoreButton;

    // Opens the store on _DeepLinkStoreCategory when the store service allows it, and otherwise
    // opens an external web page.
    if (ApplicationServices.StoreService.ShouldShowStore())
    {
      // Enter store and show the store page
      RegionInfo ri = ApplicationServices.GetCurrentLocale();
      DAS.Event("app.store.enter.geo_error", ri.Locale);

      ApplicationServices.StoreService.VisitStore();
      ApplicationServices.StoreService.ShowSpecificTab = true;
      ApplicationServices.StoreService.StartingStoreCategory = _DeepLinkStoreCategory;
      _PushViewControllerWithPrefabName("Store_Storyboard_OD");
    }
    else
    {
      Application.OpenURL("http://go.example/supertrucks");
    }
  }

  /// <summary>
  /// Stores the mode, replaces the global GameConfig with one for this mode and attaches the
  /// request session, then configures the lobby asynchronously. The Push segue runs only on
  /// success. A failure because the takeover lobby is too big offers to shrink the lobby, and any
  /// other failure shows nothing.
  /// </summary>
  private void NavigateToGameDetails(GameType gameMode)
  {
    ClearMutators();
    DAS.Info("GameModeSelectVC.ReceivedDidSelectGameType", Localization.Get(gameMode.Name));


    _GameMode = gameMode;
    ApplicationServices.GameConfig = GameConfig.GetGameConfigForGameMode(gameMode.GameTypeId);
    ApplicationServices.GameConfig.Session = GameManager.RequestSession;
    ApplicationServices.GameConfig.ConfigureLobby((success) =>
    {
      if (success)
      {
        PerformSegueWithIdentifier("Push");
      }
      else if (ApplicationServices.GameConfig.FailureReason == GameConfigFailureReason.TakeOverLobbyTooBig)
      {
        //create the alert modal
        AlertView alertViewInstance = AlertView.CreateInstance("lobbyTeardown.lobbyTooBig.title", "lobbyTeardown.lobbyTooBig.message");
        alertViewInstance.SetButtonOne("cyvavioButton.confirm", () => HandleLobbyTooBig());
        alertViewInstance.SetCancelButton("cyvavioButton.cancel", null);
        alertViewInstance.ShowAlertView(gameObject);
      }
    });
  }

  /// <summary>
  /// Removes every slot except the local one in a single group request. When the group completes,
  /// whatever its success flag, the lobby is configured again, and the detail screen is pushed if
  /// that succeeds.
  /// </summary>
  private void HandleLobbyTooBig()
  {
    GroupRequest grp = new GroupRequest(new List<Cyvavio.RequestService.Request>(), (Response res, bool success) =>
    {
      ApplicationServices.GameConfig.ConfigureLobby((suc) =>
      {
        if (suc)
        {
          PerformSegueWithIdentifier("Push");
        }
      });
    });
    // Example: with slots 1, 2 and 3 and local slot 2, removals are added for slots 1 and 3.
    ApplicationServices.GameConfig.Match.Slots.Where(s => s.SlotID != ApplicationServices.GameConfig.Match.LocalSlot.SlotID).ToList().ForEach(s => grp.AddRequest(new RemoveSlotRequest(s.SlotID)));
    GameManager.RequestSession.SendRequest(grp);
  }
}
