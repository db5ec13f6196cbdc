using System.Collections.Generic;
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class DebugTab_DataSource : TabViewDataSource {
	
  public List<TabBarItem> DebugTabItems = new List<TabBarItem>();
	public List<GameObject> DebugCanvases = new List<GameObject>();

  /// <summary>
  /// The section argument is ignored; every section reports the full canvas count.
  /// </summary>
  public override uint NumberOfItems(uint section) {
    return (uint)DebugCanvases.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath) {
    // Currently DebugCanvases has one section, so just
    // used the item as the index into the list
    var itemIndex = (int)indexPath.Item;
    return DebugCanvases[itemIndex];
  }

  /// <summary>
  /// The tab items are DebugTabItems, the ones ODDev sets.
  /// </summary>
  public override List<TabBarItem> GetTabBarItems() {
    return DebugTabItems;
  }
}
