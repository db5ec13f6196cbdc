/*
 * Shows the lobby's game type and goal in two text fields and controls a mutators button with its
 * count label. Both lifecycle entry points, OnLoad and OnEnable, refresh the texts and the mutator
 * label. Lobby data updates from GameService trigger the same refresh. SetMutatorPanelState can
 * also be called from outside. The isMutatorAlreadySet flag lets a visible state chosen by such a
 * caller survive those refreshes. If the lobby has no valid game type, the panel image and texts
 * are blanked and the button is hidden.
 */
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class GameMode_Panel : ViewController
{
  /// <summary>
  /// Full shows an interactable button, Inactive shows it disabled, and Hidden deactivates its game
  /// object.
  /// </summary>
  public enum GameModePanelMutatorState
  {
    Full,
    Hidden,
    Inactive
  }

  public Text GameModeText;
  public Text GoalText;

  [SerializeField]
  private Text _MutatorsText;
  public OverdriveButton MutatorsButton;
  [SerializeField]
  private ViewController _MutatorModal;

  /// <summary>
  /// Tinted white for a valid game type and clear otherwise, so it must be fetched in OnLoad before
  /// SetGameModeText runs.
  /// </summary>
  private OverdriveImage _PanelImage;

  private GameType _GameType;
  private Lobby _Lobby;

  /*(Please note: 
     GameModeText.text should be set to ONLY the game type.
     EX from 1.5: (Game type: Tag | Goal: Tag 3 Players) should be (Game type: Tag) 
     
     GoalText.text should be set to ONLY the gameplay goal
     EX from1.5: (Game type: Tag | Goal: Tag 3 Players) should be (Goal: Tag 3 Players)*/
  
  private bool isMutatorAlreadySet = false;

  /// <summary>
  /// Assigning refreshes the texts at once; SetGameModeText calls _Lobby.GetGameType, so a null
  /// value throws.
  /// </summary>
  public Lobby Lobby {
    set {
      _Lobby = value;
      SetGameModeText();
    }
  }

  protected override void OnLoad()
  {
    base.OnLoad();
    _PanelImage = gameObject.GetComponent<OverdriveImage>();
    _Lobby = Context.Lobby;
    SetGameModeText();
    // A Full or Inactive state set before loading is kept; only when none is set is the button
    // forced hidden.
    if (!isMutatorAlreadySet)
    {
      SetMutatorPanelState(GameModePanelMutatorState.Hidden);
    }
    SetupMutatorPanel();
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    SetGameModeText();
    if (!isMutatorAlreadySet)
    {
      SetMutatorPanelState(GameModePanelMutatorState.Hidden);
    }
    SetupMutatorPanel();
  }

  protected override void RegisterCallbacks()
  {
    base.RegisterCallbacks();
    GameService.OnGameLobbyDataUpdated += ReceivedLobbyDataUpdate;
  }

  protected override void UnregisterCallbacks()
  {
    base.UnregisterCallbacks();
    GameService.OnGameLobbyDataUpdated -= ReceivedLobbyDataUpdate;
  }

  private void ReceivedLobbyDataUpdate()
  {
    // Updates for a lobby that no longer exists are ignored, so the last shown texts stay.
    if (_Lobby.DoesLobbyExist)
    {
      DAS.Debug("GameMode_Panel", "ReceivedLobbyDataUpdate: " + _Lobby.LobbyData.ToString());
      SetGameModeText();
      SetupMutatorPanel();
    }
  }

  private void SetGameModeText()
  {
    _GameType = _Lobby.GetGameType();
    bool validGameType = _GameType != null;

    if (validGameType)
    {
      _PanelImage.color = Color.white;
      // Every king-of-the-hill variant shares one short localized name instead of its own type
      // name.
      if (IsKOTH())
      {
        GameModeText.text = Localization.Get("gameMode.king.shortName").ToUpper();
      }
      else
      {
        GameModeText.text = Localization.Get(_GameType.Name).ToUpper();
      }

      // A type id equal to MAX_TYPES gets no goal text.
      if (_GameType.GameTypeId != (ushort)GameTypes.MAX_TYPES)
      {
        // When lobby data is missing, 0 is passed as the value to reach.
        GoalText.text = TextHelper.GameGoalString(_GameType, _Lobby.LobbyData == null ? 0 : _Lobby.LobbyData.ValueToReach, false).ToUpper();
      }
      else
      {
        GoalText.text = string.Empty;
      }
    }
    else
    {
      _PanelImage.color = Color.clear;
      GameModeText.text = string.Empty;
      GoalText.text = string.Empty;
      SetMutatorPanelState(GameModePanelMutatorState.Hidden);
    }    
  }

  /// <summary>
  /// Reads Context.Lobby rather than _Lobby, so the count label follows the context's lobby.
  /// </summary>
  private void SetupMutatorPanel()
  {
    if(!Context.Lobby.IsTournamentGame)
    {
      if (Context.Lobby.LobbyData != null)
      {
        // With 3 active mutators this yields "<localized name> (3)"; outside tournaments the
        // button state itself is left unchanged.
        _MutatorsText.text = string.Format("{0} ({1})", Localization.Get("mutators.feature.name"), Context.Lobby.LobbyData.ActiveMutators.Length);
      }
    }
    else
    {
      SetMutatorPanelState(GameModePanelMutatorState.Hidden);
    }
  }

  public void SetMutatorPanelState(GameModePanelMutatorState state)
  {
    // Hidden clears the flag again, so only Full and Inactive count as an already chosen state.
    isMutatorAlreadySet = true;
    switch (state)
    {
      case GameModePanelMutatorState.Full:
        MutatorsButton.interactable = true;
        MutatorsButton.gameObject.SetActive(true);
        break;
      case GameModePanelMutatorState.Inactive:
        MutatorsButton.interactable = false;
        MutatorsButton.gameObject.SetActive(true);
        break;
      case GameModePanelMutatorState.Hidden:
      default:
        MutatorsButton.interactable = false;
        MutatorsButton.gameObject.SetActive(false);
        isMutatorAlreadySet = false;
        break;
    }
  }

  /// <summary>
  /// True for the three king-of-the-hill type ids and false for any other id.
  /// </summary>
  private bool IsKOTH()
  {
    bool isKOTH = false;

    switch(_GameType.GameTypeId)
    {
      case ((ushort)GameTypes.KING_OF_THRONE):
      case ((ushort)GameTypes.KING_OF_THE_HILL_FFA):
      case ((ushort)GameTypes.KING_OF_THE_HILL_TEAM):
        isKOTH = true;
        break;

      default:
        isKOTH = false;
        break;
    }
    return isKOTH;
  }
}
