/*
 * Feeds TrainingJSONData.CurrentData.TrainingList to the list view as one flat list, ignoring the
 * section argument. UpdateData takes that list and signals DataDidUpdate.
 */
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI;

public class TrainingListDatasource : DataSource {

  private List<TrainingData> _TraingList = new List<TrainingData>();

  public override uint NumberOfItems(uint section) {
    return (uint)_TraingList.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath) {
    return _TraingList[(int)indexPath.Item];
  }

  public void UpdateData() {
    _TraingList = TrainingJSONData.CurrentData.TrainingList;
    DataDidUpdate();
  }
}
