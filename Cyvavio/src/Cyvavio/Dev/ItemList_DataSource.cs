/*
 * Serves all game items from GameItem.GetItems as one flat list, loaded in Unity's Start and
 * announced through DataDidUpdate.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Cyvavio.Dev
{
  public class ItemList_DataSource : DataSource
  {
    private List<GameItem> _GameItems;

    private void Start()
    {
      this._GameItems = GameItem.GetItems();
      this.DataDidUpdate();
    }

    /// <summary>
    /// Until Start runs the list is null and the view sees zero items; the section argument is
    /// ignored.
    /// </summary>
    public override uint NumberOfItems(uint section)
    {
      if (this._GameItems == null)
        return 0;
      return (uint)this._GameItems.Count;
    }

    public override object ObjectAtIndexPath(IndexPath indexPath)
    {
      if (this._GameItems == null)
        return null;
      // Only the item index is used, so every section maps onto the same list.
      return this._GameItems[(int)indexPath.Item];
    }
  }
}
