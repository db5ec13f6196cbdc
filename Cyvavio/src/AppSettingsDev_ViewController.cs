/*
 * Builds a developer settings screen whose OnLoad wires each serialized button to a debug action.
 * These actions push segues, load scenes, call profile console functions, clear prefs and cache,
 * toggle localization debug text, onboarding and the Store feature flag, and present modal test
 * views. The game and app id labels and the toggle captions are filled at load, and each toggle's
 * handler refreshes its own caption. The chosen debug language lives in a static field, so it
 * outlasts this controller and reappears in the button caption the next time the view loads.
 */
using Cyvavio;
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.Core.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AppSettingsDev_ViewController : ViewController {

  [SerializeField]
  private Button DevSettingsButton;

  [SerializeField]
  private Button OverDevHomeButton;

  [SerializeField]
  private Button RoadVizButton;

  [SerializeField]
  private Button ItemUnlockButton;

  [SerializeField]
  private Button LootCrateRewardButton;

  [SerializeField]
  private Button MedalUnlockButton;

  [SerializeField]
  private Button OneStarAllCommandersButton;

  [SerializeField]
  private Button DebugLocTextButton;

  [SerializeField]
  private Button ResetPrefsButton;

  [SerializeField]
  private Button ResetProfileButton;

  [SerializeField]
  private Button ToggleOnboardingButton;

  [SerializeField]
  private Button FTUEButton;

  [SerializeField]
  private Button _TestRamsButton;

  [SerializeField]
  private Text AppIdLabel;

  [SerializeField]
  private Text GameIdLabel;

  [SerializeField]
  private Button DevPrefsViewButton;

  [SerializeField]
  private GameObject DevPrefsViewPrefab;

  [SerializeField]
  private Button StoreFeatureFlagButton;

  [SerializeField]
  private Button ClearCacheButton;

  [SerializeField]
  private Button SwitchLanguageButton;

  [SerializeField]
  private Button ViewControllerTestButton;

  [SerializeField]
  private GameObject ViewTestPrefab;

  private const string GAME_ID_KEY = "GameId";


  /// <summary>
  /// OnSwitchDefaultLanguage steps through these values by adding one and wraps when the value
  /// reaches the member count, so a new member also needs a case in both switches below.
  /// </summary>
  private enum DebugLanguage {
    Default,
    English,
    German
  }

  /// <summary>
  /// Static, so the selection survives this controller being destroyed and recreated; OnLoad reads
  /// it back into the language button caption.
  /// </summary>
  private static DebugLanguage _CurrentLanguage = DebugLanguage.Default;
  
  /// <summary>
  /// Attaches every button listener and sets the initial captions; each toggle's handler rebuilds
  /// its caption from the current state when clicked.
  /// </summary>
  protected override void OnLoad() {
    base.OnLoad();
    DevSettingsButton.onClick.AddListener(() => PerformSegueWithIdentifier("DevSettings_Push"));

    OverDevHomeButton.onClick.AddListener(() => SceneManager.LoadScene("OverDevHome"));

    RoadVizButton.onClick.AddListener(() => SceneManager.LoadScene("RootUI_WorldViz_Scene"));

    ItemUnlockButton.onClick.AddListener(() => {
      GarageView.UnlockLocalProfileItems();
    });

    MedalUnlockButton.onClick.AddListener(() => {
      ConsoleVarMenu.CallConsoleFunction("ProfileUnlockAllMedals", string.Empty);
    });

    OneStarAllCommandersButton.onClick.AddListener(() => {
      ConsoleVarMenu.CallConsoleFunction("ProfileStarAllCommanders", "1");
    });

    ResetProfileButton.onClick.AddListener(() => {
      ConsoleVarMenu.CallConsoleFunction("ProfileResetToDefault", string.Empty);
    });

    // Resets the onboarding director's visited flag in memory as well as deleting all prefs and
    // then saving them.
    ResetPrefsButton.onClick.AddListener(() => {
      SceneDirector.Instance.OnboardingDirector.OpenPlayVisited = false;
      CyvavioPrefs.DeleteAll();
      CyvavioPrefs.Save();
    });

    LootCrateRewardButton.onClick.AddListener(() => {
      ConsoleVarMenu.CallConsoleFunction("ProfileAwardEveryLootBox", string.Empty);
    });

    // The caption shows the current flag, e.g. "Debug Loc Text:False"; the click handler below
    // flips the flag and rewrites the caption in the same format.
    DebugLocTextButton.GetComponentInChildren<Text>().text = "Debug Loc Text:" + Localization.showDebugLocText;

    GameIdLabel.text = "GameID: " + CyvavioPrefs.GetString(CyvavioPrefs.Prefs.CurrentGameId, string.Empty);
    AppIdLabel.text = "AppID: " + ApplicationServices.GetAppVersion();

    DebugLocTextButton.onClick.AddListener(() => {
      Localization.showDebugLocText = !Localization.showDebugLocText;
      DebugLocTextButton.GetComponentInChildren<Text>().text = "Debug Loc Text:" + Localization.showDebugLocText;
    });

    // Reads the static enabled state, stores its inverse through the scene director's instance,
    // then refreshes the caption and the FTUE button from the state read back.
    ToggleOnboardingButton.onClick.AddListener(() => {
      bool wasEnabled = OnboardingDirector.IsOnboardingEnabled();
      bool isEnabled = !wasEnabled;
      SceneDirector.Instance.OnboardingDirector.SetOnboardingEnabled(isEnabled);
      UpdateToggleOnboardingButton();
    });

    // The onboarding phase is set to FTUE before the segue is performed.
    FTUEButton.onClick.AddListener(() => {
      SceneDirector.Instance.OnboardingDirector.CurrentPhase = OnboardingDirector.OnboardingPhase.FTUE;

      PerformSegueWithIdentifier("Push_FTUE");
    });
    
    // Each click instantiates a fresh popup from the prefab; its close button dismisses the modal
    // presented from this controller.
    DevPrefsViewButton.onClick.AddListener(() => {
      var popupPrefab = Instantiate(DevPrefsViewPrefab);
      var viewController = popupPrefab.GetComponent<DevPrefsView_ViewController>();
      viewController.CloseButton.onClick.AddListener(() => {
        DismissViewController();
      });
      PresentModalViewController(viewController);
    });

    ViewControllerTestButton.onClick.AddListener(() => {
      var popupPrefab = Instantiate(ViewTestPrefab);
      var viewController = popupPrefab.GetComponent<ViewTest_ViewController>();
      viewController.CloseButton.onClick.AddListener(() => {
        DismissViewController();
      });
      PresentModalViewController(viewController);
    });
    
    
    // Toggles from the gate's current value rather than a local copy, so the flag and caption stay
    // in step even if the gate was changed elsewhere.
    StoreFeatureFlagButton.onClick.AddListener(() => {
      bool isEnabled = ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Store);
      SetStoreFlag(!isEnabled);
    });
    StoreFeatureFlagButton.GetComponentInChildren<Text>().text = "Store: " + ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Store);

    UpdateToggleOnboardingButton();

    ClearCacheButton.onClick.AddListener(() => {
      FileUtil.ClearCache();
    });

    SetSwitchLanguageButtonText(_CurrentLanguage);
    SwitchLanguageButton.onClick.AddListener(OnSwitchDefaultLanguage);
  }

  /// <summary>
  /// Writes the flag to the feature gate and builds the caption from the value passed in, e.g.
  /// "Store: True".
  /// </summary>
  private void SetStoreFlag(bool value) {
    ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Store, value);
    StoreFeatureFlagButton.GetComponentInChildren<Text>().text = "Store: " + value;
  }

  /// <summary>
  /// The caption reads "Enabled" or "Disabled", and the FTUE button is only clickable while
  /// onboarding is enabled.
  /// </summary>
  private void UpdateToggleOnboardingButton() {
    bool enabled = OnboardingDirector.IsOnboardingEnabled();
    string uiText = !enabled ? "Disabled" : "Enabled";
    ToggleOnboardingButton.GetComponentInChildren<Text>().text = uiText;
    FTUEButton.interactable = enabled;
  }

  protected override void WillTransitionIn() {
  }

  protected override void WillTransitionOut() {
  }
    
  private ViewController LoadDevSettingsPrefab() {
    var asset = PrefabLoader.Instance.InstantiatePrefab("DevSettings_VC_OD");
    return asset.GetComponent<ViewController>();
  }

  /// <summary>
  /// Advances the static language one step and wraps: Default(0) -&gt; English(1) -&gt; German(2),
  /// then German + 1 = 3 equals the member count, so it returns to Default. Default reloads the
  /// normal strings, while the other two load strings for a fixed culture code.
  /// </summary>
  private void OnSwitchDefaultLanguage() {
    _CurrentLanguage += 1;
    if (_CurrentLanguage >= (DebugLanguage)(System.Enum.GetValues(typeof(DebugLanguage)).Length)) {
      _CurrentLanguage = DebugLanguage.Default;
    }

    switch (_CurrentLanguage) {
    case DebugLanguage.Default:
      Localization.LoadStrings();
      break;
    case DebugLanguage.English:
      Localization.DebugLoadStrings("en-US");
      break;
    case DebugLanguage.German:
      Localization.DebugLoadStrings("de-DE");
      break;
    }

    SetSwitchLanguageButtonText(_CurrentLanguage);
  }

  private void SetSwitchLanguageButtonText(DebugLanguage lang) {
    SwitchLanguageButton.gameObject.GetComponentInChildren<Text>().text = "lang: " + GetDefaultLanguageTitle(_CurrentLanguage);
  }

  /// <summary>
  /// Short caption for each language; a value outside the enum falls through to an empty string.
  /// </summary>
  private string GetDefaultLanguageTitle(DebugLanguage lang) {
    switch (lang) {
    case DebugLanguage.Default:
      return "dflt";
    case DebugLanguage.English:
      return "EN";
    case DebugLanguage.German:
      return "DE";
    }
    return string.Empty;
  }
}
