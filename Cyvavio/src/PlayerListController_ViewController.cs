/*
 * Drives the lobby's joined-player lists: a single list, or two team lists when split view is on,
 * each read through a LobbyGamePlayerDataSource and a JoinedPlayerCellBinding. Cell taps, remove
 * presses and team-swap presses from the bindings go through handlers that check host rights and
 * then raise OnPlayerListEvent with a PlayerListEventType, while lobby updates from GameService
 * cause a reload. A team swap leaves a pending state that Update polls until the player's team id
 * changes, and then that player is reselected. The class also tweens the list's scale, gates the
 * add-player buttons on host role and commander id, and finds the first connected commander.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Cyvavio.Audio;
using ConnectionState = Cyvavio.ConnectionState;

public partial class PlayerListController_ViewController : Cyvavio.Core.UI.Navigation.ViewController {
  /// <summary>
  /// Kinds of event sent with OnPlayerListEvent. AddPlayer is the one raised with a null player.
  /// </summary>
  public enum PlayerListEventType {
    Select,
    Remove,
    AddPlayer,
    SwapTeam,
  }

  [SerializeField]
  private LobbyGamePlayerDataSource team1_Source;
  [SerializeField]
  private LobbyGamePlayerDataSource team2_Source;
  [SerializeField]
  private LobbyGamePlayerDataSource FFA_Source;

  public GameMode_Panel _gameModePanel;
  /// <summary>
  /// Every raise in this class first checks that there are subscribers, so an unsubscribed event is
  /// simply skipped.
  /// </summary>
  public event Action<GamePlayerData, PlayerListEventType> OnPlayerListEvent;

  private bool _isSplitListView = false;
  /// <summary>
  /// The setter is the only place that changes the split flag. It swaps which container is active,
  /// reloads whichever lists the new mode uses, and then reselects the local player so the
  /// selection carries over into the new layout.
  /// </summary>
  public bool isSplitListView {
    get {
      return _isSplitListView;
    }
    set {
      _isSplitListView = value;
      _SingleListContainer.SetActive(!_isSplitListView);
      _VSListContainer.SetActive(_isSplitListView);
      ReloadPlayerList();
      SelectSelf();
    }
  }

  private bool _isTeamGame = false;
  /// <summary>
  /// ReceivedGameLobbyDataUpdated writes the backing field directly from IsTeamPlayEnabled and so
  /// does not go through this setter.
  /// </summary>
  public bool isTeamGame {
    get {
      return _isTeamGame;
    }
    set {
      _isTeamGame = value;
    }
  }
  /// <summary>
  /// This property is write-only and only affects the single list; in split view it does nothing.
  /// For example, in a tournament with true, MaxSlots becomes 3 and empty slots show. A tournament
  /// with false, or any non-tournament game, gives MaxSlots 4.
  /// </summary>
  public bool showEmptySlots {
    set {
      if (!_isSplitListView) {
        if (Context.Lobby.IsTournamentGame && value == true) {
          ((LobbyGamePlayerDataSource)_JoinedPlayerListView.DataSource).MaxSlots = 3;
        }
        else {          
          ((LobbyGamePlayerDataSource)_JoinedPlayerListView.DataSource).MaxSlots = 4;
        }
        ((LobbyGamePlayerDataSource)_JoinedPlayerListView.DataSource).ShowEmptySlots = value;
      }
    }
  }

  [SerializeField]
  private Cyvavio.Core.UI.ListView       _JoinedPlayerListView;
  /// <summary>
  /// _SingleListContainer and _VSListContainer are toggled as opposites by isSplitListView.
  /// </summary>
  [SerializeField]
  private GameObject             _SingleListContainer;
  [SerializeField]
  private GameObject             _VSListContainer;
  [SerializeField]
  private Cyvavio.Core.UI.ListView      _TeamOneJoinedPlayerListView;
  [SerializeField]
  private Cyvavio.Core.UI.ListView      _TeamTwoJoinedPlayerListView;
  /// <summary>
  /// _AddPlayerButton is the normal button. The locked variant below replaces it when the commander
  /// gate is not met, as decided in ShowAddPlayerButton.
  /// </summary>
  [SerializeField]
  private Cyvavio.UI.OverdriveButton  _AddPlayerButton;  
  [SerializeField]
  private Cyvavio.UI.OverdriveButton _AddPlayerButtonLocked;
  protected override void OnLoad() {
    base.OnLoad();

    // Falls back to this object's own RectTransform so that the scale tweens in
    // _ChangeAnimationState still have a target.
    if (_PlayerListTrans == null) {
      _PlayerListTrans = gameObject.GetComponent<RectTransform>();
    }

    // Plays a sound, logs an analytics event, then asks listeners to add a player by raising
    // AddPlayer with no player data.
    _AddPlayerButton.onClick.AddListener(delegate () {
      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
      DAS.Event("lobby.tournament.choose_player", "Enter");
      if (OnPlayerListEvent != null) {
        OnPlayerListEvent(null, PlayerListEventType.AddPlayer);
      }
    }); 
    // The locked button only queues an onboarding overlay and raises no list event.
    _AddPlayerButtonLocked.onClick.AddListener(delegate () {
      SceneDirector.Instance.OverlayDirector.EnqueueNewScene("onboardingScene_IntroAddPlayerLocked");
    });
  }

  private void Start() {
    // Registering again here is harmless, because RegisterPlayerList removes each handler before
    // adding it.
    RegisterPlayerList();
    ReloadPlayerList();

    // Each list is laid out horizontally, while dragging its ScrollRect horizontally is switched
    // off.
    _JoinedPlayerListView.IsHorizontalScrollDirection = true;
    UnityEngine.UI.ScrollRect scroll = _JoinedPlayerListView.gameObject.GetComponent<ScrollRect>();
    scroll.horizontal = false;
    _TeamOneJoinedPlayerListView.IsHorizontalScrollDirection = true;
    UnityEngine.UI.ScrollRect scrollOne = _TeamOneJoinedPlayerListView.gameObject.GetComponent<ScrollRect>();
    scrollOne.horizontal = false;
    _TeamTwoJoinedPlayerListView.IsHorizontalScrollDirection = true;
    UnityEngine.UI.ScrollRect scrollTwo = _TeamTwoJoinedPlayerListView.gameObject.GetComponent<ScrollRect>();
    scrollTwo.horizontal = false;
  }
  
  protected override void RegisterCallbacks() {
    // Lobby data updates refresh the team flag and reload the lists through
    // ReceivedGameLobbyDataUpdated.
    Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated += ReceivedGameLobbyDataUpdated;
    RegisterPlayerList();
  }

  /// <summary>
  /// Each list is skipped when it or its cell binding is null. Each handler is removed before it is
  /// added, so calling this twice leaves a single subscription.
  /// </summary>
  private void RegisterPlayerList() {
    if (_JoinedPlayerListView != null && _JoinedPlayerListView.CellBinding != null) {
      JoinedPlayerCellBinding cellBinding = (JoinedPlayerCellBinding)_JoinedPlayerListView.CellBinding;
      cellBinding.DidSelectPlayerCell -= ReceivedDidSelectPlayerCell;
      cellBinding.DidPressRemove -= ReceivedDidPressRemovePlayer;
      cellBinding.DidPressTeamSwap -= ReceivedDidPressSwapTeams;
      cellBinding.DidSelectPlayerCell += ReceivedDidSelectPlayerCell;
      cellBinding.DidPressRemove += ReceivedDidPressRemovePlayer;
      cellBinding.DidPressTeamSwap += ReceivedDidPressSwapTeams;
    }
    if (_TeamOneJoinedPlayerListView != null && _TeamOneJoinedPlayerListView.CellBinding != null) {
      JoinedPlayerCellBinding cellBinding = (JoinedPlayerCellBinding)_TeamOneJoinedPlayerListView.CellBinding;
      cellBinding.DidSelectPlayerCell -= ReceivedDidSelectPlayerCell;
      cellBinding.DidPressRemove -= ReceivedDidPressRemovePlayer;
      cellBinding.DidPressTeamSwap -= ReceivedDidPressSwapTeams;
      cellBinding.DidSelectPlayerCell += ReceivedDidSelectPlayerCell;
      cellBinding.DidPressRemove += ReceivedDidPressRemovePlayer;
      cellBinding.DidPressTeamSwap += ReceivedDidPressSwapTeams;
    }
    if (_TeamTwoJoinedPlayerListView != null && _TeamTwoJoinedPlayerListView.CellBinding != null) {
      JoinedPlayerCellBinding cellBinding = (JoinedPlayerCellBinding)_TeamTwoJoinedPlayerListView.CellBinding;
      cellBinding.DidSelectPlayerCell -= ReceivedDidSelectPlayerCell;
      cellBinding.DidPressRemove -= ReceivedDidPressRemovePlayer;
      cellBinding.DidPressTeamSwap -= ReceivedDidPressSwapTeams;
      cellBinding.DidSelectPlayerCell += ReceivedDidSelectPlayerCell;
      cellBinding.DidPressRemove += ReceivedDidPressRemovePlayer;
      cellBinding.DidPressTeamSwap += ReceivedDidPressSwapTeams;
    }
  }

  protected override void UnregisterCallbacks() {
    // Removes the same lobby and cell handlers that RegisterCallbacks and RegisterPlayerList add.
    Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated -= ReceivedGameLobbyDataUpdated;
    if (_JoinedPlayerListView != null) {
      JoinedPlayerCellBinding cellBinding = (JoinedPlayerCellBinding)_JoinedPlayerListView.CellBinding;
      cellBinding.DidSelectPlayerCell -= ReceivedDidSelectPlayerCell;
      cellBinding.DidPressRemove -= ReceivedDidPressRemovePlayer;
      cellBinding.DidPressTeamSwap -= ReceivedDidPressSwapTeams;      
    }
    if (_TeamOneJoinedPlayerListView != null && _TeamOneJoinedPlayerListView.CellBinding != null) {
      JoinedPlayerCellBinding cellBinding = (JoinedPlayerCellBinding)_TeamOneJoinedPlayerListView.CellBinding;
      cellBinding.DidSelectPlayerCell -= ReceivedDidSelectPlayerCell;
      cellBinding.DidPressRemove -= ReceivedDidPressRemovePlayer;
      cellBinding.DidPressTeamSwap -= ReceivedDidPressSwapTeams;
    }
    if (_TeamTwoJoinedPlayerListView != null && _TeamTwoJoinedPlayerListView.CellBinding != null) {
      JoinedPlayerCellBinding cellBinding = (JoinedPlayerCellBinding)_TeamTwoJoinedPlayerListView.CellBinding;
      cellBinding.DidSelectPlayerCell -= ReceivedDidSelectPlayerCell;
      cellBinding.DidPressRemove -= ReceivedDidPressRemovePlayer;
      cellBinding.DidPressTeamSwap -= ReceivedDidPressSwapTeams;
    }
  }
  
  [SerializeField]
  private RectTransform _PlayerListTrans;

  /// <summary>
  /// Uniform scale targets for each AnimationState: Hidden collapses the list to 0, Normal is 0.4
  /// and Expanded is 0.65.
  /// </summary>
  private const float HIDDEN_SCALE  = 0.0f;
  private const float NORMAL_SCALE  = 0.4f;
  private const float EXPAND_SCALE  =  0.65f;
  
  public enum AnimationState {
    Hidden = 0,
    Normal,
    Expanded
  }
  
  /// <summary>
  /// Starts as Hidden, the enum's zero value, until the first SetAnimState call.
  /// </summary>
  private AnimationState _CurrAnimationState;
  
  /// <summary>
  /// Passes the stored current state along as the starting state. The tween lasts one second unless
  /// a duration is given.
  /// </summary>
  public void SetAnimState(AnimationState newAnimState, bool addPlayer = false, float transitionDur = 1.0f) {
    _ChangeAnimationState( _CurrAnimationState, newAnimState, transitionDur);
  }

  /// <summary>
  /// Scales the player list to the new state's scale over the duration.
  /// </summary>
  private void _ChangeAnimationState(AnimationState fromState, AnimationState toState, float transitionDur) {
    // For example, Expanded gives 0.65, Normal gives 0.4 and Hidden gives 0.
    float scale = toState == AnimationState.Hidden ? HIDDEN_SCALE : (toState == AnimationState.Expanded ? EXPAND_SCALE : NORMAL_SCALE);
    if (_PlayerListTrans != null) {
      DG.Tweening.ShortcutExtensions.DOScale(_PlayerListTrans, scale, transitionDur);
    }
    // The state is recorded right away, before the tween finishes, and even when there is no
    // transform to scale.
    _CurrAnimationState = toState;
  }

  /// <summary>
  /// The flag is set on all three bindings whichever view is showing, so switching views keeps it.
  /// ReceivedDidSelectPlayerCell also reads it to decide whether a tap may select, or request
  /// removal of, another player.
  /// </summary>
  public void SetCanRemovePlayers(bool removable) {
    JoinedPlayerCellBinding cellBinding = (JoinedPlayerCellBinding)_JoinedPlayerListView.CellBinding;
    cellBinding.RemovablePlayers = removable;
    cellBinding = (JoinedPlayerCellBinding)_TeamOneJoinedPlayerListView.CellBinding;
    cellBinding.RemovablePlayers = removable;
    cellBinding = (JoinedPlayerCellBinding)_TeamTwoJoinedPlayerListView.CellBinding;
    cellBinding.RemovablePlayers = removable;
  }

  /// <summary>
  /// Applies to all three bindings so both layouts stay in step.
  /// </summary>
  public void SetInteractableProfileButtons(bool interactable) {
    JoinedPlayerCellBinding cellBinding = (JoinedPlayerCellBinding)_JoinedPlayerListView.CellBinding;
    cellBinding.SetCellsInteractable(interactable);
    cellBinding = (JoinedPlayerCellBinding)_TeamOneJoinedPlayerListView.CellBinding;
    cellBinding.SetCellsInteractable(interactable);
    cellBinding = (JoinedPlayerCellBinding)_TeamTwoJoinedPlayerListView.CellBinding;
    cellBinding.SetCellsInteractable(interactable);
  }

  /// <summary>
  /// Applies to all three bindings so both layouts stay in step.
  /// </summary>
  public void SetScaleCellsOnSelect(bool shouldScale) {
    JoinedPlayerCellBinding cellBinding = (JoinedPlayerCellBinding)_JoinedPlayerListView.CellBinding;
    cellBinding.ShouldScaleCellOnSelect = shouldScale;
    cellBinding = (JoinedPlayerCellBinding)_TeamOneJoinedPlayerListView.CellBinding;
    cellBinding.ShouldScaleCellOnSelect = shouldScale;
    cellBinding = (JoinedPlayerCellBinding)_TeamTwoJoinedPlayerListView.CellBinding;
    cellBinding.ShouldScaleCellOnSelect = shouldScale;
  
  }
  
  /// <summary>
  /// In split view a selection in team one is checked before team two. Null is returned when
  /// nothing is selected.
  /// </summary>
  public GamePlayerData SelectedPlayer() {
    if (!isSplitListView) {
      if (_JoinedPlayerListView.SelectedIndexPath() != null) {
        LobbyGamePlayerDataSource listSource = (LobbyGamePlayerDataSource)_JoinedPlayerListView.DataSource;
        return (GamePlayerData)listSource.ObjectAtIndexPath(_JoinedPlayerListView.SelectedIndexPath().Value);
      }
    }
    else {
      if (_TeamOneJoinedPlayerListView.SelectedIndexPath() != null) {
        LobbyGamePlayerDataSource sourceOne = (LobbyGamePlayerDataSource)_TeamOneJoinedPlayerListView.DataSource;
        return (GamePlayerData)sourceOne.ObjectAtIndexPath(_TeamOneJoinedPlayerListView.SelectedIndexPath().Value);
      }
      else if (_TeamTwoJoinedPlayerListView.SelectedIndexPath() != null) {
        LobbyGamePlayerDataSource sourceTwo = (LobbyGamePlayerDataSource)_TeamTwoJoinedPlayerListView.DataSource;
        return (GamePlayerData)sourceTwo.ObjectAtIndexPath(_TeamTwoJoinedPlayerListView.SelectedIndexPath().Value);
      }
    }
    
    return null;
  }
  
  /// <summary>
  /// Resets profile colors on all three bindings, whichever layout is showing.
  /// </summary>
  public void ResetProfileColors() {
    JoinedPlayerCellBinding cellBinding = (JoinedPlayerCellBinding)_JoinedPlayerListView.CellBinding;
    cellBinding.ResetProfileColors();
    cellBinding = (JoinedPlayerCellBinding)_TeamOneJoinedPlayerListView.CellBinding;
    cellBinding.ResetProfileColors();
    cellBinding = (JoinedPlayerCellBinding)_TeamTwoJoinedPlayerListView.CellBinding;
    cellBinding.ResetProfileColors();
  }

  /// <summary>
  /// Only the lists that the current mode shows are reloaded.
  /// </summary>
  public void ReloadPlayerList() {
    if (_isSplitListView) {
      _TeamOneJoinedPlayerListView.ReloadData();
      _TeamTwoJoinedPlayerListView.ReloadData();
    }
    else {
      ((LobbyGamePlayerDataSource)(_JoinedPlayerListView.DataSource)).IsTeamList = Context.Lobby.IsTournamentGame;
      _JoinedPlayerListView.ReloadData();
    }
  }

  /// <summary>
  /// Pending team-swap state: set by ReceivedDidPressSwapTeams and cleared by Update once the
  /// player is selected on the new team.
  /// </summary>
  private bool _TeamSwapDirtied;
  private int _SourceTeam;
  private GamePlayerData _SwappedPlayer;
  /// <summary>
  /// While a swap is pending, this is retried every frame. It waits until the player's team id
  /// differs from the team they left and SelectSpecificPlayer finds them in a list. For example, a
  /// player swapped off team 0 is reselected in the team two list once their TeamId reads 1.
  /// </summary>
  private void Update() {
    if (_TeamSwapDirtied) {
      if (_SourceTeam != _SwappedPlayer.PlayerTeam.TeamId) {
        if (this.SelectSpecificPlayer(_SwappedPlayer)) {
          _TeamSwapDirtied = false;
          _SwappedPlayer = null;
          _SourceTeam = 0;
        }
      }
    }
  }

  /// <summary>
  /// Threshold compared with the current mission's commander id to unlock adding players.
  /// </summary>
  private static int TEAMPLAY_COMMANDER_GATE = 17;
  public void ShowAddPlayerButton(bool show) {
    bool dbgShowAdd = false;
    // Both buttons are hidden whenever the lobby, its data or the local player is missing, or the
    // local player is not host.
    if (Context.Lobby == null || Context.Lobby.LobbyData == null || Context.Lobby.LocalPlayer == null || !Context.Lobby.LocalPlayer.IsHost()) { // bad lobby mojo or not host
      _AddPlayerButton.gameObject.SetActive(false);
      _AddPlayerButtonLocked.gameObject.SetActive(false);
      return;
    }

    // Adding players is unlocked only in tournament games whose current mission's commander id is
    // at or above the gate.
    bool unlocked = (Context.Lobby.LobbyData != null && Context.Lobby.IsTournamentGame && ((long)Context.Lobby.LobbyData.CurrentMission.Commander.CommanderId >= TEAMPLAY_COMMANDER_GATE)) ? true : false;
    if (show) {
      if (unlocked) {
        // The intro overlay is queued once. Storing 1 in the pref stops it from appearing again.
        // The local debug flag is false, so only the pref decides this.
        if (CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.ShownAddPlayer, 0) == 0 || dbgShowAdd) {
          SceneDirector.Instance.OverlayDirector.EnqueueNewScene("onboardingScene_IntroAddPlayer");
          CyvavioPrefs.SetInt( CyvavioPrefs.Prefs.ShownAddPlayer, 1);
          CyvavioPrefs.Save();
        }
      }
    }
    // When show is true in a tournament game, exactly one of the two buttons is active. For
    // example, a commander id of 20 gives the normal button and 5 gives the locked one. Otherwise
    // neither is active.
    _AddPlayerButton.gameObject.SetActive( (show && unlocked && Context.Lobby.IsTournamentGame) ? true : false);
    _AddPlayerButtonLocked.gameObject.SetActive((show && !unlocked && Context.Lobby.IsTournamentGame) ? true : false);
  }

  /// <summary>
  /// In split view both team lists must be non-empty. The single list needs at least one item.
  /// </summary>
  public bool ValidTeamBalance() {
    bool ret = false;
    if (_isSplitListView) {
      ret = _TeamOneJoinedPlayerListView.DataSource.NumberOfItems(0) > 0 &&
                                                        _TeamTwoJoinedPlayerListView.DataSource.NumberOfItems(0) != 0;
    } else {
      ret = _JoinedPlayerListView.DataSource.NumberOfItems(0) != 0;
    }
    return ret;
  }

  public void SelectSelf() {
    var player = Context.Lobby.LocalPlayer;
    SelectSpecificPlayer(player);
  }

  /// <summary>
  /// In split view a TeamId of 0 targets the team one list and any other id targets team two, and
  /// any selection in the other list is cleared first. Returns false for a null player or one not
  /// found in the target list.
  /// </summary>
  public bool SelectSpecificPlayer(GamePlayerData player) {
    Cyvavio.Core.UI.ListView list = null;

    if (player == null ) {
      return false;
    }

    if (_isSplitListView) {
      if (player.PlayerTeam.TeamId == 0) {
        list = _TeamOneJoinedPlayerListView;
        if (_TeamTwoJoinedPlayerListView.SelectedIndexPath() != null) {
          _TeamTwoJoinedPlayerListView.DeselectItemAtIndexPath(_TeamTwoJoinedPlayerListView.SelectedIndexPath().Value);
        }
      }
      else {
        list = _TeamTwoJoinedPlayerListView;
        if (_TeamOneJoinedPlayerListView.SelectedIndexPath() != null) {
          _TeamOneJoinedPlayerListView.DeselectItemAtIndexPath(_TeamOneJoinedPlayerListView.SelectedIndexPath().Value);
        }
      }
    }
    else {
      list = _JoinedPlayerListView;
    }

    if (selectPlayerInListView(list, player) == true) {
      return true;
    }

    return false;
  }


  public bool selectPlayerInListView(Cyvavio.Core.UI.ListView list, GamePlayerData player) {
    // Scans section 0 in order and matches on GamePlayerId rather than on the object. Invalid
    // paths and null entries are skipped, and only the first match is selected.
    if (list != null && list.DataSource != null && list.DataSource.NumberOfItems(0) > 0) {
      for (uint idx = 0; idx < list.DataSource.NumberOfItems(0); ++idx) {
        Cyvavio.UI.IndexPath iPath = new Cyvavio.UI.IndexPath(0, idx);
        if (list.DataSource.IsIndexPathValid(iPath)) {
          GamePlayerData dataIdx = (GamePlayerData)list.DataSource.ObjectAtIndexPath(iPath);
          if (dataIdx != null && dataIdx.GamePlayerId == player.GamePlayerId) {
            list.SelectItemAtIndexPath(iPath);
            return true;
          }
        }
      }
    }
    return false;
  }

  /// <summary>
  /// Returns the first commander whose state is Connected, or null if a scanned player is still
  /// Connecting.
  /// </summary>
  public GamePlayerData FirstCommanderWhoNeedsVehicle() {
    GamePlayerData firstNeedsVehicle = null;
    if (!_isSplitListView) {
      // The whole single list is scanned, so a Connecting player anywhere, even after the
      // commander, gives null. For example, a Connected commander followed by a Connecting player
      // yields null.
      for (uint playerIndex = 0; playerIndex < _JoinedPlayerListView.DataSource.NumberOfItems(0); ++playerIndex) {
        Cyvavio.UI.IndexPath indexPath = new Cyvavio.UI.IndexPath(0, playerIndex);
        GamePlayerData playerData = (GamePlayerData)_JoinedPlayerListView.DataSource.ObjectAtIndexPath(indexPath);
        if (playerData == null) { continue; }

        ConnectionState connectedState = playerData.ConnectionState;
        if (connectedState == ConnectionState.Connecting) {
          // bail if anyone is still connecting - this prevents a flash of PATH01 before the vehicle update appears
          firstNeedsVehicle = null;
          break;
        } else if ((firstNeedsVehicle == null) && playerData.IsCommander() && connectedState == ConnectionState.Connected) {
          firstNeedsVehicle = playerData;
        }
      }
    } else {
      // In split view the method returns as soon as a connected commander is found. Only players
      // before that commander, in team one and then team two, are checked for Connecting.
      for (uint playerIndex = 0; playerIndex < _TeamOneJoinedPlayerListView.DataSource.NumberOfItems(0); ++playerIndex) {
        Cyvavio.UI.IndexPath indexPath = new Cyvavio.UI.IndexPath(0, playerIndex);
        GamePlayerData playerData = (GamePlayerData)_TeamOneJoinedPlayerListView.DataSource.ObjectAtIndexPath(indexPath);
        if (playerData == null) { continue; }

        ConnectionState connectedState = playerData.ConnectionState;
        if (connectedState == ConnectionState.Connecting) {
          // bail if anyone is still connecting - this prevents a flash of PATH01 before the vehicle update appears
          firstNeedsVehicle = null;
          return firstNeedsVehicle;
        } else if ((firstNeedsVehicle == null) && playerData.IsCommander() && connectedState == ConnectionState.Connected) {
          firstNeedsVehicle = playerData;
          return firstNeedsVehicle;
        }
      }
      for (uint playerIndex = 0; playerIndex < _TeamTwoJoinedPlayerListView.DataSource.NumberOfItems(0); ++playerIndex) {
        Cyvavio.UI.IndexPath indexPath = new Cyvavio.UI.IndexPath(0, playerIndex);
        GamePlayerData playerData = (GamePlayerData)_TeamTwoJoinedPlayerListView.DataSource.ObjectAtIndexPath(indexPath);
        if (playerData == null) { continue; }

        ConnectionState connectedState = playerData.ConnectionState;
        if (connectedState == ConnectionState.Connecting) {
          // bail if anyone is still connecting - this prevents a flash of PATH01 before the vehicle update appears
          firstNeedsVehicle = null;
          break;
        } else if ((firstNeedsVehicle == null) && playerData.IsCommander() && connectedState == ConnectionState.Connected) {
          firstNeedsVehicle = playerData;
          return firstNeedsVehicle;
        }
      }
    }
    return firstNeedsVehicle;
  }

  private void ReceivedGameLobbyDataUpdated() {
    // Refreshes the team flag from the lobby before reloading the lists.
    _isTeamGame = Context.Lobby.IsTeamPlayEnabled;
    ReloadPlayerList();
    
  }
  
  /// <summary>
  /// In split view the target list comes from the team id: 0 for team one, 1 for team two, and any
  /// other id is logged and ignored.
  /// </summary>
  private void ReceivedDidSelectPlayerCell(GamePlayerData playerData, Cyvavio.UI.IndexPath indexPath) {
    var localPlayer = Context.Lobby.LocalPlayer;
    Cyvavio.Core.UI.ListView listView;
    if (_isSplitListView) {
      if (playerData.PlayerTeam.TeamId == 0) {
        listView = _TeamOneJoinedPlayerListView;
      }
      else if (playerData.PlayerTeam.TeamId == 1) {
        listView = _TeamTwoJoinedPlayerListView;
      }
      else {
        Debug.LogError("Player with invalid team selected : " + playerData.PlayerTeam.TeamId);
        return;
      }
    }
    else {
      listView = _JoinedPlayerListView;
    }
    JoinedPlayerCellBinding cellBinding = (JoinedPlayerCellBinding)listView.CellBinding;
    // Any player may select themselves. A host may select others only if they are a commander or
    // removal is on. A non-host may select only themselves.
    if (playerData != localPlayer) { // Not Local Player
      // Not Host - Not Removable Early Out
      if (!localPlayer.IsHost()) {
        return;
      }
      // Is Host - Not Removable Early Out
      else if (!playerData.IsCommander() && !cellBinding.RemovablePlayers) {
        return;
      }
    }
    // Both team selections are cleared, so at most one cell stays selected across the two lists.
    if (_isSplitListView) {
      if (_TeamTwoJoinedPlayerListView.SelectedIndexPath() != null) {
        _TeamTwoJoinedPlayerListView.DeselectItemAtIndexPath(_TeamTwoJoinedPlayerListView.SelectedIndexPath().Value);
      }
      if (_TeamOneJoinedPlayerListView.SelectedIndexPath() != null) {
        _TeamOneJoinedPlayerListView.DeselectItemAtIndexPath(_TeamOneJoinedPlayerListView.SelectedIndexPath().Value);
      }
    }
    listView.SelectItemAtIndexPath(indexPath);
    if (OnPlayerListEvent != null) {
      OnPlayerListEvent(playerData, PlayerListEventType.Select);
    }
    // If localPlayer is host and selected player is someone else
    if (localPlayer.IsHost() && playerData != localPlayer && OnPlayerListEvent != null && cellBinding.RemovablePlayers) {
      OnPlayerListEvent(playerData, PlayerListEventType.Remove);
    }
  }
  
  /// <summary>
  /// Forwards the binding's remove press to listeners without any host check of its own.
  /// </summary>
  private void ReceivedDidPressRemovePlayer(GamePlayerData playerData, Cyvavio.UI.IndexPath indexPath) {
    if (OnPlayerListEvent != null) {
      OnPlayerListEvent(playerData, PlayerListEventType.Remove);
    }
  }

  private void ReceivedDidPressSwapTeams(GamePlayerData data, Cyvavio.UI.IndexPath indexPath) {
    // Presses are ignored while a swap is still pending, so only one swap is tracked at a time.
    if (data != null && !_TeamSwapDirtied) {
      _SwappedPlayer = data;
      _TeamSwapDirtied = true;
      int toTeamID = -1;
      // Any nonzero team moves to 0 and team 0 moves to 1. For example, TeamId 1 gives toTeamID 0
      // and _SourceTeam 1.
      if (data.PlayerTeam.TeamId != 0)
      {
        toTeamID = 0;
        _SourceTeam = 1;
      }
      else {
        toTeamID = 1;
        _SourceTeam = 0;
      }
      // Listeners get SwapTeam before the team change request is sent to GameService.
      if (OnPlayerListEvent != null) {
        OnPlayerListEvent(data, PlayerListEventType.SwapTeam);
      }
      Cyvavio.ApplicationServices.GameService.ChangePlayerTeamAssignment(data.GamePlayerId, (byte)toTeamID);
      string eventName = "lobby.open_play.swap_team";
      string playerId = string.Format("{0}", data.GamePlayerId);
      System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
      dict.Add("$data", string.Format("{0}", toTeamID));
      // The vehicle UUID is logged as 8 lowercase hex digits, so 255 becomes "0x000000ff".
      dict.Add("$phys", string.Format("0x{0:x8}", data.VehicleConnectionUUID));
      DAS.Event(eventName, playerId, dict);
    }
  }

/// <summary>
/// Stretches the list across the full width and sets its vertical anchors to the range from min to
/// max.
/// </summary>
private void _SetAnchors(float min, float max) {
    _PlayerListTrans.anchorMin = new Vector2(0.0f, min);
    _PlayerListTrans.anchorMax = new Vector2(1.0f, max);

  }
}
