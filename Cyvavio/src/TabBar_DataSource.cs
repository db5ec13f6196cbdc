/*
 * Serves TabBarItems to a list view as one flat list. Start signals the data once so the view
 * loads after the items are set.
 */
using System.Collections.Generic;
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI;

public class TabBar_DataSource : DataSource
{
  ///   Data
  public List<TabBarItem> TabBarItems = new List<TabBarItem>();

  private void Start()
  {
    DataDidUpdate();
  }

  /// ====================================
  ///   DataSource Interface Methods
  /// ====================================
  override public uint NumberOfItems( uint section )
  {
    // The section is ignored, so every section reports the full item count.
    return (uint)TabBarItems.Count;
  }

  override public System.Object ObjectAtIndexPath( IndexPath indexPath )
  {
    // Item is used as an index without checks, so an out-of-range index throws.
    return TabBarItems[ (int)indexPath.Item ];
  }
}
