/*
 * Exposes every value of a settable enum type as a flat list for a list view; assigning EnumType
 * rebuilds the list and signals the update.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cyvavio.Dev
{
  public class Soundboard_Enum_DataSource : DataSource
  {
    private List<object> _EnumEventList;
    private Type _EnumType;

    public Type EnumType
    {
      get
      {
        return _EnumType;
      }
      set
      {
        _EnumType = value;
        _EnumEventList = null;
        // Enum.GetValues throws on a null or non-enum type, and returns values ordered by their
        // unsigned underlying value, which becomes the row order.
        _EnumEventList = new List<object>(System.Enum.GetValues(_EnumType).Cast<object>().ToList<object>());
        DataDidUpdate();
      }
    }

    public override uint NumberOfItems(uint section)
    {
      // Before EnumType is first set the view gets zero rows.
      if (_EnumEventList == null)
        return 0;
      return (uint)_EnumEventList.Count;
    }

    public override object ObjectAtIndexPath(IndexPath indexPath)
    {
      if (_EnumEventList == null)
        return null;
      return _EnumEventList[(int)indexPath.Item];
    }
  }
}
