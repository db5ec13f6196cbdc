/*
 * Serves the Inspector-configured list of navigation rows to the list view, by count and by index.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyvavio.Core.UI;

public class GlobalNavCellDataSource : DataSource
{
  [SerializeField]
  private List<GlobalNavCellData> _ListData = null;
  public List<GlobalNavCellData> ListData {
    get {
      return _ListData;
    }
  }

  public override int GetNumberOfItems() {
    return _ListData.Count;
  }

  /// <summary>
  /// Out-of-range indices return null instead of throwing; GlobalNavView treats null as a request
  /// to hide the menu.
  /// </summary>
  public override object GetItemAtIndex(int index) {
    if(index >= 0 && index < _ListData.Count) {
      return _ListData[index];
    }
    return null;
  }
}
