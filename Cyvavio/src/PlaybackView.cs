/*
 * Shows the playback list and lets the user load or delete a recording. Row clicks reach it
 * through the binding's static events, which are subscribed and unsubscribed in the view's
 * callback hooks. Selecting a non-empty file name starts playback and closes the view. Deleting
 * sends the delete request and queues a data refresh on the main thread without waiting for the
 * engine's reply.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

using UnityEngine;
using UnityEngine.UI;



public class PlaybackView : ViewController {

  [SerializeField]
  private Button CloseButton;

  [SerializeField]
  private GameObject LoadPlaybackPanel;

  [SerializeField]
  private ListView PlaybackList;

  protected override void ViewDidLoad() {

    base.ViewDidLoad();

    LoadPlaybackPanel.SetActive(true);

    // Add button listeners
    CloseButton.onClick.AddListener(() => {
      // Closing does not unsubscribe here; that is left to UnregisterCallbacks.
      DismissViewController();
    });
  }

  // Use this for initialization
  public void Start() {
    DAS.Info("PlackbackView", "Start");
    LoadPlaybackRoutine();
  }

  protected override void OnUnload() {
    DAS.Info("PlaybackView", "OnDestroy");
  }

  public void RefreshData() {
    // The list's data source must be a PlaybackDataSource or the cast throws; a null source only
    // logs.
    PlaybackDataSource dataSource = (PlaybackDataSource)PlaybackList.DataSource;
    if (dataSource != null) {
      dataSource.RefreshData();
    }
    else {
      DAS.Info("PlaybackView", "NO DATA");
    }  
  }
  private void ReceivedListSelectedAction(IndexPath indexPath) {
    PlaybackDataSource dataSource = (PlaybackDataSource)PlaybackList.DataSource;
    if (dataSource != null) {
      string filename = (string)dataSource.ObjectAtIndexPath(indexPath);
      // Empty or null names are ignored, so the view stays open.
      if (!string.IsNullOrEmpty(filename)) {

        PlaybackService.LoadPlayback(filename);
        DismissViewController();
      }
    }  
  }

  private void ReceivedListDeletedAction(IndexPath indexPath) {
    PlaybackDataSource dataSource = (PlaybackDataSource)PlaybackList.DataSource;
    if (dataSource != null) {
      string filename = (string)dataSource.ObjectAtIndexPath(indexPath);
      if (!string.IsNullOrEmpty(filename)) {
        PlaybackService.DeletePlayback(filename);
        // Queued right after the request is sent, so the reload may still see the deleted entry.
        DispatchMain(() => { RefreshData(); });
      }
    }  
  }

  protected override void RegisterCallbacks() {
    base.RegisterCallbacks();

    // The events are static, so a view left subscribed would still receive clicks from any list.
    PlaybackListCellBinding.OnRowSelected += ReceivedListSelectedAction;
    PlaybackListCellBinding.OnRowDeleted += ReceivedListDeletedAction;
  }

  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();

    PlaybackListCellBinding.OnRowSelected -= ReceivedListSelectedAction;
    PlaybackListCellBinding.OnRowDeleted -= ReceivedListDeletedAction;
  }


  /// <summary>
  /// Reloads the data and shows the panel again, which ViewDidLoad already showed.
  /// </summary>
  private void LoadPlaybackRoutine() {
    RefreshData();
    LoadPlaybackPanel.SetActive(true);
  }
}
