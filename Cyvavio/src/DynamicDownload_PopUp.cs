/*
 * Runs a confirmation popup that either downloads or deletes a set of asset projects. Initialize
 * parses "key+value" args into a type, a project list and a sender type. OnEnable then registers
 * the projects and waits for their status before filling in the texts and buttons. Button handlers
 * send update or delete requests to the asset service. Update drives the progress bar and closes
 * the popup once the downloads it saw have ended. Error events from the service can raise a
 * no-internet popup, and a shared flag on the popup manager keeps that popup from repeating.
 */
using System.Collections;
using System.Collections.Generic;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class DynamicDownload_PopUp : PopUpComponent
{
  [SerializeField] GameObject _RootConfirmDownloadGameObj;
  [SerializeField] GameObject _RootConfirmDeleteGameObj;
  [SerializeField] GameObject _RootPackNameTextGameObj;
  [SerializeField] DynamicDownload_ProgressBar _DownloadProgressBar;
  [SerializeField] OverdriveButton _StartDownloadButton;
  [SerializeField] OverdriveButton _PauseDownloadButton;
  [SerializeField] OverdriveButton _CloseButton;
  [SerializeField] OverdriveButton _DeleteAllButton;
  [SerializeField] OverdriveButton _CancelAllButton;

  [SerializeField] OverdriveText _TitleText;
  [SerializeField] OverdriveText _DownloadInfoText1;
  [SerializeField] OverdriveText _DeleteInfoText1;
  [SerializeField] OverdriveText _DeleteInfoText2;
  [SerializeField] OverdriveText _DeleteInfoText3;
  [SerializeField] OverdriveText _WarningText;
  [SerializeField] OverdriveText _PackNameText;

  /// <summary>
  /// Prefixes for the popup's string args; the value follows the prefix directly. ParseArgs
  /// compares them against lowercased args, so they must stay lowercase to match.
  /// </summary>
  public static readonly string  _kTypeArgsKey   = "<type>";
  public static readonly string  _kProjectNameArgsKey   = "<project-name>";
  public static readonly string  _kSenderTypeArgsKey   = "<sender-type>";

  Cyvavio.DynamicDownload.Types _Type;
  List<string> _ProjectNames = new List<string>();
  Cyvavio.DynamicDownload.SenderTypes _SenderType;
  /// <summary>
  /// Latch that is set once any listed project is seen downloading. It stops Update from closing
  /// the popup before the first download has been reported.
  /// </summary>
  bool _StartedDownload = false;

  /// <summary>
  /// Each listener added here is removed in OnDisable, so re-enabling the popup does not stack
  /// handlers. The cancel button reuses the close handler.
  /// </summary>
  void OnEnable()
  {
    _StartDownloadButton.onClick.AddListener(OnStartDownloadButton);
    _CloseButton.onClick.AddListener(OnCloseButton);
    _DeleteAllButton.onClick.AddListener(OnDeleteButton);
    _CancelAllButton.onClick.AddListener(OnCloseButton);
    _PauseDownloadButton.onClick.AddListener(OnPauseButton);
    Cyvavio.ApplicationServices.AssetService.OnAssetsUpdated += OnAssetsUpdated;
    // The coroutine's registration loop runs at once, so _ProjectNames must already be filled by
    // Initialize when the popup is enabled.
    StartCoroutine(UpdateTypeSpecificDisplayElements());
  }

  void OnDisable()
  {
    _StartDownloadButton.onClick.RemoveListener(OnStartDownloadButton);
    _CloseButton.onClick.RemoveListener(OnCloseButton);
    _DeleteAllButton.onClick.RemoveListener(OnDeleteButton);
    _CancelAllButton.onClick.RemoveListener(OnCloseButton);
    _PauseDownloadButton.onClick.RemoveListener(OnPauseButton);
    Cyvavio.ApplicationServices.AssetService.OnAssetsUpdated -= OnAssetsUpdated;
  }

  /// <summary>
  /// Runs only while the progress bar is shown. Progress is disk size divided by server size: 30 MB
  /// of 120 MB gives 0.25.
  /// </summary>
  void Update()
  {
    if (_DownloadProgressBar.IsVisible)
    {
      AssetService assetService = Cyvavio.ApplicationServices.AssetService;
      float percentage = assetService.GetSizeOnDiskForProjects(_ProjectNames) / assetService.GetSizeOnServerForProjects(_ProjectNames);
      string message = Localization.Get("settingsScreen.downloading");
      _DownloadProgressBar.UpdateValue(message, percentage);
      if (assetService.GetDownloadingCountForProjects(_ProjectNames) != 0)
      {
        _StartedDownload = true;
      }
      if (_StartedDownload == true)
      {
        // The popup closes only after a download was seen and no project is either downloading or
        // paused. A paused set therefore keeps the popup open.
        if (assetService.GetDownloadingCountForProjects(_ProjectNames) == 0 && assetService.GetDownloadingPausedCountForProjects(_ProjectNames) == 0)
        {
          Kill();
        }
      }
    }
  }

  public override void Initialize()
  {
    ParseArgs();
  }

  /// <summary>
  /// Registers each project with the asset service, then waits one frame at a time until the status
  /// map holds as many entries as the service's total count. The status map is indexed directly
  /// after that, so the wait must come first.
  /// </summary>
  IEnumerator UpdateTypeSpecificDisplayElements()
  {
    for (int i = 0; i < _ProjectNames.Count; i++)
    {
      Cyvavio.ApplicationServices.AssetService.RegisterProject(_ProjectNames[i]);
    }

    while (Cyvavio.ApplicationServices.AssetService.RamsProjectTotalCount != (ulong)Cyvavio.ApplicationServices.AssetService.RamsProjectStatusMap.Count)
    {
      yield return null;
    }

    _RootConfirmDeleteGameObj.SetActive(_Type == Cyvavio.DynamicDownload.Types.Delete);
    _RootConfirmDownloadGameObj.SetActive(_Type == Cyvavio.DynamicDownload.Types.Download);
    // The pack-name row is always hidden, even though the sender switch below still writes
    // _PackNameText.
    _RootPackNameTextGameObj.SetActive(false);

    switch (_Type)
    {
    case Cyvavio.DynamicDownload.Types.Delete:
      {

        _TitleText.text = Localization.Get("dynamicDownload.deleteTitle");

        // Lists only the projects that are committed, joined with ", ". The separator depends on
        // the index in the full list, not on whether a later project is also committed.
        string packNamesString = string.Empty;
        for (int i = 0; i < _ProjectNames.Count; i++)
        {
          if (Cyvavio.ApplicationServices.AssetService.RamsProjectStatusMap[_ProjectNames[i]].state == Cyvavio.DriveEngine.AssetService.RamsProjectState.Committed)
          {
            packNamesString += Cyvavio.ApplicationServices.AssetService.RamsProjectStatusMap[_ProjectNames[i]].displayName;
            if (i != _ProjectNames.Count - 1)
            {
              packNamesString += ", ";
            }
          }
        }

        _DeleteInfoText1.text = Localization.Get("dynamicDownload.deleteInfo1");
        _DeleteInfoText2.text = packNamesString;
        _DeleteInfoText3.text = Localization.Get("dynamicDownload.deleteInfo2");
        _WarningText.text = Localization.Get("dynamicDownload.deleteWarning");
        break;
      }
    case Cyvavio.DynamicDownload.Types.Download:
      {
        // If downloads are already running, the popup opens straight into progress mode with a
        // pause button. Otherwise it shows the start button and the remaining size.
        int downloadingCount = Cyvavio.ApplicationServices.AssetService.GetDownloadingCountForProjects(_ProjectNames);
        if (downloadingCount > 0)
        {
          _DownloadProgressBar.Show(true);
          _StartDownloadButton.gameObject.SetActive(false);
          _PauseDownloadButton.gameObject.SetActive(true);

          _DownloadInfoText1.text = Localization.Get("dynamicDownload.downloadInfo2");
          _WarningText.text = string.Empty;
        }
        else
        {
          _StartDownloadButton.gameObject.SetActive(true);
          _PauseDownloadButton.gameObject.SetActive(false);

          _TitleText.text = Localization.Get("dynamicDownload.downloadAllTitle");
          _DownloadInfoText1.text = Localization.Get("dynamicDownload.downloadInfo1");
          // Remaining bytes are server size minus disk size: 200 MB minus 50 MB shows 150 MB.
          float downloadSize = Cyvavio.ApplicationServices.AssetService.GetSizeOnServerForProjects(_ProjectNames) - Cyvavio.ApplicationServices.AssetService.GetSizeOnDiskForProjects(_ProjectNames);
          _WarningText.text = "(" + Localization.Get("dynamicDownload.downloadWarning") + Cyvavio.StringUtils.BytesToHumanReadableString(downloadSize) + ")";
          _StartDownloadButton.GetComponentInChildren<Text>().text = Localization.Get("dynamicDownload.startDownload");
        }
        break;
      }
    default: break;
    }

    // Runs after the type switch, so for chapter and commander senders this title replaces the one
    // set above. It reads the first project name, so the list needs at least one entry.
    switch (_SenderType)
    {
    case Cyvavio.DynamicDownload.SenderTypes.ChapterSelect:
    case Cyvavio.DynamicDownload.SenderTypes.CommanderSelect:
      {
        _PackNameText.text = Cyvavio.ApplicationServices.AssetService.RamsProjectStatusMap[_ProjectNames[0]].displayName;
        _TitleText.text = Localization.Get("dynamicDownload.downloadSingleTitle");
        break;
      }
    default: break;
    }
  }

  /// <summary>
  /// Sends one update request per project, each tagged with the sender type. Deletes, by contrast,
  /// go out as a single call with the whole list.
  /// </summary>
  private void SendRequest(Cyvavio.DriveEngine.AssetService.UpdateMode mode)
  {
    for (int i = 0; i < _ProjectNames.Count; i++)
    {
      Cyvavio.ApplicationServices.AssetService.SendRequestAssetUpdate(_ProjectNames[i], mode, _SenderType);
    }
  }

  private void SendDeleteRequest()
  {
    Cyvavio.ApplicationServices.AssetService.SendRequestAssetDelete(_ProjectNames);
  }

  /// <summary>
  /// Matching is by lowercased prefix, so keys are case-insensitive. Every project-name arg appends
  /// to the list, duplicates included. int.Parse throws on a type or sender value that is not
  /// numeric, and unmatched args are only logged.
  /// </summary>
  private void ParseArgs()
  {
    if (args != null)
    {
      for (int i = 0; i < args.Length; i++)
      {
        string argToLower = args[i].ToLower();
        if (argToLower.StartsWith(_kTypeArgsKey))
        {
          int rawValue = int.Parse(GetArgValue(args[i], _kTypeArgsKey));
          _Type = (Cyvavio.DynamicDownload.Types)rawValue;
        }
        else if (argToLower.StartsWith(_kProjectNameArgsKey))
        {
          _ProjectNames.Add(GetArgValue(args[i], _kProjectNameArgsKey));
        }
        else if (argToLower.StartsWith(_kSenderTypeArgsKey))
        {
          int rawValue = int.Parse(GetArgValue(args[i], _kSenderTypeArgsKey));
          _SenderType = (Cyvavio.DynamicDownload.SenderTypes)rawValue;
        }
        else { DAS.Warn(this.ToString() + ".ParseArgs", "failed to match the arg: " + argToLower); }
      }
    }
  }

  /// <summary>
  /// Clears the manager's flag so OnAssetsUpdated does not open further no-internet popups.
  /// OnStartDownloadButton sets it again before the next fetch.
  /// </summary>
  private void ShowNoInternetPopUp()
  {
    Cyvavio.UI.PopUp.sInstance.CanShowNoInternetPopUp = false;
    List<string> newArgs = new List<string>();
    newArgs.Add(GenericOk_PopUp.kDisplayTextArgsKey + Localization.Get("store.error.noInternet"));
    Cyvavio.UI.PopUp.sInstance.Create<GenericOk_PopUp>(true, newArgs.ToArray());
  }

  private void ShowNotEnoughSpacePopUp()
  {
    List<string> newArgs = new List<string>();
    newArgs.Add(GenericOk_PopUp.kDisplayTextArgsKey + Localization.Get("dynamicDownload.error.diskSpace"));
    Cyvavio.UI.PopUp.sInstance.Create<GenericOk_PopUp>(true, newArgs.ToArray());
  }

  /// <summary>
  /// Connectivity is checked before disk space, so an offline device gets the no-internet message
  /// even when space is short. The space needed is the same server-minus-disk difference shown in
  /// the warning text.
  /// </summary>
  private void OnStartDownloadButton()
  {
    float sizeRequired = Cyvavio.ApplicationServices.AssetService.GetSizeOnServerForProjects(_ProjectNames) - Cyvavio.ApplicationServices.AssetService.GetSizeOnDiskForProjects(_ProjectNames);
    if (Application.internetReachability == NetworkReachability.NotReachable)
    {
      ShowNoInternetPopUp();
    }
    else if (Cyvavio.ApplicationServices.GetFreeDiskSpaceForRAMSAssets() < sizeRequired)
    {
      ShowNotEnoughSpacePopUp();
    }
    else
    {
      Cyvavio.UI.PopUp.sInstance.CanShowNoInternetPopUp = true;
      SendRequest(Cyvavio.DriveEngine.AssetService.UpdateMode.FetchAssets);
      // Chapter and commander senders keep the popup open and switch it to progress mode. Settings
      // closes it. Any other sender leaves the start button in place after the request is sent.
      if (_SenderType == Cyvavio.DynamicDownload.SenderTypes.ChapterSelect || _SenderType == Cyvavio.DynamicDownload.SenderTypes.CommanderSelect)
      {
        _DownloadProgressBar.Show(true);
        _StartDownloadButton.gameObject.SetActive(false);
        _PauseDownloadButton.gameObject.SetActive(true);
        _DownloadInfoText1.text = Localization.Get("dynamicDownload.downloadInfo2");
      }
      else if (_SenderType == Cyvavio.DynamicDownload.SenderTypes.Settings)
      {
        Kill();
      }
    }
  }

  private void OnCloseButton()
  {
    Kill();
  }

  private void OnDeleteButton()
  {
    SendDeleteRequest();
    Kill();
  }

  /// <summary>
  /// Sends a stop request for every project and restores the start-button state with a fresh
  /// remaining-size figure. The progress bar is left visible, so Update keeps running its close
  /// check.
  /// </summary>
  private void OnPauseButton()
  {
    SendRequest(Cyvavio.DriveEngine.AssetService.UpdateMode.StopFetching);
    _StartDownloadButton.gameObject.SetActive(true);
    _PauseDownloadButton.gameObject.SetActive(false);

    _DownloadInfoText1.text = Localization.Get("dynamicDownload.downloadInfo1");
    float downloadSize = Cyvavio.ApplicationServices.AssetService.GetSizeOnServerForProjects(_ProjectNames) - Cyvavio.ApplicationServices.AssetService.GetSizeOnDiskForProjects(_ProjectNames);
    _WarningText.text = "(" + Localization.Get("dynamicDownload.downloadWarning") + Cyvavio.StringUtils.BytesToHumanReadableString(downloadSize) + ")";
    _StartDownloadButton.GetComponentInChildren<Text>().text = Localization.Get("dynamicDownload.startDownload");
  }

  /// <summary>
  /// Reacts only to fetch errors for this popup's projects, and only while the shared flag allows
  /// another no-internet popup.
  /// </summary>
  private void OnAssetsUpdated(string projectName, AssetService.ProjectStatus status)
  {
    if (_ProjectNames.Contains(projectName)
        && status == AssetService.ProjectStatus.ErrorFetchingAssets
        && Cyvavio.UI.PopUp.sInstance.CanShowNoInternetPopUp == true)
    {
      ShowNoInternetPopUp();
    }
  }
}
