/*
 * Lists the GameItem entries equipped on the local profile's vehicle with id VehicleID, in
 * equipped order. The list is rebuilt on Start, on enable and whenever the profile reports that
 * vehicle items changed.
 */
using System.Collections.Generic;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;
using Cyvavio;

public class ItemEquippedDataSource : DataSource
{
  public byte VehicleID;
  
  private List<GameItem> _ItemsEquipped = new List<GameItem>();

  public override uint NumberOfItems(uint section)
  {
    return (uint)_ItemsEquipped.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    return _ItemsEquipped[(int)(indexPath.Item)];
  }

  protected void Start()
  {
    _UpdateData();
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    _UpdateData();  
  }

  protected override void RegisterCallbacks()
  {
    ApplicationServices.ProfileService.OnLocalProfileVehicleItemsUpdated += _UpdateData;
  }

  protected override void UnregisterCallbacks()
  {
    ApplicationServices.ProfileService.OnLocalProfileVehicleItemsUpdated -= _UpdateData;
  }



  private void _UpdateData()
  {
    _ItemsEquipped.Clear();
    // While onboarding blocks garage data, the list stays empty, but views are still notified so
    // they clear.
    if (SceneDirector.Instance.OnboardingDirector.GarageDataBlock)
    {
      DataDidUpdate();
      return;
    }
    // VehicleID must be set before the first rebuild; a null list for the vehicle simply leaves
    // the list empty.
    ProfileEquippedAddons.AddonList equipped = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForVehicle(VehicleID);
    if (equipped != null)
    {
      foreach (ProfileEquippedAddons.Addon item in equipped)
      {
        // Each equipped addon id is mapped to its GameItem definition.
        _ItemsEquipped.Add(GameItem.GetItem(item.id));
      }
    }
    DataDidUpdate();
  }
  
}
