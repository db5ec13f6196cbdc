/*
 * Builds a flat item list for a table view from the local profile's chapters, appending an integer
 * 0 after them when the profile is a champion; count and lookup ignore the section.
 */
using Cyvavio;
using Cyvavio.Models;
using Cyvavio.UI;
using System.Collections.Generic;
using UnityEngine;
using ApplicationServices = Cyvavio.ApplicationServices;
using Cyvavio.Core.UI;

public class ChapterDataSource : DataSource
{
  List<object>                      _Items;

  protected override void OnLoad()
  {
    base.OnLoad();

    _Items = new List<object>();

    foreach(ChapterData chapter in ApplicationServices.ProfileService.GetLocalProfile().Chapters)
    {
      _Items.Add(chapter);
    }

    if(ApplicationServices.ProfileService.GetLocalProfile().IsChampion())
    {
      //int campaigns can be used as headers in tableview dataSource
      _Items.Add(0);
    }

    // Tells the view to reload only after _Items is fully built.
    DataDidUpdate();
  }

  public override uint NumberOfItems(uint section)
  {
    return (uint)_Items.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    return _Items[(int)indexPath.Item];
  }
}
