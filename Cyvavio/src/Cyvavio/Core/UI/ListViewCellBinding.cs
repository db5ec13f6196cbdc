/*
 * Connects a list view's cells to the items of a data source that sit on the same GameObject.
 * Awake caches both components. BindCells walks every item index and BindCell fetches the cell and
 * its data, then calls the two overridable hooks; UnbindCell does the same with the unbind hooks.
 * Subclasses put their per-cell work in those hooks.
 */
using System;
using UnityEngine;
using Cyvavio.UI;

namespace Cyvavio.Core.UI
{
  public abstract class ListViewCellBinding : Cyvavio.BaseBehaviour
  {
    protected DataSource _DataSource;
    protected ListView _ListView;

    /// <summary>
    /// Both lookups search only this GameObject; if either component is absent, the bind and unbind
    /// calls return without doing anything.
    /// </summary>
    protected override void Awake()
    {
      base.Awake();
      _DataSource = GetComponent<DataSource>();
      _ListView = GetComponent<ListView>();
    }

    public void BindCells()
    {
      if (_DataSource == null)
        return;

      // An index whose ListView.Get returns null is skipped inside BindCell.
      int count = _DataSource.GetNumberOfItems();
      for (int i = 0; i < count; i++)
        BindCell(i);
    }

    public void BindCell(int i)
    {
      if (_ListView == null || _DataSource == null)
        return;
      
      var cell = _ListView.Get(i);
      if (cell != null) {
        var data = _DataSource.GetItemAtIndex(i);
        // The index-based hook runs first, then the IndexPath hook, with the section always 0.
        OnBindCell(cell, i, data);
        OnBindListViewCell(cell, new IndexPath(0, (uint)i));
      }
    }

    public void UnbindCell(int i)
    {
      if (_ListView == null || _DataSource == null)
        return;
      
      // allow cell to cleanup any references to the data
      var cell = _ListView.Get(i);
      if (cell != null) {
        var data = _DataSource.GetItemAtIndex(i);
        OnUnbindCell(cell, i, data);
        OnUnbindListViewCell(cell, new IndexPath(0, (uint)i));
      }
    }

    protected virtual void OnBindCell(ListViewCell cell, int index, System.Object dataForCell)
    {
    }

    protected virtual void OnUnbindCell(ListViewCell cell, int index, System.Object dataForCell)
    {
    }

    public virtual void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
    }

    public virtual void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
    }

    /// <summary>
    /// Makes the cell for an item; by default a copy of the list view's cell prefab.
    /// </summary>
    public virtual ListViewCell CreateCellInstanceForIndexPath(IndexPath indexPath)
    {
      // Returns null when there is no list view or no cell prefab, so callers must handle a
      // missing cell.
      if (_ListView == null || _ListView.CellPrefab == null)
        return null;
      GameObject instance = Instantiate(_ListView.CellPrefab);
      return instance.GetComponent<ListViewCell>();
    }
  }
}
