/*
 * Navigation bar whose "blade" shows the current lobby's game mode: its name, goal subtitle,
 * color, icon and, for regular non-training matches, icons of the active mutators. It refreshes on
 * Start, whenever the game service reports that lobby data was updated, and when BladeHidden is
 * set false. OnGameLobbyDataUpdated hides the blade when there is no lobby data or no UI entry for
 * its game type, and otherwise hands off to SetBlade.
 */
using Cyvavio.UI;
using Cyvavio.Core.Utilities;
using System;
using System.Linq;
using UnityEngine;
using static Cyvavio.ApplicationServices;

public class OverDriveNavigationBar : NavigationBar {
  /// <summary>
  /// Game type ids compared against GameTypeId in SetBlade to decide subtitle visibility and text
  /// alignment.
  /// </summary>
  private const uint CaptureTrucksGameTypeId = 3;
  private const uint DodgeBallsGameTypeId = 4;
  private const uint ChainGameTypeId = 15;
  private const uint CheckmateGameTypeId = 16;
  private const uint TimeTrialGameTypeId = 17;
  private const uint LeaderboardGameTypeId = 19;

  public OverdriveImage GameModeIcon;
  public GameObject Mutators;
  public GameObject Blade;
  public UnityEngine.UI.Text TitleText;
  public OverdriveImage BladePanel;
  public UnityEngine.UI.Text GameModeText;
  [SerializeField]
  private UnityEngine.UI.Text _SubtitleText;
  [SerializeField]
  private GameObject _MutatorImagePrefab;
  /// <summary>
  /// Mutator types drawn last time, kept so icons are not rebuilt when the set is unchanged; it
  /// starts empty, so the first non-empty set rebuilds.
  /// </summary>
  private ushort[] modifiers = new ushort[0];
  public override string Title {
    get {
      return base.Title; 
    }
    set {
      base.Title = value;
      TitleText.text = value; 
    }
  }
  /// <summary>
  /// Desired hidden state; SetBlade applies it, while the BladeHidden getter reports the blade
  /// object's actual active state.
  /// </summary>
  private bool _BladeHidden = true;

  public bool BladeHidden {
    get { 
      if (Blade == null) {
        return true;
      }
      return !Blade.activeSelf; 
    }
    set { 
      _BladeHidden = value; 
      if (Blade != null) {
        if (value) {
          Blade.gameObject.SetActive(false);
        } else {
          // Instead of just activating the blade, showing re-runs the lobby refresh, which turns
          // the blade on only when the lobby data supports it.
          OnGameLobbyDataUpdated();
        }
      }
    }
  }

  void Start() {
    OnGameLobbyDataUpdated();
  }

  protected override void RegisterCallbacks() {
    base.RegisterCallbacks();
    GameService.OnGameLobbyDataUpdated += OnGameLobbyDataUpdated;
  }

  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();
    GameService.OnGameLobbyDataUpdated -= OnGameLobbyDataUpdated;
  }

  private void OnGameLobbyDataUpdated() {
    GameModeDataSource gameModeData = new GameModeDataSource();
    gameModeData.LoadData();
    
    if (Context.Lobby.LobbyData == null || !GameModeUIData.GameTypeDataDict.ContainsKey(GameType.GetUIGameTypeID(Context.Lobby.LobbyData.GameDefinitionId))) {
      if (Blade != null) {
        Blade.gameObject.SetActive(false);
      }
      return;
    }
        
    SetBlade(Context.Lobby.LobbyData);
  }

  private void SetBlade(GameLobbyData lobbyData) {
    GameType gameType = GameType.GetGameType(lobbyData.GameDefinitionId);
    if (gameType == null) {
      return;
    }
    if (Blade != null) {
      Blade.gameObject.SetActive(!_BladeHidden);
    }
    GameType uiGameType = GameType.GetGameType(GameType.GetUIGameTypeID(lobbyData.GameDefinitionId));
    bool addTolerance = false;
    string typeName = String.Empty;

    // The subtitle is the upper-cased goal text for the UI game type and the lobby's target value.
    string title = TextHelper.GameGoalString(uiGameType, lobbyData.ValueToReach, false).ToUpper(); 
    // Tournament games never show mutator icons; the leaderboard type uses its own name and hides
    // the subtitle, while other types use the UI type's name and show it.
    if (Context.Lobby.IsTournamentGame) {
      if(gameType.GameTypeId == LeaderboardGameTypeId) {
        typeName = Localization.Get(gameType.Name).ToUpper(); 
        _SubtitleText.gameObject.SetActive(false);
        GameModeText.alignment = TextAnchor.MiddleLeft;
      }else {
        typeName = Localization.Get(uiGameType.Name).ToUpper();
        _SubtitleText.gameObject.SetActive(true);
        GameModeText.alignment = TextAnchor.UpperLeft;
      }    
    } else {
      if (Cyvavio.ApplicationServices.GameConfig != null && Cyvavio.ApplicationServices.GameConfig.Match.IsTraining) {
        // Training prefers the game type's own UI entry and falls back to the UI type's entry.
        var trainingTypeId = GameModeUIData.GameTypeDataDict.ContainsKey(gameType.GameTypeId) ? gameType.GameTypeId : uiGameType.GameTypeId;
        typeName = Localization.Get(GameModeUIData.GameTypeDataDict[trainingTypeId].Name).ToUpper();
      } else {
        typeName = Localization.Get(gameType.Name).ToUpper();        
        addTolerance = true;
      }
      
      if(gameType.GameTypeId == ChainGameTypeId  || 
        gameType.GameTypeId == CheckmateGameTypeId  || 
        gameType.GameTypeId == LeaderboardGameTypeId  || 
        gameType.GameTypeId == DodgeBallsGameTypeId || 
        gameType.GameTypeId == CaptureTrucksGameTypeId|| 
        gameType.GameTypeId == TimeTrialGameTypeId) {
        _SubtitleText.gameObject.SetActive(false);
        GameModeText.alignment = TextAnchor.MiddleLeft;
      }
    }

    // addTolerance is true only for non-tournament, non-training games.
    if (addTolerance) {
      bool mutatorsDirty = false;
      // Compared in order, so [2, 5] against [5, 2] counts as changed and triggers a rebuild.
      var newModifiers = lobbyData.ActiveMutators.Select(m => (ushort)m.mutatorType).ToArray();
      if (modifiers.Length != newModifiers.Length) {
        mutatorsDirty = true;
      } else {
        for (int i = 0; i < modifiers.Length; ++i) {
          if (modifiers[i] != newModifiers[i]) {
            mutatorsDirty = true;
            break;
          }
        }
      }

      if (mutatorsDirty) {
        modifiers = newModifiers;
        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // runs.
        for (int i = 0; i < Mutators.transform.childCount; ++i) {
          GameObject.Destroy(Mutators.transform.GetChild(i).gameObject);
        }

        // Types with no data or a disabled entry are dropped, and the rest are ordered by
        // DisplayOrder; List.Sort is not stable, so equal orders may swap.
        var mods = modifiers.Select(Mutator.GetFromType).Where(x => x != null && x.IsActive).ToList();
        mods.Sort((mod1, mod2) => {
          return mod1.DisplayOrder.CompareTo(mod2.DisplayOrder);
        });

        for (int i = 0; i < mods.Count; ++i) {
          var mod = mods[i];
          var obj = GameObject.Instantiate<GameObject>(_MutatorImagePrefab);
          obj.GetComponent<OverdriveImage>().SetSpriteFromKey(mod.ImageKey);
          obj.transform.SetParent(Mutators.transform);
          obj.transform.localScale = Vector3.one;
        }
      }
      Mutators.SetActive(true);
    } else {
      Mutators.SetActive(false);
    }


    // Color and icon come from the UI game type's entry, not from the lobby's own type.
    BladePanel.color = GameModeUIData.GameTypeDataDict[uiGameType.GameTypeId].Color;
    GameModeText.text = typeName;
    _SubtitleText.text = title;
    GameModeIcon.SetSpriteFromKey(GameModeUIData.GameTypeDataDict[uiGameType.GameTypeId].Icon);
  }  
}
