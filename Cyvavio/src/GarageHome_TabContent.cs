/*
 * Tab content that exposes its inspector-assigned list view and vehicle cell binding as read-only
 * properties, which GarageHome_Tab uses to reach the vehicle data source.
 */
using Cyvavio.Bridge;
using Cyvavio.Core.UI;
using Cyvavio.Models;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;

public class GarageHome_TabContent : TabContent
{
  [SerializeField] protected ListView _ListView;
  [SerializeField] protected GarageHome_VehicleCellBinding _CellBinding;
  public ListView ListView
  {
    get
    {
      return _ListView;
    }
  }

  public GarageHome_VehicleCellBinding CellBinding
  {
    get
    {
      return _CellBinding;
    }
  }
}
