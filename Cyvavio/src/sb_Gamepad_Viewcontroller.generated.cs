/*
 * Hosts the in-game gamepad and offers developer buttons for cheats and debug overlays. On
 * transition in, it reads the lobby's game definition ID and adds the matching gamepad subview. It
 * then hands that subview references from the foreground view and keeps it as the current gamepad.
 * On transition out, it unregisters campaign and directed-task services from gamepad events and
 * sets the outro music state from the ranked results.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;

[DevFixture()]
public class sb_Gamepad_ViewController : OverdriveViewController {

  private GameType _GameType;
  [SerializeField]
  private GamepadForegroundView _ForgroundView;
  [SerializeField]
  private GameObject _GamepadContainer;
  [SerializeField]
  private GameObject _GameModeOverlayContainer;
  private sb_BaseGamepad_View _CurrentGamepadView;
  private bool _IsShowingDebugOverlay = false;

  [DevButton()]
  private void WinGame() {

    // The cheat variable is set before the normal end request, so it is already in place when the
    // end is requested.
    ConsoleVarMenu.SetVarWithString("CheatWinGameNow", "true");
    Cyvavio.ApplicationServices.GameService.RequestNormalGameEnd();

  }

  [DevButton()]
  private void EndGame() {

    Cyvavio.ApplicationServices.GameService.RequestNormalGameEnd();

  }

  [DevButton()]
  public void ForceTakeover() {

    uint gameDefinitionId = SceneDirector.Instance.Context.Lobby.LobbyData.GameDefinitionId;

    // Only sends the takeover request in takeover games; in any other mode the button does
    // nothing.
    if (gameDefinitionId == GameType.GAME_DEFINITION_ID_TAKEOVER) {
      Cyvavio.ApplicationServices.GameService.SendRequestDevTakeover(SceneDirector.Instance.Context.Lobby.LobbyData.LocalPlayer.GamePlayerId);
    }

  }

  [DevButton()]
  public void ForceFullRageMeter() {
    Cyvavio.ApplicationServices.GameService.SendDevRequestFullRage(SceneDirector.Instance.Context.Lobby.LobbyData.LocalPlayer.GamePlayerId);
  }

  [DevButton()]
  public void ToggleLowBattery() {

    // Needs a gamepad view already loaded by WillTransitionIn, because it reads the current view's
    // notification module.
    bool isShowingLowBattery = _CurrentGamepadView.NotificationView.IsLowBattery;
    _CurrentGamepadView.NotificationView.IsLowBattery = !isShowingLowBattery;

  }

  [DevButton()]
  public void ToggleSpeedCurveOverlay() {
    if (_CurrentGamepadView != null)
    {
      // The flag records whether the debug subview was added, so successive calls alternate
      // between adding and removing it.
      if (!_IsShowingDebugOverlay)
      {        
        _CurrentGamepadView.AddSubview("gamepad_debug");
        _IsShowingDebugOverlay = true;
      }
      else
      {
        _CurrentGamepadView.RemoveSubview("gamepad_debug");
        _IsShowingDebugOverlay = false;
      }
    }
  }

  protected override void WillTransitionIn() {
    LoadGamepadForGameType();
  }

  protected override void WillTransitionOut() {

    Cyvavio.ApplicationServices.CampaignService.UnregisterForGamepadEvents();
    Cyvavio.ApplicationServices.DirectedTaskService.UnregisterForGamepadEvents();

    MatchOutroMusic();
  }

  void MatchOutroMusic() {
    Lobby lobbyContext = SceneDirector.Instance.Context.Lobby;
    GameLobbyData lobbyData = lobbyContext.LobbyData;
    // Without lobby data, no results can be read and the music state is left as it is.
    if (lobbyData == null) {
      return;
    }
    bool localPlayerWon = false;
    bool fromSpectate = true;
    bool isTie = false;
    bool localTeamWon = false;
    var playerTeamMap = new Dictionary<int, int>();
    // Drone players are dropped before results are read, so they never count toward wins or team
    // ties.
    var rankedPlayers = lobbyData.GetRankedPlayerData()
                                 .Where(data => !data.IsDrone())
                                 .ToList();
    for (int index = 0; index < rankedPlayers.Count; ++index) {
      GamePlayerData data = rankedPlayers[index];
      // Null entries are logged and skipped, so the remaining players are still evaluated.
      if (data == null) {
        DAS.Warn("Result", "rankedPlayers["+index+"] is null");
        continue;
      }
      // A commander counts as the local winner when its individual rank is 0; any other player
      // with result rank 0 marks the local team as winning.
      if (data.IsCommander()) {
        if(!localPlayerWon)
          localPlayerWon = ScoreHelper.GetIndividualRank(data) == 0;
      }
      else if (ScoreHelper.GetResultRank(lobbyData, data) == 0) {
        localTeamWon = true;
      }


      // isTie becomes true as soon as two ranked players share a team ID, for example with team
      // IDs 1, 2, 1 at the third player. It is only checked when team play is enabled.
      if(lobbyContext.IsTeamPlayEnabled && !isTie) {
        var teamId = data.PlayerTeam.TeamId;
        if(playerTeamMap.ContainsKey(teamId))
          isTie = true;
        else
          playerTeamMap[teamId] = 1;
      }
    }

    // A true fromSpectate selects the race-lose music state, and a false one selects race-win.
    fromSpectate = (isTie)?(localTeamWon):(!localPlayerWon);
    Cyvavio.AudioMetaData.GameState.Musicstate outroMusicState = (fromSpectate) ? Cyvavio.AudioMetaData.GameState.Musicstate.Racelose : Cyvavio.AudioMetaData.GameState.Musicstate.Racewin;
    GameAudioClient.SetMusicState(outroMusicState, false);
  }

  void LoadGamepadForGameType() {
    sb_BaseGamepad_View gamepadView = null;

    uint gameDefinitionId = SceneDirector.Instance.Context.Lobby.LobbyData.GameDefinitionId;
    // Several definition IDs share one gamepad layout. Unknown IDs log an error instead of adding
    // a subview.
    switch (gameDefinitionId) {

      case GameType.GAME_DEFINITION_ID_RACE:
      case GameType.GAME_DEFINITION_ID_GASTON_RACE_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_PARADE:
      case GameType.GAME_DEFINITION_ID_CRASHCOURSE:
      case GameType.GAME_DEFINITION_ID_PURERACE:
      case GameType.GAME_DEFINITION_ID_TUTORIAL:
      case GameType.GAME_DEFINITION_ID_SDK:
        // The "as" cast gives null if the added subview is not an sb_BaseGamepad_View.
        gamepadView = View.AddSubview("race_gamepad", null) as sb_BaseGamepad_View;
        break;

      case GameType.GAME_DEFINITION_ID_BATTLE:
      case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK:
      case GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM:
      case GameType.GAME_DEFINITION_ID_APPOLO_BATTLE_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_BREACH_BATTLE_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_VICE_BATTLE_CUTSCENE:
        gamepadView = View.AddSubview("battle_gamepad", null) as sb_BaseGamepad_View;
        break;

      case GameType.GAME_DEFINITION_ID_PRACTICE_MODE:        
        gamepadView = View.AddSubview("practice_gamepad", null) as sb_BaseGamepad_View;
        break;

      case GameType.GAME_DEFINITION_ID_MAINFRAME_KOTH_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_SNIPER_KOTH_CUTSCENE:
      case GameType.GAME_DEFINITION_ID_KOTH:
        gamepadView = View.AddSubview("koth_gamepad", null) as sb_BaseGamepad_View;
        break;

      case GameType.GAME_DEFINITION_ID_TAKEOVER:        
        gamepadView = View.AddSubview("takeover_gamepad", null) as sb_BaseGamepad_View;
        break;

      case GameType.GAME_DEFINITION_ID_TIME_TRIAL:        
        gamepadView = View.AddSubview("timetrial_gamepad", null) as sb_BaseGamepad_View;
        break;

      case GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE:        
        gamepadView = View.AddSubview("truckpractice_gamepad", null) as sb_BaseGamepad_View;
        break;

      default:
        DAS.Error("BaseGamepadVC.LoadGamepadForGameType", "Unknown GameDefinitionId: " + gameDefinitionId);
        break;
    }
      ConfigureForegroundView(gamepadView);
  }

  // ConfigureForegroundView should only have to assign references from the sb_Gamepad_View down to the gamepadView
  void ConfigureForegroundView(sb_BaseGamepad_View vc) {
    // Every reference is assigned before InitializeView is called, and the view becomes the
    // current gamepad only after it has been initialized.
    vc.PauseView = _ForgroundView.PauseView;
    vc.DisabledView = _ForgroundView.DisabledView;
    vc.HackedView = _ForgroundView.HackedView;
    vc.ScoreboardView = _ForgroundView.ScoreboardListView;
    vc.ScoreboardDataSource = _ForgroundView.ScoreboardDataSource;
    vc.PlayerDelocalizedContainer = _ForgroundView.PlayerDelocContainer;
    vc.PlayerDelocImage = _ForgroundView.PlayerDelocImage;
    vc.DamageFlash = _ForgroundView.DamageFlash;
    vc.GameModeOverlayContainer = _GameModeOverlayContainer;
    vc.GamepadCoreVC = this;
    vc.InitializeView();
    _CurrentGamepadView = vc;
  }
}
