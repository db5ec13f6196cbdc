/*
 * Shows the detail screen for one game mode: title, description, icon and background, a
 * score-target stepper, and the active-mutator badges. OnLoad wires the buttons once, and
 * WillTransitionIn re-applies the current GameMode on each showing. Score choices go to the lobby,
 * and the chosen index is saved per mode in PlayerPrefs. The mutator modal refreshes the badges
 * when it is disabled. For the parade mode the mutator button opens a parade modal instead, and
 * parade settings are loaded and sent to the game service.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class GameModeDetailVC : ViewController
{
  [SerializeField] OverdriveButton _SelectButton;
  [SerializeField] OverdriveButton _DecreaseScoreButton;
  [SerializeField] OverdriveButton _IncreaseScoreButton;
  [SerializeField] Text _TitleText;
  [SerializeField] Text _DescriptionText;
  [SerializeField] OverdriveImage _GameTypeImage;
  [SerializeField] Text _ScoreSettingLabel;
  [SerializeField] Text _CurrentScoreLabel;
  [SerializeField] OverdriveButton _MutatorsButton;
  [SerializeField] OverdriveButton _AboutButton;
  [SerializeField] OverdriveText _MutatorCountText;
  [SerializeField] GameObject _MutatorModalPrefab;
  [SerializeField] OverdriveImage _BackgroundImage;
  [SerializeField] GameObject _MutatorSelectionRootGameObj;
  [SerializeField] GameObject _MutatorBadgeTemplateGameObj;
  [SerializeField] GameObject _TakeoverNuxPrefab;

  /// <summary>
  /// Must be set before the screen transitions in. If it is null, SetGameType falls back to the
  /// mode read from a new Match.
  /// </summary>
  public GameType GameMode;

  //External Interface reference object
  private Cyvavio.DriveEngine.ExternalInterface.ParadeConfig paradeConfig = new Cyvavio.DriveEngine.ExternalInterface.ParadeConfig();

  private int _scoreSettingIndex;
  private List<GameObject> _CreatedMutatorBadges = new List<GameObject>();
  private Lobby _Lobby;

  protected override void OnLoad()
  {
    base.OnLoad();

    _Lobby = Context.Lobby;

    _AboutButton.gameObject.SetActive(false);

    // The stepper handlers pass unclamped indices; SetScoreIndex clamps them to the valid range.
    _IncreaseScoreButton.onClick.AddListener(() =>
      {
        SetScoreIndex(_scoreSettingIndex + 1);
      });
    _DecreaseScoreButton.onClick.AddListener(() =>
      {
        SetScoreIndex(_scoreSettingIndex - 1);
      });
    //All GameModes can have modifiers now.
    //only Mutator Warehouse will NOT have mutators/parade
    _MutatorsButton.gameObject.SetActive(true);
    _MutatorsButton.onClick.AddListener(() =>
      {
        Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Select_Secondary);
        // Subscribes so the badges refresh when the modal is disabled. UpdateMutatorDisplay
        // unsubscribes again, so each modal triggers one refresh.
        ViewController modal = PresentModalViewController(_MutatorModalPrefab);
        modal.OnDisabledEvent += UpdateMutatorDisplay;
      });
    _SelectButton.onClick.AddListener(() =>
      {
        // Modes with no score values are started with a score of 1. Otherwise the value at the
        // current index is narrowed to ushort.
        ushort scoreValue = 1;
        if (GameMode.ScoreValues.Length > 0)
        {
          scoreValue = (ushort)GameMode.ScoreValues[_scoreSettingIndex];
        }
        _Lobby.SetGameType(GameMode.GameTypeId, scoreValue);
        PerformSegueWithIdentifier("Push");
      });
  }

  private void HandleGameModeRequest(Cyvavio.RequestService.Response response, bool success, GameType gametype)
  {
    if (success)
    {
      PerformSegueWithIdentifier("Push");
    }
  }

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();

    SetGameType(GameMode);

    //disable mutators for mutator warehouse
    if (GameMode.GameTypeId == GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE)
    {
      DisableMutatorsUI();
    }
    UpdateMutatorDisplay(null);
  }

  /// <summary>
  /// Clamps to the range 0 to Length-1: with 3 values, 5 becomes 2 and -1 becomes 0. The lobby and
  /// the label both use ScoreOptions, and the saved index is keyed by mode name.
  /// </summary>
  public void SetScoreIndex(int newIndex)
  {
    newIndex = System.Math.Min(newIndex, GameMode.ScoreValues.Length - 1);
    newIndex = System.Math.Max(newIndex, 0);

    _scoreSettingIndex = newIndex;
    _Lobby.SetGameType(GameMode.GameTypeId, GameMode.ScoreOptions[_scoreSettingIndex]);
    _CurrentScoreLabel.text = GameMode.ScoreOptions[_scoreSettingIndex].ToString();
    _ScoreSettingLabel.text = string.Format(Localization.Get("gameModeSelect.numberOfScoreUnits"),
                                            TextHelper.ScoreUnitString(GameMode, true));

    PlayerPrefs.SetInt("openPlay.defaultScoreIndex." + GameMode.Name, _scoreSettingIndex);
    _IncreaseScoreButton.interactable = _scoreSettingIndex < GameMode.ScoreValues.Length - 1;
    _DecreaseScoreButton.interactable = _scoreSettingIndex > 0;
  }

  /// <summary>
  /// The parade branch replaces every mutator-button listener, including the one added in OnLoad,
  /// with the parade modal. Stored score indices are re-read from PlayerPrefs and checked through
  /// SetScoreIndex. Modes without scores have the stepper hidden.
  /// </summary>
  public void SetGameType(GameType type)
  {
    Cyvavio.MatchService.Match lastMatch = new Cyvavio.MatchService.Match();
    GameMode = (type == null) ? GameType.GetGameType(lastMatch.GameModeID) : type;
    _TitleText.text = Localization.Get(GameMode.Name).ToUpper();
    _DescriptionText.text = Localization.Get(GameMode.GetDescription());

    //-Timed Mode
    //-Reconfigure mutator button to use Parade modal, init parade
    if (GameMode.GameTypeId == GameType.GAME_DEFINITION_ID_PARADE)
    {
      _MutatorsButton.onClick.RemoveAllListeners();
      _MutatorsButton.onClick.AddListener(SetModifiersParade);
      InitParadeData();
    }
    EvaluateAboutButtonDisplay();

    // update backdrop and icon
    if (GameModeUIData.GameTypeDataDict.ContainsKey(GameMode.GameTypeId))
    {
      string iconString = GameModeUIData.GameTypeDataDict[GameMode.GameTypeId].Icon;
      string backgroundString = GameModeUIData.GameTypeDataDict[GameMode.GameTypeId].Background;
      _GameTypeImage.SetSpriteFromKey(iconString);
      _BackgroundImage.SetSpriteFromKey(backgroundString);
    }

    // Update score values
    if (GameMode.ScoreValues.Length > 0)
    {
      if (PlayerPrefs.HasKey("openPlay.defaultScoreIndex." + GameMode.Name))
      {
        // A stored index can be out of range for the current values, but SetScoreIndex clamps it
        // before use.
        _scoreSettingIndex = PlayerPrefs.GetInt("openPlay.defaultScoreIndex." + GameMode.Name);
      }
      else
      {
        _scoreSettingIndex = 0;
      }

      SetScoreIndex(_scoreSettingIndex);
    }
    else
    {
      _ScoreSettingLabel.text = string.Empty;
      _CurrentScoreLabel.text = string.Empty;
      _IncreaseScoreButton.gameObject.SetActive(false);
      _DecreaseScoreButton.gameObject.SetActive(false);
    }
  }

  #region Parade Data Manage
  private void SetModifiersParade()
  {
    Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Select_Secondary);

    // Loads the modal from a prefab key, presents it, and then gives it this screen's mode and the
    // shared paradeConfig object.
    GameObject paradeModal = PrefabLoader.Instance.InstantiatePrefab("ParadeModal_VC_OD");
    PresentModalViewController(paradeModal.GetComponent<ViewController>());
    ParadeModalView pView = paradeModal.GetComponent<ParadeModalView>();

    pView.gameMode = GameMode;
    pView.paradeConfig = paradeConfig;
  }

  //Helper method to instatiate values for paradeConfig
  //Mirroring Parade Modal values for display in Detail VC
  //Send Parade Config Request to MG
  private void InitParadeData()
  {
    ParadeJSONData.Load();
    List<ParadeUIData> pData = ParadeJSONData.ParadeDataList;

    foreach (ParadeUIData dObj in pData)
    {
      ParadeUIData.UpdateData(paradeConfig, dObj.paradeId, dObj.inputText);
    }

    Cyvavio.ApplicationServices.GameService.SendParadeConfig(
      paradeConfig.speedPrimary, paradeConfig.speedSecondary, paradeConfig.vertAccel,
      paradeConfig.lanePrimary, paradeConfig.laneSecondary, paradeConfig.horzSpeed,
      paradeConfig.secondaryTrigger, paradeConfig.secondaryDist);
  }
  #endregion

  #region Mutators Helper Methods

  /// <summary>
  /// Called both directly, with null, and as the modal's disable event. Only in the event case is
  /// there a subscription to remove.
  /// </summary>
  private void UpdateMutatorDisplay(ViewController viewController)
  {
    MutatorsJSONData json = new MutatorsJSONData();

    if (viewController != null)
    {
      viewController.OnDisabledEvent -= UpdateMutatorDisplay;
    }

    // Update the Selected Mutators display
    bool hasActiveMutators = (Context.Lobby.LobbyData.ActiveMutators.Length > 0);
    _MutatorSelectionRootGameObj.SetActive(hasActiveMutators);

    // Clear out all created mutator badges
    for (int i = 0; i < _CreatedMutatorBadges.Count; i++)
    {
      GameObject.Destroy(_CreatedMutatorBadges[i]);
    }
    _CreatedMutatorBadges.Clear();

    // Create new mutator badges, sorted by display order
    List<Mutator> activeMutators =
        Context.Lobby.LobbyData.ActiveMutators.Select(
          x => Mutator.GetFromType(x.mutatorType)
        ).ToList();
    activeMutators.Sort((mod1, mod2) => mod1.DisplayOrder.CompareTo(mod2.DisplayOrder));
    for (int i = 0; i < activeMutators.Count; i++)
    {
      // Each copy of the template goes under the template's parent, with its local transform
      // reset. SetActive(true) makes it show even though it was cloned from the template.
      GameObject newBadge = GameObject.Instantiate(_MutatorBadgeTemplateGameObj);
      newBadge.GetComponent<OverdriveImage>().SetSpriteFromKey(activeMutators[i].ImageKey);
      newBadge.transform.SetParent(_MutatorBadgeTemplateGameObj.transform.parent);
      newBadge.transform.localPosition = Vector3.zero;
      newBadge.transform.localRotation = Quaternion.identity;
      newBadge.transform.localScale = Vector3.one;
      newBadge.SetActive(true);
      _CreatedMutatorBadges.Add(newBadge);
    }

    // Update the text count
    int availableMutatorsCount = json.GetAvailableMutatorsForGameType(GameMode).Count;
    _MutatorCountText.text = activeMutators.Count + " / " + availableMutatorsCount;
  }

  #endregion

  /// <summary>
  /// Removes the listener before adding it because this runs on every transition in. Without the
  /// removal, each showing would add another handler. The button is hidden in OnLoad and only shown
  /// here for the takeover mode.
  /// </summary>
  private void EvaluateAboutButtonDisplay()
  {
    if (GameMode.GameTypeId == GameType.GAME_DEFINITION_ID_TAKEOVER)
    {
      _AboutButton.gameObject.SetActive(true);
      _AboutButton.onClick.RemoveListener(ShowTakeoverSlides);
      _AboutButton.onClick.AddListener(ShowTakeoverSlides);
    }
  }

  /// <summary>
  /// Instantiates the takeover slides prefab and presents its NextPrevViewController as a modal.
  /// </summary>
  private void ShowTakeoverSlides()
  {
    GameObject nuxPopup = GameObject.Instantiate(_TakeoverNuxPrefab);
    NextPrevViewController nextPrevUIController = nuxPopup.GetComponent<NextPrevViewController>();
    PresentModalViewController(nextPrevUIController);
  }

  /// <summary>
  /// Only blocks interaction; the button stays visible and keeps its listeners.
  /// </summary>
  private void DisableMutatorsUI()
  {
    _MutatorsButton.interactable = false;
  }
}
