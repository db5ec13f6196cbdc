using System;
using System.Collections;
using System.Collections.Generic;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Core.UI
{
  /// <summary>
  /// A list of cells, one per item of the DataSource beside it: on load (or when the data source
  /// reports new data) it asks the data source for the item count, makes a cell for each item
  /// through the cell binding (CreateCellInstanceForIndexPath, by default a copy of CellPrefab)
  /// and has the binding bind it. Cells go into the ScrollRect's content, else under the list.
  /// </summary>
  public class ListView : Cyvavio.BaseBehaviour
  {
    public enum ContentViewAlignment
    {
      Beginning,
      Middle,
      End
    }

    public GameObject CellPrefab;
    public bool IsHorizontalScrollDirection = false;
    public ContentViewAlignment ListAlignment = ContentViewAlignment.Beginning;

    /// <summary>Raised after the cells were made and bound.</summary>
    public event Action OnLayoutListView;

    private DataSource _DataSource;
    private ListViewCellBinding _CellBinding;
    private readonly List<ListViewCell> _Cells = new List<ListViewCell>();
    private IndexPath? _SelectedIndexPath = null;
    private bool _Initialized = false;

    public DataSource DataSource
    {
      get
      {
        if (_DataSource == null)
        {
          _DataSource = GetComponent<DataSource>();
        }
        return _DataSource;
      }
      set { _DataSource = value; }
    }

    public ListViewCellBinding CellBinding
    {
      get
      {
        if (_CellBinding == null)
        {
          _CellBinding = GetComponent<ListViewCellBinding>();
        }
        return _CellBinding;
      }
      set { _CellBinding = value; }
    }

    public ScrollRect ScrollRect
    {
      get { return GetComponentInChildren<ScrollRect>(); }
    }

    private Transform Content
    {
      get
      {
        ScrollRect scrollRect = ScrollRect;
        return (scrollRect != null && scrollRect.content != null) ? scrollRect.content : transform;
      }
    }

    public int Count { get { return _Cells.Count; } }

    protected override void OnLoad()
    {
      base.OnLoad();
      ForceInitialize();
    }

    /// <summary>Builds the cells now if they were never built.</summary>
    public void ForceInitialize()
    {
      if (!_Initialized)
      {
        ReloadData();
      }
    }

    /// <summary>Drops every cell and makes and binds one per item again.</summary>
    public void ReloadData()
    {
      _Initialized = true;
      ClearCells();
      DataSource dataSource = DataSource;
      ListViewCellBinding binding = CellBinding;
      if (dataSource == null)
      {
        return;
      }
      int count = dataSource.GetNumberOfItems();
      for (int i = 0; i < count; i++)
      {
        IndexPath indexPath = new IndexPath(0, (uint)i);
        ListViewCell cell = binding != null ? binding.CreateCellInstanceForIndexPath(indexPath) : null;
        if (cell == null && CellPrefab != null)
        {
          cell = Instantiate(CellPrefab).GetComponent<ListViewCell>();
        }
        if (cell == null)
        {
          Debug.LogError("ListView.ReloadData: " + name + " has no cell for item " + i);
          continue;
        }
        cell.transform.SetParent(Content, false);
        cell.Index = i;
        _Cells.Add(cell);
        // The cell's parts load before it is bound, as they have started by the time a list shows
        // its cells (an avatar binding hands the cell its avatar in OnLoad).
        foreach (var part in cell.GetComponents<Cyvavio.BaseBehaviour>())
        {
          part.Load();
        }
      }
      if (binding != null)
      {
        binding.BindCells();
      }
      if (_SelectedIndexPath.HasValue)
      {
        ListViewCell selected = VisibleCellAtIndexPath(_SelectedIndexPath.Value);
        if (selected != null)
        {
          selected.SetIsSelected(true);
        }
      }
      if (OnLayoutListView != null)
      {
        OnLayoutListView();
      }
    }

    private void ClearCells()
    {
      ListViewCellBinding binding = CellBinding;
      for (int i = 0; i < _Cells.Count; i++)
      {
        if (binding != null && DataSource != null && i < DataSource.GetNumberOfItems())
        {
          binding.UnbindCell(i);
        }
        if (_Cells[i] != null)
        {
          Destroy(_Cells[i].gameObject);
        }
      }
      _Cells.Clear();
    }

    /// <summary>
    /// Rebuilds the cells when asked to or when the item count changed, else unbinds each cell and
    /// binds it again.
    /// </summary>
    public void RefreshView(bool reload)
    {
      if (reload || DataSource == null || DataSource.GetNumberOfItems() != _Cells.Count)
      {
        ReloadData();
      }
      else if (CellBinding != null)
      {
        for (int i = 0; i < _Cells.Count; i++)
        {
          CellBinding.UnbindCell(i);
        }
        CellBinding.BindCells();
      }
    }

    public void RefreshData()
    {
      RefreshView(true);
    }

    public void RefreshDataAtIndex(int i)
    {
      if (CellBinding != null && Get(i) != null)
      {
        CellBinding.BindCell(i);
      }
    }

    public void ReloadDataAtIndexPaths(List<IndexPath> indexPaths)
    {
      for (int i = 0; i < indexPaths.Count; i++)
      {
        RefreshDataAtIndex((int)indexPaths[i].Item);
      }
    }

    /// <summary>The cell of item i, or null.</summary>
    public ListViewCell Get(int i)
    {
      return (i >= 0 && i < _Cells.Count) ? _Cells[i] : null;
    }

    public ListViewCell VisibleCellAtIndexPath(IndexPath indexPath)
    {
      return Get((int)indexPath.Item);
    }

    public IndexPath? SelectedIndexPath()
    {
      return _SelectedIndexPath;
    }

    public void SelectItemAtIndexPath(IndexPath indexPath)
    {
      if (_SelectedIndexPath.HasValue && _SelectedIndexPath.Value != indexPath)
      {
        DeselectItemAtIndexPath(_SelectedIndexPath.Value);
      }
      _SelectedIndexPath = indexPath;
      ListViewCell cell = VisibleCellAtIndexPath(indexPath);
      if (cell != null)
      {
        cell.SetIsSelected(true);
      }
    }

    public void DeselectItemAtIndexPath(IndexPath indexPath)
    {
      if (_SelectedIndexPath.HasValue && _SelectedIndexPath.Value == indexPath)
      {
        _SelectedIndexPath = null;
      }
      ListViewCell cell = VisibleCellAtIndexPath(indexPath);
      if (cell != null)
      {
        cell.SetIsSelected(false);
      }
    }

    private float NormalizedPositionOf(int index)
    {
      int last = _Cells.Count - 1;
      float position = last > 0 ? Mathf.Clamp01((float)index / last) : 0.0f;
      // A vertical scroll rect counts from the bottom, so the first item is at 1.
      return IsHorizontalScrollDirection ? position : 1.0f - position;
    }

    private void SetNormalizedPosition(float position)
    {
      ScrollRect scrollRect = ScrollRect;
      if (scrollRect == null)
      {
        return;
      }
      if (IsHorizontalScrollDirection)
      {
        scrollRect.horizontalNormalizedPosition = position;
      }
      else
      {
        scrollRect.verticalNormalizedPosition = position;
      }
    }

    /// <summary>Scrolls so the item is in view; the offset is in the content's units.</summary>
    public void ScrollToIndex(int index, float offset = 0.0f)
    {
      ForceInitialize();
      SetNormalizedPosition(NormalizedPositionOf(index));
    }

    public void ScrollToIndex(IndexPath indexPath, float offset = 0.0f)
    {
      ScrollToIndex((int)indexPath.Item, offset);
    }

    /// <summary>Scrolls to the item over the given time, then calls onComplete.</summary>
    public void AnimateToIndex(int index, float milliseconds, Action onComplete, float offset = 0.0f)
    {
      ForceInitialize();
      StartCoroutine(AnimateScroll(NormalizedPositionOf(index), milliseconds / 1000.0f, onComplete));
    }

    private IEnumerator AnimateScroll(float target, float seconds, Action onComplete)
    {
      ScrollRect scrollRect = ScrollRect;
      float start = scrollRect == null ? target : (IsHorizontalScrollDirection ? scrollRect.horizontalNormalizedPosition : scrollRect.verticalNormalizedPosition);
      float elapsed = 0.0f;
      while (elapsed < seconds)
      {
        yield return null;
        elapsed += Time.deltaTime;
        SetNormalizedPosition(Mathf.Lerp(start, target, Mathf.Clamp01(elapsed / seconds)));
      }
      SetNormalizedPosition(target);
      if (onComplete != null)
      {
        onComplete();
      }
    }

    // A list shown again lays out its cells anew when its
    // data source's count changed while it was hidden.
    protected override void OnEnable()
    {
      base.OnEnable();
      if (_Initialized)
      {
        RefreshView(false);
      }
    }
  }
}
