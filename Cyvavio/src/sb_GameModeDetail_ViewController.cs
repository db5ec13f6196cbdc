/*
 * Shows the detail screen for the game mode held in the shared game config, where the player steps
 * through score targets, opens mutator or parade settings, and continues to game setup.
 * WillTransitionIn wires the buttons and then calls SetGameType, which fills the texts and images
 * and restores the stored score index. SetScoreIndex clamps that index, pushes the matching score
 * option to the lobby and saves it in PlayerPrefs under the mode's name. Mutator badges are
 * rebuilt from the lobby's active mutators on entry and again whenever the mutator modal is
 * dismissed. For parade mode the mutators button is rewired to open the parade modal, which is
 * given this screen's ParadeConfig.
 */
using UnityEngine;
using Cyvavio;
using Cyvavio.UI;
using UnityEngine.UI;
using UnityEngine.Events;
using Cyvavio.Core.UI.Navigation;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Cyvavio.MatchService;
using MG;
using System;
using System.Linq;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.RequestService;
using Cyvavio.Core.Utilities;

public class sb_GameModeDetail_ViewController : ViewController {

  public GameType GameMode;

  [SerializeField]
  OverdriveButton _SelectButton;
  [SerializeField]
  Cyvavio.UI.OverdriveButton _DecreaseScoreButton;
  [SerializeField]
  Cyvavio.UI.OverdriveButton _IncreaseScoreButton;
  [SerializeField]
  Text _TitleText;
  [SerializeField]
  Text _DescriptionText;
  [SerializeField]
  OverdriveImage _GameTypeImage;
  [SerializeField]
  Text _ScoreSettingLabel;
  [SerializeField]
  Text _CurrentScoreLabel;
  [SerializeField]
  OverdriveButton _MutatorsButton;
  [SerializeField]
  OverdriveButton _AboutButton;
  [SerializeField]
  OverdriveText _MutatorCountText;
  [SerializeField]
  GameObject _MutatorModalPrefab;
  [SerializeField]
  OverdriveImage _BackgroundImage;
  [SerializeField]
  GameObject _MutatorSelectionRootGameObj;
  [SerializeField]
  GameObject _MutatorBadgeTemplateGameObj;
  [SerializeField]
  GameObject _TakeoverNuxPrefab;

  /// <summary>
  /// Taken from the scene context in WillTransitionIn before SetGameType runs, because
  /// SetScoreIndex writes the chosen score option to it.
  /// </summary>
  Lobby _Lobby;
  /// <summary>
  /// Index into both ScoreValues and ScoreOptions; SetScoreIndex keeps it between 0 and
  /// ScoreValues.Length - 1.
  /// </summary>
  int _scoreSettingIndex;
  // Store ParadeConfig variable settings
  private ParadeConfig paradeConfig = new ParadeConfig();

  /// <summary>
  /// Badges cloned by UpdateMutatorDisplay are kept here so the next refresh can destroy them;
  /// without this, each refresh would add another full set.
  /// </summary>
  List<GameObject> _CreatedMutatorBadges = new List<GameObject>();

  protected override void WillTransitionIn() {
    // The mode chosen on the previous screen is read from the game config, replacing any value put
    // in the public field.
    GameMode = ApplicationServices.GameConfig.GameType;
    _Lobby = SceneDirector.Instance.Context.Lobby;
    // Hidden by default; EvaluateAboutButtonDisplay turns it back on only for takeover.
    _AboutButton.gameObject.SetActive(false);

    // The buttons just pass the index plus or minus one; SetScoreIndex clamps it, so a press past
    // either end keeps the edge value.
    _IncreaseScoreButton.onClick.AddListener(() => {
      SetScoreIndex(_scoreSettingIndex + 1);
    });
    _DecreaseScoreButton.onClick.AddListener(() => {
      SetScoreIndex(_scoreSettingIndex - 1);
    });
    _MutatorsButton.gameObject.SetActive(true);
    _MutatorsButton.onClick.AddListener(() => {
      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Select_Secondary);
      sb_Mutator_View mutatorView = NavigationController.PresentModal("mutator_modal") as sb_Mutator_View;
      // Hooks the modal's dismiss callback so the badges and the count text refresh after mutators
      // are toggled.
      mutatorView.OnDismissMutatorView += UpdateMutatorDisplay;
    });
    _SelectButton.onClick.AddListener(() => {
      NavigationController.Segue("gameconfig_storyboard");
    });
    // Must run after the listeners above are added: for parade it removes every mutators-button
    // listener and adds its own, so in the other order the generic mutator modal listener would
    // remain.
    SetGameType(GameMode);
    // Truck practice keeps the mutators button visible but not clickable.
    if (GameMode.GameTypeId == GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE)
      DisableMutatorsUI();
    UpdateMutatorDisplay();
  }

  void HandleGameModeRequest(Response response, bool success, GameType gametype) {
    // Only a successful response moves on; a failure leaves the screen as it is.
    if (success)
      NavigationController.Segue("gameconfig_storyboard");
  }

  /// <summary>
  /// Clamps the index, records the matching score option in the lobby, updates both labels, saves
  /// the choice and enables each stepper button only if it can still move.
  /// </summary>
  public void SetScoreIndex(int newIndex) {
    newIndex = Math.Min(newIndex, GameMode.ScoreValues.Length - 1);
    // Min runs before Max, so an empty ScoreValues (Min gives -1) still ends at 0; with three
    // values, 5 becomes 2 and -1 becomes 0.
    newIndex = Math.Max(newIndex, 0);
    _scoreSettingIndex = newIndex;
    // ScoreOptions is indexed with a bound taken from ScoreValues, so ScoreOptions must be at
    // least as long as ScoreValues.
    _Lobby.SetGameType(GameMode.GameTypeId, GameMode.ScoreOptions[_scoreSettingIndex]);
    _CurrentScoreLabel.text = GameMode.ScoreOptions[_scoreSettingIndex].ToString();
    _ScoreSettingLabel.text = string.Format(Localization.Get("gameModeSelect.numberOfScoreUnits"), TextHelper.ScoreUnitString(GameMode, true));
    // Each mode name gets its own key, so every mode remembers its own score choice; SetGameType
    // reads it back.
    PlayerPrefs.SetInt("openPlay.defaultScoreIndex." + GameMode.Name, _scoreSettingIndex);
    // With three values and index 2, increase is disabled and decrease enabled; at index 0 only
    // increase is enabled.
    _IncreaseScoreButton.interactable = _scoreSettingIndex < (GameMode.ScoreValues.Length - 1);
    _DecreaseScoreButton.interactable = _scoreSettingIndex > 0;
  }

  public void SetGameType(GameType type) {
    Match match = new Match();
    // A null type falls back to the game type for the mode ID of a new Match.
    GameMode = type == null ? GameType.GetGameType(match.GameModeID) : type;
    _TitleText.text = Localization.Get(GameMode.Name).ToUpper();
    _DescriptionText.text = Localization.Get(GameMode.GetDescription());
    // Parade replaces the mutator modal listener with the parade modal opener and loads and sends
    // the parade settings.
    if (GameMode.GameTypeId == GameType.GAME_DEFINITION_ID_PARADE) {
      _MutatorsButton.onClick.RemoveAllListeners();
      _MutatorsButton.onClick.AddListener(SetModifiersParade);
      InitParadeData();
    }
    EvaluateAboutButtonDisplay();

    // The icon and background change only when UI data exists for the mode; otherwise both images
    // keep their current sprites.
    if (GameModeUIData.GameTypeDataDict.ContainsKey(GameMode.GameTypeId)) {
      string icon = GameModeUIData.GameTypeDataDict[GameMode.GameTypeId].Icon;
      _GameTypeImage.SetSpriteFromKey(icon);
      _BackgroundImage.SetSpriteFromKey("background/guide-store-background");
    }
    if (GameMode.ScoreValues.Length > 0) {
      if (PlayerPrefs.HasKey("openPlay.defaultScoreIndex." + GameMode.Name)) {
        // A saved index larger than the current number of values is clamped by SetScoreIndex
        // below.
        _scoreSettingIndex = PlayerPrefs.GetInt("openPlay.defaultScoreIndex." + GameMode.Name);
      }
      else {
        _scoreSettingIndex = 0;
      }

      SetScoreIndex(_scoreSettingIndex);
    }
    else {
      // Modes with no score values blank both labels and hide the stepper buttons.
      _ScoreSettingLabel.text = string.Empty;
      _CurrentScoreLabel.text = string.Empty;
      _IncreaseScoreButton.gameObject.SetActive(false);
      _DecreaseScoreButton.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Presents the parade modal and hands it the current mode and the config loaded by
  /// InitParadeData.
  /// </summary>
  private void SetModifiersParade() {
    GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Select_Secondary);

    var paradeModView = NavigationController.PresentModal("paradeconfig") as sb_ParadeModalView;

    paradeModView.gameMode = GameMode;
    // update data to Parade Modal View
    paradeModView.paradeConfig = paradeConfig;
  }

  private void InitParadeData() {
    // Each loaded entry updates one setting of paradeConfig by its id and text, after which all
    // eight values are sent to the game service in one call.
    ParadeJSONData.Load();
    List<ParadeUIData> _datas = ParadeJSONData.ParadeDataList;
    foreach (ParadeUIData item in _datas) {
      ParadeUIData.UpdateData(paradeConfig, item.paradeId, item.inputText);
    }
    ApplicationServices.GameService.SendParadeConfig(paradeConfig.speedPrimary, paradeConfig.speedSecondary, paradeConfig.vertAccel, paradeConfig.lanePrimary, paradeConfig.laneSecondary, paradeConfig.horzSpeed, paradeConfig.secondaryTrigger, paradeConfig.secondaryDist);
  }

  /// <summary>
  /// Rebuilds the badges from the lobby's active mutators and shows how many are active out of
  /// those available for this mode.
  /// </summary>
  private void UpdateMutatorDisplay() {
    MutatorsJSONData mutatorJSONData = new MutatorsJSONData();
    bool hasActiveMutators = (SceneDirector.Instance.Context.Lobby.LobbyData.ActiveMutators.Length > 0);
    // The badge row is shown only when at least one mutator is active.
    _MutatorSelectionRootGameObj.SetActive(hasActiveMutators);

    int i;
    for ( i = 0; i < _CreatedMutatorBadges.Count; i++ ) {
      GameObject.Destroy( _CreatedMutatorBadges[i] );
    }
    _CreatedMutatorBadges.Clear();
    // Active mutators are mapped to their Mutator definitions and sorted by ascending
    // DisplayOrder, so badges appear in a fixed order whatever order they were turned on.
    List<Mutator> mutatorsToDisplay = SceneDirector.Instance.Context.Lobby.LobbyData.ActiveMutators.Select( x => Mutator.GetFromType( x.mutatorType ) ).ToList();
    mutatorsToDisplay.Sort( (Mutator mod1, Mutator mod2) => { return mod1.DisplayOrder.CompareTo( mod2.DisplayOrder ); } );
    for (i = 0; i < mutatorsToDisplay.Count; i++) {
      GameObject mutatorBadgeGameObj = GameObject.Instantiate<GameObject>(_MutatorBadgeTemplateGameObj);
      mutatorBadgeGameObj.GetComponent<OverdriveImage>().SetSpriteFromKey(mutatorsToDisplay[i].ImageKey);
      // The clone is placed under the template's parent with position, rotation and scale reset,
      // so it sits beside the template rather than keeping a world transform.
      mutatorBadgeGameObj.transform.SetParent(_MutatorBadgeTemplateGameObj.transform.parent);
      mutatorBadgeGameObj.transform.localPosition = Vector3.zero;
      mutatorBadgeGameObj.transform.localRotation = Quaternion.identity;
      mutatorBadgeGameObj.transform.localScale = Vector3.one;
      // Activated explicitly, because the clone copies the template's active state.
      mutatorBadgeGameObj.SetActive(true);
      
      _CreatedMutatorBadges.Add( mutatorBadgeGameObj );
    }


    var availableMutators = mutatorJSONData.GetAvailableMutatorsForGameType( GameMode ).Count;
    // For example, two active mutators out of five available shows "2 / 5".
    _MutatorCountText.text = mutatorsToDisplay.Count + " / " + availableMutators;
  }

  private void EvaluateAboutButtonDisplay() {
    // Only takeover shows the About button; each call for takeover adds one more
    // ShowTakeoverSlides listener.
    if (GameMode.GameTypeId == GameType.GAME_DEFINITION_ID_TAKEOVER) {
      _AboutButton.gameObject.SetActive(true);
      _AboutButton.onClick.AddListener(ShowTakeoverSlides);
    }
  }

  void ShowTakeoverSlides() {
    NavigationController.PresentModal("takeover_slides");
  }

  void DisableMutatorsUI() {
    _MutatorsButton.interactable = false;
  }
}
