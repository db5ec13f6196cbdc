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
    // The lambda is never removed, so each OnLoad adds another subscription to the static event.
    PlaybackService.PlaybackListUpdated += () => { DataDidUpdate(); };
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
