/*
 * Binds each default cell to a vehicle: its name as the title, its small left-facing image as the
 * thumbnail, and a button press that reports the vehicle and index path captured at bind time.
 * Listeners are removed on both bind and unbind, so each press reaches one handler.
 */
using Cyvavio.Bridge;
using Cyvavio.Models;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System;
using UnityEngine;

namespace Cyvavio.Dev
{
  public class Soundboard_VehicleVO_CellBinding : ListViewCellBinding
  {
    public Action<Vehicle, IndexPath> DidPressCellAction;

    public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
      // The data source must return a Vehicle; anything else leaves aVehicle null and the Name
      // read throws.
      Vehicle aVehicle = _DataSource.ObjectAtIndexPath(indexPath) as Vehicle;
      ListViewDefaultCell viewDefaultCell = (ListViewDefaultCell)(object)cell;
      viewDefaultCell.Title = aVehicle.Name;
      // The image key is looked up by model id, so vehicles sharing a model share a thumbnail.
      string vehicleImageResourceKey = MetaGameServices.GetVehicleImageResourceKey(aVehicle.ModelId, VehicleImageType.Left, VehicleImageSize.Small);
      viewDefaultCell.SetThumbnailSprite(vehicleImageResourceKey, "filenotfound");
      viewDefaultCell.BackgroundColor = Color.white;
      viewDefaultCell.SelectedBackgroundColor = Color.gray;
      IndexPath idxPath = indexPath;
      viewDefaultCell.CellButton.onClick.RemoveAllListeners();
      viewDefaultCell.CellButton.onClick.AddListener(() =>
      {
        if (DidPressCellAction == null)
          return;
        DidPressCellAction(aVehicle, idxPath);
      });
    }

    public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
      ListViewDefaultCell viewDefaultCell = (ListViewDefaultCell)(object)cell;
      viewDefaultCell.CellButton.onClick.RemoveAllListeners();
    }
  }
}
