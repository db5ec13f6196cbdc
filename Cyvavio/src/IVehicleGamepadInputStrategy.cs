using System.Collections.Generic;
using UnityEngine;
using Cyvavio.DriveEngine.ExternalInterface;

/// <summary>
/// The vehicle-specific part of the in-game gamepad: builds the car or truck view under the gamepad
/// and drives its throttle, energy meter and item bays. CarGamepadInput and TruckGamepadInput are
/// the two strategies; InitVehicleView must run before any other member.
/// </summary>
public interface IVehicleGamepadInputStrategy {
  void InitVehicleView(Cyvavio.DriveEngine.Gamepad localGamepad, GameObject parentObj);
  void ShowVehicleView();
  void HideVehicleView();
  BaseGamepadView GetGamepadView();
  CarGamepadView GetCarGamepadView();
  TruckGamepadView GetTruckGamepadView();
  void EnableThrottle();
  void DisableThrottle();
  void SetThrottleVisibility(bool isVisible);
  void SetThrottleHighlight(bool isVisible);
  void UpdateEnergyUI();
  void SetupTopBayButton(List<GameItem> items, int currentItemIndex, ItemActionState state, BayActionState bayState, CooldownData cooldownData);
  void SetupBottomBayButton(List<GameItem> items, int currentItemIndex, ItemActionState state, BayActionState bayState, CooldownData cooldownData);
}
