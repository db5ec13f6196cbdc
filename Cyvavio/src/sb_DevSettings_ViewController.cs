/*
 * Debug settings screen. Each time it transitions in, it wires its buttons and fills labels with
 * the stored game id, the app version, the debug-text flag and the store feature flag. Button
 * handlers push or go to navigation routes, load a scene, spawn a prefab, forward named commands
 * to ConsoleVarMenu, or change prefs and feature flags. A static language setting cycles through a
 * fixed list so testers can switch languages without changing the device locale. Because that
 * setting is static, the choice persists across separate visits to this screen.
 */
using System;
using Cyvavio.Core.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using ApplicationServices = Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine;

public class sb_DevSettings_ViewController : Cyvavio.Core.UI.Navigation.ViewController
{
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
  [SerializeField]
  private GameObject _WorldVizPrefab;

#pragma warning disable 414
  private const string GAME_ID_KEY = "GameId";
#pragma warning restore 414

  protected override void WillTransitionIn()
  {
    DevSettingsButton.onClick.AddListener(() =>
      {
        // Pushes onto the navigation stack, so back returns here.
        NavigationController.Push("old_dev_settings");
      });
    OverDevHomeButton.onClick.AddListener(() =>
      {
        // Loads a whole scene by name, replacing the current one rather than navigating within it.
        SceneManager.LoadScene("OverDevHome");
      });
    RoadVizButton.onClick.AddListener(() =>
    {
      // Spawns the visualisation prefab at the world origin with no rotation.
      Instantiate(_WorldVizPrefab, Vector3.zero, Quaternion.identity);
    });
    ItemUnlockButton.onClick.AddListener(() =>
      {
        GarageView.UnlockLocalProfileItems();

      });
    MedalUnlockButton.onClick.AddListener(() =>
      {
        // Debug commands are sent by name as strings together with an argument string. This one
        // passes an empty argument.
        ConsoleVarMenu.CallConsoleFunction("ProfileUnlockAllMedals", string.Empty);
      });
    OneStarAllCommandersButton.onClick.AddListener(() =>
      {
        // Passes "1" as the command's argument.
        ConsoleVarMenu.CallConsoleFunction("ProfileStarAllCommanders", "1");
      });
    ResetProfileButton.onClick.AddListener(() =>
      {
        ConsoleVarMenu.CallConsoleFunction("ProfileResetToDefault", string.Empty);
      });
    ResetPrefsButton.onClick.AddListener(() =>
      {
        // Clears all prefs and then saves, so the cleared state is written out rather than only
        // held in memory.
        CyvavioPrefs.DeleteAll();
        CyvavioPrefs.Save();
      });
    LootCrateRewardButton.onClick.AddListener(() =>
      {
        ConsoleVarMenu.CallConsoleFunction("ProfileAwardEveryLootBox", string.Empty);
      });
    // The label shows the flag through bool's string form, giving "True" or "False".
    DebugLocTextButton.GetComponentInChildren<Text>().text = "Debug Loc Text:" + Localization.showDebugLocText;

    // Falls back to an empty string when no game id has been stored.
    GameIdLabel.text = "GameID: " + CyvavioPrefs.GetString(CyvavioPrefs.Prefs.CurrentGameId, string.Empty);
    AppIdLabel.text = "AppID: " + ApplicationServices.GetAppVersion();

    DebugLocTextButton.onClick.AddListener(() =>
      {
        // Flips the flag first and then refreshes the label, so the label always shows the new
        // value.
        Localization.showDebugLocText = !Localization.showDebugLocText;
        DebugLocTextButton.GetComponentInChildren<Text>().text = "Debug Loc Text:" + Localization.showDebugLocText;
      });

    ToggleOnboardingButton.onClick.AddListener(() =>
      {
      });

    FTUEButton.onClick.AddListener(() =>
      {
        // Sets the onboarding phase to FTUE before navigating, so the destination flow starts in
        // that phase.
        SceneDirector.Instance.OnboardingDirector.CurrentPhase = OnboardingDirector.OnboardingPhase.FTUE;
        // The feature gate decides between the account-flow route and the plain FTUE start route.
        if (ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.New_Account_Flow))
        {
          NavigationController.Goto("[account_flow_storyboard]:account_flow");
        }
        else
        {
          NavigationController.Goto("[ftue]:ftue_start");
        }
      });

    DevPrefsViewButton.onClick.AddListener(() =>
      {
      });

    ViewControllerTestButton.onClick.AddListener(() =>
      {
      });

    StoreFeatureFlagButton.onClick.AddListener(() =>
      {
        // Reads the current store flag and writes its opposite. SetStoreFlag also refreshes the
        // button label.
        bool showStore = ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Store);
        SetStoreFlag(!showStore);
      });
    StoreFeatureFlagButton.GetComponentInChildren<Text>().text = "Store: " + ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Store);

    // Sets the onboarding label and whether the FTUE button can be pressed, based on the current
    // onboarding state.
    UpdateToggleOnboardingButton();

    ClearCacheButton.onClick.AddListener(() =>
    {
      FileUtil.ClearCache();
    });

    SetSwitchLanguageButtonText(_CurrentLanguage);
    SwitchLanguageButton.onClick.AddListener(OnSwitchDefaultLanguage);
  }

  private void SetStoreFlag(bool value)
  {
    // Writes the flag and then shows the value just written, without reading the flag back.
    ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Store, value);
    StoreFeatureFlagButton.GetComponentInChildren<Text>().text = "Store: " + value;
  }

  private void UpdateToggleOnboardingButton()
  {
    bool onboardingEnabled = OnboardingDirector.IsOnboardingEnabled();
    const string kDisabled = "Disabled";
    const string kEnabled = "Enabled";

    string txt = (!onboardingEnabled) ? kDisabled : kEnabled;
    ToggleOnboardingButton.GetComponentInChildren<Text>().text = txt;
    // FTUE can be started from here only while onboarding is enabled.
    FTUEButton.interactable = onboardingEnabled;
  }

  private Cyvavio.Core.UI.Navigation.ViewController LoadDevSettingsPrefab()
  {
    GameObject pgo = PrefabLoader.Instance.InstantiatePrefab("DevSettings_VC_OD");
    return pgo.GetComponent<Cyvavio.Core.UI.Navigation.ViewController>();
  }

  /// <summary>
  /// Declaration order sets the cycle order: Default, Keys, English, German, then back to Default.
  /// </summary>
  private enum DebugLanguage
  {
    Default = 0,
    Keys,
    English,
    German
  }

  /// <summary>
  /// Static, so the last choice survives when the screen is left and reopened within the same run.
  /// </summary>
  private static DebugLanguage _CurrentLanguage;

  //Use instead of Localization.LoadStrings
  //This is to enable a tester to switch languages without changing the device language, it's mostly a dev tool
  private void OnSwitchDefaultLanguage()
  {
    _CurrentLanguage++;
    // Wraps past the last value. German is 3, so stepping from it gives 4, which equals the value
    // count of 4 and resets to Default.
    if ((int)_CurrentLanguage >= Enum.GetValues(typeof(DebugLanguage)).Length)
    {
      _CurrentLanguage = DebugLanguage.Default;
    }

    // Cleared first so that only the Keys case turns key display back on.
    Localization.shouldShowKey = false;

    switch (_CurrentLanguage)
    {
    case DebugLanguage.Default:
      Localization.LoadStrings();
      break;
    case DebugLanguage.English:
      Localization.DebugLoadStrings("en-US");
      break;
    case DebugLanguage.German:
      Localization.DebugLoadStrings("de-DE");
      break;
    case DebugLanguage.Keys:
      // Keys mode loads no strings. It only switches on key display over whatever strings are
      // already loaded.
      Localization.shouldShowKey = true;
      break;
    }

    SetSwitchLanguageButtonText(_CurrentLanguage);
  }

  private void SetSwitchLanguageButtonText(DebugLanguage lang)
  {
    SwitchLanguageButton.gameObject.GetComponentInChildren<Text>().text = "lang:" + GetDefaultLanguageTitle(_CurrentLanguage);
  }

  /// <summary>
  /// Maps each language to a short label for the button, with an empty string for any other value.
  /// </summary>
  private string GetDefaultLanguageTitle(DebugLanguage lang)
  {
    switch (lang)
    {
    case DebugLanguage.Default:
      return "dflt";
    case DebugLanguage.Keys:
      return "key";
    case DebugLanguage.English:
      return "EN";
    case DebugLanguage.German:
      return "DE";
    default:
      return String.Empty;
    }
  }
}
