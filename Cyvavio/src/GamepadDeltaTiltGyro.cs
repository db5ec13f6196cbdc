/*
 * Turns gyroscope attitude into one-shot lane changes each frame while the component is added. The
 * attitude's x component is clamped to ±MaxAbsValue. Changes smaller than MinDifferentialValue
 * from the last accepted reading are ignored. Entering the dead zone arms steering, and leaving it
 * to either side sends one lane change and disarms steering until the next return.
 */
using System;
using BaseStation;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;

/// <summary>
/// Gamepad component for gyroscopic input.
/// </summary>
public class GamepadDeltaTiltGyro : GamepadComponent
{

    public float DeadZoneValue = 0.3f;
    public float MinDifferentialValue = 0.15f;
    public float MaxAbsValue = 1.0f;

    private float _Pitch;
    private float _LastPitch;
    /// <summary>
    /// This starts false, so no lane change is sent until a reading has first landed inside the
    /// dead zone.
    /// </summary>
    private bool _IsSteeringReset;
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
        if (_IsComponentActive)
        {
            _Pitch = Input.gyro.attitude.x;
            _Pitch = Math.Max(-MaxAbsValue, Math.Min(_Pitch, MaxAbsValue));
            float adjustedAbsValue = Math.Abs(_Pitch);
            // For example, a last reading of 0.20 and a new one of 0.30 differ by 0.10, which is
            // below 0.15, so the frame is skipped and _LastPitch stays 0.20.
            if (Math.Abs(_LastPitch - _Pitch) < MinDifferentialValue)
            {
                return;
            }

            _LastPitch = _Pitch;
            if (adjustedAbsValue < DeadZoneValue)
            {
                Debug.LogWarning("RESET TURNING");
                _IsSteeringReset = true;
            }
            else if (_Pitch >= DeadZoneValue && _IsSteeringReset)
            {
                _LocalGamepad.SendLaneChange(SteeringDirection.Right);
                _IsSteeringReset = false;
                Debug.LogWarning("TURNING RIGHT");

            }
            else if (_Pitch <= -DeadZoneValue && _IsSteeringReset)
            {
                _LocalGamepad.SendLaneChange(SteeringDirection.Left);
                _IsSteeringReset = false;
                Debug.LogWarning("TURNING LEFT");
            }
        }
    }



}
