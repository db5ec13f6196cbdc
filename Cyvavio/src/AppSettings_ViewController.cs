/*
 * Runs the app settings screen, which has two pages inside one view. The Home page has volume
 * sliders, vibration, fire assist and data reporting toggles, and dev, support and
 * acknowledgements buttons. The second page lists downloadable content packs. OnLoad fills the
 * controls from stored values, then attaches handlers that write changes back and log analytics
 * events. _State picks the page: UpdatePageVisibility shows the matching root and title, and a
 * back press on the packs page returns to Home before a second one leaves the screen. Opening the
 * packs page starts a coroutine that loads the manifest and builds one element per project, after
 * which Update refreshes the progress bar and buttons each frame from the asset service.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Audio;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;
using AudioMetaData = Cyvavio.AudioMetaData;

/// <summary>
/// <para>Sets up the interactions for the settings view</para>
/// </summary>
public class AppSettings_ViewController : Cyvavio.Core.UI.Navigation.ViewController
{
  [SerializeField]
  private Slider _musicSlider;

  [SerializeField]
  private Slider _voiceSlider;

  [SerializeField]
  private Toggle _vibrationToggle;

  [SerializeField]
  private Toggle _fireAssistToggle;

  [SerializeField]
  private GameObject _dataContainer;

  [SerializeField]
  private Toggle _dataToggle;

  [SerializeField]
  private Button _devButton;

  [SerializeField]
  private Text _versionLabel;

  [SerializeField]
  private Text _deviceIdLabel;

  [SerializeField]
  private Button _supportButton;

  [SerializeField]
  private Button _acknowledgementsButton;

  // Dynamic Download Stuff
  [SerializeField]
  private OverdriveButton _ContentPacksButton;

  [SerializeField]
  private GameObject _RootHomeGameObj;

  [SerializeField]
  private GameObject _RootDynamicDownloadGameObj;

  [SerializeField]
  private GameObject _PackElementPrefab;

  [SerializeField]
  private ScrollRect _PacksScrollRect;

  [SerializeField]
  private OverdriveButton _DeleteAllButton;

  [SerializeField]
  private OverdriveButton _GetAllButton;

  [SerializeField]
  private OverdriveButton _PauseButton;

  [SerializeField]
  private DynamicDownload_ProgressBar _DownloadProgressBar;

  public enum States
  {
    None,
    Home,
    DynamicDownload
  }

  /// <summary>
  /// Starts on Home. Update reads it each frame, and None is set only as a back press leaves the
  /// screen.
  /// </summary>
  private States _State = States.Home;

  private string _language;
  private string _country;
  private string _supportUrl;
  private RegionInfo _region;

  private bool wasNavBarHidden;

  /// <summary>
  /// Pack element instances built by UpdateDynamicDownloadUI, kept so a later run can destroy them
  /// before building new ones.
  /// </summary>
  private List<GameObject> _GeneratedElements = new List<GameObject>();
  /// <summary>
  /// Null until the content packs page is first opened; Update and OnAssetsUpdated skip their work
  /// while it is null, while OpenConfirmModal and OnPauseButton read it directly.
  /// </summary>
  private DynamicDownloadManifestScriptableObject _DownloadManifest;

  protected override void OnLoad()
  {
    base.OnLoad();

    DAS.Event ("ui.settings", string.Empty);

    // _region feeds the language segment of the support URL below.
    _region = ApplicationServices.GetCurrentLocale();

    // The controls show the stored values before the listeners are added, so showing them fires no
    // handler. Stored volumes are 0 to 100 and sliders are 0 to 1, so 75 becomes 0.75.
    ProfileData profileData = ApplicationServices.ProfileService.GetLocalProfile();
    _musicSlider.value = (float)GameAudioClient.VolumeMusic / 100f;
    _voiceSlider.value = (float)GameAudioClient.VolumeVoice / 100f;
    _vibrationToggle.isOn = VibrationHelper.IsEnabled();
    _fireAssistToggle.isOn = profileData.PlayerSettings.fireAssistEnabled;
    _dataToggle.isOn = DataReportingHelper.IsEnabled();

    _musicSlider.onValueChanged.AddListener(OnMusicVolumeChanged);
    _voiceSlider.onValueChanged.AddListener(OnVoiceVolumeChanged);

    // Setup data reporting toggle.
    if (ApplicationServices.GetCurrentLocation().ShouldShowDataCollection())
    {
      // Only in this branch does the data toggle get a handler; in the else branch its container
      // is hidden and OnDataCollectionChanged is never attached.
      DAS.Event ("ui.settings.opt_out_available", "true");
      _dataToggle.onValueChanged.AddListener(OnDataCollectionChanged);
      _dataContainer.SetActive(true);
    }
    else
    {
      DAS.Event ("ui.settings.opt_out_available", "false");
      _dataContainer.SetActive(false);
    }
      
    _vibrationToggle.onValueChanged.AddListener(OnVibrationChanged);
    _fireAssistToggle.onValueChanged.AddListener(OnFireAssistChanged);

    // The dev button gets a segue listener only when dev features are on; otherwise it is hidden
    // with no listener.
    if (DriveEngineContext.sInstance.AreDevFeaturesEnabled())
    {
      _devButton.onClick.AddListener(() => {
        PerformSegueWithIdentifier("AppSettingsDev_Push");
      });
    }
    else
    {
      _devButton.gameObject.SetActive(false);
    }

    // The support address ends in a language segment: the region's URL code, or de for any German
    // region whatever its URL code.
    string language = _region.UrlCode;
    _supportUrl = "http://support.example/hc/";
    if (_region.Language == Language.de) {
      language = "de";
    }

    _supportUrl += language;

    _supportButton.onClick.AddListener(delegate {
      GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
      Application.OpenURL(_supportUrl);
    });

    _acknowledgementsButton.onClick.AddListener(delegate {
      GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
      PerformSegueWithIdentifier("Acknowledgements_Push");
    });

    // The pause, get-all and delete-all buttons live on the packs page and act on the manifest
    // that opening that page loads.
    _ContentPacksButton.onClick.AddListener(OnContentPacksButton);
    _DeleteAllButton.onClick.AddListener(OnDeleteAllButton);
    _GetAllButton.onClick.AddListener(OnGetAllButton);
    _PauseButton.onClick.AddListener(OnPauseButton);
    _ContentPacksButton.gameObject.SetActive(true);

    // Shows the page for the current _State, which is Home on first load, and sets the matching
    // title.
    UpdatePageVisibility();
  }

  protected override void WillTransitionIn()
  {
    // Version and device ID labels are refreshed on every transition in, not only on load.
    _versionLabel.text = string.Format(Localization.Get("settingsScreen.appVersion"), ApplicationServices.GetAppDisplayVersion());

    string deviceID = ApplicationServices.GetDeviceID();
    // Keeps the first character plus the ten characters from index 8, so an 18-character ID shows
    // as 11 characters.
    deviceID = deviceID.Substring(0, 1) + deviceID.Substring(8, 10);
    _deviceIdLabel.text = string.Format(Localization.Get("settingsScreen.deviceId"), deviceID);
  }

  public override void NavigationControllerBackPressed(NavigationController navigationController)
  {
    // Back from Home leaves the screen; back from the packs page only switches to Home and stays
    // on this view.
    if (_State == States.Home)
    {
      _State = States.None;
      base.NavigationControllerBackPressed(navigationController);
    }
    else
    {
      _State = States.Home;
      UpdatePageVisibility();
    }
  }

  protected override void RegisterCallbacks()
  {
    base.RegisterCallbacks();
    // Paired with the removal in UnregisterCallbacks, so OnAssetsUpdated stops being called once
    // the view unregisters.
    ApplicationServices.AssetService.OnAssetsUpdated += OnAssetsUpdated;
  }

  protected override void UnregisterCallbacks()
  {
    base.UnregisterCallbacks();
    ApplicationServices.AssetService.OnAssetsUpdated -= OnAssetsUpdated;
  }

  private void Update()
  {
    // Polls the asset service every frame while the packs page is open, with totals summed over
    // all manifest projects.
    if (_State == States.DynamicDownload)
    {
      if (_DownloadManifest != null)
      {
        List<string> projectNames = AssetService.GetProjectNamesFromManifestObjs(_DownloadManifest.ProjectsToDisplayAndOrder);
        AssetService assetService = ApplicationServices.AssetService;

        int downloadingProjectCount = assetService.GetDownloadingCountForProjects(projectNames);
        float sizeOnDisk = assetService.GetSizeOnDiskForProjects(projectNames);
        float sizeOnServer = assetService.GetSizeOnServerForProjects(projectNames);
        // Fraction downloaded by size; for example, 50 on disk of 200 on the server gives 0.25 for
        // the bar.
        float progress = sizeOnDisk / sizeOnServer;

        _DownloadProgressBar.Show(downloadingProjectCount > 0);
        string downloadingText = Localization.Get("settingsScreen.downloading");
        _DownloadProgressBar.UpdateValue(downloadingText, progress);

        // Pause shows while any project is downloading and Get All shows otherwise. Get All stays
        // enabled until disk and server sizes match, and Delete All needs nothing downloading and
        // at least one project downloaded.
        _PauseButton.gameObject.SetActive(downloadingProjectCount > 0);
        _GetAllButton.gameObject.SetActive(downloadingProjectCount == 0);
        _GetAllButton.interactable = sizeOnDisk != sizeOnServer;
        _DeleteAllButton.interactable = downloadingProjectCount == 0 && assetService.GetDownloadedCountForProjects(projectNames) > 0;
        // Get All reads as Resume while any project has a paused download.
        _GetAllButton.GetComponentInChildren<Text>(true).text = assetService.GetDownloadingPausedCountForProjects(projectNames) > 0 ?
          Localization.Get("cyvavioButton.resume") : Localization.Get("settingsScreen.getAll");
      }
    }
  }

  private System.Collections.IEnumerator UpdateDynamicDownloadUI()
  {
    // Sets the manifest that Update, OnAssetsUpdated and the button handlers depend on.
    _DownloadManifest = DynamicDownloadManifestScriptableObject.Instance;
    AssetService assetService = ApplicationServices.AssetService;

    // Register list so UI can be updated even past initial load
    for (int i = 0; i < _DownloadManifest.ProjectsToDisplayAndOrder.Count; ++i)
    {
      // Registering each project lets the asset service track its status, which the wait below and
      // the status lookups later in this method read.
      assetService.RegisterProject(_DownloadManifest.ProjectsToDisplayAndOrder[i].ProjectName);
    }

    // Wait for all to load
    while (assetService.RamsProjectTotalCount != (ulong)assetService.RamsProjectStatusMap.Count)
    {
      // Yields one frame at a time until the status map has an entry for every project the service
      // counts.
      yield return null;
    }

    // Destroy any prefabs that might exist from previous instantiation
    for (int i = 0; i < _GeneratedElements.Count; ++i)
    {
      Destroy(_GeneratedElements[i]);
    }
    _GeneratedElements.Clear();

    for (int i = 0; i < _DownloadManifest.ProjectsToDisplayAndOrder.Count; ++i)
    {
      // Get project info
      RamsProjectStatus status = assetService.RamsProjectStatusMap[_DownloadManifest.ProjectsToDisplayAndOrder[i].ProjectName];

      // Instantiate element
      GameObject gameObject = GameObject.Instantiate(_PackElementPrefab) as GameObject;
      // SetParent keeps the world transform by default, so local position, scale and rotation are
      // reset to fit the content.
      gameObject.transform.SetParent(_PacksScrollRect.content.transform);
      gameObject.transform.localPosition = Vector3.zero;
      gameObject.transform.localScale = Vector3.one;
      gameObject.transform.localRotation = Quaternion.identity;
      gameObject.SetActive(true);

      // Setup View
      DynamicDownload_ElementView element = gameObject.GetComponent<DynamicDownload_ElementView>();
      // Each element is named from the project's status entry.
      element.Initialize(status.name);
      assetService.RegisterProject(_DownloadManifest.ProjectsToDisplayAndOrder[i].ProjectName);
      _GeneratedElements.Add(gameObject);
    }

    RectTransform rt = _PacksScrollRect.content.GetComponent<RectTransform>();
    Vector2 size = rt.sizeDelta;
    float yGridSize = _PacksScrollRect.content.GetComponent<GridLayoutGroup>().cellSize.y;
    // Content height is one grid cell per project; for example, 4 projects with 120-unit cells
    // give 480, so the scroll rect can reach every element.
    size.y = _DownloadManifest.ProjectsToDisplayAndOrder.Count * yGridSize;
    rt.sizeDelta = size;
  }

  private void UpdatePageVisibility()
  {
    // The Home and packs roots are never both active, and with None both are hidden.
    _RootDynamicDownloadGameObj.SetActive(_State == States.DynamicDownload);
    _RootHomeGameObj.SetActive(_State == States.Home);

    if (NavigationController != null)
    {
      NavigationController.NavigationBar.Title = _State != States.DynamicDownload ? Localization.Get("settingsScreen.viewTitle"): Localization.Get("settingsScreen.contentPacksTitle");
    }
  }

  private void OpenConfirmModal(Cyvavio.DynamicDownload.Types type)
  {
    // Re-arms the no-internet pop-up, so a fetch error after this confirmation can show it once.
    Cyvavio.UI.PopUp.sInstance.CanShowNoInternetPopUp = true;

    List<string> popUpArgs = new List<string>();
    // The pop-up reads string args made of a key prefix followed by a value: the type as its
    // integer, the sender type, then one entry per manifest project.
    popUpArgs.Add(DynamicDownload_PopUp._kTypeArgsKey + ((int)type).ToString());
    popUpArgs.Add(DynamicDownload_PopUp._kSenderTypeArgsKey + ((int)Cyvavio.DynamicDownload.SenderTypes.ConfirmationModal));

    for (int i = 0; i < _DownloadManifest.ProjectsToDisplayAndOrder.Count; ++i)
    {
      popUpArgs.Add(DynamicDownload_PopUp._kProjectNameArgsKey + _DownloadManifest.ProjectsToDisplayAndOrder[i].ProjectName);
    }

    Cyvavio.UI.PopUp.sInstance.Create<DynamicDownload_PopUp>(true, popUpArgs.ToArray());
  }

  private void ShowNoInternetPopUp()
  {
    // Cleared before showing, so further fetch errors open no more pop-ups until OpenConfirmModal
    // re-arms it.
    Cyvavio.UI.PopUp.sInstance.CanShowNoInternetPopUp = false;

    List<string> popUpArgs = new List<string>();
    popUpArgs.Add(GenericOk_PopUp.kDisplayTextArgsKey + Localization.Get("store.error.noInternet"));
    Cyvavio.UI.PopUp.sInstance.Create<GenericOk_PopUp>(true, popUpArgs.ToArray());
  }

  /**
   * Any call to play sound should cast to byte
   * the values are dependent on byte cast to get value
   */
  private void OnMusicVolumeChanged(float newValue)
  {
    // The cast truncates; for example, a slider value of 0.756 gives 75.6 and stores 75.
    GameAudioClient.VolumeMusic = (byte)(newValue * 100f);
  }

  private void OnVoiceVolumeChanged(float newValue)
  {
    GameAudioClient.VolumeVoice = (byte)(newValue * 100f);
  }

  private void OnDataCollectionChanged(bool newValue)
  {
    DAS.Event ("ui.settings.toggle_opt_out", newValue ? "checked" : "unchecked");
    DataReportingHelper.SetIsEnabled(newValue);
  }

  private void OnVibrationChanged(bool newValue)
  {
    DAS.Event ("ui.settings.toggle_vibration", newValue ? "checked" : "unchecked");
    GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
    VibrationHelper.SetIsEnabled(newValue);

    // A short vibration follows only when the setting is turned on.
    if (newValue)
    {
      VibrationHelper.Vibrate();
    }
  }

  private void OnFireAssistChanged(bool newValue)
  {
    DAS.Event ("ui.settings.toggle_fireassist", newValue ? "checked" : "unchecked");
    GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
    ProfileData localProfile = ApplicationServices.ProfileService.GetLocalProfile();
    // Changes the local profile in place, then sends the player settings.
    localProfile.PlayerSettings.fireAssistEnabled = newValue;
    ApplicationServices.ProfileService.SendPlayerSettings();
  }

  private void OnContentPacksButton()
  {
    // The state changes first so Update starts polling, and the coroutine fills the list over
    // later frames.
    _State = States.DynamicDownload;
    StartCoroutine(UpdateDynamicDownloadUI());
    UpdatePageVisibility();
  }

  private void OnDeleteAllButton()
  {
    OpenConfirmModal(Cyvavio.DynamicDownload.Types.Delete);
  }

  private void OnGetAllButton()
  {
    OpenConfirmModal(Cyvavio.DynamicDownload.Types.Download);
  }

  private void OnPauseButton()
  {
    AssetService assetService = ApplicationServices.AssetService;

    // Sends a stop-fetching request for every manifest project; Update then swaps Pause back to
    // Get All once the downloading count reaches zero.
    for (int i = 0; i < _DownloadManifest.ProjectsToDisplayAndOrder.Count; ++i)
    {
      string projectName = _DownloadManifest.ProjectsToDisplayAndOrder[i].ProjectName;
      assetService.SendRequestAssetUpdate(projectName, Cyvavio.DriveEngine.AssetService.UpdateMode.StopFetching, Cyvavio.DynamicDownload.SenderTypes.None);
    }
  }

  private void OnAssetsUpdated(string projectName, AssetService.ProjectStatus status)
  {
    if (_DownloadManifest != null)
    {
      List<string> projectNames = AssetService.GetProjectNamesFromManifestObjs(_DownloadManifest.ProjectsToDisplayAndOrder);
      // Only fetch errors on manifest projects count, and the pop-up shows only while the flag
      // allows it.
      if (projectNames.Contains(projectName) && status == AssetService.ProjectStatus.ErrorFetchingAssets)
      {
        if (Cyvavio.UI.PopUp.sInstance.CanShowNoInternetPopUp)
        {
          ShowNoInternetPopUp();
        }
      }
    }
  }
}
