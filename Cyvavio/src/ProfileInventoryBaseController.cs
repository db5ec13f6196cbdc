/*
 * Shared base for the inventory lists. It acts as the list view's data source and holds an item
 * list and an upgrade list, which subclasses fill in SetupMetaData and turn into rows through
 * GetItemCell and GetUpgradeCell. Two toggles choose which kinds appear, and a toggle change or a
 * profile update reloads the view. Start wires the data source, builds the lists and subscribes to
 * profile updates; after that, OnEnable and OnDisable tie the subscription to the component's
 * enabled state.
 */
using QualeLia;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using System.Collections.Generic;

public class ProfileInventoryBaseController : MainThreadBehaviour, QualeLia.QualeLiaViewDataSource {

  [SerializeField]
  private Toggle ItemsCheckBox;
  [SerializeField]
  private Toggle UpgradesCheckBox;

  [SerializeField]
  private Button HeaderButton;

  public QualeLiaView m_ListView;
  public QualeLiaViewCell m_CellPrefab;

  protected List<GameItem> SortedItemList;
  protected List<GameUpgradeGen2> SortedUpgradesList;

  private void Start() {

    m_ListView.dataSource = this;

    SetupMetaData();
    m_ListView.ReloadData();

    this.ItemsCheckBox.onValueChanged.AddListener((bool isOn) => 
    {
      m_ListView.ReloadData();
    });
    this.UpgradesCheckBox.onValueChanged.AddListener((bool isOn) => {
      m_ListView.ReloadData();
    });

    // Subscribe to Profile Event Changes
    ApplicationServices.ProfileService.OnLocalProfileUpdated += ReceiveProfileUpdateEvent;
  }

  // De Init

  private void OnEnable() {
    // Start does the first subscribe; later enables restore it and catch up on missed updates.
    if (SortedItemList != null) {
      ApplicationServices.ProfileService.OnLocalProfileUpdated += ReceiveProfileUpdateEvent;
      ProfileUpdated();
    }
  }

  private void OnDisable() {
    ApplicationServices.ProfileService.OnLocalProfileUpdated -= ReceiveProfileUpdateEvent;
  }

  private void ReceiveProfileUpdateEvent() {
    this.ProfileUpdated();
  }

#region MetaGame Data Cache

  protected virtual void SetupMetaData() {
    // Creates fresh lists on each call, so overrides must call base first and then add entries. A
    // rebuild therefore replaces the old rows and doesn't append duplicates.
    SortedItemList = new List<GameItem>();
    SortedUpgradesList = new List<GameUpgradeGen2>();
  }

  /// <summary>
  /// The default refresh rebuilds the lists from scratch, because the subclasses that list owned
  /// entries depend on the profile's contents.
  /// </summary>
  protected virtual void ProfileUpdated() {
    SetupMetaData();
    m_ListView.ReloadData();
  }



#endregion



  /// <summary>
  /// Returns number of items based on checker box selections.
  /// </summary>
    private int relativeItemCount() {
      int count = 0;
      if (this.ItemsCheckBox.isOn) {

        count += SortedItemList.Count;
      }

      return count;
    }

  private int relativeUpgradeCount() {
      int count = 0;
      if (this.UpgradesCheckBox.isOn) {

        count += SortedUpgradesList.Count;
      }

      return count;
    }

    #region Cyvavio List View Data Source

    public int GetNumberOfRowsForListView(QualeLiaView listView) {
      return relativeItemCount() + relativeUpgradeCount();
    }

    public QualeLiaViewCell GetCellForRowInListView(QualeLiaView listView, int row) {
      QualeLia.QualeLiaViewCell cell;
      // Items take the first rows and upgrades follow them. For example, with both toggles on, 3
      // items and 2 upgrades give 5 rows, and row 4 maps to upgrade 1. With items off, row 0 maps
      // to upgrade 0.
      if (row < relativeItemCount()) {
        cell = GetItemCell(SortedItemList[row]);
      }else {
        int relativeRow = row - relativeItemCount();
        cell = GetUpgradeCell(SortedUpgradesList[relativeRow]);
      }

      return cell;
    }

    #endregion

    protected virtual QualeLiaViewCell GetItemCell(GameItem item) {

      return Instantiate(m_CellPrefab);
    }

    protected virtual QualeLiaViewCell GetUpgradeCell(GameUpgradeGen2 upgrade) {
      return Instantiate(m_CellPrefab);
    }
}
