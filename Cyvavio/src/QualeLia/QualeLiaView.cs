namespace QualeLia
{
  using System.Collections.Generic;
  using UnityEngine;
  using UnityEngine.UI;

  /// <summary>
  /// A list that asks its data source for the number of rows and then for each row's cell, which
  /// it puts in order into the scroll rect's content (or under itself).
  /// </summary>
  public class QualeLiaView : MonoBehaviour
  {
    public QualeLiaViewDataSource dataSource;

    private readonly List<QualeLiaViewCell> _Cells = new List<QualeLiaViewCell>();

    /// <summary>Drops the cells and asks the data source for them again.</summary>
    public void ReloadData()
    {
      for (int i = 0; i < _Cells.Count; i++)
      {
        if (_Cells[i] != null)
        {
          Destroy(_Cells[i].gameObject);
        }
      }
      _Cells.Clear();
      if (dataSource == null)
      {
        return;
      }
      ScrollRect scrollRect = GetComponentInChildren<ScrollRect>();
      Transform content = (scrollRect != null && scrollRect.content != null) ? scrollRect.content : transform;
      int rows = dataSource.GetNumberOfRowsForListView(this);
      for (int row = 0; row < rows; row++)
      {
        QualeLiaViewCell cell = dataSource.GetCellForRowInListView(this, row);
        if (cell == null)
        {
          continue;
        }
        cell.transform.SetParent(content, false);
        cell.transform.SetSiblingIndex(_Cells.Count);
        _Cells.Add(cell);
      }
    }
  }
}
