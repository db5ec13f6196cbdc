/*
 * Shows a guide screen of collapsible sections, each opened by a header toggle, plus buttons that
 * open a locale-specific support page, a site page, and either the in-app store or a web page.
 * WillTransitionIn wires the buttons and toggles, records that the current guide version has been
 * seen, and raises a directed task whose completion shows a celebration modal; WillTransitionOut
 * unsubscribes and stops the pending tap coroutine. DidTransitionIn captures the scroll offset and
 * header color that later taps restore. A toggle change waits one frame in a coroutine, then
 * resets all headers, shows or hides the panel, and highlights and scrolls when it opens.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Cyvavio.Core.UI;

public partial class sb_Guide_ViewController : Cyvavio.Core.UI.Navigation.ViewController
{
  /// <summary>
  /// Compared against the stored LatestGuideSeen pref here and by the home nav view's guide badge,
  /// so raising this number makes that badge show 1 again until the guide is next opened.
  /// </summary>
  public const int CURRENT_GUIDE_VERSION = 2;
  private bool wasNavBarHidden = false;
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
  /// Y-offset of the scroll content taken in DidTransitionIn; opening any section scrolls back to
  /// it.
  /// </summary>
  private float _initScrollPosition;
  /// <summary>
  /// Read only from the Trucks header's image, so every header is reset to that one starting color.
  /// </summary>
  private Color _initHighlightColor;
  /// <summary>
  /// Handle of the most recently started one-frame delay, kept so WillTransitionOut can stop it;
  /// null until a header is tapped.
  /// </summary>
  private Coroutine _TapWaitCoroutine;
  private Cyvavio.AudioMetaData.GameEvent.GenericEvent _ToggleButtonAudioEvent = Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny;

  protected override void WillTransitionIn()
  {

    _region = Cyvavio.ApplicationServices.GetCurrentLocale();
    _language = _region.LanguageString;
    _country = _region.CountryString;

    // A locale suffix is appended to this base below.
    _supportUrl = "http://support.vendor.example/hc/";

    //Determine current locale
    if (_country.ToLower() == "de" || _language.ToLower() == "de")
    {
      // German wins if either the country or the language is "de", so a German-language user in
      // any country gets it; the comparisons are lowercased, so "DE" matches too.
      _supportUrl += "de";
    }
    else if (_country.ToLower() == "gb" && _language.ToLower() == "en")
    {
      // Needs both country "gb" and language "en"; country GB with language fr falls through to
      // en-us.
      _supportUrl += "en-gb";
    }
    else
    {
      _supportUrl += "en-us";
    }

		_SupportButton.onClick.AddListener(() => Application.OpenURL(_supportUrl));

		_siteUrl = "http://go.vendor.example/overdrive";
		_SiteButton.onClick.AddListener(() => Application.OpenURL(_siteUrl));

    _storeUrl = "http://go.vendor.example/od-starter-kit";
		_StoreButton.onClick.AddListener(() =>
        { 
          // When the store can be shown, the tap logs two analytics events, calls VisitStore and
          // pushes the in-app store; otherwise the web page opens instead.
          if( Cyvavio.ApplicationServices.StoreService.ShouldShowStore() )
          {
            Cyvavio.RegionInfo ri = Cyvavio.ApplicationServices.GetCurrentLocale();
            DAS.EventWithFunnelIdAsGroup("app.store.enter", "Guide_ViewController", null);
            DAS.EventWithFunnelIdAsGroup("app.store.enter.geo_error", ri.Locale, null);
            Cyvavio.ApplicationServices.StoreService.VisitStore();
            // Set before the push so the values are already in place when the store storyboard
            // loads.
            Cyvavio.ApplicationServices.StoreService.ShowSpecificTab = true;
            Cyvavio.ApplicationServices.StoreService.StartingStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryBundles;
            this.NavigationController.Push("store_storyboard");
          }
          else
          {
            Application.OpenURL(_storeUrl);
          }
         });
    
    _AboutToggle.onValueChanged.AddListener(OnAboutToggle);
    _HowToToggle.onValueChanged.AddListener(OnHowToToggle);
    _TracksToggle.onValueChanged.AddListener(OnTracksToggle);
    _LootToggle.onValueChanged.AddListener(OnLootToggle);
    _GarageToggle.onValueChanged.AddListener(OnGarageToggle);
    _ModesToggle.onValueChanged.AddListener(OnModesToggle);
    _TipsToggle.onValueChanged.AddListener(OnTipsToggle);
    _TrucksToggle.onValueChanged.AddListener(OnTrucksToggle);

    // Only ever raises the pref, so a stored value above the current version is left as it is.
    if (CURRENT_GUIDE_VERSION > CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.LatestGuideSeen, 0))
    {
      CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.LatestGuideSeen, CURRENT_GUIDE_VERSION);
    }
    DirectedTaskService dirTaskService = Cyvavio.ApplicationServices.DirectedTaskService;
    dirTaskService.RequestRaiseTask(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.VIEW_GUIDE_SCREEN, 2), new DirectedTaskEventModifier[0]);
    // Paired with the unsubscribe in WillTransitionOut so the handler does not fire after the
    // guide leaves.
    dirTaskService.OnDirectedTaskComplete += OnDirectedTaskComplete;
  }

  private void OnDirectedTaskComplete(ulong directedTask)
  {
    DirectedTaskService dirTaskService = Cyvavio.ApplicationServices.DirectedTaskService;
    // Shows the celebration over this view's navigation controller for the completed task id.
    dirTaskService.ShowCelebrationModal(this.NavigationController, directedTask);
  }

  /// <summary>
  /// Each of the eight toggle handlers below forwards its own panel and header to the shared
  /// delayed tap path.
  /// </summary>
  private void OnAboutToggle(bool toggleValue)
  {
    // Expand 'about' section and highlight header
    panelTappedInitial(toggleValue, _AboutPanel, _AboutToggle);
  }

  private void OnHowToToggle(bool toggleValue)
  {
    // Expand 'How To' section and highlight header
    panelTappedInitial(toggleValue, _HowToPanel, _HowToToggle);
  }

  private void OnTracksToggle(bool toggleValue)
  {
    // Expand 'Tracks' section and highlight header
    panelTappedInitial(toggleValue, _TracksPanel, _TracksToggle);
  }

  private void OnLootToggle(bool toggleValue)
  {
    // Expand 'Loot' section and highlight header
    panelTappedInitial(toggleValue, _LootPanel, _LootToggle);
  }

	private void OnGarageToggle(bool toggleValue)
	{
		// Expand 'Garage' section and highlight header
		panelTappedInitial(toggleValue, _GaragePanel, _GarageToggle);
	}

	private void OnModesToggle(bool toggleValue)
	{
		// Expand 'Race Modes' section and highlight header
		panelTappedInitial(toggleValue, _ModesPanel, _ModesToggle);
	}

	private void OnTipsToggle(bool toggleValue)
	{
		// Expand 'Tips' section and highlight header
		panelTappedInitial(toggleValue, _TipsPanel, _TipsToggle);
	}

	private void OnTrucksToggle(bool toggleValue)
	{
		// Expand 'Follow-the-Truck' section and highlight header
		panelTappedInitial(toggleValue, _TrucksPanel, _TrucksToggle);
	}

  protected override void DidTransitionIn()
  {
    // Recorded once the view has transitioned in; panelTapped restores this y on every open.
    _initScrollPosition = _ScrollView.content.localPosition.y;
    _initHighlightColor = _TrucksToggle.GetComponent<OverdriveImage>().color;
  }

  protected override void WillTransitionOut()
  {
    DirectedTaskService dirTaskService = Cyvavio.ApplicationServices.DirectedTaskService;
    dirTaskService.OnDirectedTaskComplete -= OnDirectedTaskComplete;
    // Null when no header was tapped during this visit.
    if (_TapWaitCoroutine != null)
    {
      StopCoroutine(_TapWaitCoroutine);
    }
	}
	
	// delay the panel tapping to give the toggle handle / ui state time to propagate.
	private void panelTappedInitial(bool toggleValue, GameObject contentPanel, Toggle toggle)
	{
		_TapWaitCoroutine = StartCoroutine(OneFrameDelay(toggleValue, contentPanel, toggle));
	}
	
	private IEnumerator OneFrameDelay(bool toggleValue, GameObject contentPanel, Toggle toggle)
	{
    // Yielding null resumes on the next frame, after the toggle has finished updating.
    yield return null;
		panelTapped(toggleValue, contentPanel, toggle);
	}
	
	// Highlighted header selections
	private void highlightSectionHeader(Toggle toggle)
	{
      // White marks the open header; resetAllSectionHeaders turns it back to _initHighlightColor.
      toggle.gameObject.GetComponent<OverdriveImage>().color = Color.white;
	}
	
	// Clear header highlight
	private void resetAllSectionHeaders()
	{
		// All eight headers are reset, whichever one was tapped.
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
    // The sound plays on both open and close.
    Cyvavio.Audio.GameAudioClient.PostUIEvent(_ToggleButtonAudioEvent);
    resetAllSectionHeaders();
    // A false value hides the panel and leaves every header unhighlighted.
    contentPanel.SetActive(toggleValue);
    if (toggleValue) {
      highlightSectionHeader(toggle);
      Vector3 contentPosition = _ScrollView.content.localPosition;
      // Only y is restored while x and z are kept; for example, if y was captured as 0 and the
      // user scrolled to 450, opening a section sets y back to 0.
      _ScrollView.content.localPosition = new Vector3(contentPosition.x, _initScrollPosition, contentPosition.z);
    }
  }
}
