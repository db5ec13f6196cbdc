/*
 * Turns device tilt from the gyroscope into lane-change commands. While the component is active,
 * Update reads the gyro attitude each frame. It removes the part of the rotation that swings the
 * forward axis away from the reference and uses the remaining roll angle as pitch. A pitch inside
 * the dead zone sends Stop once; outside it, a single Left or Right is sent, and further turns are
 * blocked until the pitch comes back to the dead zone. Turn-signal images and a status text mirror
 * each decision.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamepadOneTiltGyro : GamepadComponent
{
    private float _Pitch;
    /// <summary>
    /// True when a new turn may be sent; cleared after each Left or Right and set again only on
    /// return to the dead zone.
    /// </summary>
    private bool _IsSteeringReset = true;
    private float _LastPitch;
    private Quaternion _ReferenceRotation = Quaternion.identity;

    /// <summary>
    /// Degrees of tilt from 0, and from 360, that count as centered.
    /// </summary>
    private readonly float DeadZoneValue = 50f;
    private readonly float MidPointValue = 180f;
    /// <summary>
    /// Seconds between gyro updates, about 1/60 s.
    /// </summary>
    private readonly float UpdateInterval = 0.0167f;
    private BaseStation.SteeringDirection _LastDirection;
    private bool _IsComponentActive = false;
    
    public Slider DebugSlider;
    public OverdriveImage LeftSwitchImage;
    public OverdriveImage RightSwitchImage;
    public Cyvavio.UI.OverdriveText StatusText;

    public override void OnComponentAdded()
    {
        base.OnComponentAdded();
        Input.gyro.enabled = true;
        Input.gyro.updateInterval = UpdateInterval;
        _IsComponentActive = true;
    }

    public override void OnComponentRemoved()
    {
        _IsComponentActive = false;
        Input.gyro.enabled = false;
        base.OnComponentRemoved();
    }

    // Normalizes the quaternion to be portrait mode left handed
    // and then normalize to a coordinate system that gives the vehicle a range of
    // -180 to 180 degrees of rotation when tilting it from left to right
    private Quaternion GetDeviceRotation()
    {
        return new Quaternion(0.5f, 0.5f, -0.5f, 0.5f) * Input.gyro.attitude * new Quaternion(0, 0, 1, 0);
    }

    private void Update()
    {
        SetSteeringFromGyro();
    }

    private bool IsInDeadzone(float value)
    {
        // Angles run 0–360, so centered covers both ends: with 50, a value of 30 or 330 is in the
        // dead zone and 100 is not.
        return (value <= DeadZoneValue || value >= (360f - DeadZoneValue)) ? true : false;
    }

    private void SetSteeringFromGyro()
    {
        if (_IsComponentActive)
        {
            Quaternion deviceRotationQ = GetDeviceRotation();
            // Undoing the swing of the forward axis leaves only twist about it, so the euler z
            // angle reflects left-right tilt alone.
            Quaternion titlingRotationQ = Quaternion.Inverse(
                Quaternion.FromToRotation(_ReferenceRotation * Vector3.forward, deviceRotationQ * Vector3.forward)
            );
            Quaternion deviceRotation = titlingRotationQ * deviceRotationQ;

            _Pitch = deviceRotation.eulerAngles.z;
            StatusText.text = string.Format(
              "Pitch: {0}\nLastPitch: {1}\n",
    _Pitch, _LastPitch);

            if (IsInDeadzone(_Pitch))
            {
                // Stop is sent only on the transition into the dead zone, not on every frame.
                if (_LastDirection == BaseStation.SteeringDirection.Stop)
                {
                    return;
                }
                _IsSteeringReset = true;
                _LocalGamepad.SendLaneChange(BaseStation.SteeringDirection.Stop);
                _LastDirection = BaseStation.SteeringDirection.Stop;
                StatusText.text += "Turning: Reset";
                LeftSwitchImage.gameObject.SetActive(false);
                RightSwitchImage.gameObject.SetActive(false);
            }
            else if (_Pitch >= MidPointValue && _IsSteeringReset)
            {
                _LocalGamepad.SendLaneChange(BaseStation.SteeringDirection.Right);
                ShowTurnSignal(BaseStation.SteeringDirection.Right);
                _LastDirection = BaseStation.SteeringDirection.Right;
                _IsSteeringReset = false;
                StatusText.text += "Turning: Right";
                _LastPitch = _Pitch;
            }
            else if (_Pitch <= MidPointValue && _IsSteeringReset)
            {
                _LocalGamepad.SendLaneChange(BaseStation.SteeringDirection.Left);
                ShowTurnSignal(BaseStation.SteeringDirection.Left);
                _LastDirection = BaseStation.SteeringDirection.Left;
                _IsSteeringReset = false;
                StatusText.text += "Turning: Left";
                _LastPitch = _Pitch;
            }
        }
    }

    private void ShowTurnSignal(BaseStation.SteeringDirection direction)
    {
        if (direction == BaseStation.SteeringDirection.Left)
        {
            LeftSwitchImage.gameObject.SetActive(true);
            RightSwitchImage.gameObject.SetActive(false);
        }
        else
        {
            LeftSwitchImage.gameObject.SetActive(false);
            RightSwitchImage.gameObject.SetActive(true);
        }
    }
}
