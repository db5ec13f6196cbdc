using System;
using System.Collections.Generic;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.UI
{
  /// <summary>A list data source whose items are tab pages; it also names the tabs of the bar.</summary>
  public class TabViewDataSource : DataSource
  {
    public List<TabBarItem> TabBarItems = new List<TabBarItem>();

    public virtual List<TabBarItem> GetTabBarItems()
    {
      return TabBarItems;
    }
  }

  /// <summary>The page of one tab.</summary>
  public class TabViewCell : ListViewCell
  {
  }

  /// <summary>Binds tab pages: derived classes override OnBindTabViewCell.</summary>
  public class TabViewCellBinding : ListViewCellBinding
  {
    public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
      TabViewCell tabCell = cell as TabViewCell;
      if (tabCell != null)
      {
        OnBindTabViewCell(tabCell, indexPath);
      }
    }

    public virtual void OnBindTabViewCell(TabViewCell cell, IndexPath indexPath)
    {
    }
  }

  /// <summary>
  /// A list of tab pages of which only the current one is shown, with a tab bar above: the bar's
  /// list gets the data source's tab bar items, pressing a tab's button selects that page, and the
  /// back button reports OnTabBarBackButtonClicked.
  /// </summary>
  public class TabView : ListView
  {
    /// <summary>The bar's list; its TabBar_DataSource is given the tab bar items.</summary>
    public ListView TabBarListView;
    public Button BackButton;

    public event Action OnTabBarBackButtonClicked;
    /// <summary>Raised with the previous and the new tab when a tab of the bar is pressed.</summary>
    public event Action<int, int> OnTabBarTabClicked;

    private uint _CurrentTab = 0;

    public uint CurrentTab
    {
      get { return _CurrentTab; }
      set
      {
        _CurrentTab = value;
        ShowCurrentTab();
      }
    }

    public TabViewCell ActiveTabCell
    {
      get { return Get((int)_CurrentTab) as TabViewCell; }
    }

    protected override void Awake()
    {
      base.Awake();
      OnLayoutListView += HandleLayout;
      if (TabBarListView != null)
      {
        // The bar's own data source reloads it when it starts, so its cells are labelled at each layout.
        TabBarListView.OnLayoutListView += HandleTabBarLayout;
      }
      if (BackButton != null)
      {
        BackButton.onClick.AddListener(() => {
          if (OnTabBarBackButtonClicked != null)
          {
            OnTabBarBackButtonClicked();
          }
        });
      }
    }

    private void HandleLayout()
    {
      if (_CurrentTab >= Count && Count > 0)
      {
        _CurrentTab = 0;
      }
      ShowCurrentTab();
      RefreshTabBar();
    }

    private void ShowCurrentTab()
    {
      for (int i = 0; i < Count; i++)
      {
        Get(i).gameObject.SetActive(i == _CurrentTab);
      }
    }

    private void RefreshTabBar()
    {
      TabViewDataSource dataSource = DataSource as TabViewDataSource;
      if (TabBarListView == null || dataSource == null)
      {
        return;
      }
      List<TabBarItem> items = dataSource.GetTabBarItems();
      TabBar_DataSource barDataSource = TabBarListView.DataSource as TabBar_DataSource;
      if (barDataSource != null)
      {
        barDataSource.TabBarItems = items;
      }
      TabBarListView.ReloadData();
    }

    private void HandleTabBarLayout()
    {
      TabViewDataSource dataSource = DataSource as TabViewDataSource;
      if (dataSource == null)
      {
        return;
      }
      List<TabBarItem> items = dataSource.GetTabBarItems();
      for (int i = 0; i < TabBarListView.Count; i++)
      {
        ListViewCell tabCell = TabBarListView.Get(i);
        Text label = tabCell.GetComponentInChildren<Text>(true);
        if (label != null && i < items.Count)
        {
          label.text = items[i].TabTitle;
        }
        TabBar_ItemCell barCell = tabCell as TabBar_ItemCell;
        if (barCell != null && barCell.BannerImage != null)
        {
          barCell.BannerImage.gameObject.SetActive(i < items.Count && items[i].ShouldShowBanner);
        }
        Button button = tabCell.GetComponentInChildren<Button>(true);
        if (button != null)
        {
          int index = i;
          button.onClick.RemoveAllListeners();
          button.onClick.AddListener(() => SelectTab(index));
        }
      }
    }

    private void SelectTab(int index)
    {
      int previous = (int)_CurrentTab;
      CurrentTab = (uint)index;
      if (OnTabBarTabClicked != null)
      {
        OnTabBarTabClicked(previous, index);
      }
    }
  }
}
