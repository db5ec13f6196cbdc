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
    // A single handler, never added twice, forwards updates to the most recently loaded source,
    // as in ScenarioDataSource.
    current = this;
    PlaybackService.PlaybackListUpdated -= ForwardUpdate;
    PlaybackService.PlaybackListUpdated += ForwardUpdate;
  }

  private static PlaybackDataSource current;

  private static void ForwardUpdate()
  {
    if (current != null) current.DataDidUpdate();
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
