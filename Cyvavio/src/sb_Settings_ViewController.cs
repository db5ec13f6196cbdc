/*
 * Drives the settings screen. On transition in, it loads the current audio, vibration, assist and
 * data-reporting values into the controls, then attaches handlers that write changes back to
 * GameAudioClient, VibrationHelper, the local profile and DataReportingHelper. The _State field
 * switches between a home page and a content-packs page, and the back handler steps from content
 * packs to home before popping the screen. Opening content packs starts a coroutine that registers
 * the manifest projects and builds one list element each; after that, Update polls the asset
 * service every frame to drive the progress bar and buttons. An asset-update subscription, added
 * on transition in and removed on transition out, can raise a no-internet popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using Cyvavio;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DynamicDownload;
using Cyvavio.Audio;
using System;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;

public class sb_Settings_ViewController : ViewController {

    private bool wasNavBarHidden;

    /// <summary>
    /// None marks the screen as being popped. Home and DynamicDownload choose which root object
    /// UpdatePageVisibility activates.
    /// </summary>
    public enum States { None, Home, DynamicDownload };
  
    
    [SerializeField] Slider _musicSlider = null;

    [SerializeField] Slider _voiceSlider = null;

    [SerializeField] Toggle _vibrationToggle = null;

    [SerializeField] Toggle _fireAssistToggle = null;

    [SerializeField] Toggle _speedAssistToggle = null;

    [SerializeField] GameObject _dataContainer = null;

    [SerializeField] Toggle _dataToggle = null;

    [SerializeField] Button _devButton = null;

    [SerializeField] Text _versionLabel = null;

    [SerializeField] Text _deviceIdLabel = null;

    [SerializeField] Button _supportButton = null;

    [SerializeField] Button _acknowledgementsButton = null;

    [SerializeField] Cyvavio.UI.OverdriveButton _ProfileButton = null;

    [SerializeField] Cyvavio.UI.OverdriveButton _ContentPacksButton = null;


    [SerializeField] GameObject _RootHomeGameObj = null;
    [SerializeField] GameObject _RootDynamicDownloadGameObj = null;

    [SerializeField] GameObject _PackElementPrefab = null;
    [SerializeField] ScrollRect _PacksScrollRect = null;

    [SerializeField] Cyvavio.UI.OverdriveButton _DeleteAllButton = null;
    [SerializeField] Cyvavio.UI.OverdriveButton _GetAllButton = null;
    [SerializeField] Cyvavio.UI.OverdriveButton _PauseButton = null;
    [SerializeField] DynamicDownload_ProgressBar _DownloadProgressBar = null;
    
    string _language = "";
    string _country = "";
    string _supportUrl = "";
    RegionInfo _region = null;

    /// <summary>
    /// Starts on Home, so the first UpdatePageVisibility shows the settings page and a back press
    /// pops the screen.
    /// </summary>
    States _State = States.Home;

    private List<GameObject> _GeneratedElements = new List<GameObject>();

    /// <summary>
    /// Stays null until UpdateDynamicDownloadUI runs. Update and OnAssetsUpdated test for null, but
    /// OnPauseButton and OpenConfirmModal read it without a check, so they rely on the
    /// content-packs page having been opened.
    /// </summary>
    private DynamicDownloadManifestScriptableObject _DownloadManifest = null;

    protected override void WillTransitionIn()
    {
        // Routes the navbar back button to this controller, so it can leave the content-packs page
        // before leaving the screen.
        NavigationController.NavigationView.ViewController.NavigationBarBackPressed = NavigationControllerBackPressed;

        RegisterCallbacks();

        DAS.Event("ui.settings", "");
        _region = ApplicationServices.GetCurrentLocale();

        ProfileData localProfile = ApplicationServices.ProfileService.GetLocalProfile();

        // Values are assigned before the listeners are attached, so setting them fires no handler.
        _musicSlider.value = Cyvavio.Audio.GameAudioClient.VolumeMusic / 100f;
        // Stored volumes use a 0–100 scale and the sliders use 0–1, so a stored 80 becomes 0.8.
        _voiceSlider.value = Cyvavio.Audio.GameAudioClient.VolumeVoice / 100f;
        _vibrationToggle.isOn = VibrationHelper.IsEnabled();
        _fireAssistToggle.isOn = localProfile.PlayerSettings.fireAssistEnabled;
        _speedAssistToggle.isOn = localProfile.PlayerSettings.hyperSpeedEnabled;
        _dataToggle.isOn = DataReportingHelper.IsEnabled();
        _musicSlider.onValueChanged.AddListener(OnMusicVolumeChanged);
        _voiceSlider.onValueChanged.AddListener(OnVoiceVolumeChanged);
        // The data toggle gets a handler only when the location calls for showing data collection.
        // Otherwise its container is hidden and the toggle stays unwired.
        if (ApplicationServices.GetCurrentLocation().ShouldShowDataCollection()){
          DAS.Event("ui.settings.opt_out_available", "true");
          _dataToggle.onValueChanged.AddListener(OnDataCollectionChanged);
          _dataContainer.SetActive(true);
        }else{
            DAS.Event("ui.settings.opt_out_available", "false");
            _dataContainer.SetActive(false);
        }
        _vibrationToggle.onValueChanged.AddListener(OnVibrationChanged);
        _fireAssistToggle.onValueChanged.AddListener(OnFireAssistChanged);
        _speedAssistToggle.onValueChanged.AddListener(OnHyperSpeedChanged);
        // The developer settings button is wired only when dev features are enabled and is hidden
        // otherwise.
        if (DriveEngineContext.sInstance.AreDevFeaturesEnabled()) {
            _devButton.onClick.AddListener(delegate {
                NavigationController.Push("dev_settings");
            });
        }else {
            _devButton.gameObject.SetActive(false);
        }

        // The support address ends with the region's URL code, except that German-language locales
        // use de whatever their region.
        string urlSuffix = _region.UrlCode;
        _supportUrl = "http://support.example/hc/";
        if (_region.Language == Language.de){
            urlSuffix = "de";
        }
        _supportUrl += urlSuffix;

        _supportButton.onClick.AddListener(delegate {
            GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
            Application.OpenURL(_supportUrl);
        });
        _acknowledgementsButton.onClick.AddListener(delegate {
            GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
                NavigationController.Segue("acknowledgements");
        });

        _ProfileButton.onClick.AddListener(delegate { NavigationController.Push("profile_storyboard"); });
        _ContentPacksButton.onClick.AddListener(OnContentPacksButton);

        _DeleteAllButton.onClick.AddListener(OnDeleteAllButton);
        _GetAllButton.onClick.AddListener(OnGetAllButton);
        _PauseButton.onClick.AddListener(OnPauseButton);

        _ContentPacksButton.gameObject.SetActive(true);

        // This runs after the slider and toggle values are set above.
        UpdatePageVisibility();

        _versionLabel.text = string.Format(Localization.Get("settingsScreen.appVersion"), ApplicationServices.GetAppDisplayVersion());
        string deviceid = ApplicationServices.GetDeviceID();
        // Keeps the first character plus the ten characters starting at index 8, so the ID must be
        // at least 18 characters long. For example, ABCDEFGH0123456789XYZ gives A0123456789.
        deviceid = deviceid.Substring(0, 1) + deviceid.Substring(8, 10);
        _deviceIdLabel.text = string.Format(Localization.Get("settingsScreen.deviceId"), deviceid);
    }

    protected override void WillTransitionOut()
    {
        UnregisterCallbacks(); 
    }

    /// <summary>
    /// On Home it sets None and pops the screen. On DynamicDownload it returns to Home and
    /// refreshes the visibility instead of leaving.
    /// </summary>
    void NavigationControllerBackPressed()
    {
        if (_State == States.Home){
            _State = States.None;
            NavigationController.Pop();
        }else{
            _State = States.Home;
            UpdatePageVisibility();
        }
    }

    void RegisterCallbacks()
    {
        ApplicationServices.AssetService.OnAssetsUpdated += OnAssetsUpdated;
    }

    void UnregisterCallbacks()
    {
        ApplicationServices.AssetService.OnAssetsUpdated -= OnAssetsUpdated;
    }

    /// <summary>
    /// Runs every frame but does work only on the content-packs page once the manifest is loaded,
    /// re-querying the asset service for all listed projects each time.
    /// </summary>
    void Update()
    {
        if(_State == States.DynamicDownload && _DownloadManifest != null)
        {
            List<string> projectsToQuery = AssetService.GetProjectNamesFromManifestObjs(_DownloadManifest.ProjectsToDisplayAndOrder);

            AssetService assetService = ApplicationServices.AssetService;

            int downloadingCount = assetService.GetDownloadingCountForProjects(projectsToQuery);
            // Progress is the size on disk divided by the size on server across the listed
            // projects, and it is passed to the bar with the localized downloading label.
            float progress = assetService.GetSizeOnDiskForProjects(projectsToQuery) / assetService.GetSizeOnServerForProjects(projectsToQuery);
            _DownloadProgressBar.Show(downloadingCount > 0);
            string listeningText = Localization.Get("settingsScreen.downloading");
            _DownloadProgressBar.UpdateValue(listeningText, progress);

            // Pause and Get All are never shown together: Pause shows while any project is
            // downloading, and Get All shows when none is.
            _PauseButton.gameObject.SetActive(downloadingCount > 0);
            _GetAllButton.gameObject.SetActive(downloadingCount == 0);

            // Get All stays interactable until the disk size matches the server size. Delete All
            // needs no active download and at least one downloaded project.
            _GetAllButton.interactable = !(assetService.GetSizeOnDiskForProjects(projectsToQuery) == assetService.GetSizeOnServerForProjects(projectsToQuery));
            _DeleteAllButton.interactable = (downloadingCount == 0 && assetService.GetDownloadedCountForProjects(projectsToQuery) > 0);

            // The Get All label switches to the resume text whenever any listed project has a
            // paused download.
            _GetAllButton.GetComponentInChildren<Text>().text = assetService.GetDownloadingPausedCountForProjects(projectsToQuery) > 0? Localization.Get("cyvavioButton.resume") : Localization.Get("settingsScreen.getAll");
        }
    }

    /// <summary>
    /// As a coroutine it runs synchronously up to its first yield, so _DownloadManifest is already
    /// set when StartCoroutine returns to OnContentPacksButton.
    /// </summary>
    private IEnumerator UpdateDynamicDownloadUI()
    {
        _DownloadManifest = DynamicDownloadManifestScriptableObject.Instance;

        AssetService assetService = ApplicationServices.AssetService;

        // Registers every manifest project with the asset service before waiting on their status
        // entries below.
        for( int i = 0; i < _DownloadManifest.ProjectsToDisplayAndOrder.Count; ++i)
        {
            assetService.RegisterProject(_DownloadManifest.ProjectsToDisplayAndOrder[i].ProjectName);
        }

        // Yields one frame at a time until the status map holds as many entries as the service's
        // total project count, so the lookups below find an entry for each project.
        while(assetService.RamsProjectTotalCount != (ulong)assetService.RamsProjectStatusMap.Count)
        {
            yield return null;
        }

        // Destroys elements from an earlier visit, so reopening the page does not duplicate the
        // list.
        for(int i = 0; i < _GeneratedElements.Count; ++i)
        {
            UnityEngine.Object.Destroy(_GeneratedElements[i]);
        }
        _GeneratedElements.Clear();

        for(int i = 0; i < _DownloadManifest.ProjectsToDisplayAndOrder.Count; ++i)
        {
            RamsProjectStatus status = assetService.RamsProjectStatusMap[_DownloadManifest.ProjectsToDisplayAndOrder[i].ProjectName];


            // Each element goes under the scroll content in manifest order, with its position,
            // scale and rotation reset, and is initialised with the project's status name.
            GameObject genUnit = (GameObject)UnityEngine.Object.Instantiate(_PackElementPrefab);
            genUnit.transform.parent = _PacksScrollRect.content.transform;
            genUnit.transform.localPosition = UnityEngine.Vector3.zero;
            genUnit.transform.localScale = UnityEngine.Vector3.one;
            genUnit.transform.localRotation = UnityEngine.Quaternion.identity;
            genUnit.SetActive(true);

            DynamicDownload_ElementView element = genUnit.GetComponent<DynamicDownload_ElementView>();
            element.Initialize(status.name);

            assetService.RegisterProject(_DownloadManifest.ProjectsToDisplayAndOrder[i].ProjectName);

            _GeneratedElements.Add(genUnit);
        }

        // Sizes the content to one grid cell per project so the scroll range fits the list. For
        // example, 5 projects with 120-unit cells give a height of 600.
        RectTransform rt = _PacksScrollRect.content.GetComponent<RectTransform>();
        Vector2 size = rt.sizeDelta;

        float yGridSize = _PacksScrollRect.content.GetComponent<GridLayoutGroup>().cellSize.y;
        size.y = _DownloadManifest.ProjectsToDisplayAndOrder.Count * yGridSize;

        rt.sizeDelta = size;
        
    }

    /// <summary>
    /// Called after every state change to show the root object for _State and set the navbar title.
    /// The title update is skipped when there is no NavigationController.
    /// </summary>
    private void UpdatePageVisibility()
    {
        _RootDynamicDownloadGameObj.SetActive(_State == States.DynamicDownload);
        _RootHomeGameObj.SetActive(_State == States.Home);

        if(NavigationController != null)
        {
            (NavigationController.ForegroundView.GetSubview("navbar") as sb_NavBar).TitleText.text = (_State == States.DynamicDownload)? Localization.Get("settingsScreen.contentPacksTitle") : Localization.Get("settingsScreen.viewTitle");
        }
    }

    /// <summary>
    /// Collects the project names in manifest order and passes them, with the action type and the
    /// Settings sender, to a dynamic_download subview added over the foreground view.
    /// </summary>
    private void OpenConfirmModal(Cyvavio.DynamicDownload.Types type)
    {
        List<string> downloadPackProjectList = new List<string>();
        for( int i = 0; i < _DownloadManifest.ProjectsToDisplayAndOrder.Count; ++i )
        {
            downloadPackProjectList.Add(_DownloadManifest.ProjectsToDisplayAndOrder[i].ProjectName);
        }

        DynamicDownload_ViewController view = NavigationController.ForegroundView.AddSubview("dynamic_download", Cyvavio.Core.UI.Navigation.Animation.FadeIn, true) as DynamicDownload_ViewController;
        view.Initialize(type, downloadPackProjectList, SenderTypes.Settings);
    }

    /// <summary>
    /// Clears CanShowNoInternetPopUp before creating the popup, so further fetch errors raise no
    /// more popups while the flag stays false.
    /// </summary>
    private void ShowNoInternetPopUp()
    {
        Cyvavio.UI.PopUp.sInstance.CanShowNoInternetPopUp = false;
        List<string> noInternetPopUpArgs = new List<string>();
        noInternetPopUpArgs.Add(GenericOk_PopUp.kDisplayTextArgsKey + Localization.Get("store.error.noInternet"));
        Cyvavio.UI.PopUp.sInstance.Create<GenericOk_PopUp>(true, noInternetPopUpArgs.ToArray());
    }

    void OnMusicVolumeChanged(float newValue)
    {
        // Converts back to 0–100 with truncation, so a slider at 0.756 stores 75.
        Cyvavio.Audio.GameAudioClient.VolumeMusic = (byte)(newValue * 100f);
    }

    void OnVoiceVolumeChanged(float newValue)
    {
        Cyvavio.Audio.GameAudioClient.VolumeVoice = (byte)(newValue * 100f);
    }

    void OnDataCollectionChanged(bool newValue)
    {
        // Logs the new state as checked or unchecked before applying it.
        DAS.Event("ui.settings.toggle_opt_out",
        newValue == false ? "unchecked" : "checked");
        DataReportingHelper.SetIsEnabled(newValue);
    }

    void OnVibrationChanged(bool newValue)
    {
        DAS.Event("ui.settings.toggle_vibration",
        newValue == false ? "unchecked" : "checked");
        GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
        VibrationHelper.SetIsEnabled(newValue);
        // Vibrates once when the setting is turned on, giving immediate feedback.
        if (newValue) {
            VibrationHelper.Vibrate();
        }
    }

    void OnFireAssistChanged(bool newValue)
    {
        DAS.Event("ui.settings.toggle_fireassist",
        newValue == false ? "unchecked" : "checked");
        GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
        // The local profile is edited first, so the SendPlayerSettings call after it sees the new
        // value.
        ProfileData localProfile = ApplicationServices.ProfileService.GetLocalProfile();
        localProfile.PlayerSettings.fireAssistEnabled = newValue;
        ApplicationServices.ProfileService.SendPlayerSettings();
    }

    void OnHyperSpeedChanged(bool newValue)
    {
        DAS.Event("ui.settings.toggle_hyperspeed",
        newValue == false ? "unchecked" : "checked");
        AudioController.PostUIButtonAudioEvent(AudioController.UIButtonAudioEvent.SelectTiny);
        ProfileData localProfile = ApplicationServices.ProfileService.GetLocalProfile();
        localProfile.PlayerSettings.hyperSpeedEnabled = newValue;
        ApplicationServices.ProfileService.SendPlayerSettings();
    }

    private void OnContentPacksButton()
    {
        // The state changes before the coroutine starts and the page refreshes, so Update begins
        // polling and the content-packs page shows at once.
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
        for(int i = 0; i < _DownloadManifest.ProjectsToDisplayAndOrder.Count; ++i)
        {
            string projectToQueue = _DownloadManifest.ProjectsToDisplayAndOrder[i].ProjectName;
            // Sends StopFetching for every listed project, with None as the sender.
            assetService.SendRequestAssetUpdate(projectToQueue, Cyvavio.DriveEngine.AssetService.UpdateMode.StopFetching, SenderTypes.None);
        }
    }

    private void OnAssetsUpdated(string projectName, AssetService.ProjectStatus status)
    {
        // Ignored until the manifest is loaded. The popup appears only for fetch errors on listed
        // projects, and only while CanShowNoInternetPopUp allows it.
        if(_DownloadManifest != null)
        {
            List<string> projectsInQuestion = AssetService.GetProjectNamesFromManifestObjs(_DownloadManifest.ProjectsToDisplayAndOrder);

            if(projectsInQuestion.Contains(projectName) && 
               status == AssetService.ProjectStatus.ErrorFetchingAssets &&
               Cyvavio.UI.PopUp.sInstance.CanShowNoInternetPopUp)
            {
                ShowNoInternetPopUp();
            }
        }
    }
}
