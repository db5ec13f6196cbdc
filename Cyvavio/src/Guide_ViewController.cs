/*
 * Drives a guide screen of collapsible sections plus three outbound buttons. OnLoad builds the
 * support, site and store targets from the current locale, wires the button and toggle listeners,
 * and records the guide version as seen. DidTransitionIn captures the scroll position and header
 * color that later taps restore. Each section toggle defers its change by one frame through a
 * coroutine, which WillTransitionOut stops if still pending; the deferred panelTapped resets every
 * header, shows or hides the panel and, on open, highlights its header and scrolls back.
 */
using Cyvavio.Audio;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

public partial class Guide_ViewController : Cyvavio.Core.UI.Navigation.ViewController {

  /// <summary>
  /// Compared against the LatestGuideSeen pref in OnLoad, where the stored value only ever moves up
  /// to this number.
  /// </summary>
  public const int CURRENT_GUIDE_VERSION = 2;

  private bool wasNavBarHidden;

  [SerializeField] private Cyvavio.UI.OverdriveButton _SiteButton;
  [SerializeField] private Cyvavio.UI.OverdriveButton _SupportButton;
  [SerializeField] private Cyvavio.UI.OverdriveButton _StoreButton;
  [SerializeField] private GameObject _AboutPanel;
  [SerializeField] private GameObject _HowToPanel;
  [SerializeField] private GameObject _TracksPanel;
  [SerializeField] private GameObject _LootPanel;
  [SerializeField] private GameObject _GaragePanel;
  [SerializeField] private GameObject _ModesPanel;
  [SerializeField] private GameObject _TipsPanel;
  [SerializeField] private GameObject _TrucksPanel;
  [SerializeField] private Toggle _AboutToggle;
  [SerializeField] private Toggle _HowToToggle;
  [SerializeField] private Toggle _TracksToggle;
  [SerializeField] private Toggle _LootToggle;
  [SerializeField] private Toggle _GarageToggle;
  [SerializeField] private Toggle _ModesToggle;
  [SerializeField] private Toggle _TipsToggle;
  [SerializeField] private Toggle _TrucksToggle;
  [SerializeField] private ScrollRect _ScrollView;

  private string _language;
  private string _country;
  private string _supportUrl;
  private string _siteUrl;
  private string _storeUrl;
  private Cyvavio.RegionInfo _region;
  /// <summary>
  /// Content y recorded in DidTransitionIn; opening any section snaps the list back to it.
  /// </summary>
  private float _initScrollPosition;
  /// <summary>
  /// Taken from the Trucks header in DidTransitionIn and reused as the unhighlighted color for all
  /// eight headers.
  /// </summary>
  private Color _initHighlightColor;
  /// <summary>
  /// Handle of the most recent deferred tap, kept so WillTransitionOut can stop it.
  /// </summary>
  private Coroutine _TapWaitCoroutine;
  /// <summary>
  /// UI sound posted on every section open or close.
  /// </summary>
  private Cyvavio.AudioMetaData.GameEvent.GenericEvent _ToggleButtonAudioEvent = Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny; 

  protected override void OnLoad() {

    base.OnLoad();

    _region = Cyvavio.ApplicationServices.GetCurrentLocale();
    _language = _region.LanguageString;
    _country = _region.CountryString;

    // The suffix is chosen in order: German if either country or language is de, British English
    // only for language en with country gb, US English otherwise. Example: language fr with
    // country DE gives de, en with GB gives en-gb, en with US gives en-us. Both strings are
    // lowercased before comparing, so their casing does not matter.
    _supportUrl = "http://support.racemaker.example/hc/";
    if (_country.ToLower() == "de" || _language.ToLower() == "de") {
      _supportUrl += "de";
    }
    else if (_language.ToLower() == "en" && _country.ToLower() == "gb") {
      _supportUrl += "en-gb";
    }
    else {
      _supportUrl += "en-us";
    }

    // The delegate reads the field when clicked, not when the listener is added.
    _SupportButton.onClick.AddListener(delegate {
      Application.OpenURL(_supportUrl);
    });

    _siteUrl = "http://go.racemaker.example/overdrive";

    _SiteButton.onClick.AddListener(delegate {
      Application.OpenURL(_siteUrl);
    });

    _storeUrl = "http://go.racemaker.example/od-starter-kit";

    _StoreButton.onClick.AddListener(delegate {
      // When the in-app store is available, the two events are sent and the tab flags are set
      // before the store view is pushed; otherwise the external store page opens instead.
      if (Cyvavio.ApplicationServices.StoreService.ShouldShowStore()) {
        var regionInfo = Cyvavio.ApplicationServices.GetCurrentLocale();      
        DAS.EventWithFunnelIdAsGroup("app.store.enter", "Guide_ViewController", null);   
        DAS.EventWithFunnelIdAsGroup("app.store.enter.geo_error", regionInfo.Locale, null);  
        Cyvavio.ApplicationServices.StoreService.VisitStore();    
        Cyvavio.ApplicationServices.StoreService.ShowSpecificTab = true;    
        Cyvavio.ApplicationServices.StoreService.StartingStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryBundles;   
        _PushViewControllerWithPrefabName("Store_Storyboard_OD");      
      }    
      else { 
        Application.OpenURL(_storeUrl);   
      }
    });

    // Each toggle routes through its own handler to panelTappedInitial with its matching panel and
    // toggle.
    _AboutToggle.onValueChanged.AddListener(OnAboutToggle);
    _HowToToggle.onValueChanged.AddListener(OnHowToToggle);
    _TracksToggle.onValueChanged.AddListener(OnTracksToggle);
    _LootToggle.onValueChanged.AddListener(OnLootToggle);
    _GarageToggle.onValueChanged.AddListener(OnGarageToggle);
    _ModesToggle.onValueChanged.AddListener(OnModesToggle);
    _TipsToggle.onValueChanged.AddListener(OnTipsToggle);
    _TrucksToggle.onValueChanged.AddListener(OnTrucksToggle);

    // Only raises the stored version: a stored 1 becomes 2, a stored 3 is left alone, and a
    // missing pref counts as 0.
    if (CURRENT_GUIDE_VERSION > CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.LatestGuideSeen, 0)) {
      CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.LatestGuideSeen, CURRENT_GUIDE_VERSION);
    }
  }

  private void OnAboutToggle(bool toggleValue) {
    panelTappedInitial(toggleValue, _AboutPanel, _AboutToggle);
  }

  private void OnHowToToggle(bool toggleValue) {
    panelTappedInitial(toggleValue, _HowToPanel, _HowToToggle);
  }

  private void OnTracksToggle(bool toggleValue) {
    panelTappedInitial(toggleValue, _TracksPanel, _TracksToggle);
  }

  private void OnLootToggle(bool toggleValue) {
    panelTappedInitial(toggleValue, _LootPanel, _LootToggle);
  }

  private void OnGarageToggle(bool toggleValue) {
    panelTappedInitial(toggleValue, _GaragePanel, _GarageToggle);
  }

  private void OnModesToggle(bool toggleValue) {
    panelTappedInitial(toggleValue, _ModesPanel, _ModesToggle);
  }

  private void OnTipsToggle(bool toggleValue) {
    panelTappedInitial(toggleValue, _TipsPanel, _TipsToggle);
  }

  private void OnTrucksToggle(bool toggleValue) {
    panelTappedInitial(toggleValue, _TrucksPanel, _TrucksToggle);
  }

  protected override void WillTransitionIn() {

    base.WillTransitionIn();
    // Raised each time the view starts to come in, with an empty modifier array.
    Cyvavio.ApplicationServices.DirectedTaskService.RequestRaiseTask(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.VIEW_GUIDE_SCREEN, 2), new DirectedTaskEventModifier[0]);
  }

  protected override void DidTransitionIn() {

    base.DidTransitionIn();

    // Must be captured before any section is tapped, since panelTapped and resetAllSectionHeaders
    // read these values.
    _initScrollPosition = _ScrollView.content.localPosition.y;
    _initHighlightColor = _TrucksToggle.GetComponent<OverdriveImage>().color;

    NavigationController.NavigationBar.BackButtonHidden = false;
  }

  protected override void WillTransitionOut() {

    base.WillTransitionOut();

    // Stops a still-pending deferred tap so it cannot change panels after the view starts leaving;
    // the handle is null if no section was tapped.
    if (_TapWaitCoroutine != null) {
      StopCoroutine(_TapWaitCoroutine);
    }
  }

  private void panelTappedInitial(bool toggleValue, GameObject contentPanel, Toggle toggle) {
    // The panel change runs on the next frame rather than inside the toggle's callback; only the
    // latest coroutine handle is kept.
    _TapWaitCoroutine = StartCoroutine(OneFrameDelay(toggleValue, contentPanel, toggle));
  }

  private System.Collections.IEnumerator OneFrameDelay(bool toggleValue, GameObject contentPanel, Toggle toggle) {
    yield return null;
    panelTapped(toggleValue, contentPanel, toggle);
  }

  /// <summary>
  /// White marks the open section; resetAllSectionHeaders puts back the captured color.
  /// </summary>
  private void highlightSectionHeader(Toggle toggle) {
    var panelImages = toggle.gameObject.GetComponent<OverdriveImage>();
    panelImages.color = Color.white;
  }

  private void resetAllSectionHeaders() {
    _AboutToggle.GetComponent<OverdriveImage>().color = _initHighlightColor;
    _HowToToggle.GetComponent<OverdriveImage>().color = _initHighlightColor;
    _TracksToggle.GetComponent<OverdriveImage>().color = _initHighlightColor;
    _LootToggle.GetComponent<OverdriveImage>().color = _initHighlightColor;
    _GarageToggle.GetComponent<OverdriveImage>().color = _initHighlightColor;
    _ModesToggle.GetComponent<OverdriveImage>().color = _initHighlightColor;
    _TipsToggle.GetComponent<OverdriveImage>().color = _initHighlightColor;
    _TrucksToggle.GetComponent<OverdriveImage>().color = _initHighlightColor;
  }

  /// <summary>
  /// Expands the tapped section and highlights its header, or collapses it. Every header is reset
  /// first, so only the open section is highlighted; opening one scrolls the list back to where it
  /// stood when the guide came in.
  /// </summary>
  private void panelTapped(bool toggleValue, GameObject contentPanel, Toggle toggle) {
    Cyvavio.Audio.GameAudioClient.PostUIEvent(_ToggleButtonAudioEvent);
    resetAllSectionHeaders();
    contentPanel.SetActive(toggleValue);
    if (toggleValue) {
      highlightSectionHeader(toggle);
      Vector3 contentPosition = _ScrollView.content.localPosition;
      // Only y is restored; x and z keep their current values.
      _ScrollView.content.localPosition = new Vector3(contentPosition.x, _initScrollPosition, contentPosition.z);
    }
  }
}
