/*
 * Binds each CyvavioPrefs.Prefs value from the data source to a preference cell, passing the list
 * view so the cell can reload it. Unbinding resets the cell, so a reused cell drops its delete
 * handler.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class DevPrefsView_CellBinding : ListViewCellBinding
{
  public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
  {
    CyvavioPrefs.Prefs preferenceType = (CyvavioPrefs.Prefs)_DataSource.ObjectAtIndexPath(indexPath);
    DevPrefsView_ListCell profileCell = (DevPrefsView_ListCell)cell;
    profileCell.SetupForPref(preferenceType,_ListView);
  }

  public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath)
  {
    DevPrefsView_ListCell profileCell = (DevPrefsView_ListCell)cell;
    profileCell.Reset();
  }
}
