/*
 * Lists every CyvavioPrefs.Prefs enum value as one row, in the order Enum.GetValues returns, which
 * is by underlying value.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System;

public class DevPrefsView_DataSource : DataSource
{
  public override uint NumberOfItems(uint section)
  {
    return (uint)Enum.GetValues(typeof(CyvavioPrefs.Prefs)).Length;
  }

  public override System.Object ObjectAtIndexPath(IndexPath indexPath)
  {
    return Enum.GetValues(typeof(CyvavioPrefs.Prefs)).GetValue(indexPath.Item);
  }
}
