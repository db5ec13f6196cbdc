/*
 * Base data provider for a ListView on the same GameObject. Subclasses supply items through the
 * flat GetNumberOfItems/GetItemAtIndex pair or through the sectioned
 * NumberOfItems/ObjectAtIndexPath pair; the flat pair forwards to the sectioned one using section
 * 0. Optional size and snap delegates override per-cell layout, and DataDidUpdate and the refresh
 * methods forward to the ListView.
 */
using UnityEngine;
using Cyvavio.UI;
using System;

namespace Cyvavio.Core.UI {
  public abstract class DataSource : Cyvavio.BaseBehaviour {

    private ListView _ListView;

    public delegate float CellSizeDelegate(int i);

    public delegate bool CellSnapDelegate(int i);

    private CellSizeDelegate _GetSizeForCell = null;

    private CellSnapDelegate _GetSnapForCell = null;

    /// <summary>
    /// Defaults to the item count of section 0, and the base NumberOfItems returns 0, so a subclass
    /// that overrides neither method has no items.
    /// </summary>
    public virtual int GetNumberOfItems() {
      return (int)NumberOfItems(0);
    }

    public virtual System.Object GetItemAtIndex(int i) {
      return ObjectAtIndexPath(new IndexPath(0, (uint)i));
    }

    public virtual uint NumberOfSections() {
      return 1;
    }

    public virtual uint NumberOfItems(uint section) {
      return 0;
    }

    public virtual System.Object ObjectAtIndexPath(IndexPath indexPath) {
      return null;
    }

    /// <summary>
    /// Tells the list view that the items changed, so it rebuilds and binds its cells.
    /// </summary>
    public void DataDidUpdate() {
      if (null != ListView) {
        ListView.ReloadData();
      }
      if (OnDataDidUpdate != null) {
        OnDataDidUpdate();
      }
    }

    public bool HasCustomCellSize {
      get {
        return null != _GetSizeForCell;
      }
    }

    public bool HasCustomCellSnap {
      get {
        return null != _GetSnapForCell;
      }
    }

    public void SetSizeForCellDelegate(CellSizeDelegate method) {
      _GetSizeForCell = method;
    }

    public void SetSnapForCellDelegate(CellSnapDelegate method) {
      _GetSnapForCell = method;
    }

    public void ClearSizeForCellDelegate() {
      _GetSizeForCell = null;
    }

    public void ClearSnapForCellDelegate() {
      _GetSnapForCell = null;
    }

    /// <summary>
    /// Returns 0 when no delegate is set, so check HasCustomCellSize to tell that apart from a real
    /// size of 0.
    /// </summary>
    public float GetSizeForCellAtIndex(int i) {
      if (null != _GetSizeForCell) {
        return _GetSizeForCell(i);
      }
      return 0;
    }

    /// <summary>
    /// Cells snap by default, and a delegate can turn snapping off for single indices.
    /// </summary>
    public bool GetSnapForCellAtIndex(int i) {
      if (null == _GetSnapForCell) {
        return true;
      }
      else {
        return _GetSnapForCell(i);
      }
    }

    public ListView ListView {
      get {
        if (null == _ListView) {
          _ListView = gameObject.GetComponent<ListView>();
        }
        return _ListView;
      }
    }

    protected override void Awake() {
      base.Awake();
      // RefreshData and RefreshDataAtIndex read this field directly rather than the property, so
      // they depend on Awake having cached it.
      _ListView = GetComponent<ListView>();
      Load();
    }

    public void RefreshData() {
      _ListView.RefreshView(true);
    }

    public void RefreshDataAtIndex(int i) {
      _ListView.RefreshDataAtIndex(i);
    }

    /// <summary>Raised by DataDidUpdate, after the list view reloaded.</summary>
    public event Action OnDataDidUpdate;

    // The path names an item the source has.
    public bool IsIndexPathValid(IndexPath indexPath) {
      // Both bounds are exclusive: with one section of 5 items, (0,4) is valid, while (0,5) and
      // (1,0) are not.
      return indexPath.Section < NumberOfSections() && indexPath.Item < NumberOfItems(indexPath.Section);
    }
  }
}
