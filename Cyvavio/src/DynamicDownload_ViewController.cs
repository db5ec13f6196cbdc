/*
 * Shows a popup that asks the user to confirm downloading or deleting a set of asset projects, and
 * tracks download progress. Initialize stores the mode, project list and sender, then starts a
 * coroutine that registers each project with the asset service, waits for registration, and sets
 * up which panels, buttons and texts are shown. Button listeners and the asset-update handler are
 * attached in WillTransitionIn and detached in WillTransitionOut. While the progress bar is
 * visible, Update compares disk and server sizes every frame and removes the "dynamic_download"
 * subview once downloads have run and then stopped. Start and pause send fetch or stop requests
 * per project, while delete sends one request for the whole list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.DynamicDownload;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class DynamicDownload_ViewController : View {
  #pragma warning disable 649
  /// <summary>
  /// Root of the delete-confirmation panel, active only when _Type is Delete once registration has
  /// finished.
  /// </summary>
  [SerializeField] GameObject         _RootConfirmDownloadGameObj;
  [SerializeField] GameObject         _RootConfirmDeleteGameObj;
  [SerializeField] GameObject         _RootPackNameTextGameObj;
      
  [SerializeField] DynamicDownload_ProgressBar     _DownloadProgressBar;
  
  [SerializeField] OverdriveButton    _StartDownloadButton;
  [SerializeField] OverdriveButton    _PauseDownloadButton;
  [SerializeField] OverdriveButton    _CloseButton;
  [SerializeField] OverdriveButton    _DeleteAllButton;
  [SerializeField] OverdriveButton    _CancelAllButton;
  
  [SerializeField] OverdriveText      _TitleText;
  [SerializeField] OverdriveText      _DownloadInfoText1;
  [SerializeField] OverdriveText      _DeleteInfoText1;
  [SerializeField] OverdriveText      _DeleteInfoText2;
  [SerializeField] OverdriveText      _DeleteInfoText3;
  [SerializeField] OverdriveText      _WarningText;
  [SerializeField] OverdriveText      _PackNameText;
  
  #pragma warning restore 649
  
  /// <summary>
  /// Set by Initialize and used to pick between the delete and download layouts.
  /// </summary>
  Types _Type;
  /// <summary>
  /// Screen that opened the popup: chapter and commander select get the single-pack title and pack
  /// name, and Settings closes the popup right after a download is started.
  /// </summary>
  SenderTypes _SenderType;
  /// <summary>
  /// Set once any frame sees an active download for these projects and never cleared here, so
  /// Update closes the popup only after a download has been seen running and then drained.
  /// </summary>
  bool _StartedDownload = false;
  
  /// <summary>
  /// Projects used by every size query, request and status lookup; Initialize replaces the list
  /// reference.
  /// </summary>
  List<string> _ProjectNames = new List<string>();
  
  public static readonly string _kTypeArgsKey = "<type>";
  public static readonly string _kProjectNameArgsKey = "<project-name>";
  public static readonly string _kSenderTypeArgsKey = "<sender-type>";
  
  /// <summary>
  /// Fade animation passed to every removal of the popup; assigned in WillTransitionIn.
  /// </summary>
  Cyvavio.Core.UI.Navigation.Animation fadeOutAnim;
  
  /// <summary>
  /// Stores the arguments before starting the coroutine, because the coroutine reads all three
  /// fields.
  /// </summary>
  public void Initialize(Types type, List<string> projectNames, SenderTypes senderType) {
    _Type = type;
    _ProjectNames = projectNames;
    _SenderType = senderType;
    
    StartCoroutine(this.UpdateTypeSpecificDisplayElements());
  }
  
  protected override void WillTransitionIn() {
    fadeOutAnim = Cyvavio.Core.UI.Navigation.Animation.FadeOut;
    
    _StartDownloadButton.onClick.AddListener(OnStartDownloadButton);
    _CloseButton.onClick.AddListener(OnCloseButton);
    _DeleteAllButton.onClick.AddListener(OnDeleteButton);
    // The cancel button shares the close handler, so cancelling closes the popup without sending
    // any request.
    _CancelAllButton.onClick.AddListener(OnCloseButton);
    _PauseDownloadButton.onClick.AddListener(OnPauseButton);
    // Paired with the unsubscribe in WillTransitionOut so error popups are not raised for this
    // view after it leaves.
    ApplicationServices.AssetService.OnAssetsUpdated += OnAssetsUpdated;
  }
  
  protected override void WillTransitionOut() {
    _StartDownloadButton.onClick.RemoveListener(OnStartDownloadButton);
    _CloseButton.onClick.RemoveListener(OnCloseButton);
    _DeleteAllButton.onClick.RemoveListener(OnDeleteButton);
    _CancelAllButton.onClick.RemoveListener(OnCloseButton);
    _PauseDownloadButton.onClick.RemoveListener(OnPauseButton);
    ApplicationServices.AssetService.OnAssetsUpdated -= OnAssetsUpdated;
  }
  
  void Update() {
    if (_DownloadProgressBar.IsVisible) {
      AssetService assetService = ApplicationServices.AssetService;
      float curBytes = assetService.GetSizeOnDiskForProjects(_ProjectNames);
      float totalBytes = assetService.GetSizeOnServerForProjects(_ProjectNames);
      // Progress is the share of the server size already on disk; for example, 30 MB on disk of
      // 120 MB on the server gives 0.25.
      float progressVal = curBytes / totalBytes;
      
      string titleText = Localization.Get("settingsScreen.downloading");
      _DownloadProgressBar.UpdateValue(titleText, progressVal);
      
      // keep track of whether we've started the download or not so we can
      // close the popup when all assets are finished being downloaded
      if (assetService.GetDownloadingCountForProjects(_ProjectNames) != 0) {
        _StartedDownload = true;
      }
      // if we've started the download, we have no more downloads currently happening or pausing, and,
      // we have this projectName in our assets, we are done downloading the project.
      if (_StartedDownload && 
        assetService.GetDownloadingCountForProjects(_ProjectNames) == 0 &&
        assetService.GetDownloadingPausedCountForProjects(_ProjectNames) == 0) {
        // Closing needs zero active and zero paused downloads, so a paused download keeps the
        // popup open.
        NavigationController.ForegroundView.RemoveSubview("dynamic_download", fadeOutAnim);
      }
    }
  }
  
  IEnumerator UpdateTypeSpecificDisplayElements() {
    // register all of the projects
    for (int i = 0; i < _ProjectNames.Count; i++) {
      ApplicationServices.AssetService.RegisterProject(_ProjectNames[i]);
    }
    
    // block the updating of the UI components until registering is finished
    while (ApplicationServices.AssetService.RamsProjectTotalCount != (ulong)ApplicationServices.AssetService.RamsProjectStatusMap.Count) {
      yield return null;
    }
    
    // Exactly one of the two confirmation panels is active, chosen by _Type.
    _RootConfirmDeleteGameObj.SetActive(_Type == Types.Delete);
    _RootConfirmDownloadGameObj.SetActive(_Type == Types.Download);
    _RootPackNameTextGameObj.SetActive(_SenderType == SenderTypes.ChapterSelect || _SenderType == SenderTypes.CommanderSelect);
    
    switch (_Type) {
      case Types.Delete:
        _TitleText.text = Localization.Get("dynamicDownload.deleteTitle");
        
        // Builds a comma-separated list of only the Committed projects; for example, if two of
        // three are Committed with display names A and B, the text becomes "A, B".
        string bulletPointedProjects = string.Empty;
        for (int i = 0; i < _ProjectNames.Count; i++) {
          if (ApplicationServices.AssetService.RamsProjectStatusMap[_ProjectNames[i]].state == Cyvavio.DriveEngine.AssetService.RamsProjectState.Committed) {
            if (bulletPointedProjects.Length > 0) {
              bulletPointedProjects += ", ";
            }
            bulletPointedProjects += ApplicationServices.AssetService.RamsProjectStatusMap[_ProjectNames[i]].displayName;
          }
        }
        
        _DeleteInfoText1.text = Localization.Get("dynamicDownload.deleteInfo1");
        _DeleteInfoText2.text = bulletPointedProjects;
        _DeleteInfoText3.text = Localization.Get("dynamicDownload.deleteInfo2");
        _WarningText.text = Localization.Get("dynamicDownload.deleteWarning");
        break;
      case Types.Download:
        // If a download is already running, for example when the popup is reopened mid-download,
        // the popup shows progress and the pause button instead of the start prompt.
        if (ApplicationServices.AssetService.GetDownloadingCountForProjects(_ProjectNames) > 0) {
          _DownloadProgressBar.Show(true);
          
          _StartDownloadButton.gameObject.SetActive(false);
          _PauseDownloadButton.gameObject.SetActive(true);
          
          _DownloadInfoText1.text = Localization.Get("dynamicDownload.downloadInfo2");
          _WarningText.text = string.Empty;
        } else {
          _StartDownloadButton.gameObject.SetActive(true);
          _PauseDownloadButton.gameObject.SetActive(false);
          
          _TitleText.text = Localization.Get("dynamicDownload.downloadAllTitle");
          _DownloadInfoText1.text = Localization.Get("dynamicDownload.downloadInfo1");
          
          // Bytes still to fetch are the server size minus the disk size, shown in readable form
          // inside the warning.
          float diskSpace = ApplicationServices.AssetService.GetSizeOnServerForProjects(_ProjectNames) - ApplicationServices.AssetService.GetSizeOnDiskForProjects(_ProjectNames);
          _WarningText.text = "(" + Localization.Get("dynamicDownload.downloadWarning") + StringUtils.BytesToHumanReadableString(diskSpace) + ")";
          
          _StartDownloadButton.GetComponentInChildren<Text>().text = Localization.Get("dynamicDownload.startDownload");
        }
        break;
    }
    // Single-pack senders overwrite the title set above and show the first project's display name.
    switch (_SenderType) {
      case SenderTypes.ChapterSelect:
      case SenderTypes.CommanderSelect:
        _PackNameText.text = ApplicationServices.AssetService.RamsProjectStatusMap[_ProjectNames[0]].displayName;
        _TitleText.text = Localization.Get("dynamicDownload.downloadSingleTitle");
        break;
    }
  }
  
  /// <summary>
  /// Sends one update request per project, tagged with the sender type.
  /// </summary>
  void SendRequest(Cyvavio.DriveEngine.AssetService.UpdateMode mode) {
    for (int i = 0; i < _ProjectNames.Count; i++) {
      ApplicationServices.AssetService.SendRequestAssetUpdate(_ProjectNames[i], mode, _SenderType);
    }
  }
  
  void SendDeleteRequest() {
    ApplicationServices.AssetService.SendRequestAssetDelete(_ProjectNames);
  }
  
  void ShowNoInternetPopUp() {
    // Clearing the flag means OnAssetsUpdated shows no further no-internet popup until
    // OnStartDownloadButton sets it again.
    PopUp.sInstance.CanShowNoInternetPopUp = false;
    List<string> textArgs = new List<string>();
    textArgs.Add(GenericOk_PopUp.kDisplayTextArgsKey + Localization.Get("store.error.noInternet"));
    PopUp.sInstance.Create<GenericOk_PopUp>(true, textArgs.ToArray());
  }
  
  void ShowNotEnoughSpacePopUp() {
    List<string> textArgs = new List<string>();
    textArgs.Add(GenericOk_PopUp.kDisplayTextArgsKey + Localization.Get("dynamicDownload.error.diskSpace"));
    PopUp.sInstance.Create<GenericOk_PopUp>(true, textArgs.ToArray());
  }
  
  /// <summary>
  /// Checks reachability first, then free space against the remaining bytes; either failure shows a
  /// popup and sends no request.
  /// </summary>
  void OnStartDownloadButton() {
    float bytesLeft = ApplicationServices.AssetService.GetSizeOnServerForProjects(_ProjectNames) - ApplicationServices.AssetService.GetSizeOnDiskForProjects(_ProjectNames);
    if (Application.internetReachability == NetworkReachability.NotReachable) {
      ShowNoInternetPopUp();
      return;
    }
    
    // we don't have enough disk space on the device
    if (ApplicationServices.GetFreeDiskSpaceForRAMSAssets() < bytesLeft) {
      ShowNotEnoughSpacePopUp();
      return;
    }
    
    // if we open this pop-up have internet, after downloading,
    // assume that we don't want to see the noInternet popup again when/if we have an error
    PopUp.sInstance.CanShowNoInternetPopUp = true;
    
    SendRequest(Cyvavio.DriveEngine.AssetService.UpdateMode.FetchAssets);
    // Single-pack senders switch the popup into progress mode so Update can close it when done;
    // Settings closes it at once.
    switch (_SenderType) {
      case SenderTypes.ChapterSelect:
      case SenderTypes.CommanderSelect:
        _DownloadProgressBar.Show(true);

        _StartDownloadButton.gameObject.SetActive(false);
        _PauseDownloadButton.gameObject.SetActive(true);

        _DownloadInfoText1.text = Localization.Get("dynamicDownload.downloadInfo2");
        break;
      case SenderTypes.Settings:
        // close the always allow popup if internet works
        // note that we can still get no internet from local hashing if the app
        // is rebooted before the downloads are finished
        NavigationController.ForegroundView.RemoveSubview("dynamic_download", fadeOutAnim);
        break;
    }
  }
  
  void OnCloseButton() {
    NavigationController.ForegroundView.RemoveSubview("dynamic_download", fadeOutAnim);
  }
  
  void OnDeleteButton() {
    SendDeleteRequest();
    NavigationController.ForegroundView.RemoveSubview("dynamic_download", fadeOutAnim);
  }
  
  /// <summary>
  /// Stops fetching for each project and restores the start layout, recomputing the remaining bytes
  /// since part of the data may already be on disk.
  /// </summary>
  void OnPauseButton() {
    SendRequest(Cyvavio.DriveEngine.AssetService.UpdateMode.StopFetching);
    
    _StartDownloadButton.gameObject.SetActive(true);
    _PauseDownloadButton.gameObject.SetActive(false);
    
    _DownloadInfoText1.text = Localization.Get("dynamicDownload.downloadInfo1");
    
    float diskSpace = ApplicationServices.AssetService.GetSizeOnServerForProjects(_ProjectNames) - ApplicationServices.AssetService.GetSizeOnDiskForProjects(_ProjectNames);
    _WarningText.text = "(" + Localization.Get("dynamicDownload.downloadWarning") + StringUtils.BytesToHumanReadableString(diskSpace) + ")";
    
    _StartDownloadButton.GetComponentInChildren<Text>().text = Localization.Get("dynamicDownload.startDownload");
  }
  
  /// <summary>
  /// Only fetch errors for this popup's own projects raise the popup, and because
  /// ShowNoInternetPopUp clears the flag, a burst of errors shows a single popup.
  /// </summary>
  void OnAssetsUpdated(string projectName, AssetService.ProjectStatus status) {
    if (_ProjectNames.Contains(projectName) &&
      status == AssetService.ProjectStatus.ErrorFetchingAssets &&
      PopUp.sInstance.CanShowNoInternetPopUp) {
      ShowNoInternetPopUp();
    }
  }
}
