/*
 * Navigation bar view that shows the current screen's title, a back button and an optional "blade"
 * subview summarising the lobby's game mode. On entry it subscribes to lobby-data updates and to
 * navigation transition starts. Each transition start decides whether the blade should show, based
 * on whether the destination carries a NavBarBlade component. Each transition end sets the title
 * and fades the back button in or out. The BladeHidden setter adds or removes the blade subview,
 * ConfigureBlade rebinds this class's UI fields to the blade's widgets, and SetBlade fills them
 * from lobby data. WillTransitionOut removes the subscriptions and listeners added on entry.
 */
using System;
using Cyvavio.Core.Utilities;
using System.Linq;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using ApplicationServices = Cyvavio.ApplicationServices;

public class sb_NavBar : Cyvavio.Core.UI.Navigation.View
{
  public OverdriveImage GameModeIcon;
  public GameObject Mutators;
  public Text TitleText;
  public OverdriveImage[] BladePanelImages;
  public Text GameModeText;
  public Action OnParadeModalDisplayed;

  [SerializeField]
  private Text _SubtitleText;
  [SerializeField]
  private GameObject _MutatorImagePrefab;
  [SerializeField]
  private OverdriveButton _BackButton;

  // Private members ////////////////////////////////////////////////////////////////////////////////
  private BladeView _BladeView;
  /// <summary>
  /// Records whether the current destination wants a blade, so a later lobby update can reshow the
  /// blade after it was hidden for lack of data.
  /// </summary>
  private bool _CurrentViewShowsBlade = false;
  private NavBarBlade _BladeConfigure;
  /// <summary>
  /// The mutator types shown last time, used to skip rebuilding icons when nothing changed. It
  /// starts empty.
  /// </summary>
  private ushort[] modifiers = new ushort[]{ };

  /// <summary>
  /// Starts hidden, so no blade appears until a transition or lobby update asks for one.
  /// </summary>
  private bool _BladeHidden = true;

  // Public properties ////////////////////////////////////////////////////////////////////////////
  public bool BackButtonHidden { get; private set; }
  public bool AllowConfigure { get; private set; }

  // Override methods ////////////////////////////////////////////////////////////////////////////
  protected override void WillTransitionIn()
  {
    // Refreshes from the current lobby before subscribing, so the bar is correct even if no update
    // arrives.
    OnGameLobbyDataUpdated();
    RegisterCallbacks();
    _BackButton.onClick.AddListener(()=>{
    // Forwards the press to the current view controller's handler, if one is set.
    if(NavigationController.NavigationView.ViewController.NavigationBarBackPressed!= null)
      {
        NavigationController.NavigationView.ViewController.NavigationBarBackPressed();
      }
    });
    SetTitleText(NavigationController.NavigationView.ViewController.Title);
    NavigationController.OnTransitionStarted += HandleTransition;
    // Runs the transition logic once with no source so the blade matches the view that is already
    // showing.
    HandleTransition(null, NavigationController.NavigationView.ViewController, NavigationDirection.Forward);
  }

  private void HandleTransition(Cyvavio.Core.UI.Navigation.ViewController src, Cyvavio.Core.UI.Navigation.ViewController dest, NavigationDirection dir)
  {
    _BladeConfigure = dest.gameObject.GetComponent<NavBarBlade>();
    // Assigning BladeHidden may add or remove the blade subview right away through the setter.
    BladeHidden = (_BladeConfigure == null);
    _CurrentViewShowsBlade = !BladeHidden;
  }

  protected override void WillTransitionOut()
  {
    NavigationController.OnTransitionStarted -= HandleTransition;
    UnregisterCallbacks();
    _BackButton.onClick.RemoveAllListeners();
  }

  public void HideBackButton()
  {
    BackButtonHidden = true;
    // Listeners are removed so the faded-out button cannot still react to taps.
    _BackButton.onClick.RemoveAllListeners();
    var cg = _BackButton.GetComponent<CanvasGroup>();
    // Fades from the current alpha rather than from 1, so interrupting a fade-in does not jump.
    var anim = new FadeAnimation(cg, cg.alpha, 0);
    NavigationController.GetComponent<AnimationController>().StartAnimation(anim);
  }

  public void ShowBackButton()
  {
    BackButtonHidden = false;
    // Clears before adding so the button never holds more than one back handler, however often
    // this is called.
    _BackButton.onClick.RemoveAllListeners();
    _BackButton.onClick.AddListener(()=>{
    if(NavigationController.NavigationView.ViewController.NavigationBarBackPressed!= null)
      {
        NavigationController.NavigationView.ViewController.NavigationBarBackPressed();
      }
    });
    var cg = _BackButton.GetComponent<CanvasGroup>();
    var anim = new FadeAnimation(cg, cg.alpha, 1);
    NavigationController.GetComponent<AnimationController>().StartAnimation(anim);
  }

  // Private Methods ////////////////////////////////////////////////////////////////////////////
  private void RegisterCallbacks()
  {
    ApplicationServices.GameService.OnGameLobbyDataUpdated += OnGameLobbyDataUpdated;
  }

  private void UnregisterCallbacks()
  {
    ApplicationServices.GameService.OnGameLobbyDataUpdated -= OnGameLobbyDataUpdated;
  }

  public override void OnTransitionEnded(Cyvavio.Core.UI.Navigation.ViewController src, Cyvavio.Core.UI.Navigation.ViewController dest, NavigationDirection dir)
  {
    base.OnTransitionEnded(src, dest, dir);
    SetTitleText(dest.Title);

    // Only an OverdriveViewController with ShowNavbarBackButton false hides the button. Every
    // other controller shows it.
    if(dest is OverdriveViewController && (dest as OverdriveViewController).ShowNavbarBackButton == false)
    {
      HideBackButton();
    }
    else
    {
      ShowBackButton();
    }
  }

  private void SetTitleText(string s)
  {
    // A leading "#" marks a localization key, so "#foo" displays Localization.Get("foo"). An empty
    // title goes straight to the else branch.
    if(s.Length > 0 && s.Substring(0, 1) == "#")
    {
      TitleText.text = Localization.Get(s.Substring(1));
    }
    else
    {
      TitleText.text = s;
    }
  }

  private void OnGameLobbyDataUpdated()
  {
    GameModeDataSource _GameModeDataSource = new GameModeDataSource();
    _GameModeDataSource.LoadData();

    // With no lobby data, or no UI entry for the lobby's game type, the blade is hidden and
    // nothing else updates.
    if (SceneDirector.Instance.Context.Lobby.LobbyData == null ||
        !GameModeUIData.GameTypeDataDict.ContainsKey(GameType.GetUIGameTypeID(SceneDirector.Instance.Context.Lobby.LobbyData.GameDefinitionId)))
    {
      BladeHidden = true;
      return;
    }

    // Reshows the blade only if the current view asked for one.
    if (BladeHidden && _CurrentViewShowsBlade)
    {
      BladeHidden = false;
    }

    // Creates the blade if needed, then fills it. ConfigureBlade does nothing if the blade already
    // exists.
    ConfigureBlade();
    SetBlade(SceneDirector.Instance.Context.Lobby.LobbyData);

  }

  private void SetBlade(GameLobbyData lobbyData)
  {
    GameType currGameType = GameType.GetGameType(lobbyData.GameDefinitionId);

    // Skips all updates while the blade is hidden.
    if (currGameType == null || _BladeHidden)
    {
      return;
    }

    // The UI game type supplies the goal text, colour and icon. The real game type decides the
    // title and the special cases below.
    GameType uiGameType = GameType.GetGameType(GameType.GetUIGameTypeID(lobbyData.GameDefinitionId));

    //don't bother setting a subtitle for these game types
    bool hideSubtitle = false;
    string gameTitleText = string.Empty;
    string gameSubTitleText = TextHelper.GameGoalString(uiGameType, lobbyData.ValueToReach).ToUpper();

    // Tournament games never show the mutator icons, because hideSubtitle stays false in this
    // branch.
    if (SceneDirector.Instance.Context.Lobby.IsTournamentGame)
    {
      //TOURNAMENT games will not display difficulty string
      if (currGameType.GameTypeId == GameType.GAME_DEFINITION_ID_TUTORIAL)
      {
        //build or die has only one tournament game type
        gameTitleText = Localization.Get(currGameType.Name).ToUpper();
        _SubtitleText.gameObject.SetActive(false);
      }
      else
      {
        gameTitleText = Localization.Get(uiGameType.Name).ToUpper();
        _SubtitleText.gameObject.SetActive(true);
      }
    }
    else
    {
      // other demo mode and diffculty are mutually exclusive
      if (ApplicationServices.GameConfig != null && ApplicationServices.GameConfig.Match.IsTraining)
      {
        gameTitleText = Localization.Get(GameModeUIData.GameTypeDataDict[currGameType.GameTypeId].Name).ToUpper();
      }
      else
      {
        gameTitleText = Localization.Get(currGameType.Name).ToUpper();
        hideSubtitle = true;
      }

      //Some gametypes do not display difficulty strings. figure this out after subtitle is set
      if (currGameType.GameTypeId == GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE || currGameType.GameTypeId == GameType.GAME_DEFINITION_ID_CRASHCOURSE || currGameType.GameTypeId == GameType.GAME_DEFINITION_ID_TUTORIAL || currGameType.GameTypeId == GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_CAM || currGameType.GameTypeId == GameType.GAME_DEFINITION_ID_ONBOARDING_BATTLE_BRICK || currGameType.GameTypeId == GameType.GAME_DEFINITION_ID_PRACTICE_MODE)
      {
        _SubtitleText.gameObject.SetActive(false);
      }
    }

    // set mutators
    if (hideSubtitle)
    {
      //clean up modifiers first
      bool changedModifiers = false;
      // Compares element by element in order, so [3,5] against [5,3] counts as a change and
      // triggers a rebuild.
      ushort[] newmodifiers = lobbyData.ActiveMutators.Select(m => (ushort)m.mutatorType).ToArray();
      if(modifiers.Length != newmodifiers.Length)
      {
        changedModifiers = true;
      }
      else
      {
        for (int i = 0; i < this.modifiers.Length; ++i)
        {
          if (this.modifiers[i] != newmodifiers[i])
          {
            changedModifiers = true;
            break;
          }
        }
      }
      if(changedModifiers)
      {
        this.modifiers = newmodifiers;
        for (int i = 0; i < Mutators.transform.childCount; i++)
        {
          // Unity's Destroy takes effect at the end of the frame, so childCount stays stable while
          // this loop runs.
          Destroy(Mutators.transform.GetChild(i).gameObject);
        }
        // Create new instances of our prefab until we've created as many as we want
        var mods = this.modifiers.Select(Mutator.GetFromType).Where(x => x != null && x.IsActive).ToList();
        mods.Sort((Mutator mod1, Mutator mod2) => mod1.DisplayOrder.CompareTo(mod2.DisplayOrder));
        for(int i = 0; i < mods.Count; i++)
        {
          Mutator mod = mods[i];
          GameObject newModImage = Instantiate(_MutatorImagePrefab);
          newModImage.GetComponent<OverdriveImage>().SetSpriteFromKey(mod.ImageKey);
          newModImage.transform.SetParent(Mutators.transform);
          // Resets the scale after parenting so each icon keeps its prefab size.
          newModImage.transform.localScale = Vector3.one;
        }
      }
      Mutators.SetActive(true);
    }
    else
    {
      Mutators.SetActive(false);
    }

    for (int i = 0; i < BladePanelImages.Length; i++)
      BladePanelImages[i].color = GameModeUIData.GameTypeDataDict[uiGameType.GameTypeId].Color;

    GameModeText.text = gameTitleText;
    _SubtitleText.text = gameSubTitleText;
    GameModeIcon.SetSpriteFromKey(GameModeUIData.GameTypeDataDict[uiGameType.GameTypeId].Icon);

    if (_BladeView != null)
    {
      // Hidden by default. The button is shown only to the host, when the view's NavBarBlade
      // allows it, outside practice mode and outside campaign games.
      _BladeView.ConfigureButton.gameObject.SetActive(false);
      if (_BladeConfigure != null)
      {
        Cyvavio.MatchService.Match match = new Cyvavio.MatchService.Match();
        if (match.IsHost)
        {
          // Only display the configure button if the view enables it
          _BladeView.ConfigureButton.gameObject.SetActive(_BladeConfigure.AllowConfigure && match.GameModeID != GameType.GAME_DEFINITION_ID_PRACTICE_MODE && !ApplicationServices.CampaignService.IsCampaignGame);
          // Clears old handlers so repeated SetBlade calls do not stack handlers on the button.
          _BladeView.ConfigureButton.onClick.RemoveAllListeners();
          _BladeView.ConfigureButton.onClick.AddListener(() => {
            // Parade raises OnParadeModalDisplayed instead of opening the game mode detail modal.
            if (match.GameModeID == GameType.GAME_DEFINITION_ID_PARADE)
            {
              if (OnParadeModalDisplayed != null)
              {
                OnParadeModalDisplayed();
              }
            }
            else
            {
              this.NavigationController.PresentModal("imf_gamemodedetail");
            }
          });
        }
      }
    }
  }

  // Public Properties ////////////////////////////////////////////////////////////////////////////
  public string Title
  {
    get { return TitleText.text; }
    set { TitleText.text = value; }
  }

  public bool BladeHidden
  {
    get { return _BladeHidden; }
    set {
      _BladeHidden = value;
      // Hiding nulls the blade reference and fades the subview out. Showing when no blade exists
      // builds it and then refills it from the lobby.
      if (value)
      {
        if (_BladeView != null)
        {
          _BladeView = null;
          RemoveSubview("blade", Cyvavio.Core.UI.Navigation.Animation.FadeOut);
        }
      }
      else if (_BladeView == null)
      {
        // show blade
        ConfigureBlade();
        OnGameLobbyDataUpdated();
      }
    }
  }

  private void ConfigureBlade()
  {
    // Builds the blade only when it is wanted, does not exist yet, and the lobby has data with a
    // known game type.
    if (!_BladeHidden && _BladeView == null && SceneDirector.Instance.Context.Lobby.LobbyData != null &&
        GameType.GetGameType(SceneDirector.Instance.Context.Lobby.LobbyData.GameDefinitionId) != null)
    {
      _BladeView = AddSubview("blade", Cyvavio.Core.UI.Navigation.Animation.FadeIn) as BladeView;

      // Repoints these fields at the blade's widgets so SetBlade writes into the blade. The
      // objects assigned in the inspector are replaced from then on.
      this.GameModeIcon = _BladeView.GameModeIcon;
      this.Mutators = _BladeView.Mutators;
      this.BladePanelImages = _BladeView.BladePanelImage;
      this.GameModeText = _BladeView.GameModeText;
      this._SubtitleText = _BladeView.SubtitleText;
      this._MutatorImagePrefab = _BladeView.MutatorImagePrefab;
    }
  }
}
