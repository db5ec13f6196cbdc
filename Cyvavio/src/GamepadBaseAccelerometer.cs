/*
 * Samples device tilt on a timer and turns it into lane-change commands for the local gamepad.
 * Adding the component starts a coroutine that runs every _LaneShiftRate seconds. Each pass reads
 * the accelerometer, or a debug slider while the debug container is shown, converts it to a
 * negated pitch and passes it to SetSteeringFromAccel. There, a clamped pitch beyond the dead zone
 * sends Left or Right on every sample, and a return inside the dead zone sends a single Stop.
 * Removing the component stops the coroutine before the base class clears the gamepad reference.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BaseStation;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// Gamepad component for accelerometer input.
/// </summary>
public class GamepadBaseAccelerometer : GamepadComponent
{

    private float DeadZoneValue = 0.3f;
    private float MaxValue = 1.0f;
    
    //debug
    [SerializeField]
    private OverdriveText _StatusText;

	[SerializeField]
	private Slider _DegreeSlider;

    public GameObject DebugContainer;

    private Coroutine _SteeringCoroutine;
    private float _Pitch;
    private SteeringDirection _LastDirection;
    private bool _IsSteeringEnabled;
    private bool _IsComponentActive;
    private float _LaneShiftRate = 0.3f;

    public OverdriveInputField LaneShiftRateInput;


    public override void OnComponentAdded()
    {
        // StartCoroutine runs the loop up to its first yield at once. The active flag, and the
        // gamepad reference set by the base call, must therefore be in place before
        // SetSteeringEnabled; otherwise the while condition fails on its first check and the loop
        // ends.
        _IsComponentActive = true;
        base.OnComponentAdded();
        SetSteeringEnabled(true);
    }

    public override void OnComponentRemoved()
    {
        _IsComponentActive = false;
        SetSteeringEnabled(false);
        base.OnComponentRemoved();
    }

    public void SetSteeringEnabled(bool isSetEnabled)
    {
        DAS.Debug("GamepadBaseAccelerometer", string.Format("Setting Car Throttle to {0}",isSetEnabled));
        if (isSetEnabled)
        {
            // The handle check keeps a second enable from starting a parallel sampling loop.
            // Disabling likewise does nothing when no loop is recorded.
            if (_SteeringCoroutine == null)
            {
                _IsSteeringEnabled = true;
                _SteeringCoroutine = StartCoroutine(SendSteeringInput());
            }
        }
        else
        {
            if (_SteeringCoroutine != null)
            {
                _IsSteeringEnabled = false;
                StopCoroutine(_SteeringCoroutine);
                _SteeringCoroutine = null;
            }
        }
    }

    private IEnumerator SendSteeringInput()
    {
        while (_IsComponentActive && _LocalGamepad != null && Context.Lobby != null && Context.Lobby.LobbyData != null)
        {
            // The angle is negated relative to atan(x / sqrt(y² + z²)), so a positive x gives a
            // negative pitch, which SetSteeringFromAccel treats as right. With x, y and z all zero
            // the division is 0/0 and the pitch is NaN, which the check below skips.
            _Pitch = -(float)Math.Atan(Input.acceleration.x / Math.Sqrt(Math.Pow(Input.acceleration.y, 2) + Math.Pow(Input.acceleration.z, 2)));
            
            if(DebugContainer.activeSelf)
			{
                _Pitch = _DegreeSlider.value;
            }

            if (!float.IsNaN(_Pitch) && _IsSteeringEnabled)
            {
                SetSteeringFromAccel(_Pitch);
            }
            // The wait length is read on every pass, so a new _LaneShiftRate takes effect at the
            // next sample. The default of 0.3 gives about three samples per second.
            yield return new WaitForSeconds(_LaneShiftRate);
        }
    }

    private void SetSteeringFromAccel(float steering)
    {
        // The steering value is clamped to [-1, 1]. For example, -0.65 gives an absolute value of
        // 0.65, beyond the 0.3 dead zone, and a logged adjusted value of (0.65 - 0.3) / (1 - 0.3)
        // = 0.5 before Right is sent.
        steering = Math.Max(-MaxValue, Math.Min(steering, MaxValue));
        float adjustedAbsSteering = Math.Abs(steering);
        if (adjustedAbsSteering < DeadZoneValue)
        {
            // Stop is sent once on entering the dead zone; later samples inside it return here
            // without sending.
            if (_LastDirection == SteeringDirection.Stop)
            {
                return;
            }
            else
            {
                DAS.Debug("GamepadBaseAccelerometer.Steering", "playerId " + Context.Lobby.LocalPlayer.GamePlayerId + " Steering STOPPED abs " + adjustedAbsSteering);
                _LastDirection = SteeringDirection.Stop;
                _LocalGamepad.SendLaneChange(SteeringDirection.Stop);
            }
        }
        else if (steering < 0.0f)
        {
            // right
            float inverseAdjustedAbsSteering = (adjustedAbsSteering - DeadZoneValue) / (MaxValue - DeadZoneValue);
            DAS.Debug("GamepadBaseAccelerometer.Steering", "playerId " + Context.Lobby.LocalPlayer.GamePlayerId + " Steering RIGHT abs " + adjustedAbsSteering + " adjusted " + inverseAdjustedAbsSteering);
            _LastDirection = SteeringDirection.Right;
            // Unlike Stop, Right and Left are sent on every sample while the tilt lasts, not only
            // when the direction changes.
            _LocalGamepad.SendLaneChange(SteeringDirection.Right);
        }
        else
        {
            // left
            float inverseAdjustedAbsSteering = (adjustedAbsSteering - DeadZoneValue) / (MaxValue - DeadZoneValue);
            DAS.Debug("GamepadBaseAccelerometer.Steering", "playerId " + Context.Lobby.LocalPlayer.GamePlayerId + " Steering LEFT abs " + adjustedAbsSteering + " adjusted " + inverseAdjustedAbsSteering);
            _LastDirection = SteeringDirection.Left;
            _LocalGamepad.SendLaneChange(SteeringDirection.Left);
        }

    }

    #region DebugMethods
    private void InitDebugTools()
    {
        LaneShiftRateInput.onEndEdit.AddListener(OnLaneShiftRateInputEdit);
        DebugContainer.gameObject.SetActive(false);
        LaneShiftRateInput.text = _LaneShiftRate.ToString();
    }

	private void OnLaneShiftRateInputEdit(string value)
	{
        // float.Parse throws FormatException on text that is not a number, so an invalid entry in
        // the debug field raises an exception instead of keeping the old rate.
        _LaneShiftRate = float.Parse(value);
	}
    #endregion DebugMethods
}
