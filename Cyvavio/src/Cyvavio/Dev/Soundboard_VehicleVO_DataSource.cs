/*
 * Lists the placeholder vehicles from VehiclePool, copied and sorted once in OnLoad.
 */
using Cyvavio.Models;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cyvavio.Dev
{
  public class Soundboard_VehicleVO_DataSource : DataSource
  {
    private List<Vehicle> _VehicleList;

    protected override void OnLoad()
    {
      base.OnLoad();
      this._VehicleList = new List<Vehicle>(VehiclePool.PlaceholderVehicles.Values);
      // Sorts by model id in descending order: ids 3, 7 and 5 become 7, 5, 3.
      this._VehicleList.Sort((a, b) => ((int)b.ModelId).CompareTo((int)a.ModelId));
    }

    public override uint NumberOfItems(uint section)
    {
      // Relies on OnLoad having run, since the list is null until then.
      return (uint)this._VehicleList.Count;
    }

    public override object ObjectAtIndexPath(IndexPath indexPath)
    {
      return this._VehicleList[(int)indexPath.Item];
    }
  }
}
