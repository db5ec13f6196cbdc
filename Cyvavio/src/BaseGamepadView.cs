using Cyvavio.AudioMetaData;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Components;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Audio;

/// <summary>
/// Members shared by the car and truck views. Strategies reach them through GetGamepadView without
/// knowing the vehicle type.
/// </summary>
public class BaseGamepadView : View {
  // Common fill amount for every vehicle type. Drive only setting one
  public OverdriveImage EnergyFill;
  // Common bay button for every vehicle type
  public BayButton TopBayButton;

  public BayButton BottomBayButton;
  // Health bar for every vehicle type. Drive will disable object elsewhere
  public GameObject ScoreboardDisplayContainer;

  // Move to inherited casses in the future. They need to be here for now to ensure
  // proper application start up and prevent first load flickering
  public OverdriveButton MiddleScoreButton;

  public OverdriveImage VehicleLogo;

  // --- Public Members ---

  public static readonly Color DEFAULT_ENERGY_COLOR = new Color32(0, 241, 251, 255); // #00F1FBFF

  // Common pause button for every vehicle type
  public CyvavioSlider PauseSlider;

  // Common notification slice for every vehicle type
  public GamepadNotificationModuleView NotificationView;

  // Saved refrence to what our local player is for all sub elements to access
  public Gamepad LocalGamepad;

  public GamepadBaseAccelerometer ChangeLaneComponent;

  /// <summary>
  /// Fill goes back to full; TruckGamepadView recolours afterwards based on its slice limits.
  /// </summary>
  public virtual void ResetEnergyMeter() {
    EnergyFill.fillAmount = 1.0f;
    EnergyFill.color = DEFAULT_ENERGY_COLOR;
  }

  public virtual void ForceThrottleUpdate() {

  }

  /// <summary>
  /// Lane change is turned on and off through the component's added and removed hooks rather than
  /// by deactivating its object.
  /// </summary>
  public void SetChangeLaneEnabled(bool isEnabled) {
    DAS.Debug("CarGamepadView", $"Setting Car Lane Change Component to {isEnabled}");
    if (isEnabled) {
      ChangeLaneComponent.OnComponentAdded();
    }
    else {
      ChangeLaneComponent.OnComponentRemoved();
    }
  }

}
