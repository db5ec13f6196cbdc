/*
 * Shows the results screen after a versus match. Before the screen appears, it reads the lobby's
 * ranked players, skipping drones, and fills in the local player's place, result text, vehicle
 * image and up to three opponent avatars. While doing this it also sets flags for multiplayer,
 * team play, a commander taking first place, and win or lose music. Once the transition in ends,
 * it starts staggered entry tweens and posts public-address emotion events whose switch states
 * come from those flags and ranks. LoadLobbyData therefore has to run before MatchOutroVO, which
 * reads the rank, team and flag fields that LoadLobbyData sets.
 */
using Cyvavio.DriveEngine.EmotionService;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using Cyvavio.Bridge;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class ResultVersus_ViewController : Cyvavio.Core.UI.Navigation.ViewController {

  // ***********************
  // Serialzied Fields
  // ***********************

  [SerializeField]
  private Cyvavio.UI.OverdriveButton _ContinueButton;

  [SerializeField]
  private Text _PlayerWinnerText;

  [SerializeField]
  private Text _PlayerRankText;

  [SerializeField]
  private Text _PlayerGameDetailText;

  [SerializeField]
  private OverdriveImage _PlayerVehicleImage;

  [SerializeField]
  private OverdriveImage _PlayerVehicleGlow;

  [SerializeField]
  private Cyvavio.UI.GamePlayerAvatarController _OpponentOneAvatarController;

  [SerializeField]
  private Cyvavio.UI.GamePlayerAvatarController _OpponentTwoAvatarController;

  [SerializeField]
  private Cyvavio.UI.GamePlayerAvatarController _OpponentThreeAvatarController;

  [SerializeField]
  private OverdriveImage _TrackImage;

  [SerializeField]
  private Cyvavio.UI.GamePlayerAvatarController _PlayerAvatarController;

  // ***********************
  // Variables
  // ***********************

  private Lobby _Lobby;
  /// <summary>
  /// Zero-based place of the local player from ScoreHelper.GetResultRank: 0 is first, and the
  /// screen shows the ordinal of _Rank + 1.
  /// </summary>
  private uint _Rank;
  /// <summary>
  /// Team rank read straight from the local player's result, used instead of _Rank for the audio
  /// slot state when team play is on.
  /// </summary>
  private uint _TeamRank;
  /// <summary>
  /// Becomes true once any commander player has individual rank 0, and after that the loop stops
  /// rechecking it.
  /// </summary>
  private bool _CommanderIsFirst;
  /// <summary>
  /// True when at least one ranked player is neither a commander nor the local player.
  /// </summary>
  private bool _IsMultiplayerGame;
  private bool _IsTeamPlay;
  /// <summary>
  /// Team of the last player in ranked order whose result rank is 0, commanders included.
  /// </summary>
  private Team _Team;

  /// <summary>
  /// Overwritten in LoadLobbyData; it selects between the win and lose emotion events.
  /// </summary>
  private bool _IsWinMusic = true;

  // ***********************
  // ViewController Lifecycle
  // ***********************

  protected override void ViewDidLoad() {
    base.ViewDidLoad();

    _Lobby = Context.Lobby;

    _TrackImage.gameObject.SetActive(false);

    _ContinueButton.onClick.AddListener(() => { OnContinueClicked(); });
    // A zero-duration fade hides the button at once, and DidTransitionIn later fades it back to
    // full alpha after 1.6 s.
    _ContinueButton.GetComponent<CanvasGroup>().DOFade(0f, 0);
  }

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    (NavigationController.NavigationBar as OverDriveNavigationBar).BladeHidden = false;
    DAS.SetGlobal("$group", string.Empty);
    LoadLobbyData();

    // GarageDataBlock is true only while the onboarding phase comes before Garage_Intro in the
    // enum's order.
    SceneDirector.Instance.OnboardingDirector.GarageDataBlock = SceneDirector.Instance.OnboardingDirector.CurrentPhase < OnboardingDirector.OnboardingPhase.Garage_Intro;
  }

  private void LoadLobbyData() {
    var lobbyData = _Lobby.LobbyData;
    var gameType = GameType.GetGameType(lobbyData.GameDefinitionId);

    // Drones are dropped, and the remaining players keep the ranked order, which decides which
    // opponent fills which avatar slot.
    List<GamePlayerData> rankedPlayers = lobbyData.GetRankedPlayerData().Where(data => !data.IsDrone()).ToList();
    DAS.Info("ResultVersus", "LoadLobbyData: " + rankedPlayers.Count + " players");

    var localData = lobbyData.LocalPlayer;
    _Rank = Cyvavio.UI.ScoreHelper.GetResultRank(lobbyData, localData);
    _TeamRank = localData.Result.TeamRank;
    string gameDetailText = null;
    var opponentData = new List<GamePlayerData>();

    // teamCount counts ranked players per team id, and multipleTeams turns true as soon as any id
    // appears a second time: ids 0,0,1 set it, while 0,1,2 leave it false.
    var multipleTeams = false;
    var teamPlayAchievedWin = false;
    var teamCount = new Dictionary<int, int>();
    for (int index = 0; index < rankedPlayers.Count; ++index) {
      var data = rankedPlayers[index];
      // Null entries are logged and skipped, so they add nothing to opponents, team counts or
      // flags.
      if (data == null) {
        DAS.Warn("ResultVersus_ViewController", "rankedPlayers[" + index + "] is null");
        continue;
      }
      // Commanders always count as opponents, even in a solo match.
      if (data.IsCommander()) {
        opponentData.Add(data);
        DAS.Info("ResultVersus", "Rank: + " + Cyvavio.UI.ScoreHelper.GetIndividualRank(data) + "  Opponent: " + data.GetCommander());
        if (!_CommanderIsFirst) {
          _CommanderIsFirst = (Cyvavio.UI.ScoreHelper.GetIndividualRank(data) == 0);
        }
      } else {
        // Reference comparison with the lobby's local player; only that entry sets the detail
        // text, vehicle image and player avatar.
        if (data == localData) {
          gameDetailText = Cyvavio.UI.TextHelper.GameResultString(gameType, data);
          _PlayerVehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(data.Vehicle.ModelId, VehicleImageType.Right, VehicleImageSize.Large));
          _PlayerAvatarController.Avatar.GamePlayerData = localData;
        }
        else {
          _IsMultiplayerGame = true;
          opponentData.Add(data);
        }
        // Any non-commander with result rank 0, the local player included, counts as a win for
        // team play.
        if (Cyvavio.UI.ScoreHelper.GetResultRank(lobbyData, data) == 0) {
          teamPlayAchievedWin = true;
        }
      }

      // During an active onboarding that is not complete, any player whose battery state has the
      // Full flag sets BatteryCheck, and nothing here clears it.
      if (SceneDirector.Instance.OnboardingDirector.isActiveAndEnabled &&
      SceneDirector.Instance.OnboardingDirector.CurrentPhase != OnboardingDirector.OnboardingPhase.Complete &&
      (data.BatteryState & Cyvavio.BatteryState.Full)>0) {
        SceneDirector.Instance.OnboardingDirector.BatteryCheck = true;
      }

      // Commanders are counted in the team tally too.
      int teamId = data.PlayerTeam.TeamId;
      if (teamCount.ContainsKey(teamId)) {
        multipleTeams = true;
        ++teamCount[teamId];
      } else {
        teamCount[teamId] = 1;
      }

      if (Cyvavio.UI.ScoreHelper.GetResultRank(lobbyData, data) == 0) {
        _Team = data.PlayerTeam;
      }
    }

    // Team play also needs the lobby setting; repeated team ids alone are not enough.
    _IsTeamPlay = multipleTeams && _Lobby.IsTeamPlayEnabled;

    // In team play the music is a win if any non-commander placed first; otherwise it is a win
    // unless a commander did, so a solo race won by a commander plays the lose music.
    _IsWinMusic = _IsTeamPlay?teamPlayAchievedWin:!_CommanderIsFirst;

    _PlayerWinnerText.gameObject.SetActive(_Rank == 0);
    // For example, _Rank 1 gives the ordinal for 2 followed by the localized "place" string.
    _PlayerRankText.text = string.Format("{0} {1}", Cyvavio.UI.TextHelper.OrdinalString(_Rank + 1), Localization.Get("gamepad.scoreCircle.place"));
    _PlayerGameDetailText.text = gameDetailText;
    // The detail line is hidden when the local player was not found or its result text is empty.
    if (_PlayerGameDetailText.text == string.Empty || _PlayerGameDetailText.text == null) {
      _PlayerGameDetailText.gameObject.SetActive(false);
    }

    // Opponents fill slots in list order and unused slots are hidden: with two opponents, only
    // slot three is hidden.
    if (opponentData.Count >= 3) {
      _OpponentThreeAvatarController.Avatar.GamePlayerData = opponentData[2];
    }
    else {
      _OpponentThreeAvatarController.Avatar.gameObject.SetActive(false);
    }

    if (opponentData.Count >= 2) {
      _OpponentTwoAvatarController.Avatar.GamePlayerData = opponentData[1];
    }
    else {
      _OpponentTwoAvatarController.Avatar.gameObject.SetActive(false);
    }

    if (opponentData.Count >= 1) {
      _OpponentOneAvatarController.Avatar.GamePlayerData = opponentData[0];
    }
    else {
      _OpponentOneAvatarController.Avatar.gameObject.SetActive(false);
    }
  }

  // ***********************
  // Private Storyboard Actions
  // ***********************

  private void OnContinueClicked() {
    ContinueToNext();
  }

  // ***********************
  // ViewController Transition Lifecycle
  // ***********************

  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    DAS.Info("ResultVersus_ViewController.DidTransitionIn", string.Empty);

    // From() tweens the other elements from the given offset or zero alpha back to their current
    // state, the button fades up to full alpha, and the rising delays stagger the entry.
    _PlayerWinnerText.DOFade(0f, 0.25f).From().SetDelay(0.2f);
    // From(true) treats the offset as relative, so the rank text starts 100 units below its placed
    // position and rises into it.
    _PlayerRankText.rectTransform.DOAnchorPos(new Vector2(0, -100), 0.25f).From(true).SetEase(Ease.OutQuart).SetDelay(0.4f);
    _PlayerRankText.DOFade(0f, 0.25f).From().SetDelay(0.4f);
    _PlayerGameDetailText.DOFade(0f, 0.25f).From().SetDelay(0.6f);
    _PlayerVehicleImage.rectTransform.DOAnchorPos(new Vector2(0, -30), 0.5f).From(true).SetDelay(1f);
    _PlayerVehicleImage.DOFade(0f, 0.5f).From().SetDelay(1f);
    _PlayerVehicleGlow.rectTransform.DOAnchorPos(new Vector2(0, -30), 0.5f).From(true).SetDelay(1f);
    _PlayerVehicleGlow.DOFade(0f, 0.5f).From().SetDelay(1f);
    // Avatar delays of 1.2, 1.3 and 1.4 s make the opponents arrive one after another.
    _OpponentOneAvatarController.Avatar.gameObject.transform.DOAnchorPos(new Vector2(0, -30), 0.5f).From(true).SetDelay(1.2f);
    _OpponentTwoAvatarController.Avatar.gameObject.transform.DOAnchorPos(new Vector2(0, -30), 0.5f).From(true).SetDelay(1.3f);
    _OpponentThreeAvatarController.Avatar.gameObject.transform.DOAnchorPos(new Vector2(0, -30), 0.5f).From(true).SetDelay(1.4f);
    _ContinueButton.GetComponent<CanvasGroup>().DOFade(1f, 0.5f).SetDelay(1.6f);

    // Audio is posted as soon as the tweens are scheduled, without waiting for them to finish.
    MatchOutroVO();
  }

  /// <summary>
  /// Builds the switch-state situations (always result and slot, plus an optional commander and an
  /// optional team) and posts the win or lose event with them.
  /// </summary>
  void MatchOutroVO() {

    bool isTournament = _Lobby.IsTournamentGame;
    bool isTournamentPoster = _Lobby.LocalPlayer.IsHost();

    var emotionEvent = _IsWinMusic ? PublicAddressEmotionEvent.GameCompletedResults_WinMusic : PublicAddressEmotionEvent.GameCompletedResults_LoseMusic;

    const string kPlayerResultGroup = "Game_Result";  // name of the event grouping
    // Player_Lose is used only when a commander placed first; a human who placed last still gets
    // Player_Win.
    string playerResultState = _CommanderIsFirst ? "Player_Lose" : "Player_Win";  // state/situation within group
    var playerResultSituation = new EmotionSituation(EmotionSituationType.AudioSwitchState, kPlayerResultGroup, playerResultState);

    const string kGroupSlot = "Multiplayer_Slot";
    string playerSlotState = string.Empty;
    // Places 0 to 3 map to First to Fourth; any other value logs an error and keeps the initial
    // empty state.
    uint compareRank = _IsTeamPlay ? _TeamRank : _Rank;
    switch (compareRank) {
    case 0:
      playerSlotState = "First";
      break;
    case 1:
      playerSlotState = "Second";
      break;
    case 2:
      playerSlotState = "Third";
      break;
    case 3:
      playerSlotState = "Fourth";
      break;
    default:
      DAS.Error("ResultVersus.MatchOutroVO", "Invalid Player Rank");
      break;
    }
    // In a solo match that a commander won, the slot becomes Commander whatever the player's
    // place.
    if (!_IsMultiplayerGame && _CommanderIsFirst) {
      playerSlotState = "Commander";
    }
    var playerSlotSituation = new EmotionSituation(EmotionSituationType.AudioSwitchState, kGroupSlot, playerSlotState);

    CommanderType cmdr = null;
    // Array length, starting at 2 for the result and slot entries and increased by 1 for a
    // commander and by 1 for a team; it has to match the entries written below.
    byte numSituations = 2;

    // A tournament host takes the commander from the current mission; otherwise the first
    // non-drone commander in ranked order is used.
    if (isTournament && isTournamentPoster == true) {
      cmdr = _Lobby.CurrentMission.Commander;
      numSituations += 1;
    }
    else if (_Lobby.DoesLobbyExist) {
      var rankedPlayers = _Lobby.LobbyData.GetRankedPlayerData();
      foreach (GamePlayerData playerData in rankedPlayers) {
        if (!playerData.IsDrone() && playerData.IsCommander()) {
          cmdr = playerData.GetCommander();
          numSituations += 1;
          break;
        }
      }
    }

    EmotionSituation playerTeamSituation = null;
    // Only team ids 0 and 1 produce a team state; for any other id no team situation is added and
    // the non-team event stays selected.
    if (_IsTeamPlay && _Team != null) {

      string playerTeamState = null;
      switch (_Team.TeamId) {
      case 0:
        playerTeamState = "Team1";
        break;
      case 1:
        playerTeamState = "Team2";
        break;
      }

      if (playerTeamState != null) {
        const string groupTeam = "PlayerTeams";
        playerTeamSituation = new EmotionSituation(EmotionSituationType.AudioSwitchState, groupTeam, playerTeamState);
        numSituations += 1;

        if (isTournament) {
          emotionEvent = _IsWinMusic ? PublicAddressEmotionEvent.GameCompletedResultsTeamTournament_WinMusic : PublicAddressEmotionEvent.GameCompletedResultsTeamTournament_LoseMusic;
        }
        else {
          emotionEvent = _IsWinMusic ? PublicAddressEmotionEvent.GameCompletedResultsTeamsOpenPlay_WinMusic : PublicAddressEmotionEvent.GameCompletedResultsTeamsOpenPlay_LoseMusic;
        }
      }
    }

    // Entries go in the order result, slot, commander, team: a team tournament hosted with a
    // mission commander gives four.
    var dynamicEmotionSituations = new EmotionSituation[numSituations];
    int i = 0;
    dynamicEmotionSituations[i++] = playerResultSituation;
    dynamicEmotionSituations[i++] = playerSlotSituation;

    if (cmdr != null) {
      string cmdrResultGroup = cmdr.GetGameSyncGroup;
      string cmdrResultState = cmdr.GetGameSyncState;

      var cmdrPlayerResultSituation = new EmotionSituation(EmotionSituationType.AudioSwitchState, cmdrResultGroup, cmdrResultState); // <- commander specific
      dynamicEmotionSituations[i++] = cmdrPlayerResultSituation;
    }

    if (playerTeamSituation != null) {
      dynamicEmotionSituations[i++] = playerTeamSituation; // should only be for team play (2v2, 2v2v2v2)
    }

    // post the emotion events

    Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(emotionEvent, false, dynamicEmotionSituations);

    // Tournaments also post MatchOutro with the same situations, after the results event.
    if (isTournament) {
      Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.MatchOutro, false, dynamicEmotionSituations);
    }
  }

  /// <summary>
  /// Reverses the entry tweens with shorter 0.15 s steps; SetRelative moves each element by its
  /// offset from its current position, and the button's fade-out completion triggers the segue.
  /// </summary>
  private void BeginLocalTransitionOut() {
    _PlayerWinnerText.DOFade(0f, 0.15f);
    _PlayerRankText.rectTransform.DOAnchorPos(new Vector2(-100, 0), 0.15f).SetRelative(true).SetEase(Ease.InQuart).SetDelay(0.2f);
    _PlayerRankText.DOFade(0f, 0.15f).SetDelay(0.2f);
    _PlayerGameDetailText.DOFade(0f, 0.15f).SetDelay(0.4f);
    _PlayerVehicleImage.rectTransform.DOAnchorPos(new Vector2(0, -30), 0.15f).SetRelative(true).SetDelay(0.2f);
    _PlayerVehicleImage.DOFade(0f, 0.15f).SetDelay(0.2f);
    _PlayerVehicleGlow.rectTransform.DOAnchorPos(new Vector2(0, -30), 0.15f).SetRelative(true).SetDelay(0.2f);
    _PlayerVehicleGlow.DOFade(0f, 0.15f).SetDelay(0.2f);
    _OpponentOneAvatarController.Avatar.gameObject.transform.DOAnchorPos(new Vector2(0, -30), 0.15f).SetRelative(true).SetDelay(0.2f);
    _OpponentTwoAvatarController.Avatar.gameObject.transform.DOAnchorPos(new Vector2(0, -30), 0.15f).SetRelative(true).SetDelay(0.22f);
    _OpponentThreeAvatarController.Avatar.gameObject.transform.DOAnchorPos(new Vector2(0, -30), 0.15f).SetRelative(true).SetDelay(0.24f);
    _ContinueButton.GetComponent<CanvasGroup>().DOFade(0f, 0.15f).OnComplete(ContinueToNext);
  }

  private void ContinueToNext() {
    PerformSegueWithIdentifier("Medals_Push");
  }

  private void buy() {
    OnContinueClicked();
  }
}
