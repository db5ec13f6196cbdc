using System;
using System.Collections;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Audio;
using Cyvavio.DynamicDownload;
using Cyvavio;
using Cyvavio.RequestService;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Models;
using Cyvavio.Util.CyvavioLab;
using Toggle = UnityEngine.UI.Toggle;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;
using AudioMetaData = Cyvavio.AudioMetaData;

public class Home_ViewController : ViewController {

  /// <summary>
  /// Its OnCellClicked strings go through the same deep-link parser as notice buttons, and
  /// ReloadCarousel marks it for reload after promo assets change.
  /// </summary>
  [SerializeField] private HomeCarouselView _CarouselView;
  [SerializeField] private OverdriveButton _OpenPlayButton;
  [SerializeField] private OverdriveButton _JoinAFriendButton;
  [SerializeField] private OverdriveButton _SettingsButton;
  [SerializeField] private OverdriveButton _StoreButton;
  [SerializeField] private OverdriveButton _PrizeButton;
  [SerializeField] private GameObject _PrizePrefab;
  [SerializeField] private CyvavioBadge _PrizeBadge;
  [SerializeField] private OverdriveButton _GuideButton;
  [SerializeField] private Button _PrivacyPolicyButton;
  [SerializeField] private OverdriveButton _CoinShopButton;
  [SerializeField] private Button _DevRebootButton;
  /// <summary>
  /// UpdateStoreBadge leaves at most one of these three badge objects active, chosen by cart count
  /// first, then sale, then never-visited.
  /// </summary>
  [SerializeField] private GameObject _StoreCountBadge;
  [SerializeField] private GameObject _StoreSaleBadge;
  [SerializeField] private GameObject _StoreNeverVisitedBadge;
  [SerializeField] private OverdriveText _StoreBadgeLabel;
  /// <summary>
  /// Replaced in OnLoad by a fresh instance of the ProgressionOverlayView prefab, so any reference
  /// assigned here is overwritten.
  /// </summary>
  [SerializeField] private ProgressionOverlayView _ProgressionView;

  /// <summary>
  /// Hidden in OnLoad and shown by OnVirtualRewardsAvailable; both of its buttons hide it again.
  /// </summary>
  [SerializeField]
  private GameObject VirtualRewardsPopup;

  [SerializeField]
  private OverdriveButton VirtualRewardsCloseButton;

  [SerializeField]
  private OverdriveButton VirtualRewardsLootStashButton;

  [SerializeField]
  private OverdriveImage VirtualRewardsPopupLootIcon;

  [SerializeField]
  private ListView VirtualRewardsListView;

  /// <summary>
  /// OnVirtualRewardsAvailable replaces its list before reloading VirtualRewardsListView.
  /// </summary>
  [SerializeField]
  private VirtualRewards_DataSource VirtualRewardsDataSource;

  // Directed Play
  [SerializeField] private GameObject _DirectedPlayWidget;
  /// <summary>
  /// Its OnButtonPressed gets a handler that segues to directed play whenever WillTransitionIn
  /// finds the Directed_Play feature on.
  /// </summary>
  [SerializeField] private DirectedPlay_Widget _DirectedPlayWidgetController;
  [SerializeField] private GameObject _DirectedPlayPrefab;

  /// <summary>
  /// Set true when the prize view is presented; while it is true, HandleNoticesChanged starts no
  /// notice and ShowNotice drops one after its wait.
  /// </summary>
  public bool LootStashDisplayed = false;

  /// <summary>
  /// Static, so once the welcome line has played it stays set for the rest of the process, even
  /// across new instances of this controller.
  /// </summary>
  static bool _DidPlayWelcomeVO;
  /// <summary>
  /// Guards ShowNotice against a second alert; set before the delay and cleared by the loot-stash
  /// check and by either alert button.
  /// </summary>
  private bool _IsDisplayingNotice;
  /// <summary>
  /// Written when an asset event arrives before the view has transitioned in.
  /// </summary>
  private bool _AssetsUpdated;
  /// <summary>
  /// True from DidTransitionIn until WillTransitionOut; asset and notice events are acted on only
  /// inside this window.
  /// </summary>
  private bool _HasTransitionedIn;
  private bool _RulesUpdated;
  /// <summary>
  /// Holds the open notice or already-redeemed alert; OnVirtualRewardsAlreadyRedeemed shows nothing
  /// while it is set.
  /// </summary>
  private AlertView _AlertView;
  /// <summary>
  /// Set only when a non-empty deep-link guid arrives, and reset at each DidTransitionIn and after
  /// the already-redeemed alert is shown.
  /// </summary>
  private bool _TriedToCheckDeepLink;

  /// <summary>
  /// Vehicle model id from a GARAGEDETAIL deep link, read in PrepareForSegue to pick the
  /// placeholder vehicle; it starts at MODEL_ID_GROUNDSHOCK, so PrepareForSegue has an id even
  /// without a prior link.
  /// </summary>
  private byte PushDestinationVehicleModelId = VehiclePool.MODEL_ID_GROUNDSHOCK;
  /// <summary>
  /// Store tab to open; a STORE deep link sets it and the value is kept, so a later press of the
  /// store button opens the same category.
  /// </summary>
  private StoreCategory _DeepLinkStoreCategory = StoreCategory.StoreCategoryExpansionCars;

  [DevButton]
  public bool ToggleTaunt() {
    bool val = !ConsoleVarMenu.GetVarAsBool("EnableTaunt");
    // The flipped value is written back lowercased, because bool.ToString gives True or False; for
    // example, a current true writes false and returns false.
    ConsoleVarMenu.SetVarWithString("EnableTaunt", val.ToString().ToLower());
    return val;
  }

  [DevButton]
  public void RefreshExperimentStatus() {
    var profileUuid = ApplicationServices.ProfileService.GetLocalProfile().ProfileUuid;
    // Without a profile uuid no experiment is activated, so only a warning is logged.
    if (string.IsNullOrEmpty(profileUuid)) {
      DAS.Warn("AppLoadingView.TestCyvavioLabReporting", "ProfileUuid is empty");
      return;
    }
    string variation;
    // Activates the report_test experiment and logs the assigned variation and the status,
    // separated by two slashes.
    var status = ApplicationServices.CyvavioLabActivateExperiment("report_test", profileUuid, out variation);
    Debug.LogWarning($"{variation}//{status}");
  }

  [DevButton]
  public bool ToggleThrottleRev() {
    // Same flip-and-store as ToggleTaunt, applied to the EnableEngineRev variable.
    bool val = !ConsoleVarMenu.GetVarAsBool("EnableEngineRev");
    ConsoleVarMenu.SetVarWithString("EnableEngineRev", val.ToString().ToLower());
    return val;
  }

  [DevButton]
  public bool ToggleTrainingModule() {
    return ApplicationServices.ToggleTrainingModule();
  }

  [DevButton]
  public void LoadNewStoryboardSystem() {
    // Turns the feature on, then reloads the first scene in the build so startup runs again with
    // it enabled.
    ApplicationServices.FeatureGate.SetFeatureEnabled(FeatureType.Navigation_System, true);
    SceneManager.LoadScene(0);
  }

  [DevButton]
  public void LoadDebugSoundbanks() {
    // Passing true loads the debug soundbanks; UnloadDebugSoundbanks passes false to do the
    // reverse.
    AudioController.LoadDebugSoundbanks(true);
  }

  [DevButton]
  public void UnloadDebugSoundbanks() {
    AudioController.LoadDebugSoundbanks(false);
  }

  protected override void OnLoad() {
    base.OnLoad();
    // Initialize the campaign data scriptable object.
    ScriptableObject.CreateInstance<LoadCampaignData>();
    // Disallow store access if the feature is gated off.
    bool isStoreGatedOn = ApplicationServices.StoreService.ShouldShowStore();
    _StoreButton.gameObject.SetActive(isStoreGatedOn);
    _GuideButton.gameObject.SetActive(true);
    _JoinAFriendButton.onClick.AddListener(_DidPressJoinAFriendButton);
    _OpenPlayButton.onClick.AddListener(_DidPressOpenPlayButton);

    // The overlay is built from the prefab and parented to this view, and Initialize runs before
    // its buttons are wired below and before ApplyProfile is called in WillTransitionIn.
    _ProgressionView = PrefabLoader.Instance.InstantiatePrefab("ProgressionOverlayView").GetComponent<ProgressionOverlayView>();
    _ProgressionView.gameObject.transform.SetParent(transform);
    _ProgressionView.Initialize();

    _ProgressionView.ProfileButton.onClick.AddListener(_DidPressProfileButton);
    _ProgressionView.GarageButton.onClick.AddListener(_DidPressGarageButton);
    _ProgressionView.TracksButton.onClick.AddListener(_DidPressTracksButton);

    _SettingsButton.onClick.AddListener(_DidPressSettingsButton);
    _StoreButton.onClick.AddListener(_DidPressStoreButton);
    _PrizeButton.onClick.AddListener(_DidPressPrizeButton);
    _GuideButton.onClick.AddListener(_DidPressGuideButton);
    _CoinShopButton.onClick.AddListener(_DidPressCoinShopButton);
    _PrivacyPolicyButton.onClick.AddListener(_DidPressPrivacyPolicyButton);
    _PrizeButton.gameObject.SetActive(true);
    // The reboot button gets a listener only when dev features are enabled; otherwise it is
    // hidden.
    if (DriveEngineContext.sInstance.AreDevFeaturesEnabled()) {
      // The alert is shown by a coroutine that first waits one second.
      _DevRebootButton.onClick.AddListener(() => StartCoroutine(ShowRebootAlert()));
    }
    else {
      _DevRebootButton.gameObject.SetActive(false);
    }

    // request quest notice in case the app gained focus
    ApplicationServices.QuestService.SendRequestQuestNotices(true);

    // The popup starts hidden, so it appears only once OnVirtualRewardsAvailable reports rewards.
    VirtualRewardsPopup.SetActive(false);
    VirtualRewardsCloseButton.onClick.AddListener(OnVirtualRewardsCloseButtonPressed);
    VirtualRewardsLootStashButton.onClick.AddListener(OnVirtualRewardsLootStashButtonPressed);
  }

  protected override void OnEnable() {
    base.OnEnable();
    // Asks whether a purchase was made; a true answer handled by OnDidUserMakePurchase starts a
    // reward poll.
    if (ApplicationServices.StoreService.ShouldShowVirtualRewards()) {
      ApplicationServices.StoreService.RequestWasPurchaseMade();
    }
  }

  protected override void RegisterCallbacks() {
    // Each subscription here has a matching removal in UnregisterCallbacks; adding one without the
    // other would leave a handler on a service after this view is gone.
    _CarouselView.OnCellClicked += OnPushNotficationNavigationButtonPressed;
    ApplicationServices.QuestService.OnNoticesChanged += HandleNoticesChanged;
    ApplicationServices.AssetService.OnAssetsUpdated += HandleAssetsUpdated;
    ApplicationServices.StoreService.OnDeepLinkGuidAvailable += HandleOnDeepLinkGuidAvailable;
    ApplicationServices.StoreService.OnDidUserMakePurchaseCallback += OnDidUserMakePurchase;
    ApplicationServices.ProfileService.OnVirtualRewardsAvailable += OnVirtualRewardsAvailable;
    ApplicationServices.StoreService.OnVirtualrewardsAlreadyRedeemedCallback += OnVirtualRewardsAlreadyRedeemed;
    ApplicationServices.ProfileService.OnLocalProfileDataUpdated += OnProfileDataUpdated;
  }

  protected override void UnregisterCallbacks() {
    _CarouselView.OnCellClicked -= OnPushNotficationNavigationButtonPressed;
    ApplicationServices.QuestService.OnNoticesChanged -= HandleNoticesChanged;
    ApplicationServices.AssetService.OnAssetsUpdated -= HandleAssetsUpdated;
    ApplicationServices.StoreService.OnDidUserMakePurchaseCallback -= OnDidUserMakePurchase;
    ApplicationServices.ProfileService.OnVirtualRewardsAvailable -= OnVirtualRewardsAvailable;
    ApplicationServices.StoreService.OnVirtualrewardsAlreadyRedeemedCallback -= OnVirtualRewardsAlreadyRedeemed;
    ApplicationServices.StoreService.OnDeepLinkGuidAvailable -= HandleOnDeepLinkGuidAvailable;
    ApplicationServices.ProfileService.OnLocalProfileDataUpdated -= OnProfileDataUpdated;
    // Stopping coroutines here also cancels a pending notice, welcome line, reboot alert or image
    // download.
    StopAllCoroutines();
  }

  private void HandleAssetsUpdated(string projectName, AssetService.ProjectStatus projectStatus) {
    // Only the od-homepagepromo project is handled, and only while transitioned in. HasChanges is
    // committed and Ready reloads the carousel, so a fetch started by UpdatePromoAssets can lead
    // through a commit to a reload. Other statuses are ignored.
    if (_HasTransitionedIn) {
      if (projectName == "od-homepagepromo") {
        switch (projectStatus) {
        case AssetService.ProjectStatus.HasChanges:
          ApplicationServices.AssetService.SendRequestAssetUpdate(
            projectName,
            Cyvavio.DriveEngine.AssetService.UpdateMode.Commit,
            SenderTypes.None
          );
          break;
        case AssetService.ProjectStatus.Ready:
          ReloadCarousel();
          break;
        }
      }
    }
    else {
      // Before the transition in, the event is only recorded; UpdatePromoAssets reads the project
      // status itself in DidTransitionIn.
      _AssetsUpdated = true;
    }
  }

  private void HandleNoticesChanged() {
    DAS.Info("Home",
      "HandleNoticesChanged - notices: " + ApplicationServices.QuestService.AvailableNotices.Count +
      ", hasTransitionedIn: " + (!_HasTransitionedIn ? "NO" : "YES") +
      ", isDisplayingNotice: " + (!_IsDisplayingNotice ? "NO" : "YES"));
    // Notice events are not queued: one that arrives before the transition in, or while the loot
    // stash is up, is dropped, and DidTransitionIn starts ShowNotice anyway to pick up notices
    // already waiting.
    if (_HasTransitionedIn && !LootStashDisplayed) {
      StartCoroutine(ShowNotice());
    }
  }

  private void _DidPressJoinAFriendButton() {
    PerformSegueWithIdentifier("JoinAFriend2_Push");
  }

  private void _DidPressOpenPlayButton() {
    PerformSegueWithIdentifier("PlayMode_Push");
  }

  private void _DidPressProfileButton() {
    _PushViewControllerWithPrefabName("Profile_Storyboard_OD");
  }

  private void _DidPressGarageButton() {
    SceneDirector.Instance.OnboardingDirector.GarageDataBlock = false;
    PerformSegueWithIdentifier("Garage_Push");
  }

  private void _DidPressTracksButton() {
    _PushViewControllerWithPrefabName("Tracks_Storyboard_OD");
  }

  private void _DidPressSettingsButton() {
    PerformSegueWithIdentifier("AppSettings_Push");
  }

  private void _DidPressCoinShopButton() {
    PerformSegueWithIdentifier("CoinShop_Push");
  }

  private void _DidPressStoreButton() {
    var currentLocale = ApplicationServices.GetCurrentLocale();
    DAS.EventWithFunnelIdAsGroup("app.store.enter", "Home_ViewController");
    // The second event is grouped by locale rather than by the calling view.
    DAS.EventWithFunnelIdAsGroup("app.store.enter.geo_error", currentLocale.Locale);

    ApplicationServices.StoreService.VisitStore();
    // A plain store press opens without forcing a tab, but it still passes the category last set
    // by a STORE deep link, or expansion cars if no link has set one.
    ApplicationServices.StoreService.ShowSpecificTab = false;
    ApplicationServices.StoreService.StartingStoreCategory = _DeepLinkStoreCategory;
    _PushViewControllerWithPrefabName("Store_Storyboard_OD");
  }

  private void _DidPressPrizeButton() {
    GameObject prizeInstance = Instantiate(_PrizePrefab);
    ViewController vc = prizeInstance.GetComponent<ViewController>();
    // Only when the instance carries a ViewController is it presented and LootStashDisplayed set,
    // which then blocks home notices.
    if (vc != null) {
      LootStashDisplayed = true;
      PresentModalViewController(vc);
    }
  }

  private void _DidPressGuideButton() {
    PerformSegueWithIdentifier("Guide_Push");
  }


  private void _DidPressPrivacyPolicyButton() {
    // Plays the small select sound before leaving the app for the privacy policy page.
    GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
    Application.OpenURL(CyvavioUrlHelper.GetPrivacyPolicyUrl());
  }

  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    var profileData = ApplicationServices.ProfileService.GetLocalProfile();
    // Reapplies the local profile on every entry, while OnProfileDataUpdated handles changes
    // during the visit.
    _ProgressionView.ApplyProfile(profileData);

    // Disable multi touch on home screen to stop strange behaviors like the touch zoom effect found on android.
    Input.multiTouchEnabled = false;
    const string guideID = "AppGuide";
    // The badge source is built once and kept in a static field. Its count is 0 once
    // LatestGuideSeen reaches 2 and 1 before that, so a stored value of 1 still shows the badge.
    if (sAppGuideBadgeSource == null) {
      sAppGuideBadgeSource = new CyvavioBadgeManager.BadgeDataSource(() =>
        CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.LatestGuideSeen) >= 2 ? 0 : 1);
    }
    // Registered under AppGuide on each entry and unregistered under the same id in
    // DidTransitionOut, so both ids must match.
    CyvavioBadgeManager.RegisterBadgeSource(guideID, sAppGuideBadgeSource);

    // Store data is preloaded only when the store is shown and nothing is loaded yet.
    // OnStoreUpdated and OnCartUpdated refresh the badge when answers arrive, while
    // UpdateStoreBadge below works from whatever the store service holds at that moment.
    if (ApplicationServices.StoreService.ShouldShowStore() && ApplicationServices.StoreService.GetCurrentStore().IsEmpty()) {
      var storeRequest = new StoreCatalogRequest(OnStoreUpdated);
      GameManager.RequestSession.SendRequest(storeRequest);
      var cartRequest = new GetCartRequest(OnCartUpdated);
      GameManager.RequestSession.SendRequest(cartRequest);
    }

    if (ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Directed_Play)) {
      _DirectedPlayWidget.SetActive(true);
      // A handler is added on each entry that finds the feature on.
      _DirectedPlayWidgetController.OnButtonPressed += () => {
        PerformSegueWithIdentifier("DirectedPlay_Push");
      };
    }

    UpdateStoreBadge();
    ApplicationServices.ItemShopService.CheckHasNewItems();
    ApplicationServices.DirectedTaskService.RequestDirectedTasks();

  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    // Set first so that events handled during the rest of this method, and later, see the view as
    // shown.
    _HasTransitionedIn = true;

    DAS.Event("app.loading.home_view_transitioned_in", String.Empty);

    // Moves the progression overlay just ahead of the privacy policy button among its siblings, so
    // the button draws above it.
    _ProgressionView.transform.SetSiblingIndex(_PrivacyPolicyButton.transform.GetSiblingIndex() - 1);

    SceneDirector.Instance.HasPassedFTUE = true;
    SceneDirector.Instance.OnboardingDirector.SetOnboardingPhase();

    // Don't keep a hanging lobby when the Home Screen appears
    if (ApplicationServices.GameService.CurrentLobbyData != null) {
      ApplicationServices.GameService.RemoveAllLobbies();
    }

    // Send InvalidateCustomCarouselTrack
    ApplicationServices.GameService.SendInvalidatePreviousTrack();

    // Play welcome VO concurrently with showing notices, on forced app start only
    if (!_DidPlayWelcomeVO && SceneDirector.Instance.OnboardingDirector.IsPastFinalRankOrFinalMission()) {
      // Set before the coroutine starts, so the line plays at most once per process.
      _DidPlayWelcomeVO = true;
      // Started by name, so renaming PlayWelcomeVO would stop it from running without a build
      // error.
      StartCoroutine("PlayWelcomeVO");
    }

    // Want to allow for Welcome VO to play before showing the Notice
    StartCoroutine(ShowNotice());

    // Checks the promo asset status on each entry; see UpdatePromoAssets.
    UpdatePromoAssets();

    // Cleared before asking for a deep-link message, so only a guid from this check enables the
    // already-redeemed alert.
    _TriedToCheckDeepLink = false;
    ApplicationServices.StoreService.CheckForDeepLinkMessage();
  }

  private void UpdateStoreBadge() {
    var store = ApplicationServices.StoreService;

    // first priority is showing the items in the cart
    var cart = store.GetCurrentCart();
    // Each branch sets all three badges, so exactly one or none ends up active; for example, a
    // cart holding 3 items with pending additions shows the count badge labeled 3 even during a
    // sale.
    if (cart != null && cart.GetNumberItemsInCartWithPendingAdditions() != 0) {
      _StoreBadgeLabel.text = cart.GetNumberItemsInCartWithPendingAdditions() + "";
      _StoreCountBadge.SetActive(true);
      _StoreSaleBadge.SetActive(false);
      _StoreNeverVisitedBadge.SetActive(false);
    }
    else {
      // second priority is showing new items
      var storeData = store.GetCurrentStore();
      // A null store, as before any catalog has loaded, falls through to the visited check.
      if (storeData != null && storeData.IsSaleOccuring(storeData.StoreItems)) {
        _StoreCountBadge.SetActive(false);
        _StoreSaleBadge.SetActive(true);
        _StoreNeverVisitedBadge.SetActive(false);
      }
      // third priority is first time visitor
      else {
        if (store.HasVisitedStore() == false) {
          _StoreCountBadge.SetActive(false);
          _StoreSaleBadge.SetActive(false);
          _StoreNeverVisitedBadge.SetActive(true);
        }
        // nothing to show
        else {
          _StoreCountBadge.SetActive(false);
          _StoreSaleBadge.SetActive(false);
          _StoreNeverVisitedBadge.SetActive(false);
        }
      }
    }
  }

  private void ReloadCarousel() {
    DAS.Event("Home_ViewController.ReloadCarousel", "request carousel reload");
    // The carousel is only marked here; the reload itself is left to the carousel.
    _CarouselView.SetNeedsReload(true);
  }

  private void UpdatePromoAssets() {
    var assetService = ApplicationServices.AssetService;
    AssetService.ProjectStatus projectStatus;
    // If the project status is unknown, nothing is requested. Ready and None start a background
    // fetch, while HasChanges is committed and the carousel is reloaded at once.
    if (assetService.TryGetProjectStatus("od-homepagepromo", out projectStatus)) {
      switch (projectStatus) {
      case AssetService.ProjectStatus.Ready:
      case AssetService.ProjectStatus.None:
        // Kickoff background download check
        assetService.SendRequestAssetUpdate(
          "od-homepagepromo",
          Cyvavio.DriveEngine.AssetService.UpdateMode.Fetch,
          SenderTypes.None
        );
        break;
      case AssetService.ProjectStatus.HasChanges:
        assetService.SendRequestAssetUpdate(
          "od-homepagepromo",
          Cyvavio.DriveEngine.AssetService.UpdateMode.Commit,
          SenderTypes.None
        );
        ReloadCarousel();
        break;
      }
    }
  }

  public IEnumerator ShowRebootAlert() {
    // Waits one second, then offers an OK button that reloads LoadingScene.
    yield return new WaitForSeconds(1.0f);

    // Show the reboot alert.

    var alert = AlertView.CreateInstance("general.updateAvailable.title", "general.updateAvailable.message");
    alert.SetButtonOne("cyvavioButton.ok", 
      () => SceneManager.LoadScene("LoadingScene"));
    alert.ShowAlertView(gameObject);
  }

  protected override void WillTransitionOut() {
    base.WillTransitionOut();
    DAS.Info("Home.WillTransitionOut", "");
    // Stops the notice, welcome line and download coroutines, and clears _HasTransitionedIn so
    // asset and notice events stop acting until the next DidTransitionIn.
    StopAllCoroutines();
    _HasTransitionedIn = false;
  }

  protected override void DidTransitionOut() {
    base.DidTransitionOut();
    // Matches the registration under AppGuide in WillTransitionIn.
    CyvavioBadgeManager.UnregisterBadgeSource("AppGuide");
  }

  private IEnumerator PlayWelcomeVO() {
    // The half-second wait puts the welcome line ahead of the notice, which waits 1.5 seconds.
    yield return new WaitForSeconds(.5f);
    ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.Welcome);
  }

  private IEnumerator ShowNotificationPrompt() {
    yield return new WaitForSeconds(.5f);
    PerformSegueWithIdentifier("NotificationPrompt_Push");
  }

  private IEnumerator ShowNotice() {
    // A notice already pending or on screen makes repeat calls from HandleNoticesChanged exit at
    // once.
    if (_IsDisplayingNotice) {
      yield break;
    }

    // Keeps home notices and sorts them highest first by priority plus 0x100 for forced ones; for
    // example, a forced notice at priority 5 scores 261 and beats an unforced one at 200. Reverse
    // after a stable OrderBy also puts equal scores in the reverse of their original order.
    var notices = ApplicationServices.QuestService.AvailableNotices.Where(e => e.target == "home").OrderBy(e => (e.force ? 0x100 : 0) + e.priority).Reverse().ToArray();
    if (notices.Length > 0) {
      // Set before the wait, so notice events during the delay cannot start a second alert.
      _IsDisplayingNotice = true;
    } else {
      yield break;
    }
    // Can't be shown while loot stash is displayed
    yield return new WaitForSeconds(1.5f);
    // The loot stash may have opened during the wait; in that case the notice is dropped without
    // being consumed.
    if (LootStashDisplayed) {
      _IsDisplayingNotice = false;
      yield break;
    }
    DAS.Info("Home.ShowNotice", "available: " + notices.Length);
    // Only the top-scoring notice is shown in a run; this run does not show the others.
    var buttonKey = notices[0].buttonKey;
    if (string.IsNullOrEmpty(buttonKey)) {
      buttonKey = "cyvavioButton.ok";
    }
    _AlertView = AlertView.CreateInstance(notices[0].titleKey, notices[0].descriptionKey);
    // Not now only clears the flag; _AlertView stays set, which keeps
    // OnVirtualRewardsAlreadyRedeemed from showing its alert.
    _AlertView.SetCancelButton("cyvavioButton.notNow", () => { _IsDisplayingNotice = false; });
    _AlertView.SetButtonOne(buttonKey, () => {
      _AlertView = null;
      _IsDisplayingNotice = false;
      var navigationAction = notices[0].navigationAction;
      var guid = notices[0].guid;
      // A notice with a navigation action is routed through the same parser as carousel cells, for
      // example STORE-tracks.
      if (!string.IsNullOrEmpty(navigationAction)) {
        DAS.Event("app.notification.deep_link", guid, new Dictionary<string, string> { { "$data", navigationAction } });
        OnPushNotficationNavigationButtonPressed(navigationAction);
      }
    });
    _AlertView.ShowAlertView(gameObject);
    // The notice is consumed as soon as it is shown, keyed by target and title key, whichever
    // button is pressed later.
    ApplicationServices.QuestService.SendConsumeQuestNotice("home", notices[0].titleKey);
  }

  void OnStoreUpdated(Response response, bool success, string errorMessage) {
    // A failed preload is only logged, and the badge keeps its current state.
    if (!success) {
      DAS.Debug("Home_ViewController", "Trying to preload store failed with error message: " + errorMessage);
    }
    else {
      StoreData storeData = ApplicationServices.StoreService.GetCurrentStore();
      DAS.Debug("StoreBehaviour::OnStoreUpdated", "Updated store is: " + storeData);
      UpdateStoreBadge();
      // After a successful catalog load, item images not yet on disk are fetched.
      DownloadAndCacheStoreImages();
    }
  }

  void OnCartUpdated(Response response, bool success, int code, string errorMessage) {
    if (!success) {
      DAS.Debug("Home_ViewController", "Trying to preload cart failed with error message: " + errorMessage);
    }
    else {
      UpdateStoreBadge();
    }
  }

  private void DownloadAndCacheStoreImages() {
    StoreData storeData = ApplicationServices.StoreService.GetCurrentStore();
    foreach (StoreItem product in storeData.StoreItems) {
      var imageUrl = product.image;
      // Items with an empty image URL or an image already cached are skipped, and each remaining
      // image gets its own coroutine.
      if (!string.IsNullOrEmpty(imageUrl) && !FileUtil.IsImageCached(imageUrl)) {
        StartCoroutine(DownloadFromWeb(imageUrl));
      }
    }
  }

  private IEnumerator DownloadFromWeb(string url) {
    WWW www = new WWW(url);
    yield return www;
    // Bytes are written only when the request reports no error; a failure leaves the image
    // uncached, so a later catalog load tries it again.
    if (string.IsNullOrEmpty(www.error)) {
      FileUtil.CacheImageToDisk(url, www.bytes);
    }
  }

  private void OnPushNotficationNavigationButtonPressed(string destination) {
    DAS.Event("ui.deep_link", destination);

    // The destination is split on hyphens, and the uppercased first part picks the target. An
    // unknown first part, or an empty string, matches no case and does nothing. For example,
    // garagedetail-3 yields GARAGEDETAIL and 3.
    var destinationParts = destination.Split('-').ToList();

    switch (destinationParts[0].ToUpper()) {
    case "GARAGE":
      _PushViewControllerWithPrefabName("Garage_Storyboard_OD");
      break;
    case "PROFILE":
      _PushViewControllerWithPrefabName("Profile_Storyboard_OD");
      break;
    case "OPENPLAY":
      PerformSegueWithIdentifier("OpenPlayV2_Push");
      break;
    case "TOURNAMENT":
      PerformSegueWithIdentifier("Tournament_Push");
      break;
    case "TRACK":
      _PushViewControllerWithPrefabName("Tracks_Storyboard_OD");
      break;
    case "GARAGEDETAIL":
      if (NavigationController != null) {
        var vcPrefab = PrefabLoader.Instance.InstantiatePrefab("Garage_Storyboard_OD");
        var vController = vcPrefab.GetComponent<ViewController>();
        if (vController != null) {
          var garageStoryboard = vcPrefab.GetComponent<Garage_Storyboard>();
          // The garage storyboard starts at its VehicleDetail node instead of its usual first
          // node.
          garageStoryboard.SetAlternativeInitalNode("VehicleDetail");
          // Without a second part, only an error is logged and nothing is pushed.
          if (destinationParts.Count < 2) {
            DAS.Error("OnPushNotficationNavigationButtonPressed", "Push payload is wrong, garagedetail must have a vehicle specified. Payload was: " + destination);
          }
          else {
            // byte.Parse accepts only whole numbers from 0 to 255 and throws otherwise, so a
            // payload such as garagedetail-300 raises here before anything is pushed.
            PushDestinationVehicleModelId = byte.Parse(destinationParts[1]);
            // The detail's car is handed in PrepareForSegue, after its transition in, which so takes
            // no car left from an earlier garage visit.
            GameManager.CurrentGarageVehicle = null;
            NavigationController.PushViewController(vController, SegueAnimationTransition.AnimationType.Fade, 0.3f);
          }
        }
      }
      break;
    case "AVATARDETAIL":
      if (NavigationController != null) {
        var vcPrefab = PrefabLoader.Instance.InstantiatePrefab("Profile_Storyboard_OD");
        var vController = vcPrefab.GetComponent<ViewController>();
        if (vController != null) {
          var stor = vcPrefab.GetComponent<Profile_Storyboard>();
          // Opens the profile storyboard at AvatarDetail; PrepareForSegue then marks that view to
          // pop back to home.
          stor.SetAlternativeInitalNode("AvatarDetail");
          NavigationController.PushViewController(vController, SegueAnimationTransition.AnimationType.Fade, 0.3f);
        }
      }
      break;
    case "STORE":
      var currentLocale = ApplicationServices.GetCurrentLocale();
      DAS.EventWithFunnelIdAsGroup("app.store.enter", "HomeScreenPromo");
      DAS.EventWithFunnelIdAsGroup("app.store.enter.geo_error", currentLocale.Locale);
      // With no second part, the category left by the previous deep link, or the initial expansion
      // cars, is used.
      if (destinationParts.Count > 1) {
        string secondPartString = destinationParts[1];
        switch (secondPartString.ToUpper()) {
        case "VEHICLES":// Not every store category can be deep link, default set to vehicles.
          _DeepLinkStoreCategory = StoreCategory.StoreCategoryExpansionCars;
          break;
        case "TRACKS":
          _DeepLinkStoreCategory = StoreCategory.StoreCategoryTracks;
          break;
        case "ACCESSORIES":
          _DeepLinkStoreCategory = StoreCategory.StoreCategoryAccessories;
          break;
        case "STARTERKIT": //Starter Kit is a backwards compatible naming conflict with return to play campaign
        case "BUNDLES":
          _DeepLinkStoreCategory = StoreCategory.StoreCategoryBundles;
          break;
        case "COZMO":
          _DeepLinkStoreCategory = StoreCategory.StoreCategoryCozmo;
          break;
        default:
          _DeepLinkStoreCategory = StoreCategory.StoreCategoryExpansionCars;
          break;
        }
      }
      ApplicationServices.StoreService.VisitStore();
      // Unlike the store button, a deep link asks the store to open on the chosen tab.
      ApplicationServices.StoreService.ShowSpecificTab = true;
      ApplicationServices.StoreService.StartingStoreCategory = _DeepLinkStoreCategory;
      _PushViewControllerWithPrefabName("Store_Storyboard_OD");
      break;
    }
  }

  public override void PrepareForSegue(NavigationSegue segue) {
    base.PrepareForSegue(segue);
    // Matching is by the destination's name string, so these branches depend on the storyboard
    // objects keeping these exact names.
    if (segue.DestinationViewController.name == "Profile_Storyboard_OD") {

      GameObject destinationGO = segue.DestinationViewController.gameObject;
      var nc = destinationGO.GetComponent<NavigationController>();

      // Acts only when the visible view is the avatar detail, as set up by the AVATARDETAIL link,
      // and sets that view to return straight to home.
      var vc = nc.VisibleViewController();
      if (vc as ProfileAvatarDetail_ViewController != null) {
        var vc2 = vc as ProfileAvatarDetail_ViewController;
        vc2.PopBackToHome = true;
      }
    }
    else if (segue.DestinationViewController.name == "Garage_Storyboard_OD") {
      GameObject destinationGO = segue.DestinationViewController.gameObject;
      var nc = destinationGO.GetComponent<NavigationController>();

      var vc = nc.VisibleViewController();
      if (vc as GarageVehicleDetail_ViewController != null) {
        var vc2 = vc as GarageVehicleDetail_ViewController;
        // The vehicle comes from the placeholder table at the model id stored by the GARAGEDETAIL
        // link. PopulateVehicleData runs after Vehicle is set, so it reads the new vehicle.
        vc2.Vehicle = VehiclePool.PlaceholderVehicles[PushDestinationVehicleModelId];
        vc2.PopBackToHome = true;
        vc2.PopulateVehicleData();
      }
    }
  }

  void HandleOnDeepLinkGuidAvailable(string guid) {
    // Empty guids are ignored and leave _TriedToCheckDeepLink false, so the already-redeemed alert
    // stays suppressed.
    if (!string.IsNullOrEmpty(guid)) {
      _TriedToCheckDeepLink = true;
      if (ApplicationServices.StoreService.ShouldShowVirtualRewards()) {
        // Requests a poll for this guid alone, whereas OnDidUserMakePurchase polls without one.
        ApplicationServices.StoreService.RequestPollVRS(specificGuid: true, guid: guid);
      }
    }
  }

  void OnDidUserMakePurchase(bool didMakePurchase) {
    if (didMakePurchase && ApplicationServices.StoreService.ShouldShowVirtualRewards()) {
      ApplicationServices.StoreService.RequestPollVRS(specificGuid: false, guid: string.Empty);
    }
  }

  void OnVirtualRewardsAvailable(ushort[] rewardIds) {
    var virtualRewardsList = new List<LootDrop>();

    // Each id is mapped to its loot drop in order, and the resulting list replaces the data
    // source's list before the list view reloads.
    for (int i = 0; i < rewardIds.Length; i++) {
      virtualRewardsList.Add(LootDrop.GetLootDrop(rewardIds[i]));
    }

    VirtualRewardsDataSource.virtualRewards = virtualRewardsList;
    VirtualRewardsListView.ReloadData();

    // The icon grows with the count: 1 gives small, 2 gives medium, and 3 or more gives large. An
    // empty array keeps the icon from the last call, yet the popup below is still shown.
    switch (rewardIds.Length) {
    case 0:
      break;
    case 1:
      VirtualRewardsPopupLootIcon.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Small");
      break;
    case 2:
      VirtualRewardsPopupLootIcon.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Medium");
      break;
    default:
      VirtualRewardsPopupLootIcon.SetSpriteFromKey("LootCrateImages/Loot_Virtual_Large");
      break;
    }

    VirtualRewardsPopup.SetActive(true);
    DAS.Event("app.virtualrewards.thankyou", string.Empty);
  }

  void OnVirtualRewardsCloseButtonPressed() {
    DAS.Event("app.virtualrewards.thankyou_close", string.Empty);
    VirtualRewardsPopup.SetActive(false);
  }

  void OnVirtualRewardsLootStashButtonPressed() {
    DAS.Event("app.virtualrewards.thankyou.loot_stash", string.Empty);
    VirtualRewardsPopup.SetActive(false);
    // Hides the popup first, then opens the prize view the same way as the prize button, which
    // also sets LootStashDisplayed.
    _DidPressPrizeButton();
  }

  void OnVirtualRewardsAlreadyRedeemed() {
    // Version 3.6.5 has a bug where if a purchase is made without the promo code,
    // but the user then types in the promo code in the store, they would get
    // this message even if they got the rewards for the purchase made.  So we
    // just won't show the message if the message didn't come from the link in
    // the email.  This isn't ideal but it's better to not scare the user into
    // thinking they won't get free stuff.
    if (!_TriedToCheckDeepLink) {
      return;
    }

    // An alert already held in _AlertView, from a notice or an earlier call, suppresses this one.
    if (_AlertView != null) {
      return;
    }

    DAS.Event("app.virtualrewards.already_redeemed", string.Empty);
    _AlertView = AlertView.CreateInstance(
      Localization.Get("virtualRewards.popup.alreadyClaimed.title"),
      Localization.Get("virtualRewards.popup.alreadyClaimed.body"));
    // Continue clears _AlertView so that a later call can show an alert again.
    _AlertView.SetButtonOne("cyvavioButton.continue", () => { _AlertView = null; });
    _AlertView.ShowAlertView(gameObject);
    // Clearing the flag means a second already-redeemed event needs another deep-link guid before
    // it shows.
    _TriedToCheckDeepLink = false;
  }

  private void OnProfileDataUpdated() {
    var profileData = ApplicationServices.ProfileService.GetLocalProfile();
    if (null != _ProgressionView) {
      _ProgressionView.ApplyProfile(profileData);
    }
  }

  [DevButton]
  private void FakeBuySku(ulong sku) {
    // The SKU is passed as its decimal string, so 1001 becomes "1001".
    ApplicationServices.StoreService.FakeBuyVirtualSku(sku.ToString());
  }

  #region Badges
  /// <summary>
  /// Static, so one badge source is shared by every instance and built only on the first
  /// WillTransitionIn.
  /// </summary>
  private static CyvavioBadgeManager.BadgeDataSource sAppGuideBadgeSource;
  #endregion
}
