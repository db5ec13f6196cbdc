/*
 * Home screen controller. On transition in it wires the garage, host, join, coin shop and directed
 * play buttons, adds the global nav view and refreshes promo assets. It also subscribes to
 * profile, asset and store events, asks the services for updates, and polls every ten seconds
 * whether a purchase was made; WillTransitionOut cancels the polling and unsubscribes. Store
 * callbacks decide when to request virtual rewards and when to show the already-redeemed alert,
 * which depends on whether a deep link guid arrived. Carousel cells pass a dash-separated
 * destination that chooses a storyboard, creating a lobby first for play and tournament routes.
 */
using Cyvavio.Core.UI;
using UnityEngine;
using Cyvavio.MatchService;
using Cyvavio.RequestService;
using Cyvavio.UI;
using MG;
using UnityEngine.UI;
using System.Linq;
using AppServices = Cyvavio.ApplicationServices;
using Cyvavio.Core.Utilities;

public class sb_Home_ViewController : OverdriveViewController
{
    [SerializeField]
    private OverdriveButton _GarageButton;
    [SerializeField]
    private OverdriveButton _HostButton;
    [SerializeField]
    private OverdriveButton _JoinButton;
    [SerializeField]
    private OverdriveButton _CoinShopButton;
    [SerializeField]
    private CoinLabel _CoinShopButtonLabel;
    [SerializeField]
    private sb_DirectedPlay_Widget _DirectedPlayWidget;
    [SerializeField]
    private HomeCarouselView _CarouselView;

    private sb_Progression_View _ProgressionView;
    /// <summary>
    /// Set only in DidTransitionIn; asset update events are ignored until then.
    /// </summary>
    private bool _HasTransitionedIn;
    /// <summary>
    /// True once a non-empty deep link guid has arrived during this visit. It gates the
    /// already-redeemed alert and is cleared on transition in and after that alert is shown.
    /// </summary>
    private bool _TriedToCheckDeepLink;
    /// <summary>
    /// Used as both the delay before the first purchase check and the gap between checks.
    /// </summary>
    private const float REQUEST_PURCHASE_MADE_INTERVAL_SECONDS = 10f;

    /// <summary>
    /// Store tab opened by a STORE destination. It keeps the last category chosen and starts at
    /// expansion cars.
    /// </summary>
    private Cyvavio.DriveEngine.ExternalInterface.StoreCategory _DeepLinkStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryExpansionCars;

    // testing only
    [DevButton]
    private void ShowCelebrationUnlockView(float soundDelaySeconds = 1f)
    {
        // Removed by name six seconds later through Invoke; the CancelInvoke in WillTransitionOut
        // also cancels that pending removal.
        CelebrationUnlockView celebrateView = NavigationController.ForegroundView.AddSubview("unlock_celebration_view") as CelebrationUnlockView;
        celebrateView.Icon.gameObject.SetActive(false);
        celebrateView.UnlockLabel.text = "Dev test unlock";
        celebrateView.SoundDelay = soundDelaySeconds;

        Invoke("HideCelebrationUnlockView", 6f);

    }

    private void HideCelebrationUnlockView()
    {
        NavigationController.ForegroundView.RemoveSubview("unlock_celebration_view");
    }

    [DevButton("Parade Mode")]
    private void DevSelectParadeMode(uint numberOfLaps = 100)
    {
        AppServices.CampaignService.ClearCampaignGame();
        // Chains three steps: create a lobby, configure it for parade mode, then send the lap
        // count. Only when all three succeed does it jump straight to match setup.
        CreateLobbyRequest lobbyRequest = new CreateLobbyRequest(true,
            (Response res, bool success) =>
            {
                if (success)
                {
                    AppServices.GameConfig = GameConfig.GetGameConfigForGameMode(GameType.GAME_DEFINITION_ID_PARADE);
                    AppServices.GameConfig.Session = GameManager.RequestSession;
                    AppServices.GameConfig.ConfigureLobby((bool success2) =>
                    {
                        if (success2)
                        {
                            GameModeRequest paradeRequest = new GameModeRequest((int)numberOfLaps,
                                (Response r, bool s, GameType guiText) =>
                                {
                                    if (s)
                                    {
                                        NavigationController.Goto("[root]:home/imf_playmode/[imf_openplay_storyboard]:imf_openplay/[gameconfig_storyboard]:matchsetup");
                                    }
                                });
                            GameManager.RequestSession.SendRequest(paradeRequest);
                        }
                    });
                }
            });
        GameManager.RequestSession.SendRequest(lobbyRequest);
    }

    [DevButton]
    private void ToggleNewStoryboardOn()
    {
        AppServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Navigation_System, true);
    }

    [DevButton]
    private void ToggleNewStoryboardOff()
    {
        AppServices.FeatureGate.SetFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Navigation_System, false);
    }

    [DevButton]
    private void ScrollToIndex(int i)
    {
        // Scrolls whichever ListView is found first in the scene, not one held by this screen.
        ListView listView = GameObject.FindObjectOfType<ListView>();
        listView.ScrollToIndex(i);
    }

    [DevButton]
    public void LoadDebugSoundbanks()
    {
        AudioController.LoadDebugSoundbanks(true);
    }

    [DevButton]
    public void UnloadDebugSoundbanks()
    {
        AudioController.LoadDebugSoundbanks(false);
    }

    protected override void WillTransitionIn()
    {
        base.WillTransitionIn();

        Input.multiTouchEnabled = false;
        _GarageButton.onClick.AddListener(() =>
            {
                NavigationController.Push("garage_storyboard");
            });
        _HostButton.onClick.AddListener(() =>
            {
                NavigationController.Segue("imf_playmode");
            });
        _JoinButton.onClick.AddListener(() =>
            {
                NavigationController.Segue("joinhostselect");
            });
        // The coin label is set from the local profile here and again on each profile update
        // event.
        _CoinShopButtonLabel.SetCoinText((int)AppServices.ProfileService.GetLocalProfile().Coins, false);
        _CoinShopButton.onClick.AddListener(() =>
            {
                NavigationController.Push("coinshop");
            });
        _DirectedPlayWidget.OnButtonPressed += () =>
            {
                NavigationController.Push("directedplay");
            };
        var globalNavView = NavigationController.ForegroundView.AddSubview("global_nav_view", Cyvavio.Core.UI.Navigation.Animation.FadeIn) as GlobalNavView;
        globalNavView.enabled = true;

        UpdatePromoAssets();

        // Reset each visit, so the already-redeemed alert needs a fresh deep link guid.
        _TriedToCheckDeepLink = false;
        RegisterCallbacks();

        // The same refresh runs when the app resumes from pause.
        RequestUpdatesFromStore();

        // Called to make sure virtual rewards show up if a user 
        // purhcases a S story pack in IAP and transitions directly
        // to this screen
        InvokeRepeating("StoreRequestWasPurchaseMade", REQUEST_PURCHASE_MADE_INTERVAL_SECONDS, REQUEST_PURCHASE_MADE_INTERVAL_SECONDS);
    }

    protected override void DidTransitionIn()
    {
        _HasTransitionedIn = true;
    }

    protected override void WillTransitionOut()
    {
        base.WillTransitionOut();
        // Stops the repeating purchase check and any other pending Invoke, such as the celebration
        // view removal.
        CancelInvoke();
        UnregisterCallbacks();
    }

    private void StoreRequestWasPurchaseMade()
    {
        AppServices.StoreService.RequestWasPurchaseMade();
    }

    private void OnApplicationPause(bool pausing)
    {
        // Only resuming, not pausing, asks the store and task services again.
        if (!pausing)
        {
            RequestUpdatesFromStore();
        }
    }

    private void RequestUpdatesFromStore()
    {
        AppServices.ItemShopService.CheckHasNewItems();
        AppServices.DirectedTaskService.RequestDirectedTasks();
        AppServices.StoreService.CheckForDeepLinkMessage();
        // Also issued on a timer while the screen is shown; see InvokeRepeating above.
        AppServices.StoreService.RequestWasPurchaseMade();
    }

    private void RegisterCallbacks()
    {
        AppServices.ProfileService.OnVirtualRewardsAvailable += OnVirtualRewardsAvailable;
        AppServices.ProfileService.OnLocalProfileDataUpdated += OnLocalProfileDataUpdated;
        AppServices.AssetService.OnAssetsUpdated += HandleAssetsUpdated;
        AppServices.StoreService.OnDeepLinkGuidAvailable += HandleOnDeepLinkGuidAvailable;
        AppServices.StoreService.OnDidUserMakePurchaseCallback += OnDidUserMakePurchase;
        AppServices.StoreService.OnVirtualrewardsAlreadyRedeemedCallback += OnVirtualRewardsAlreadyRedeemed;

        _CarouselView.OnCellClicked += OnPushNotficationNavigationButtonPressed;
    }

    /// <summary>
    /// Mirrors RegisterCallbacks one for one; otherwise service events would keep reaching this
    /// controller after it leaves.
    /// </summary>
    private void UnregisterCallbacks()
    {
        AppServices.ProfileService.OnVirtualRewardsAvailable -= OnVirtualRewardsAvailable;
        AppServices.ProfileService.OnLocalProfileDataUpdated -= OnLocalProfileDataUpdated;
        AppServices.AssetService.OnAssetsUpdated -= HandleAssetsUpdated;
        AppServices.StoreService.OnVirtualrewardsAlreadyRedeemedCallback -= OnVirtualRewardsAlreadyRedeemed;
        AppServices.StoreService.OnDeepLinkGuidAvailable -= HandleOnDeepLinkGuidAvailable;
        AppServices.StoreService.OnDidUserMakePurchaseCallback -= OnDidUserMakePurchase;

        _CarouselView.OnCellClicked -= OnPushNotficationNavigationButtonPressed;
    }

    public void OnVirtualRewardsAvailable(ushort[] rewardIds)
    {
        // The received reward ids are handed to a modal presented for them.
        sb_VirtualRewardsModal modal = NavigationController.PresentModal("virtual_rewards_modal") as sb_VirtualRewardsModal;
        modal.OnVirtualRewardsAvailable(rewardIds);
    }

    // timing for DeepLinkGuidAvailable and onPurchase are unpredictable, but should only ask for virtual rewards from AppServices.StoreService once
    private void HandleOnDeepLinkGuidAvailable(string guid)
    {
        // An empty guid is ignored and does not arm the already-redeemed alert.
        if (!string.IsNullOrEmpty(guid))
        {
            _TriedToCheckDeepLink = true;
            if (AppServices.StoreService.ShouldShowVirtualRewards())
            {
                AppServices.StoreService.RequestPollVRS(specificGuid: true, guid: guid);
            }
        }
    }

    private void OnDidUserMakePurchase(bool didMakePurchase)
    {
        // A purchase triggers a general poll rather than one tied to a guid.
        if (didMakePurchase && AppServices.StoreService.ShouldShowVirtualRewards())
        {
            AppServices.StoreService.RequestPollVRS(false, string.Empty);
        }
    }

    private void OnVirtualRewardsAlreadyRedeemed()
    {
        // The alert is shown only if a deep link guid was seen during this visit.
        if (!_TriedToCheckDeepLink)
        {
            return;
        }

        // Other alerts are dismissed first so this one is what the player sees. The flag is
        // cleared afterwards, so another callback needs a new guid.
        NavigationController.DismissAllAlerts();

        DAS.Event("app.virtualrewards.already_redeemed", string.Empty);

        Cyvavio.Core.UI.Navigation.AlertDescription alertDescription = new Cyvavio.Core.UI.Navigation.AlertDescription();
        alertDescription.ButtonFlags = Cyvavio.Core.UI.Navigation.AlertButtonFlag.OK;
        alertDescription.Title = Localization.Get("virtualRewards.popup.alreadyClaimed.title");
        alertDescription.Message = Localization.Get("virtualRewards.popup.alreadyClaimed.body");

        Cyvavio.Core.UI.Navigation.AlertView alertView = NavigationController.ShowAlert(alertDescription, null);
        alertView.SetOKText(Localization.Get("cyvavioButton.continue"));

        _TriedToCheckDeepLink = false;
    }

    public void OnLocalProfileDataUpdated()
    {
        _CoinShopButtonLabel.SetCoinText((int)AppServices.ProfileService.GetLocalProfile().Coins, false);
    }

    private void UpdatePromoAssets()
    {
        AssetService assetService = AppServices.AssetService;
        AssetService.ProjectStatus status;
        // For a known promo project, None or Ready fetch updates, while HasChanges commits them
        // and reloads the carousel at once. Other statuses, or a project with no status, do
        // nothing.
        if (assetService.TryGetProjectStatus("od-homepagepromo", out status))
        {
            switch (status)
            {
                case AssetService.ProjectStatus.None:
                case AssetService.ProjectStatus.Ready:
                    assetService.SendRequestAssetUpdate("od-homepagepromo", Cyvavio.DriveEngine.AssetService.UpdateMode.Fetch, Cyvavio.DynamicDownload.SenderTypes.None);
                    break;
                case AssetService.ProjectStatus.HasChanges:
                    assetService.SendRequestAssetUpdate("od-homepagepromo", Cyvavio.DriveEngine.AssetService.UpdateMode.Commit, Cyvavio.DynamicDownload.SenderTypes.None);
                    ReloadCarousel();
                    break;
            }
        }
    }

    private void ReloadCarousel()
    {
        DAS.Event("Home_ViewController.ReloadCarousel", "request carousel reload");
        _CarouselView.SetNeedsReload(true);
    }

    private void HandleAssetsUpdated(string projectName, AssetService.ProjectStatus projectStatus)
    {
        // After the screen is in, a HasChanges report is committed and a Ready report reloads the
        // carousel.
        if (_HasTransitionedIn && projectName == "od-homepagepromo")
        {
            switch (projectStatus)
            {
                case AssetService.ProjectStatus.HasChanges:
                    AppServices.AssetService.SendRequestAssetUpdate(projectName, Cyvavio.DriveEngine.AssetService.UpdateMode.Commit, Cyvavio.DynamicDownload.SenderTypes.None);
                    break;
                case AssetService.ProjectStatus.Ready:
                    ReloadCarousel();
                    break;
            }
        }
    }

    // the notification screen buttons will navigate to a specific sb
    private void OnPushNotficationNavigationButtonPressed(string destination)
    {
        DAS.Event("ui.deep_link", destination);

        // For example, STORE-tracks splits into STORE and tracks. The first part picks the route
        // regardless of case, and an unknown first part does nothing.
        System.Collections.Generic.List<string> nextCharStrings = destination.Split('-').ToList();
        string playModePrefix = string.Empty;
        if (AppServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Content_Unlock))
        {
            // With content unlock on, the tournament path runs through imf_playmode instead of
            // playmode.
            playModePrefix = "imf_";
        }

        switch (nextCharStrings[0].ToUpper())
        {
            case "GARAGE":
                NavigationController.Push("garage_storyboard");
                break;
            case "PROFILE":
                NavigationController.Push("profile_storyboard");
                break;
            case "OPENPLAY":
                if (AppServices.FeatureGate.IsFeatureEnabled(Cyvavio.DriveEngine.FeatureType.Content_Unlock))
                {
                    // If IMF is on, then the round type picker is on the open play page not match setup, so it has to be visited when landing here instead.
                    CreateLobbyRequest lobbyRequest = new CreateLobbyRequest(true,
                        (Response res, bool success) =>
                        {
                            if (success)
                            {
                                NavigationController.Goto("[root]:home/imf_playmode/[imf_openplay_storyboard]:imf_openplay");
                            }
                        });
                    GameManager.RequestSession.SendRequest(lobbyRequest);
                }
                else
                {
                    NavigationController.Goto("[root]:home/playmode/[openplay_storyboard]:gamemodeselect");
                }
                break;
            case "TOURNAMENT":
                // Creates a lobby with false as its flag, unlike the open play route, and sets the
                // current campaign as the game before navigating.
                CreateLobbyRequest request = new CreateLobbyRequest(false,
                    (Response res, bool success) =>
                    {
                        if (success)
                        {
                            AppServices.CampaignService.SetCampaignGame(AppServices.CampaignService.CurrentCampaign.Identifier);
                            NavigationController.Goto(
                                "[root]:home/"
                                + playModePrefix
                                + "playmode/[campaign_storyboard]:campaign"
                            );
                        }
                    });
                GameManager.RequestSession.SendRequest(request);
                break;
            case "STORE":
                Cyvavio.RegionInfo region = AppServices.GetCurrentLocale();
                DAS.EventWithFunnelIdAsGroup("app.store.enter", "HomeScreenPromo");
                DAS.EventWithFunnelIdAsGroup("app.store.enter.geo_error", region.Locale);
                // A second part picks the store tab. For example, STORE-bundles and
                // STORE-starterkit both open bundles, and unknown names open expansion cars. With
                // no second part, the last chosen category is reused.
                if (nextCharStrings.Count > 1)
                {
                    string string1After = nextCharStrings[1];
                    switch (string1After.ToUpper())
                    {
                        case "TRACKS":
                            _DeepLinkStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryTracks;
                            break;
                        case "ACCESSORIES":
                            _DeepLinkStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryAccessories;
                            break;
                        case "STARTERKIT":
                        case "BUNDLES":
                            _DeepLinkStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryBundles;
                            break;
                        case "COZMO":
                            _DeepLinkStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryCozmo;
                            break;
                        case "VEHICLES":
                            _DeepLinkStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryExpansionCars;
                            break;
                        default:
                            _DeepLinkStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryExpansionCars;
                            break;
                    }
                }

                // The store is told to open on a specific tab and which one before the storyboard
                // is pushed.
                AppServices.StoreService.VisitStore();
                AppServices.StoreService.ShowSpecificTab = true;
                AppServices.StoreService.StartingStoreCategory = _DeepLinkStoreCategory;

                NavigationController.Push("store_storyboard");

                break;
        }
    }
}
