/*
 * Holds the vehicle gamepad's controls and HUD elements and forwards game updates to them. It
 * switches the throttle, brake and steering components on and off, sets up the two bay buttons,
 * shows or hides the rage overlay, and fills and colours the health bar. InitializeVehicleView has
 * to run first: it stores the Gamepad that the rage, health, energy and throttle methods read, and
 * it loads the vehicle's image and logo from the player's vehicle model ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Bridge;
using Cyvavio.DriveEngine;
using MG;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class sb_Vehicle_View : View {
  
  public GamepadDeadmanSwitch ThrottleControl;
  public GamepadBaseAccelerometer SteeringControl;
  public BayButton TopBayButton;
  public BayButton BottomBayButton;
  public OverdriveButton PauseButton;
  public Cyvavio.UI.OverdriveButton ScoreButton;
  public GameObject ScoreboardDisplayContainer;

  public OverdriveImage HealthBar;
  public AnimatedHealthBarFillComponent HealBarComp;
  public OverdriveImage HealthBarMask;
  public OverdriveImage HealthBarShield;
  public OverdriveImage HealthBarBase;
  public OverdriveImage VehicleImage;
  public OverdriveImage VehicleLogo;
  public GamepadNotificationModuleView NotificationView;
  public GamepadBrakeComponent BrakeComponent;

  /// <summary>
  /// Pairs a health fill level with the colour the health bar takes at or below that level.
  /// </summary>
  [System.Serializable]
  public struct HealthColorThreshold
  {
    public float Threshold;
    public Color Color;
  };

  /// <summary>
  /// UpdateHealthUI reads entries 0 to 2, so the list needs at least three. Entry 2 is the lowest
  /// band and entry 1 the middle one, while entry 0 covers anything above them.
  /// </summary>
  public List<HealthColorThreshold> HealthThresholds;

  public OverdriveButton RageModeButton;
  public OverdriveImage RageModeFill;
  public OverdriveImage RageMeterFill;
  public OverdriveText CurrentRageKills;
  public OverdriveText RageCountdownLabel;
  public OverdriveButton RageOverlayHornButton;
  public GameObject RageModeOverlay;
  public VehicleClass CurrentVehicleClass;
  public float RageCountDownValue = 0f;
  public Cyvavio.DriveEngine.Gamepad _LocalGamepad = null;

  public void InitializeVehicleView(Gamepad gamepad) {

    RageOverlayHornButton.onClick.AddListener(OnHornButtonPressed);

    _LocalGamepad = gamepad;

    // Setting the vehicle image and the vehicle logo
    VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(_LocalGamepad.Player.Vehicle.ModelId, VehicleImageType.Left, VehicleImageSize.Small));
    VehicleLogo.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(_LocalGamepad.Player.Vehicle.ModelId));

  }

  /// <summary>
  /// Detaches steering, throttle and brake together, so none of them keeps driving the vehicle.
  /// </summary>
  public void DisableVehicleView() {

    SteeringControl.OnComponentRemoved();
    ThrottleControl.OnComponentRemoved();
    BrakeComponent.OnComponentRemoved();

  }

  public void DisplayTruckElements(bool shouldShow) {
    
    RageModeFill.gameObject.SetActive(shouldShow);
    RageMeterFill.gameObject.SetActive(shouldShow);

  }

  /// <summary>
  /// Throttle and brake are switched as a pair; steering is handled separately by
  /// SetChangeLaneEnabled.
  /// </summary>
  public void SetThrottleEnabled(bool isSetEnabled) {

    DAS.Debug("sb_Vehicle_View", string.Format("Setting Car Throttle to {0}", isSetEnabled));
    if (isSetEnabled) {
      ThrottleControl.OnComponentAdded();
      BrakeComponent.OnComponentAdded();
    }
    else {
      ThrottleControl.OnComponentRemoved();
      BrakeComponent.OnComponentRemoved();
    }

  }

  public void SetThrottleValue(float value) {

    DAS.Debug("CarGamepadView", string.Format("Force setting throttle value to {0}", value));
    
    if (ThrottleControl != null) {

      ThrottleControl.DeadManSwitchSlider.value = 0.0f;
      ThrottleControl.OnDeadmanSwitchValueChanged(0.0f);

    }
  }

  public void SetChangeLaneEnabled(bool isEnabled) {

    DAS.Debug("sb_Vehicle_View", string.Format("Setting Car Lane Change Component to {0}", isEnabled));
    if (isEnabled) {
      SteeringControl.OnComponentAdded();
    }
    else {
      SteeringControl.OnComponentRemoved();
    }
  }

  private void OnHornButtonPressed() {
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx__Trucks_Gamepad_Horn);
  }

  public void UpdateTopBay(List<GameItem> items, int currentItemIndex, ItemActionState state, BayActionState bayState, CooldownData cooldownData) {
    TopBayButton.Setup(items, currentItemIndex, state, bayState, cooldownData);
  }

  public void UpdateBottomBay(List<GameItem> items, int currentItemIndex, ItemActionState state, BayActionState bayState, CooldownData cooldownData) {    
      BottomBayButton.Setup(items, currentItemIndex, state, bayState, cooldownData);
  }


  public void ShowRageModeOverlay(bool shouldShow) {
    if (shouldShow) {
      if (_LocalGamepad != null) {
        // The countdown value is the gamepad's rage meter value divided by the rage item use
        // duration. Without a gamepad, the overlay still shows, with the previous countdown and
        // kill text.
        RageCountDownValue = _LocalGamepad.RageModeBSMeterValue / _LocalGamepad.RageModeItemUseDuration;
        CurrentRageKills.text = "x" + _LocalGamepad.RageModeBSKillCount.ToString();
      }
      RageModeOverlay.SetActive(true);
    }
    else {
      // Hiding the overlay also empties the rage meter fill.
      RageMeterFill.fillAmount = 0;
      RageModeOverlay.SetActive(false);
    }
  }

  public void UpdateHealthUI()
  {
    // Both fills advance by rate times frame time; for example, a rate of 0.5 over a 0.02 s frame
    // adds 0.01.
    HealBarComp.FillAmount += Time.deltaTime * _LocalGamepad.Energy.VelocityRatePercentPerSeconds;
    HealthBarShield.fillAmount += Time.deltaTime * _LocalGamepad.Energy.VelocityRatePercentPerSeconds;
    // Example with entry 2 at 0.25 and entry 1 at 0.5: a fill of 0.2 takes colour 2, 0.4 takes
    // colour 1 and 0.8 takes colour 0. A fill exactly at 0.25 falls in the first branch.
    if (HealBarComp.FillAmount <= HealthThresholds[2].Threshold) {
      HealthBar.color = HealthThresholds[2].Color;
      HealthBar.color = HealthThresholds[2].Color;
      HealthBarMask.color = HealthThresholds[2].Color;
      HealthBarShield.color = HealthThresholds[2].Color;
      HealthBarBase.color = HealthThresholds[2].Color;
    }
    else if (HealBarComp.FillAmount >= HealthThresholds[2].Threshold && HealBarComp.FillAmount <= HealthThresholds[1].Threshold) {
      HealthBar.color = HealthThresholds[1].Color;
      HealthBarMask.color = HealthThresholds[1].Color;
      HealthBarShield.color = HealthThresholds[1].Color;
      HealthBarBase.color = HealthThresholds[1].Color;
    }
    else {
      HealthBar.color = HealthThresholds[0].Color;
      HealthBarMask.color = HealthThresholds[0].Color;
      HealthBarShield.color = HealthThresholds[0].Color;
      HealthBarBase.color = HealthThresholds[0].Color;
    }
  }

  public void ResetEnergyMeter() {
    // Here the colour bands come from the gamepad energy's slice maxima rather than from the
    // threshold values, and only the bar and shield are recoloured.
    if (HealBarComp.FillAmount <= _LocalGamepad.Energy.MaxFirstSlice) {
      HealthBar.color = HealthThresholds[2].Color;
      HealthBarShield.color = HealthThresholds[2].Color;
    }
    else if (HealthBar.fillAmount <= _LocalGamepad.Energy.MaxSecondSlice) {
      HealthBar.color = HealthThresholds[1].Color;
      HealthBarShield.color = HealthThresholds[1].Color;
    }
    else {
      HealthBar.color = HealthThresholds[0].Color;
      HealthBarShield.color = HealthThresholds[0].Color;
    }
  }

  public void ForceThrottleUpdate() {
    // Sends the slider's current position as the throttle, without waiting for the slider to
    // change.
    _LocalGamepad.SendThrottle(ThrottleControl.DeadManSwitchSlider.value);
  }
}
