/*
 * Car-specific gamepad view that adds a throttle slider, a brake and a deadman switch to the base
 * view. SetThrottleEnabled attaches or detaches the switch and the brake together, and
 * HealthThresholds holds the fill-to-color bands that CarGamepadInput reads.
 */
using System.Collections.Generic;
using Cyvavio.AudioMetaData;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine;
using UnityEngine;
using UnityEngine.UI;

public class CarGamepadView : BaseGamepadView {

  // - Public variables
  public Slider ThrottleSlider;
  [SerializeField] private GamepadDeadmanSwitch DeadmanSwitch;

  public GamepadBrakeComponent BrakeComponent;

  /// <summary>
  /// Read by index 0, 1 and 2, with the highest band first.
  /// </summary>
  [SerializeField] public List<HealthColorThreshold> HealthThresholds;

  public void SetThrottleEnabled(bool isSetEnabled, Gamepad gamepad) {
    DAS.Debug("CarGamepadView", $"Setting Car Throttle to {isSetEnabled}");
    if (isSetEnabled) {
      DeadmanSwitch.OnComponentAdded();
      BrakeComponent.OnComponentAdded();
    }
    else {
      DeadmanSwitch.OnComponentRemoved();
      BrakeComponent.OnComponentRemoved();
    }
  }

  [System.Serializable]
  public struct HealthColorThreshold {
    public float Threshold;
    public Color Color;
  }
}
