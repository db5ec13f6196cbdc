using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// Data source provides the view with a list of playback names.
/// </summary>
public class PlaybackDataSource : DataSource
{
  protected override void OnLoad()
  {
    base.OnLoad();
    DAS.Debug("PlaybackDataSource", "OnLoad");
    // Only the most recently loaded data source stays subscribed to the static event. The cast
    // skips Unity's null for a destroyed source, whose handler must still be removed.
    if ((object)subscribedSource != null)
    {
      PlaybackService.PlaybackListUpdated -= subscribedSource.HandlePlaybackListUpdated;
    }
    subscribedSource = this;
    PlaybackService.PlaybackListUpdated += HandlePlaybackListUpdated;
  }

  private static PlaybackDataSource subscribedSource;

  private void HandlePlaybackListUpdated()
  {
    DataDidUpdate();
  }

  public void RefreshData()
  {
    DAS.Debug("PlaybackDataSource", "RefreshData");
    PlaybackService.RefreshPlaybackList();
  }

  public override uint NumberOfItems(uint section)
  {
    // The count comes from the current name array and ignores the section.
    return (uint)PlaybackService.PlaybackNames.Length;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    // Only the item index is used; an index past the array end throws.
    return PlaybackService.PlaybackNames[indexPath.Item];
  }
}
