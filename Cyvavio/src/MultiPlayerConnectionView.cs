/*
 * Developer screen that switches the local device between no multiplayer, hosting and joining, and
 * shows live lobby state with two player lists. Every mode change runs through one coroutine. It
 * tears down the current game, hides the mode buttons for a delay, then stores the new mode and
 * applies its layout, which may create a new game. Player and lobby service events only redraw the
 * status text and reload the lists. A lobby failure drops to None at once, then retries the mode
 * that was active after a fixed wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections;
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// View controller for the MultiPlayerConnectionView prefab
/// </summary>
public class MultiPlayerConnectionView : Cyvavio.Core.UI.Navigation.ViewController
{
  [SerializeField] private Button _ClientButton;
  [SerializeField] private Button _HostButton;
  public Button ExitButton;
  [SerializeField] private Text _MultiPlayerModeText;
  [SerializeField] private Text _WiFiText;
  [SerializeField] private Text _BLEText;
  [SerializeField] private Text _LobbyStateText;

  /// <summary>
  /// Both panels are switched on at each enable; after that, only the host layout keeps the
  /// available-players panel visible.
  /// </summary>
  [SerializeField] private GameObject _AvailablePlayerPanel;
  [SerializeField] private GameObject _LobbyListPanel;
  /// <summary>
  /// Looked up on each enable as the first ListView under its panel, and null before that, which
  /// RefreshListViews allows for.
  /// </summary>
  private ListView _AvailablePlayersList;
  private ListView _LobbyPlayersList;

  /// <summary>
  /// Taken from the context on load; all game creation and teardown on this screen go through it.
  /// </summary>
  private Lobby _Lobby;

  private enum MultiPlayerMode { None, Host, Client };
  /// <summary>
  /// The change delay applies to button presses and enable; the reset delay is the wait before a
  /// failed lobby is retried.
  /// </summary>
  private static float MULTIPLAYER_MODE_CHANGE_DELAY_SEC = 0.3f;
  private static float MULTIPLAYER_MODE_RESET_DELAY_SEC = 1.0f;
  /// <summary>
  /// Null until the first mode change finishes its wait; a null mode never equals a requested one,
  /// so the first change always lays out.
  /// </summary>
  private MultiPlayerMode? _Mode = null;

  protected override void OnLoad()
  {
    base.OnLoad();
    _Lobby = Context.Lobby;
    _ClientButton.onClick.AddListener(() => 
    {
      DidPressClientButton();
    });

    _HostButton.onClick.AddListener(() =>
    {
      DidPressHostButton();
    });
  }

  /// <summary>
  /// The starting mode comes from any existing lobby: a local game means Host, a remote one means
  /// Client, and no lobby means None.
  /// </summary>
  protected override void OnEnable() {
    base.OnEnable();
    _AvailablePlayerPanel.gameObject.SetActive(true);
    _AvailablePlayersList = _AvailablePlayerPanel.gameObject.GetComponentInChildren<ListView>();

    _LobbyListPanel.gameObject.SetActive(true);
    _LobbyPlayersList = _LobbyListPanel.gameObject.GetComponentInChildren<ListView>();

    MultiPlayerMode mode = MultiPlayerMode.None;
    if ( _Lobby.DoesLobbyExist )
    {
      mode = _Lobby.LobbyData.IsLocalGame ? MultiPlayerMode.Host : MultiPlayerMode.Client;
    }
    SetMultiPlayerMode( mode );
    UpdateLobbyStateText();

    string name = Cyvavio.ApplicationServices.GetWifiSSIDName();
    // An empty SSID is shown as a placeholder instead of a blank name.
    if(name.Length == 0) { name = "NOT AVAILABLE"; }
    _WiFiText.text = "WiFi: " + name;
    _BLEText.text = "BLE State Coming Soon!";
  }

  protected override void RegisterCallbacks() {
    base.RegisterCallbacks();

    Cyvavio.ApplicationServices.PlayerService.OnPlayerServiceUpdated += PlayerServiceUpdate;
    Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated += LobbyDataUpdated;
    Cyvavio.ApplicationServices.GameService.OnGameLobbyEventReceived += LobbyEventReceived;
    Cyvavio.ApplicationServices.GameService.OnLobbyFailedEvent += LobbyFailedEvent;
  }

  /// <summary>
  /// Must remove exactly the handlers added in RegisterCallbacks.
  /// </summary>
  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();

    Cyvavio.ApplicationServices.PlayerService.OnPlayerServiceUpdated -= PlayerServiceUpdate;
    Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated -= LobbyDataUpdated;
    Cyvavio.ApplicationServices.GameService.OnGameLobbyEventReceived -= LobbyEventReceived;
    Cyvavio.ApplicationServices.GameService.OnLobbyFailedEvent -= LobbyFailedEvent;
  }
  
  private void PlayerServiceUpdate()
  {
    DAS.Debug("MultiPlayerConnectionView", "PlayerServiceUpdate");
    UpdateLobbyStateText();
  }

  private void LobbyDataUpdated()
  {
    DAS.Debug("MultiPlayerConnectionView", "LobbyDataUpdated");
    UpdateLobbyStateText();
  }

  /// <summary>
  /// The game id and event type are ignored; any lobby event just redraws the status.
  /// </summary>
  private void LobbyEventReceived(ulong gameId, Cyvavio.DriveEngine.GameService.GameServiceEventType eventType)
  {
    DAS.Debug("MultiPlayerConnectionView", "LobbyEventReceived");
    UpdateLobbyStateText();
  }

  /// <summary>
  /// Reapplies the saved mode only if the screen is still in None, so a mode picked during the wait
  /// is kept. Example: a Host lobby fails, None is set, and 1.0 s later Host is set again.
  /// </summary>
  IEnumerator RestartMultiplayerMode( MultiPlayerMode mode )
  {
    yield return new WaitForSeconds( MULTIPLAYER_MODE_RESET_DELAY_SEC );

    if ( _Mode.Value == MultiPlayerMode.None )
    {
      SetMultiPlayerModeDelayed( mode, 0.0f );
    }
  }

  /// <summary>
  /// The game is destroyed here, and the switch to None destroys it again through the mode-change
  /// path.
  /// </summary>
  private void LobbyFailedEvent()
  {
    DAS.Debug("MultiPlayerConnectionView", "LobbyFailedEvent");
    UpdateLobbyStateText();

    // Try to Recreate the Game and Lobby again.
    _Lobby.DestroyGame();

    // Read here, before the switch to None replaces _Mode.
    MultiPlayerMode currMode = _Mode.Value;
    SetMultiPlayerModeDelayed( MultiPlayerMode.None, 0.0f );

    StartCoroutine( RestartMultiplayerMode( currMode ) );
  }

  /// <summary>
  /// If a lobby exists but has no data, the text assumes a client. The game id is printed in hex,
  /// so 255 becomes 0xFF. Both lists are reloaded on every path.
  /// </summary>
  public void UpdateLobbyStateText()
  {
    if ( _Lobby.DoesLobbyExist )
    {
      GameLobbyData data = _Lobby.LobbyData;
      StringBuilder builder = new StringBuilder();
      builder.Append("GameLobbyData - ");
      if ( data != null )
      {
        builder.Append( " Local: " + ( data.IsLocalGame ? "Y" : "N" ) );
        builder.Append( " GameId: " + string.Format("0x{0:X}", data.GameId ) );
        builder.Append( " State: " + data.State );
        builder.Append( " HostState: " + data.HostState );
        builder.Append( " FailedReason: " + data.FailedReason );
        builder.Append( " GameDefinitionId: " + data.GameDefinitionId );
        builder.Append( " Player Count: " + data.SlotPlayers.Count );
      }
      else
      {
        builder.Append(" Player is Client. "); 
        builder.Append(" No Lobby Data.");
      }

      _LobbyStateText.text = builder.ToString();
    }
    else
    {
      _LobbyStateText.text = "No Lobby";
    }

    RefreshListViews();
  }


  /// <summary>
  /// Hiding both buttons stops a second mode change from being pressed while one is waiting.
  /// </summary>
  private void SetModeSelectionEnabled( bool enabled )
  {
    _ClientButton.gameObject.SetActive( enabled );
    _HostButton.gameObject.SetActive( enabled );
  }

  /// <summary>
  /// When the mode is unchanged, it skips teardown and layout but still refreshes the text.
  /// Otherwise every earlier mode is torn down the same way before the wait.
  /// </summary>
  IEnumerator _SetMultiPlayerModeDelayed( MultiPlayerMode mode, float delay )
  {
    // Only set the UI once
    if ( _Mode != mode || ! _Mode.HasValue )
    {
      DAS.Debug("MultiPlayerConnectionView", "SetMultiPlayerMode Pre: " + _Mode + "  Post: " + mode );

      // If there was previously a mode, cleanup any lobbys
      if ( _Mode.HasValue )
      {
        switch ( _Mode.Value )
        {
          case MultiPlayerMode.None:
          {
            _Lobby.DestroyGame();
            break;
          }
          case MultiPlayerMode.Host:
          {
            _Lobby.DestroyGame();
            break;
          }
          case MultiPlayerMode.Client:
          {
            _Lobby.DestroyGame();
            break;
          }
        }
      }

      // Disable the Selection System
      SetModeSelectionEnabled( false );

      // Wait the Delay to allow for Host Shutdown / ....
      yield return new WaitForSeconds(delay);
      
      // Update to the New Mode
      SetModeSelectionEnabled( true );

      // Assigned only after the wait, so the old mode is still reported while the change is
      // pending.
      _Mode = mode;
      // Setup the New Mode
      if ( _Mode.HasValue )
      {
        switch ( _Mode.Value )
        {
          case MultiPlayerMode.None:
          {
            UpdateLayoutToNoneMode();
            break;
          }
          case MultiPlayerMode.Host:
          {
            UpdateLayoutToHostMode();
            break;
          }
          case MultiPlayerMode.Client:
          {
            UpdateLayoutToClientMode();
            break;
          }
        }
      }
    }

    UpdateLobbyStateText();

    yield return null;

  }

  private void SetMultiPlayerMode( MultiPlayerMode mode )
  {
    StartCoroutine( _SetMultiPlayerModeDelayed( mode, MULTIPLAYER_MODE_CHANGE_DELAY_SEC ) );
  }

  /// <summary>
  /// The failure path calls this with a zero delay; the other paths use the standard delay.
  /// </summary>
  private void SetMultiPlayerModeDelayed( MultiPlayerMode mode, float delay )
  {
    StartCoroutine( _SetMultiPlayerModeDelayed( mode, delay ) );
  }

  /// <summary>
  /// No game is created in None mode, and the available-players list is hidden.
  /// </summary>
  private void UpdateLayoutToNoneMode()
  {
    _MultiPlayerModeText.text = "Mode: None";
    _HostButton.image.color = Color.white;
    _ClientButton.image.color = Color.white;
    _AvailablePlayerPanel.SetActive( false );
  }

  /// <summary>
  /// A host game is created only when no lobby exists, and the prototype vehicle lineup is enabled
  /// just for that new game.
  /// </summary>
  private void UpdateLayoutToHostMode()
  {
    _MultiPlayerModeText.text = "Mode: Host";
    _HostButton.image.color = Color.red;
    _ClientButton.image.color = Color.white;
    _AvailablePlayerPanel.SetActive( true );


    if ( ! _Lobby.DoesLobbyExist )
    {
      _Lobby.CreateHostGame();
      _Lobby.SetPrototypeVehicleLineupEnabled(true);
    }

  }

  /// <summary>
  /// A client game is created only when no lobby exists; an existing lobby is kept.
  /// </summary>
  private void UpdateLayoutToClientMode()
  {
    _MultiPlayerModeText.text = "Mode: Client";
    _HostButton.image.color = Color.white;
    _ClientButton.image.color = Color.red;
    _AvailablePlayerPanel.SetActive( false );

    if ( ! _Lobby.DoesLobbyExist )
    {
      _Lobby.CreateClientGame();
    }
  }

  private void RefreshListViews()
  {
    if ( null != _AvailablePlayersList )
    {
      _AvailablePlayersList.ReloadData();
    }

    if ( null != _LobbyPlayersList )
    {
      _LobbyPlayersList.ReloadData();
    }
  }

  /// <summary>
  /// Both mode buttons use the standard delayed change, so pressing the current mode only refreshes
  /// the status text.
  /// </summary>
  private void DidPressClientButton()
  {
    SetMultiPlayerMode( MultiPlayerMode.Client );
  }

  private void DidPressHostButton()
  {
    SetMultiPlayerMode( MultiPlayerMode.Host );
  }
}
