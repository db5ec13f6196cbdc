/*
 * Feeds the enabled parade settings to a list view and loads the shared JSON configuration the
 * first time it is needed. The list reference is taken on enable. Enable, Start and every lobby
 * data update each tell the view to refresh through DataDidUpdate.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System.Collections.Generic;

public class ParadeDataSource : DataSource {

  private List<ParadeUIData> _ParadeDataList;

  public override uint NumberOfItems(uint section) {
    return (uint)_ParadeDataList.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath) {
    // The item index is used directly; as in NumberOfItems, the section is ignored.
    return _ParadeDataList[(int)indexPath.Item];
  }

  protected override void OnEnable() {
    base.OnEnable();
    if (ParadeJSONData.Loaded) {
      _ParadeDataList = ParadeJSONData.ParadeDataList;
    }
    else {
      ParadeJSONData.Load();
      _ParadeDataList = ParadeJSONData.ParadeDataList;
    }
    UpdateData();
  }

  private void Start() {
    UpdateData();
  }

  protected override void RegisterCallbacks() {
    base.RegisterCallbacks();
    Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated += UpdateData;
  }

  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();
    Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated -= UpdateData;
  }

  private void UpdateData() {
    DAS.Debug("ParadeDataSource.UpdateData", "Available parade data updated");
    DataDidUpdate();
  }
}
