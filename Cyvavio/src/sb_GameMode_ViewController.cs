/*
 * Game mode picker that reacts to grid selections, sends takeover through a truck-detect modal or
 * first-time slides, and configures the lobby before moving on to the detail screen.
 * NavigateToGameDetails is the shared exit for most paths: it clears active mutators, installs a
 * GameConfig for the mode on ApplicationServices, and segues to "gamemodedetail" once
 * ConfigureLobby succeeds. A takeover lobby that is too big can be cut down to the local slot and
 * configured again. The grid and back-button handlers are attached on transition in and removed on
 * transition out, and dev buttons jump straight to particular modes.
 */
using UnityEngine;
using Cyvavio;
using Cyvavio.UI;
using UnityEngine.Events;
using Cyvavio.Core.UI.Navigation;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.RequestService;
using Cyvavio.MatchService;
using MG;
using System.Linq;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.Core.Utilities;

public class sb_GameMode_ViewController : ViewController {

  /// <summary>
  /// Its DidSelectGameType event drives the main selection flow in DidSelectGameType.
  /// </summary>
  public GameModeGridController GridController;
  [SerializeField]
  GameObject detailPrefab;
  [SerializeField]
  private GameObject _MaskRootObj;
  GameObject detailPopup;

  /// <summary>
  /// Last mode picked, set by the dev buttons and by NavigateToGameDetails.
  /// </summary>
  GameType _GameMode;

  /// <summary>
  /// Store tab opened when the player asks to learn more from the truck-detect modal.
  /// </summary>
  private StoreCategory _DeepLinkStoreCategory = StoreCategory.StoreCategoryExpansionCars;

  [DevButton("Parade Mode")]
  void DevSelectParadeMode() {
    ClearMutators();
    _GameMode = GameType.GetGameType( GameType.GAME_DEFINITION_ID_PARADE );
    NavigateToGameDetails( _GameMode );
  }
  [DevButton("SDK Mode")]
  void DevSelectSDKMode() {
    ClearMutators();
    _GameMode = GameType.GetGameType(GameType.GAME_DEFINITION_ID_SDK);
    NavigateToGameDetails(_GameMode);
  }

  [DevButton( "Takeover" )]
  void DevSelectTakeOver() {
    // The takeover and practice dev buttons segue directly without NavigateToGameDetails, so the
    // shared GameConfig is not replaced and the detail screen reads whichever config is already
    // set.
    ClearMutators();
    _GameMode = GameType.GetGameType( GameType.GAME_DEFINITION_ID_TAKEOVER );
    NavigationController.Segue("gamemodedetail");
  }

  [DevButton( "Practice Mode" )]
  void DevSelectPracticeMode() {
    ClearMutators();
    _GameMode = GameType.GetGameType(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE);
    NavigationController.Segue("gamemodedetail");
  }

  [DevButton( "CrashCourse" )]
  void DevSelectCrashCourse() {
    ClearMutators();
    _GameMode = GameType.GetGameType( GameType.GAME_DEFINITION_ID_CRASHCOURSE );
    NavigateToGameDetails( _GameMode );
  }

  [DevButton( "Complete TruckPractice" )]
  void DevSetTruckPracticeCompleted() {
    ApplicationServices.ProfileService.AddTrainingModuleAsCompleted(GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE);
  }

  [DevButton( "Pure Race" )]
  void DevSelectPureRaceMode() {
    ClearMutators();
    _GameMode = GameType.GetGameType( GameType.GAME_DEFINITION_ID_PURERACE );
    NavigateToGameDetails( _GameMode );
  }


  protected override void WillTransitionIn() {
    if( GridController != null ) {
      // Removing before adding keeps one subscription even when the screen is entered many times.
      GridController.DidSelectGameType -= DidSelectGameType;
      GridController.DidSelectGameType += DidSelectGameType;
    }
    ClearMutators();
    GridController.LoadData();
    // Plain assignment, so it replaces any back handler set earlier.
    NavigationBarBackPressed = OnNavigationBarBackPressed;
  }

  protected override void WillTransitionOut() {
    this.NavigationBarBackPressed -= OnNavigationBarBackPressed;
    if( GridController != null ) {
      GridController.DidSelectGameType -= DidSelectGameType;
    }
  }

  private void OnNavigationBarBackPressed() {
    var matchService = new Match();
    // With remote players present, leaving asks for confirmation first; only OK pops the screen
    // and Cancel stays.
    if( matchService.HasRemotePlayers ) {
      var desc = new AlertDescription();
      desc.Title = Localization.Get( "carSelect.clientExitMatchAlert.title" );
      desc.Message = Localization.Get( "lobbyTeardown.hostDisband.message" );
      desc.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;
      NavigationController.ShowAlert( desc, (view, result) => {
        if( result == AlertButtonFlag.OK ) {
          NavigationController.Pop();
        }
      } );
    }
    else {
      NavigationController.Pop();
    }
  }  

  /// <summary>
  /// Checks in order: a locked mode is only logged, takeover without completed practice opens the
  /// truck-detect modal, takeover whose intro has not been seen shows the slides, and any other
  /// case goes to the details.
  /// </summary>
  void DidSelectGameType(GameType gameMode, GameModeCellUI cell, bool isLocked) {
    var hasCompletedTruckPractice = ApplicationServices.ProfileService.GetLocalProfile().IsTrainingModuleCompleted( GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE );
    if( isLocked ) {
      DAS.Info( "GameModeSelect_ViewController.ReceivedDidSelectGameType.GameModeIsLocked", Localization.Get( gameMode.Name ) );
    }
    else if( gameMode.GameTypeId == GameType.GAME_DEFINITION_ID_TAKEOVER && !hasCompletedTruckPractice ) {
      var truckDetectModal = NavigationController.PresentModal("truckdetect") as sb_TruckDetect_Modal;
      // Both handlers unsubscribe both events when either fires, so a modal calls back at most
      // once.
      truckDetectModal.OnPracticeEvent += OnTruckDetectPracticeButton;
      truckDetectModal.OnLearnMoreEvent += OnTruckDetectLearnMoreButton;
    }
    else {
      // The slides show when the flag is missing or still 0; the mask stays up until
      // OnTakeoverSlidesClosed hides it.
      if (gameMode.GameTypeId == GameType.GAME_DEFINITION_ID_TAKEOVER && (!CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.HasSeenTakeoverNux) || CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasSeenTakeoverNux, 0) == 0)) {
      _MaskRootObj.SetActive(true);
      ViewController viewController = NavigationController.PresentModal("takeover_slides");
      viewController.OnViewLeft += OnTakeoverSlidesClosed;
      }
      else {
        NavigateToGameDetails( gameMode );
      }
    }
  }
  void HandleGameModeRequest(Response response, bool success, GameType type) {
    if( success )
      NavigationController.Segue("gamemodedetail");
  }

  private void ClearMutators() {
    var lobbyData = SceneDirector.Instance.Context.Lobby.LobbyData;
    // With no lobby data nothing is sent; otherwise each active mutator is sent an off state.
    if( lobbyData != null ) {
      foreach( var mutator in lobbyData.ActiveMutators ) {
        ApplicationServices.GameService.SendSetMutatorState( mutator, false );
      }
    }
  }

  void OnTakeoverSlidesClosed(ViewController viewController)
  {
    // Setting the flag makes later takeover picks go straight to the details.
    CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasSeenTakeoverNux, 1);
    _MaskRootObj.SetActive(false);
    viewController.OnViewLeft -= OnTakeoverSlidesClosed;
    NavigateToGameDetails( GameType.GetGameType(GameType.GAME_DEFINITION_ID_TAKEOVER) );
  }

  private void OnTruckDetectPracticeButton( sb_TruckDetect_Modal vc ) {
    DAS.Info( "GameModeSelectVC.OnTruckDetectPracticeButton", "TruckDetect Advance to Practice" );
    vc.OnPracticeEvent -= OnTruckDetectPracticeButton;
    vc.OnLearnMoreEvent -= OnTruckDetectLearnMoreButton;
    var match = new Match();
    // A slot that is a player but not the host means others are in the lobby, so the player must
    // confirm before switching to practice.
    if( match.Slots.Any( s => s.IsPlayer && !s.IsHost ) ) {
      var desc = new AlertDescription();
      desc.Title = Localization.Get( "lobbyTeardown.lobbyTooBig.title" );
      desc.Message = Localization.Get( "lobbyTeardown.hostDisband.message" );
      desc.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;
      var alert = NavigationController.ShowAlert( desc, (view, result) => {
        if( result == AlertButtonFlag.OK ) {
          NavigateToGameDetails( GameType.GetGameType( GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE ) );
        }
      } );
      alert.SetOKText( Localization.Get( "cyvavioButton.confirm" ) );
      alert.SetCancelText( Localization.Get( "cyvavioButton.cancel" ) );
    }
    else {
      NavigateToGameDetails( GameType.GetGameType( GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE ) );
    }
  }

  private void OnTruckDetectLearnMoreButton( sb_TruckDetect_Modal vc ) {
    DAS.Info( "GameModeSelectVC.OnLearnMoreButton", "Navigate to Store" );
    vc.OnPracticeEvent -= OnTruckDetectPracticeButton;
    vc.OnLearnMoreEvent -= OnTruckDetectLearnMoreButton;
    // When the store can be shown, it opens on the expansion-car tab; otherwise an external web
    // page opens instead.
    if( ApplicationServices.StoreService.ShouldShowStore() ) {
      var regionInfo = ApplicationServices.GetCurrentLocale();
      DAS.Event( "app.store.enter.geo_error", regionInfo.Locale );
      ApplicationServices.StoreService.VisitStore();
      // These flags are set before the store screen is pushed so it opens on the requested tab.
      ApplicationServices.StoreService.ShowSpecificTab = true;
      ApplicationServices.StoreService.StartingStoreCategory = _DeepLinkStoreCategory;
      NavigationController.Push( "store_storyboard" );
    }
    else {
      Application.OpenURL( "http://go.example/supertrucks" );
    }
  }

  private void NavigateToGameDetails( GameType gameMode ) {
    ClearMutators();
    DAS.Info( "GameModeSelectVC.ReceivedDidSelectGameType", Localization.Get( gameMode.Name ) );
    _GameMode = gameMode;
    // Replaces the app-wide config; the detail screen reads its GameType from here in
    // WillTransitionIn.
    GameConfig gameConfig = GameConfig.GetGameConfigForGameMode( gameMode.GameTypeId );
    ApplicationServices.GameConfig = gameConfig;
    // The session is attached before ConfigureLobby, which runs the lobby setup and reports
    // success or failure.
    ApplicationServices.GameConfig.Session = GameManager.RequestSession;
    gameConfig.ConfigureLobby( (success) => {
      if( success ) {
        NavigationController.Segue("gamemodedetail");
      }
      else {
        // Only the too-big takeover failure gets an alert; any other failure leaves the player on
        // this screen without a message.
        if( ApplicationServices.GameConfig.FailureReason == GameConfigFailureReason.TakeOverLobbyTooBig ) {
          var desc = new AlertDescription();
          desc.Title = Localization.Get( "lobbyTeardown.lobbyTooBig.title" );
          desc.Message = Localization.Get( "lobbyTeardown.lobbyTooBig.message" );
          desc.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;
          var alert = NavigationController.ShowAlert( desc, (view, result) => {
            if( result == AlertButtonFlag.OK ) {
              HandleLobbyTooBig();
            }
          } );
          alert.SetOKText( Localization.Get( "cyvavioButton.confirm" ) );
          alert.SetCancelText( Localization.Get( "cyvavioButton.cancel" ) );
        }
      }
    } );
  }

  private void HandleLobbyTooBig() {
    // Once the group of removals completes, the lobby is configured again and segues only if that
    // succeeds.
    var grp = new GroupRequest( new List<Request>(), (res, success) => {
      ApplicationServices.GameConfig.ConfigureLobby( (suc) => {
        if( suc ) {
          NavigationController.Segue( "gamemodedetail" );
        }
      } );
    } );
    // Every slot except the local one gets a removal request; with four slots, three requests are
    // added, and with only the local slot the group is empty.
    ApplicationServices.GameConfig.Match.Slots.Where( s => s.SlotID != ApplicationServices.GameConfig.Match.LocalSlot.SlotID ).ToList().ForEach( s =>
      grp.AddRequest( new RemoveSlotRequest( s.SlotID ) ) );
    GameManager.RequestSession.SendRequest( grp );
  }
}
