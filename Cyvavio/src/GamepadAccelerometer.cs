/*
 * Turns device tilt into one-shot lane changes. While the component is added, each frame derives a
 * pitch angle from Unity's accelerometer reading, and a tilt past the dead zone sends a single
 * left or right lane change. No further lane change is sent until the pitch returns into the dead
 * zone, which re-arms steering and hides the turn-signal images. The status text is rebuilt every
 * frame with the current pitch and the pitch at the last sent change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BaseStation;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// Gamepad component for accelerometer input.
/// </summary>
public class GamepadAccelerometer : GamepadComponent
{

    /// <summary>
    /// This is the dead-zone half-width in radians, compared by absolute value against the pitch;
    /// 0.3 is about 17 degrees either side of level.
    /// </summary>
    public float DeadZoneValue = 0.3f;
    public float MinDifferentialValue = 0.15f;

    public Slider DebugSlider;
    public OverdriveImage LeftSwitchImage;
    public OverdriveImage RightSwitchImage;
    public OverdriveText StatusText;

    private float _Pitch;
    private float _LastPitch;
    /// <summary>
    /// This starts true so the first tilt out of the dead zone sends a lane change without needing
    /// a prior reset.
    /// </summary>
    private bool _IsSteeringReset = true;
    private SteeringDirection _LastDirection;
    private bool _IsComponentActive;


    public override void OnComponentAdded()
    {
        base.OnComponentAdded();
        _IsComponentActive = true;
    }

    public override void OnComponentRemoved()
    {
        base.OnComponentRemoved();
        _IsComponentActive = false;
    }

    private void Update()
    {
        SetSteeringFromAccel();
    }

    private bool IsInDeadzone(float value)
    {
        return Math.Abs(value) <= Math.Abs(DeadZoneValue) ? true : false;
    }

    private void SetSteeringFromAccel()
    {
        // This flag is true while the component is added, so steering runs only then.
        if (_IsComponentActive)
        {
            // Pitch is atan(x / sqrt(y² + z²)) in radians. For x = 0.5, y = 0 and z = -0.866 it is
            // atan(0.577) ≈ 0.52 rad (30°), which is outside the dead zone, so a Right change is
            // sent.
            _Pitch = (float)Math.Atan(Input.acceleration.x / Math.Sqrt(Math.Pow(Input.acceleration.y, 2) + Math.Pow(Input.acceleration.z, 2)));

            StatusText.text = string.Format("Pitch: {0}\nLastPitch: {1}\n", _Pitch, _LastPitch);
            // Inside the dead zone nothing is sent to the gamepad; only the re-arm flag and the UI
            // change. This happens just once, because a Stop last direction returns early on later
            // frames.
            if (IsInDeadzone(_Pitch))
            {
                if (_LastDirection == SteeringDirection.Stop)
                {
                    return;
                }
                _IsSteeringReset = true;
                StatusText.text += "Turning: Reset";
                ShowTurnSignal(SteeringDirection.Stop);
                _LastDirection = SteeringDirection.Stop;
                LeftSwitchImage.gameObject.SetActive(false);
                RightSwitchImage.gameObject.SetActive(false);
            }
            else if (_Pitch >= 0 && _IsSteeringReset)
            {
                // This is reached only outside the dead zone with steering armed, so the pitch is
                // nonzero and its sign picks the side. A held tilt with steering disarmed falls
                // through both branches and sends nothing.
                _LocalGamepad.SendLaneChange(SteeringDirection.Right);
                ShowTurnSignal(SteeringDirection.Right);
                _LastDirection = SteeringDirection.Right;
                _IsSteeringReset = false;
                StatusText.text += "Turning: Right";
                _LastPitch = _Pitch;
            }
            else if (_Pitch <= 0 && _IsSteeringReset)
            {
                _LocalGamepad.SendLaneChange(SteeringDirection.Left);
                ShowTurnSignal(SteeringDirection.Left);
                _LastDirection = SteeringDirection.Left;
                _IsSteeringReset = false;
                StatusText.text += "Turning: Left";
                _LastPitch = _Pitch;
            }

        }
    }

	private void ShowTurnSignal(SteeringDirection direction)
	{
		if(direction == SteeringDirection.Left)
		{
			LeftSwitchImage.gameObject.SetActive(true);
			RightSwitchImage.gameObject.SetActive(false);
		}
		else if(direction == SteeringDirection.Right)
		{
			LeftSwitchImage.gameObject.SetActive(false);
			RightSwitchImage.gameObject.SetActive(true);
		}
		else
		{
			LeftSwitchImage.gameObject.SetActive(false);
			RightSwitchImage.gameObject.SetActive(false);
		}
	}

}
