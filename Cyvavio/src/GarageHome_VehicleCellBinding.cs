/*
 * Fills a GarageHome_ListViewCell from the Vehicle at its index: name, level, images and
 * new-upgrade count. It also dims vehicles that are locked out during the restricted onboarding
 * step and wires the select button to raise DidSelectVehicleCell. Unbinding strips the button's
 * click listeners, so a recycled cell does not gather handlers across binds.
 */
using System;
using Cyvavio.Core.UI;
using Cyvavio.AudioMetaData;
using Cyvavio.Audio;
using UnityEngine.UI;
using Cyvavio.Bridge;
using static Cyvavio.ApplicationServices;
using Cyvavio.Models;
using UnityEngine;
using Cyvavio;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class GarageHome_VehicleCellBinding : ListViewCellBinding
{
  public event Action<Vehicle, int> DidSelectVehicleCell;

  protected override void OnBindCell(ListViewCell cell, int index, object dataForCell)
  {
    // The vehicle comes from the data source by index.
    Vehicle vehicle = (Vehicle)_DataSource.GetItemAtIndex(index);

    GarageHome_ListViewCell vehicleCell = (GarageHome_ListViewCell)cell;
    string vehicleName = Vehicle.GetVehicleDisplayName(vehicle.ModelId);
    vehicleCell.ModelId = vehicle.ModelId;
    vehicleCell.VehicleLevelViewScript.SetVehicleLevel(ApplicationServices.ProfileService.GetLocalProfile(), vehicle.ModelId);
    vehicleCell.SetVehicleImage(MetaGameServices.GetVehicleImageResourceKey(vehicle.ModelId, VehicleImageType.Left, VehicleImageSize.Small));
    vehicleCell.SetVehicleNameAndImage(vehicleName, MetaGameServices.GetVehicleLogoResourceKey(vehicle.ModelId));

    // Reset on every bind because a reused cell may still carry the 0.5 alpha from an earlier
    // dimmed vehicle.
    vehicleCell.canvasGroup.alpha = 1;

    bool onboardingDisabled = false;
    // During this onboarding step only the local player's vehicle stays selectable; the others are
    // dimmed to half alpha and marked disabled. With no local player, the cell stays enabled and
    // highlighted.
    if (SceneDirector.Instance.OnboardingDirector.IsRestrictedGarageVehicleCarpool) {
      GamePlayerData localPlayer = SceneDirector.Instance.Context.Lobby.LocalPlayer;
      if (localPlayer != null && vehicle.ModelId != localPlayer.Vehicle.ModelId) {
        onboardingDisabled = true;
        vehicleCell.canvasGroup.alpha = 0.5f;
      }
      else {
        vehicleCell.HighlightActive = true;
      }
    }

    vehicleCell.NewUpgradeCount = GarageBadgeHelper.GetNumNewAddonsForVehicle(vehicleCell.ModelId);      
    // The closure captures vehicle, index and onboardingDisabled at bind time. A click with no
    // subscriber, or on a disabled cell, plays the error sound instead.
    vehicleCell.SelectButton.onClick.AddListener( () => {
        if (DidSelectVehicleCell != null && !onboardingDisabled) {
          EventManager.Instance.LVC_IsSelected(vehicleCell.name);
          DidSelectVehicleCell(vehicle, index);
        }
        else {
          GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Error);
        }
    });
  }

  protected override void OnUnbindCell(ListViewCell cell, int index, object dataForCell)
  {
    GarageHome_ListViewCell vehicleCell = cell as GarageHome_ListViewCell;
    // Removes every click listener on the button, including any that were added outside this
    // binding.
    vehicleCell.SelectButton.onClick.RemoveAllListeners();
  }
}
