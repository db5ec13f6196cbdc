/*
 * Displays one asset project's row in a developer view and forwards its two buttons to the owning
 * view controller. Its text and image widgets are exposed read-only for other code to fill.
 * Initialize stores the controller and project name, sets which button is usable from the project
 * state, and hooks up the buttons. Clicks then pass the stored project name to DownloadAssets or
 * RemoveCachedAssets, and OnUnload removes those listeners again.
 */
using Cyvavio.DriveEngine.AssetService;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

public class RamsDevUI_ProjectView : View {
  [SerializeField] private OverdriveImage _DownloadProgressImage = null;
  [SerializeField] private OverdriveText _DownloadProgressText = null;
  [SerializeField] private OverdriveText _ProjectNameText = null;
  [SerializeField] private OverdriveText _DisplayNameText = null;
  [SerializeField] private OverdriveText _StrainText = null;
  [SerializeField] private OverdriveText _RevisionText = null;
  [SerializeField] private OverdriveText _StatusText = null;
  [SerializeField] private OverdriveText _SizeText = null;
  [SerializeField] private OverdriveButton _DownloadAssetsButton = null;
  [SerializeField] private OverdriveButton _RemoveCachedAssetsButton = null;
  /// <summary>
  /// Set only by Initialize; the buttons have no listeners before it runs, so clicks can't reach
  /// these fields while they are null.
  /// </summary>
  private RamsDevUI_ViewController _MyViewController = null;
  private string _MyProjectName = null;

  public OverdriveImage DownloadProgressImage { get { return _DownloadProgressImage; } }
  public OverdriveText DownloadProgressText { get { return _DownloadProgressText; } }
  public OverdriveText ProjectNameText { get { return _ProjectNameText; } }
  public OverdriveText DisplayNameText { get { return _DisplayNameText; } }
  public OverdriveText StrainText { get { return _StrainText; } }
  public OverdriveText RevisionText { get { return _RevisionText; } }
  public OverdriveText StatusText { get { return _StatusText; } }
  public OverdriveText SizeText { get { return _SizeText; } }
  public OverdriveButton DownloadAssetsButton { get { return _DownloadAssetsButton; } }
  public OverdriveButton RemoveCachedAssetsButton { get { return _RemoveCachedAssetsButton; } }

  /// <summary>
  /// Each call adds another listener to both buttons, so calling it twice makes each click forward
  /// twice.
  /// </summary>
  public void Initialize(RamsDevUI_ViewController vc, string projectName, RamsProjectState state) {
    _MyViewController = vc;
    _MyProjectName = projectName;

    UpdateButtonInteractibility(state);
    _DownloadAssetsButton.onClick.AddListener(OnDownloadAssets);
    _RemoveCachedAssetsButton.onClick.AddListener(OnRemoveCachedAssets);
  }

  protected override void OnUnload() {
    _DownloadAssetsButton.onClick.RemoveAllListeners();
    _RemoveCachedAssetsButton.onClick.RemoveAllListeners();
  }

  /// <summary>
  /// Exactly one button is usable: Committed enables only removal, and any other state enables only
  /// downloading.
  /// </summary>
  public void UpdateButtonInteractibility(RamsProjectState state) {
    _RemoveCachedAssetsButton.interactable = (state == RamsProjectState.Committed);
    _DownloadAssetsButton.interactable = (state != RamsProjectState.Committed);
  }

  private void OnDownloadAssets() {
    _MyViewController.DownloadAssets(_MyProjectName);
  }

  private void OnRemoveCachedAssets() {
    _MyViewController.RemoveCachedAssets(_MyProjectName);
  }
}
