/*
 * Supplies a flat list view with one row per state string; assigning GroupStates replaces the list
 * and calls DataDidUpdate so the view refreshes.
 */
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI;

namespace Cyvavio.Dev
{
  public class Soundboard_GameSyncStateSelect_DataSouce : DataSource
  {
    private List<string> _GroupStates;

    public List<string> GroupStates {
      set {
        _GroupStates = value;
        DataDidUpdate();
      }
    }

    #region DataSource overrides
    public override uint NumberOfItems(uint section)
    {
      // With no states assigned, the list shows zero rows.
      if (_GroupStates == null) return 0;
      return (uint)_GroupStates.Count;
    }

    public override object ObjectAtIndexPath(IndexPath indexPath)
    {
      if (_GroupStates == null) return null;
      return _GroupStates[(int)indexPath.Item];
    }
    #endregion
  }
}
