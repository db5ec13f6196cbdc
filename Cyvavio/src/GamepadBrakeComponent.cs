using UnityEngine;

/// <summary>
/// Gamepad component brake button component. When activated, a touch down event
/// is invoked which sets the car to braking mode. 
/// </summary>
public class GamepadBrakeComponent : GamepadComponent
{

    /// <summary>
    /// Braking and throttle are separate commands; pressing the brake also drops the throttle pedal
    /// to zero when both components are present.
    /// </summary>
    public Cyvavio.UI.OverdriveButton BrakeButton;
    //reference to update state if components are used together
    public GamepadDeadmanSwitch DeadmanSwitch;

    public override void OnComponentAdded()
    {
        base.OnComponentAdded();
        // Clearing the listeners first keeps repeated adds from attaching the handlers twice.
        BrakeButton.onPress.RemoveAllListeners();
        BrakeButton.onRelease.RemoveAllListeners();
        BrakeButton.onPress.AddListener(OnBrakeButtonPressed);
        BrakeButton.onRelease.AddListener(OnBrakeButtonReleased);
    }
    public override void OnComponentRemoved()
    {
        BrakeButton.onPress.RemoveAllListeners();
        BrakeButton.onRelease.RemoveAllListeners();
        base.OnComponentRemoved();
    }

    void OnBrakeButtonPressed()
    {
        DAS.Event("ui.button.gamepad.brake_pressed", string.Empty);
        if (_LocalGamepad != null)
        {
            _LocalGamepad.SendBrake(1.0f, true);
        }
        if (DeadmanSwitch != null)
        {
            // Setting the value raises onValueChanged only if it changed; the explicit call also
            // refreshes the pedal sprites when the value was already 0.
            DeadmanSwitch.DeadManSwitchSlider.value = 0.0f;
            DeadmanSwitch.OnDeadmanSwitchValueChanged(0.0f);
        }
    }

    void OnBrakeButtonReleased()
    {
        DAS.Event("ui.button.gamepad.brake_released", string.Empty);
        if (_LocalGamepad != null)
        {
            _LocalGamepad.SendBrake(0.0f, false);
        }
    }
}
