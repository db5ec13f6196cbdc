/*
 * Shows one asset project's download state as a row: its display name, a downloaded or downloading
 * icon, and a fill bar. Initialize draws the row from the asset service's status map and then
 * starts polling every 0.1 s. OnUnload stops the polling.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

public class DynamicDownload_ElementView : Cyvavio.Core.UI.Navigation.View
{
  [SerializeField] OverdriveText _TitleText;
  [SerializeField] OverdriveImage _DownloadedImage;
  [SerializeField] OverdriveImage _DownloadingImage;
  [SerializeField] OverdriveImage _DownloadingFillImage;

  string _ProjectName;

  /// <summary>
  /// projectName must be a key in RamsProjectStatusMap, because both this method and UpdateUI index
  /// the map with it directly.
  /// </summary>
  public void Initialize(string projectName)
  {
    _ProjectName = projectName;
    var statusData = Cyvavio.ApplicationServices.AssetService.RamsProjectStatusMap[projectName];
    _TitleText.text = statusData.displayName;
    // The downloaded icon and the downloading icon use exactly opposite conditions, so exactly one
    // of them is visible. A committed project that is fetching assets again counts as downloading.
    _DownloadedImage.gameObject.SetActive(statusData.state == Cyvavio.DriveEngine.AssetService.RamsProjectState.Committed
                                          && statusData.updateStatus != Cyvavio.DriveEngine.AssetService.RamsProjectUpdateStatus.FetchingAssets);
    _DownloadingImage.gameObject.SetActive(statusData.state != Cyvavio.DriveEngine.AssetService.RamsProjectState.Committed
                                           || statusData.updateStatus == Cyvavio.DriveEngine.AssetService.RamsProjectUpdateStatus.FetchingAssets);
    // downloadPercentage is on a 0–100 scale and fillAmount is on a 0–1 scale, so a value of 45
    // becomes 0.45.
    _DownloadingFillImage.fillAmount = statusData.downloadPercentage / 100.0f;
    // The first call comes 0.1 s after this one and then repeats every 0.1 s. The call is by name,
    // so renaming UpdateUI would silently stop the refresh.
    InvokeRepeating("UpdateUI", 0.1f, 0.1f);
  }
  /// <summary>
  /// Uses the same icon and fill rules as Initialize, re-read from the status map on each tick.
  /// </summary>
  void UpdateUI()
  {
    var statusData = Cyvavio.ApplicationServices.AssetService.RamsProjectStatusMap[_ProjectName];
    _DownloadedImage.gameObject.SetActive(statusData.state == Cyvavio.DriveEngine.AssetService.RamsProjectState.Committed
                                          && statusData.updateStatus != Cyvavio.DriveEngine.AssetService.RamsProjectUpdateStatus.FetchingAssets);
    _DownloadingImage.gameObject.SetActive(statusData.state != Cyvavio.DriveEngine.AssetService.RamsProjectState.Committed
                                           || statusData.updateStatus == Cyvavio.DriveEngine.AssetService.RamsProjectUpdateStatus.FetchingAssets);
    _DownloadingFillImage.fillAmount = statusData.downloadPercentage / 100.0f;
  }

  protected override void OnUnload()
  {
    CancelInvoke("UpdateUI");
  }
}
